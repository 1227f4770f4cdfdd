// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest, its handlers) and WWWForm: real HTTP through System.Net.Http.HttpClient.
// SendWebRequest starts the request on the thread pool and returns an operation that a coroutine can yield; it is done when the
// reply (or the failure) has arrived.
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
		public string text { get { return bytes != null ? Encoding.UTF8.GetString(bytes) : null; } }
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

		static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		bool sent;
		long code;
		string fail;
		Result outcome;

		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		// Read after the volatile done flag, so a finished request's outcome is seen whole on any thread.
		public string error { get { return done ? fail : null; } }
		public Result result { get { return done ? outcome : Result.InProgress; } }

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
		}

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null); }
		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			byte[] body = formData.data;
			var up = body.Length > 0 ? new UploadHandlerRaw(body) { contentType = formData.headers["Content-Type"] } : null;
			return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), up);
		}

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
			try
			{
				var message = new HttpRequestMessage(new HttpMethod(method), url);
				if (uploadHandler != null && uploadHandler.data != null)
				{
					message.Content = new ByteArrayContent(uploadHandler.data);
					if (uploadHandler.contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
				}
				using (var reply = await client.SendAsync(message, cancel.Token))
				{
					byte[] body = await reply.Content.ReadAsByteArrayAsync(cancel.Token);
					code = (long)reply.StatusCode;
					if (downloadHandler != null) downloadHandler.bytes = body;
					if (code >= 400)
					{
						outcome = Result.ProtocolError;
						fail = "HTTP/" + reply.Version.ToString(2) + " " + code + " " + reply.ReasonPhrase;
					}
					else outcome = Result.Success;
				}
			}
			catch (OperationCanceledException)
			{
				outcome = Result.ConnectionError;
				fail = "Request aborted";
			}
			catch (HttpRequestException)
			{
				outcome = Result.ConnectionError;
				// Every HttpRequestException, an unresolvable host included, gives this one
				// message in this stub; Unity reports a host it cannot resolve as "Cannot resolve
				// destination host".
				fail = "Cannot connect to destination host";
			}
			catch (Exception e)
			{
				outcome = Result.ConnectionError;
				fail = e.Message;
			}
			done = true;
			// Run executes on the thread pool, so Complete is called from a pool thread, whereas
			// Unity finishes web request operations on the main thread.
			op.Complete();
		}

		// Disposing a request still on its way aborts it.
		public void Dispose() { if (!done) cancel.Cancel(); }
	}
}

namespace UnityEngine
{
	// Form fields, sent as application/x-www-form-urlencoded.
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
	}
}
