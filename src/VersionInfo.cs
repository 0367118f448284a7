using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 清單資訊
/// </summary>
public class VersionInfo
{
    /// <summary>
    /// These values are compared with the JSON data. Members keep their implicit values: Android is
    /// 0, Ios is 1, MyCard is 2 and StandaloneWindows is 3.
    /// </summary>
    public enum Platform
    {
        Android,
        Ios,
        MyCard,
        StandaloneWindows
    }

    public enum Type
    {
        Development = 0,
        Approval = 1,
        Online = 2,
        Business =3,
    }

    /// <summary>
    /// Only Normal allows login in PlayGameRoutine.
    /// </summary>
    public enum Status
    {
        SoftupdateOnly = -1,
        Stop = 0,
        Normal = 1,
        New = 2,
        Go = 3
    }

    #region 成員
    /// <summary>
    /// Platform 種別
    /// android : 0
    /// ios : 1
    /// mycard : 2
    /// </summary>
    public Platform platform;

    /// <summary>
    /// 版本號
    /// </summary>
    public string version;

    /// <summary>
    /// type 類別
    /// development = 0 ; 開會 
    /// approval = 1; 審查關鍵: iphoneX
    /// online = 2; 上線埔本
    /// business = 3; 廠商視察專用
    /// </summary>
    public Type type;

    /// <summary>
    /// 這個版本可不可以登入
    /// </summary>
    public Status status;

    /// <summary>
    /// 左下multilineLabel顯示
    /// </summary>
    public string msg;

    /// <summary>
    /// 連結到對應的下載站
    /// </summary>
    public string store_url;

    /// <summary>
    /// 字典檔
    /// </summary>
    public int node;

    /// <summary>
    /// 是否開啟訪客、FB、GOOGLE、WEBVIEW、WEB 按鈕
    /// [0]:帳號連結設定(0:不開放 1:開放)
    /// [1]:客戶端註冊設定(0:不開放 1:開放)
    /// [2]:客戶端登入設定(0:不開放 1:開放)
    /// [3]:客戶端試玩設定(0:不開放 1:開放)
    /// [4]:Facebook 登入(0:不開放 1:開放)
    /// [5]:Google 登入(0:不開放 1:開放)
    /// [6]:WEBVIEW 登入(0:不開放 1:開放)
    /// [7]:WEB 登入(0:不開放 1:開放)
    /// [8]:IOS Apple扭蛋善款記錄使用(0:不開放 1:開放)
    /// [9]:IOS Apple內購使用(0:不開放 1:開放)
    /// [10]:FB 分享功能(0:不開放 1:開放) // 過時的設定,新的設定看DB table:atSystemModelSwitch
    /// </summary>
    public bool[] btn = new bool[] { true, true, true, true, true, true, true, true, true, true, true };

    /// <summary>
    /// [11]:Google 評論 1-24 reset (-1無效)
    /// </summary>
    public int comment_reset = -1;

    #endregion

    /// <summary>
    /// Sets LoginData.versionInfo to the entry for this platform and version. failedAction runs on
    /// a network error or when no entry matches. On a network error, versionInfo is left unchanged.
    /// </summary>
    public static IEnumerator Download(VersionInfo.Platform platform, string version, Action failedAction = null)
    {
        VersionInfo[] versionList = null;
        var url = Config.VersionInfoURL;

        using (WWW www = new WWW(url))
        {
            yield return www;

            if (string.IsNullOrEmpty(www.error))
                versionList = Newtonsoft.Json.JsonConvert.DeserializeObject<VersionInfo[]>(www.text);
            else
            {
                if (failedAction != null)
                    failedAction();

                yield break;
            }
        }

        // 不分良否的SQC方式
        if (LoginData.isNotCheck)
        {
            // In isNotCheck mode, an unknown version falls back to the last entry for the platform
            // and is forced to Normal. If the platform has no entries at all, versionInfo stays
            // null.
            LoginData.versionInfo = versionList.FirstOrDefault(x => x.platform == platform && x.version == version);

            if (LoginData.versionInfo == null)
                LoginData.versionInfo = versionList.LastOrDefault(x => x.platform == platform);

            if (LoginData.versionInfo != null)
                LoginData.versionInfo.status = Status.Normal;
        }
        else
            LoginData.versionInfo = versionList.FirstOrDefault(x => x.platform == platform && x.version == version);

        if (LoginData.versionInfo == null && failedAction != null)
            failedAction();
    }
}
