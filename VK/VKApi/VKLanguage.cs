/*
 * Sends the language.getValues request through JSCore.Api. api_id, sig and v are always written as
 * ';'-joined "name:value" pairs. language, keys, all, format and test_mode are left out when they
 * print as "" or "-1".
 */
using System;
using VK.Core;
using UnityEngine;
using System.Collections.Generic;

namespace VK.VKApi
{
	internal static class VKLanguage
	{
		// Performs a request to the API method "language.getValues"
		// http://vk.com/developers.php?o=-1&p=language.getValues
		public static void LanguageGetValues(string api_id, string sig, string v, string language, string keys, int all, string format, int test_mode, ResponseCallback callback)
		{
			// As in the other request classes, the callback's method text, cut after its first
			// five characters and at '(', is passed as the name of the response handler.
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "api_id:" + api_id +
				";sig:" + sig +
				";v:" + v +
				(language.ToString() == "" || language.ToString() == "-1" ? "" : ";language:" + language) +
				(keys.ToString() == "" || keys.ToString() == "-1" ? "" : ";keys:" + keys) +
				(all.ToString() == "" || all.ToString() == "-1" ? "" : ";all:" + all) +
				(format.ToString() == "" || format.ToString() == "-1" ? "" : ";format:" + format) +
				(test_mode.ToString() == "" || test_mode.ToString() == "-1" ? "" : ";test_mode:" + test_mode);

			JSCore.Api("language.getValues", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
	}
}
