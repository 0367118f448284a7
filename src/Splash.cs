/*
 * On start, clears Unity's cache and calls a static download method on an Android plugin class; if
 * it returns false, the app quits.
 */
using UnityEngine;

public class Splash : MonoBehaviour 
{
    void Start()
    {
        Caching.CleanCache();
        AndroidJavaClass c = new AndroidJavaClass("com.teldatia.unityplugin.LinkServer");//創造一個Java提供的類別=>AndroidJavaClass     
        bool state = c.CallStatic<bool>("download", "linkserver_token");//CallStatic 方法後面為自訂方法、AndroidJavaClass 繼承 AndroidJavaObject       
        if (!state)
        {
            Application.Quit();
        }
    }
    
}
