// The studio's UISystem: the filled image a progress bar draws on.
using UnityEngine;
using UnityEngine.UI;

namespace UISystem
{
	public class ProgressBarBinding : MonoBehaviour
	{
		public Image fill;
	}
}
