// The studio's UISystem: a tagged UI element that is a button.
using UnityEngine.UI;

namespace UISystem
{
	public class ButtonInfo : UIElementBaseInfo
	{
		public Button button;
	}
}
