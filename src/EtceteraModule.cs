/*
 * Shows an inline web view through the Prime31 Etcetera Android plugin and sizes it to cover an
 * NGUI widget, gated by a static ready flag. Awake sets that flag directly, and OnDestroy removes
 * the handlers from the plugin's static TTS events. The panel overload turns the widget's world
 * corners into screen pixels, divides them by the Android scaledDensity, and passes the rectangle
 * to the coordinate overload. That overload opens the view and keeps the close callback, which
 * WebPageCancelledEvent runs once and then clears.
 */
using System;
using UnityEngine;
using Prime31;

/// <summary>
/// 選單入口設定模組
///     --> 包括 : 
///         1. 顯示Web
///         2. TTS API
/// </summary>
public class EtceteraModule: TeldatiaModule,IEtceteraModule {

    /// <summary>
    /// Holds the callback from the most recent ShowWebPage call that gave a non-null one; a null
    /// callback leaves any earlier one in place.
    /// </summary>
    private System.Action webCloseEvent;

    public Camera MainCamera ;

    
    /// <summary>
    /// 是否有成功初始化 API
    /// </summary>
    private static bool isInitSuccess = false;

    // Use this for initialization
    void Awake () {
     
        // Calling the success handler directly marks the flag ready at Awake, so ShowWebPage is
        // not blocked while waiting on a plugin event.
        InitializeSuccessEvent();
    } // Awake
	
	void OnDestroy()
    {
        
        // The plugin events are static and would keep references to this destroyed component if
        // the handlers stayed attached.
        Prime31.EtceteraAndroidManager.ttsInitializedEvent -= InitializeSuccessEvent;
        Prime31.EtceteraAndroidManager.ttsFailedToInitializeEvent -= InitializeFailedEvent;
    }
	
    #region 載入完成

    /// <summary>
    /// 當初始化完成
    /// </summary>
    public void InitializeSuccessEvent()
    {
        // The flag is static, so every instance of the module shares it.
        isInitSuccess = true;
    }

    /// <summary>
    /// 當初始化失敗
    /// </summary>
    public void InitializeFailedEvent()
    {
        isInitSuccess = false;
    } // InitializeFailedEvent ()

    #endregion

    #region 顯示網頁
    
    /// <param name="panel">限制的範圍</param>
    /// <param name="closeCallback">網頁被關閉的事件</param>
    public bool ShowWebPage(
        string url,
        GameObject panel,
        System.Action closeCallback,
        Camera useCamera )
    {

        float scale = 1 ;

        // Returns false without opening anything when the flag is not set.
        if( !isInitSuccess )
            return false ;

        // Divisor that converts screen pixels into the plugin's units; it is 1 on every platform
        // except Android.
        scale = GetAndroidDPI();

        if( useCamera == null )
        {
            // The found camera fills MainCamera only when none is assigned; the corner conversion
            // below always uses MainCamera.
            useCamera = GameObject.FindObjectOfType<Camera>() ;
            if( MainCamera == null )
                MainCamera = useCamera ;
        }

        else
        {
            MainCamera = useCamera ;
        }

        // The panel must carry a UIWidget; otherwise the cast yields null and reading worldCorners
        // throws.
        Vector3[] corners = (panel.GetComponent(typeof(UIWidget)) as UIWidget).worldCorners ;
        
        // Index 1 is treated as the top-left corner and index 3 as the bottom-right corner.
        Vector3 leftTop = MainCamera.WorldToScreenPoint(corners[1]);
        Vector3 rightBottom = MainCamera.WorldToScreenPoint(corners[3]);

        int x = (int)(leftTop.x/scale);
        // Unity screen y starts at the bottom, so it is flipped to count from the top: with a
        // height of 1920, leftTop.y of 1500 and a scale of 3, y = (1920-1500)/3 = 140.
        int y = (int)((Screen.height - leftTop.y)/scale);

        int width = (int)((rightBottom.x-leftTop.x)/scale);
        // The bottom-right y is lower than the top-left y, so the difference is negative and is
        // negated: with 900, 1500 and a scale of 3, the height is -(int)(-200) = 200.
        int height = -(int)((rightBottom.y-leftTop.y)/scale);

        return ShowWebPage(url,x,y,width,height,closeCallback);

    } // ShowWebPage

    /// <param name="closeCallback">網頁被關閉的事件</param>
    public bool ShowWebPage(
        string url,
        int x,
        int y,
        int width,
        int height,
        System.Action closeCallback)
    {

        // Returns true whether or not the plugin shows the page.
        showWebPageHere(url,x,y,width,height);

        if( closeCallback != null)
        {
            this.webCloseEvent = closeCallback ;
        }

        return true ;
    } // ShowWebPage

    private void showWebPageHere(string url , int x , int y , int width , int height)
    {

        Prime31.EtceteraAndroid.inlineWebViewShow(url, x, y, width, height);
        
    } // showWebPageHere
    
    public void CloseWebPage()
    {
        Prime31.EtceteraAndroid.inlineWebViewClose();
        
    } // CloseWebPage

    public void WebPageCancelledEvent()
    {
        // Clearing the callback after the call means each stored callback fires at most once.
        if( this.webCloseEvent != null)
        {
            this.webCloseEvent();
            this.webCloseEvent = null ;
        }
        
    }

    #endregion


    private float GetAndroidDPI()
    {
        // Off Android no JNI calls are made and the scale stays 1.
        if( Application.platform != RuntimePlatform.Android ) return 1;

        using(var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(var DisplayMetrics = new AndroidJavaClass("android.util.DisplayMetrics"))
            using(var DM = new AndroidJavaObject("android.util.DisplayMetrics"))
            {
                using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using(var windowManager = activity.Call<AndroidJavaObject>("getWindowManager"))
                    using(var defaultDisplay = windowManager.Call<AndroidJavaObject>("getDefaultDisplay"))
                    {
                        // getMetrics fills DM in place; the using blocks release each Java
                        // reference once the density has been read.
                        defaultDisplay.Call("getMetrics",DM);
                        return DM.Get<float>("scaledDensity");
                    }
                }
            }
        }
    }

}
