/*
 * Loads a JSON table of key/value strings and serves lookups through the static Get. On first use,
 * Inst creates a GameObject holding this component. Awake then reads the text, records its MD5 and
 * builds a Database, and the object survives scene loads. Reload destroys the instance when
 * Config.i18n has changed, or when LoginData.i18n_md5 is set and differs. OnDestroy clears mInst,
 * so the next access rebuilds the table from the current text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;

public class TeldatiaLocalization : MonoBehaviour
{
	private Config.I18n mI18n;

	private string md5;

	private static TeldatiaLocalization mInst;

	/// <summary>
	/// Values are held in stored form (see TeldatiaTextWrapper). The JSON must be an array of
	/// arrays, with element 0 as the key and element 1 as the value. A repeated key makes
	/// ToDictionary throw.
	/// </summary>
	public class Database
	{
		public Database(TextAsset textAsset)
			: this(textAsset.text)
		{
		}

		public Database(string text)
		{
			var myList = JsonConvert.DeserializeObject<List<string[]>> (text);
			mDict = myList.ToDictionary (x => x [0], x => TeldatiaTextWrapper.TrimNewLine (x [1]));
		}

		Dictionary<string, string> mDict { get; set; }

		public string this [string key] {
			set {
				if (mDict.ContainsKey (key)) {
					mDict [key] = TeldatiaTextWrapper.TrimNewLine (value);
				} else {
					mDict.Add (key, TeldatiaTextWrapper.TrimNewLine (value));
				}
			}
			get {
				string value = null;
				mDict.TryGetValue (key, out value);
				return TeldatiaTextWrapper.UntrimNewLine (value);
			}
		}

		public string GetKey (string value) {
			string trimmedValue = TeldatiaTextWrapper.TrimNewLine (value);
			foreach (KeyValuePair<string, string> kv in mDict) {
				if (kv.Value == trimmedValue)
					return kv.Key;
			}
			return null;
		}

		public IEnumerable<string> Keys {
			get { return mDict.Keys; }
		}
		public IEnumerable<string> Values {
			get { return mDict.Values; }
		}
	}

	static TeldatiaLocalization Inst
	{
		get {
			if (mInst == null) {
				var go = new GameObject(typeof(TeldatiaLocalization).Name);
				mInst = go.AddComponent<TeldatiaLocalization>();
			}
			return mInst;
		}
	}

	private Database database;

	private void Awake() {
		string localizedText = GetText();
		md5 = HashHelper.GetMd5HashWithString(localizedText);
		database = new Database (localizedText);
		// 不被刪除
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start ()
	{
	}

	private string GetText()
	{
		mI18n = Config.i18n;
		string filename = Config.I18nFileName;
		// A soft-update copy of the file takes priority over the built-in Resources copy, and if
		// neither exists loading fails with an exception.
		string updateText = TeldatiaAsset.GetSoftupdateText(filename + ".txt");
		if (updateText != null)
			return updateText;
		
		TextAsset textAsset = Resources.Load<TextAsset> (string.Format("AssetBundles/i18n/{0}", filename));
		if (textAsset != null)
			return textAsset.text;

		throw new System.Exception("i18n file not found.");
	}

	void OnDestroy() {
		mInst = null;
	}

	public static void Reload () {
		if (Config.i18n != Inst.mI18n || (LoginData.i18n_md5 != null && !LoginData.i18n_md5.Equals(Inst.md5))) {
			Destroy (Inst.gameObject);
		}
	}

	public static string Get(string key)
	{
		if (key == "4")
			return string.Empty;

		string value = Inst.database [key];
		if (string.IsNullOrEmpty (value))
		{
			value = "TODO";
		}
		return value;
	}
}
