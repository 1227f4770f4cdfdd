// Stand-in for Unity's immediate-mode GUI (GUILayout, GUILayoutOption): nothing is drawn and no button is pressed,
// unless a test sets GUILayout.testPress (given a button's text, answers whether it is pressed in this OnGUI call).
using System;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUILayout
	{
		public static Func<string, bool> testPress;

		public static bool Button(string text, params GUILayoutOption[] options) { return testPress != null && testPress(text); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
