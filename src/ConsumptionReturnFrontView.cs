/*
 * Shows a seven-day diamond rebate panel. A static entry point loads the view or reuses the one
 * instance. Initialize clears the UI and asks the package service for the rebate list. In the
 * reply it copies the list, status, current day, end time and next refresh time into fields, then
 * SetUI draws them. While the status is processing, Update counts the days down from endTime and
 * reloads everything once the clock passes nextUpdateTime. The cost that SetUI computes decides
 * whether ReceiveAward may claim and what OnClose sends on exit.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 7日鑽石回饋 
/// </summary>
public class ConsumptionReturnFrontView : FrontView
{
    private IPackageSystemService service;
    /// <summary>
    /// Read from the service reply; it selects which UI branches, which claim rule and which close
    /// action apply.
    /// </summary>
    private PackageSystemService.ConsumptionReturnStatus nowStatus;
    private int nowDay;

    /// <summary>
    /// Filled by AddRange in the reply and emptied only by CleanUIAndData, so each reload has to
    /// clean first or the entries would pile up.
    /// </summary>
    private List<Packet.ValuePackage> ConsumptionReturnData = new List<Packet.ValuePackage>();

    private DateTime nextUpdateTime = new DateTime();
    private DateTime endTime = new DateTime();
    private System.TimeSpan timeSpan = new TimeSpan();

    /// <summary>
    /// Gate for Update: CleanUIAndData sets it false and it stays false until SetUI finishes, so
    /// the countdown never runs on emptied data.
    /// </summary>
    private bool SetupComplete = false;
    /// <summary>
    /// Last whole-day value written to the day labels. -1 differs from any non-negative truncated
    /// day count, so the first Update after a reset rewrites the labels while time remains.
    /// </summary>
    private int showDayText = -1;
    /// <summary>
    /// Rebated diamonds, summed and capped at 10000 in SetUI; ReceiveAward and OnClose also read
    /// it.
    /// </summary>
    private int cost;

    #region UI

    [Tooltip("顯示文字")]
    [SerializeField]
    private UILabel[] typeText;

    [Tooltip("鑽石數量")]
    [SerializeField]
    private UILabel[] amount;

    [SerializeField]
    [Tooltip("蓋章物件")]
    private UISprite[] sealObject;

    [Tooltip("最後一天顯示文字")]
    [SerializeField]
    private UILabel lastDayTypeText;

    [Tooltip("最後一天按鈕")]
    [SerializeField]
    private UIButton lastDayButton;

    [Tooltip("時間已到")]
    [SerializeField]
    private GameObject reciprocalText;

    [Tooltip("剩餘天數")]
    [SerializeField]
    private UILabel RemainderDayText;

    [Tooltip("已過天數")]
    [SerializeField]
    private UILabel ExpiredDayText;

    [SerializeField]
    [Tooltip("返還鑽石數量")]
    private UILabel returnAmount;
    #endregion UI

    #region inst
    /// <summary>
    /// True from the request to load the view until OpenByScene runs, so repeated open calls during
    /// the load are dropped.
    /// </summary>
    private static bool isLaunching = false;
    /// <summary>
    /// The single live instance, set in Awake and cleared in OnDestroy; null means the next open
    /// must load the view.
    /// </summary>
    private static ConsumptionReturnFrontView inst = null;

    public static bool IsShowing
    {
        // Counts a pending load as showing, so callers don't start a second open.
        get { return isLaunching || (inst != null && inst.gameObject.activeSelf); }
    }
    void Awake()
    {
        inst = this;
        service = TeldatiaModuleManager.dataModule.packageSystemService;
    }
    #endregion inst

    #region OpenByResources
    public static void OpenByResources()
    {
        if (isLaunching)
        {
            return;
        }

        if (inst == null)
        {
            isLaunching = true;
            // The callback receives the loaded view; OpenByScene there also clears isLaunching.
            FrontView.GetFrontView<ConsumptionReturnFrontView>((consumptionReturnFrontView) =>
            {
                consumptionReturnFrontView.OpenByScene();
            });
            return;
        }
        inst.OpenByScene();
    }

    private void OpenByScene()
    {
        isLaunching = false;
        Open(null, null);
        StartCoroutine(Initialize());
    }
    private IEnumerator Initialize()
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        // Clears fields and labels before the request, so reloads from Update or after a claim
        // start from an empty list.
        CleanUIAndData();//清理資料

        //取得伺服器開啟資訊
        service.SendConsumptionReturnListData(() =>
        {
            // Runs when the service answers. The values are copied first and SetUI is called last,
            // because it reads all of them.
            ConsumptionReturnData.AddRange(service.GetConsumptionReturnList());
            nowStatus = service.GetConsumptionReturnStatus();
            nowDay = service.LatestUpdateDay;
            endTime = service.GetConsumptionReturnReciprocalTime();
            nextUpdateTime = service.GetNextConsumptionReturnUpdateTime();
            SetUI();
        });

        LoadingAnimation.Close();
        yield return null;
    }

    //設定UI
    private void SetUI()
    {
        //設定標題
        if (nowStatus != PackageSystemService.ConsumptionReturnStatus.isOver)
        {
            for (int i = 0; i < typeText.Length; i++)
            {
                // Title labels show only for days after the current one: with nowDay 2, slots 3
                // and up are visible.
                typeText[i].gameObject.SetActive(nowDay < i);
            }

            for (int i = 0; i < amount.Length; i++)
            {
                // Slots up to today show that day's diamonds. Slot i reads list entry i+1 and
                // divides its finishTime by ten, truncating, so finishTime 1235 on entry 3 shows
                // 123 in slot 2.
                amount[i].gameObject.SetActive(i <= nowDay);
                if (i <= nowDay)
                {
                    amount[i].text = ((int)(ConsumptionReturnData[i + 1].finishTime / 10)).ToString();
                }
            }

            for (int i = 0; i < sealObject.Length; i++)
            {
                // Seals mark finished days, those strictly before nowDay.
                sealObject[i].gameObject.SetActive(i < nowDay);
            }

            cost = 0;
            // Sums every entry with a nonzero id at a tenth of its finishTime; e.g. 5000, 80000
            // and 30000 give 500 + 8000 + 3000 = 11500, which the cap below lowers to 10000.
            foreach (Packet.ValuePackage valuePackage in ConsumptionReturnData)
            {
                if (valuePackage.id != 0)
                {
                    cost += (int)(valuePackage.finishTime / 10);
                }
            }
            if (cost >= 10000)
            {
                cost = 10000;
            }
            returnAmount.text = string.Format("{0}/10000", cost);
        }
        
        //設定按鈕
        switch (nowStatus)
        {
            case PackageSystemService.ConsumptionReturnStatus.processing:
                lastDayTypeText.text = TeldatiaModuleManager.dataModule.GetGameText("CONSUMPTION_RETURN_UPCOMING");
                break;
            case PackageSystemService.ConsumptionReturnStatus.timeUp:
                // At time-up the label invites a claim only if cost is above zero, matching the
                // early return in ReceiveAward; otherwise it shows the ended text.
                lastDayTypeText.text =(cost  >0 )? TeldatiaModuleManager.dataModule.GetGameText("CONSUMPTION_RETURN_IMMEDIATELY") : TeldatiaModuleManager.dataModule.GetGameText("CONSUMPTION_RETURN_END");
                break;
            case PackageSystemService.ConsumptionReturnStatus.isOver:
                lastDayTypeText.text = TeldatiaModuleManager.dataModule.GetGameText("CONSUMPTION_RETURN_END");
                break;
        }

        // The time-up marker shows for every status except processing.
        reciprocalText.SetActive(nowStatus != PackageSystemService.ConsumptionReturnStatus.processing);

        // Set last so that Update starts counting only once all the labels are filled.
        SetupComplete = true;
    }


    /// <summary>
    /// Resets the labels to placeholders and the list to empty. nowStatus, nowDay and cost keep
    /// their last values until the next reply.
    /// </summary>
    public void CleanUIAndData()
    {
        //設定標題
        for (int i = 0; i < typeText.Length; i++)
        {
            typeText[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < amount.Length; i++)
        {
            amount[i].text = string.Empty;
        }

        for (int i = 0; i < sealObject.Length; i++)
        {
            sealObject[i].gameObject.SetActive(false);
        }

        RemainderDayText.text = "-";
        ExpiredDayText.text = "-";
        returnAmount.text = string.Empty;
        ConsumptionReturnData.Clear();
        SetupComplete = false;
        showDayText = -1;
    }

    #endregion OpenByResources

    public void ReceiveAward()
    {
        // A claim needs time-up status and a positive cost; otherwise the tap is ignored.
        if (nowStatus!= PackageSystemService.ConsumptionReturnStatus.timeUp || cost<=0)
        {
            return;
        }

        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        //找出玩家應該領取的type
        TeldatiaModuleManager.dataModule.packageSystemService.SendConsumptionReturnTypePacket((items) =>
        {
            LoadingAnimation.Close();

            Packet.Acquisition packet = new Packet.Acquisition();
            // Merges the reward lists of every returned acquisition into one packet, so a single
            // reward window shows them all.
            foreach (Packet.Acquisition acquisition in items)
            {
                if (acquisition.equipments.Count > 0)
                {
                    packet.equipments.AddRange(acquisition.equipments);
                }
                if (acquisition.holyTreasures.Count > 0)
                {
                    packet.holyTreasures.AddRange(acquisition.holyTreasures);
                }
                if (acquisition.treasures.Count > 0)
                {
                    packet.treasures.AddRange(acquisition.treasures);
                }
                if (acquisition.packs.Count > 0)
                {
                    packet.packs.AddRange(acquisition.packs);
                }
            }
            RewardWindow.OpenByResources(packet, () =>
            {
                // After the reward window closes the panel reloads and picks up the status the
                // server now reports.
                StartCoroutine(Initialize());
            });
        });
    }

    public override void OnClose()
    {
        // timeUp with cost zero first tells the server the rebate has ended, then removes the list
        // event; isOver removes the event at once; processing leaves it in place.
        switch (nowStatus)
        {
            case PackageSystemService.ConsumptionReturnStatus.isOver:
                TeldatiaModuleManager.dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();
                break;
            case PackageSystemService.ConsumptionReturnStatus.timeUp:
                if (cost == 0)
                {
                    LoadingAnimation.Open(LoadingAnimationType.NoMask);
                    TeldatiaModuleManager.dataModule.packageSystemService.SendEndConsumptionReturnTypePacket(() =>
                                            {
                                                TeldatiaModuleManager.dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();
                                                LoadingAnimation.Close();
                                            });
                }
                break;
            default:
                break;
        }
        base.OnClose();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Cleared so the next OpenByResources loads a new view instead of using a destroyed one.
        inst = null;
    }

    void Update()
    {
        // Only a running rebate counts down; every other status keeps static labels.
        if (nowStatus != PackageSystemService.ConsumptionReturnStatus.processing)
        {
            return;
        }

        if (!SetupComplete)
        {
            return;
        }

        // Passing the refresh time reloads the panel. Initialize clears SetupComplete right away,
        // so this check can't start another reload each frame before SetUI runs again.
        if (TeldatiaModuleManager.timeModule.Now > nextUpdateTime)
        {
            StartCoroutine(Initialize());
            return;
        }

        timeSpan = endTime.Subtract(TeldatiaModuleManager.timeModule.Now);

        // The day labels change only when the truncated day count changes: with 2.4 days left
        // showDayText is 2, so remaining shows 3 and expired shows 7 - 3 = 4.
        if (showDayText != (int)timeSpan.TotalDays)
        {
            var dataModule = TeldatiaModuleManager.dataModule;
            showDayText = (int)timeSpan.TotalDays;
            RemainderDayText.text = dataModule.GetGameText("Seven_Remainder_Day", showDayText + 1);
            ExpiredDayText.text = dataModule.GetGameText("Seven_Expired_Day", 7 - (showDayText + 1));
        }
    }
}
