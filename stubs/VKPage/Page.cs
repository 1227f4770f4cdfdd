// Stand-in for the WebGL page that hosts the game in VK: its launch parameters (location.search) and VK's JavaScript SDK (VK.init, VK.callMethod, VK.addCallback, VK.api) as the scripts of VK.Core.JSCore reach them through Application.ExternalEval; replies go back by SendMessage to the named GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace VKPage
{
	public static class Page
	{
		/// <summary>The launch parameters that Open uses unless given others: VK's API on localhost:21625.</summary>
		public const string DefaultSearch = "?api_url=http%3A%2F%2Flocalhost%3A21625%2Fapi.php&api_id=5000001&viewer_id=1&secret=a1b2c3d4e5&sid=5e6f7a8b9c&is_app_user=1";

		/// <summary>The page's query string: VK's launch parameters, values URL-encoded.</summary>
		public static string Search = "";
		/// <summary>VK's API, started at the launch parameters' api_url.</summary>
		public static VKApiServer Server;
		/// <summary>The VK.callMethod calls that reached the page: the method's name, then its arguments.</summary>
		public static readonly List<string[]> Calls = new List<string[]>();
		// VK.addCallback: event name → GameObject name and method name.
		static readonly Dictionary<string, List<string>> callbacks = new Dictionary<string, List<string>>();

		/// <summary>Opens the page with these launch parameters and (re)starts VK's API at their api_url.</summary>
		public static VKApiServer Open(string search = DefaultSearch)
		{
			Search = search;
			Calls.Clear();
			callbacks.Clear();
			Application.externalEval = Eval;
			var p = Params();
			if (Server != null) Server.Dispose();
			return Server = new VKApiServer(Uri.UnescapeDataString(p["api_url"]), p["api_id"], p["viewer_id"], p["secret"], p["sid"]);
		}

		/// <summary>Raises a VK event that the game subscribed to with VK.addCallback; the arguments go joined by ','.</summary>
		public static void Fire(string eventName, params string[] args)
		{
			List<string> to;
			if (callbacks.TryGetValue(eventName, out to)) Send(to[0], to[1], args.Length == 0 ? "undefined" : string.Join(",", args));
		}

		// location.search as the page's script splits it: "?a=1&b" gives a = "1" and b = "undefined".
		static Dictionary<string, string> Params()
		{
			var p = new Dictionary<string, string>();
			if (Search.Length > 1)
				foreach (string pair in Search.Substring(1).Split('&'))
				{
					string[] kv = pair.Split('=');
					p[kv[0]] = kv.Length > 1 ? kv[1] : "undefined";
				}
			return p;
		}

		static void Send(string obj, string method, string value)
		{
			var go = GameObject.Find(obj);
			if (go != null) go.SendMessage(method, value);
		}

		static void Eval(string script)
		{
			var to = Literals(script, "SendMessage(");
			if (script.Contains("VK.init("))
			{
				if (to[1].Length != 0) Send(to[0], to[1], "");
			}
			else if (script.Contains("location.search"))
			{
				foreach (var p in Params()) Send(to[0], to[1], p.Key + "=" + p.Value);
			}
			else if (script.Contains("VKAPI('"))
			{
				// VK.api: the game's VKRequests sends the call and hands the reply to the callback.
				var a = Literals(script, "VKAPI('");
				Send(to[0], "Api", a[0] + "|" + a[1] + "|" + a[2]);
			}
			else if (script.Contains("VKCallMethod('"))
			{
				// The script's switch calls VK.callMethod only for no, one or two arguments.
				var a = Literals(script, "VKCallMethod('");
				if (a.Count <= 3) Calls.Add(a.ToArray());
			}
			else if (script.Contains("VKSMPB('")) Calls.Add(new[] { "showMerchantPaymentBox", Literals(script, "VKSMPB('")[0] });
			else if (script.Contains("VK.addCallback(")) callbacks[Literals(script, "VK.addCallback(")[0]] = to;
			// VK.removeCallback is handed a new function, so the page keeps the one that was added.
		}

		// The single-quoted JavaScript strings from the marker on, unquoted as JSCore quoted them.
		static List<string> Literals(string script, string marker)
		{
			var list = new List<string>();
			int i = script.IndexOf(marker);
			if (i < 0) return list;
			for (i += marker.TrimEnd('\'').Length; i < script.Length; i++)
			{
				if (script[i] != '\'') continue;
				var s = new StringBuilder();
				for (i++; i < script.Length && script[i] != '\''; i++)
				{
					char c = script[i];
					if (c == '\\' && i + 1 < script.Length) { c = script[++i]; c = c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
					s.Append(c);
				}
				list.Add(s.ToString());
			}
			return list;
		}
	}
}
