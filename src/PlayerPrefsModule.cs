/*
 * Wraps Unity PlayerPrefs so that, by default, every key is tied to the current player account and
 * server, and adds typed arrays, bytes, vectors, longs and JSON objects on top. Each accessor
 * passes its key through FormatKeyWithBindAccount, which prefixes it and, on writes and deletes,
 * keeps a persisted list of every prefixed key; most array and vector work is then handed to
 * PlayerPrefsX. Passing false for the bind flag uses the raw key and skips the list.
 * DeleteAllBindAccountRecord uses that list to wipe every recorded key at once.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 支持陣列,結合帳號號碼
/// </summary>
public class PlayerPrefsModule : TeldatiaModule, IPlayerPrefsModule
{
	/// <summary>
	/// Tells FormatKeyWithBindAccount how to update the recorded key list: SET adds the final key,
	/// DELETE removes it, GET leaves the list alone.
	/// </summary>
	protected enum eRecordType
	{
		SET,
		GET,
		DELETE
	}

	/// <summary>
	/// 分隔才
	/// </summary>
	private const string mSeparator = "|";

    /// <summary>
    /// 記錄帳號綁定玩家偏好設定中存取到的Key值
    /// </summary>
    private const string BIND_ACCOUNT_KEYS = "BIND_ACCOUNT_KEYS";
	/// <summary>
	/// Lazily loaded cache of the recorded keys; null until BindAccountKeys is first read.
	/// </summary>
	private List<string> mBindAccountKeys;
    private List<string> BindAccountKeys
    {
        get
        {
	        // The field is assigned before the stored list is read, and that read uses GET, whose
	        // checks in FormatKeyWithBindAccount never touch this property, so loading cannot
	        // re-enter itself.
	        if (mBindAccountKeys == null)
	        {
		        mBindAccountKeys = new List<string>();
		        // Loaded through the account-bound string-array reader, so the list is stored
		        // under a prefixed key with newline-joined entries; a missing entry yields an
		        // empty list.
		        mBindAccountKeys.AddRange(GetStringArray(BIND_ACCOUNT_KEYS, iDefaultValue: null));
	        }

	        return mBindAccountKeys;
        }
    }

    private void SetBindAccountKeys()
    {
        // The array is copied before SetStringArray runs, and that call, being account-bound, adds
        // the list's own prefixed key to the list on its first save; an empty copy makes
        // PlayerPrefsX delete the stored entry.
        SetStringArray(BIND_ACCOUNT_KEYS, true, BindAccountKeys.ToArray());
    }

    public void DeleteAllBindAccountRecord()
    {
        // Deletes every recorded key, including the list's own storage key once it has been
        // recorded; the cache is then cleared but not saved again.
        foreach (string item in BindAccountKeys)
        {
            if (UnityEngine.PlayerPrefs.HasKey(item))
            {
                UnityEngine.PlayerPrefs.DeleteKey(item);
            }
        }

        BindAccountKeys.Clear();
    }

    /// <summary>
    /// 綁定玩家帳號
    /// </summary>
    private string FormatKeyWithBindAccount(string iKey, eRecordType iERecordType)
    {
	    // Example: playerId 42, ip "h" and port 7000 give the prefix "MOM42h7000:", so key
	    // "Volume" becomes "MOM42h7000:Volume". Without the data module or player service the
	    // prefix is just "MOM", with no colon, so the same key maps to a different entry.
	    string prefix = "MOM";
		if (TeldatiaModuleManager.dataModule != null && TeldatiaModuleManager.dataModule.playerService != null)
        {
          IPlayerService playerService = TeldatiaModuleManager.dataModule.playerService;
          prefix += string.Format("{0}{1}{2}:", playerService.playerId.ToString(), playerService.ip, playerService.port.ToString());
        }

	    string title;

	    // A key that already carries the prefix, such as an entry taken from the recorded list, is
	    // used as is instead of being prefixed twice.
	    if (iKey.StartsWith(prefix))
	    {
		    title = iKey;
	    }
	    else
	    {
		    title = string.Format("{0}{1}", prefix, iKey);
	    }

	    // 記錄下PlayerPrefs的Keys
	    if (iERecordType == eRecordType.SET && !BindAccountKeys.Contains(title))
	    {
		    BindAccountKeys.Add(title);
		    SetBindAccountKeys();
	    }

	    if (iERecordType == eRecordType.DELETE && BindAccountKeys.Contains(title))
	    {
		    BindAccountKeys.Remove(title);
		    SetBindAccountKeys();
	    }

	    return title;
    }

    public void DeleteKey(string iKey, bool iIsBindAccount = true)
    {
        // With binding on, the key leaves the recorded list even when PlayerPrefs holds no such
        // entry.
        string title = iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.DELETE) : iKey;

        if (UnityEngine.PlayerPrefs.HasKey(title))
        {
            UnityEngine.PlayerPrefs.DeleteKey(title);
        }
    }

    public void SetInt(string iKey, int iInt, bool iIsBindAccount = true)
    {
        UnityEngine.PlayerPrefs.SetInt(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iInt);
    }

    public int GetInt(string iKey, int iDefaultValue = 0, bool iIsBindAccount = true)
    {
        return UnityEngine.PlayerPrefs.GetInt(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey, iDefaultValue);
    }

    public void SetFloat(string iKey, float iFloat, bool iIsBindAccount = true)
    {
        UnityEngine.PlayerPrefs.SetFloat(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iFloat);
    }

    public float GetFloat(string iKey, float iDefaultValue = 0, bool iIsBindAccount = true)
    {
        return UnityEngine.PlayerPrefs.GetFloat(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey, iDefaultValue);
    }

    public void SetBool(string iKey, bool iBool, bool iIsBindAccount = true)
    {
        // A single bool is stored as a one-element bool array, so SetBool and GetBool share the
        // '|' text format of the array methods.
        SetBoolArray(iKey, iIsBindAccount, iBool);
    }

    public bool GetBool(string iKey, bool iDefaultValue = false, bool iIsBindAccount = true)
    {
        // The default size of 1 makes a missing key yield an array holding only iDefaultValue, and
        // a stored value splits into at least one element, so index 0 always exists.
        return GetBoolArray(iKey, iDefaultValue, 1, iIsBindAccount)[0];
    }

    public void SetString(string iKey, string iString, bool iIsBindAccount = true)
    {
        UnityEngine.PlayerPrefs.SetString(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iString);
    }

    public string GetString(string iKey, string iDefaultValue = null, bool iIsBindAccount = true)
    {
        return UnityEngine.PlayerPrefs.GetString(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey, iDefaultValue);
    }

    public bool SetBoolArray(string iKey, bool iIsBindAccount = true, params bool[] iBoolArray)
    {
        return PlayerPrefsX.SetBoolArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iBoolArray);
    }

    public bool[] GetBoolArray(string iKey, bool iDefaultValue = false, int iDefaultSize = 0, bool iIsBindAccount = true)
    {
        // A default size of 0 uses the PlayerPrefsX overload without defaults, which returns an
        // empty array for a missing key; any other size fills that many elements with
        // iDefaultValue. The int, float and long readers follow the same rule.
        return (iDefaultSize == 0) ? PlayerPrefsX.GetBoolArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey) : PlayerPrefsX.GetBoolArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey, iDefaultValue, iDefaultSize);
    }

    public bool SetIntArray(string iKey, bool iIsBindAccount = true, params int[] iIntArray)
    {
        return PlayerPrefsX.SetIntArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iIntArray);
    }

    public int[] GetIntArray(string iKey, int iDefaultValue = 0, int iDefaultSize = 0, bool iIsBindAccount = true)
    {
        return (iDefaultSize == 0) ? PlayerPrefsX.GetIntArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey) : PlayerPrefsX.GetIntArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey, iDefaultValue, iDefaultSize);
    }

    public bool SetFloatArray(string iKey, bool iIsBindAccount = true, params float[] iFloatArray)
    {
        return PlayerPrefsX.SetFloatArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iFloatArray);
    }

    public float[] GetFloatArray(string iKey, float iDefaultValue = 0f, int iDefaultSize = 0, bool iIsBindAccount = true)
    {
        return (iDefaultSize == 0) ? PlayerPrefsX.GetFloatArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey) : PlayerPrefsX.GetFloatArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey, iDefaultValue, iDefaultSize);
    }

    public bool SetByteArray(string iKey, bool iIsBindAccount = true, params byte[] iByteArray)
    {
        // Unlike the PlayerPrefsX setters, an empty array returns false here without deleting any
        // stored value.
        if (iByteArray.Length == 0)
        {
            return false;
        }

        // Bytes are written as decimal numbers joined by '|', e.g. {1, 2, 255} becomes "1|2|255".
        StringBuilder stringBuilder = new StringBuilder();
        int index = 0;
        while (index < iByteArray.Length - 1)
        {
            stringBuilder.Append(iByteArray[index]).Append("|");
            index++;
        }

        stringBuilder.Append(iByteArray[iByteArray.Length - 1]);
        try
        {
            UnityEngine.PlayerPrefs.SetString(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, stringBuilder.ToString());
        }
        catch (System.Exception ex)
        {
            return false;
        }

        return true;
    }

    public byte[] GetByteArray(string iKey, byte iDefaultValue = 0, int iDefaultSize = 0, bool iIsBindAccount = true)
    {
        string title = iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey;
        byte[] bytes;

        if (UnityEngine.PlayerPrefs.HasKey(title))
        {
            // Each entry goes through Convert.ToByte, so a non-numeric or out-of-range entry, or
            // an empty stored string, throws to the caller.
            string[] entries = UnityEngine.PlayerPrefs.GetString(title).Split("|"[0]);
            bytes = new byte[entries.Length];
            for (int i = 0; i < entries.Length; i++)
            {
                bytes[i] = System.Convert.ToByte(entries[i]);
            }
        }
        else
        {
            // A missing key yields iDefaultSize copies of iDefaultValue, or an empty array when
            // the size is 0.
            bytes = new byte[iDefaultSize];
            for (int j = 0; j < iDefaultSize; j++)
            {
                bytes[j] = iDefaultValue;
            }
        }

        return bytes;
    }

    public bool SetStringArray(string iKey, bool iIsBindAccount = true, params string[] iStringArray)
    {
        // Without a separator, elements are joined with a newline, the same separator
        // GetStringArray uses when iSeparator is '\0'.
        return PlayerPrefsX.SetStringArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iStringArray);
    }

    public bool SetStringArray(string iKey, char iSeparator, bool iIsBindAccount = true, params string[] iStringArray)
    {
        return PlayerPrefsX.SetStringArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iSeparator, iStringArray);
    }

    public string[] GetStringArray(string iKey, char iSeparator = '\0', string iDefaultValue = null, int iDefaultSize = 0, bool iIsBindAccount = true)
    {
        // iSeparator 0 selects the newline-based readers; iDefaultSize 0 selects readers that
        // return an empty array for a missing key.
        return (iDefaultSize == 0) ? ((iSeparator == 0) ? PlayerPrefsX.GetStringArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey) : PlayerPrefsX.GetStringArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey, iSeparator)) : ((iSeparator == 0) ? PlayerPrefsX.GetStringArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey, iDefaultValue, iDefaultSize) : PlayerPrefsX.GetStringArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey, iSeparator, iDefaultValue, iDefaultSize));
    }

    public bool SetVector3(string iKey, Vector3 iVector, bool iIsBindAccount = true)
    {
        return PlayerPrefsX.SetVector3(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iVector);
    }

    public Vector3 GetVector3(string iKey, bool iIsBindAccount = true)
    {
        // A missing entry, or one holding fewer than three numbers, reads back as Vector3.zero.
        return PlayerPrefsX.GetVector3(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey);
    }

    public bool SetLongArray(string iKey, bool iIsBindAccount = true, params long[] iIntArray)
    {
        return PlayerPrefsX.SetLongArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iIntArray);
    }

    public long[] GetLongArray(string iKey, long iDefaultValue = 0L, long iDefaultSize = 0L, bool iIsBindAccount = true)
    {
        return (iDefaultSize == 0) ? PlayerPrefsX.GetLongArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey) : PlayerPrefsX.GetLongArray(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey, iDefaultValue, iDefaultSize);
    }

    public bool SetLong(string iKey, long iLong, bool iIsBindAccount = true)
    {
        // Stored as a one-element long array, so GetLongArray on the same key returns that single
        // value.
        return PlayerPrefsX.SetLong(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.SET) : iKey, iLong);
    }

    public long GetLong(string iKey, bool iIsBindAccount = true)
    {
        // Returns 0 for a missing key, the same as a stored 0.
        return PlayerPrefsX.GetLong(iIsBindAccount ? FormatKeyWithBindAccount(iKey, eRecordType.GET) : iKey);
    }

    /// <summary>
    /// 設定物件
    /// </summary>
    public bool SetObject<T>(string key, T obj)
    {
        try
        {
          // Serialized with Json.NET and saved through the module registered in
          // TeldatiaModuleManager with account binding on; any exception from serializing or
          // saving returns false.
          string json = JsonConvert.SerializeObject(obj);
          TeldatiaModuleManager.playerPrefsModule.SetString(key, json, true);
          return true;
        }
        catch (System.Exception)
        {
          return false;
        }
    }

    public T GetObject<T>(string key)
    {
	    // The empty default marks a missing key, which returns default(T); malformed JSON is not
	    // caught and throws from DeserializeObject.
	    string json = TeldatiaModuleManager.playerPrefsModule.GetString(key, string.Empty);
	    if (json == string.Empty)
	    {
		    return default(T);
	    }

	    return JsonConvert.DeserializeObject<T>(json);
    }
}
