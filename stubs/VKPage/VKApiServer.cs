// Stand-in for VK's API (api.php, replies in XML): a small HTTP server on localhost answering, from in-memory users and friends, the methods that 027's VKApi wrappers call; a bad signature, a wrong session or an unknown method gets VK's error object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace VKPage
{
	/// <summary>
	/// Only users.get, getProfiles, isAppUser, friends.get, friends.getAppUsers and
	/// friends.getOnline are answered, from the fixed users below; VK's API has many more methods,
	/// and every other one gets error 3 here.
	/// </summary>
	public class VKApiServer : IDisposable
	{
		/// <summary>The users: uid → profile fields.</summary>
		public readonly Dictionary<int, Dictionary<string, string>> Users = new Dictionary<int, Dictionary<string, string>>
		{
			{ 1, Profile("Ivan", "Petrov", "ivan.petrov", "2") },
			{ 2, Profile("Anna", "Smirnova", "anna", "1") },
			{ 3, Profile("Oleg", "Sidorov", "oleg", "2") },
		};
		public readonly Dictionary<int, int[]> Friends = new Dictionary<int, int[]> { { 1, new[] { 2, 3 } }, { 2, new[] { 1 } }, { 3, new[] { 1 } } };
		/// <summary>The users who have installed the app, and those online.</summary>
		public readonly HashSet<int> AppUsers = new HashSet<int> { 1, 2 }, Online = new HashSet<int> { 3 };

		readonly string apiId, viewerId, secret, sid;
		readonly HttpListener listener = new HttpListener();

		/// <summary>Serves at the address of apiUrl for the app apiId and the session (viewerId, secret, sid) of the launch parameters.</summary>
		public VKApiServer(string apiUrl, string apiId, string viewerId, string secret, string sid)
		{
			this.apiId = apiId;
			this.viewerId = viewerId;
			this.secret = secret;
			this.sid = sid;
			listener.Prefixes.Add(new Uri(apiUrl).GetLeftPart(UriPartial.Authority) + "/");
			listener.Start();
			Task.Run(Serve);
		}

		public void Dispose() { listener.Close(); }

		static Dictionary<string, string> Profile(string first, string last, string domain, string sex)
		{
			return new Dictionary<string, string> { { "first_name", first }, { "last_name", last }, { "domain", domain }, { "sex", sex } };
		}

		async Task Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				var args = new Dictionary<string, string>();
				string url = context.Request.RawUrl;
				if (url.Contains('?'))
					foreach (string pair in url.Substring(url.IndexOf('?') + 1).Split('&'))
					{
						int eq = pair.IndexOf('=');
						args[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
					}
				XElement reply;
				lock (Users)
				{
					try { reply = Answer(args); }
					catch (Exception) { reply = Error(100, "One of the parameters specified was missing or invalid", args); }
				}
				byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + reply);
				try
				{
					context.Response.ContentType = "text/xml; charset=utf-8";
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
				catch (Exception) { }
			}
		}

		XElement Answer(Dictionary<string, string> args)
		{
			Func<string, string> arg = key => args.TryGetValue(key, out string value) ? value : null;
			string signed = viewerId + string.Concat(args.Where(p => p.Key != "sig" && p.Key != "sid").OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value)) + secret;
			if (arg("api_id") != apiId || arg("sig") != Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(signed)))) return Error(4, "Incorrect signature", args);
			if (arg("sid") != sid) return Error(5, "User authorization failed: invalid session.", args);
			int uid = int.Parse(arg("uid") ?? viewerId);
			string[] fields = (arg("fields") ?? "").Split(',');
			IEnumerable<int> friends = Friends.TryGetValue(uid, out int[] list) ? list : new int[0];
			switch (arg("method"))
			{
				case "users.get":
				case "getProfiles":
					// uids or screen names (domains); the names stand undeclined whatever the name_case.
					string[] names = (arg("uids") ?? arg("domains") ?? viewerId).Split(',');
					return List(names.SelectMany(n => Users.Keys.Where(id => id.ToString() == n || Users[id]["domain"] == n)).Select(id => User(id, fields)));
				case "isAppUser":
					return new XElement("response", AppUsers.Contains(uid) ? 1 : 0);
				case "friends.get":
					friends = friends.Skip(int.Parse(arg("offset") ?? "0")).Take(int.Parse(arg("count") ?? "5000"));
					return List(arg("fields") == null ? friends.Select(id => new XElement("uid", id)) : friends.Select(id => User(id, fields)));
				case "friends.getAppUsers":
					return List(friends.Where(AppUsers.Contains).Select(id => new XElement("uid", id)));
				case "friends.getOnline":
					return List(friends.Where(Online.Contains).Select(id => new XElement("uid", id)));
			}
			return Error(3, "Unknown method passed", args);
		}

		XElement User(int id, string[] fields)
		{
			var profile = Users[id];
			return new XElement("user", new XElement("uid", id), new XElement("first_name", profile["first_name"]), new XElement("last_name", profile["last_name"]),
				fields.Where(f => f != "first_name" && f != "last_name" && profile.ContainsKey(f)).Select(f => new XElement(f, profile[f])));
		}

		static XElement List(IEnumerable<XElement> items) { return new XElement("response", new XAttribute("list", "true"), items); }

		static XElement Error(int code, string message, Dictionary<string, string> args)
		{
			return new XElement("error", new XElement("error_code", code), new XElement("error_msg", message), new XElement("request_params", new XAttribute("list", "true"),
				args.Select(p => new XElement("param", new XElement("key", p.Key), new XElement("value", p.Value)))));
		}
	}
}
