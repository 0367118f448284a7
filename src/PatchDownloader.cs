using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The soft update scene's downloader: reads the node's file list, downloads each file the local index lacks or holds
/// with another md5 into SoftUpdateManager's folder, unzips the .zip packages there, and records each finished file
/// in the index, so that the next start downloads only what changed. SoftUpdateView shows its state and bytes.
/// </summary>
public class PatchDownloader : IPatchDownloader
{
	public override IEnumerator DownloadRoutine()
	{
		error = null;
		mState = State.None;
		yield return StartCoroutine(DownloadNodeInfo(LoginData.versionInfo));
		if (error != null)
		{
			yield break;
		}

		mState = State.Downloading;
		foreach (KeyValuePair<string, object[]> file in thisDownloadList)
		{
			string path = Path.Combine(SoftUpdateManager.softUpdatesPath, file.Key);
			using (WWW www = new WWW(softUpdateUrl + "/" + file.Key))
			{
				yield return www;
				if (!string.IsNullOrEmpty(www.error))
				{
					OnError(www.error);
					yield break;
				}
				File.WriteAllBytes(path, www.bytes);
				currentBytes += www.bytes.Length;
			}
			if (file.Key.EndsWith(".zip"))
			{
				mState = State.Unzipping;
				ZipControl.ExtractZip(path, SoftUpdateManager.softUpdatesPath);
				yield return null;
				mState = State.Downloading;
			}
			currentCount++;
			done[file.Key] = file.Value;
			WriteIndexFile(done);
		}

		mState = State.Completed;
		onCompleted(hasDownloads);
	}

	/// <summary>The files to download, counted and sized from the node's list.</summary>
	protected override IEnumerator AfterDownloadFromNode(int node)
	{
		totalCount = thisDownloadList.Count;
		currentCount = 0L;
		totalBytes = 0L;
		currentBytes = 0L;
		foreach (object[] entry in thisDownloadList.Values)
		{
			totalBytes += Convert.ToInt64(entry[0]);
		}
		yield break;
	}
}
