/*
 * Stores arrays in Unity PlayerPrefs as single strings: numbers and bools are joined with '|',
 * strings with a newline or a chosen separator, and a Vector3 or a single long is stored as a
 * short array. Every setter deletes the key and returns false for an empty array, and returns
 * false if the write throws. Each reader returns an empty array for a missing key or, in the
 * overloads with defaults, defaultSize copies of defaultValue; an entry that fails to parse
 * becomes false or 0 with a logged warning rather than failing the whole read.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// 可以解析陣列和物件的PlayerPrefs
/// </summary>
public static class PlayerPrefsX
{
    public static bool SetVector3(string key, Vector3 vector)
    {
	    float[] floatArray = new float[]
	    {
		    vector.x,
		    vector.y,
		    vector.z
	    };

	    return SetFloatArray(key, floatArray);
    }

    public static Vector3 GetVector3(string key)
    {
	    float[] floatArray = GetFloatArray(key);

	    // Extra numbers beyond three are ignored; fewer than three, including a missing key, give
	    // Vector3.zero.
	    if (floatArray.Length < 3)
	    {
		    return Vector3.zero;
	    }

	    return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }

    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
	    // Removing the old value makes a later read see a missing key rather than earlier data.
	    if (boolArray.Length == 0)
	    {
		    UnityEngine.PlayerPrefs.DeleteKey(key);
		    return false;
	    }

	    StringBuilder sb = new StringBuilder();
	    for (int i = 0; i < boolArray.Length - 1; i++)
	    {
		    // Appending a bool writes "True" or "False", e.g. {true, false} becomes "True|False",
		    // which Convert.ToBoolean reads back regardless of case.
		    sb.Append(boolArray[i]).Append("|");
	    }

	    sb.Append(boolArray[boolArray.Length - 1]);

	    try
	    {
		    UnityEngine.PlayerPrefs.SetString(key, sb.ToString());
	    }
	    catch (Exception e)
	    {
		    return false;
	    }

	    return true;
    }

    public static bool[] GetBoolArray(string key)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    // The last element is written without a trailing separator, so splitting gives one
		    // entry per stored value.
		    string[] stringArray = UnityEngine.PlayerPrefs.GetString(key).Split("|"[0]);
		    bool[] boolArray = new bool[stringArray.Length];
		    for (int i = 0; i < stringArray.Length; i++)
		    {
			    try
			    {
				    boolArray[i] = Convert.ToBoolean(stringArray[i]);
			    }
			    catch
			    {
				    boolArray[i] = false;
				    Debug.LogWarning("ConvertException!");
			    }
		    }

		    return boolArray;
	    }

	    return new bool[0];
    }

    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    // A present key is read in full, ignoring defaultSize, so the result may be longer or
		    // shorter than requested.
		    return GetBoolArray(key);
	    }

	    bool[] array = new bool[defaultSize];
	    for (int i = 0; i < defaultSize; i++)
	    {
		    array[i] = defaultValue;
	    }

	    return array;
    }

    public static bool SetIntArray(string key, params int[] intArray)
    {
	    if (intArray.Length == 0)
	    {
		    UnityEngine.PlayerPrefs.DeleteKey(key);
		    return false;
	    }

	    StringBuilder sb = new StringBuilder();
	    for (int i = 0; i < intArray.Length - 1; i++)
	    {
		    sb.Append(intArray[i]).Append("|");
	    }

	    sb.Append(intArray[intArray.Length - 1]);

	    try
	    {
		    UnityEngine.PlayerPrefs.SetString(key, sb.ToString());
	    }
	    catch (Exception e)
	    {
		    return false;
	    }

	    return true;
    }

    public static int[] GetIntArray(string key)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    string[] stringArray = UnityEngine.PlayerPrefs.GetString(key).Split("|"[0]);
		    int[] intArray = new int[stringArray.Length];
		    for (int i = 0; i < stringArray.Length; i++)
		    {
			    try
			    {
				    // Text outside the int range, such as a large value written by SetLongArray,
				    // throws OverflowException and becomes 0.
				    intArray[i] = Convert.ToInt32(stringArray[i]);
			    }
			    catch
			    {
				    intArray[i] = 0;
				    Debug.LogWarning("ConvertException!");
			    }
		    }

		    return intArray;
	    }

	    return new int[0];
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    return GetIntArray(key);
	    }

	    int[] array = new int[defaultSize];
	    for (int i = 0; i < defaultSize; i++)
	    {
		    array[i] = defaultValue;
	    }

	    return array;
    }

    public static bool SetFloatArray(string key, params float[] floatArray)
    {
	    if (floatArray.Length == 0)
	    {
		    UnityEngine.PlayerPrefs.DeleteKey(key);
		    return false;
	    }

	    StringBuilder sb = new StringBuilder();
	    for (int i = 0; i < floatArray.Length - 1; i++)
	    {
		    // Values are written with the invariant culture, so the text does not depend on the
		    // device's decimal style.
		    sb.Append(floatArray[i].ToString(CultureInfo.InvariantCulture)).Append("|");
	    }

	    sb.Append(floatArray[floatArray.Length - 1].ToString(CultureInfo.InvariantCulture));

	    try
	    {
		    UnityEngine.PlayerPrefs.SetString(key, sb.ToString());
	    }
	    catch (Exception e)
	    {
		    return false;
	    }

	    return true;
    }

    public static float[] GetFloatArray(string key)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    string[] stringArray = UnityEngine.PlayerPrefs.GetString(key).Split("|"[0]);
		    float[] floatArray = new float[stringArray.Length];
		    for (int i = 0; i < stringArray.Length; i++)
		    {
			    try
			    {
				    float parsed;
				    // Invariant parsing comes first to match how SetFloatArray writes;
				    // Convert.ToSingle, which uses the current culture, is only a fallback, e.g.
				    // "1,5" fails the invariant parse and reads as 1.5 on a comma-decimal device.
				    floatArray[i] = float.TryParse(stringArray[i], NumberStyles.Float, CultureInfo.InvariantCulture, out parsed)
					    ? parsed
					    : Convert.ToSingle(stringArray[i]);
			    }
			    catch
			    {
				    floatArray[i] = 0;
				    Debug.LogWarning("ConvertException!");
			    }
		    }

		    return floatArray;
	    }

	    return new float[0];
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    return GetFloatArray(key);
	    }

	    float[] array = new float[defaultSize];
	    for (int i = 0; i < defaultSize; i++)
	    {
		    array[i] = defaultValue;
	    }

	    return array;
    }

    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
	    if (stringArray.Length == 0)
	    {
		    UnityEngine.PlayerPrefs.DeleteKey(key);
		    return false;
	    }

	    try
	    {
		    // Elements are not escaped, so one containing the separator reads back as two; e.g.
		    // {"a", "b"} with ',' is stored as "a,b".
		    UnityEngine.PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
	    }
	    catch (Exception e)
	    {
		    return false;
	    }

	    return true;
    }

    public static bool SetStringArray(string key, params string[] stringArray)
    {
	    // The default separator is a newline, matching the readers that take no separator
	    // argument.
	    if (!SetStringArray(key, "\n"[0], stringArray))
	    {
		    return false;
	    }

	    return true;
    }

    public static string[] GetStringArray(string key, char separator)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    // A stored empty string splits into one empty element, not an empty array.
		    return UnityEngine.PlayerPrefs.GetString(key).Split(separator);
	    }

	    return new string[0];
    }

    public static string[] GetStringArray(string key)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    return UnityEngine.PlayerPrefs.GetString(key).Split("\n"[0]);
	    }

	    return new string[0];
    }

    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    return UnityEngine.PlayerPrefs.GetString(key).Split(separator);
	    }

	    string[] array = new string[defaultSize];
	    for (int i = 0; i < defaultSize; i++)
	    {
		    array[i] = defaultValue;
	    }

	    return array;
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
	    return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
    }

    public static bool SetLongArray(string key, params long[] longArray)
    {
	    if (longArray.Length == 0)
	    {
		    UnityEngine.PlayerPrefs.DeleteKey(key);
		    return false;
	    }

	    StringBuilder sb = new StringBuilder();
	    for (int i = 0; i < longArray.Length - 1; i++)
	    {
		    sb.Append(longArray[i]).Append("|");
	    }

	    sb.Append(longArray[longArray.Length - 1]);

	    try
	    {
		    UnityEngine.PlayerPrefs.SetString(key, sb.ToString());
	    }
	    catch (Exception e)
	    {
		    return false;
	    }

	    return true;
    }

    public static long[] GetLongArray(string key)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    string[] stringArray = UnityEngine.PlayerPrefs.GetString(key).Split("|"[0]);
		    long[] longArray = new long[stringArray.Length];
		    for (int i = 0; i < stringArray.Length; i++)
		    {
			    try
			    {
				    longArray[i] = Convert.ToInt64(stringArray[i]);
			    }
			    catch
			    {
				    longArray[i] = 0;
				    Debug.LogWarning("ConvertException!");
			    }
		    }

		    return longArray;
	    }

	    return new long[0];
    }

    public static long[] GetLongArray(string key, long defaultValue, long defaultSize)
    {
	    if (UnityEngine.PlayerPrefs.HasKey(key))
	    {
		    return GetLongArray(key);
	    }

	    long[] array = new long[defaultSize];
	    for (int i = 0; i < defaultSize; i++)
	    {
		    array[i] = defaultValue;
	    }

	    return array;
    }

    public static bool SetLong(string key, long value)
    {
	    // A single long shares the array format, so the same key can be read with either GetLong
	    // or GetLongArray.
	    return SetLongArray(key, value);
    }

    public static long GetLong(string key)
    {
	    // Only the first element is used; a missing key gives 0, the same as a stored 0.
	    long[] array = GetLongArray(key);
	    if (array.Length > 0)
	    {
		    return array[0];
	    }

	    return 0;
    }
}
