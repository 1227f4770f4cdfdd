using System;
using VK.Core;
using UnityEngine;
using System.Collections.Generic;

namespace VK.VKApi
{
	/// <summary>
	/// Wrappers for the app-level methods. Each one builds a "name:value;name:value" argument
	/// string and passes the callback's method name for the reply.
	/// </summary>
	internal static class VKApp
	{
		// Performs a request to the API method "getVariable"
		// http://vk.com/developers.php?o=-1&p=getVariable
		public static void GetVariable(int key, int user_id, int session, ResponseCallback callback)
		{
			// For a void method, MethodInfo.ToString gives "Void OnGet(System.String)". Dropping
			// the five-character "Void " and cutting at '(' leaves "OnGet". This only works for a
			// callback whose text starts with a five-character return type.
			var method_name = callback.Method.ToString().Remove(0, 5);
			// An int never prints as "", so only -1 leaves the optional part out. For example, key
			// 3, user_id -1 and session 7 give "key:3;session:7".
			var args = "key:" + key +
				(user_id.ToString() == "" || user_id.ToString() == "-1" ? "" : ";user_id:" + user_id) +
				(session.ToString() == "" || session.ToString() == "-1" ? "" : ";session:" + session);

			JSCore.Api("getVariable", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "getVariables"
		// http://vk.com/developers.php?o=-1&p=getVariables
		public static void GetVariables(int key, int count, int user_id, int session, ResponseCallback callback)
		{
			// Same shape as GetVariable, with count always sent. For example, key 1, count 5 and
			// both ids -1 give "key:1;count:5".
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "key:" + key +
				";count:" + count +
				(user_id.ToString() == "" || user_id.ToString() == "-1" ? "" : ";user_id:" + user_id) +
				(session.ToString() == "" || session.ToString() == "-1" ? "" : ";session:" + session);

			JSCore.Api("getVariables", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "putVariable"
		// http://vk.com/developers.php?o=-1&p=putVariable
		public static void PutVariable(int key, string value, int user_id, int session, ResponseCallback callback)
		{
			// The value is escaped, so a ';' inside it stays part of the value.
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "key:" + key +
				";value:" + JSCore.Escape(value) +
				(user_id.ToString() == "" || user_id.ToString() == "-1" ? "" : ";user_id:" + user_id) +
				(session.ToString() == "" || session.ToString() == "-1" ? "" : ";session:" + session);

			JSCore.Api("putVariable", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "getHighScores"
		// http://vk.com/developers.php?o=-1&p=getHighScores
		public static void GetHighScores(ResponseCallback callback)
		{
			// No arguments; only the reply method name is derived from the callback.
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "";

			JSCore.Api("getHighScores", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "setUserScore"
		// http://vk.com/developers.php?o=-1&p=setUserScore
		public static void SetUserScore(string score, ResponseCallback callback)
		{
			// The score is a string here and goes out unchanged.
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "score:" + score;

			JSCore.Api("setUserScore", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "getMessages"
		// http://vk.com/developers.php?o=-1&p=getMessages
		public static void GetMessages(int messages_to_get, int session, ResponseCallback callback)
		{
			// Both parts are optional, so args can be empty. If messages_to_get is -1 but the
			// session is not, the string begins with ';'.
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = (messages_to_get.ToString() == "" || messages_to_get.ToString() == "-1" ? "" : "messages_to_get:" + messages_to_get) +
				(session.ToString() == "" || session.ToString() == "-1" ? "" : ";session:" + session);

			JSCore.Api("getMessages", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "sendMessage"
		// http://vk.com/developers.php?o=-1&p=sendMessage
		public static void SendMessage(string message, int session, ResponseCallback callback)
		{
			// The message text is escaped, so separators inside it stay part of the text.
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "message:" + JSCore.Escape(message) +
				(session.ToString() == "" || session.ToString() == "-1" ? "" : ";session:" + session);

			JSCore.Api("sendMessage", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "getServerTime"
		// http://vk.com/developers.php?o=-1&p=getServerTime
		public static void GetServerTime(ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "";

			JSCore.Api("getServerTime", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "getAds"
		// http://vk.com/developers.php?o=-1&p=getAds
		public static void GetAds(int count, AdsType type, string apps_ids, int min_price, ResponseCallback callback)
		{
			// Any leading part can be skipped, leaving a string that starts with ';'. The type is
			// sent as its enum name. A null apps_ids throws on ToString.
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = (count.ToString() == "" || count.ToString() == "-1" ? "" : "count:" + count) +
				(type.ToString() == "" || type.ToString() == "-1" ? "" : ";type:" + type) +
				(apps_ids.ToString() == "" || apps_ids.ToString() == "-1" ? "" : ";apps_ids:" + apps_ids) +
				(min_price.ToString() == "" || min_price.ToString() == "-1" ? "" : ";min_price:" + min_price);

			JSCore.Api("getAds", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "setNameInMenu"
		// http://vk.com/developers.php?o=-1&p=setNameInMenu
		public static void SetNameInMenu(string name, ResponseCallback callback)
		{
			// The name goes out escaped after "name:".
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "name:" + JSCore.Escape(name);

			JSCore.Api("setNameInMenu", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
	}
}
