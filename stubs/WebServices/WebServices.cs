// Stands in for the game's web hosts, which can't be had: one HTTP server in the process, on 127.0.0.1 at a free
// port, serving every host name of the code (assets.example, cdn.example, update.example, login.example,
// push-register.example, redeem-portal.example, service.example, bulletin.example) under a path of that name: http://127.0.0.1:port/<host>/<path>.
// Start() sets the environment variable EXAMPLE_HOSTS_URL to its address; the WWW and BestHTTP stand-ins then send
// a request for a *.example host there. It serves the files of the program's WebServices/<host> folder (the CDN's
// version info, server list, announcement, terms, language buttons and charts banner, the customer service and bulletin pages, and the soft update's
// packages), the soft update's node list made from those packages, a plain sign-in service (SignIn.cs), the push
// registration page (it keeps each device's token and service) and a page that accepts redeem-portal calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

public static class WebServices
{
	/// <summary>The environment variable that points the code's example hosts at this server.</summary>
	public const string UrlVariable = "EXAMPLE_HOSTS_URL";

	private static HttpListener listener;

	/// <summary>The folder of the hosts' files (and of the sign-in service's accounts).</summary>
	public static string RootPath
	{
		get { return Path.Combine(AppContext.BaseDirectory, "WebServices"); }
	}

	/// <summary>Starts the server once a process and points the example hosts at it; returns its address.</summary>
	public static string Start()
	{
		if (listener == null)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener = new HttpListener();
			listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			listener.Start();
			new System.Threading.Thread(Listen) { IsBackground = true, Name = "WebServices" }.Start();
			Environment.SetEnvironmentVariable(UrlVariable, string.Format("http://127.0.0.1:{0}", port));
		}
		return Environment.GetEnvironmentVariable(UrlVariable);
	}

	private static void Listen()
	{
		while (listener.IsListening)
		{
			Answer(listener.GetContext());
		}
	}

	private static void Answer(HttpListenerContext context)
	{
		HttpListenerResponse response = context.Response;
		try
		{
			string[] path = context.Request.Url.AbsolutePath.TrimStart('/').Split(new[] { '/' }, 2);
			string host = path[0];
			string page = path.Length > 1 ? Uri.UnescapeDataString(path[1]) : string.Empty;
			Dictionary<string, string> form = ReadForm(context.Request);
			if (host == "login.example")
			{
				Write(response, SignIn.Answer(page, form));
			}
			else if (host == "push-register.example")
			{
				Write(response, PushRegister(form));
			}
			else if (host == "redeem-portal.example")
			{
				Write(response, "{\"check\":\"1\"}");
			}
			else if (host == "update.example" && page.StartsWith("list/"))
			{
				Write(response, NodeList());
			}
			else
			{
				SendFile(context, Path.Combine(RootPath, host, page));
			}
		}
		catch (Exception e)
		{
			response.StatusCode = 500;
			Console.Error.WriteLine("WebServices: " + e.Message);
		}
		finally
		{
			response.Close();
		}
	}

	/// <summary>The push registrations: each device (Account) with its registration id and service.</summary>
	public static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> PushRegistrations = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();

	/// <summary>Registers a device's push token for a service (check 1), or refuses a request that lacks one of them (check 0).</summary>
	private static string PushRegister(Dictionary<string, string> form)
	{
		string account, token, service;
		if (!form.TryGetValue("Account", out account) || !form.TryGetValue("DeviceToken", out token) || !form.TryGetValue("ServceID", out service)
			|| account.Length == 0 || token.Length == 0 || service.Length == 0)
		{
			return "{\"check\":\"0\"}";
		}
		PushRegistrations[account] = token + "/" + service;
		return "{\"check\":\"1\"}";
	}

	/// <summary>The query's and a posted form's fields.</summary>
	private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		string text = request.Url.Query.TrimStart('?');
		if (request.HasEntityBody)
		{
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				text += "&" + reader.ReadToEnd();
			}
		}
		foreach (string pair in text.Split('&'))
		{
			string[] kv = pair.Split(new[] { '=' }, 2);
			if (kv[0].Length > 0)
			{
				form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
			}
		}
		return form;
	}

	/// <summary>
	/// The soft update's node list: every package of the update host, by file name, with its size and md5 (the
	/// [size, md5] entries IPatchDownloader compares with its index).
	/// </summary>
	private static string NodeList()
	{
		Dictionary<string, object[]> list = new Dictionary<string, object[]>();
		foreach (string file in Directory.GetFiles(Path.Combine(RootPath, "update.example")))
		{
			byte[] bytes = File.ReadAllBytes(file);
			list[Path.GetFileName(file)] = new object[] { bytes.Length, Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant() };
		}
		return JsonConvert.SerializeObject(list);
	}

	/// <summary>A file, or its tail from a Range's first byte (bytes=N-); HEAD gives its length alone.</summary>
	private static void SendFile(HttpListenerContext context, string file)
	{
		HttpListenerResponse response = context.Response;
		if (!File.Exists(file))
		{
			response.StatusCode = 404;
			return;
		}
		byte[] bytes = File.ReadAllBytes(file);
		int from = 0;
		string range = context.Request.Headers["Range"];
		if (range != null && range.StartsWith("bytes=") && int.TryParse(range.Substring(6).TrimEnd('-'), out from) && from > 0)
		{
			response.StatusCode = 206;
		}
		from = Math.Min(Math.Max(from, 0), bytes.Length);
		response.ContentLength64 = bytes.Length - from;
		if (context.Request.HttpMethod != "HEAD")
		{
			response.OutputStream.Write(bytes, from, bytes.Length - from);
		}
	}

	private static void Write(HttpListenerResponse response, string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		response.ContentType = "text/plain; charset=utf-8";
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
	}
}
