/*
 * Runs the battle result screen as one coroutine sequence. It waits for the battle result packet,
 * merges rewards and mission progress, and then reveals, in order, the clear banner, the stars or
 * completion effect, player exp and partner exp. After that it chains callbacks: the reward
 * package window, the friend-point award and optional helper invite, the level-up effect, and
 * finally the Again and Next buttons. Star state comes from three cached BitArrays; a star is new
 * when it is set in the total rank but not in the stored mission rank. Both end buttons sync
 * partners, replace the used battle helper with a fresh helper list, then finish the battle
 * through the mission service.
 */
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleReportView : View
{
    /// <summary>
    /// Set from the OnStart parameter and passed unchanged to UpdateProgress and to both
    /// BattleFinish calls.
    /// </summary>
    [HideInInspector]
    public bool report = false;

    //星等顯示
    [Tooltip("三顆星星")]
    public UISprite[] Stars = null;
    [Tooltip("三顆暗星星")]
    public UISprite[] DarkStars = null;
    [Tooltip("三顆星星亮起動畫")]
    public GameObject[] StarsActiveEffect = null;
    [Tooltip("三顆星星物件")]
    public UISprite[] StarsActiveObject = null;

    [Tooltip("任務名稱")]
    public UILabel NodeNameText = null;
    [Tooltip("任務清除圖示")]
    public GameObject ClearSprite = null;

    //獲得金錢
    [Tooltip("獲得金錢上層")]
    public GameObject RewardMoneyTop = null;
    [Tooltip("獲得金錢")]
    public GameObject[] RewardMoney = null;
    [Tooltip("星等影響金錢倍率")]
    public GameObject[] RankEffectMoneyRatio = null;

    //玩家經驗值區塊
    [Tooltip("玩家等級上層")]
    public GameObject PlayerRankTop = null;
    [Tooltip("玩家當前等級")]
    public GameObject[] RankNowLv = null;
    [Tooltip("玩家當前等級升級特效")]
    public GameObject RankNowLvLight = null;
    [Tooltip("玩家下級等級")]
    public GameObject[] RankNextLv = null;
    [Tooltip("玩家下級等級升級特效")]
    public GameObject RankNextLvLight = null;
    [Tooltip("玩家增加經驗值")]
    public GameObject[] RankAddExp = null;
    [Tooltip("玩家經驗值條")]
    public UISprite RankExpBar = null;
    [Tooltip("等級提升視窗")]
    public LevelUpWindow levelUpWindow = null;

    //戰鬥角色圖示
    [Tooltip("隊伍頭最上層，用在顯示寶箱時的關閉")]
    public GameObject HeroIconTop = null;

    //寶箱相關
    protected TreasureController RewardStarItem = null;
    [Tooltip("點擊遮罩")]
    public GameObject Mask = null;
    [Tooltip("再來一次按鈕")]
    public UIButton AgainButton = null;
    [Tooltip("下一關按鈕")]
    public UIButton NextButton = null;
    [Tooltip("星等物件，做位移用")]
    public GameObject StarsParentObject = null;
    [Tooltip("星等背景物件")]
    public GameObject StarBGObject = null;
    [Tooltip("三星寶箱原始物件")]
    public GameObject StarTreasureObject = null;
    /// <summary>
    /// Star row positions. Ori (x = -210) leaves room for the three-star treasure beside the stars;
    /// Mid (x = 0) centres the row when no treasure is shown.
    /// </summary>
    protected Vector3 starsParentObjectOriPos = new Vector3(-210, -14, 0);
    protected Vector3 starsParentObjectMidPos = new Vector3(0, -14, 0);

    [Tooltip("角色頭像資料")]
    public BattleReportIcon[] BattleIcons = null;
    [Tooltip("好友頭像")]
    public BattleReportIcon FriendIcon = null;
    protected IBattleService battleService;

    [Tooltip("挑戰完成特效")]
    public GameObject CompleteEffect = null;

    //最上層星星規則
    [Tooltip("星星按鈕上層")]
    public GameObject StarTop = null;
    [Tooltip("星星按鈕一般")]
    public GameObject StarButtonNormal = null;
    [Tooltip("星星按鈕亮起")]
    public GameObject StarButtonActive = null;
    [Tooltip("資訊面板")]
    public GameObject Record01 = null;
    [Tooltip("三星條件面板")]
    public GameObject Record02 = null;

    [Tooltip("三星條件文字")]
    public UILabel[] RuleLabelTexts = null;
    [Tooltip("三星條件暗星")]
    public UISprite[] RuleDarkStars = null;
    [Tooltip("三星條件亮星")]
    public UISprite[] RuleStars = null;

    //道具獎勵
    [Tooltip("道具獎勵")]
    public ItemObjectBase reward = null;
    [Tooltip("道具獎勵clear")]
    public GameObject clear = null;
    [Tooltip("道具獎勵名稱")]
    public UILabel rewardName = null;

    [Tooltip("道具獎勵遮罩")]
    public GameObject rewardMask = null;

    /// <summary>
    /// One old/new snapshot pair for each of team slots 0 to 2. AddPartnerExpShow writes oldValue
    /// before granting exp and newValue after the icon animation; slot 3 never uses one.
    /// </summary>
    protected PartnerCompareSaved[] partnerCompares = new PartnerCompareSaved[] { new PartnerCompareSaved(), new PartnerCompareSaved(), new PartnerCompareSaved() };

    /// <summary>
    /// Sprite names swapped in by SetShowStarOrLove: the heart pair replaces the star pair on every
    /// star sprite for limited-partner activity missions.
    /// </summary>
    private string IMG_STAR_ACTIVE = "ImgClearingStarActive";
    private string IMG_STAR_NORMAL = "ImgClearingStarNormal";
    private string IMG_LOVE_ACTIVE = "ImgClearingHeartActive";
    private string IMG_LOVE_NORMAL = "ImgClearingHeartNormal";

    /// <summary>
    /// Count of AddPartnerExpShow coroutines still running. WaitAddPartnerExp polls it until it
    /// drops to zero.
    /// </summary>
    protected int addExpCount = 0;
    /// <summary>
    /// Set by OnReceiveLvUpBroadcastToDo when a level-up event reports a real level change.
    /// ShowLevelUpWindow consumes and clears it.
    /// </summary>
    protected bool needToShowPlayerLvUpWindow = false;
    /// <summary>
    /// Levels reported by the most recent PlayerLevelUp event, passed to LevelUpEffectLauncher. If
    /// several events arrive, only the last pair is kept.
    /// </summary>
    protected int prevPlayerLv = 0;
    protected int newPlayerLv = 0;

    /// <summary>
    /// Stars stored on the mission before this battle, read once from the mission data and cached.
    /// It needs battleService, so it must not be read before OnStart assigns that field.
    /// </summary>
    protected BitArray MissionRank
    {
        get
        {
            if (_missionRank == null)
            {
                _missionRank = battleService.mMissionData.MissionRank();
            }
            return _missionRank;
        }
    }
    protected BitArray _missionRank = null;

    /// <summary>
    /// Stars earned in this battle, cached from the battle service on first read.
    /// </summary>
    protected BitArray BattleRank
    {
        get
        {
            if (_battleRank == null)
            {
                _battleRank = battleService.mBattleRankBitArray;
            }
            return _battleRank;
        }
    }
    protected BitArray _battleRank = null;

    /// <summary>
    /// Union of stored and new stars. The constructor copies MissionRank first, so Or changes only
    /// the copy and the cached MissionRank stays intact. Example: mission 1,0,0 OR battle 0,1,0
    /// gives 1,1,0. BitArray.Or throws if the two arrays differ in length.
    /// </summary>
    protected virtual BitArray TotalRank
    {
        get
        {
            if (_totalRank == null)
            {
                _totalRank = new BitArray(MissionRank).Or(BattleRank);
            }
            return _totalRank;
        }
    }
    protected BitArray _totalRank = null;

    /// <summary>
    /// Main result sequence. Each step waits for the previous one, so the visual order here is the
    /// order players see. The sequence ends in AfterLevelUp, which starts the callback chain that
    /// leads to the buttons.
    /// </summary>
    protected override IEnumerator OnStart(object param)
    {
        TeldatiaModuleManager.audioMoule.PlayBGM("bgm_battle_clear", false);

        // The parameter must be a boxed bool; any other value makes the cast throw before anything
        // is shown.
        report = (bool)param;
        yield return null;

        // The mask blocks taps for the whole sequence and is lifted only in AfterLevelUp.
        if (Mask != null)
        {
            Mask.SetActive(true);

        }
        battleService = TeldatiaModuleManager.dataModule.battleService;
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        // Polls once per frame with no timeout. Every later step reads mBattleResultPacketRes, so
        // nothing can run before this packet has arrived.
        while (!battleService.IsBattleResultPacketReceived())
        {
            yield return null;
        }
        // Builds the hidden starting layout from the received packet before any reward merge or
        // exp is applied. Exp and level labels therefore show pre-battle values.
        DefaultState();
        TeldatiaModuleManager.dataModule.missionService.MergeBattleResultPacketResReward(dataModule.battleService.mBattleResultPacketRes);
        yield return new WaitForSeconds(0.1f);
        // Mission progress must finish updating before the loading animation closes and the reveal
        // begins.
        yield return StartCoroutine(TeldatiaModuleManager.dataModule.missionService.UpdateProgress(battleService.mMissionData.belong, report));

        LoadingAnimation.Close();

        yield return new WaitForSeconds(0.5f);

        // Clear banner first, then stars or completion effect, then money, then player exp; each
        // waits on the previous one.
        ShowClearTest();
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(ShowThreeStarOrComplete());

        ShowRankEffectMoney();
        yield return StartCoroutine(AddPlayerExpShow());

        // Starts one coroutine per team slot without waiting for them. The fixed one-second wait
        // plus WaitAddPartnerExp then blocks until every partner animation has finished.
        PlayAnimationAndAddPartnerExp();
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(WaitAddPartnerExp());

        // Starts the reward, invite, level-up and button chain. It also runs from
        // OnLevelUpFinished.
        AfterLevelUp();
    }

    public override IEnumerator Initialize(object param)
    {
        yield break;
    }
    /// <summary>
    /// Puts every element into its hidden or pre-reveal state and fills in numbers from the packet
    /// and player service. It also registers the button handlers, so it runs once per OnStart.
    /// </summary>
    protected void DefaultState()
    {
        if (NodeNameText != null) NodeNameText.text = battleService.mMissionData.title + battleService.mMissionData.name;
        if (ClearSprite != null) ClearSprite.SetActive(false);

        // Lit stars start hidden; ShowStar turns them on later.
        for (int i = 0; i < Stars.Length; i++)
        {
            if (Stars[i] != null)
            {
                Stars[i].gameObject.SetActive(false);
            }
        }

        // SetRewardItems fills in the bonus item, and ResetRewardItems hides the star background,
        // treasure, star row and reward mask until ShowThreeStarOrComplete.
        SetRewardItems();
        ResetRewardItems();
        SetShowStarOrLove();
        SetStarButton();
        SetStarRuleInfo();

        #region 需要時再開啟
        SetRewardMoney();
        // The exp block is filled here but kept hidden until AddPlayerExpShow activates
        // PlayerRankTop.
        if (PlayerRankTop != null) PlayerRankTop.SetActive(false);
        if (RankAddExp != null)
        {
            SetupNumbers(RankAddExp, GetPlayerAddExp());
        }
        if (RankNowLv != null)
        {
            SetupNumbers(RankNowLv, TeldatiaModuleManager.dataModule.playerService.Level);
        }
        if (RankNowLv != null)
        {
            // At or above the maximum level there is no next level, so the next-level digit
            // objects are hidden instead of being set to Level + 1.
            if (TeldatiaModuleManager.dataModule.playerService.Level >= ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL))
            {
                foreach (GameObject Rankob in RankNextLv)
                {
                    Rankob.SetActive(false);
                }
            }
            else
            {
                SetupNumbers(RankNextLv, TeldatiaModuleManager.dataModule.playerService.Level + 1);
            }
        }
        // Starting fill is the current exp share. Example: Exp 30 of MaxExp 120 gives 0.25. A
        // MaxExp of -1 means there is no next threshold, so the bar shows empty.
        if (RankExpBar != null)
        {
            IPlayerService playerService = TeldatiaModuleManager.dataModule.playerService;
            int MaxExp = playerService.MaxExp;
            if (MaxExp > -1)
                RankExpBar.fillAmount = playerService.Exp / (float)MaxExp;
            else
                RankExpBar.fillAmount = 0.0f;
        }
        #endregion

        // Partner icons get their data and exp amounts now but stay inactive until the partner exp
        // step.
        SetInitHeroIcon();
        SetClickedButton();
        if (AgainButton != null) AgainButton.gameObject.SetActive(false);
        if (NextButton != null) NextButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes a number right-aligned into a row of digit objects, one character per object, padding
    /// unused leading slots with spaces. Example: value 7 in three slots gives ' ', ' ', '7'. Value
    /// 1234 in three slots gives '2', '3', '4', so any digits that do not fit are dropped from the
    /// left.
    /// </summary>
    protected void SetupNumbers(GameObject[] numObj, int value)
    {
        char[] RankAddArray = value.ToString().ToCharArray();
        int add_length = numObj.Length - 1;
        int no_length = RankAddArray.Length - 1;
        // i walks the slots from the right while no_length walks the digits from the right, so the
        // last digit always lands in the last slot.
        for (int i = add_length; i >= 0; i--, no_length--)
        {
            if (no_length >= 0)
            {
                if (numObj[i] == null)
                    continue;
                var code = numObj[i].GetComponent<ChangeNumber>();
                if (code == null)
                    code = numObj[i].AddComponent<ChangeNumber>();
                // A ChangeNumber component is added on first use, so digit objects need not be set
                // up with one in advance.
                code.SetValueToObjs(RankAddArray[no_length]);
            }
            else
            {
                var code = numObj[i].GetComponent<ChangeNumber>();
                if (code == null)
                    code = numObj[i].AddComponent<ChangeNumber>();
                code.SetValueToObjs(' ');
            }
        }
    }

    /// <summary>
    /// Fills in the money amount from the result packet and hides it until ShowRankEffectMoney.
    /// Subclasses may override.
    /// </summary>
    protected virtual void SetRewardMoney()
    {
        if (RewardMoneyTop != null)
            RewardMoneyTop.SetActive(false);
        if (RewardMoney != null)
        {
            SetupNumbers(RewardMoney, battleService.mBattleResultPacketRes.money.amount);
        }
    }

    /// <summary>
    /// Fills BattleIcons[i] from team slot i and FriendIcon from team slot 3. The team array must
    /// therefore have more entries than BattleIcons and at least four entries. All icons start
    /// hidden.
    /// </summary>
    protected void SetInitHeroIcon()
    {
        if (BattleIcons != null)
        {
            Packet.Partner[] partnerTeams = TeldatiaModuleManager.dataModule.teamService.team;
            for (int i = 0; i < BattleIcons.Length; i++)
            {
                // An empty team slot still gets SetupPartnerData(null) so the icon clears any
                // earlier partner, but it gets no exp value.
                if (partnerTeams[i] == null)
                {
                    BattleIcons[i].SetupPartnerData(null);
                }
                else
                {
                    BattleIcons[i].SetupPartnerData(partnerTeams[i]);
                    BattleIcons[i].SetupExpValue(GetPartnerAddExp());
                }
                BattleIcons[i].gameObject.SetActive(false);

            }
        }

        // Slot 3 of the team holds the friend or helper. Its icon shows friend points from
        // GetFriendAddPoint instead of partner exp.
        if (FriendIcon != null)
        {
            Packet.Partner[] partnerTeams = TeldatiaModuleManager.dataModule.teamService.team;
            if (partnerTeams[3] == null)
            {
                FriendIcon.SetupPartnerData(null);
            }
            else
            {
                FriendIcon.SetupPartnerData(partnerTeams[3]);
                FriendIcon.SetupExpValue(GetFriendAddPoint());
            }
            FriendIcon.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Repeats the mission name set in DefaultState and shows the clear sprite.
    /// </summary>
    protected void ShowClearTest()
    {
        if (NodeNameText != null) NodeNameText.text = battleService.mMissionData.title + battleService.mMissionData.name;

        if (ClearSprite != null) ClearSprite.SetActive(true);
    }

    /// <summary>
    /// Shows previously earned stars at once, then animates each newly earned star with its own
    /// sound and a 0.2 s gap. Example: MissionRank 1,0,0 and TotalRank 1,1,0 light star 0 silently
    /// and animate star 1. The Stars, DarkStars and StarsActiveEffect arrays must have at least
    /// MissionRank.Count entries.
    /// </summary>
    protected virtual IEnumerator ShowStar()
    {
        StarsParentObject.SetActive(true);

        for (int i = 0; i < MissionRank.Count; i++)
        {
            if (MissionRank[i])
            {
                Stars[i].gameObject.SetActive(true);
                //已經獲得星星
                DarkStars[i].gameObject.SetActive(false);
            }
        }


        // A star counts as new when it is set in TotalRank but not in MissionRank. Stars earned
        // before are skipped here because the loop above already lit them.
        for (int i = 0; i < MissionRank.Count; i++)
        {
            // 本次達成
            if (!MissionRank[i] && TotalRank[i])
            {
                // 播放星星出現的音效
                switch (i)
                {
                    case 0: TeldatiaModuleManager.audioMoule.PlaySE("se_clearing_star_1"); break;
                    case 1: TeldatiaModuleManager.audioMoule.PlaySE("se_clearing_star_2"); break;
                    case 2: TeldatiaModuleManager.audioMoule.PlaySE("se_clearing_star_3"); break;
                }
                Stars[i].gameObject.SetActive(true);
                StarsActiveEffect[i].SetActive(true);
                DarkStars[i].gameObject.SetActive(false);
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    /// <summary>
    /// Reveals the money block that SetRewardMoney filled and hid.
    /// </summary>
    protected void ShowRankEffectMoney()
    {
        if (RewardMoneyTop != null) RewardMoneyTop.SetActive(true);
    }

    protected void ResetRewardItems()
    {
        if (StarBGObject != null) StarBGObject.SetActive(false);
        if (StarTreasureObject != null) StarTreasureObject.SetActive(false);
        if (StarsParentObject != null) StarsParentObject.SetActive(false);
        if (rewardMask != null) rewardMask.SetActive(false);
    }

    /// <summary>
    /// Loads the mission's bonus item and amount into the reward slot and hides its clear mark.
    /// ShowThreeStarOrComplete sets that mark when a three-star treasure is paid out.
    /// </summary>
    protected void SetRewardItems()
    {
        if (reward != null)
            reward.SetItem(battleService.mMissionData.belong.bonus, battleService.mMissionData.belong.bonusAmount);
        GUIModule.SetupText(rewardName, battleService.mMissionData.belong.bonus.name);
        if (clear != null)
            clear.SetActive(false);
    }
    /// <summary>
    /// First link of the post-sequence chain. A package with no acquisition, or with empty
    /// equipment, treasure and pack lists, goes straight to the invite check. Otherwise the reward
    /// window opens and the invite check runs as its confirm action.
    /// </summary>
    protected void ShowRewardItems(Package package)
    {
        if (package.acquisition == null)
        {
            CheckOpenInviteFriendWindow();
            return;
        }

        if (package.acquisition.equipments.Count <= 0 &&
            package.acquisition.treasures.Count <= 0 &&
            package.acquisition.packs.Count <= 0)
        {
            CheckOpenInviteFriendWindow();
            return;
        }

        Action confirmFunc =
            () => CheckOpenInviteFriendWindow();

        OpenRewardWindow(confirmFunc);
    }

    /// <summary>
    /// Opens the package window for the result packet's items rather than the package passed to
    /// ShowRewardItems. Subclasses can override this to use a different window.
    /// </summary>
    protected virtual void OpenRewardWindow(Action confirmFunc)
    {
        PackageWindow.OpenNoDoubleByResources(battleService.mBattleResultPacketRes.items, confirmFunc);
    }

    /// <summary>
    /// Runs the level-up effect once if a level change was recorded, otherwise goes straight to
    /// ShowButton. Clearing the flag first means a second call skips the effect.
    /// </summary>
    protected void ShowLevelUpWindow()
    {
        if (needToShowPlayerLvUpWindow)
        {
            needToShowPlayerLvUpWindow = false;
            // Music is halved during the effect and restored to full volume in ShowButton.
            TeldatiaModuleManager.audioMoule.SetBGMVolume(0.5f);
            StartCoroutine(LevelUpEffectLauncher.LaunchRoutine(prevPlayerLv, newPlayerLv, ShowButton));
        }
        else
        {
            ShowButton();
        }
    }

    /// <summary>
    /// Credits friend points for the helper used in battle, then opens the helper invite window
    /// only when an invite makes sense. Every early exit continues to ShowLevelUpWindow, and the
    /// invite window receives ShowLevelUpWindow as its callback, so the chain continues on every
    /// path.
    /// </summary>
    protected void CheckOpenInviteFriendWindow()
    {
        BattleHelper battleHelper_ = TeldatiaModuleManager.dataModule.battleService.UsedBattleHelper;

        if (battleHelper_ == null)
        {
            ShowLevelUpWindow();
            return;
        }

        // State -1 and state 0 add the stranger and friend point parameters respectively; any
        // other state adds nothing. GetFriendAddPoint uses the same mapping for the icon display.
        switch (battleHelper_.state)
        {
            case -1:
                TeldatiaModuleManager.dataModule.playerService.FriendPoint += Convert.ToInt32(ParameterData.Find(ParameterEnum.ADD_FRIEND_POINT_STRANGER));
                break;
            case 0:
                TeldatiaModuleManager.dataModule.playerService.FriendPoint += Convert.ToInt32(ParameterData.Find(ParameterEnum.ADD_FRIEND_POINT_FRIEND));
                break;
            default:
                break;
        }

        //如果有送這個player skip
        if (TeldatiaModuleManager.dataModule.friendService.CheckIsThisFriendInviting(battleHelper_.playerId))
        {
            ShowLevelUpWindow();
            return;
        }

        //如果是玩家好友跳掉
        if (battleHelper_.state == 0 || battleHelper_.state == 1)
        {
            ShowLevelUpWindow();
            return;
        }
        //check我的好友及好友上線人數
        int friendCount = 0;
        // Even when the helper's state is not 0 or 1, a helper already in the local friend list
        // gets no invite.
        if (TeldatiaModuleManager.dataModule.friendService.Friends != null)
        {
            List<Friend> friends_ = TeldatiaModuleManager.dataModule.friendService.Friends;

            var Friend_ = friends_.FirstOrDefault(x => x.id == battleHelper_.playerId);

            if (Friend_ != null)
            {
                ShowLevelUpWindow();
                return;
            }
            friendCount = TeldatiaModuleManager.dataModule.friendService.Friends.Count;
        }
        // A full friend list blocks the invite. A null Friends list counts as zero friends.
        if (friendCount >= TeldatiaModuleManager.dataModule.playerService.FriendsLimit)
        {
            ShowLevelUpWindow();
            return;
        }

        BattleReportInviteFriendWindow.OpenByResource(battleHelper_, ShowLevelUpWindow);

    }

    /// <summary>
    /// Drops the helper used in battle and requests a new helper list. endFunc_ runs after the
    /// reply is handled, or at once if no helper was used.
    /// </summary>
    protected void GetNewBattleHelper(Action endFunc_ = null)
    {
        BattleHelper battleHelper_ = TeldatiaModuleManager.dataModule.battleService.UsedBattleHelper;

        if (battleHelper_ == null)
        {
            if (endFunc_ != null)
                endFunc_();
            return;
        }

        // The helper is removed locally before the request goes out, so it cannot appear in the
        // list again until the server reply replaces it.
        TeldatiaModuleManager.dataModule.battleService.RemoveBattleHelper(battleHelper_);

        GetBattleHelperListPacket packet
    = new GetBattleHelperListPacket();

        // The new list is applied before endFunc_, so the finishing step sees the updated helpers.
        Action<GetBattleHelperListPacketRes> onReceived
            = (packetRes_) =>
            {
                TeldatiaModuleManager.dataModule.battleService.OnReceiveGetBattleHelperListToDo(packetRes_);

                if (endFunc_ != null)
                    endFunc_();
            };

        SendPacketToServer(packet, onReceived, true);

        // The used helper is cleared right after sending, not in the reply handler, so the value
        // is already null while the request is pending.
        TeldatiaModuleManager.dataModule.battleService.UsedBattleHelper = null;
    }

    protected void ShowAddPlayerExp()
    {
        if (PlayerRankTop != null) PlayerRankTop.SetActive(true);
    }

    /// <summary>
    /// Animates the player exp bar in level-sized chunks and applies the exp to the player service
    /// one chunk at a time. Example: Exp 80 of 100 plus 50 first fills 0.8 to 1.0 and adds 20. If
    /// the next MaxExp is 120, it then fills 0 to 0.25 and adds 30. A MaxExp of -1 at any point
    /// stops the loop with an empty bar.
    /// </summary>
    protected virtual IEnumerator AddPlayerExpShow()
    {
        if (Record01 != null)
            Record01.SetActive(true);
        if (PlayerRankTop != null)
        {
            PlayerRankTop.SetActive(true);
            yield return new WaitForSeconds(.5f);
        }
        // The amount comes from GetPlayerAddExp, which DefaultState also shows on the digit
        // labels.
        int addExpTotal = GetPlayerAddExp();
        IPlayerService ps = TeldatiaModuleManager.dataModule.playerService;
        int evoExp = ps.MaxExp;
        if (evoExp != -1)
        {
            //exp飽和上限
            for (; addExpTotal > 0; )
            {
                // The sound plays once per loop pass, meaning once per level crossed plus once for
                // the final partial chunk.
                TeldatiaModuleManager.audioMoule.PlaySE("se_clearing_lv");
                //prevent from exp add to maxlevel
                if (ps.Level >= ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL))
                {
                    // At or above the maximum level the gain is capped one point short of the
                    // threshold, so the bar can never fill. Example: Exp 95 of 100 allows at most
                    // 4 more.
                    addExpTotal = Mathf.Min(ps.MaxExp - ps.Exp - 1, addExpTotal);
                }
                // The gain reaches the threshold, so only the missing part is applied here and the
                // rest carries into the next pass.
                if (addExpTotal >= evoExp - ps.Exp)
                {
                    // The bar fills to 1.0 with the rank-light effect before AddExp runs. The
                    // effect's Level + 1 and Level + 2 therefore read the level before it rises.
                    yield return StartCoroutine(AddExpShow(RankExpBar, ps.Exp / (float)evoExp, 1.0f, true));
                    int missingExp = evoExp - ps.Exp;
                    // The handler is registered before AddExp, so a PlayerLevelUp event caused by
                    // that exp change can record the level pair for ShowLevelUpWindow.
                    TeldatiaModuleManager.eventModule.RegisterHandler(TeldatiaEventType.PlayerLevelUp, OnReceiveLvUpBroadcastToDo);
                    ps.AddExp(missingExp);
                    addExpTotal -= missingExp;
                    // After the level-up MaxExp is the new level's threshold. A value of -1 there
                    // means no further level, so the bar empties and the rest of the exp is
                    // dropped.
                    evoExp = ps.MaxExp;
                    if (evoExp == -1)
                    {
                        RankExpBar.fillAmount = 0.0f;
                        break;
                    }
                    RankExpBar.fillAmount = 0;
                }
                else
                {
                    // The gain ends inside the current level, so the bar animates to the partial
                    // fill and the loop ends after one AddExp.
                    int targetExp = ps.Exp + addExpTotal;
                    yield return StartCoroutine(AddExpShow(RankExpBar, ps.Exp / (float)evoExp, targetExp / (float)evoExp, false));
                    TeldatiaModuleManager.eventModule.RegisterHandler(TeldatiaEventType.PlayerLevelUp, OnReceiveLvUpBroadcastToDo);
                    ps.AddExp(addExpTotal);
                    addExpTotal = 0;
                    break;
                }
            }
        }
        else
        {
            RankExpBar.fillAmount = 0.0f;
        }
    }

    /// <summary>
    /// Virtual so that subclasses can change where the player and partner exp amounts come from.
    /// </summary>
    protected virtual int GetPlayerAddExp()
    {
        return battleService.PlayerAddExp;
    }

    protected virtual int GetPartnerAddExp()
    {
        return battleService.PartnerAddExp;
    }
    /// <summary>
    /// Friend points shown on the helper icon, using the same state mapping as
    /// CheckOpenInviteFriendWindow. No helper, or a state other than -1 or 0, gives 0.
    /// </summary>
    protected virtual int GetFriendAddPoint()
    {
        BattleHelper battleHelper_ = TeldatiaModuleManager.dataModule.battleService.UsedBattleHelper;
        int pointAdd = 0;
        if (battleHelper_ != null)
        {
            switch (battleHelper_.state)
            {
                case -1:
                    pointAdd = Convert.ToInt32(ParameterData.Find(ParameterEnum.ADD_FRIEND_POINT_STRANGER));
                    break;
                case 0:
                    pointAdd = Convert.ToInt32(ParameterData.Find(ParameterEnum.ADD_FRIEND_POINT_FRIEND));
                    break;
                default:
                    break;
            }
        }
        return pointAdd;
    }

    /// <summary>
    /// 接收等級改變的事件
    /// </summary>
    /// <param name="array_"></param>
    protected void OnReceiveLvUpBroadcastToDo(object[] array_)
    {
        if (array_ == null)
            return;

        // The event payload is read as [previous level, new level]. Equal levels leave the flag
        // unchanged.
        prevPlayerLv = Convert.ToInt32(array_[0]);
        newPlayerLv = Convert.ToInt32(array_[1]);

        if (prevPlayerLv == newPlayerLv)
            return;
        needToShowPlayerLvUpWindow = true;
    }

    /// <summary>
    /// Lerps the sprite fill from from to to over about one second of frame time. When isRanklight
    /// is set it then lights the current and next level labels and advances them by one level each.
    /// </summary>
    protected IEnumerator AddExpShow(UISprite sliderObj, float from, float to, bool isRanklight = false)
    {
        // Equal endpoints skip the animation and the rank-light effect entirely.
        if (from == to)
        {
            sliderObj.fillAmount = to;
        }
        else
        {
            float nowTime = 0.0f;
            while (nowTime < 1.0f)
            {
                nowTime += Time.deltaTime;
                // nowTime can pass 1.0 on the last frame; Mathf.Lerp clamps t, so the fill stops
                // exactly at to.
                sliderObj.fillAmount = Mathf.Lerp(from, to, nowTime);
                yield return new WaitForEndOfFrame();
            }
            if (isRanklight)
            {
                TeldatiaModuleManager.audioMoule.PlaySE("se_get_01");
                // The current-level light starts without waiting. The next-level light is awaited,
                // so the caller resumes after the second label has changed.
                StartCoroutine(RankLightSetupNumbers(RankNowLvLight, RankNowLv, TeldatiaModuleManager.dataModule.playerService.Level + 1));
                yield return new WaitForSeconds(0.5f);

                TeldatiaModuleManager.audioMoule.PlaySE("se_get_01");
                yield return StartCoroutine(RankLightSetupNumbers(RankNextLvLight, RankNextLv, TeldatiaModuleManager.dataModule.playerService.Level + 2));
            }
        }
    }
    /// <summary>
    /// Turns on the light effect, then changes the digits one second later, so the new number
    /// appears while the effect plays.
    /// </summary>
    protected IEnumerator RankLightSetupNumbers(GameObject lightObj, GameObject[] rankLv, int level)
    {
        lightObj.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        SetupNumbers(rankLv, level);
    }

    /// <summary>
    /// Plays the hero icon animation and starts exp coroutines for every team slot at once.
    /// addExpCount is reset before they start so that WaitAddPartnerExp counts only this round.
    /// </summary>
    protected void PlayAnimationAndAddPartnerExp()
    {
        Animator HeroIconAni = HeroIconTop.GetComponent<Animator>();
        if (HeroIconAni != null)
        {
            HeroIconAni.Play(0);
        }

        int Count = TeldatiaModuleManager.dataModule.teamService.team.Length;
        addExpCount = 0;
        for (int i = 0; i < Count; i++)
        {
            StartCoroutine(AddPartnerExpShow(i));
        }
        // The friend icon appears only when team slot 3 holds a partner.
        if (FriendIcon != null)
            FriendIcon.gameObject.SetActive(dataModule.teamService.team[3] != null);
    }
    /// <summary>
    /// Increments addExpCount on entry and decrements it on exit. Because StartCoroutine runs up to
    /// the first yield at once, the count already includes each started coroutine when
    /// PlayAnimationAndAddPartnerExp returns.
    /// </summary>
    protected IEnumerator AddPartnerExpShow(int index)
    {
        addExpCount++;
        Packet.Partner[] fightTeam = TeldatiaModuleManager.dataModule.teamService.team;
        // Slot 3 is excluded because it holds the friend or helper, which receives friend points
        // rather than partner exp.
        if (fightTeam[index] != null && index != 3)
        {
            Packet.Partner _partner = fightTeam[index];
            // Snapshots the partner before exp is added into oldValue, and after the animation
            // into newValue.
            PartnerCompareSaved.SaveData(partnerCompares[index].oldValue, _partner);
            dataModule.partnerService.AddPartnerExpByID(_partner.id, GetPartnerAddExp());

            // Exp is still granted when no icon exists for this slot; only the animation and sound
            // are skipped.
            if (BattleIcons.Length > index)
            {
                BattleIcons[index].gameObject.SetActive(true);
                TeldatiaModuleManager.audioMoule.PlaySE("se_partner_expup");
                yield return StartCoroutine(BattleIcons[index].ShowAddExp());
            }
            yield return new WaitForSeconds(0.5f);
            PartnerCompareSaved.SaveData(partnerCompares[index].newValue, _partner);
        }
        addExpCount--;
    }

    /// <summary>
    /// Press and release handler for an item icon. The pressed object must carry UISaveData holding
    /// a Packet.Pack; pressing shows its detail tooltip, and releasing hides it.
    /// </summary>
    public void ShowItemTooltip(GameObject pressObj, bool isPress)
    {
        Packet.Pack _pack = (Packet.Pack)pressObj.GetComponent<UISaveData>().GetData();

        if (_pack != null)
        {
            if (isPress)
            {
                TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(null, _pack.detail);
                // Drag scrolling is turned off while the tooltip is held so the press does not
                // scroll the list, and turned back on at release.
                UIDragScrollView scrollView = pressObj.GetComponent<UIDragScrollView>();
                if (scrollView != null) scrollView.enabled = false;
            }
            else
            {
                TeldatiaModuleManager.guiModule.HideItemTooltipOnTop();
                UIDragScrollView scrollView = pressObj.GetComponent<UIDragScrollView>();
                if (scrollView != null) scrollView.enabled = true;
            }
        }
    }
    /// <summary>
    /// Hides the level-up window and resumes the same chain that OnStart ends with.
    /// </summary>
    public void OnLevelUpFinished()
    {
        if (levelUpWindow != null)
            levelUpWindow.gameObject.SetActive(false);
        AfterLevelUp();
    }

    /// <summary>
    /// Shows the reward package and lifts the click mask that has blocked input since OnStart.
    /// </summary>
    protected virtual void AfterLevelUp()
    {
        ShowRewardItems(battleService.mBattleResultPacketRes.items);
        if (Mask != null) Mask.SetActive(false);
    }

    /// <summary>
    /// Last link of the chain: restores the music volume, shows the end buttons and unlocks the
    /// star button.
    /// </summary>
    protected virtual void ShowButton()
    {
        TeldatiaModuleManager.audioMoule.SetBGMVolume(1f);

        // Again is shown only for repeatable missions and only when the tutorial allows it. Next
        // is shown whenever it exists.
        if (AgainButton != null)
            if (ExtMissionData.IsRepeat(battleService.mMissionData) && TutorialManager.IsEnableBattleReportViewAgainButton())
                AgainButton.gameObject.SetActive(true);
        if (NextButton != null)
            NextButton.gameObject.SetActive(true);

        // The star button collider was disabled in SetStarButton, so the rule panel cannot be
        // toggled before this point.
        if (StarButtonNormal != null)
        {
            StarButtonNormal.GetComponent<Collider>().enabled = true;
        }
        // A positive businessCheck opens the travel store tip with the store id from the packet.
        // For belong types 0 and 5 the previous view ids are cleared first.
        if (battleService.mBattleResultPacketRes.businessCheck > 0)
        {
            if (battleService.mMissionData.belong.type == 0 || battleService.mMissionData.belong.type == 5)
            {
                ViewManager.ClearPrevViewIds();
            }
            TeldatiaModuleManager.dataModule.missionService.OpenTravelStoreTipWindow(
                battleService.mBattleResultPacketRes.businessStoreId, battleService.mBattleResultPacketRes.businessCheck);
        }
    }
    /// <summary>
    /// Star missions reveal stars and then place the row by treasure state; other missions play the
    /// completion effect instead.
    /// </summary>
    protected virtual IEnumerator ShowThreeStarOrComplete()
    {
        if (ExtMissionData.IsShowStar(battleService.mMissionData))
        {
            StarBGObject.SetActive(true);
            yield return StartCoroutine(ShowStar());
            // All three lists of the three-star treasure are empty.
            if (battleService.mBattleResultPacketRes.threeStarTreasure.packs.Count <= 0 &&
            battleService.mBattleResultPacketRes.threeStarTreasure.equipments.Count <= 0 &&
            battleService.mBattleResultPacketRes.threeStarTreasure.treasures.Count <= 0)
            {
                // With no treasure and a rank count of three or more the row is centred. Otherwise
                // the treasure layout is still shown and the reward mask covers it.
                if (ExtMissionData.MissionRankCount(battleService.mMissionData) >= 3)
                {
                    StarsParentObject.transform.localPosition = starsParentObjectMidPos;
                }
                else
                {
                    ShowThreeStarTreasure(battleService.mBattleResultPacketRes.threeStarTreasure);
                    rewardMask.SetActive(true);
                }
            }
            else
            {
                // A non-empty three-star treasure shows the treasure layout, then after 0.5 s the
                // clear mark on the bonus item.
                ShowThreeStarTreasure(battleService.mBattleResultPacketRes.threeStarTreasure);
                yield return new WaitForSeconds(0.5f);
                clear.SetActive(true);
            }
        }
        else
        {
            yield return StartCoroutine(ShowCompleteEffect());
        }
    }
    /// <summary>
    /// Yields each frame until every AddPartnerExpShow coroutine has decremented addExpCount.
    /// </summary>
    protected IEnumerator WaitAddPartnerExp()
    {
        while (addExpCount > 0)
        {
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Holds before and after stat snapshots for one team slot, for use in comparing a partner's
    /// stats.
    /// </summary>
    public class PartnerCompareSaved
    {
        public PartnerSave oldValue = new PartnerSave();
        public PartnerSave newValue = new PartnerSave();

        public class PartnerSave
        {
            public int Level;
            public int Hp;
            public int Atk;
            public int Def;
            public int Critical;
            public int CriticlaDamage;
        }

        public static void SaveData(PartnerSave saveObj, Packet.Partner partner)
        {
            Debug.LogWarning("請相關人員接入對應數值");
        }
    }

    /// <summary>
    /// Moves the star row to its original left position and shows the treasure object beside it.
    /// </summary>
    protected void ShowThreeStarTreasure(Packet.Acquisition threeStartTreasure)
    {
        StarsParentObject.transform.localPosition = starsParentObjectOriPos;
        StarTreasureObject.SetActive(true);
    }
    /// <summary>
    /// Plays the completion sound and effect when one is assigned. The 1.5 s wait runs either way,
    /// so the sequence timing does not depend on the effect.
    /// </summary>
    protected IEnumerator ShowCompleteEffect()
    {
        if (CompleteEffect != null)
        {
            TeldatiaModuleManager.audioMoule.PlaySE("se_story_scene_06");
            CompleteEffect.SetActive(true);
        }
        yield return new WaitForSeconds(1.5f);

    }

    /// <summary>
    /// This guards against a second tap starting two sync and helper-list rounds. The Next button
    /// has its own flag.
    /// </summary>
    private bool isClickAgain = false;
    private bool isClickNext = false;
    /// <summary>
    /// Syncs partners, swaps the battle helper, and then finishes the battle with the current
    /// mission data.
    /// </summary>
    public virtual void OnClickAgainButton()
    {
        if (isClickAgain)
            return;
        isClickAgain = true;

        TeldatiaModuleManager.dataModule.partnerService.SendPartnerSyncPacket();
        Action onDoneAction = () => 
        {
            TeldatiaModuleManager.audioMoule.StopBGM();
            TeldatiaModuleManager.dataModule.missionService.BattleFinish(report, TeldatiaModuleManager.dataModule.battleService.mMissionData);
        };
        // BattleFinish runs only after the helper list reply arrives, or at once when no helper
        // was used.
        GetNewBattleHelper(onDoneAction);
    }

    public virtual void OnClickNextButton()
    {
        if (isClickNext)
            return;
        isClickNext = true;

        TeldatiaModuleManager.dataModule.partnerService.SendPartnerSyncPacket();
        Action onDoneAction = () =>
        {
            TeldatiaModuleManager.audioMoule.StopBGM();
            // Unlike Again, this passes null instead of the current mission data to BattleFinish.
            TeldatiaModuleManager.dataModule.missionService.BattleFinish(report, null);
        };
        GetNewBattleHelper(onDoneAction);
    }

    /// <summary>
    /// 星等及任務條件開啟按鈕事件
    /// </summary>
    protected bool _starMode;
    /// <summary>
    /// Toggles between the info panel and the star-rule panel through the StarMode setter.
    /// </summary>
    public virtual void OnClickStarButton()
    {
        StarMode = !StarMode;
    }
    /// <summary>
    /// Setting this always redraws the panels through ShowStarRule, even when the value has not
    /// changed.
    /// </summary>
    protected bool StarMode
    {
        get
        {
            return _starMode;
        }
        set
        {
            _starMode = value;
            ShowStarRule(_starMode);
        }
    }

    /// <summary>
    /// The star button is shown only for star missions, with its collider disabled until
    /// ShowButton.
    /// </summary>
    protected void SetStarButton()
    {
        if (ExtMissionData.IsShowStar(battleService.mMissionData))
        {
            StarTop.SetActive(true);
            StarButtonNormal.GetComponent<Collider>().enabled = false;
        }
        else
        {
            StarTop.SetActive(false);
        }
    }
    /// <summary>
    /// Shows either the normal button with the info panel, or the active button with the rule
    /// panel.
    /// </summary>
    protected void ShowStarRule(bool ishow)
    {
        StarButtonNormal.SetActive(!ishow);
        StarButtonActive.SetActive(ishow);
        Record01.SetActive(!ishow);
        Record02.SetActive(ishow);
    }

    /// <summary>
    /// Fills the three rule labels from the battle's star conditions and marks each rule star lit
    /// or dark from TotalRank. A null condition is logged and its label is left as it is.
    /// </summary>
    protected virtual void SetStarRuleInfo()
    {
        if (ExtMissionData.IsShowStar(battleService.mMissionData))
        {
            var battleData = battleService.mMissionData.battle;
            var starData = new ThreeStarRuleData[] {
            battleData.firstStarCondition,
            battleData.secondStarCondition,
            battleData.thirdStarCondition
            };
            for (int i = 0; i < starData.Length; i++)
            {
                if (starData[i] == null)
                {
                    Debug.LogError(string.Format("請檢查:戰鬥({0}),三星條件第({1})個條件是Null", battleData.id, i));
                    continue;
                }
                RuleLabelTexts[i].text = starData[i].description;
            }

            // RuleStars and RuleDarkStars need at least TotalRank.Count entries.
            for (int i = 0; i < TotalRank.Count; i++)
            {
                RuleStars[i].gameObject.SetActive(TotalRank[i]);
                RuleDarkStars[i].gameObject.SetActive(!TotalRank[i]);
            }
        }
        return;

    }

    /// <summary>
    /// Chooses heart or star sprites for every star display from the mission's list type. It
    /// indexes five arrays by Stars.Length, so each of them needs at least that many entries.
    /// </summary>
    protected void SetShowStarOrLove()
    {
        bool isLoveTask = ExtMissionListData.IsType_ActivityLimitedPartner(battleService.mMissionData.belong);
        string _activeTexture = isLoveTask ? IMG_LOVE_ACTIVE : IMG_STAR_ACTIVE;
        string _normalTexture = isLoveTask ? IMG_LOVE_NORMAL : IMG_STAR_NORMAL;

        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].spriteName = _activeTexture;
            DarkStars[i].spriteName = _normalTexture;
            StarsActiveObject[i].spriteName = _activeTexture;
            RuleDarkStars[i].spriteName = _normalTexture;
            RuleStars[i].spriteName = _activeTexture;

        }

    }
    /// <summary>
    /// Registers click handlers on the four buttons. Each call adds another delegate, so calling it
    /// again would make one click run a handler twice.
    /// </summary>
    public virtual void SetClickedButton()
    {
        EventDelegate.Add(AgainButton.onClick, OnClickAgainButton);
        EventDelegate.Add(NextButton.onClick, OnClickNextButton);
        EventDelegate.Add(StarButtonNormal.GetComponent<UIButton>().onClick, OnClickStarButton);
        EventDelegate.Add(StarButtonActive.GetComponent<UIButton>().onClick, OnClickStarButton);
    }

}
