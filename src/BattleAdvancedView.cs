/*
 * Runs the advanced tutorial battle on top of BattleView. Initialize stores the battle data,
 * builds a fixed three-hero team with its equipment and treasures, and creates the stage manager,
 * team and monsters. It then wires the pause, quit and back buttons, hides the battle UI, disables
 * input and hands control to the stage manager's StartBattleAdvanced coroutine. The pause button
 * and the skip window's back button both go through PauseGame to show or hide the skip window;
 * quit resumes time and finishes the tutorial. The stageManager field set in Initialize is shared
 * by the button handlers, the back-key pause check and OnDestroy.
 */
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View;
using Packet;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleAdvancedView: BattleView {
    public BattleAdvancedViewTop battleAdvancedViewTop;
    
    /// <summary>
    /// Filled by the Create methods: each hero adds six equipment entries and one treasure, so
    /// these lists grow with every call.
    /// </summary>
    public List<Equipment> equipList = new List<Equipment>();
    public List<Treasure> treasureList = new List<Treasure>();
    public List<HolyTreasure> holyTreasureList = new List<HolyTreasure>();

    BattleAdvancedStageManager stageManager;

    /// <summary>
    /// Only claims the static instance when it is empty, so an existing view keeps it.
    /// </summary>
    public void ReInstance()
    {
        if (BattleAdvancedView.instance == null)
        {
            BattleAdvancedView.instance = this;
        }
    }

    private void OnDestroy()
    {
        instance = null;

        // Puts Time.timeScale back to normal speed in case the battle left it changed.
        Time.timeScale = 1;
        //旗標 關閉後才會消失 ex heroCreator
        if (stageManager != null) {
            
            // The stage manager has its own GameObject, so it is removed together with the view;
            // true allows destroying assets.
            DestroyImmediate(stageManager.gameObject, true);
        }
                
    }
	//模仿 BattleView
	public override IEnumerator Initialize(object param) {
        
        // param must be a CommonBattleInfo whose param holds a MissionData; both casts throw
        // otherwise.
        CommonBattleInfo battleInfo = (CommonBattleInfo)param;
        
        GetBattleModel().SetData(battleInfo);

        MissionData missionData = (MissionData)battleInfo.param;

        TeldatiaModuleManager.dataModule.battleService.mMissionData = missionData;

        // Sets a locally built response whose only assigned value is a fixed battleId.
        TeldatiaModuleManager.dataModule.battleService.mBattlePacketRes = new Packet.BattlePacketRes() {

            battleId = 123456789

        };

        // Must run before BattleInitializer, which is passed dataModule.teamService.team.
        CreateTutorialTeam();

        yield return StartCoroutine(BattleInitializer(dataModule.teamService.team));

        SetHeroIcon();

        // The cast needs StageManager.instance to be a BattleAdvancedStageManager. The button
        // handlers, the pause check and OnDestroy all use this field.
        stageManager = (BattleAdvancedStageManager) StageManager.instance;
        SetClickedButton();
        // Input and the battle UI start switched off; OnClickQuitGame re-enables input.
        stageManager.EnableInput(false);
        SetClickedUIActived(false);

        LoadingAnimation.Close();

        //幫SkipTeachingWindow增加屬性。
        AddBackComponents();

        // Started without waiting, so Initialize ends while the tutorial sequence keeps running.
        StartCoroutine(stageManager.StartBattleAdvanced());
    }
    IEnumerator BattleInitializer(Partner[] team) {
        // This local stageManager shadows the field, which is only assigned later in Initialize.
        GameObject stageGb = new GameObject("StageManager");
        BattleAdvancedStageManager stageManager = stageGb.AddComponent<BattleAdvancedStageManager>();
        
        
        yield return StartCoroutine(stageManager.BattleLoading());
        yield return StartCoroutine(ActorManager.instance.CreateTeamRoutine(team));

        RoundData[] roundGroup = BattleModel.instance.GetRoundDataArray();
        // Monsters are created with an empty rewards array.
        long[] rewards = new long[0];
        yield return StartCoroutine( ActorManager.instance.CreateMonsters(roundGroup, rewards));
    }
    void SetHeroIcon()
    {
        HeroIcon[] heroIcons = actorUI.icons;

    }

    public override void SetClickedUIActived(bool active)
    {
        
        this.pauseUI.SetShow(active);
        this.actorUI.SetShow(active);
        // timeAlarm can be missing, so it is only toggled when present.
        if(stageUI.timeAlarm !=null)
            stageUI.timeAlarm.gameObject.SetActive(active);
        this.skillUI.SetShow(active);
        this.modeUI.SetShow(active);
    }

    public void ShowTeaching(int Step) {
        // Without a Teaching overlay the call does nothing.
        if (battleAdvancedViewTop.Teaching == null)
        {
            return;
        }

        battleAdvancedViewTop.Teaching.gameObject.SetActive(true);

        battleAdvancedViewTop.Teaching.ShowPage(Step);
    }

    
    public void SetClickedButton()
    {
        // EventDelegate.Set replaces any existing onClick handlers instead of adding to them.
        EventDelegate.Set(pauseUI.pauseButton.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnClickPauseButton));
        EventDelegate.Set(battleAdvancedViewTop.SkipTeachingWindowQuitBtn.onClick, new EventDelegate.Callback(this.OnClickQuitGame));
        // The skip window's back button routes to the same handler as the pause button.
        EventDelegate.Set(battleAdvancedViewTop.SkipTeachingWindowwBackBtn.onClick, new EventDelegate.Callback(this.OnClickPauseButton));
    }

    public void OnClickPauseButton() {
       
        // PauseGame reports whether the game ended up paused. The skip window is shown when it did
        // and hidden otherwise.
        PauseGame(delegate(bool paused) {
            //如果不是遊戲暫停，就是返回暫停畫面
            if (battleAdvancedViewTop.SkipTeachingWindow !=null) {
                battleAdvancedViewTop.SkipTeachingWindow.SetActive(paused);
            }
        });

        
    }

    public void OnClickQuitGame()
    {
        // Order: resume global time, pause the hero, call NonStopMonster(true) and re-enable
        // input, then call BattleTutorialFinish.
        TeldatiaModuleManager.timeModule.ResumeGlobalTime();

        ActorManager.instance.GetUseHero().Pause();
        stageManager.NonStopMonster(true);
        stageManager.EnableInput(true);

        stageManager.BattleTutorialFinish();
        
    }

    void CreateTutorialTeam() {
        Partner niyaNormal = CreateNiya();
        Partner serreyaNormal = CreateSerreya();
        Partner fiatNormal = CreateFiat();
        

        // Four slots with only the first three filled; slot 3 stays null.
        Partner[] normalTeam = new Partner[4];
        normalTeam[0] = niyaNormal;
        normalTeam[1] = serreyaNormal;
        normalTeam[2] = fiatNormal;
        dataModule.teamService.team = normalTeam;

    }

    Partner CreateNiya() {
        Partner niya = new Partner();
        niya.id = 2101000001;
        niya.lv = 60;
        niya.exp = 0;
        niya.starRank = 4;
        niya.TalentPoint = 0;
        niya.treasureSid = 3000;
        niya.equipmentSids.AddRange(new int[] { 1720010585, 1720010592, 1720010599, 1720010606, 1720010613, 1720010620 });
        
        // Talent trees for sequences 1 to 20: sequence 1 is at lv 1 and the other 19 are at lv 0,
        // all with starRank 1.
        for (int i = 1; i <= 20; i++) {
            if (i == 1) {
                niya.talentTrees.Add(new TalentTree() { lv = 1, sequence = i, starRank = 1 });
            }
            else {
                niya.talentTrees.Add(new TalentTree() { lv = 0, sequence = i, starRank =1 });
            }
        }
        //建立裝備 sid +2000
        for (int i = 0; i < niya.equipmentSids.Count; i++) {

            // sid is 2000 plus the slot index, so the six entries use sids 2000 to 2005. equipId
            // is the matching entry of equipmentSids.
            equipList.Add(new Equipment() {
                sid = 2000 + i,
                equipId = niya.equipmentSids[i],
                isIdentify = 1
            });
        }
        // The treasure id matches niya.treasureSid (3000); CreateSerreya and CreateFiat use 3001
        // and 3002.
        Treasure treasure = new Treasure();
        treasure.id = 3000;
        treasure.treasureId = 1001;
        treasure.starRank = 7;
        treasureList.Add(treasure);

        return niya;
    }

    Partner CreateSerreya()
    {
        // Same layout as CreateNiya, with its own ids and treasure 3001.
        Partner serreya = new Partner();
        serreya.id = 2102000008;
        serreya.lv = 60;
        serreya.exp = 0;
        serreya.starRank = 4;
        serreya.TalentPoint = 0;
        serreya.treasureSid = 3001;
        serreya.equipmentSids.AddRange(new int[] { 1720011208, 1720011201, 1720011194, 1720011187, 1720011180, 1720011173 });

        for (int i = 1; i <= 20; i++)
        {
            if (i == 1)
            {
                serreya.talentTrees.Add(new TalentTree() { lv = 1, sequence = i, starRank = 1 });
            }
            else
            {
                serreya.talentTrees.Add(new TalentTree() { lv = 0, sequence = i, starRank = 1 });
            }
        }
        //建立裝備 sid +2000
        for (int i = 0; i < serreya.equipmentSids.Count; i++)
        {

            equipList.Add(new Equipment()
            {
                sid = 2000 + i,
                equipId = serreya.equipmentSids[i],
                isIdentify = 1
            });
        }
        Treasure treasure = new Treasure();
        treasure.id = 3001;
        treasure.treasureId = 2008;
        treasure.starRank = 7;
        treasureList.Add(treasure);

        return serreya;
    }
    Partner CreateFiat()
    {
        // Same layout as CreateNiya, with its own ids and treasure 3002.
        Partner fiat = new Partner();
        fiat.id = 2102000020;
        fiat.lv = 60;
        fiat.exp = 0;
        fiat.starRank = 4;
        fiat.TalentPoint = 0;
        fiat.treasureSid = 3002;
        fiat.equipmentSids.AddRange(new int[] { 1720010914, 1720010907, 1720010900, 1720010893, 1720010886, 1720010879});

        for (int i = 1; i <= 20; i++)
        {
            if (i == 1)
            {
                fiat.talentTrees.Add(new TalentTree() { lv = 1, sequence = i, starRank = 1 });
            }
            else
            {
                fiat.talentTrees.Add(new TalentTree() { lv = 0, sequence = i, starRank = 1 });
            }
        }
        //建立裝備 sid +2000
        for (int i = 0; i < fiat.equipmentSids.Count; i++)
        {

            equipList.Add(new Equipment()
            {
                sid = 2000 + i,
                equipId = fiat.equipmentSids[i],
                isIdentify = 1
            });
        }
        Treasure treasure = new Treasure();
        treasure.id = 3002;
        treasure.treasureId = 2020;
        treasure.starRank = 7;
        treasureList.Add(treasure);

        return fiat;
    }

    /// <summary>
    /// 從暫停UI關閉時執行此
    /// </summary>
    private void PauseGameFromPause()
    {
        // Reached through BackScreenEvent; it only toggles the pause when CanAutoPauseGame allows
        // it.
        if (CanAutoPauseGame()){
            OnClickPauseButton();
        }
    }

    /// <summary>
    /// 在特殊演出時無法繼續暫停遊戲
    /// </summary>
    /// <returns></returns>
    private bool CanAutoPauseGame()
    {
        //遊戲暫停/結束 不給二次暫停
        if (TeldatiaModuleManager.timeModule.IsGlobalPaused) return false;

        //沒有小戰想要我不想讓他暫停
        if (stageManager == null) return false;
        // Any failed check blocks the pause, including a missing AdvancedEvent or canAutoPause
        // being off.
        if (stageManager.AdvancedEvent == null) return false;
        if (!stageManager.canAutoPause) return false;

        return true;
    }

    /// <summary>
    /// 在教學版中使用按下任意建的功能
    /// </summary>
    private void AddBackComponents()
    {
        BackButtonCheck backButtonCheck = null;
        if (pauseUI.pauseButton != null)
        {
            backButtonCheck = pauseUI.pauseButton.GetComponent<BackButtonCheck>();
            // The component is added only when the pause button lacks one, so repeated calls do
            // not stack it.
            if (backButtonCheck == null) backButtonCheck = pauseUI.pauseButton.AddComponent<BackButtonCheck>();//加入物件

            BackScreenEvent back = this.gameObject.GetComponent<BackScreenEvent>();
            if (back == null)
            {
                back = this.gameObject.AddComponent<BackScreenEvent>();//加入按鈕事件
                // Both branches register PauseGameFromPause as the back handler.
                back.SetupPauseEvent(PauseGameFromPause);
            }
            else
            {
                back.SetupPauseEvent(PauseGameFromPause);
            }
        }

       //執行時會發現被tweenScale影響所以打包一層解決問題
        UIPanel parent = NGUITools.AddChild<UIPanel>(this.battleAdvancedViewTop.SkipTeachingWindow.transform.parent.gameObject);
        // Depth 2100 sets the wrapper's drawing order among NGUI panels.
        parent.depth = 2100;
        // The skip window moves under the wrapper, which itself sits in the window's original
        // parent.
        this.battleAdvancedViewTop.SkipTeachingWindow.transform.parent = parent.transform;
    }
}
