/*
 * Picker panel for the feast's opening hour. Start writes consecutive hours from
 * LEAGUE_FEAST_OPENING_HOURS_ON up to OFF into the time labels in order and hides the labels
 * beyond that range. OnOKClick reads the hour from whichever label the UICenterOnChild has
 * centered and sends it to the server. In the reply it shows a result message, runs
 * onCloseCallback and closes the loading overlay.
 */
using UnityEngine;
using System;
/// <summary>
/// 設定饗宴時間面板
/// </summary>
public class LeagueFoodTimeWindow : MonoBehaviour
{
    [Tooltip("設定自動居中物件")]
    public UICenterOnChild centerController;
    [Tooltip("設定的時間物件")]
    public UILabel[] timeLabels;
    [Tooltip("重新對位用Grid物件")]
    public UIGrid grid;
    public Action onCloseCallback;

    void Start()
    {
        long timeOn = ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_ON);
        long timeOff = ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_OFF);
        int hourCount = (int)timeOff - (int)timeOn;
        long showTime = timeOn;
        for (int i = 0; i < timeLabels.Length; ++i)
        {
            if (timeLabels[i] == null) continue;
            // With on 18, off 21 and six labels, the first four show 18 to 21 and the last two are
            // hidden; a null entry is skipped without using up an hour.
            if (showTime <= timeOff)
            {
                timeLabels[i].text = showTime.ToString();
                showTime++;
                timeLabels[i].gameObject.SetActive(true);
            }
            else
            {
                timeLabels[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 確定設定時間
    /// </summary>
    public void OnOKClick()
    {
        UILabel resultLabel = centerController.centeredObject.GetComponent<UILabel>();

		LoadingAnimation.Open(LoadingAnimationType.NoMask);
        // The centered label's text is parsed back to an int as the hour to send.
        TeldatiaModuleManager.dataModule.leagueService.SendFeastOpenToServer(resultLabel.text.ToInt(),  (errorCode) =>
        {
            if (errorCode == 0)
            {
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_FEAST_TIME_SETUP_SUCCESS"));
            }
            else
            {
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode);
            }
            onCloseCallback();
			LoadingAnimation.Close();
        });
    }

    /// <summary>
    /// 當選擇取消時
    /// </summary>
    public void OnCancelClick()
    {
        // Cancel runs the callback at most once and clears it.
        if (onCloseCallback != null)
        {
            onCloseCallback();
            onCloseCallback = null;
        }
    }
}
