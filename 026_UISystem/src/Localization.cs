// The studio's UISystem: texts by language and key; a key with no text stands for itself.
using System.Collections.Generic;

namespace UISystem
{
	public class Localization
	{
		public static readonly Localization instance = new Localization();

		public string currentLanguage = "English";
		public readonly Dictionary<string, Dictionary<string, string>> texts = new Dictionary<string, Dictionary<string, string>>();

		public string Get(string key)
		{
			Dictionary<string, string> language;
			string text;
			if (key != null && texts.TryGetValue(currentLanguage, out language) && language.TryGetValue(key, out text))
			{
				return text;
			}
			return key;
		}
	}
}
