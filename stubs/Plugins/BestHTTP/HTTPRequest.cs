// Stand-in for BestHTTP: HTTPRequest sends through HttpClient on a worker thread and calls its callback on the main
// thread (from HTTPManager's frame update, or from MoveNext when the request is yielded in a coroutine). With
// UseStreaming the body comes in fragments of StreamFragmentSize bytes, the callback called for each. A request for
// one of the code's example hosts goes to the server EXAMPLE_HOSTS_URL names (UnityEngine.ExampleHosts).
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
	public class HTTPRequest : IEnumerator
	{
		private static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true });

		private readonly OnRequestFinishedDelegate callback;
		private readonly CancellationTokenSource cancel = new CancellationTokenSource();
		private long rangeFrom = -1;
		private volatile bool finished;

		private Uri Uri { get; set; }

		private HTTPMethods MethodType { get; set; }

		public bool UseStreaming { get; set; }

		public int StreamFragmentSize { get; set; }

		/// <summary>Kept for the callers; this stand-in has no local cache to bypass.</summary>
		public bool DisableCache { get; set; }

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
			: this(uri, HTTPMethods.Get, callback)
		{
		}

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			this.callback = callback;
			StreamFragmentSize = 4 * 1024;
		}

		/// <summary>Asks for the body from the given byte on (Range: bytes=N-).</summary>
		public void SetRangeHeader(int firstBytePos)
		{
			rangeFrom = firstBytePos;
		}

		public HTTPRequest Send()
		{
			HTTPManager.Setup();
			Task.Run(Run);
			return this;
		}

		/// <summary>Stops the request; its callback is not called any more.</summary>
		public void Abort()
		{
			cancel.Cancel();
			finished = true;
		}

		private async Task Run()
		{
			HTTPResponse response = null;
			try
			{
				using (HttpRequestMessage message = new HttpRequestMessage(ToHttpMethod(MethodType), UnityEngine.ExampleHosts.Map(Uri.AbsoluteUri)))
				{
					if (rangeFrom >= 0)
						message.Headers.Range = new RangeHeaderValue(rangeFrom, null);
					using (HttpResponseMessage reply = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
					{
						response = new HTTPResponse();
						response.StatusCode = (int)reply.StatusCode;
						foreach (var header in reply.Headers)
							response.AddHeader(header.Key, header.Value);
						foreach (var header in reply.Content.Headers)
							response.AddHeader(header.Key, header.Value);
						if (MethodType != HTTPMethods.Head)
						{
							using (Stream body = await reply.Content.ReadAsStreamAsync(cancel.Token))
							{
								if (UseStreaming)
									await ReadFragments(body, response);
								else
								{
									MemoryStream all = new MemoryStream();
									await body.CopyToAsync(all, cancel.Token);
									response.Data = all.ToArray();
								}
							}
						}
					}
				}
			}
			catch (OperationCanceledException)
			{
				return;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning("HTTPRequest " + Uri + " failed: " + e.Message);
				response = null;
			}
			HTTPManager.Post(() => Finish(response));
		}

		private async Task ReadFragments(Stream body, HTTPResponse response)
		{
			int size = StreamFragmentSize > 0 ? StreamFragmentSize : 4 * 1024;
			byte[] buffer = new byte[size];
			int filled = 0;
			while (true)
			{
				int read = await body.ReadAsync(buffer, filled, size - filled, cancel.Token);
				if (read > 0)
					filled += read;
				if (filled == size || (read == 0 && filled > 0))
				{
					byte[] fragment = new byte[filled];
					Array.Copy(buffer, fragment, filled);
					response.AddStreamedFragment(fragment);
					filled = 0;
					HTTPManager.Post(() => Callback(response));
				}
				if (read == 0)
					break;
			}
		}

		private void Callback(HTTPResponse response)
		{
			if (cancel.IsCancellationRequested || callback == null)
				return;
			callback(this, response);
		}

		private void Finish(HTTPResponse response)
		{
			if (cancel.IsCancellationRequested)
				return;
			finished = true;
			// Streamed fragments were handed over already; a streamed request with an empty body still gets one call.
			if (!UseStreaming || response == null || MethodType == HTTPMethods.Head)
				Callback(response);
		}

		private static HttpMethod ToHttpMethod(HTTPMethods method)
		{
			switch (method)
			{
				case HTTPMethods.Head: return HttpMethod.Head;
				case HTTPMethods.Post: return HttpMethod.Post;
				case HTTPMethods.Put: return HttpMethod.Put;
				case HTTPMethods.Delete: return HttpMethod.Delete;
				case HTTPMethods.Patch: return HttpMethod.Patch;
				default: return HttpMethod.Get;
			}
		}

		#region IEnumerator: yielding a request in a coroutine waits until it is finished
		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			HTTPManager.OnUpdate();
			return !finished;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
