/*
 * Holds static login state that lasts for the whole process: the chosen version record, the last
 * sid and token, the unchecked-mode flag and the per-language button flags. The mini-game coin
 * count lives in PlayerPrefs under a key made from the current sid, so each account has its own
 * count, which reads 0 until something is saved. LoadI18nBtnsRoutine is a coroutine that downloads
 * a JSON map from version strings to comma-separated flags. It fills i18nBtns with one slot per
 * Config.I18n member and makes sure at least one language stays enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class LoginData 
{
    // 保存在客戶端的設定檔

    /// <summary>
    /// 客戶端認證的版本
    /// </summary>
    public static VersionInfo versionInfo = null;

	/// <summary>
	/// 客戶端最後登入認證的SID
	/// </summary>
	public static string sid = null;

	/// <summary>
	/// 客戶端最後登入認證的Token
	/// </summary>
	public static string token = null;

	/// <summary>
	/// 不分良否的SQC方式
	/// </summary>
	public static bool isNotCheck = false;

    /// <summary>
    /// 語系按鈕
    /// </summary>
    public static bool[] i18nBtns;

    /// <summary>
    /// CDN的一個記錄每個版本的語系按鈕在server-list/tw/i18n_btns.txt
    /// </summary>
    public static string i18n_md5 = null;

    /// <summary>
    /// UpdateConfig/PatchVersion.txt
    /// </summary>
    public static int patchVersion = 0;

    /// <summary>
    /// 設定目前擁有的EGold.
    /// </summary>
    /// <param name="_currentEcoin"></param>
    public static void SetMiniGameCurrentEcoin(int _currentEcoin)
    {
        // The key is sid plus a fixed suffix, and GetMiniGameCurrentEcoin must build the same key.
        // Calls made while sid is still null share a key made of the suffix alone.
        PlayerPrefs.SetInt(sid + "CurrentCoin", _currentEcoin);
    }

    /// <summary>
    /// 取得目前擁有的EGold.
    /// </summary>
    /// <returns></returns>
    public static int GetMiniGameCurrentEcoin()
    {
        return PlayerPrefs.GetInt(sid + "CurrentCoin", 0);
    }

    /// <summary>
    /// 取得的語系按鈕
    /// </summary>
    public static IEnumerator LoadI18nBtnsRoutine(string version)
    {
        string url = "https://cdn.example/server-list/tw/i18n_btns.txt";
        // The flag count comes from the number of Config.I18n members, so index i matches the i-th
        // enum member.
        int len = Enum.GetNames(typeof(Config.I18n)).Length;
        // The array is replaced before the request starts, so anything reading i18nBtns during the
        // download sees all false.
        i18nBtns = new bool[len]; // 如果失敗預設預設值都是false
        using (WWW www = new WWW(url))
        {
            yield return www;
            // hasOn records whether any token parsed as on. If none did, or the download or parse
            // failed, only the first language gets enabled after the request.
            bool hasOn = false;
            if (www.error == null)
            {
                /// example
                /// {"1.0.0": " 1, 1, 1,  1,   1,  0,  0,  0", 
                ///  "1.1.0": " 1, 1, 1,  1,   1,  0,  0,  0",
                ///  "1.1.1": "10, 1, 1,  1,   1,  0,  0,  0"}
                try
                {
                    var dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(www.text);
                    string versionFlags = string.Empty;
                    // A version missing from the map leaves every flag false, and the fallback
                    // then enables just the first language.
                    if (dict.TryGetValue(version, out versionFlags))
                    {
                        var tokens = versionFlags.Split(',');
                        int i = 0;
                        foreach (var token in tokens)
                        {
                            // Tokens past the enum count are ignored, and slots with no token stay
                            // false. For example, "10, 1, 1" gives false, true, true, because only
                            // an exact "1" after trimming counts as on.
                            if (i >= len) break;
                            bool isOn = token.Trim().Equals("1");
                            hasOn = hasOn | isOn;
                            i18nBtns[i++] = isOn;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A malformed payload is only logged. Any slots filled before the exception
                    // keep their values, and hasOn still drives the fallback.
                    TeldatiaDebug.LogError(ex);
                }                    
            }
            // 如果是都沒有被開起來 則打開第一個
            if (len > 0 && !hasOn)
                i18nBtns[0] = true;
        }
    }
}
