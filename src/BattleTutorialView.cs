/*
 * Runs the tutorial version of the battle view. Initialize stores the battle info and mission data
 * and sets a fixed battle id. It builds a one-member team from hard-coded partner data and creates
 * a tutorial stage manager that loads the team and monsters. It then gives the heroes automatic
 * AI, hides the clickable battle UI, disables input and starts the stage manager's tutorial
 * coroutine. The pause button and the skip window's buttons are rebound to pause and quit
 * handlers, and the back key pauses only when CanAutoPauseGame allows it. OnDestroy clears the
 * shared instance, restores time scale and destroys the stage manager's object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Packet;
using System.Linq;

public class BattleTutorialView : BattleView
{
    public BattleTutorialViewTop battleTutorialViewTop = null;
    BattleTutorialStageManager stageManager;
    /// <summary>
    /// Takes over BattleView.instance only when no view holds it; BattleTutorialViewTop calls this
    /// after swapping in this component.
    /// </summary>
    public void ReInstance() {
        if (BattleView.instance == null)
        {
            BattleView.instance = this;
        }
    }
    void OnDestroy()
    {
        // Clears the shared view reference and sets time scale back to 1, so a paused or slowed
        // tutorial does not carry over.
        BattleView.instance = null;
        Time.timeScale = 1f;
        if (stageManager != null)
        {
            // Passing true lets DestroyImmediate remove the object even if it is an asset.
            Object.DestroyImmediate(stageManager.gameObject, true);
        }
    }

    public override IEnumerator Initialize(object param)
    {
        CommonBattleInfo cbi = (CommonBattleInfo)param;
        GetBattleModel().SetData(cbi);

        //mission data
        MissionData missionData = (MissionData)cbi.param;
        TeldatiaModuleManager.dataModule.battleService.mMissionData = missionData;
        // A locally built battle result with a fixed battleId.
        TeldatiaModuleManager.dataModule.battleService.mBattlePacketRes = new Packet.BattlePacketRes() {
            battleId = 123456789
        };

        // The team must be stored before BattleInitializer reads dataModule.teamService.team.
        CreateTutorialTeam();

        yield return StartCoroutine(BattleInitializer(dataModule.teamService.team));

        SetHeroAi();

        SetHeroIcon();

        // BattleInitializer has already added the tutorial stage manager; the cast needs
        // StageManager.instance to be of that type.
        stageManager = (BattleTutorialStageManager)StageManager.instance;

        SetClickedButton();

      
        // Input and the clickable UI start disabled; the stage manager's tutorial coroutine is
        // started last, after loading is closed and the back handlers are added.
        stageManager.EnableInput(false);
        SetClickedUIActived(false);
        
        LoadingAnimation.Close();

        AddBackComponents();

        StartCoroutine(stageManager.StartBattleTutorial());
    }

    IEnumerator BattleInitializer(Partner[] team)
    {
        // A new object hosts the stage manager; loading, team creation and monster creation then
        // run in this order, each awaited.
        GameObject stageGb = new GameObject("StageManager");
        var stageManager = stageGb.AddComponent<BattleTutorialStageManager>();

        yield return StartCoroutine(stageManager.BattleLoading());

        yield return StartCoroutine(ActorManager.instance.CreateTeamRoutine(team));

        RoundData[] roundGroup = BattleModel.instance.GetRoundDataArray();
        // No rewards are passed to monster creation.
        long[] rewards = new long[] { };

        yield return StartCoroutine(ActorManager.instance.CreateMonsters(roundGroup, rewards));
    }

    void SetHeroAi() {
        // Checks all four hero slots and skips the empty ones; the same AI array is passed as both
        // of the first two arguments.
        for (int i = 0; i < 4; ++i)
        {
            Hero hero = ActorManager.instance.prepHeros[i];

            if (hero == null)
            {
                continue;
            }

            hero.InitAiData(GetAiData(hero), GetAiData(hero), (int)OutSideData.ControllerType.Auto);
        }
    }

    AIData[] GetAiData(Hero hero) {
        JobData jobData = hero.GetPartnerData().jobType;
        int id = -1;

        // Job id 1 maps to AI group 107, and ids 2 and 3 map to 108; any other id leaves -1, and
        // the result holds only AI entries whose aiGroup is -1.
        switch(jobData.id)
        {
            case 1:
                id = 107;
                break;
            case 2:
                id = 108;
                break;
            case 3:
                id = 108;
                break;
        }
        var allAIs = TeldatiaModuleManager.dataModule.LoadSourceData<AIData>();
        return allAIs.Where(x => x.aiGroup == id).ToArray();
    }

    void SetHeroIcon() {
        HeroIcon[] icons = this.actorUI.icons;

        foreach (var icon in icons) {
            // Adds the tutorial icon behaviour to every hero icon.
            icon.gameObject.AddComponent<BattleTutorialHeroIcon>();
        }
    }

    //override battleview
    public override void SetClickedUIActived(bool active)
    {
        pauseUI.SetShow(active);
        actorUI.SetShow(active);
        // Only the time alarm is null-checked; the other UI parts are used directly.
        if (stageUI.timeAlarm != null) stageUI.timeAlarm.gameObject.SetActive(active);
        skillUI.SetShow(active);
        modeUI.SetShow(active);
    }

    public void ShowTeaching() {
        // Does nothing when no teaching page is assigned.
        if (battleTutorialViewTop.Teaching == null) return;

        battleTutorialViewTop.Teaching.gameObject.SetActive(true);

        battleTutorialViewTop.Teaching.ShowPage();
    }

    public void SetClickedButton()
    {
        EventDelegate.Set(pauseUI.pauseButton.GetComponent<UIButton>().onClick, OnClickPauseButton);
        EventDelegate.Set(battleTutorialViewTop.SkipTeachingWindowQuitBtn.onClick, OnClickQuitGame);
        EventDelegate.Set(battleTutorialViewTop.SkipTeachingWindowwBackBtn.onClick, OnClickPauseButton);

        // The soul bar's fill starts empty.
        skillUI.soulBar.sprite.fillAmount = 0;
    }

    public void OnClickPauseButton()
    {
        // The skip window follows the paused flag passed to the callback; its back button is bound
        // to this same handler.
        PauseGame(delegate (bool paused) {
            if (battleTutorialViewTop.SkipTeachingWindow != null)
                battleTutorialViewTop.SkipTeachingWindow.SetActive(paused);
        });
    }
    public void OnClickQuitGame()
    {
        // Global time is resumed first, since quitting is done from the paused state.
        TeldatiaModuleManager.timeModule.ResumeGlobalTime();
        TeldatiaModuleManager.dataModule.tutorialService.QuitBattleTutorialFromPause();

        stageManager.BattleTutorialFinish();
    }

    void CreateTutorialTeam() {
        // Only slot 0 is filled; SetHeroAi and other code skip the null slots.
        Partner[] team = new Partner[] {CreatePhysicPartner(), null, null, null};
        dataModule.teamService.team = team;
    }

    public List<Equipment> equipList = new List<Equipment>();
    public List<Treasure> treasureList = new List<Treasure>();
    public List<HolyTreasure> holyTreasureList = new List<HolyTreasure>();

    Partner CreatePhysicPartner()
    {
        Partner partner = new Partner();
        // The treasureSid 3000 and holyTreasureSid 4000 match the ids of the Treasure and
        // HolyTreasure built below.
        partner.id = 2101000001;
        partner.lv = 60;
        partner.exp = 0;
        partner.starRank=4;
        partner.TalentPoint=0;
        partner.treasureSid = 3000;
        partner.holyTreasureSid = 4000;

        partner.equipmentSids.AddRange(new int[] { 1720010585, 1720010592, 1720010599, 1720010606, 1720010613, 1720010620 });
        // Twenty talent entries with sequence 1 to 20; only the first has level 1.
        for (int i = 1; i <= 20; ++i)
        {
            if(i == 1)
            partner.talentTrees.Add(new TalentTree() { lv = 1, sequence = i, starRank = 1 });
            else
            partner.talentTrees.Add(new TalentTree() { lv = 0, sequence = i, starRank = 1 });
        }

        for (int i = 0; i < partner.equipmentSids.Count; ++i) {
            // The six equipment ids get sids 2000 to 2005, each paired with equipmentSids at the
            // same index.
            equipList.Add(new Equipment() { sid = 2000 + i, equipId = partner.equipmentSids[i],isIdentify =1});
        }

        Treasure treasure = new Treasure() { id = 3000, treasureId = 1001, starRank = 7 };
        treasureList.Add(treasure);

        HolyTreasure htreasure = new HolyTreasure() { id = 4000, holyTreasureId = 1003 };
        holyTreasureList.Add(htreasure);

        return partner;
    }

    void PauseGameFromPause()
    {
        // Reached through the back-screen pause event; it pauses only when CanAutoPauseGame
        // returns true.
        if (CanAutoPauseGame())
        {
            OnClickPauseButton();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Returns true only when global time is not paused, the stage manager and its tutorial event
    /// exist, and canAutoPause is set.
    /// </summary>
    bool CanAutoPauseGame()
    {
        if (TeldatiaModuleManager.timeModule.IsGlobalPaused)
        {
            return false;
        }

        if (stageManager == null)
        {
            return false;
        }

        if (stageManager.tutorialEvent == null)
        {
            return false;
        }

        if (!stageManager.canAutoPause)
        {
            return false;
        }

        return true;
    }

    void AddBackComponents()
    {
        BackButtonCheck backBtnCheck = null;
        if (pauseUI.pauseButton != null)
        {
            backBtnCheck = pauseUI.pauseButton.GetComponent<BackButtonCheck>();

            if (backBtnCheck == null)
            {
                backBtnCheck = pauseUI.pauseButton.AddComponent<BackButtonCheck>();
            }

            // The pause event is set whether the BackScreenEvent was found or newly added.
            var backScreen = base.gameObject.GetComponent<BackScreenEvent>();
            if (backScreen == null)
            {
                backScreen = base.gameObject.AddComponent<BackScreenEvent>();
                backScreen.SetupPauseEvent(PauseGameFromPause);
            }
            else
            {
                backScreen.SetupPauseEvent(PauseGameFromPause);
            }

        }
        //暫停畫面 depth修正(往下修) 在新手教學mask底下
        var myPanel = NGUITools.AddChild<UIPanel>(battleTutorialViewTop.SkipTeachingWindow.transform.parent.gameObject);
        // A new panel is created under the skip window's old parent, and the window is moved into
        // it, so it draws at depth 2100.
        myPanel.depth = 2100;
        battleTutorialViewTop.SkipTeachingWindow.transform.parent = myPanel.transform;
    }
}
