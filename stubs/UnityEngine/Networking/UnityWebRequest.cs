// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest, its handlers, WWWForm): real HTTP through System.Net.Http.HttpClient.
// SendWebRequest starts the request on the thread pool and returns an operation that a coroutine can yield; it is done when the
// reply (or the failure) has arrived. Its completed event is raised on the thread that finished the request.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] bytes;
		public byte[] data { get { return bytes; } }
		public string text { get { return bytes != null ? Encoding.UTF8.GetString(bytes) : null; } }
		public bool isDone { get; internal set; }
		public void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public class UploadHandler : IDisposable
	{
		public byte[] data { get; protected set; }
		public string contentType { get; set; }
		public void Dispose() { }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { this.data = data; }
	}

	public sealed class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
		public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE", kHttpVerbHEAD = "HEAD";

		static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
		readonly List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();
		readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		bool sent;

		public string url { get; set; }
		public string method { get; set; } = kHttpVerbGET;
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public Result result { get; private set; }
		public bool isDone { get { return done; } }
		public bool isNetworkError { get { return result == Result.ConnectionError; } }
		public bool isHttpError { get { return result == Result.ProtocolError; } }
		public float downloadProgress { get { return done ? 1f : 0f; } }
		public float uploadProgress { get { return done ? 1f : 0f; } }

		public UnityWebRequest() { }
		public UnityWebRequest(string url) { this.url = url; }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
		}

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
		public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }
		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			byte[] body = formData.data;
			var up = body.Length > 0 ? new UploadHandlerRaw(body) { contentType = formData.headers["Content-Type"] } : null;
			return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
		}
		// As in Unity, the string is URL-encoded and sent as a form body.
		public static UnityWebRequest Post(string uri, string postData)
		{
			var up = string.IsNullOrEmpty(postData) ? null : new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData))) { contentType = "application/x-www-form-urlencoded" };
			return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
		}
		public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData)); }
		public static UnityWebRequest Put(string uri, byte[] bodyData)
		{
			return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData) { contentType = "application/octet-stream" });
		}

		public void SetRequestHeader(string name, string value) { requestHeaders.Add(new KeyValuePair<string, string>(name, value)); }
		public string GetResponseHeader(string name) { return responseHeaders.TryGetValue(name, out var v) ? v : null; }
		public Dictionary<string, string> GetResponseHeaders() { return done && responseCode > 0 ? new Dictionary<string, string>(responseHeaders) : null; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its fields cannot be altered");
			sent = true;
			var op = new UnityWebRequestAsyncOperation { webRequest = this, isDone = false };
			Task.Run(() => Run(op));
			return op;
		}

		async Task Run(UnityWebRequestAsyncOperation op)
		{
			using (var timer = new CancellationTokenSource())
			using (var linked = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token, timer.Token))
			{
				try
				{
					if (timeout > 0) timer.CancelAfter(TimeSpan.FromSeconds(timeout));
					var message = new HttpRequestMessage(new HttpMethod(method), url);
					if (uploadHandler != null && uploadHandler.data != null)
					{
						message.Content = new ByteArrayContent(uploadHandler.data);
						if (uploadHandler.contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
					}
					foreach (var h in requestHeaders)
						if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
						{
							message.Content.Headers.Remove(h.Key);
							message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					using (var reply = await client.SendAsync(message, linked.Token))
					{
						byte[] body = await reply.Content.ReadAsByteArrayAsync(linked.Token);
						foreach (var h in reply.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
						foreach (var h in reply.Content.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
						responseCode = (long)reply.StatusCode;
						if (downloadHandler != null) downloadHandler.bytes = body;
						if (responseCode >= 400)
						{
							result = Result.ProtocolError;
							error = "HTTP/" + reply.Version.ToString(2) + " " + responseCode + " " + reply.ReasonPhrase;
						}
						else result = Result.Success;
					}
				}
				catch (OperationCanceledException)
				{
					result = Result.ConnectionError;
					error = cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
				}
				catch (HttpRequestException)
				{
					result = Result.ConnectionError;
					error = "Cannot connect to destination host";
				}
				catch (Exception e)
				{
					result = Result.ConnectionError;
					error = e.Message;
				}
			}
			if (downloadHandler != null) downloadHandler.isDone = true;
			Thread.MemoryBarrier();
			done = true;
			op.Complete();
		}

		public void Abort() { if (!done) cancel.Cancel(); }
		public void Dispose() { Abort(); }
	}
}

namespace UnityEngine
{
	// Form fields sent as application/x-www-form-urlencoded.
	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}
}
