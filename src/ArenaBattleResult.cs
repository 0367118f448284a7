/*
 * Drives the arena battle screen. On start it loads the BattleView asset and swaps its BattleView
 * component for an ArenaBattleView that points back here. It then fills the player and rival
 * panels from two server responses and wires back-button handling to the pause controls. During
 * the match it serves the timer and the pause, quit, home and speed buttons, which end in calls on
 * the ArenaBattleStageManager. At the end, ShowVictoryMessage or ShowLoseMessage hides the battle
 * UI and hands over to BattleEndController, and the chosen speed index persists in player prefs
 * for InitArenaSpeed to restore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller;

public class ArenaBattleResult : View
{
    [Tooltip("倒數計時")]
    public GameObject TimeStatus;
    [Tooltip("開戰特效")]
    public GameObject VSEffect;
    [Tooltip("時間物件")]
    public Alarm TimeAlarm;
    [Tooltip("勝利特效")]
    public GameObject WinEffect;
    [Tooltip("失敗特效")]
    public GameObject LoseEffect;
    [Tooltip("暫停按鈕")]
    public GameObject PauseBtn;
    [Tooltip("暫停視窗")]
    public GameObject PauseWindow;
    [Tooltip("結算背景")]
    public GameObject ResultBackground;
    [Tooltip("暫時背景使用的鏡頭")]
    public GameObject ResultBackgroundCamera;
    [Tooltip("玩家資訊")]
    public GameObject PlayerInfoTop;
    [Tooltip("玩家名字")]
    public UILabel PlayerName;
    [Tooltip("玩家PT")]
    public UILabel PlayerPT;
    [Tooltip("玩家頭像")]
    public UITexture PlayerIcon;
    [Tooltip("玩家徽章")]
    public UISprite PlayerBadge;
    [Tooltip("玩家階級名稱")]
    public UISprite PlayerClassName;

    [Tooltip("對手資訊")]
    public GameObject DefenderInfoTop;
    [Tooltip("對手名字")]
    public UILabel DefenderName;
    [Tooltip("對手PT")]
    public UILabel DefenderPT;
    [Tooltip("對手頭像")]
    public UITexture DefenderIcon;
    [Tooltip("對手徽章")]
    public UISprite DefenderBadge;
    [Tooltip("對手階級名稱")]
    public UISprite DefenderClassName;

    [Tooltip("連勝次數")]
    public UILabel WinContinue;
    [Tooltip("勝利次數")]
    public UILabel WinCount;
    [Tooltip("競技場點數")]
    public UILabel PTDivide;
    [Tooltip("勝場等資訊")]
    public GameObject PlayerInfo;
    [Tooltip("玩家技能狀態 1")]
    public ArenaHeroIcon HeroIcon01;
    [Tooltip("玩家技能狀態 2")]
    public ArenaHeroIcon HeroIcon02;
    [Tooltip("玩家技能狀態 3")]
    public ArenaHeroIcon HeroIcon03;
    [Tooltip("戰鬥結束表演流程控制")]
    public ArenaBattleEndController BattleEndController;
    [Tooltip("戰鬥加速物件上層")]
    public GameObject SpeedTop;
    /// <summary>
    /// One indicator per speed step; SetArenaSpeed activates only the entry whose position equals
    /// the applied index and deactivates every other one.
    /// </summary>
    public GameObject[] SpeedObj;

    /// <summary>
    /// Assigned in LoadScene once the battle prefab is loaded; until then it is null, which
    /// CanAutoPauseGame checks before any automatic pause.
    /// </summary>
    private ArenaBattleView arenaBattleView;
    private int waitPacketCount = 2;
    private ArenaService.ChangeViewType type = ArenaService.ChangeViewType.FightResult;
    /// <summary>
    /// Speed multipliers picked by index; speedIndex always holds the index last applied, so it stays within
    /// 0..2.
    /// </summary>
    private float[] Speed = new float[] { 1.0f, 1.5f, 2.0f };
    private int speedIndex = 0;

    protected override IEnumerator OnStart(object param)
    {
        // Registers this page with ArenaView before loading starts, so the page is reachable from
        // ArenaView while the scene is still loading.
        ArenaView.Inst.ArenaBattlePage = this;
        if (param != null)
        {
            // param is unboxed to int and then converted, so callers pass the view type as a boxed
            // integer; a null param keeps FightResult.
            type = (ArenaService.ChangeViewType)((int)param);
        }

        // LoadScene runs as a separate coroutine and is not awaited, so OnStart finishes at once
        // while loading continues in the background.
        StartCoroutine(LoadScene());
        yield break;
    }

    public void OnDisable()
    {
    }

    IEnumerator LoadScene()
    {
        AssetWork work;
        work = TeldatiaModuleManager.assetModule.CreateWork();
        work.list.Add("BattleView");
        // Waits for the asset work to finish so that Load below can return the BattleView prefab.
        yield return StartCoroutine(work.Wait());

        GameObject battle;
        BattleView battleView;
        System.Reflection.FieldInfo[] fieldInfo;

        battle = NGUITools.AddChild(this.gameObject, work.Load<GameObject>("BattleView"));
        battleView = battle.GetComponent<BattleView>();
        // The arena view is added beside the prefab's own BattleView, which serves only as the
        // source of field values for the copy that follows.
        arenaBattleView = battle.AddComponent<ArenaBattleView>();

        fieldInfo = battleView.GetType().GetFields();
        GUIModule.CopyField(battleView, arenaBattleView);
        // The original component is removed immediately, before ReInstance and Initialize run, so
        // the object carries only the arena view from here on.
        DestroyImmediate(battleView);
        arenaBattleView.ReInstance();
        // SetUIInit also sends the two panel requests in SetBattleTeam, so the panels fill in
        // asynchronously while the battle initializes.
        SetUIInit();

        // The back reference is set before Initialize so the arena view can call back into this
        // page, such as for the timer or the result messages, during setup.
        arenaBattleView.arenaResultView = this;
        AddBackComponents();
        
        // The battle is built as an ArenaBattle from the mission data currently held by the arena
        // service.
        CommonBattleInfo commonBattleInfo = new CommonBattleInfo(CommonBattleType.ArenaBattle, TeldatiaModuleManager.dataModule.arenaService.mMissionData);
        yield return StartCoroutine(arenaBattleView.Initialize(commonBattleInfo));
    }

    private void SetUIInit()
    {
        // The win and lose effects are null-checked, but the four objects activated below are used
        // directly and must be assigned.
        if (WinEffect != null)
        {
            WinEffect.SetActive(false);
        }
        if (LoseEffect != null)
        {
            LoseEffect.SetActive(false);
        }
        PlayerInfoTop.SetActive(true);
        DefenderInfoTop.SetActive(true);
        TimeStatus.SetActive(true);
        PauseBtn.SetActive(true);
        SetBattleTeam();
    }

    private void SetBattleTeam()
    {
        // Sends two independent requests; each callback fills one panel, and a response of a
        // different packet type fails the as-cast and leaves that panel untouched.
        IArenaService arenaSV = dataModule.arenaService;
        arenaSV.GetArenaInfo((_resPacket) =>
        {
            Packet.ArenaInfoInitPacketRes arenaInfoInitPacketRes = _resPacket as Packet.ArenaInfoInitPacketRes;
            if (arenaInfoInitPacketRes != null)
            {
                GUIModule.SetupText(PlayerName, dataModule.playerService.Nickname);
                GUIModule.SetupText(PlayerPT, arenaInfoInitPacketRes.nowRankPoint.ToString());

                string playerIconTexturePath = "";
                playerIconTexturePath = dataModule.playerService.playerBattleIconName;
                GUIModule.SetTexture(PlayerIcon, playerIconTexturePath);

                // A player ranked 1 takes the class at index -1 instead of the class found from
                // rank points; for example, nowRanking 1 ignores nowRankPoint here, while
                // nowRanking 5 looks the class up by points.
                ArenaClassScoreData classData = arenaInfoInitPacketRes.nowRanking == 1 ? dataModule.arenaService.GetClassDataByIndex(-1) : dataModule.arenaService.GetClassData(arenaInfoInitPacketRes.nowRankPoint);
                GUIModule.SetSprite(PlayerBadge, dataModule.arenaService.GetBadgeSpriteName(arenaInfoInitPacketRes.nowRanking, classData));
                GUIModule.SetSprite(PlayerClassName, dataModule.arenaService.GetBadgeNickNameSprite(arenaInfoInitPacketRes.nowRanking, classData));
            }
        });

        // Points the service's record id at the selected rival before GetPlayerRecord is called,
        // and the callback fills the defender panel from that response.
        arenaSV.RecordPlayerId = arenaSV.SelectRivalPlayerId;
        arenaSV.GetPlayerRecord((_resPacket) =>
        {
            Packet.ArenaGetPlayerInfoPacketRes arenaGetPlayerInfoPacketRes = _resPacket as Packet.ArenaGetPlayerInfoPacketRes;
            if (arenaGetPlayerInfoPacketRes != null)
            {
                GUIModule.SetupText(DefenderName, arenaGetPlayerInfoPacketRes.playerBasicInfo.nickname);
                GUIModule.SetupText(DefenderPT, arenaGetPlayerInfoPacketRes.playerBasicInfo.rankPoint.ToString());
                // The defender icon comes from the first partner id that resolves to local partner
                // data; if none resolves, DefenderIcon keeps its previous texture.
                for (int i =0; i < arenaGetPlayerInfoPacketRes.playerBasicInfo.partnerId.Count;i++) 
                {
                    long partnerId = arenaGetPlayerInfoPacketRes.playerBasicInfo.partnerId[i];
                    PartnerData playerPartner = dataModule.partnerService.GetPartnerDataByID(partnerId);
                    if (playerPartner != null)
                    {
                        GUIModule.SetTexture(DefenderIcon, playerPartner.battleIcon);
                        break;
                    }
                }

                // Unlike the player side, the rival's class always comes from rank points, with no
                // special case for rank 1.
                ArenaClassScoreData classData = dataModule.arenaService.GetClassData(arenaGetPlayerInfoPacketRes.playerBasicInfo.rankPoint);
                GUIModule.SetSprite(DefenderBadge, dataModule.arenaService.GetBadgeSpriteName(arenaGetPlayerInfoPacketRes.playerBasicInfo.rank, classData));
                GUIModule.SetSprite(DefenderClassName, dataModule.arenaService.GetBadgeNickNameSprite(arenaGetPlayerInfoPacketRes.playerBasicInfo.rank, classData));
            }
        });
    }

    public void TimeAlarmInitAlarm()
    {
        // When the alarm fires, the match ends through GameOver; StageManager.instance must be an
        // ArenaBattleStageManager, or the cast throws.
        TimeAlarm.InitAlarm(180, () =>
        {
            ((ArenaBattleStageManager)StageManager.instance).GameOver();
        });
    }
   
    public void ShowVictoryMessage()
    {

        // Hides the battle controls first, then activates the end controller before calling it, so
        // the end sequence runs on an active object.
        HideBattleUI();
        BattleEndController.gameObject.SetActive(true);
        BattleEndController.ShowVictoryMessage();
        TimeStatus.GetComponent<Animator>().Play("AnimMoveOut");
    }

    public void ShowLoseMessage()
    {
        HideBattleUI();
        BattleEndController.gameObject.SetActive(true);
        BattleEndController.ShowLoseMessage();
        TimeStatus.GetComponent<Animator>().Play("AnimMoveOut");
    }

    private void HideBattleUI()
    {
        if (this.PlayerInfoTop != null) {   this.PlayerInfoTop.GetComponent<Animator>().Play("AnimMoveOut");        }
        if (this.DefenderInfoTop != null) {   this.DefenderInfoTop.GetComponent<Animator>().Play("AnimMoveOut");    }
        if (this.PauseBtn != null) {    this.PauseBtn.SetActive(false); }
        if (this.SpeedTop != null) { this.SpeedTop.SetActive(false); }
        // The three icons are checked in order, and the loop returns at the first one that is null
        // or inactive, so icons after it are not animated.
        ArenaHeroIcon[] heroIcons = new ArenaHeroIcon[3] { HeroIcon01, HeroIcon02, HeroIcon03 };
        foreach (ArenaHeroIcon icon in heroIcons)
        {
            if (icon == null || !icon.gameObject.activeInHierarchy)
                return;
            icon.gameObject.GetComponentInChildren<Animator>().Play("AnimMoveOut");
        }
    }

    public void OnClickPauseButton()
    {
        // PauseGame reports the resulting paused state, and the pause window follows it, so one
        // button both opens and closes the window.
        arenaBattleView.PauseGame((paused) =>
        {
            PauseWindow.SetActive(paused);
        });
    }

    public void OnClickToHome()
    {
        View.OpenHome(ArenaService.ChangeViewType.None);
    }

    public void OnClickQuitGame()
    {
        // Global time is resumed before the window closes and GameOver runs, so the end of the
        // match does not happen while timeModule still reports a global pause.
        TeldatiaModuleManager.timeModule.ResumeGlobalTime();
        PauseWindow.SetActive(false);
        ((ArenaBattleStageManager)StageManager.instance).GameOver();
    }

    public void OnClickSpeedUpButton()
    {
        
        // Only players with arenaSpeedUp equal to 1 cycle through all three steps; others cycle
        // through the first two. For example, from index 1 a regular player goes to (1+1)%2 = 0
        // (1.0x), while such a player goes to 2 (2.0x).
        bool issuperman = dataModule.playerService.vipData.arenaSpeedUp ==1;
        if (issuperman)
        {
            speedIndex = (speedIndex + 1) % 3;
        }
        else { speedIndex = (speedIndex + 1) % 2; }
        SetArenaSpeed(speedIndex);

        // Stores the new index so InitArenaSpeed restores the same speed in the next arena battle.
        TeldatiaModuleManager.playerPrefsModule.SetInt(ArenaService.PlayerPrefsKey_ARENA_SPEED_INDEX, speedIndex, true);
    }

    public void InitArenaSpeed()
    {
        // Reads the saved index and falls back to 0 (1.0x) when nothing is stored.
        int index = TeldatiaModuleManager.playerPrefsModule.GetInt(ArenaService.PlayerPrefsKey_ARENA_SPEED_INDEX, 0, true);
        SetArenaSpeed(index);
    }

    /// <summary>
    /// index must lie within 0..2, since Speed[index] throws otherwise; speedIndex is updated only
    /// after the stage manager has taken the new speed.
    /// </summary>
    private void SetArenaSpeed(int index)
    {
        for (int i = 0; i < this.SpeedObj.Length; i++)
        {
            this.SpeedObj[i].SetActive(i == index);
        }

        ArenaBattleStageManager stageManager = ((ArenaBattleStageManager)StageManager.instance);
        stageManager.BattleSpeedUp(Speed[index]);
        speedIndex = index;
        UnityEngine.Debug.Log("競技場遊戲速度:" + Speed[index]);
    }

    //自動暫停遊戲
    public void PauseGameFromPause()
    {
        if (CanAutoPauseGame())
        {
            OnClickPauseButton();
        }
        else
        {
            return;
        }
    }

    bool CanAutoPauseGame()
    {
        // An automatic pause is refused while time is already globally paused, before the arena
        // view exists, or while the stage manager disallows it, so PauseGame is never reached in
        // those states.
        if (TeldatiaModuleManager.timeModule.IsGlobalPaused) return false;
        if (arenaBattleView == null) return false;
        if (arenaBattleView.stageManager == null) return false;
        if (!arenaBattleView.stageManager.canAutoPause) return false;

        return true;
    }

    private void AddBackComponents()
    {
        // 暫停按鈕
        BackButtonCheck backCheck = null;
        // Makes sure PauseBtn carries both back-button components, reusing existing ones, and in
        // either case registers PauseGameFromPause as the pause event.
        if (PauseBtn != null)
        {
            backCheck = PauseBtn.GetComponent<BackButtonCheck>();

            if (backCheck == null)
            {
                backCheck = PauseBtn.AddComponent<BackButtonCheck>();
            }

            BackScreenEvent backScreen = PauseBtn.GetComponent<BackScreenEvent>();
            if (backScreen == null)
            {
                backScreen = PauseBtn.AddComponent<BackScreenEvent>();
                backScreen.SetupPauseEvent(PauseGameFromPause);
            }
            else
            {
                backScreen.SetupPauseEvent(PauseGameFromPause);
            }
        }

        // 暫停視窗
        if (PauseWindow != null)
        {
            // The window's BtnBack child gets a BackButtonCheck too; if the child is missing, this
            // step is skipped.
            Transform backButtonTrans = PauseWindow.transform.FindChild("BtnBack");
            if (backButtonTrans != null)
            {
                backCheck = backButtonTrans.gameObject.GetComponent<BackButtonCheck>();
                if (backCheck == null)
                {
                    backCheck = backButtonTrans.gameObject.AddComponent<BackButtonCheck>();
                }
            }
            // A new UIPanel with depth 2100 is inserted between the window and its former parent,
            // so the window draws at that panel's depth; every call of this method adds another
            // such panel.
            UIPanel panel = NGUITools.AddChild<UIPanel>(PauseWindow.transform.parent.gameObject);
            panel.depth = 2100;
            PauseWindow.transform.parent = panel.transform;
        }
    }

}
