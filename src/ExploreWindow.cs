/*
 * Base reward window: it shows one row per title and package, each row a pooled clone of a
 * template, with an optional experience total. The static entry checks the lists and then reuses
 * or creates the view. OpenByScene stores the data and opens it, and a coroutine builds the rows
 * over several frames before enabling the confirm button. Init, ActiveConfirmButton and the
 * protected fields are shared with the double-reward subclass, which reuses this layout with its
 * own row type. Confirm runs the caller's callback and then the view's OnConfirm.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Packet;

/*********************************************
 * 取得道具獎勵介面
 ********************************************/
public class ExploreWindow : FrontView
{
    /// <summary>
    /// Cleared in OnDestroy, so the next open creates a fresh view instead of reusing a destroyed
    /// one.
    /// </summary>
    private static ExploreWindow inst;    //靜態實作

    [SerializeField]
    private GameObject GetExp;      //經驗值
    [SerializeField]
    private UILabel expText;        //經驗值數量

    [SerializeField]
    protected UIPanel rewardListPanel;   //獎勵列表生成的panel
    [SerializeField]
    protected UITable rewardTable;       //獎勵生成列表

    public UIScrollBar scrollBar;          //獎勵列表進度條

    [SerializeField]
    private UIButton confirmButton;       //確認按鈕

    /// <summary>
    /// Template cloned for each row. Init hides it so the template itself never appears in the
    /// list.
    /// </summary>
    [SerializeField]
    protected GameObject originPrefab;     //獎勵生成原形

    protected List<string> titleList;   //獎勵標題List
    private List<Package> packageList;       //獎勵內容List

    private List<AcquisitionObject> acquisitionObject;  //獎勵列表的格子

    /// <summary>
    /// Caller's callback, run on confirm before OnConfirm.
    /// </summary>
    private Action endFunc;     //關閉視窗Function

    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// 開啟UI介面
    /// </summary>
    /// <param name="title">標題</param>
    /// <param name="package">內容</param>
    public static void OpenByResources(List<string> _titleList, List<Packet.Package> _packageList, int totalExp = -1, Action _endFunc = null)
    {
        // Refuses to open, silently, unless both lists are non-empty and equal in length, since
        // row i pairs title i with package i.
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
            FrontView.GetFrontView<ExploreWindow>(exploreAcquisitionWindow =>
            {
                exploreAcquisitionWindow.OpenByScene(_titleList, _packageList, totalExp, _endFunc);
            });
        else
            //開啟
            inst.OpenByScene(_titleList, _packageList, totalExp, _endFunc);
    }

    /// <summary>
    /// 開啟介面方法(生物件實作完成)
    /// </summary>
    /// <param name="_titleList"_titleList>標題</param>
    /// <param name="_reward">_packageList內容</param>
    private void OpenByScene(List<string> _titleList, List<Packet.Package> _packageList, int totalExp, Action _endFunc)
    {
        //初始化
        Init(_titleList, totalExp);

        //儲存參數
        packageList = _packageList;
        endFunc = _endFunc;

        //開啟介面
        Open();

        //列表顯示內容
        StartCoroutine(StartCreateAcquisitionList());
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected void Init(List<string> _titleList, int totalExp)
    {
        originPrefab.SetActive(false);
        titleList = _titleList;

        // A negative totalExp, such as the default -1, hides the experience display. Zero or more
        // shows it in the form x150.
        GetExp.SetActive(totalExp >= 0);
        expText.text = string.Format("x{0}", totalExp);

        //關閉確認按鈕
        confirmButton.isEnabled = false;
        // Confirm stays disabled until the row coroutine finishes, so the player cannot confirm
        // while rows are still being built.
        confirmButton.SetState(UIButtonColor.State.Disabled, true);

        //獎勵列表不啟用
        rewardTable.gameObject.SetActive(false);

        // Scroll bar, panel position and clip offset are reset so a reused window starts at the
        // top of its list rather than where it was last left.
        scrollBar.value = 0;

        rewardListPanel.transform.localPosition = Vector3.zero;
        rewardListPanel.clipOffset = Vector2.zero;
    }

    /// <summary>
    /// 開始創建內容
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartCreateAcquisitionList()
    {
        //創建內容
        yield return StartCoroutine(CreateAcquisition());

        //啟動確認按鈕
        ActiveConfirmButton();

        yield return null;
    }

    /// <summary>
    /// 啟動確認按鈕
    /// </summary>
    protected void ActiveConfirmButton()
    {
        confirmButton.isEnabled = true;
        confirmButton.SetState(UIButtonColor.State.Normal, true);
    }

    /// <summary>
    /// 創建內容
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateAcquisition()
    {
        //生成獎勵List
        if (acquisitionObject == null)
            acquisitionObject = new List<AcquisitionObject>();

        //生成獎勵格子
        int addCount = packageList.Count - acquisitionObject.Count;
        //如果數量比現在生成的大
        while (addCount > 0)
        {
            // Rows are pooled and only added, never removed. The shortfall is cloned one per
            // frame, then every row is closed one per frame, before only the needed rows are shown
            // again.
            acquisitionObject.Add(CreateUtils.CreateByPrefab<AcquisitionObject>(originPrefab, rewardTable.transform, true));
            addCount--;
            yield return null;
        }
        //將所有獎勵生成關閉
        for (int i = 0; i < acquisitionObject.Count; i++)
        {
            acquisitionObject[i].Close();
            yield return null;
        }

        //啟用列表
        rewardTable.gameObject.SetActive(true);

        //獎勵列表生成
        rewardListPanel.depth = this.panel.depth + 1;
        // Rows beyond the current package count stay closed.
        for (int i = 0; i < acquisitionObject.Count; i++)
        {
            //如果超出現在獎勵-1的範圍
            if (i >= packageList.Count)
                continue;

            acquisitionObject[i].Show();
            // Reposition lays out the table with the newly shown row before the scroll tween, so
            // scrolling to 1 reaches that row.
            rewardTable.Reposition();
            if (i > 0)
            {
                HOTween.To(scrollBar, 0.1f, new TweenParms().Prop("value", 1).Ease(EaseType.EaseOutQuad));
                yield return new WaitForSeconds(0.1f);
            }
            // Awaiting each row's build makes rows appear strictly in order.
            yield return StartCoroutine(acquisitionObject[i].StartCreateAcquisition(titleList[i], packageList[i]));
        }

        yield break;
    }


    /// <summary>
    /// 按下界面確認按鈕
    /// </summary>
    public virtual void OnConfirmClick()
    {
        //如果存在，執行確認按鈕的Function
        if (endFunc != null)
            endFunc();
        OnConfirm();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the static reference makes OpenByResources build a new view next time.
        inst = null;
    }
}
