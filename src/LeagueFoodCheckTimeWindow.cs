/*
 * Panel showing the league feast's open hour, open cost and state, with actions to set a time or
 * close the feast. OnEnable refreshes the labels from the league service each time the panel is
 * shown. A FeastStartTimeSetting of zero or less shows as closed. The owner supplies three
 * callbacks. OnCloseFeastClick asks for confirmation, sends hour 0 and on success updates the
 * labels and runs CloseFeastCallback. OnCloseClick hides the panel, runs CloseCallback and then
 * clears all three callbacks, so they must be set again before the next use.
 */
using UnityEngine;
using System;
using Packet;

/// <summary>
/// 開啟及關閉聯盟饗宴面板
/// </summary>
public class LeagueFoodCheckTimeWindow : MonoBehaviour
{ 
    [Tooltip("設定的時間")]
    public UILabel HourSettingString;
    [Tooltip("開啟花費")]
    public UILabel OpenCostString;
    [Tooltip("饗宴狀態文字")]
    public UILabel FeastStateString;
    public Action OpenSetupWindowCallback;
    public Action CloseFeastCallback;
    public Action CloseCallback;

    public void OnEnable()
    {
        DataModule _dataModule = TeldatiaModuleManager.dataModule;
        ILeagueService _leagueService = _dataModule.leagueService;
        LeagueFeastData nowFoodData = _leagueService.getLeagueFeastDataNow();
        // Without current feast data all three labels are blanked and an error is logged.
        if (nowFoodData == null)
        {
            GUIModule.SetupText(OpenCostString, string.Empty);
            GUIModule.SetupText(HourSettingString, string.Empty);
            GUIModule.SetupText(FeastStateString, string.Empty);
            TeldatiaDebug.LogError("沒有取得饗宴資料");
            return;
        }
        int hourSetting = _leagueService.FeastStartTimeSetting;
        // A setting of 0 shows the closed text with no hour; a setting of 20 shows the open text
        // and "20".
        if (hourSetting <= 0)
        {
            GUIModule.SetupText(FeastStateString, _dataModule.GetGameText("LEAGUE_FEAST_CLOSED"));
            GUIModule.SetupText(HourSettingString, string.Empty);
        }
        else
        {
            GUIModule.SetupText(FeastStateString, _dataModule.GetGameText("LEAGUE_OPEN_FEAST_TIME_SHOW"));
            GUIModule.SetupText(HourSettingString, _leagueService.FeastStartTimeSetting.ToString());
        }
        // The open cost comes from the feast data's feastOpen field whether or not the feast is
        // open.
        GUIModule.SetupText(OpenCostString, nowFoodData.feastOpen.ToString());
    }

    /// <summary>
    /// 點選開啟時
    /// </summary>
    public void OnOpenSetupWindowClick()
    {
        if (OpenSetupWindowCallback != null)
        {
            OpenSetupWindowCallback();
        }
    }

    /// <summary>
    /// 當點選關閉饗宴時
    /// </summary>
    public void OnCloseFeastClick()
    {
        var _dataModule = TeldatiaModuleManager.dataModule;
        NewMessageWindow.TwoButton(_dataModule.GetGameText("LEAGUE_FEAST_SETUP_TITLE"), _dataModule.GetGameText("LEAGUE_FEAST_CLOSE_ASK"),
            false, delegate()
            {
                // Hour 0 is the close request, matching the zero-or-less check in OnEnable.
                TeldatiaModuleManager.dataModule.leagueService.SendFeastOpenToServer(0, delegate(int errorCode)
                {
                    if (errorCode == 0)
                    {
                        FloatingMessage.OpenByResources(_dataModule.GetGameText("LEAGUE_FEAST_TIME_SETUP_SUCCESS"));
                        GUIModule.SetupText(FeastStateString, _dataModule.GetGameText("LEAGUE_FEAST_CLOSED"));
                        GUIModule.SetupText(HourSettingString, string.Empty);
                        if (CloseFeastCallback != null)
                        {
                            CloseFeastCallback();
                        }
                    }
                    else
                    {
                        NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode);
                    }
                });
            }, null, _dataModule.GetGameText("LEAGUE_FEAST_TIME_YES_CLOSE"),
            _dataModule.GetGameText("LEAGUE_FEAST_TIME_NO_CHANGE"));
    }

    /// <summary>
    /// 當點選關閉時
    /// </summary>
    public void OnCloseClick()
    {
        gameObject.SetActive(false);
        if (CloseCallback != null)
        {
            CloseCallback();
        }
        // Cleared after use so handlers from one opening do not carry over to the next.
        CloseCallback = null;
        CloseFeastCallback = null;
        OpenSetupWindowCallback = null;
    }
}
