using UnityEngine;

/// <summary>
/// Contract for persisted local settings; iIsBindAccount scopes a key to the bound account and
/// defaults to true.
/// </summary>
public interface IPlayerPrefsModule {
    #region 刪除綁定帳號記錄

    /// <summary>
    ///   刪除綁定帳號所有記錄
    /// </summary>
    void DeleteAllBindAccountRecord();

    #endregion

    #region 刪除

    /// <summary>
    ///   刪除指定的Key
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iIsBindAccount"></param>
    void DeleteKey(string iKey, bool iIsBindAccount = true);

    #endregion

    #region Int屬性

    /// <summary>
    ///   設置Int
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iInt"></param>
    /// <param name="iIsBindAccount"></param>
    void SetInt(string iKey, int iInt, bool iIsBindAccount = true);

    /// <summary>
    ///   取得Int
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iDefaultValue"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    int GetInt(string iKey, int iDefaultValue = 0, bool iIsBindAccount = true);

    #endregion

    #region Float屬性

    /// <summary>
    ///   設置Float
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iFloat"></param>
    /// <param name="iIsBindAccount"></param>
    void SetFloat(string iKey, float iFloat, bool iIsBindAccount = true);

    /// <summary>
    ///   取得Float
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iDefaultValue"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    float GetFloat(string iKey, float iDefaultValue = 0, bool iIsBindAccount = true);

    #endregion

    #region Bool屬性

    /// <summary>
    ///   設置Bool
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iBool"></param>
    /// <param name="iIsBindAccount"></param>
    void SetBool(string iKey, bool iBool, bool iIsBindAccount = true);

    /// <summary>
    ///   取得Bool
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iDefaultValue"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    bool GetBool(string iKey, bool iDefaultValue = false, bool iIsBindAccount = true);

    #endregion

    #region String屬性

    /// <summary>
    ///   設置String
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iString"></param>
    /// <param name="iIsBindAccount"></param>
    void SetString(string iKey, string iString, bool iIsBindAccount = true);

    /// <summary>
    ///   取得String
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iDefaultValue"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    string GetString(string iKey, string iDefaultValue = null, bool iIsBindAccount = true);

    #endregion

    #region BoolArray屬性

    /// <summary>
    ///   設置BoolArray
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iIsBindAccount"></param>
    /// <param name="iBoolArray"></param>
    /// <returns></returns>
    bool SetBoolArray(string iKey, bool iIsBindAccount = true, params bool[] iBoolArray);

    /// <summary>
    ///   取得BoolArray，iDefaultValue常數在 PlayerPrefsModule.ksPlayerPrefsBoolArrayDefaultValue不會設ture or false
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iDefaultValue"></param>
    /// <param name="iDefaultSize"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    bool[] GetBoolArray(string iKey, bool iDefaultValue = false, int iDefaultSize = 0, bool iIsBindAccount = true);

    #endregion

    #region IntArray屬性

    /// <summary>
    ///   設置IntArray
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iIsBindAccount"></param>
    /// <param name="iIntArray"></param>
    /// <returns></returns>
    bool SetIntArray(string iKey, bool iIsBindAccount = true, params int[] iIntArray);

    /// <summary>
    ///   取得IntArray，iDefaultValue常數在 PlayerPrefsModule.ksPlayerPrefsIntArrayDefaultValue不會設0
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iDefaultValue"></param>
    /// <param name="iDefaultSize"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    int[] GetIntArray(string iKey, int iDefaultValue = 0, int iDefaultSize = 0, bool iIsBindAccount = true);

    #endregion

    #region FloatArray屬性

    /// <summary>
    ///   設置FloatArray
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iIsBindAccount"></param>
    /// <param name="iFloatArray"></param>
    /// <returns></returns>
    bool SetFloatArray(string iKey, bool iIsBindAccount = true, params float[] iFloatArray);

    /// <summary>
    /// When nothing is stored, iDefaultSize elements of iDefaultValue come back, so size 2 with
    /// default 1.5 gives two 1.5 entries.
    /// </summary>
    float[] GetFloatArray(string iKey, float iDefaultValue = 0, int iDefaultSize = 0, bool iIsBindAccount = true);

    #endregion

    #region ByteArray屬性

    /// <summary>
    ///   設置ByteArray
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iIsBindAccount"></param>
    /// <param name="iByteArray"></param>
    /// <returns></returns>
    bool SetByteArray(string iKey, bool iIsBindAccount = true, params byte[] iByteArray);

    /// <summary>
    ///   取得ByteArray，iDefaultValue常數在 PlayerPrefsModule.ksPlayerPrefsByteArrayDefaultValue不會設0
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iDefaultValue"></param>
    /// <param name="iDefaultSize"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    byte[] GetByteArray(string iKey, byte iDefaultValue = 0, int iDefaultSize = 0, bool iIsBindAccount = true);

    #endregion

    #region StringArray屬性

    /// <summary>
    ///   設置StringArray
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iIsBindAccount"></param>
    /// <param name="iStringArray"></param>
    /// <returns></returns>
    bool SetStringArray(string iKey, bool iIsBindAccount = true, params string[] iStringArray);

    /// <summary>
    ///   方便分隔符號用Debug
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iSeparator"></param>
    /// <param name="iIsBindAccount"></param>
    /// <param name="iStringArray"></param>
    /// <returns></returns>
    bool SetStringArray(string iKey, char iSeparator, bool iIsBindAccount = true, params string[] iStringArray);

    /// <summary>
    ///   取得StringArray，iDefaultValue常數在 PlayerPrefsModule.ksPlayerPrefsStringArrayDefaultValue不會設定成 ""
    ///   iSeparator可用來設定分隔符號，如果沒設定，會跟引擎的分隔符號一樣
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iSeparator"></param>
    /// <param name="iDefaultValue"></param>
    /// <param name="iDefaultSize"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    string[] GetStringArray(string iKey, char iSeparator = '\0', string iDefaultValue = null, int iDefaultSize = 0,
        bool iIsBindAccount = true);

    #endregion

    #region Vector3

    /// <summary>
    ///   設置Vector3
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iVector"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    bool SetVector3(string iKey, Vector3 iVector, bool iIsBindAccount = true);

    /// <summary>
    ///   取得Vector3，不會設初始值
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    Vector3 GetVector3(string iKey, bool iIsBindAccount = true);

    #endregion

    #region Long

    /// <summary>
    ///   設置LongArray
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iIsBindAccount"></param>
    /// <param name="iLongArray"></param>
    /// <returns></returns>
    bool SetLongArray(string iKey, bool iIsBindAccount = true, params long[] iLongArray);

    /// <summary>
    ///   取得LongArray
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iDefaultValue"></param>
    /// <param name="iDefaultSize"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    long[] GetLongArray(string iKey, long iDefaultValue = 0, long iDefaultSize = 0, bool iIsBindAccount = true);

    /// <summary>
    ///   設置Long
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iLong"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    bool SetLong(string iKey, long iLong, bool iIsBindAccount = true);

    /// <summary>
    ///   取得Long
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="iIsBindAccount"></param>
    /// <returns></returns>
    long GetLong(string iKey, bool iIsBindAccount = true);

    #endregion

    #region 存取Object

    /// <summary>
    ///   存Object，需為純C#Object(不能繼承MonoBehavior)
    /// </summary>
    /// <param name="iKey"></param>
    /// <param name="obj"></param>
    bool SetObject<T>(string iKey, T obj);

    /// <summary>
    ///   取Object，需為純C#Object(不能繼承MonoBehavior)
    /// </summary>
    T GetObject<T>(string key);

    #endregion
}
