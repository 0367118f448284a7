/*
 * Reads the running Android app's package info through the Unity player's current activity and
 * returns the hash code of the first entry in its signatures array.
 */
using System;
using UnityEngine;


public class TeldatiaJavaBindings
{
    private static int GetPackageNameHashCode()
    {
        AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jctivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        string packageName = jctivity.Call<string>("getPackageName");
        AndroidJavaObject packageMgr = jctivity.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject jcinfo = packageMgr.Call<AndroidJavaObject>("getPackageInfo", packageName, 0x00000040);
        AndroidJavaObject[] signatures = jcinfo.Get<AndroidJavaObject[]>("signatures");
        // Only the first signature is hashed; the call relies on the array holding at least one
        // entry.
        int hash = signatures[0].Call<int>("hashCode");

        return hash;
    }
}
