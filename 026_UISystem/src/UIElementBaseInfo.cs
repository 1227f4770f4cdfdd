// The studio's UISystem: a UI element that UIElementsPool keeps by its tag.
using UnityEngine;

namespace UISystem
{
	public class UIElementBaseInfo : MonoBehaviour
	{
	}
}
