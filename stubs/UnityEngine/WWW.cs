// Stands in for the Unity engine: WWW and WWWForm. Requests really go out through HttpClient (GET, or POST with a
// form or bytes); file:// URLs are read from disk. The coroutine that yields a WWW resumes when it is done.
// A request for one of the code's example hosts (*.example) goes to the server that the environment variable
// EXAMPLE_HOSTS_URL names, when it is set (ExampleHosts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Building a WWW starts its fetch on a thread-pool task. The task fills the bytes, error and
	/// headers and sets m_IsDone last, in its finally block, so the bytes and error getters check
	/// m_IsDone and give empty bytes and no error until then. WWWForm builds a url-encoded body and
	/// a Content-Type header, which Fetch moves from the request headers onto the content.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient();

		private readonly string m_Url;
		private volatile bool m_IsDone;
		private byte[] m_Bytes;
		private string m_Error;
		private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		private AssetBundle m_AssetBundle;
		private readonly Task m_Fetch;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			m_Fetch = Task.Run(() => Fetch(url, postData, headers));
		}

		/// <summary>
		/// The version and crc are ignored and nothing is cached, so each call downloads anew,
		/// whereas Unity serves a cached bundle for a matching version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s ?? string.Empty);
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s ?? string.Empty);
		}

		private void Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = new Uri(url).LocalPath;
					m_Bytes = File.ReadAllBytes(path);
					return;
				}
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, ExampleHosts.Map(url));
				string contentType = null;
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> kv in headers)
					{
						if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
						{
							contentType = kv.Value;
						}
						else
						{
							request.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
						}
					}
				}
				if (postData != null)
				{
					ByteArrayContent content = new ByteArrayContent(postData);
					content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
					request.Content = content;
				}
				using (HttpResponseMessage response = s_Client.SendAsync(request).GetAwaiter().GetResult())
				{
					m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					Dictionary<string, string> rh = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					rh["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
					{
						rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
					{
						rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					m_ResponseHeaders = rh;
					if (!response.IsSuccessStatusCode)
					{
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				Exception inner = e.InnerException ?? e;
				m_Error = inner.Message;
				if (m_Bytes == null)
				{
					m_Bytes = new byte[0];
				}
			}
			finally
			{
				m_IsDone = true;
			}
		}

		// The engine's frames run faster than real time, so the coroutine that yields it waits for the answer (up to a
		// second a frame) rather than letting the frames run out before a local server could answer.
		public override bool keepWaiting
		{
			get
			{
				m_Fetch.Wait(1000);
				return !m_IsDone;
			}
		}

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_IsDone ? 1f : 0f; }
		}

		public float uploadProgress
		{
			get { return m_IsDone ? 1f : 0f; }
		}

		public string url
		{
			get { return m_Url; }
		}

		public string error
		{
			get { return m_IsDone ? m_Error : null; }
		}

		public byte[] bytes
		{
			get { return m_IsDone ? m_Bytes ?? new byte[0] : new byte[0]; }
		}

		public int bytesDownloaded
		{
			get { return bytes.Length; }
		}

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return m_ResponseHeaders; }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public Texture2D textureNonReadable
		{
			get { return texture; }
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			tex.LoadImage(bytes);
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && m_IsDone && m_Error == null)
				{
					m_AssetBundle = AssetBundle.LoadFromMemory(bytes);
				}
				return m_AssetBundle;
			}
		}

		/// <summary>
		/// This gives an empty clip with no samples, named after the URL, whatever was downloaded,
		/// whereas Unity decodes the response into the clip.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD)
		{
			return AudioClip.Create(m_Url, 0, 1, 44100, false);
		}

		public void Dispose()
		{
		}
	}

	public sealed class WWWForm
	{
		private readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
		private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();

		public WWWForm()
		{
			m_Headers["Content-Type"] = "application/x-www-form-urlencoded";
		}

		public void AddField(string fieldName, string value)
		{
			AddField(fieldName, value, Encoding.UTF8);
		}

		public void AddField(string fieldName, string value, Encoding e)
		{
			m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? string.Empty)));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
		}

		/// <summary>
		/// The fileName and mimeType are dropped and the body stays url-encoded, whereas Unity
		/// sends a form with binary data as multipart/form-data.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			AddBinaryData(fieldName, contents);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			AddBinaryData(fieldName, contents);
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string>(m_Headers); }
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, byte[]> f in m_Fields)
				{
					if (sb.Length > 0)
					{
						sb.Append('&');
					}
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(System.Web.HttpUtility.UrlEncode(f.Value));
				}
				return Encoding.ASCII.GetBytes(sb.ToString());
			}
		}
	}

	/// <summary>
	/// The setting that points the code's example hosts (https://name.example/path) at one local server: with the
	/// environment variable EXAMPLE_HOSTS_URL set to its address, such a URL becomes that address/name.example/path.
	/// </summary>
	public static class ExampleHosts
	{
		public static string Map(string url)
		{
			string server = Environment.GetEnvironmentVariable("EXAMPLE_HOSTS_URL");
			Uri uri;
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.Host.EndsWith(".example"))
			{
				return url;
			}
			return server.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery;
		}
	}
}
