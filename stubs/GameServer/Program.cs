// Stand-in for the game's HTTP server: serves {Controller}/{Action} on localhost with HttpListener, data in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;

namespace GameServer
{
	/// <summary>
	/// An answer other than 200: the status and the text the caller's error callback gets.
	/// </summary>
	public class Fail : Exception
	{
		public int Status;

		public Fail(int status, string message) : base(message)
		{
			Status = status;
		}
	}

	public static class Program
	{
		/// <summary>
		/// "Controller/Action" to its handler; a handler gets the request's fields (query and form
		/// body) and returns a string, sent as is, or an object, sent as Newtonsoft JSON.
		/// </summary>
		public static readonly Dictionary<string, Func<NameValueCollection, object>> Actions =
			new Dictionary<string, Func<NameValueCollection, object>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The port is the first argument, else the GAMESERVER_PORT environment variable, else 21623.
		/// </summary>
		public static void Main(string[] args)
		{
			string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAMESERVER_PORT") ?? "21623";
			PlayerController.Add(Actions);
			LeaderboardController.Add(Actions);
			SteamwarQuestController.Add(Actions);
			StrategyMapController.Add(Actions);
			NavyController.Add(Actions);

			var listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Start();
			Console.WriteLine("Game server stand-in on http://localhost:" + port + "/");
			// One request at a time, so the handlers share their data without locks.
			while (true)
			{
				Serve(listener.GetContext());
			}
		}

		private static void Serve(HttpListenerContext context)
		{
			var request = context.Request;
			string path = request.Url.AbsolutePath.Trim('/');
			int status = 200;
			string body;
			try
			{
				NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
				if (request.HasEntityBody)
				{
					using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
					{
						fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
					}
				}
				Func<NameValueCollection, object> action;
				if (!Actions.TryGetValue(path, out action))
				{
					throw new Fail(404, "No action " + path);
				}
				object reply = action(fields);
				body = reply as string ?? JsonConvert.SerializeObject(reply);
			}
			catch (Fail e)
			{
				status = e.Status;
				body = e.Message;
			}
			catch (Exception e)
			{
				status = 500;
				body = e.GetType().Name + ": " + e.Message;
			}
			Console.WriteLine(request.HttpMethod + " /" + path + " " + status);
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}
}
