/*
 * Runs a bingo board screen: on start it loads the link reward table, builds an icon atlas from
 * every reward sprite and opens board 0. Board cells are drawn from a per-board bit field fetched
 * from infiniteService, one bit per cell for 25 cells. A purify click must pass a click lock
 * (canClick plus the DelayClick timer), asks the service for a reward, then plays a cell-cycling
 * animation under Mask. Any key press can swap that animation for the shorter SkipBingoAnimation.
 * Both animation paths end the same way: unlock clicks, show the rewards and a link popup, then
 * redraw the board from the service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

public class InfiniteBingoView : View
{
    #region 資料定義

    /// <summary>
    /// Read-only view of the board index currently shown; it is set only in UpdateInfo, and only
    /// once the service returns data for that index.
    /// </summary>
    public int ViewBingoIdNow {
        get {
            return bingoIdNow;
        }
    }

    [Tooltip("獎勵道具介面")]
    public InfiniteBingoRewardListView BingoLinkBonus;

    [Tooltip("選盤按鈕")]
    public UIButton ChangeButton;

    [Tooltip("關閉選盤按鈕")]
    public UIButton ChangeCloseButton;

    [Tooltip("選盤視窗")]
    public GameObject ChangeWindow;

    /// <summary>
    /// SetupButton wires elements 0, 1 and 2 to boards 0, 1 and 2, so the array needs at least
    /// three entries.
    /// </summary>
    [Tooltip("賓果盤等級按鈕")]
    public UIButton[] BingoButtons;

    [Tooltip("剩餘時間")]
    public UILabel CloseTime;

    /// <summary>
    /// Indexed by board id; the code reaches BingoBoard[bingoIdNow] for ids 0 to 2 and treats each
    /// board as 25 cells numbered 0 to 24.
    /// </summary>
    [Tooltip("剩餘時間")]
    public InfiniteBingoPlane[] BingoBoard;

    [Tooltip("淨化道具數量")]
    public UILabel PurifyItemAmount;

    [Tooltip("開始淨化*1按鈕")]
    public UIButton PurifyOnceButton;

    [Tooltip("開始淨化*1按鈕次數")]
    public UILabel PurifyOnceButtonText;

    [Tooltip("開始淨化*1按鈕消耗數量文字")]
    public UILabel PurifyOnceButtonUseCount;

    [Tooltip("開始淨化*10按鈕")]
    public UIButton PurifyTenButton;

    [Tooltip("開始淨化*10按鈕次數")]
    public UILabel PurifyTenButtonText;

    [Tooltip("開始淨化*10按鈕消耗數量")]
    public UILabel PurifyTenButtonUseCount;

    [Tooltip("連線成功彈窗")]
    public GameObject LinkWindow;

    [Tooltip("成功連線數量")]
    public UILabel LinkCount;

    [Tooltip("說明按鈕")]
    public UIButton TutorialButton;

    [Tooltip("關閉說明按鈕")]
    public UIButton TutorialCloseButton;

    [Tooltip("說明視窗")]
    public GameObject TutorialWindow;

    /// <summary>
    /// Active only while a draw animation plays; Update treats an active Mask as the signal that a
    /// key press may skip the animation.
    /// </summary>
    [Tooltip("跑格動畫用mask")]
    public GameObject Mask;

    //連線獎勵表
    [HideInInspector]
    public List<InfiniteBigonLinkRewardData> LinkRewardData;

    //當前賓果盤ID
    private Int32 bingoIdNow;

    //無限服務接口
    private IInfiniteBattleService infiniteService;

    //目前清除表格位置
    private Int32 clearIndex;

    //當前盤面清除表格資訊
    private System.Collections.BitArray bingoBytes;

    //是否跳過賓果動畫
    private Boolean slipAction;

    //是否可以點擊
    private Boolean canClick = true;

    //賓果獎勵組集合
    private DynamicBatchingTexture RewardDynamicTexture;

    private static Action<UIButton, EventDelegate.Callback> ekd;
    #endregion

    protected override IEnumerator OnStart(object param)
    {
        // The loading overlay stays up until the table, the atlas and the first board are ready,
        // and is closed at the end of this method.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        infiniteService = TeldatiaModuleManager.dataModule.infiniteService;
        ViewManager.ChangeCurrentChildIdAndParameter("ClearSystemNew", null);
        InfiniteView.infiniteView.SetBackgroundActive(true);

        // The link reward table has to be loaded first: CreateAtlas reads its sprite names and
        // OnBingoChangeClick filters it by group.
        yield return LinkRewardData = TeldatiaModuleManager.dataModule.LoadSourceData<InfiniteBigonLinkRewardData>().ToList();

        // The atlas is built once per view instance; later starts reuse the existing
        // RewardDynamicTexture.
        if (RewardDynamicTexture == null) {
            yield return StartCoroutine(CreateAtlas(LinkRewardData));
        }


        // Opening always starts on board 0, which maps to reward group 1.
        bingoIdNow = 0;
        canClick = true;
        UpdateButtonState();
        OnBingoChangeClick(bingoIdNow);

        Mask.SetActive(false);
        LoadingAnimation.Close();
    }

    #region 資料初始化功能
    /// <summary>
    /// 賓果盤切換
    /// </summary>
    /// <param name="index"></param>
    private void OnBingoChangeClick(Int32 index)
    {
        // 確認當前盤面表格資料是否存在
        var checkBingoData = LinkRewardData.Where(x => x.group == index+1).ToList();

        // Board index and table group differ by one: index 0 reads group 1, index 2 reads group 3.
        // With no rows for the group, every board is hidden and bingoIdNow and the cell bits keep
        // their old values.
        if (checkBingoData.Count <= 0)
        {                                                
            Debug.LogError("無法取得當前盤面表格資料!! 請檢察是否有填表格資料");
            for (int i = 0; i < BingoBoard.Length; i++)
                BingoBoard[i].gameObject.SetActive(false);
            return;                                                                                                                                            
        }
        // 顯示當前盤面
        for (int i = 0; i < BingoBoard.Length; i++)
            BingoBoard[i].gameObject.SetActive(i == index);

        // Passing true makes UpdateInfo open the link bonus list on every board switch, not only
        // after a new link.
        UpdateInfo(index, true);
        TeldatiaModuleManager.audioMoule.PlaySE("se_chest");
    }


    /// <summary>
    /// 當前盤面內容更新
    /// </summary>
    /// <param name="index"></param>
    /// <param name="newLink"></param>
    public void UpdateInfo(Int32 index, Boolean newLink)
    {
        // A null answer returns early, so bingoIdNow, the cell bits and the UI stay as they were.
        var data = infiniteService.GetBingoData(index);
        if (data == null)
            return;

        // BitArray takes the bits of each byte least significant first, so on a little-endian
        // machine cell i is bit i of detail: detail = 5 (binary 101) marks cells 0 and 2 as
        // cleared. The 25-cell loop in UpdateUIInfo needs the value to span at least 25 bits.
        bingoBytes = new System.Collections.BitArray(BitConverter.GetBytes(data.detail));
        // bingoIdNow is updated before UpdateUIInfo because that method draws
        // BingoBoard[bingoIdNow].
        bingoIdNow = index;

        UpdateUIInfo();

        // 如果有新的連線出現，顯示連線獎勵介面
        if (newLink)
            BingoLinkBonus.Show(this);

    }

    /// <summary>
    /// 更新UI資訊
    /// </summary>
    private void UpdateUIInfo()
    {
        //顯示淨化道具數量
        GUIModule.SetupText(PurifyItemAmount, dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.COIN_ID_PURIFY)).amount.ToString());

        //設定淨化按鈕
        SetPurifyButton();

        string defaultSpriteName = string.Empty;
        string activeSpriteName = string.Empty;
        // Each of boards 0 to 2 gets its own pair of normal and active cell sprites; any other
        // index leaves both names empty.
        switch (bingoIdNow)
        {
            case 0:
                defaultSpriteName = "ImgMonsterIcon_001";
                activeSpriteName = "ImgMonsterIcon_002";
                break;
            case 1:
                defaultSpriteName = "ImgMonsterIcon_003";
                activeSpriteName = "ImgMonsterIcon_004";
                break;
            case 2:
                defaultSpriteName = "ImgMonsterIcon_005";
                activeSpriteName = "ImgMonsterIcon_006";
                break;
        }

        if (bingoBytes != null)
        {
            // Highlights are cleared, then every cell gets its sprites, its cleared state from the
            // bits and its highlight turned off, so no animation highlight survives a redraw.
            BingoBoard[bingoIdNow].CleanAllActive();
            for (int i = 0; i < 25; i++)
            {
                BingoBoard[bingoIdNow].SetMonsterSprite(i, defaultSpriteName, activeSpriteName);
                BingoBoard[bingoIdNow].SetClearState(i, bingoBytes[i]);
                BingoBoard[bingoIdNow].ShowActive(i, false);
            }

        }
    }

    /// <summary>
    /// 顯示剩餘時間
    /// </summary>
    void Update()
    {
        // Until OnStart has set infiniteService, the countdown label is left untouched.
        if (infiniteService != null)
        {
            if (infiniteService.IsOpening())
            {
                var time = infiniteService.GetCloseSpanTime();
                // The largest nonzero unit picks the format: 2 days 5 hours shows days and hours;
                // 0 days 3 hours 20 minutes shows hours and minutes; under an hour with minutes
                // left shows minutes and seconds. Under one minute no branch writes, so the label
                // keeps its last text.
                if (time.Days > 0)
                    GUIModule.SetupText(CloseTime, String.Format(dataModule.GetGameText("INFINITE_RECIPROCAL_DAY_HOUR"), time.Days, time.Hours));
                else if (time.Days <= 0 && time.Hours > 0)
                    GUIModule.SetupText(CloseTime, String.Format(dataModule.GetGameText("INFINITE_RECIPROCAL_HOUR_MINUTE"), time.Hours, time.Minutes));
                else if (time.Days <= 0 && time.Hours <= 0 && time.Minutes > 0)
                    GUIModule.SetupText(CloseTime, String.Format(dataModule.GetGameText("INFINITE_RECIPROCAL_MINUTE_SECOND"), time.Minutes, time.Seconds));
            }
            else
                GUIModule.SetupText(CloseTime, dataModule.GetGameText("INFINITE_CLEARING"));
        }

        // slipAction keeps a held key from starting a second skip on every frame;
        // SkipBingoAnimation clears it when it finishes.
        if (Input.anyKey && Mask.activeSelf && !slipAction)
        {
            slipAction = true;
            StartCoroutine(SkipBingoAnimation());
        }
    }
    #endregion

    #region UI功能
    /// <summary>
    /// 設定所有按鈕事件
    /// </summary>
    [ContextMenu("自動設定按鈕事件")]
    public void SetupButton()
    {
        // Clearing onClick before adding means that running this again, from the context menu or
        // from UpdateButtonState, replaces the handlers instead of stacking them.
        Action<UIButton, EventDelegate.Callback> ekd = (button, action) =>
        {
            if (button != null)
            {
                button.onClick.Clear();
                EventDelegate.Add(button.onClick, action);
            }
        };

        ekd(ChangeButton, OnChangeClick);                       //切換當前類型面盤
        ekd(ChangeCloseButton, OnCloseChangeClick);             //關閉選盤介面
        ekd(PurifyOnceButton, OnPurifyOnce);                    //淨化一次
        ekd(PurifyTenButton, OnPurifyTen);                      //淨化十次
        ekd(TutorialCloseButton, OnCloseTutorialClick);         //關閉教學介面
        ekd(BingoButtons[0], OnBingoOneClick);                  //選擇賓果卡1
        ekd(BingoButtons[1], OnBingoTwoClick);                  //選擇賓果卡2
        ekd(BingoButtons[2], OnBingoThreeClick);                //選擇賓果卡3

        // The purify labels are refreshed here as well, and that reads infiniteService, which
        // OnStart sets before it calls UpdateButtonState.
        SetPurifyButton();
    }

    /// <summary>
    /// 淨化按鈕數值呈現
    /// </summary>
    private void SetPurifyButton()
    {
        // The single button always shows the cost of one purify; its cost text turns red when the
        // service reports that one purify cannot be afforded.
        var requireCount = (Int32)ParameterData.Find(ParameterEnum.INFINITE_PURIFY_REQUIRE_COUNT);
        PurifyOnceButtonText.text = String.Format(dataModule.GetGameText("INFINITE_BINGO_LINK_COUNT"), 1);
        PurifyOnceButtonUseCount.text = "x" + requireCount;
        PurifyOnceButtonUseCount.color = infiniteService.CanPurifyClick(1) ? Color.black : Color.red;

        // The multi button shows the affordable count: at a cost of 3 with 20 items,
        // MaxPurifyCount is 6, giving a label count of 6 and cost x18. With fewer items than one
        // purify costs, it shows count 10 at cost x30 in red. With exactly one, neither branch
        // runs and the button keeps its previous text.
        if (MaxPurifyCount() > 1)
        {
            PurifyTenButtonText.text = String.Format(dataModule.GetGameText("INFINITE_BINGO_LINK_COUNT"), MaxPurifyCount());
            PurifyTenButtonUseCount.text = "x" + requireCount * MaxPurifyCount();
        }
        else if (MaxPurifyCount() < 1)
        {
            PurifyTenButtonText.text = String.Format(dataModule.GetGameText("INFINITE_BINGO_LINK_COUNT"), 10);
            PurifyTenButtonUseCount.text = "x" + requireCount * 10;
            PurifyTenButtonUseCount.color = Color.red;
        }
    }

    /// <summary>
    /// 取得最大淨化次數
    /// </summary>
    /// <returns></returns>
    private Int32 MaxPurifyCount()
    {
        Pack pack = dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.COIN_ID_PURIFY));
        // Integer division rounds down and the result is capped at 10: 35 items at cost 3 gives
        // 11, capped to 10; 7 items gives 2.
        var maxCount = pack.amount / (Int32)ParameterData.Find(ParameterEnum.INFINITE_PURIFY_REQUIRE_COUNT);
        return maxCount > 10 ? 10 : maxCount;
    }

    /// <summary>
    /// 設定按鈕事件監聽
    /// </summary>
    private void UpdateButtonState()
    {
        // The tutorial button is wired here rather than in SetupButton; OnDisable clears it again.
        TutorialButton.onClick.Clear();
        TutorialButton.onClick.Add(new EventDelegate(OnTutorialClick));

        SetupButton();
    }

    /// <summary>
    /// 貞化一次
    /// </summary>
    private void OnPurifyOnce()
    {
        OnPurifyClick(1);
    }

    /// <summary>
    /// 淨化十次
    /// </summary>
    private void OnPurifyTen()
    {
        // Uses as many purifies as the bag allows, up to 10, so it can request fewer than ten, or
        // zero.
        OnPurifyClick(MaxPurifyCount());
    }

    /// <summary>
    /// 按下淨化開始事件
    /// </summary>
    private void OnPurifyClick(Int32 PurifyCount)
    {
        // This starts the 8-second lock, and the purify does not run when canClick was already
        // false.
        if (!CanClickCheck())
            return;
        // A count of 0, as from OnPurifyTen with too few items, fails this check and opens the
        // item guide instead.
        if (infiniteService.CanPurifyClick(PurifyCount) && PurifyCount > 0)
        {
            canClick = false;
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            // On success, the animation sets canClick back to true and stops DelayClick. On an
            // error code, or on the guide path, only DelayClick's 8 seconds bring canClick back.
            infiniteService.GetBingoReward(bingoIdNow, PurifyCount, (errorCode, index) =>
            {
                LoadingAnimation.Close();
                // Started by name because SkipBingoAnimation stops it with
                // StopCoroutine("StopBingoAnimation"), which only reaches coroutines started by
                // their string name.
                if (errorCode == 0)
                    StartCoroutine("StopBingoAnimation");
                else
                    NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode);
            });
        }
        else
            GuideWindow.OpenByResources(dataModule.GetGameText("INFINITE_BINGO_TIPS"), dataModule.GetGameText("INFINITE_BINGO_TIPS_CONTENT"), Constants.ItemId.PURIFY);
    }

    /// <summary>
    /// 播放跑格動畫
    /// </summary>
    /// <returns></returns>
    IEnumerator StopBingoAnimation()
    {
        // The result cells are read from the service before any waiting; the same list drives the
        // one-by-one reveal and the final highlight.
        var BingoIndex = infiniteService.newPurifyIndex;
        Mask.SetActive(true);
        var intervalTime = 0.12f;
        var incrementTime = 0.1f;
        var beforeIndex = -1;
        //跑賓果格動畫
        BingoBoard[bingoIdNow].CleanAllActive();
        // First phase: 25 steps that move one highlight to a random cell every 0.12 s, about 3 s
        // in all.
        for (int i = 0; i < 25; i++)
        {
            if (beforeIndex != -1)
                BingoBoard[bingoIdNow].ShowActive(beforeIndex, false);

            beforeIndex = UnityEngine.Random.Range(0, 24);
            BingoBoard[bingoIdNow].ShowActive(beforeIndex, true);
            yield return new WaitForSeconds(intervalTime);
        }
        // The second phase slows down: six steps wait 0.12, 0.22, 0.32, 0.42, 0.52 and 0.62 s,
        // about 2.2 s, before the real cells appear.
        for (int i = 0; i < 6; i++)
        {
            if (beforeIndex != -1)
                BingoBoard[bingoIdNow].ShowActive(beforeIndex, false);

            beforeIndex = UnityEngine.Random.Range(0, 24);
            BingoBoard[bingoIdNow].ShowActive(beforeIndex, true);
            yield return new WaitForSeconds(intervalTime);
            intervalTime += incrementTime;
        }
        BingoBoard[bingoIdNow].ShowActive(beforeIndex, false);

        // Result cells light one by one 0.2 s apart, then all clear and relight together as a
        // final flash.
        foreach (var index in BingoIndex)
        {
            BingoBoard[bingoIdNow].ShowActive(index, true);
            yield return new WaitForSeconds(0.2f);
        }
        BingoBoard[bingoIdNow].CleanAllActive();
        yield return new WaitForSeconds(0.1f);
        foreach (var index in BingoIndex)
        {
            BingoBoard[bingoIdNow].ShowActive(index, true);
        }
        yield return new WaitForSeconds(0.5f);

        StopCoroutine("DelayClick");
        canClick = true;
        // Turning Mask off also stops Update from starting a skip.
        Mask.SetActive(false);
        // With a new link, the link popup and its count are shown from the callback handed to
        // RewardWindow; otherwise only the reward window opens.
        if (infiniteService.newLink)
        {
            RewardWindow.OpenByResources(infiniteService.newPurifyReward, () =>
            {
                LinkWindow.SetActive(true);
                LinkCount.text = string.Format(dataModule.GetGameText("INFINITE_BINGO_CONNECTION"), infiniteService.newLinkCount.ToString());
            });
        }
        else
            RewardWindow.OpenByResources(infiniteService.newPurifyReward);

        // The board is redrawn from the service's data, which clears the animation highlights, and
        // the bonus list opens only when a new link formed.
        UpdateInfo(bingoIdNow, infiniteService.newLink);
    }

    /// <summary>
    /// 跳過跑格動畫
    /// </summary>
    /// <returns></returns>
    private IEnumerator SkipBingoAnimation()
    {
        var BingoIndex = infiniteService.newPurifyIndex;
        // Stopping by name works because OnPurifyClick started the animation by name; its
        // highlights are wiped and the result is shown after a 0.5 s pause.
        StopCoroutine("StopBingoAnimation");
        BingoBoard[bingoIdNow].CleanAllActive();
        yield return new WaitForSeconds(0.5f);
        foreach (var index in BingoIndex)
        {
            BingoBoard[bingoIdNow].ShowActive(index, true);
        }
        yield return new WaitForSeconds(0.7f);
        // The draw played, the 8-second lock ends here.
        StopCoroutine("DelayClick");
        canClick = true;
        Mask.SetActive(false);
        if (infiniteService.newLink)
        {
            RewardWindow.OpenByResources(infiniteService.newPurifyReward, () =>
            {
                LinkWindow.SetActive(true);
                LinkCount.text = string.Format(dataModule.GetGameText("INFINITE_BINGO_CONNECTION"), infiniteService.newLinkCount.ToString());
            });
        }
        else
            RewardWindow.OpenByResources(infiniteService.newPurifyReward);

        UpdateInfo(bingoIdNow, infiniteService.newLink);
        // Cleared last, so Update cannot start another skip while this one is still running.
        slipAction = false;
    }
    /// <summary>
    /// 開啟選盤視窗
    /// </summary>
    public void OnChangeClick()
    {
        if (ChangeWindow != null)
            ChangeWindow.SetActive(true);
    }

    /// <summary>
    /// 關閉選盤視窗
    /// </summary>
    public void OnCloseChangeClick()
    {
        if (ChangeWindow != null)
            ChangeWindow.SetActive(false);
    }


    /// <summary>
    /// 開啟線上教學視窗
    /// </summary>
    public void OnTutorialClick()
    {
        if (TutorialWindow != null)
            TutorialWindow.SetActive(true);
    }
    
    /// <summary>
    /// 關閉線上教學視窗
    /// </summary>
    public void OnCloseTutorialClick()
    {
        if (TutorialWindow != null)
            TutorialWindow.SetActive(false);
    }
    
    /// <summary>
    /// 釋放監聽內容
    /// </summary>
    public void OnDisable()
    {
        if (TutorialButton != null)
            TutorialButton.onClick.Clear();
    }
    #endregion

    #region 3種賓果卡選擇
    /// <summary>
    /// 賓果盤1A按鈕
    /// </summary>
    public void OnBingoOneClick()
    {
        // Choosing the board already shown just closes the picker.
        if (bingoIdNow == 0)
            OnCloseChangeClick();
        else
        {
            // The service is asked first, so a board without data logs an error instead of
            // switching.
            if (infiniteService.GetBingoData(0) == null)
            {
                Debug.LogError("無法取得當前盤面資料!!");
                OnCloseChangeClick();
            }
            else
            {
                OnBingoChangeClick(0);
                OnCloseChangeClick();
            }
        }
    }

    /// <summary>
    /// 賓果盤1B按鈕
    /// </summary>
    public void OnBingoTwoClick()
    {
        if (bingoIdNow == 1)
            OnCloseChangeClick();
        else if (infiniteService.GetBingoData(1) == null)
        {
            // "21" here, and "41" for the third board, are passed as the argument of the
            // SYSTEM_LIMIT_TOOLTIP text.
            FloatingMessage.OpenByResources(String.Format(dataModule.GetGameText("SYSTEM_LIMIT_TOOLTIP"), "21"));
            OnCloseChangeClick();
        }
        else
        {
            OnBingoChangeClick(1);
            OnCloseChangeClick();
        }
    }

    /// <summary>
    /// 賓果盤2類型按鈕
    /// </summary>   
    public void OnBingoThreeClick()    {
        if (bingoIdNow == 2) {                
            OnCloseChangeClick(); 
        } else if (infiniteService.GetBingoData(2) == null)
        {
            FloatingMessage.OpenByResources(String.Format(dataModule.GetGameText("SYSTEM_LIMIT_TOOLTIP"), "41"));
            OnCloseChangeClick();
        }
        else
        {
            OnBingoChangeClick(2);
            OnCloseChangeClick();
        }
    }
    #endregion            

    #region 點擊驗證
    /// <summary>
    /// 驗證是否可以點擊
    /// </summary>
    /// <returns></returns>
    public Boolean CanClickCheck()
    {
        // Each successful check spends the lock: canClick goes false and the 8-second DelayClick
        // is started by name so that the animations can stop it.
        if (canClick)
        {
            canClick = false;
            StartCoroutine("DelayClick");      
            return true;
        }
        else
            return false;
    }
    #endregion

    #region 點擊防洪
    /// <summary>
    /// Clicks are re-enabled after 8 seconds, or once the draw has played.
    /// </summary>
    IEnumerator DelayClick()
    {
        yield return new WaitForSeconds(8);
        canClick = true;
    }
    #endregion

    /// <summary>
    /// 設定UITexture的圖片
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="textureName"></param>
    private void SetUITexture(UITexture texture, string textureName)
    {
        // "-1" is replaced by ImgIcon_000, the same icon used as the fallback in SetRewardIcon.
        if (textureName == "-1")
        {
            textureName = "ImgIcon_000";
        }

        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(textureName, (tex) =>
        {
            // A failed load logs a warning and leaves the UITexture's current image; on success
            // the whole texture is shown through a unit uvRect.
            if (tex == null) {
                Debug.LogWarning("無法建立圖檔" + textureName + "請檢查圖檔擋明是否正確");
                return;
            }
            texture.mainTexture = tex;
            texture.uvRect = new Rect(Vector2.zero, Vector2.one);
        }));
    }


    #region 獎勵圖集
    /// <summary>
    /// 建立圖片集
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    IEnumerator CreateAtlas(List<InfiniteBigonLinkRewardData> data)
    {
        List<string> rewardItemNames = new List<string>();

        // A fresh empty atlas is assigned right away, so the null check in OnStart does not
        // rebuild it; the callback later replaces it with the built one.
        RewardDynamicTexture = new DynamicBatchingTexture();

        foreach (var _i in data)
        {
            // Names are collected from every reward of every group, so all boards share one atlas.
            foreach (var _r in _i.rewardGroup)
            {
                rewardItemNames.Add(_r.item.spriteName);
            }
        }

        // 顯示unknown icon
        rewardItemNames.Add("ImgIcon_000");

        yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(rewardItemNames.ToArray(), (tex) =>
        {
            RewardDynamicTexture = tex;
        }));
    }

    /// <summary>
    /// 替換獎勵圖檔
    /// </summary>
    /// <param name="textureName"></param>
    public void SetRewardIcon(string textureName, UITexture textueObj)
    {
        // Names missing from the atlas fall back to ImgIcon_000, which CreateAtlas always adds;
        // this needs CreateAtlas to have finished.
        if (RewardDynamicTexture.spriteTextureDictionary.ContainsKey(textureName)) {
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(RewardDynamicTexture, textureName, textueObj);
        }
        else {
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(RewardDynamicTexture, "ImgIcon_000", textueObj);
        }
    }
    #endregion

    /// <summary>
    /// 關閉連線成功獎勵
    /// </summary>
    public void CloseLinkWindow()
    {
        // Hides the popup that opens after a new link's reward window.
        LinkWindow.SetActive(false);
    }
}
