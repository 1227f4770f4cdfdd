/*
 * Wraps the user-info and activity calls in the same way as the other request classes. Each builds
 * a ';'-joined "name:value" string, drops optional pairs whose value prints as "" or "-1", and
 * sends it through JSCore.Api. The callback's method name goes along as the name of the response
 * handler.
 */
using System;
using VK.Core;
using UnityEngine;
using System.Collections.Generic;

namespace VK.VKApi
{
	internal static class VKObsolete
	{
		// Performs a request to the API method "getUserInfo"
		// http://vk.com/developers.php?o=-1&p=getUserInfo
		public static void getUserInfo(string api_id, string sig, string v, string format, int test_mode, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// api_id, sig and v are always written and are not escaped. format and test_mode are
			// optional.
			var args = "api_id:" + api_id +
				";sig:" + sig +
				";v:" + v +
				(format.ToString() == "" || format.ToString() == "-1" ? "" : ";format:" + format) +
				(test_mode.ToString() == "" || test_mode.ToString() == "-1" ? "" : ";test_mode:" + test_mode);

			JSCore.Api("getUserInfo", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "getUserInfoEx"
		// http://vk.com/developers.php?o=-1&p=getUserInfoEx
		public static void getUserInfoEx(string api_id, string sig, string v, string format, int test_mode, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// Builds the same arguments as getUserInfo; only the API method name sent differs.
			var args = "api_id:" + api_id +
				";sig:" + sig +
				";v:" + v +
				(format.ToString() == "" || format.ToString() == "-1" ? "" : ";format:" + format) +
				(test_mode.ToString() == "" || test_mode.ToString() == "-1" ? "" : ";test_mode:" + test_mode);

			JSCore.Api("getUserInfoEx", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "activity.get"
		// http://vk.com/developers.php?o=-1&p=activity.get
		public static void activityget(int uid, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// uid -1 gives an empty argument string, and uid 42 gives "uid:42".
			var args = uid.ToString() == "" || uid.ToString() == "-1" ? "" : "uid:" + uid;

			JSCore.Api("activity.get", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "activity.set"
		// http://vk.com/developers.php?o=-1&p=activity.set
		public static void activityset(string text, ResponseCallback callback)
		{
			// The text goes out escaped.
			var method_name = callback.Method.ToString().Remove(0, 5);
			// text has no "" or "-1" check, so its pair is always written.
			var args = "text:" + JSCore.Escape(text);

			JSCore.Api("activity.set", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "activity.getHistory"
		// http://vk.com/developers.php?o=-1&p=activity.getHistory
		public static void activitygetHistory(int uid, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// Same rule as activityget: only uid -1 drops the pair.
			var args = uid.ToString() == "" || uid.ToString() == "-1" ? "" : "uid:" + uid;

			JSCore.Api("activity.getHistory", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "activity.getNews"
		// http://vk.com/developers.php?o=-1&p=activity.getNews
		public static void activitygetNews(string timestamp, int offset, int count, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// timestamp is a string, and offset and count are ints. Example: timestamp "1000",
			// offset -1 and count 10 give "timestamp:1000;count:10".
			var args = (timestamp.ToString() == "" || timestamp.ToString() == "-1" ? "" : "timestamp:" + timestamp) +
				(offset.ToString() == "" || offset.ToString() == "-1" ? "" : ";offset:" + offset) +
				(count.ToString() == "" || count.ToString() == "-1" ? "" : ";count:" + count);

			JSCore.Api("activity.getNews", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
	}
}
