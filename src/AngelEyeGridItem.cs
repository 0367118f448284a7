/*
 * Drives one cell of the angel eye map. It reads the cell's record from the angel eye service by
 * Index, picks the Animator state, shows either a cleansing countdown or a result icon, and sends
 * taps to the matching action. A cell with no record is still covered and can start a cleansing; a
 * Cleansing record counts down to a finish button; finished cells hold a gift, chest, monster or
 * mine. Update checks the finish time every frame, and RefreshGrid re-reads the whole record after
 * each server call instead of patching it. Server work runs as service coroutines whose callbacks
 * refresh this cell, update the map's one-touch button and show rewards.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Packet;

/// <summary>
/// 天使的眼睛 Grid
/// </summary>
public class AngelEyeGridItem : MissionGridObjectAbstract
{
	/// <summary>
	/// Seconds the result effect stays visible before CloseResultEffectUI hides it.
	/// </summary>
	const float CLEANSING_RESULT_ANIM_LEN = 1.5f;           // 淨化結果UI停留秒數
	const string GRID_ANIM_BLACK = "Black";                 // Grid 動畫，黑色的未淨化
	const string GRID_ANIM_CLEANSING = "Black";             // Grid 動畫，正在淨化
	const string GRID_ANIM_CLEAR = "Clean";                 // Grid 動畫，已淨化
	/// <summary>
	/// The grid type number is padded to three digits, so type 7 would give ImgCleansingResult_007.
	/// </summary>
	const string IMG_CLEANSING_RESULT_PREFIX = "ImgCleansingResult_{0}";    // 淨化結果的圖片名稱前輟
	const string IMG_MONSTER_PREFIX			 = "ImgMonster_{0}";            // 怪物的圖片名稱前輟

	/// <summary>
	/// Cached record for this cell; null means the cell is still covered. RefreshGrid and
	/// OnGetCleansingResult replace it, and most methods read its type and time.
	/// </summary>
	AngelEyeGrid angelEyeGrid;              // 這個 Grid 的資料
	/// <summary>
	/// Bag entries looked up once in Init and read when the speed-up window opens; OnClick_SpeedUp
	/// does its own lookups instead.
	/// </summary>
	Pack cdClearPack;                       // 清除淨化CD包包
	Pack shopCoinPack;                      // 商城幣包包
	
	[SerializeField] GameObject cleansingUI;            // 淨化中 UI
	[SerializeField] UILabel cleansingTimeText;         // 淨化時間
	[SerializeField] GameObject resultUI;               // 淨化結果 UI
	[SerializeField] GameObject resultEffectUI;         // 淨化結果特效
	[SerializeField] UISprite resultIcon;               // 淨化結果 Icon
	[SerializeField] GameObject excavateTimeUI;         // 挖掘時間
    [SerializeField] UILabel excavateTimeText;          // 挖掘時間
    [SerializeField] UILabel floatingText;              // 結果飄浮文字
    [SerializeField] UIToggle startCleansingToggle;     // 執行淨化按鈕
	[SerializeField] UILabel startCleansingCostAmountText;  // 執行淨化成本
    [SerializeField] GameObject cleansingFinishButton;  // 淨化結束按鈕
    [SerializeField] UIButton gridButton;               // 按 Grid 執行
    /// <summary>
    /// Taken from gridButton in Init and enabled or disabled together with it in RefreshGrid.
    /// </summary>
    BoxCollider gridCollider;

    [SerializeField] Animator gridAnim; //  Grid 的 FBX

    /// <summary>
    /// Override void Initialize(), In panel script call.
    /// </summary>
    /// <param name="index">Index.</param>
    public override void Initialize( int index )
    {
        // Index is the key for every service call and record lookup about this cell.
        Index = index;
    }

    /// <summary>
    /// 每幀更新計時狀態
    /// </summary>
    void Update()
    {
        // A covered cell has nothing to count down, and IsTimeUp needs the record.
        if( angelEyeGrid == null ) return;
        switch( angelEyeGrid.type )
        {
            case (int)AngelEyeService.AngelEyeGridType.Cleansing:
                if( IsTimeUp() )
                {
                    // The finish button works as a done flag, so the sound and the one-touch
                    // button update run once per finish instead of every frame.
                    if( !cleansingFinishButton.activeSelf )
                    {
                        SetCleansingUI();
                        TeldatiaModuleManager.audioMoule.PlaySE( "se_age_finish" );
                        MissionCountryView.Inst.AngelEyeMap.SetOneTouchReceiveButton(true);
                    }
                }else
                {
                    SetCleansingTimeText();
                }
                break;
            case (int)AngelEyeService.AngelEyeGridType.Mine_Money:
            case (int)AngelEyeService.AngelEyeGridType.Mine_ShopCoin:
                if( IsTimeUp() )
                {
                    // The label text is the done flag here: once SetResultUI writes the finish
                    // text, later frames skip this branch.
                    if( !excavateTimeText.text.Equals( TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_EXCAVATE_FINISH" ) ) )
                    {
                        SetResultUI();
                    }
                }else
                {
                    SetExcavateTimeText();
                }
                break;
        }
    }
    
    /// <summary>
    /// 當 Grid 訊息更新時呼叫
    /// </summary>
    public void SetGridItem( long nodeId )
    {
        NodeID = nodeId;
        // With a node id, index 5 becomes Node_5; without one it is just 5.
        this.name = ( NodeID > 0 ? "Node_" : string.Empty ) + Index;
        // Init must run first, since it caches gridCollider, which RefreshGrid writes to.
        Init();
        RefreshGrid();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        // Both packs are looked up only on the first call; later calls keep the cached entries.
        if( cdClearPack == null )
        {
            cdClearPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId( Constants.ItemId.CD_CLEAR_TICKET );
        }

        if( shopCoinPack == null )
        {
            shopCoinPack = shopCoinPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId( Constants.ItemId.SHOP_COIN );
        }

        startCleansingToggle.gameObject.SetActive( true );
        gridButton.gameObject.SetActive( true );

        if( gridCollider == null )
        {
            gridCollider = gridButton.GetComponent<BoxCollider>();
        }

        // All overlays are reset here and RefreshGrid turns back on what the record needs; for
        // Gift and None_Event the result UI stays hidden because SetResultUI leaves it alone.
        cleansingUI.SetActive( false );
        resultUI.SetActive( false );
        resultEffectUI.SetActive( false );
        CloseButtons();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void RefreshGrid()
    {
        // Null for a covered cell, which every display method handles first.
        angelEyeGrid = TeldatiaModuleManager.dataModule.angelEyeService.GetAngelEyeGrid( Index );
        // Taps are blocked only while cleansing runs; covered and finished cells stay clickable.
        gridButton.enabled = gridCollider.enabled = ( angelEyeGrid == null || angelEyeGrid.type != (int)AngelEyeService.AngelEyeGridType.Cleansing ); // 淨化中封鎖點擊
        SetGridFBX();
        SetCleansingUI();
        SetResultUI();
    }

    /// <summary>
    /// Reapplies the state chosen from the cached record each time the object becomes active.
    /// </summary>
    void OnEnable()
    {
        SetGridFBX();
    }

    /// <summary>
    /// 設定 Grid 的 FBX
    /// </summary>
    void SetGridFBX()
    {
        // Covered cells use the black state, cleansing cells the cleansing state, and every other
        // type the clean state.
        if( angelEyeGrid == null )
        {
            gridAnim.Play( GRID_ANIM_BLACK );
        }else
        {
            switch( angelEyeGrid.type )
            {
                case (int)AngelEyeService.AngelEyeGridType.Cleansing:
                    gridAnim.Play( GRID_ANIM_CLEANSING );
                    break;
                default:
                    gridAnim.Play( GRID_ANIM_CLEAR );
                    break;
            }
        }
    }

    /// <summary>
    /// 設定淨化UI
    /// </summary>
    void SetCleansingUI()
    {
        if( angelEyeGrid == null )
        {
            cleansingUI.SetActive( false );
            cleansingFinishButton.SetActive( false );
            return;
        }

        PartnerData partnerData;
        switch( angelEyeGrid.type )
        {
            case (int)AngelEyeService.AngelEyeGridType.Cleansing:
                // Finished but not yet collected: the countdown gives way to the finish button and
                // the old time text is cleared.
                if( IsTimeUp() )
                {
                    cleansingFinishButton.SetActive( true );
                    cleansingUI.SetActive( false );
                    cleansingTimeText.text = string.Empty;
                }else
                {
                    cleansingUI.SetActive( true );
                    cleansingFinishButton.SetActive( false );
                    partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID( angelEyeGrid.id );
                    SetCleansingTimeText();
                }
                break;
            default:
                cleansingUI.SetActive( false );
                cleansingFinishButton.SetActive( false );
                break;
        }
    }

    /// <summary>
    /// 設定結果畫面
    /// </summary>
    void SetResultUI()
    {
        if( angelEyeGrid == null )
        {
            resultUI.SetActive( false );
            return;
        }

        switch( angelEyeGrid.type )
        {
            // These types leave resultUI as Init or an earlier call left it.
            case (int)AngelEyeService.AngelEyeGridType.Gift:                // 禮物
            case (int)AngelEyeService.AngelEyeGridType.None_Event:
                break;
            case (int)AngelEyeService.AngelEyeGridType.GoldChest:           // 金寶箱
                resultIcon.enabled = true;
                resultIcon.spriteName = string.Format( IMG_CLEANSING_RESULT_PREFIX, angelEyeGrid.type.ToString().PadLeft( 3, '0' ) );
                excavateTimeUI.SetActive( false );
                resultUI.SetActive( true );
                break;
            case (int)AngelEyeService.AngelEyeGridType.Monster:             // 陷阱
                MissionData missionData = TeldatiaModuleManager.dataModule.missionService.GetMissionData( angelEyeGrid.id );
                // The icon is shown only when the mission and its battle are known; otherwise the
                // previous sprite name is kept but hidden.
                resultIcon.enabled = ( missionData != null && missionData.battle != null );
                if( missionData != null && missionData.battle != null )
                {
                    // The monster sprite key is the boss element type id, padded to three digits
                    // like the result sprites.
                    resultIcon.spriteName = string.Format( IMG_MONSTER_PREFIX, missionData.battle.bossInfo.elementType.id.ToString().PadLeft( 3, '0' ) );
                }
                excavateTimeUI.SetActive( false );
                resultUI.SetActive( true );
                break;
            case (int)AngelEyeService.AngelEyeGridType.Mine_Money:          // 金幣礦脈
            case (int)AngelEyeService.AngelEyeGridType.Mine_ShopCoin:       // 商城幣礦脈
                resultIcon.enabled = true;
                resultIcon.spriteName = string.Format( IMG_CLEANSING_RESULT_PREFIX, angelEyeGrid.type.ToString().PadLeft( 3, '0' ) );
                // Mines show a countdown until digging ends, then the finish text that Update
                // checks for.
                if( IsTimeUp() )
                {
                    excavateTimeText.text = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_EXCAVATE_FINISH" );
                }else
                {
                    SetExcavateTimeText();
                }
                resultUI.SetActive( true );
                break;
            // Any other type, including None and Cleansing, hides the result UI.
            default:
                resultUI.SetActive( false );
                break;
        }
    }

    /// <summary>
    /// 關閉所有按鈕
    /// </summary>
    void CloseButtons()
    {
        CloseStartCleansingButton();
        CloseSpeedUpButton();
        cleansingFinishButton.SetActive( false );
    }

    /// <summary>
    /// 關閉開始淨化按鈕
    /// </summary>
    void CloseStartCleansingButton()
    {
        startCleansingToggle.value = false;
        // The active sprite is hidden directly so the toggle looks off at once.
        startCleansingToggle.activeSprite.alpha = 0f;
    }

    /// <summary>
    /// 開啟加速淨化按鈕
    /// </summary>
    void OpenSpeedUpButton()
    {
        DataModule dataModule               = TeldatiaModuleManager.dataModule;
        PartnerData partnerData             = dataModule.partnerService.GetPartnerDataByID( angelEyeGrid.id );
        string gameTextTitle                = dataModule.GetGameText( "ANGEL_EYE_SPEEDUP_WINDOW_TITLE" );
        string gameTextMessage1             = dataModule.GetGameText( "ANGEL_EYE_SPEEDUP_WINDOW_MESSAGE_1" );
        string gameTextMessage2             = dataModule.GetGameText( "ANGEL_EYE_SPEEDUP_WINDOW_MESSAGE_2" );

        // With tickets, the cost is the tickets needed for the remaining time, capped at the
        // tickets owned: needing 3 and owning 5 gives 3, owning 2 gives 2. The message shows that
        // count and SPEED_UP_TIME_UNIT times it. With no tickets, the window prices the speed-up
        // in shop coins.
        if( cdClearPack.amount > 0 )
        {
            bool haveEnough                 = ( cdClearPack.amount > CalculateSpeedUpCostCDClearTicket() );
            int cdClearAmount               = ( haveEnough ? CalculateSpeedUpCostCDClearTicket() : cdClearPack.amount );
            string message                  = string.Format( gameTextMessage1, cdClearAmount, (Constants.AngelEyeConst.SPEED_UP_TIME_UNIT * cdClearAmount).ToString() );
            // OnClick_SpeedUp is the confirm callback and recomputes the cost itself.
            AngelEyeTreasureUnlockWindow.OpenByResources( gameTextTitle, partnerData.icon, message, cdClearPack.detail.spriteName, cdClearAmount, OnClick_SpeedUp );
        }else
        {
            AngelEyeTreasureUnlockWindow.OpenByResources( gameTextTitle, partnerData.icon, gameTextMessage2, shopCoinPack.detail.spriteName, CalculateSpeedUpCostShopCoin(), OnClick_SpeedUp );
        }
    }

    /// <summary>
    /// 關閉加速淨化按鈕
    /// </summary>
    void CloseSpeedUpButton()
    {
        // Closes the shared window only when one is open.
        if( AngelEyeTreasureUnlockWindow.Inst )
        {
            AngelEyeTreasureUnlockWindow.Inst.OnClose();
        }
    }

    /// <summary>
    /// Set the speed up cost amount.
    /// </summary>
    void SetSpeedUpCostAmount()
    {
        // Puts the per-ticket unit in an open window when tickets are owned, else the full shop
        // coin price.
        if( AngelEyeTreasureUnlockWindow.Inst )
        {
            if( cdClearPack.amount > 0 )
            {
                AngelEyeTreasureUnlockWindow.Inst.SetAmount( Constants.AngelEyeConst.SPEED_UP_TICKET_COST_UNIT );
            }else
            {
                AngelEyeTreasureUnlockWindow.Inst.SetAmount( CalculateSpeedUpCostShopCoin() );
            }
        }
    }

    /// <summary>
    /// 按 Grid 執行
    /// </summary>
    public void OnClick_Grid()
    {
        // Large nodes ignore taps.
        if( NodeID > 0 )
        {
            NodeData nodeData = TeldatiaModuleManager.dataModule.missionService.GetNodeData( NodeID );
            if( nodeData.IsNodeType_Large() ) return;
        }

        // A covered cell starts partner selection. The cost label is filled before
        // OnClick_StartCleansing runs, and the early return skips the second click sound, since
        // that method plays its own.
        if( angelEyeGrid == null )
        {
            MissionCountryView.Inst.AngelEyeMap.AngelEyeWord.SetActive(false);
            startCleansingToggle.value  = true;
            startCleansingCostAmountText.text = Constants.AngelEyeConst.START_CLEANSING_COST_AMOUNT.ToString();
            OnClick_StartCleansing();   // 準備開始。請使用者選擇淨化夥伴
            return;
        }else
        {
            switch( angelEyeGrid.type )
            {
                case (int)AngelEyeService.AngelEyeGridType.Cleansing:          // 淨化中
                // Cleansing, None and unknown types return with no sound; the other cases fall
                // through to the click sound below.
                case (int)AngelEyeService.AngelEyeGridType.None:               // FOW 尚未開啟可用
                    return;
                case (int)AngelEyeService.AngelEyeGridType.GoldChest:          // 金寶箱
                    OpenTreasureBox();  // 開啟
                    break;
                case (int)AngelEyeService.AngelEyeGridType.Gift:               // 禮物
                case (int)AngelEyeService.AngelEyeGridType.None_Event:
                    StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.GetCleansingReward( Index, OnGetPackage ) );   // 取得獎勵
                    break;
                case (int)AngelEyeService.AngelEyeGridType.Monster:            // 陷阱
                    OnClick_Boss();
                    break;
                case (int)AngelEyeService.AngelEyeGridType.Mine_Money:         // 金幣礦脈
                case (int)AngelEyeService.AngelEyeGridType.Mine_ShopCoin:      // 商城幣礦脈
                    OnClick_Treasure();
                    break;
                default:
                    return;
            }
        }
        TeldatiaModuleManager.audioMoule.PlaySE( "se_ui_01" );
    }

    /// <summary>
    /// 按執行淨化
    /// </summary>
    public void OnClick_StartCleansing()
    {
        // Only covered cells can start cleansing.
        if( angelEyeGrid != null ) return;
        TeldatiaModuleManager.audioMoule.PlaySE( "se_ui_01" );

        List<long> cleansingPartnerList         = TeldatiaModuleManager.dataModule.angelEyeService.GetCleansingPartnerList();
        int cleansingPartnerAmountLimit         = TeldatiaModuleManager.dataModule.playerService.vipData.angelEyePurifyPartnerAmount;
        // A null list counts as no partners in use. Once the count reaches the VIP limit, a
        // message with the limit replaces the picker.
        if( cleansingPartnerList == null || cleansingPartnerList.Count < cleansingPartnerAmountLimit )
        {
            AngelEyeSelectCleansingPartnerWindow.OpenByResources( OnStartCleansing, Index );
        }else
        {
            string tile                         = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_CLEANSING_PARTNER_LIMIT_TITLE" );
            string message                      = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_CLEANSING_PARTNER_LIMIT_TEXT", cleansingPartnerAmountLimit );
            NewMessageWindow.Basic( tile, message, true, null, string.Empty, false );
        }
    }

    /// <summary>
    /// 按淨化中的夥伴
    /// </summary>
    public void OnClick_CleansingPartner()
    {
        if( IsTimeUp() ) return;
        OpenSpeedUpButton();
    }

    /// <summary>
    /// 按加速淨化確認開啟
    /// </summary>
    public void OnClick_SpeedUp()
    {
        // Runs after the server applies the speed-up. If the new finish time has passed, it closes
        // the window and spinner at once; otherwise TimeToWait closes them when the time passes.
        System.Action callback              = delegate()
        {
            RefreshGrid();
            if( IsTimeUp() )
            {
                CloseSpeedUpButton();
                TeldatiaModuleManager.audioMoule.PlaySE( "se_age_finish" );
                MissionCountryView.Inst.AngelEyeMap.UpdateOneTouchReceiveButton();
                LoadingAnimation.Close();
            }else
            {
                StartCoroutine( TimeToWait() );
            }
        };

        // These locals shadow the cached fields of the same name.
        Pack cdClearPack                    = TeldatiaModuleManager.dataModule.bagService.FindByItemId( Constants.ItemId.CD_CLEAR_TICKET );
        // Tickets are used whenever any are owned, in the same amount OpenSpeedUpButton shows. The
        // second argument to CleansingSpeedUp is 0 for tickets and 1 for shop coins.
        if( cdClearPack.amount > 0 )
        {
            bool haveEnough                 = ( cdClearPack.amount > CalculateSpeedUpCostCDClearTicket() );
            int cdClearAmount               = ( haveEnough ? CalculateSpeedUpCostCDClearTicket() : cdClearPack.amount );
            LoadingAnimation.Open( LoadingAnimationType.NoMask );                       // 開啟轉圈圈
            StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.CleansingSpeedUp( Index, 0, cdClearAmount, callback ) );
        }else
        {
            Pack shopCoinPack               = TeldatiaModuleManager.dataModule.bagService.FindByItemId( Constants.ItemId.SHOP_COIN );
            int costShopCoin                = CalculateSpeedUpCostShopCoin();
            // Shop coins are spent only if the full price is owned; otherwise the buy window opens
            // with that price and no request is sent.
            if( shopCoinPack.amount >= costShopCoin )
            {
                LoadingAnimation.Open( LoadingAnimationType.NoMask );                       // 開啟轉圈圈
                StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.CleansingSpeedUp( Index, 1, costShopCoin, callback ) );
            }else
            {
                BuyDiamondWindow.OpenByResources( costShopCoin );
            }
        }
    }

    /// <summary>
    /// Checks once per frame, so the spinner stays up until the local clock reaches the finish
    /// time.
    /// </summary>
    IEnumerator TimeToWait()
    {
        while( !IsTimeUp() ) // 等待時間到
        {
            yield return null;
        }
        CloseSpeedUpButton();
        TeldatiaModuleManager.audioMoule.PlaySE( "se_age_finish" );
        LoadingAnimation.Close();
    }

    /// <summary>
    /// 按淨化結束
    /// </summary>
    public void OnClick_CleansingFinish()
    {
        System.Action callBack              = delegate()
        {
            // ViewManager hosts both coroutines, so their lifetime is tied to it and not to this
            // grid object.
            ViewManager.Inst.StartCoroutine( OnGetCleansingResult() );
        };
        ViewManager.Inst.StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.CleansingFinish( Index, callBack ) );
    }

    /// <summary>
    /// 按 Boss
    /// </summary>
    void OnClick_Boss()
    {
        // The service returns the boss HP. The battle type is set before the stage opens with a
        // list holding the mission data and that HP.
        System.Action< long > callBack      = delegate( long hp )
        {
            TeldatiaModuleManager.dataModule.missionService.BattleMissionType = MissionType.AngelEyeBossBattle;
            MissionData missionData         = TeldatiaModuleManager.dataModule.missionService.GetMissionData( angelEyeGrid.id );
            List< object > missionList      = new List< object >()
            {
                missionData,
                hp,
            };
            View.OpenChild( "Stage", missionList );
        };

        StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.GetBossHP( Index, callBack ) );
    }

    /// <summary>
    /// 按寶藏
    /// </summary>
    void OnClick_Treasure()
    {
        // Mines pay out only after digging ends.
        if( !IsTimeUp() ) return;
        StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.GetCleansingReward( Index, OnGetPackage ) );
        TeldatiaDebug.LogWarning( "AngelEyeGridItem.OnClick_Treasure()：CCB 結束後需變更為正式版流程！！" );
    }

    /// <summary>
    /// 開始淨化
    /// </summary>
    /// <param name="partnerId">Partner identifier.</param>
    void OnStartCleansing( long partnerId )
    {
        // The start toggle is reset before the request is sent.
        CloseStartCleansingButton();
        StartCoroutine( StartCleansing( partnerId ) );
    }

    /// <summary>
    /// 開始淨化 Socket
    /// </summary>    
    IEnumerator StartCleansing( long partnerId )
    {
        // Waits for the server's start reply so that RefreshGrid reads the new Cleansing record.
        yield return StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.StartCleansing( Index, partnerId ) );
        TeldatiaModuleManager.audioMoule.PlaySE( "se_age_start" );
        RefreshGrid();
    }

    /// <summary>
    /// 使用商城幣開啟寶箱
    /// </summary>
    void OnUseECoinGetTreasureReward()
    {
        int eCoinAmount                         = Constants.AngelEyeConst.GOLD_CHEST_OPEN_NEED_SHOP_COIN_AMOUNT;
        // Compares the player's ECoin with the fixed chest price; if it is short, the buy window
        // opens with that price.
        if( eCoinAmount <= TeldatiaModuleManager.dataModule.playerService.ECoin )
        {
            StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.GetCleansingReward( Index, OnGetPackage ) );
        }else
        {
            BuyDiamondWindow.OpenByResources( eCoinAmount );
        }
    }

    /// <summary>
    /// 使用鑰匙開啟寶箱
    /// </summary>
    void OnStartGetTreasureReward()
    {
        StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.GetCleansingReward( Index, OnGetPackage ) );
    }

    /// <summary>
    /// 取得淨化結果動畫
    /// </summary>
    IEnumerator OnGetCleansingResult()
    {
        // Reloads the record, which CleansingFinish has just updated with what the cell holds.
        angelEyeGrid = TeldatiaModuleManager.dataModule.angelEyeService.GetAngelEyeGrid( Index );
        AngelEyeHurrah.Say( (AngelEyeService.AngelEyeGridType)angelEyeGrid.type );
        switch( angelEyeGrid.type )
        {
            case (int)AngelEyeService.AngelEyeGridType.GoldChest:
                floatingText.text = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_RESULT_MESSAGE_GOLD_CHEST" );
                TeldatiaModuleManager.audioMoule.PlaySE( "se_age_event2" );
                break;
            case (int)AngelEyeService.AngelEyeGridType.Gift:
                floatingText.text = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_RESULT_MESSAGE_GIFT" );
                TeldatiaModuleManager.audioMoule.PlaySE( "se_age_event1" );
                // Gifts and empty events are claimed here at once; chests, monsters and mines wait
                // for a later tap on the grid.
                StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.GetCleansingReward( Index, OnGetPackage ) );   // 取得獎勵
                break;
            case (int)AngelEyeService.AngelEyeGridType.Monster:
                floatingText.text = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_RESULT_MESSAGE_MONSTER" );
                TeldatiaModuleManager.audioMoule.PlaySE( "se_age_event3" );
                break;
            case (int)AngelEyeService.AngelEyeGridType.Mine_Money:
                floatingText.text = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_RESULT_MESSAGE_MINE_MONEY" );
                TeldatiaModuleManager.audioMoule.PlaySE( "se_age_event2" );
                break;
            case (int)AngelEyeService.AngelEyeGridType.Mine_ShopCoin:
                floatingText.text = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_RESULT_MESSAGE_MINE_SHOP_COIN" );
                TeldatiaModuleManager.audioMoule.PlaySE( "se_age_event2" );
                break;
            case (int)AngelEyeService.AngelEyeGridType.None_Event:
                floatingText.text = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_RESULT_MESSAGE_NONE_EVENT" );
                TeldatiaModuleManager.audioMoule.PlaySE( "se_age_event1" );
                StartCoroutine( TeldatiaModuleManager.dataModule.angelEyeService.GetCleansingReward( Index, OnGetPackage ) );// 取得獎勵
                break;
            default:
                floatingText.text = string.Empty;
                break;
        }
        // Shows the effect, refreshes the cell, and starts a timer on TeldatiaThread that hides
        // the effect after CLEANSING_RESULT_ANIM_LEN seconds. This coroutine finishes in its first
        // step.
        resultEffectUI.SetActive( true );
        RefreshGrid();
        TeldatiaThread.Start( CloseResultEffectUI() );
        yield break;
    }

    /// <summary>
    /// 關閉淨化結果 UI
    /// </summary>
    IEnumerator CloseResultEffectUI()
    {
        yield return new WaitForSeconds( CLEANSING_RESULT_ANIM_LEN );
        resultEffectUI.SetActive( false );
    }

    /// <summary>
    /// 取得獎勵的 Socket
    /// </summary>
    /// <param name="package">獲得的獎勵</param>
    void OnGetPackage( Package package )
    {
        // The cell is refreshed from the service's record before the reward is added to the bag
        // and shown.
        RefreshGrid();
        MissionCountryView.Inst.AngelEyeMap.UpdateOneTouchReceiveButton();
        TeldatiaModuleManager.dataModule.bagService.AddPackage( package );
        PackageWindow.OpenNoDoubleByResources( package, null );
    }

    /// <summary>
    /// 計算加速淨化所需的商城幣
    /// </summary>
    /// <returns>加速淨化所需的商城幣</returns>
    int CalculateSpeedUpCostShopCoin()
    {
        // Whole remaining seconds with milliseconds dropped; 1 h 2 min 5 s gives 3725.
        TimeSpan counterTime                = GetCounterTime();
        int seconds                         = counterTime.Days * 24 * 60 * 60 + counterTime.Hours * 60 * 60 + counterTime.Minutes * 60 + counterTime.Seconds;
        // Seconds are rounded up to minutes (3725 / 60 = 62.08, giving 63). That is divided by
        // SPEED_UP_TIME_UNIT, passed to CeilToInt, and multiplied by the shop coin cost unit.
        return Mathf.CeilToInt( ( Mathf.CeilToInt( seconds / 60f ) / Constants.AngelEyeConst.SPEED_UP_TIME_UNIT ) ) * Constants.AngelEyeConst.SPEED_UP_SHOP_COIN_COST_UNIT;
    }

    /// <summary>
    /// 計算加速淨化所需的刪除冷卻票
    /// </summary>
    /// <returns>加速淨化所需的刪除冷卻票</returns>
    int CalculateSpeedUpCostCDClearTicket()
    {
        // Same formula as the shop coin cost, priced in tickets per unit.
        TimeSpan counterTime                = GetCounterTime();
        int seconds                         = counterTime.Days * 24 * 60 * 60 + counterTime.Hours * 60 * 60 + counterTime.Minutes * 60 + counterTime.Seconds;
        return Mathf.CeilToInt( ( Mathf.CeilToInt( seconds / 60f ) / Constants.AngelEyeConst.SPEED_UP_TIME_UNIT ) ) * Constants.AngelEyeConst.SPEED_UP_TICKET_COST_UNIT;
    }

    /// <summary>
    /// 計時器時間到
    /// </summary>
    /// <returns><c>true</c>時間到<c>false</c>時間尚未到中</returns>
    bool IsTimeUp()
    {
        // Compares the module's Now with the converted finish time; needs a non-null record.
        return ( TeldatiaModuleManager.timeModule.Now.Ticks >= GetLocalFinishTime().Ticks );
    }

    /// <summary>
    /// 取得淨化時間的本地時間
    /// </summary>
    /// <returns>淨化時間的本地時間</returns>
    DateTime GetLocalFinishTime()
    {
        // The record's time is converted by the time module before any comparison with its Now.
        return TeldatiaModuleManager.timeModule.ConvertToLocalTime( angelEyeGrid.time );
    }

    /// <summary>
    /// 取得倒數時間
    /// </summary>
    /// <returns>The counter time.</returns>
    TimeSpan GetCounterTime()
    {
        // Duration makes the span non-negative, so after the finish time it returns the time
        // elapsed since then.
        return GetLocalFinishTime().Subtract( TeldatiaModuleManager.timeModule.Now ).Duration();
    }

    /// <summary>
    /// 設定淨化時間
    /// </summary>
    void SetCleansingTimeText()
    {
        TimeSpan counterTime                = GetCounterTime();
        // Only the Minutes and Seconds parts are shown, each padded to two digits: 4 min 5 s shows
        // 04 and 05.
        cleansingTimeText.text = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_CLEANSING_TIME"
            , counterTime.Minutes.ToString().PadLeft( 2, '0' ), counterTime.Seconds.ToString().PadLeft( 2, '0' ) );
    }

    /// <summary>
    /// 設定挖掘時間
    /// </summary>
    void SetExcavateTimeText()
    {
        TimeSpan counterTime = GetCounterTime();
        // Hours, minutes and seconds are padded to two digits; days are not shown.
        excavateTimeText.text = TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_EXCAVATE_TIME"
            , counterTime.Hours.ToString().PadLeft( 2, '0' ), counterTime.Minutes.ToString().PadLeft( 2, '0' ), counterTime.Seconds.ToString().PadLeft( 2, '0' ) );
    }

    /// <summary>
    /// 當開啟寶箱選擇視窗
    /// </summary>
    void OpenTreasureBox()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;

        Pack treasureKeyPack                                        = dataModule.bagService.FindByItemId( Constants.ItemId.ANGEL_EYE_GOLD_CHEST_KEY );
        // With a key the chest opens for one key. Otherwise the window asks
        // GOLD_CHEST_OPEN_NEED_SHOP_COIN_AMOUNT shop coins and confirms through
        // OnUseECoinGetTreasureReward.
        if( treasureKeyPack.amount > 0 )
        {
            AngelEyeTreasureUnlockWindow.OpenByResources( dataModule.GetGameText( "OPEN_TREASURE_BOX" ), "ImgTreaChestIcon_03",
                dataModule.GetGameText( "OPEN_TREASURE_BOX_BY_KEY" ), treasureKeyPack.detail.spriteName, 1, OnStartGetTreasureReward );
        }else
        {
            Pack shopCoinPack                                       = dataModule.bagService.FindByItemId( Constants.ItemId.SHOP_COIN );
            ItemData shopCoinData                                   = shopCoinPack.detail;
            AngelEyeTreasureUnlockWindow.OpenByResources( dataModule.GetGameText( "OPEN_TREASURE_BOX" ), "ImgTreaChestIcon_03",
                dataModule.GetGameText( "OPEN_TREASURE_BOX_BY_DIAMOND" ), shopCoinData.spriteName, Constants.AngelEyeConst.GOLD_CHEST_OPEN_NEED_SHOP_COIN_AMOUNT,
                OnUseECoinGetTreasureReward );
        }
    }

    /// <summary>
    /// 是否為 FOW、FOG 邪惡之手
    /// </summary>
    /// <returns><c>true</c>, if this grid is evil, <c>false</c> otherwise.</returns>
    public bool IsEvilGrid()
    {
        // A missing record is what marks the cell as still covered.
        return angelEyeGrid == null;
    }
}
