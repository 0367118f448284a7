/*
 * Shows the beginner-mission progress banner and calls a stored callback when the banner is
 * closed. Callers use the static OpenByResource, which reuses the instance registered in Awake or
 * loads the view first. Both routes end in OpenByScene, which reads the progress again from the
 * beginner-mission service and passes it to one of two banner widgets. OnCloseClicked runs the
 * callback once and then closes the view.
 */
using System;
using UnityEngine;

/// <summary>
/// 任務頁面功能節點進度條的狀態管理
/// </summary>
public class MissionClearBannerUI : FrontView
{
    static MissionClearBannerUI inst;

    [SerializeField]
    UISprite bar;                               // 進度條
    [SerializeField]
    UILabel progressCount;                      // 進度台字
    [SerializeField]
    GameObject clearAnimator;                   // 整條進度條通過動畫
    [Tooltip("圖示介面")]
    public BeginMissionClearBanner IconProgressBanner;    // 進度條介面
    [Tooltip("角色用介面")]
    public BeginMissionClearBanner CharProgressBanner;    // 進度條介面

    Action endFunction;

    private void Awake()
    {
        // Registers the live instance so that OpenByResource can use it without loading the view
        // again.
        inst = this;
    }

    /// <summary>
    /// 使用static開啟進度條
    /// 由view呼叫該界面時使用開啟，會讓該界面直接開啟
    /// </summary>
    /// <param name="currentProgress">目前的進度</param>
    /// <param name="targetProgress">目標(關卡的最大值)進度</param>
    /// <param name="endFunc">結束時呼叫的function</param>
    static public void OpenByResource(int currentProgress, int targetProgress, System.Action endFunc = null)
    {
        if (inst == null)
        {
            // No instance exists yet, so the view is fetched first, and OpenByScene runs in the
            // callback once the view is available.
            GetFrontView<MissionClearBannerUI>(
                missionClearBannerWindow => missionClearBannerWindow.OpenByScene(currentProgress, targetProgress, endFunc));
        }
        else
        {
            inst.OpenByScene(currentProgress, targetProgress, endFunc);
        }
    }

    /// <summary>
    /// 透過同一個介面重覆開啟，會將最新資料帶入
    /// </summary>
    /// <param name="currentProgress">目前的進度</param>
    /// <param name="targetProgress">目標(關卡的最大值)進度</param>
    /// <param name="endFunc">結束時呼叫的function</param>
    public void OpenByScene(int currentProgress, int targetProgress, Action endFunc = null)
    {
        Open();
        endFunction = endFunc;

        var tmod = TeldatiaModuleManager.dataModule;

        // 要先確認這個進度條是否還在正確的進度
        int[] queryNumber = tmod.beginnerMissionService.BeginMissionCount();
        // The caller's values are replaced here: the service returns the current count at index 0
        // and the target at index 1.
        currentProgress = queryNumber[0];
        targetProgress = queryNumber[1];

        var progressNo = tmod.beginnerMissionService.getBeginnerMissionprogress();
        var data = tmod.beginnerMissionService.getRookieMissionDataCount(progressNo);
        
        // A type of 0 selects the icon banner, and any other type uses the character banner.
        if(data.type == 0)
            IconProgressBanner.UpdateData(currentProgress, targetProgress, data);
        else
        {
            CharProgressBanner.UpdateData(currentProgress, targetProgress, data);
            // This check runs only for the character banner. When data.id is 2 and the count has
            // reached the target (for example 5 of 5), the appraisal window is also shown.
            if (data.id == 2 && currentProgress >= targetProgress)
            {
                tmod.playerService.ShowAppraisalWindow(true);
            }
        }
    }

    // 關閉進度條
    public void OnCloseClicked()
    {
        if (endFunction != null)
        {
            endFunction();
            // The callback is cleared after it runs, so a second close click does not run it
            // again.
            endFunction = null;
        }
        OnClose();
    }
}
