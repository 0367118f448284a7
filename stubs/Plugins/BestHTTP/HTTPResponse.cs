// Stand-in for BestHTTP: the response of a request: status, headers, and the body (whole, or in streamed fragments).
using System;
using System.Collections.Generic;

namespace BestHTTP
{
	public class HTTPResponse
	{
		private readonly Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
		private readonly List<byte[]> streamedFragments = new List<byte[]>();

		public int StatusCode { get; internal set; }

		internal byte[] Data { get; set; }

		internal void AddHeader(string name, IEnumerable<string> values)
		{
			List<string> list;
			if (!headers.TryGetValue(name, out list))
				headers[name] = list = new List<string>();
			list.AddRange(values);
		}

		public string GetFirstHeaderValue(string name)
		{
			List<string> list;
			return headers.TryGetValue(name, out list) && list.Count > 0 ? list[0] : null;
		}

		internal void AddStreamedFragment(byte[] fragment)
		{
			lock (streamedFragments)
				streamedFragments.Add(fragment);
		}

		/// <summary>The fragments received since the last call (each once), in order.</summary>
		public List<byte[]> GetStreamedFragments()
		{
			lock (streamedFragments)
			{
				List<byte[]> result = new List<byte[]>(streamedFragments);
				streamedFragments.Clear();
				return result;
			}
		}
	}
}
