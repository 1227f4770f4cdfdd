using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using VK.Core;

/// <summary>
/// Calls VK's API at the api_url of the launch parameters. A call comes in the VKApi wrappers' form (handed on by the
/// page's VK.api): method name, "key:value;key:value" arguments and the name of the method that takes the reply. The
/// reply goes to that method on this object by SendMessage; an error reply, or no reply, also raises OnError.
/// </summary>
public class VKRequests : MonoBehaviour
{
	public event ResponseCallback OnError;

	string apiUrl, apiId, viewerId, secret, testMode, sid;
	RequestFormat format;

	public void Init(string apiUrl, string apiId, string viewerId, RequestFormat format, string secret, string testMode, string sid)
	{
		// The page hands the launch parameters on still URL-encoded.
		this.apiUrl = Uri.UnescapeDataString(apiUrl);
		this.apiId = apiId;
		this.viewerId = viewerId;
		this.format = format;
		this.secret = secret;
		this.testMode = testMode;
		this.sid = sid;
	}

	/// <summary>
	/// One call as "method|key:value;key:value|callback"; the arguments may hold '|', the names don't.
	/// </summary>
	public void Api(string call)
	{
		int first = call.IndexOf('|'), last = call.LastIndexOf('|');
		StartCoroutine(Send(call.Substring(0, first), call.Substring(first + 1, last - first - 1), call.Substring(last + 1)));
	}

	IEnumerator Send(string method, string Params, string callback)
	{
		var args = new SortedDictionary<string, string>(StringComparer.Ordinal) { { "api_id", apiId }, { "format", format.ToString() }, { "method", method }, { "v", "3.0" } };
		if (!string.IsNullOrEmpty(testMode)) args["test_mode"] = testMode;
		// Only the first ':' of a pair separates, and an escaped ';' or '%' comes back, as in the page's script.
		foreach (string pair in Params.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int colon = pair.IndexOf(':');
			args[colon < 0 ? pair : pair.Substring(0, colon)] = colon < 0 ? "" : pair.Substring(colon + 1).Replace("%3B", ";").Replace("%25", "%");
		}
		// VK signs a call from the page as md5(viewer_id + the name=value pairs sorted by name + secret); sid goes beside it.
		string sig = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(viewerId + string.Concat(args.Select(p => p.Key + "=" + p.Value)) + secret)));
		string url = apiUrl + "?" + string.Join("&", args.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value))) + "&sid=" + Uri.EscapeDataString(sid) + "&sig=" + sig;
		using (var request = UnityWebRequest.Get(url))
		{
			yield return request.SendWebRequest();
			if (!string.IsNullOrEmpty(request.error))
			{
				if (OnError != null) OnError(method + ": " + request.error);
				yield break;
			}
			string reply = request.downloadHandler.text;
			SendMessage(callback, reply);
			if (OnError != null && (format == RequestFormat.XML ? reply.Contains("<error>") : reply.Contains("\"error\":"))) OnError(reply);
		}
	}
}
