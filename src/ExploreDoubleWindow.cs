/*
 * Shows a list of reward packages, one row per title and package, where the player can tick rows
 * to receive double rewards up to a cap. The static entry checks the input and then either creates
 * the view or reuses the live instance. OpenByScene resets the shared layout through the base
 * Init, records the counts, and builds the rows over several frames before it enables confirm.
 * Ticking rows updates currentDoubleCount, and each row reads that back through GetCurrentDouble
 * to refuse ticks past the cap. On confirm, newly ticked packages go to the bag service after a
 * cost prompt, and the window closes only when that request reports success.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Packet;

/*********************************************
 * 取得雙重獎勵介面
 ********************************************/
public class ExploreDoubleWindow : ExploreWindow
{
   
    /// <summary>
    /// Set in Awake and read by the static methods, so a live window is reused instead of a second
    /// one being created.
    /// </summary>
    private static ExploreDoubleWindow inst;    //靜態實作

    private List<Package> packageList;               // 傳進來要顯示資訊的內容
    private List<PackageObject> packageObjectList;   // 顯示實際格子

    private int maxDoubleCount; //可雙重獎勵次數限制
    private int originDoubleCount;  //已雙重次數
    private int currentDoubleCount; //已雙重次數 + 本關勾選雙重次數

    private Action confirmEndFunc;  //選擇雙重獎勵結束後的Function

    private void Awake()
    {
        inst = this;
    }


    /// <summary>
    /// 開啟UI介面
    /// </summary>
    /// <param name="title">標題</param>
    /// <param name="package">內容</param>
    public static void OpenByResources(List<string> _titleList, List<Packet.Package> _packageList, int _maxDoubleCount, int totalExp = -1, Action _confirmEndFunc = null)
    {
        // Invalid input returns silently without opening: both lists must be non-empty and the
        // same length, because row i pairs title i with package i.
        if (_titleList == null || _titleList.Count <= 0)
        {
            return;
        }

        if (_packageList == null || _packageList.Count <= 0)
        {
            return;
        }

        if (_titleList.Count != _packageList.Count)
        {
            return;
        }


        //如果生物件不存在
        if (inst == null)
            //實作生物件
            FrontView.GetFrontView<ExploreDoubleWindow>(exploreDoubleWindow =>
            {
                // The view is built through a callback, so opening waits until that callback
                // supplies the instance.
                exploreDoubleWindow.OpenByScene(_titleList, _packageList, _maxDoubleCount, totalExp, _confirmEndFunc);
            });
        else
            //開啟
            inst.OpenByScene(_titleList, _packageList, _maxDoubleCount, totalExp, _confirmEndFunc);
    }



    /// <summary>
    /// 開啟介面方法(生物件實作完成)
    /// </summary>
    /// <param name="_titleList"_titleList>標題</param>
    /// <param name="_reward">_packageList內容</param>
    private void OpenByScene(List<string> _titleList, List<Packet.Package> _packageList, int _maxDoubleCount, int totalExp, Action _confirmEndFunc)
    {
        //初始化
        Init(_titleList, totalExp);

        //儲存參數
        packageList = _packageList;
        maxDoubleCount = _maxDoubleCount;
        confirmEndFunc = _confirmEndFunc;

        // The already-used count comes from the first package only, and the checks in
        // OpenByResources guarantee that index 0 exists. Current starts equal to origin, so
        // nothing counts as newly ticked until a row is toggled.
        currentDoubleCount = originDoubleCount = _packageList[0].doubleCount;

        //開啟介面
        Open();

        //列表顯示內容
        StartCoroutine(StartCreatePackageList());
    }


    /// <summary>
    /// 開始創建明細
    /// </summary>
    /// <returns></returns>
    IEnumerator StartCreatePackageList()
    {
        //創建明細
        yield return StartCoroutine(CreatePackage());

        //啟動確認按鈕
        ActiveConfirmButton();

        yield return null;
    }
    /// <summary>
    /// 創建明細
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreatePackage()
    {
        //生成獎勵List
        if (packageObjectList == null)
            packageObjectList = new List<PackageObject>();

        //生成獎勵格子
        int addCount = packageList.Count - packageObjectList.Count;
        //如果數量比現在生成的大
        while (addCount > 0)
        {
            // Rows are pooled and only the shortfall is cloned, one per frame. Extra rows left
            // from an earlier, longer list are kept but stay closed. Example: 2 pooled rows and 5
            // packages create 3 more.
            packageObjectList.Add(CreateUtils.CreateByPrefab<PackageObject>(originPrefab, rewardTable.transform, true));
            addCount--;
            yield return null;
        }
        //將所有明細關閉
        for (int i = 0; i < packageObjectList.Count; i++)
        {
            packageObjectList[i].Close();
            yield return null;
        }

        //啟用列表
        rewardTable.gameObject.SetActive(true);

        //明細生成
        rewardListPanel.depth = this.panel.depth + 1;
        for (int i = 0; i < packageObjectList.Count; i++)
        {
            //如果超出現在明細-1的範圍
            if (i >= packageList.Count)
                continue;

            // Each row gets the running count and the cap, so its remaining-uses label matches the
            // window's state when the row appears.
            packageObjectList[i].Show(currentDoubleCount, maxDoubleCount);
            rewardTable.Reposition();
            if (i > 0)
            {
                // From the second row on, the scroll bar is tweened to its end over 0.1 s and the
                // loop waits for it, so the newly added row scrolls into view before it fills in.
                HOTween.To(scrollBar, 0.1f, new TweenParms().Prop("value", 1).Ease(EaseType.EaseOutQuad));
                yield return new WaitForSeconds(0.1f);
            }
            // Each row's own build coroutine is awaited, so rows fill in strictly one after
            // another.
            yield return StartCoroutine(packageObjectList[i].StartCreatePackage(titleList[i], packageList[i]));
        }

        yield break;
    }

    //作物雙重獎勵，使用Function
    public void OnToggle()
    {
        // Only visible, ticked rows count, so pooled rows left closed from a longer list are
        // ignored. Example: originDoubleCount 2 with two ticked rows gives 4, and every shown
        // row's label is refreshed with that total.
        int reward = packageObjectList.Where(x => x.gameObject.activeSelf && x.IsToggle).Count();
        currentDoubleCount = originDoubleCount + reward;
        for (int i = 0; i < packageObjectList.Count; i++)
        {
            //如果超出現在明細-1的範圍
            if (i >= packageList.Count)
                continue;

            packageObjectList[i].SetDoubleCountText(currentDoubleCount);
        }
    }


    /// <summary>
    /// 取得目前Double次數
    /// </summary>
    /// <returns></returns>
    public static int GetCurrentDouble()
    {
        // Returns 0 when no window exists, so a row that asks before the window is alive sees no
        // uses taken.
        return inst == null ? 0 : inst.currentDoubleCount;
    }

    /// <summary>
    /// 按下界面確認按鈕
    /// </summary>
    public override void OnConfirmClick()
    {
        //關閉視窗Function
        Action endFunc = () =>
        {
            //如果存在，執行確認按鈕的Function
            if (confirmEndFunc != null)
                confirmEndFunc();
            // The caller's callback runs before the view's own OnConfirm.
            OnConfirm();
        };

        //如果本關有勾選雙重獎勵，則開啟確認扣款視窗
        int double_count = currentDoubleCount - originDoubleCount;
        // Only rows ticked in this window cost anything; with none ticked, the window closes at
        // once without a prompt.
        if (double_count > 0)
        {
            //關閉視窗與取得道具function
            Action<bool> getDoubleRewardRes = (bool isSuccess) =>
            {
                // On failure nothing happens, so this window stays open with its ticks intact.
                if (isSuccess)
                {
                    endFunc();
                }
            };

            //使用扣款function
            Action actionFunc = () =>
            {
                //取得目前打勾的內容
                List<Package> packs = packageObjectList.Where(x => x.gameObject.activeSelf && x.IsToggle).Select(x => x.Package).ToList();
                // The ticked packages are gathered when the player accepts the prompt, not when
                // confirm was first clicked.
                TeldatiaModuleManager.dataModule.bagService.GetDoublePackage(packs, getDoubleRewardRes);
            };

            //開啟介面
            NewMessageWindow.BasicHaveDepth(TeldatiaModuleManager.dataModule.GetGameText("GET_DOUBLE_REWARD_CHECK_WINDOW_TITLE"),
                       string.Format(TeldatiaModuleManager.dataModule.GetGameText("GET_DOUBLE_REWARD_CHECK_WINDOW_MESSAGE"), TeldatiaModuleManager.dataModule.bagService.GetItemDataById(Constants.ItemId.SHOP_COIN).name),  //場資道具名稱
                       FrontView.Priority.Depth2000,
                       true,
                       actionFunc);
        }
        else
        {

            //直接關閉視窗
            endFunc();
        }
    }
}
