/*
 * A single-instance popup that shows a reward acquisition as a grid of item objects, revealing
 * them one by one. OpenByResources either reuses the live instance or fetches the view.
 * OpenByScene then resets state, flattens the rewards into itemPacks, and starts the coroutine
 * that creates, fills and reveals the items with a delay and a sound for each. Tapping the mask
 * during the reveal sets the delay to zero so the rest appear at once; tapping after the reveal
 * confirms. Confirming shows the mail notice if it is flagged, runs the accumulated callback once,
 * and closes the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

public class RewardWindow : FrontView
{
    #region Const
    /// <summary>
    /// 獎勵物件每一個顯示停頓時間(秒)
    /// </summary>
    private const float SHOW_REWARD_DELAY_TIME = 0.1f;
    #endregion

    #region Static
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. OpenByResources uses it to decide between reusing
    /// this window and fetching a new one.
    /// </summary>
    private static RewardWindow inst = null;

    #endregion

    #region Variable
    //獎勵內容
    private Packet.Acquisition acquisition;

    /// <summary>
    /// 裝備戰鬥使用「Packet.Pack項目包&Packet.Equipment裝備&Packet.Treasure寶物&Packet.HolyTreasure聖寶」
    /// 成就獎勵使用「Packet.Package封包&Packet.Pack項目包」
    /// 由使用方自行轉型
    /// </summary>
    protected List<object> itemPacks;

    /// <summary>
    /// 獎勵物件數量
    /// </summary>
    protected int totalItemCount;

    [SerializeField]
    protected UIPanel rewardListPanel;

    public UIScrollBar scrollBar;

    /// <summary>
    /// 獎勵Grid
    /// </summary>
    [SerializeField]
    protected UIGrid rewardGrid;

    /// <summary>
    /// 獎勵項目Prefab
    /// </summary>
    [SerializeField]
    protected GameObject originItemPrefab;

    /// <summary>
    /// 確定按鈕
    /// </summary>
    [SerializeField]
    protected UIButton confirmButton;


    /// <summary>
    /// 獎勵項目清單
    /// </summary>
    protected List<RewardItemObject> itemList;

    /// <summary>
    /// 遮罩UIEventListener
    /// </summary>
    [SerializeField]
    private UIEventListener maskEventListener;
    /// <summary>
    /// 確認結束功能
    /// </summary>
    private System.Action confirmEndFunc;

    /// <summary>
    /// 每一道具的聲音
    /// </summary>
    protected AudioClip ItemPrefabSound;

    /// <summary>
    /// 顯示獎勵間隔時間
    /// </summary>
    protected float showRewardDelayTime;

    /// <summary>
    /// 裝備全部創建完成
    /// </summary>
    protected bool isCreateFinish = false;

    /// <summary>
    /// 顯示寄送郵件提示
    /// </summary>
    private bool isShowSendToMail;

    #endregion

    /// <summary>
    /// Awake
    /// </summary>
    protected virtual void Awake()
    {
        RewardWindow.inst = this;
    }
    /// <summary>
    /// OnDestroy
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        RewardWindow.inst = null;
    }
    #region Static Function
    /// <summary>
    /// 開啟獎勵視窗 by Resources
    /// </summary>
    public static void OpenByResources(Packet.Acquisition _acquisition, System.Action _confirmEndFunc = null)
    {
        //獎勵為空
        if (_acquisition == null)
        {
            return;
        }

        //如果後台沒有
        if (RewardWindow.inst == null)
        {
            // No live instance exists yet, so the reward is opened inside the callback that
            // GetFrontView receives with the window.
            GetFrontView<RewardWindow>((rewardWin) =>
           {
               rewardWin.OpenByScene(_acquisition, _confirmEndFunc);
           });
        }
        else
        {
            RewardWindow.inst.OpenByScene(_acquisition, _confirmEndFunc);
        }
    }
    /// <summary>
    /// 開啟獎勵視窗 by Scene
    /// </summary>
    private void OpenByScene(Packet.Acquisition _acquisition, System.Action _confirmEndFunc = null)
    {
        // Saved here and read only in OnConfirmClick, which shows the mailbox notice before
        // closing.
        isShowSendToMail = _acquisition.sendToMailBox == 1;
        // 停止前一次的獎勵顯示
        StopAllCoroutines();
        // 初始化
        Init();
        // 取得獎勵內容
        GetAcquisitionData(_acquisition);
        // 有效的獎勵
        if (totalItemCount > 0)
        {
            // 開啟該面板
            Open();

            // 修正獎勵Grid位置
            SetRewardAnchor();

            // The callback is appended with +=. If an earlier opening was never confirmed, both
            // callbacks run on the next confirm, because confirmEndFunc is cleared only in
            // OnConfirmClick.
            confirmEndFunc += _confirmEndFunc;
            // 開始創建獎勵項目
            StartCoroutine(this.StartCreateAcquisition());
        }
        else // 無獎勵
        {
            confirmEndFunc += _confirmEndFunc;
            // With nothing to show, the window is never opened; the callback runs immediately
            // through OnConfirmClick.
            OnConfirmClick();
        }
    }
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    protected void Init()
    {
        // 獎勵數為零
        totalItemCount = 0;

        //隱藏獎勵項目Prefab
        this.originItemPrefab.SetActive(false);
        //顯示獎勵間隔時間
        this.showRewardDelayTime = RewardWindow.SHOW_REWARD_DELAY_TIME;

        //隱藏獎勵Grid
        this.rewardGrid.gameObject.SetActive(false);
        //隱藏確認鈕
        this.confirmButton.gameObject.SetActive(false);

        // Plain assignment replaces the handler, so calling Init on every opening does not stack
        // duplicate mask handlers.
        this.maskEventListener.onClick = this.OnClick_Mask;

        // Resets the scroll bar, panel position and clip offset to the top, so a new reward list
        // does not start where the previous one was scrolled.
        scrollBar.value = 0;
        rewardListPanel.transform.localPosition = Vector3.zero;
        rewardListPanel.clipOffset = Vector2.zero;

        //抓每一道具出現時的聲音
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<AudioClip>("se_clearing_star_2", (audio) =>
        {
            // The load runs on ViewManager's coroutine runner, not on this window.
            // StopAllCoroutines in OpenByScene therefore does not cancel it, and the clip is
            // assigned whenever the load completes.
            this.ItemPrefabSound = audio;
        }));
    }

    /// <summary>
    /// 取得戰鬥獎勵物件清單(Pack&Equipment&Treasure&HolyTreasure)
    /// </summary>
    protected void GetAcquisitionData(Packet.Acquisition _acquisition)
    {
        this.acquisition = _acquisition;
        // 合併成就獎勵
        this.itemPacks = (from x in acquisition.packs where (x.detail != null && x.detail.type.Equals(0)) select x).ToList<object>();
        // 合併裝備
        this.itemPacks.AddRange((from x in acquisition.equipments select x).ToList<object>());
        // 合併勳章
        this.itemPacks.AddRange((from x in acquisition.treasures select x).ToList<object>());
        // 合併寶物
        this.itemPacks.AddRange((from x in acquisition.holyTreasures select x).ToList<object>());
        // 合併道具
        this.itemPacks.AddRange((from x in acquisition.packs where (x.detail != null && !x.detail.type.Equals(0)) select x).ToList<object>());

        // itemPacks is always a fresh list at this point. The count decides whether OpenByScene
        // opens the window or confirms straight away.
        this.totalItemCount = (this.itemPacks == null) ? 0 : this.itemPacks.Count;
    }

    /// <summary>
    /// 取得成就獎勵物件清單(Package.Pack)
    /// </summary>
    protected void GetAcquisitionData(Packet.Package _package)
    {
        // Same ordering as the Acquisition overload, followed by activity bonuses split into one
        // entry per reward.
        this.acquisition = _package.acquisition;
        // 合併成就獎勵
        itemPacks = (from x in acquisition.packs where (x.detail != null && x.detail.type.Equals(0)) select x).ToList<object>();
        // 合併裝備
        itemPacks.AddRange((from x in acquisition.equipments select x).ToList<object>());
        // 合併勳章
        itemPacks.AddRange((from x in acquisition.treasures select x).ToList<object>());
        // 合併寶物
        itemPacks.AddRange((from x in acquisition.holyTreasures select x).ToList<object>());
        // 合併道具
        itemPacks.AddRange((from x in acquisition.packs where (x.detail != null && !x.detail.type.Equals(0)) select x).ToList<object>());
        // 活動獎勵
        if (_package.activityBonus != null && _package.activityBonus.Count > 0)
        {
            foreach (var v in _package.activityBonus)
            {
                // Each reward inside an activity bonus becomes its own ActivityBonus with a
                // single-item acquisition and the same type. For example, a bonus with two packs
                // and one equipment adds three entries.
                var bonus = new List<Packet.ActivityBonus>();
                foreach (var p in v.acquisition.packs)
                {
                    var acq = new Packet.Acquisition();
                    acq.packs.Add(p);
                    bonus.Add(new Packet.ActivityBonus() { type = v.type, acquisition = acq });
                }
                foreach (var e in v.acquisition.equipments)
                {
                    var acq = new Packet.Acquisition();
                    acq.equipments.Add(e);
                    bonus.Add(new Packet.ActivityBonus() { type = v.type, acquisition = acq });
                }
                foreach (var t in v.acquisition.treasures)
                {
                    var acq = new Packet.Acquisition();
                    acq.treasures.Add(t);
                    bonus.Add(new Packet.ActivityBonus() { type = v.type, acquisition = acq });
                }
                foreach (var h in v.acquisition.holyTreasures)
                {
                    var acq = new Packet.Acquisition();
                    acq.holyTreasures.Add(h);
                    bonus.Add(new Packet.ActivityBonus() { type = v.type, acquisition = acq });
                }
                itemPacks.AddRange((from x in bonus select x).ToList<object>());
            }
        }
        this.totalItemCount = (this.itemPacks == null) ? 0 : this.itemPacks.Count;
    }

    /// <summary>
    /// 修正獎勵Grid位置(如果創建數量超過限制數 以左上做對齊)
    /// </summary>
    protected void SetRewardAnchor()
    {
        // Up to one row is centered. A longer list is top-left aligned and nudged by one cell size
        // divided by maxPerLine; for example, with maxPerLine 5 and cellWidth 200, it moves 40
        // left.
        if (totalItemCount <= rewardGrid.maxPerLine)
        {
            rewardGrid.pivot = UIWidget.Pivot.Center;
            rewardGrid.transform.localPosition = Vector3.zero;
        }
        else
        {
            rewardGrid.pivot = UIWidget.Pivot.TopLeft;
            rewardGrid.transform.localPosition = new Vector3(-rewardGrid.cellWidth / rewardGrid.maxPerLine, rewardGrid.cellHeight / rewardGrid.maxPerLine, 0);
        }
    }

    /// <summary>
    /// 開始創建獎勵物件
    /// </summary>
    private IEnumerator StartCreateAcquisition()
    {
        // Waits for CreateRewards to finish, so a single StopAllCoroutines call in OpenByScene
        // halts the whole reveal.
        yield return StartCoroutine(this.CreateRewards());
    }
    /// <summary>
    /// 創建獎勵項目
    /// </summary>
    protected virtual IEnumerator CreateRewards()
    {
        //如果獎勵項目清單沒有參照值
        if (this.itemList == null)
        {
            // itemList persists across openings and acts as a pool of item objects.
            this.itemList = new List<RewardItemObject>();
        }

        //如果總獎勵數小於等於零
        if (this.totalItemCount <= 0)
        {
            //設定為創建完成
            isCreateFinish = true;
            //關閉該視窗
            this.OnConfirmClick();
            //跳開
            yield break;
        }

        //設定為尚未創建完成
        isCreateFinish = false;

        #region 創建獎勵清單
        // Only the shortfall is instantiated, one per frame. For example, needing 8 items with 5
        // pooled creates 3 over three frames.
        var addCount = (this.totalItemCount) - this.itemList.Count;
        //要增加的裝備數大於零
        if (addCount > 0)
        {
            while (addCount > 0)
            {
                itemList.Add(CreateUtils.CreateByPrefab<RewardItemObject>(originItemPrefab, rewardGrid.transform));

                addCount--;
                yield return null;
            }
        }
        //設定獎勵項目狀態為關閉
        for (int i = 0; i < this.itemList.Count; i++)
        {
            // Every pooled item is closed first. Items beyond the current count stay closed, and
            // the loop below reopens only as many as are needed.
            this.itemList[i].Close();
        }
        #endregion

        //開啟Grid
        this.rewardGrid.gameObject.SetActive(true);

        //提升Panel層數
        rewardListPanel.depth = panel.depth + 1;

        // Item i shows itemPacks[i]. The creation step has already made itemList at least as long
        // as itemPacks.
        for (int i = 0; i < this.itemPacks.Count; i++)
        {
            // 判斷類型
            if (itemPacks[i] is Packet.Pack)
            {
                var pack = (Packet.Pack)itemPacks[i];
                itemList[i].SetItem(pack.detail, pack.amount);
            }
            else if (itemPacks[i] is Packet.Equipment)
            {
                itemList[i].SetEquipment((Packet.Equipment)itemPacks[i]);
            }
            else if (itemPacks[i] is Packet.Treasure)
            {
                itemList[i].SetTreasure((Packet.Treasure)itemPacks[i]);
            }
            else if (itemPacks[i] is Packet.HolyTreasure)
            {
                itemList[i].SetHolyTreasure((Packet.HolyTreasure)itemPacks[i]);
            }
            else
            {
                TeldatiaDebug.LogWarning("RewardWindow.CreateItem()：未知的獎勵類型！");
            }

            // 獎勵項目重新排序
            rewardGrid.Reposition();

            //每一個出現時撥音效
            TeldatiaModuleManager.audioMoule.PlaySE(this.ItemPrefabSound);

            // The delay is read again on every pass. Once a mask tap sets it to 0, the remaining
            // items are filled in the same frame, without any wait or scrolling.
            if (showRewardDelayTime > 0)
            {
                // 滾動條跳至底部
                if (i >= rewardGrid.maxPerLine && (i % rewardGrid.maxPerLine) == 0)
                {
                    HOTween.To(scrollBar, showRewardDelayTime, new TweenParms().Prop("value", 1).Ease(EaseType.EaseOutQuad));
                }

                yield return new WaitForSeconds(showRewardDelayTime);
            }
        }
        //設定為創建完成
        isCreateFinish = true;
        yield break;
    }

    /// <summary>
    /// 提示寄送郵件提示
    /// </summary>
    private void ShowSendToMail()
    {
        FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("EQUIP_FULL_REWARD_TO_MAIL"));
    }

    /// <summary>
    /// During the reveal, a tap only skips the remaining delays; the window cannot be confirmed
    /// until isCreateFinish is true.
    /// </summary>
    private void OnClick_Mask(GameObject g)
    {
        //創建還沒有結束
        if (!isCreateFinish)
        {
            //設定停頓時間為零
            this.showRewardDelayTime = 0;
        }
        else
        {
            // Virtual hook, so derived windows can replace what a tap does after creation
            // finishes.
            OtherEventOnClickMask();
        }
    }

    /// <summary>
    /// 創建還沒有結束之外其他OnClickMask要做的事
    /// </summary>
    protected virtual void OtherEventOnClickMask()
    {
        this.OnConfirmClick();
    }

    /// <summary>
    /// 按下確認鍵
    /// </summary>
    public virtual void OnConfirmClick()
    {
        // The mail notice is shown before the callback runs and before the window closes.
        if (isShowSendToMail)
        {
            ShowSendToMail();
        }

        //如果結束功能不等於空
        if (confirmEndFunc != null)
        {
            //執行結束功能
            confirmEndFunc();
            //變更為空
            confirmEndFunc = null;
        }
        //關閉該面板
        this.OnConfirm();
    }
}
