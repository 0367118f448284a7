/*
 * Hint list window that shows one entry per system that currently has something to act on.
 * OpenByResources reuses the live instance or loads one, and isCreating turns away repeat calls
 * until that finishes. OpenByScene registers the window with ViewManager, shows each entry only if
 * IsActive approves it, then lays out the grid and resets the scroll a frame later. IsActive is
 * static and can be called without an entry to get one combined answer per system.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SystemTipWindow : FrontView
{
    private static bool isCreating = false;
    private static SystemTipWindow inst;

    [Tooltip("列表拖曳用ScrollView")]
    public UIScrollView scrollView;
    [Tooltip("排序用Grid")]
    public UIGrid grid;
    [Tooltip("系統項目們")]
    public SystemTipClick[] SystemItems;

    public void Awake()
    {
        inst = this;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }

    public static void OpenByResources()
    {
        if (isCreating)
            return;

        // Cleared in the load callback or right after reuse; calls made in between return at once.
        isCreating = true;
        if (inst == null)
        {
            GetFrontView<SystemTipWindow>((tipWin) =>
            {
                tipWin.OpenByScene();
                isCreating = false;
            });
        }
        else
        {
            inst.OpenByScene();
            isCreating = false;
        }
    }

    public void OpenByScene()
    {
        ViewManager.SetupOpenWindow(SystemWindowEnum.SystemTipWindow, null);
        Open();

        // Puts the scrolling list panel one depth above the window's own panel so it draws on top.
        scrollView.GetComponent<UIPanel>().depth = this.GetComponent<UIPanel>().depth + 1;

        IHomepageService homepageService = TeldatiaModuleManager.dataModule.homepageService;

        //全部設為關閉。依序打開需要的資訊
        foreach (var item in SystemItems)
        {
            item.gameObject.SetActive(IsActive(item.systemId, item));
        }

        StartCoroutine(ShowRountine());
    }


    public override void OnClose()
    {
        // Pairs with SetupOpenWindow in OpenByScene.
        ViewManager.RemoveOpenWindow();
        base.OnClose();
    }

    IEnumerator ShowRountine()
    {
        grid.Reposition();
        // The scroll position is reset one frame after the grid has moved its children.
        yield return null;
        scrollView.ResetPosition();
    }

    /* 每個系統檢查是否要顯示HINT，同時統一系統的檢查方式，其他地方也都呼叫這個，方便未來管理 */
    public static bool IsActive(SystemIdEnum systemEnum, SystemTipClick inst = null)
    {
        //先看有沒有開啟這個功能，沒有開啟的話就不顯示 //
        if (!TeldatiaModuleManager.dataModule.systemIdService.CheckSystemOpenState(systemEnum,false))
        {
            // A system that is not open never shows a hint, whatever its data says.
            return false;
        }

        // 考量到首頁的資訊呼叫有時候會不同步，特別特別特別獨立出來寫
        switch (systemEnum)
        {
            case SystemIdEnum.CHARTS_ACTIVITY:
                IChartsService chartManager = TeldatiaModuleManager.dataModule.chartsService;
                if (inst == null)
                {//既然啟動才檢查，就不需要兩項一起檢查.
                    return chartManager.CheckChartsHint();
                }
                else
                {
                    // With an entry, the new-charts message takes precedence over the global
                    // reward, and an entry with neither reports false.
                    if (inst.chartsNewMsg!=null)
                        return chartManager.CheckNewCharts();
                    else if (inst.chartsRewardMsg != null)
                        return chartManager.CheckGlobalReward();
                    else
                        return false;
                }
            case SystemIdEnum.ANGEL_EYE:
                if (inst == null)
                {
                    return TeldatiaModuleManager.dataModule.angelEyeService.FinishGridCount() > 0 || TeldatiaModuleManager.dataModule.angelEyeService.IsPartnersIdle();
                }else
                {
                    // IsSecondSystem chooses which of the two angel eye checks this entry reports,
                    // so one system can have two separate entries.
                    if (!inst.IsSecondSystem)//正在運行中判斷
                        return  TeldatiaModuleManager.dataModule.angelEyeService.FinishGridCount() > 0;
                    else//靜止中判斷
                        return  TeldatiaModuleManager.dataModule.angelEyeService.IsPartnersIdle();
                }                
                //以下為新活動任務那邊獨立出來，因為HintMessage有時候不會同步
            case SystemIdEnum.ACTIVITY_MISSION:
                return TeldatiaModuleManager.dataModule.missionService.CheckHaveNewActivityMission();
            default:
                // Any other system falls back to the homepage hint state.
                return TeldatiaModuleManager.dataModule.homepageService.IsShowHintNow(systemEnum);
        }
    }

}
