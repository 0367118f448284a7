/*
 * Tracks tutorial progress as an integer step plus an advanced-tutorial state, and derives its
 * gate properties from thresholds on that step. Init seeds both values without reporting them.
 * Every later change through the progress setter sends SetTutorialProgressPacket, and reaching
 * 1300 also ends the tutorial business store. Battle-tutorial steps only ever raise progress, up
 * to 10. CheckProgress reconciles a stored step of 10 or more with the progress of three mission
 * lists, and battle-tutorial completion is reported to the server by type, with success remembered
 * in player prefs.
 */
using System;
using System.Linq;
using UnityEngine;
using Packet;

public class TutorialService : ServiceBase, ITutorialService
{
    private const long FIRST_STORY_ID = 1100010100L;

    private const long SECOND_MISSION_ID = 1300000001L;

    private const long BATTLE_MISSION_ID = 1300000425L;

    private const long BATTLE_ADVANCED_MISSION_ID = 1300001135L;

    private const int STEP_10 = 10;

    private const int NEW_PLAYER = -1;

    private const int OLD_PLAYER = 0;

    private int _progress;

    /// <summary>
    /// Starts at -2 until Init runs. The values 0 and -1 count as unsent in
    /// CheckAndSendBattleTutorial, it becomes 1 once sent, and isAdvancedTutorial is true only at
    /// 0.
    /// </summary>
    private int advanced = -2;

    public int progress
    {
        get
        {
            return this._progress;
        }
        set
        {
            // A packet goes out only when the value actually changes, so assigning the current
            // step sends nothing.
            if (this._progress != value)
            {
                this._progress = value;
                this.SetProgressAction(this._progress);
            }
        }
    }

    public bool isHomepageLaunch
    {
        get
        {
            // Gate thresholds work on the same step: at 60, isHomepageLaunch is false,
            // isFirstNodeTutorial is false, isLockSheamey is false and isChangeNameTutorial is
            // true.
            return this.progress >= 80;
        }
    }

    public bool isFirstStoryTutorial
    {
        get
        {
            return this.progress < STEP_10;
        }
    }

    public bool isSecondStoryTutorial
    {
        get
        {
            return this.progress == STEP_10;
        }
    }

    public bool isAdvancedTutorial
    {
        get
        {
            return this.advanced == 0;
        }
    }

    public bool isFirstNodeTutorial
    {
        get
        {
            return this.progress <= 50;
        }
    }

    public bool isLockSheamey
    {
        get
        {
            return this.progress < 60;
        }
    }

    public bool isChangeNameTutorial
    {
        get
        {
            return this.progress < 100;
        }
    }

    public bool isOpenBattleFailGuideWindow
    {
        get
        {
            return this.progress > 200;
        }
    }

    public MissionData battleTutorialMissionData { get; protected set; }

    public MissionData battleAdvancedMissionData { get; protected set; }

    public void Init(int value, int advancedValue)
    {
        MissionData[] missionDatas = this.dataModule.LoadSourceData<MissionData>();
        // Writes the backing field so that loading the saved step does not send a progress packet
        // back.
        this._progress = value;
        this.advanced = advancedValue;
        // Either mission is null when the table has no row with that id.
        this.battleTutorialMissionData = missionDatas.FirstOrDefault((MissionData x) => x.id == BATTLE_MISSION_ID);
        this.battleAdvancedMissionData = missionDatas.FirstOrDefault((MissionData x) => x.id == BATTLE_ADVANCED_MISSION_ID);
    }

    public long FindFirstStoryId()
    {
        return FIRST_STORY_ID;
    }

    public MissionData FindSecondMissionData()
    {
        return this.dataModule.LoadSourceData<MissionData>().FirstOrDefault((MissionData x) => x.id == SECOND_MISSION_ID);
    }

    public void CompleteBattleTutorial()
    {
        // Raises progress to at least 10, which sends the progress packet, before switching to the
        // second mission's story view.
        this.QuitBattleTutorialFromReport();
        MissionData data = this.FindSecondMissionData();
        ViewManager.Inst.CurrentView.gameObject.name = ViewManager.Inst.CurrentView.gameObject.name + "(Clone)";
        TeldatiaModuleManager.guiModule.ChangeViewToStory(data, true);
    }

    public void CompleteFirstStoryTutorial()
    {
        // Sets the step to 1 regardless of its current value.
        this.progress = 1;
    }

    public void CompleteSecondStoryTutorial()
    {
        // Only raises the step: 10 becomes 20, while 35 stays 35.
        if (this.progress <= 20)
        {
            this.progress = 20;
        }
    }

    public bool IsBattleFromAccountView { get; set; }

    public CommonBattleType BattleTutorialType { get; set; }

    public void CheckAndSendBattleTutorial(int type)
    {
        switch (type)
        {
            case 0:
                // The prefs flag is set only by a successful response, so after a failure the next
                // call for type 0 sends again.
                bool isBattleTutorialSent = TeldatiaModuleManager.playerPrefsModule.GetBool("BattleTutorialStateKey", false, true);
                if (!isBattleTutorialSent)
                {
                    INetworkModule networkModule = TeldatiaModuleManager.networkModule;
                    CompleteBattleTutorialPacket completeBattleTutorialPacket = new CompleteBattleTutorialPacket();
                    completeBattleTutorialPacket.tutorialType = type;
                    // The handler is registered before the packet is sent; both types share it, so
                    // it sets the same prefs key.
                    networkModule.AddPacketHandler<CompleteBattleTutorialPacketRes>(new Action<CompleteBattleTutorialPacketRes>(this.OnCommonBattleTypeRes), 1);
                    networkModule.SendPacket(completeBattleTutorialPacket, true);
                }
                break;
            case 1:
                // For type 1, advanced is set to 1 as soon as the packet is sent, not on the
                // response, so it is not resent this session even if the server returns an error.
                // Any other type does nothing.
                bool isAdvancedUnsent = this.advanced == 0 || this.advanced == -1;
                if (isAdvancedUnsent)
                {
                    INetworkModule networkModule2 = TeldatiaModuleManager.networkModule;
                    CompleteBattleTutorialPacket completeBattleTutorialPacket2 = new CompleteBattleTutorialPacket();
                    completeBattleTutorialPacket2.tutorialType = type;
                    networkModule2.AddPacketHandler<CompleteBattleTutorialPacketRes>(new Action<CompleteBattleTutorialPacketRes>(this.OnCommonBattleTypeRes), 1);
                    networkModule2.SendPacket(completeBattleTutorialPacket2, true);
                    this.advanced = 1;
                }
                break;
        }
    }

    public void OnCommonBattleTypeRes(CompleteBattleTutorialPacketRes resPacket)
    {
        if (resPacket.errorCode != 0)
        {
            // On a non-zero error code, shows an error window that includes the code and leaves
            // the prefs flag unset.
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, this.dataModule.GetGameText("ERROR_WINDOW_TITLE", new object[0]), this.dataModule.GetGameText("UNKNOWN_ERROR", new object[]
            {
                resPacket.errorCode
            }), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
        }
        else
        {
            TeldatiaModuleManager.playerPrefsModule.SetBool("BattleTutorialStateKey", true, true);
        }
    }

    public void CompleteChangeNameTutorial()
    {
        this.progress = 100;
    }

    public void ChangeViewBySystemId(SystemIdEnum systemIdEnum)
    {
        // Clears the previous-view history before any navigation.
        ViewManager.ClearPrevViewIds();
        SystemIdEnum systemIdEnum2 = systemIdEnum;
        if (systemIdEnum2 == SystemIdEnum.BUSINESSMAN)
        {
            // If the travel store is already open, navigates at once. Otherwise it requests a
            // tutorial business store, saves that store's id and end time, and then navigates; an
            // error response leaves the view unchanged.
            if (TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen())
            {
                TeldatiaModuleManager.guiModule.ChangeViewBySystemId(SystemIdEnum.BUSINESSMAN);
            }
            else
            {
                INetworkModule networkModule = TeldatiaModuleManager.networkModule;
                networkModule.AddPacketHandler<GetTutorialBusinessPacketRes>(delegate (GetTutorialBusinessPacketRes res)
                {
                    if (res.errorCode == 0)
                    {
                        IStoreService storeService = this.dataModule.storeService;
                        storeService.SaveTravelStoreEndTime(res.businessStoreId, res.endTime);
                        TeldatiaModuleManager.guiModule.ChangeViewBySystemId(SystemIdEnum.BUSINESSMAN);
                    }
                }, 1);
                networkModule.SendPacket(new GetTutorialBusinessPacket(), true);
            }
        }
        else
        {
            TeldatiaModuleManager.guiModule.ChangeViewBySystemId(systemIdEnum);
        }
    }

    public void QuitBattleTutorialFromPause()
    {
        // Counts a pause quit only inside the battle range from 2 to 10: 4 becomes 5 and 10
        // becomes 11, while 1 and 12 are left unchanged.
        if (this.progress > STEP_10)
        {
            return;
        }
        if (this.progress >= 2)
        {
            this.progress++;
        }
    }

    public void QuitBattleTutorialFromReport()
    {
        // Quitting from the report screen jumps any step of 10 or less straight to 10.
        if (this.progress <= STEP_10)
        {
            this.progress = STEP_10;
        }
    }

    public void SetBattleTutorialFromStep(BattleTutorialProcess.tutorialStage step)
    {
        // Each stage sets its step only when progress is at or below it: at 5, RollFinish leaves 5
        // but AttackFinish sets 6. Steps above 10 are ignored.
        if (this.progress <= STEP_10)
        {
            switch (step)
            {
                case BattleTutorialProcess.tutorialStage.MoveFinish:
                    if (this.progress <= 2)
                    {
                        this.progress = 2;
                    }
                    break;
                case BattleTutorialProcess.tutorialStage.RollFinish:
                    if (this.progress <= 4)
                    {
                        this.progress = 4;
                    }
                    break;
                case BattleTutorialProcess.tutorialStage.AttackFinish:
                    if (this.progress <= 6)
                    {
                        this.progress = 6;
                    }
                    break;
                case BattleTutorialProcess.tutorialStage.UltFinish:
                    if (this.progress <= 8)
                    {
                        this.progress = 8;
                    }
                    break;
            }
        }
    }

    private void SetProgressAction(int value)
    {
        int progressId = value;
        // Step 1300 also ends the tutorial business store and clears the saved store key; the
        // progress packet is sent in every case.
        if (progressId == 1300)
        {
            TeldatiaModuleManager.networkModule.SendPacketWithoutTimeout(new EndTutorialBusinessPacket());
            TeldatiaModuleManager.dataModule.storeService.ClearTravelStoreKey();
        }
        TeldatiaModuleManager.networkModule.SendPacketWithoutTimeout(new SetTutorialProgressPacket
        {
            progressId = value
        });
    }

    public void CheckProgress()
    {
        // Reassigning through the setter sends the corrected step only when reconciliation changed
        // it.
        this.progress = this.CheckProgressOfServer(this._progress);
    }

    private int CheckProgressOfServer(int value)
    {
        // Steps below 10 and int.MaxValue pass through unchanged.
        if (value >= STEP_10 && value < int.MaxValue)
        {
            MissionListData[] missionListDatas = this.dataModule.LoadSourceData<MissionListData>();
            MissionListData missionListData = missionListDatas.FirstOrDefault((MissionListData x) => x.id == 3000010001L);
            Packet.MissionList missionList = missionListData.MissionList();
            int firstListProgress = (missionList != null) ? missionList.progress : 0;
            MissionListData missionListData2 = missionListDatas.FirstOrDefault((MissionListData x) => x.id == 3005010001L);
            Packet.MissionList missionList2 = missionListData2.MissionList();
            int secondListProgress = (missionList2 != null) ? missionList2.progress : 0;
            MissionListData missionListData3 = missionListDatas.FirstOrDefault((MissionListData x) => x.id == 3000010002L);
            Packet.MissionList missionList3 = missionListData3.MissionList();
            int thirdListProgress = (missionList3 != null) ? missionList3.progress : 0;
            // Each combination of list progress defines a band, and a stored step outside that
            // band resets to the band's floor. With lists at (2,0,0), 45 becomes 30 while 35
            // stays; with all lists at 0, any step of 20 or more falls back to 10.
            if (firstListProgress == 0 && secondListProgress == 0 && thirdListProgress == 0)
            {
                if (value >= 20)
                {
                    return STEP_10;
                }
                return value;
            }
            else
            {
                if (firstListProgress == 1 && secondListProgress == 0 && thirdListProgress == 0)
                {
                    if (value >= 30 || value < 20)
                    {
                        return 20;
                    }
                    return value;
                }
                else
                {
                    if (firstListProgress == 2 && secondListProgress == 0 && thirdListProgress == 0)
                    {
                        if (value >= 40 || value < 30)
                        {
                            return 30;
                        }
                        return value;
                    }
                    else
                    {
                        if (firstListProgress == 3 && secondListProgress == 0 && thirdListProgress == 0)
                        {
                            if (value >= 50 || value < 40)
                            {
                                return 40;
                            }
                            return value;
                        }
                        else
                        {
                            if (firstListProgress == 3 && secondListProgress == 1 && thirdListProgress == 0)
                            {
                                if (value >= 60 || value < 50)
                                {
                                    return 50;
                                }
                                return value;
                            }
                            else
                            {
                                if (firstListProgress == 3 && secondListProgress == 1 && thirdListProgress == 1)
                                {
                                    if (value >= 70 || value < 60)
                                    {
                                        return 60;
                                    }
                                    return value;
                                }
                                else
                                {
                                    // The last band has no upper bound: with the third list at 2
                                    // or more, 55 becomes 70 and 90 stays 90.
                                    if (firstListProgress == 3 && secondListProgress == 1 && thirdListProgress >= 2)
                                    {
                                        if (value < 70)
                                        {
                                            return 70;
                                        }
                                        return value;
                                    }
                                    // Any list combination not matched above keeps the stored
                                    // step.
                                    return value;
                                }
                            }
                        }
                    }
                }
            }
        }
        return value;
    }
}
