/*
 * Unity front view for the weekly package, shared through static state. OpenByResources either
 * loads the view asynchronously via GetFrontView or reuses the live instance, and both paths go
 * through OpenByScene, which opens the view and starts the Initialize coroutine. Initialize pulls
 * the current package from the package service, caches the weekly table rows and hands each slot
 * its row and deadline. ReceiveAward sends the claim, merges the returned acquisitions into one
 * reward window and reruns Initialize when that window closes. Awake registers the instance, and
 * OnDestroy clears the static fields so the next open loads the view again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * WeeklyPackage_Type:
 * 類型：週禮包(福利系統 -> 禮包按鈕配置表單本)
 * 遊戲內文字(READ表)：
 * 本日剩{0}天 - WEEKLY_PAKAGE_LAST_DAY
 * 剩餘 {0} 時 {1} 分 {2} 秒 - WEEKLY_PAKAGE_LAST_TIME
 * 已領 - COMMON_RECEIVE_ALREADY
 * 領取 - COMMON_RECEIVE
 */
public class WeeklyPackageFrontView : FrontView
{
    /// <summary>
    /// Slots are filled by position: slot i gets the table row whose id is i + 1.
    /// </summary>
    [Tooltip("單一物件"), SerializeField]
    private WeeklyPackageItem[] singleItems;

    private Packet.ValuePackage weeklyPackageData;
    private List<SelectiveKitWeeklyData> weeklyPackageList;

    /// <summary>
    /// True only while an asynchronous load is pending, so repeat calls during loading are ignored;
    /// OpenByScene and OnDestroy clear it.
    /// </summary>
    private static bool isLaunching = false;
    private static Action<WeeklyPackageFrontView> fam;
    private static WeeklyPackageFrontView inst = null;

    /// <summary>
    /// Also true during a pending load, so callers treat a launch in progress as already showing.
    /// </summary>
    public static bool IsShowing
    {
        get { return isLaunching || (inst != null && inst.gameObject.activeSelf); }
    }

    private void Awake()
    {
        // Registering here routes later OpenByResources calls to the else branch instead of
        // loading a second view.
        inst = this;
        weeklyPackageData = new Packet.ValuePackage();
        weeklyPackageList = new List<SelectiveKitWeeklyData>();
    }

    public static void OpenByResources()
    {
        if (isLaunching)
            return;

        if (inst == null)
        {
            isLaunching = true;
            GetFrontView<WeeklyPackageFrontView>(
                weeklyPackageFrontView =>
                {
                    weeklyPackageFrontView.OpenByScene();
                }
                );
        }
        else
        {
            inst.OpenByScene();
        }
    }

    private void OpenByScene()
    {
        // Cleared before opening so that IsShowing from here on depends only on the game object
        // being active.
        isLaunching = false;

        Open();
        StartCoroutine(Initialize());
    }

    /// <summary>
    /// 初始化週禮包資料
    /// </summary>
    private IEnumerator Initialize()
    {
        weeklyPackageData = TeldatiaModuleManager.dataModule.packageSystemService.GetWeeklyPackageData();
        // With no weekly package from the service, the view closes itself right away without
        // touching the slots.
        if (weeklyPackageData == null)
        {
            OnClose();
            yield break;
        }

        // The table is read once and kept in the list for later refreshes; the empty list from
        // Awake triggers the first load.
        if (weeklyPackageList.Count == 0)
            weeklyPackageList = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitWeeklyData>().ToList();

        //依序找出id對應的「SelectiveKitWeeklyData」，將資料塞進對應的WeeklyPackageItem
        DateTime basicTime = new DateTime();
        // The package finish time is converted to local time once here; each slot then adds its
        // own day offset to it.
        basicTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(weeklyPackageData.finishTime);

        for (int i = 0; i < singleItems.Length; i++)
        {
            // E.g. singleItems[0] looks up id 1 and singleItems[2] looks up id 3; a slot with no
            // matching row is not updated and keeps whatever it showed before.
            SelectiveKitWeeklyData _data = weeklyPackageList.FirstOrDefault(x => x.id == (i + 1));
            if (_data != null)
            {
                singleItems[i].SetData(weeklyPackageData.id, basicTime, _data);
            }
        }

        yield return null;
    }

    public void ReceiveAward()
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        //原先數據
        long receiveWeeklyId = weeklyPackageData.id;

        TeldatiaModuleManager.dataModule.packageSystemService.SendWeeklyPackageTypePacket(items =>
        {
            LoadingAnimation.Close();

            //全部Combine一起顯示
            Packet.Acquisition allItems = new Packet.Acquisition();
            // Only the four item lists are merged; sendToMailBox from the individual grants is not
            // carried into allItems.
            foreach (var _item in items)
            {
                if (_item.equipments.Count > 0)
                {
                    allItems.equipments.AddRange(_item.equipments);
                }
                if (_item.holyTreasures.Count > 0)
                {
                    allItems.holyTreasures.AddRange(_item.holyTreasures);
                }
                if (_item.treasures.Count > 0)
                {
                    allItems.treasures.AddRange(_item.treasures);
                }
                if (_item.packs.Count > 0)
                {
                    allItems.packs.AddRange(_item.packs);
                }
            }

            // The refresh and the id check run only after the reward window is closed, not when
            // the reply arrives.
            RewardWindow.OpenByResources(allItems, () =>
            {
                //刷新
                StartCoroutine(Initialize());

                //評分視窗
                if (receiveWeeklyId == 1 || receiveWeeklyId == 3)
                    TeldatiaModuleManager.dataModule.playerService.ShowAppraisalWindow(true, null);
            });
        });
    }

    /// <summary>
    /// Slots are cleared before the hint refresh, and the main-screen button is removed only once
    /// the service reports the weekly package as over; base.OnClose runs last.
    /// </summary>
    public override void OnClose()
    {
        //Clean Data
        for (int i = 0; i < singleItems.Length; i++)
        {
            singleItems[i].CleanUIAndData();
        }
        PackageSystemBtnLogic.RefreshHint(PackageSystemEnum.ePackageSystemType.WeeklyPackage_Type);

        //如果週禮包已經消失了，該刷新主畫面按鈕(刪除)
        if (TeldatiaModuleManager.dataModule.packageSystemService.getWeeklyPackageIsOver())
            TeldatiaModuleManager.dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();

        base.OnClose();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Resetting the statics makes the next OpenByResources load a fresh view instead of
        // calling a destroyed one.
        inst = null;
        isLaunching = false;
    }
}
