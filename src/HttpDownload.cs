/*
 * Downloads one URL to a file with resume support, using BestHTTP streaming. Initialize opens the
 * target for appending, takes the bytes already on disk as the resume point, and returns a
 * HEAD-request enumerator whose callback stores the content-length. The caller must finish that
 * enumerator before calling DownloadFile, because DownloadFile compares FileBytesReceived with
 * FileTotalBytes to decide what is left. DownloadFile requests the remaining range and appends
 * each streamed fragment, and Close releases the stream and aborts any request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BestHTTP;
using UnityEngine;

public class HttpDownload
{
	private FileStream fs;
	private HTTPRequest request;

	public float Progress { get; private set; }

	public long FileBytesReceived { get; private set; }

	public long FileTotalBytes { get; private set; }

	public bool IsDone { get; private set; }

	public string Url { get; private set; }

	public string Filename { get; private set; }

	public IEnumerator Initialize(string inURL, string inSavePath, string inSaveFileName, bool IsResume = true)
	{
		if (!Directory.Exists(inSavePath))
		{
			Directory.CreateDirectory(inSavePath);
		}
		string filename = Path.Combine(inSavePath, inSaveFileName);
		if (!IsResume && File.Exists(filename))
		{
			File.Delete(filename);
		}
		Url = inURL;
		Filename = inSaveFileName;
		fs = new FileStream(filename, FileMode.Append, FileAccess.Write);
		// Bytes already in the file become the resume offset; with IsResume false the file was
		// just deleted, so this is 0.
		FileBytesReceived = fs.Length;
		return GetLength(inURL, delegate(long size)
		{
			FileTotalBytes = size;
		});
	}

	public static IEnumerator GetLength(string inURL, Action<long> callback)
	{
		long size = 0L;
		HTTPRequest request = new HTTPRequest(new Uri(inURL), HTTPMethods.Head, delegate(HTTPRequest req, HTTPResponse resp)
		{
			if (resp != null)
			{
				// A missing or unparsable header leaves size at 0, and the callback still runs
				// with that 0.
				long.TryParse(resp.GetFirstHeaderValue("content-length"), out size);
			}
			if (callback != null)
			{
				callback(size);
			}
		}).Send();
		return request;
	}

	public void DownloadFile()
	{
		if (FileBytesReceived < FileTotalBytes)
		{
			fs.Seek(FileBytesReceived, SeekOrigin.Begin);
			bool restarted = false;
			request = new HTTPRequest(new Uri(Url), delegate(HTTPRequest req, HTTPResponse resp)
			{
				if (resp == null)
				{
					fs.Close();
					return;
				}
				// A 200 instead of 206 means the whole file is coming, so the partial file is
				// truncated and counting restarts at 0; restarted stops later fragment callbacks
				// from truncating again.
				if (resp.StatusCode == 200 && !restarted)
				{
					restarted = true;
					string path = fs.Name;
					fs.Close();
					fs = new FileStream(path, FileMode.Create, FileAccess.Write);
					FileBytesReceived = 0L;
				}
				List<byte[]> streamedFragments = resp.GetStreamedFragments();
				foreach (byte[] fragment in streamedFragments)
				{
					fs.Write(fragment, 0, fragment.Length);
					FileBytesReceived += fragment.Length;
					// Example: 3,000 of 12,000 bytes gives 0.25.
					Progress = FileBytesReceived / (float)FileTotalBytes;
				}
				if (Progress == 1f)
				{
					fs.Close();
					IsDone = true;
					Debug.Log("Download finished!");
				}
			});
			request.UseStreaming = true;
			request.StreamFragmentSize = 65536;
			request.DisableCache = true;
			request.SetRangeHeader((int)FileBytesReceived);
			request.Send();
		}
		else
		{
			// Nothing is left to fetch, so the download completes at once without sending a
			// request.
			Progress = 1f;
			fs.Close();
			IsDone = true;
		}
	}

	public void Close()
	{
		if (fs != null)
		{
			fs.Close();
		}
		if (request != null)
		{
			request.Abort();
		}
	}
}
