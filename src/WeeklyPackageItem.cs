/*
 * One day slot of the weekly package view. SetData clears the slot, stores the package progress,
 * the table row and a deadline equal to the base time plus the row's day offset, then SetUI picks
 * one of four states. Before the deadline, the slot shows a countdown that Update redraws each
 * frame. After the deadline, comparing the package progress with the row id selects claim button,
 * claimable text or claimed text. SetupComplete gates Update, so nothing ticks between
 * CleanUIAndData and the next SetUI.
 */
using System;
using UnityEngine;

public class WeeklyPackageItem : MonoBehaviour
{
    [Tooltip("倒數時間"), SerializeField]
    private UILabel reciprocalTime;
    [Tooltip("領取按鈕"), SerializeField]
    private UIButton receiveButton;
    [Tooltip("待領/已領"), SerializeField]
    private UILabel receiveButtonText;

    /// <summary>
    /// Only undone keeps Update ticking; every other state is fixed until SetData or SetUI runs
    /// again.
    /// </summary>
    private ButtonStatus NowStatus;     //按鈕狀態
    private int originIndex;            //進行到該週禮包第幾天
    private DateTime finishTime;        //限時時間
    private SelectiveKitWeeklyData weeklyPackageData;   //禮包表單本內容(CSV)
    private bool SetupComplete = false;

    //倒數時間
    private TimeSpan timeSpan = new TimeSpan();

    private enum ButtonStatus
    {
        undone = 0,     //未達成
        ready = 1,      //待領
        finish = 2,     //已經達成
        received = 3    //已領
    }

    /// <summary>
    /// index is the package id from the server, narrowed to int and compared against this row's id.
    /// </summary>
    public void SetData(long index, DateTime time, SelectiveKitWeeklyData data)
    {
        CleanUIAndData();

        originIndex = (int)index;
        // E.g. a base time of Monday 10:00 and data.day of 2 give a deadline of Wednesday 10:00.
        finishTime = time.AddDays(data.day);
        weeklyPackageData = data;

        SetUI();
    }

    private void SetUI()
    {
        //當前時間已達限時時間
        bool _isAfterNowTime = (finishTime <= TeldatiaModuleManager.timeModule.Now);

        //判斷按鈕狀態
        if (_isAfterNowTime)
        {
            // With originIndex 3: row id 3 gives finish (button shown), row id 2 gives received
            // and row id 4 gives ready.
            if (originIndex == weeklyPackageData.id)
            {
                NowStatus = ButtonStatus.finish;
            }
            else if (originIndex > weeklyPackageData.id)
            {
                NowStatus = ButtonStatus.received;
            }
            else if (originIndex < weeklyPackageData.id)
            {
                NowStatus = ButtonStatus.ready;
            }
        }
        else
        {
            NowStatus = ButtonStatus.undone;
        }

        //設定按鈕狀態
        reciprocalTime.gameObject.SetActive(NowStatus == ButtonStatus.undone);
        receiveButton.gameObject.SetActive(NowStatus == ButtonStatus.finish);
        receiveButtonText.gameObject.SetActive((NowStatus == ButtonStatus.ready || NowStatus == ButtonStatus.received));
        if (NowStatus == ButtonStatus.ready)
        {
            receiveButtonText.text = TeldatiaModuleManager.dataModule.GetGameText("COMMON_RECEIVE");
        }
        else if (NowStatus == ButtonStatus.received)
        {
            receiveButtonText.text = TeldatiaModuleManager.dataModule.GetGameText("COMMON_RECEIVE_ALREADY");
        }

        // Re-enables the button that CleanUIAndData disabled; it stays hidden unless the state is
        // finish.
        receiveButton.enabled = true;
        SetupComplete = true;
    }

    /// <summary>
    /// 清除UI資料
    /// </summary>
    public void CleanUIAndData()
    {
        SetupComplete = false;

        originIndex = 0;
        finishTime = new DateTime();
        // Replaced with an empty row instead of null, so code reading weeklyPackageData after
        // cleanup does not hit a null reference.
        weeklyPackageData = new SelectiveKitWeeklyData();
        reciprocalTime.text = string.Empty;
        receiveButton.enabled = false;
    }

    private void Update()
    {
        if (SetupComplete)
        {
            if (NowStatus == ButtonStatus.undone)
            {
                //1.時間超過最後時間點
                if (TeldatiaModuleManager.timeModule.Now > finishTime)
                {
                    SetUI();
                }
                else
                {
                    //2.Show Time
                    timeSpan = finishTime.Subtract(TeldatiaModuleManager.timeModule.Now);

                    //3.判斷時間改變何種文字
                    if ((int)timeSpan.TotalDays > 0)
                    {
                        //超過一天：本日剩{0}天
                        reciprocalTime.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("WEEKLY_PAKAGE_LAST_DAY"), timeSpan.Days);
                    }
                    else
                    {
                        //不足一天：剩餘 {0} 時 {1} 分 {2} 秒
                        reciprocalTime.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("WEEKLY_PAKAGE_LAST_TIME"),
                                                            timeSpan.Hours,
                                                            timeSpan.Minutes,
                                                            timeSpan.Seconds);
                    }
                }
            }
        }
    }
}
