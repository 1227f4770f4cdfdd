using System;
using VK.Core;
using UnityEngine;
using System.Collections.Generic;

namespace VK.VKApi
{
	/// <summary>
	/// Wrapper for the batched "execute" method.
	/// </summary>
	internal static class VKExecute
	{
		// Performs a request to the API method "execute"
		// http://vk.com/developers.php?o=-1&p=execute
		public static void Execute(string api_id, string sig, string v, string code, string format, int test_mode, ResponseCallback callback)
		{
			// The code text is escaped, so the ';' between its statements does not split the
			// argument string.
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "api_id:" + api_id +
				";sig:" + sig +
				";v:" + v +
				";code:" + JSCore.Escape(code) +
				(format.ToString() == "" || format.ToString() == "-1" ? "" : ";format:" + format) +
				(test_mode.ToString() == "" || test_mode.ToString() == "-1" ? "" : ";test_mode:" + test_mode);

			JSCore.Api("execute", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
	}
}
