/*
 * Abstract Unity component that works out which patch files to download. It fetches a node's
 * remote index, compares it with the local index, and hands the result to the subclass through
 * AfterDownloadFromNode. Each index entry maps a file name to an object array, and element 1 of
 * that array is what gets compared. For the settings file, element 1 is an MD5 computed from the
 * bytes on disk. Initialize must run first because it sets the base URL and the callbacks. Errors
 * go through OnError, which reports only the first one.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class IPatchDownloader : MonoBehaviour
{
	public enum State
	{
		None,
		Ready,
		Downloading,
		Unzipping,
		Completed
	}

	/// <summary>
	/// Within this class only DownloadNodeInfo sets it, and only to Ready.
	/// </summary>
	protected State mState;

	protected Action<bool> onCompleted;

	protected Action<string> onError;

	protected string softUpdateUrl;

	protected Dictionary<string, object[]> done;

	protected Dictionary<string, object[]> thisDownloadList;

	public State state
	{
		get
		{
			return mState;
		}
	}

	public virtual long totalCount { get; protected set; }

	public virtual long currentCount { get; protected set; }

	public virtual long totalBytes { get; protected set; }

	public virtual long currentBytes { get; protected set; }

	public virtual long diffBytes
	{
		get
		{
			return totalBytes;
		}
	}

	public virtual string error { get; protected set; }

	public float ExtractZipProgress
	{
		get
		{
			// Scales ZipControl's value down by 100, so 45 becomes 0.45.
			return ZipControl.ExtractZipProgress / 100f;
		}
	}

	public virtual bool hasDownloads
	{
		get
		{
			return totalBytes > 0;
		}
	}

	public virtual void Initialize(Action<bool> onCompleted, Action<string> onError)
	{
		softUpdateUrl = "https://update.example";
		this.onCompleted = onCompleted;
		this.onError = onError;
		totalBytes = 0L;
		totalCount = 0L;
	}

	public virtual IEnumerator DownloadRoutine()
	{
		yield break;
	}

	protected IEnumerator DownloadNodeInfo(VersionInfo versionInfo)
	{
		// The node comes from SoftUpdateManager.Node, not versionInfo; if OnError stopped all
		// coroutines while a listener was set, Ready is never reached.
		yield return StartCoroutine(DownloadFromNode(SoftUpdateManager.Node));
		mState = State.Ready;
	}

	protected void OnError(string text)
	{
		TeldatiaDebug.LogError(text);
		error = text;
		if (onError != null)
		{
			// Coroutines are stopped only when a listener exists, and the listener is then
			// cleared, so only the first error reaches it; later errors are just logged and
			// stored.
			StopAllCoroutines();
			onError(text);
		}
		onError = null;
	}

	protected virtual string GetRemoteListFile(int node)
	{
		// Example: node 3 gives softUpdateUrl followed by /list/3.txt.
		return softUpdateUrl + "/" + String.Format("list/{0}.txt", node);
	}

	protected static Dictionary<string, object[]> Parse(string text)
	{
		Dictionary<string, object[]> entries = JsonConvert.DeserializeObject<Dictionary<string, object[]>>(text);
		List<string> otherLanguageKeys = new List<string>();
		Array values = Enum.GetValues(typeof(Config.I18n));
		// Drops every key starting with another language's name plus an underscore, and keeps keys
		// of the current language and unprefixed keys. The keys are collected first and removed
		// after the loop, because a Dictionary cannot change while its Keys are being enumerated.
		foreach (Config.I18n language in values)
		{
			if (language == Config.i18n)
			{
				continue;
			}
			string prefix = language.ToString() + "_";
			foreach (string key in entries.Keys)
			{
				if (key.StartsWith(prefix))
				{
					otherLanguageKeys.Add(key);
				}
			}
		}
		foreach (string key in otherLanguageKeys)
		{
			entries.Remove(key);
		}
		return entries;
	}

	protected IEnumerator DownloadFromNode(int node)
	{
		TeldatiaDebug.Log("DownloadFromNode:" + node);
		string remoteIndex = null;
		string remoteIndexUrl = GetRemoteListFile(node);
		using (WWW www = new WWW(remoteIndexUrl))
		{
			// On a failed fetch the error is reported and the routine ends before the local index
			// is read.
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				remoteIndex = www.text;
			}
			else
			{
				TeldatiaDebug.LogError(remoteIndexUrl);
				OnError(www.error);
				yield break;
			}
		}
		if (remoteIndex != null)
		{
			Dictionary<string, object[]> remoteList = Parse(remoteIndex);
			done = GetLocalIndexFile();
			thisDownloadList = new Dictionary<string, object[]>();
			foreach (string fileName in remoteList.Keys)
			{
				// A file is queued when it is new or its element 1 differs; changed files are also
				// taken out of done, so done keeps only local entries still current plus ones the
				// remote list no longer has.
				if (done.ContainsKey(fileName))
				{
					bool isSame = done[fileName][1].Equals(remoteList[fileName][1]);
					if (!isSame)
					{
						thisDownloadList.Add(fileName, remoteList[fileName]);
						done.Remove(fileName);
					}
				}
				else
				{
					thisDownloadList.Add(fileName, remoteList[fileName]);
				}
			}
			// Stores element 1 of the i18n text file's remote entry in LoginData.
			string i18nFileKey = Config.I18nFileName + ".txt";
			if (remoteList.ContainsKey(i18nFileKey))
			{
				LoginData.i18n_md5 = remoteList[i18nFileKey][1].ToString();
			}
			yield return StartCoroutine(AfterDownloadFromNode(node));
		}
	}

	protected abstract IEnumerator AfterDownloadFromNode(int node);

	private Dictionary<string, object[]> GetLocalIndexFile()
	{
		string path = string.Format("{0}/{1}", SoftUpdateManager.softUpdatesPath, "index.txt");
		string json = TeldatiaFile.ReadAllText(path);
		// With no local index, an empty one is written to disk and returned, so every remote file
		// is queued.
		if (json != null)
		{
			Dictionary<string, object[]> localIndex = JsonConvert.DeserializeObject<Dictionary<string, object[]>>(json);
			string settingsFileName = Config.SettingsFileName;
			if (localIndex.ContainsKey(settingsFileName))
			{
				string settingsPath = string.Format("{0}/{1}", SoftUpdateManager.softUpdatesPath, settingsFileName);
				byte[] settingsBytes = TeldatiaFile.ReadAllBytes(settingsPath);
				if (settingsBytes == null)
				{
					settingsBytes = new byte[0];
				}
				// The stored settings entry is replaced with the live file's length and MD5, so
				// the comparison reflects the file actually on disk; a missing file counts as zero
				// bytes.
				localIndex[settingsFileName] = new object[2] { settingsBytes.Length, HashHelper.GetMd5Hash(settingsBytes) };
			}
			return localIndex;
		}
		Dictionary<string, object[]> emptyIndex = new Dictionary<string, object[]>();
		WriteIndexFile(emptyIndex);
		return emptyIndex;
	}

	protected void WriteIndexFile(Dictionary<string, object[]> dict)
	{
		// A null dictionary writes nothing; otherwise the whole index file is overwritten.
		if (dict != null)
		{
			string contents = JsonConvert.SerializeObject(dict);
			string path = string.Format("{0}/{1}", SoftUpdateManager.softUpdatesPath, "index.txt");
			System.IO.File.WriteAllText(path, contents);
		}
	}
}
