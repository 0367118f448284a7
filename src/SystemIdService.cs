/*
 * Decides whether each game system is open to the player, and opens that system's screen.
 * Initialize loads threshold rows that give each system a minimum player level and tutorial
 * progress. CheckSystemOpenState compares those thresholds with the player and tutorial services,
 * and can show a tooltip when a system is locked. GetSystemOpenState puts two checks ahead of that
 * one: a server closure packet stored through SetSystemClosePacket, and a fixed not-ready list.
 * The navigation methods turn a system enum, its name, or an achievement tab index into a call on
 * the GUI module, and the achievement path gates most jumps through the open-state check.
 */
using Packet;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 檢查system開啟與否的Service
/// </summary>
public class SystemIdService : ServiceBase, ISystemIdService
{
    /// <summary>
    /// Set in Initialize. CheckSystemOpenState reads both services once its data list is non-empty,
    /// so Initialize must run before any threshold check.
    /// </summary>
    IPlayerService playerService;
    ITutorialService tutorialService;
    /// <summary>
    /// Starts empty, so CheckSystemOpenState returns false before Initialize replaces it with the
    /// loaded rows.
    /// </summary>
    List<SystemIdData> systemList = new List<SystemIdData>();
    /// <summary>
    /// Stays null until SetSystemClosePacket is called. While it is null, IsServerClosed reports
    /// every system as open.
    /// </summary>
    CheckSystemSwitchPacketRes checkSystemClosePacket;

    /// <summary>
    /// A system listed here reports NotReady from GetSystemOpenState whatever its thresholds are.
    /// CheckSystemOpenState does not consult this list.
    /// </summary>
    List<SystemIdEnum> notReadyList = new List<SystemIdEnum>()
    {
        SystemIdEnum.COBATTLE,
    };
    

    Dictionary<SystemIdEnum, bool> systemOpenStateCache = new Dictionary<SystemIdEnum, bool>();

    public SystemIdService() : base()
    {
    }

    public override void Initialize()
    {
        // The local dataModule only supplies the two services here. The rows are loaded through
        // the module manager again on the next line.
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        playerService = dataModule.playerService;
        tutorialService = dataModule.tutorialService;

        // Copies the rows into a list once. Later threshold checks use this snapshot, while
        // GetSystemIdDataByKey reloads the source data on every call.
        systemList = TeldatiaModuleManager.dataModule.LoadSourceData<SystemIdData>().ToList();
    }

    /// <summary>
    /// achievement 切頁的部分
    /// </summary>
    private enum AchievementCanChang
    {
        /// <summary>
        /// The implicit ordinals, from 0 for Homepage up to 26 for SmeltSystem, are the ids that
        /// AchievementCanChangeView matches. Inserting or reordering members shifts every later id;
        /// for example, PartnerSystem is 4 only while it stays fifth.
        /// </summary>
        Homepage = 0,	//大廳
        NormalMission, //一般任務
        DailyMission,	//每日任務
        ActivityMission,	//活動任務
        PartnerSystem,	//夥伴系統
        BagSystem,   //我的物品
        FriendSystem, //友情系統
        Cobattle,	//聯合戰鬥系統
        KachaSystem, //轉蛋系統
        AccountInfo, //個人資訊
        InviteCode, //推薦碼
        ActivitySystem, //活動公告
        Mail,	//郵件系統
        DailyRewardView, //登入獎勵
        ChartsSystem, //排行榜系統
        Album,//相簿
        ArenaSystem, //競技場
        TrialTower, //魔塔
        Store, //商店
        InfiniteView, //無盡戰鬥
        HomepageEquipSystem, // 首頁我的裝備系統
        Story,  // Story
        HomepageTreasureSystem, // 首頁寶物系統
        LeagueSystem,// 工會公會系統
        AngelEye,// 天使之眼
        IapStore,  // 儲值商店
        SmeltSystem,// 鍛造系統
    }

    /// <summary>
    /// 用enum string 取得對應的view
    /// </summary>
    /// <param name="_enumName"></param>
    public void ChangeViewBySystemEnumName(string _enumName)
    {
        // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not a
        // SystemIdEnum member. A numeric string parses to that value.
        var _enumSystemId = (SystemIdEnum)System.Enum.Parse(typeof(SystemIdEnum), _enumName);
        ChangeViewBySystemEnumName(_enumSystemId);
    }

    /// <summary>
    /// 用enum 取得對應的view
    /// </summary>
    /// <param name="enum_"></param>
    public void ChangeViewBySystemEnumName(SystemIdEnum enum_)
    {
        // No open-state check happens on this path, so a caller that must respect locks has to
        // call CheckSystemOpenState first.
        switch (enum_)
        {
            case SystemIdEnum.CHARACTER:
                TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystem();
                break;
            case SystemIdEnum.MISSION:
                TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
                break;
            case SystemIdEnum.COBATTLE:
                TeldatiaModuleManager.guiModule.ChangeViewToCobattleUIView();
                break;
            case SystemIdEnum.FRIEND:
                TeldatiaModuleManager.guiModule.ChangeViewToFriendSystem();
                break;
            case SystemIdEnum.KACHA:
                TeldatiaModuleManager.guiModule.ChangeViewToKachaSystem();
                break;
            case SystemIdEnum.ACHIEVEMENT:
                TeldatiaModuleManager.guiModule.ChangeViewToAchievementSystem();
                break;
            // BUSINESSMAN, NEWS, PET and PARACLETE fall into empty cases, so no view change
            // happens for them.
            case SystemIdEnum.BUSINESSMAN:
                break;
            case SystemIdEnum.PVP:
                TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem(ArenaService.ChangeViewType.None);
                break;
            case SystemIdEnum.ACTIVITY:
                TeldatiaModuleManager.guiModule.ChangeViewToActivitySystem();
                break;
            case SystemIdEnum.ALBUM:
                TeldatiaModuleManager.guiModule.ChangeViewToAlbum();
                break;
            case SystemIdEnum.NEWS:
                break;
            case SystemIdEnum.LEAGUE:
                TeldatiaModuleManager.guiModule.ChangeViewToLeagueSystem();
                break;
            case SystemIdEnum.INVITE_CODE:
                TeldatiaModuleManager.guiModule.ChangeViewToInviteCode();
                break;
            case SystemIdEnum.TRIAL_TOWER:
                TeldatiaModuleManager.guiModule.ChangeViewToTrialTower(TrialTowerService.ChangeViewType.home);
                break;
            case SystemIdEnum.STORE:
                TeldatiaModuleManager.guiModule.ChangeViewToStore();
                break;
            case SystemIdEnum.INFINITE_BATTLE:
                TeldatiaModuleManager.guiModule.ChangeViewToInfiniteView();
                break;
            // EQUIPMENT and EQUIP_WAREHOUSE_EQUIP both open the warehouse on the myEquipment tab.
            // TREASURE and EQUIP_WAREHOUSE_TREASURE likewise share the treasureList tab.
            case SystemIdEnum.EQUIPMENT:
                TeldatiaModuleManager.guiModule.ChangeViewToEquipWarehouseSystemWithParam(EquipWarehouseSystem.EquipWarehouseTagEnum.myEquipment);
                break;
            case SystemIdEnum.TREASURE:
                TeldatiaModuleManager.guiModule.ChangeViewToEquipWarehouseSystemWithParam(EquipWarehouseSystem.EquipWarehouseTagEnum.treasureList);
                break;
            case SystemIdEnum.PET:
                break;
            case SystemIdEnum.PARACLETE:
                break;
            case SystemIdEnum.ANGEL_EYE:
                TeldatiaModuleManager.guiModule.ChangeViewToAngelEye();
                break;
            case SystemIdEnum.DAILY_MISSION:
                TeldatiaModuleManager.guiModule.ChangeViewToDailyMission();
                break;
            case SystemIdEnum.ACTIVITY_MISSION:
                TeldatiaModuleManager.guiModule.ChangeViewToActivityMission();
                break;
            case SystemIdEnum.IAP_STORE:
                TeldatiaModuleManager.guiModule.ChangeViewToIapStore();
                break;
            case SystemIdEnum.MONEY_WINDOW:
                // Opens the coin purchase window through BuyCoinWindow rather than switching the
                // GUI module's view.
                BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.Money);
                break;
            case SystemIdEnum.SMELT_SYSTEM:
                TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystem();
                break;
            case SystemIdEnum.SMELT_SLICE_COMPOSITE:
                TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystemWithParam(SmeltSystemEntrance.SmeltSystemTagEnum.equipSliceList);
                break;
            case SystemIdEnum.SMELT_ITEM_COMPOSITE:
                TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystemWithParam(SmeltSystemEntrance.SmeltSystemTagEnum.gemList);
                break;
            case SystemIdEnum.SMELT_DECOMPOSITE:
                TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystemWithParam(SmeltSystemEntrance.SmeltSystemTagEnum.equipDecompositeList);
                break;
            case SystemIdEnum.EQUIP_WAREHOUSE_SYSTEM:
                TeldatiaModuleManager.guiModule.ChangeViewToEquipWarehouseSystem();
                break;
            case SystemIdEnum.EQUIP_WAREHOUSE_EQUIP:
                TeldatiaModuleManager.guiModule.ChangeViewToEquipWarehouseSystemWithParam(EquipWarehouseSystem.EquipWarehouseTagEnum.myEquipment);
                break;
            case SystemIdEnum.EQUIP_WAREHOUSE_TREASURE:
                TeldatiaModuleManager.guiModule.ChangeViewToEquipWarehouseSystemWithParam(EquipWarehouseSystem.EquipWarehouseTagEnum.treasureList);
                break;
            case SystemIdEnum.EQUIP_WAREHOUSE_HOLY_TREASURE:
                TeldatiaModuleManager.guiModule.ChangeViewToEquipWarehouseSystemWithParam(EquipWarehouseSystem.EquipWarehouseTagEnum.holyTreasureList);
                break;
            // Any value without a case, including the empty ones above, returns without doing
            // anything.
            default:
                break;
        }
    }

    /// <summary>
    /// 成就紀錄可以跳轉的view
    /// </summary>
    /// <param name="id"></param>
    public void AchievementCanChangeView(int id)
    {
        // The id is compared with AchievementCanChang ordinals. BagSystem (5), Mail (12) and
        // DailyRewardView (13) have no case, so they, like any out-of-range id, reach default and
        // nothing happens.
        switch (id)
        {
            case (int)AchievementCanChang.Homepage:
                TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
                break;
            case (int)AchievementCanChang.NormalMission:
                // Gated cases use the default showNotOpenMessage of true. When the system is
                // locked, the player sees the level tooltip and the view stays where it is.
                if (CheckSystemOpenState(SystemIdEnum.MISSION))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
                }
                break;
            case (int)AchievementCanChang.DailyMission:
                if (CheckSystemOpenState(SystemIdEnum.DAILY_MISSION))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToDailyMission();
                }
                break;
            case (int)AchievementCanChang.ActivityMission:
                if (CheckSystemOpenState(SystemIdEnum.ACTIVITY_MISSION))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToActivityMission();
                }
                break;
            case (int)AchievementCanChang.PartnerSystem:
                if (CheckSystemOpenState(SystemIdEnum.CHARACTER))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystem();
                }
                break;
            case (int)AchievementCanChang.FriendSystem:
                if (CheckSystemOpenState(SystemIdEnum.FRIEND))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToFriendSystem();
                }
                break;
            case (int)AchievementCanChang.Cobattle:
                // Id 7 (Cobattle) only writes a debug log and never changes the view.
                UnityEngine.Debug.Log("這裡是協力戰 爆炸了");
                break;
            case (int)AchievementCanChang.KachaSystem:
                if (CheckSystemOpenState(SystemIdEnum.KACHA))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToKachaSystem();
                }
                break;
            case (int)AchievementCanChang.AccountInfo:
                // AccountInfo, InviteCode, ChartsSystem, Album and IapStore navigate without any
                // open-state check.
                TeldatiaModuleManager.guiModule.ChangeViewToAccountInfo();
                break;
            case (int)AchievementCanChang.InviteCode:
                TeldatiaModuleManager.guiModule.ChangeViewToInviteCode();
                break;
            case (int)AchievementCanChang.ActivitySystem:
                if (CheckSystemOpenState(SystemIdEnum.ACTIVITY))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToActivitySystem();
                }
                break;
            case (int)AchievementCanChang.ChartsSystem:
                TeldatiaModuleManager.guiModule.ChangeViewToChartsSystem();
                break;
            case (int)AchievementCanChang.Album:
                TeldatiaModuleManager.guiModule.ChangeViewToAlbum();
                break;
            case (int)AchievementCanChang.ArenaSystem:
                if (CheckSystemOpenState(SystemIdEnum.PVP))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem(ArenaService.ChangeViewType.None);
                }
                break;
            case (int)AchievementCanChang.TrialTower:
                if (CheckSystemOpenState(SystemIdEnum.TRIAL_TOWER))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToTrialTower(TrialTowerService.ChangeViewType.home);
                }
                break;
            case (int)AchievementCanChang.Store:
                if (CheckSystemOpenState(SystemIdEnum.STORE))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToStore();
                }
                break;
            case (int)AchievementCanChang.InfiniteView:
                if (CheckSystemOpenState(SystemIdEnum.INFINITE_BATTLE))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToInfiniteView();
                }
                break;
            case (int)AchievementCanChang.HomepageEquipSystem:
                if (CheckSystemOpenState(SystemIdEnum.EQUIPMENT))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToEquipWarehouseSystemWithParam(EquipWarehouseSystem.EquipWarehouseTagEnum.myEquipment);
                }
                break;
            case (int)AchievementCanChang.Story:
                // Id 21 (Story) only logs, like Cobattle.
                UnityEngine.Debug.Log("這裡還在維修中喔");
                break;
            case (int)AchievementCanChang.HomepageTreasureSystem:
                if (CheckSystemOpenState(SystemIdEnum.TREASURE))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToEquipWarehouseSystemWithParam(EquipWarehouseSystem.EquipWarehouseTagEnum.treasureList);
                }
                break;
            case (int)AchievementCanChang.LeagueSystem:
                if (CheckSystemOpenState(SystemIdEnum.LEAGUE))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToLeagueSystem();
                }
                break;
            case (int)AchievementCanChang.AngelEye:
                if (CheckSystemOpenState(SystemIdEnum.ANGEL_EYE))
                {
                    TeldatiaModuleManager.guiModule.ChangeViewToAngelEye();
                }
                break;
            case (int)AchievementCanChang.IapStore:
                TeldatiaModuleManager.guiModule.ChangeViewToIapStore();
                break;
            case (int)AchievementCanChang.SmeltSystem:
                // SmeltSystem opens the gem tab directly and is not gated by SMELT_SYSTEM's
                // thresholds.
                TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystemWithParam(SmeltSystemEntrance.SmeltSystemTagEnum.gemList);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 用系統名稱檢查是否可開啟
    /// </summary>
    /// <param name="_enumName"></param>
    /// <param name="showNotOpenMessage"></param>
    /// <returns></returns>
    public bool CheckSystemOpenState(string _enumName, bool showNotOpenMessage = true)
    {
        // Parses the name the same way as ChangeViewBySystemEnumName, so an unknown name throws
        // before any threshold is checked.
        var _enumSystemId = (SystemIdEnum)System.Enum.Parse(typeof(SystemIdEnum), _enumName);
        return CheckSystemOpenState(_enumSystemId, showNotOpenMessage);
    }

    /// <summary>
    /// 用系統名稱檢查是否可開啟
    /// </summary>
    /// <param name="systemId"></param>
    /// <param name="showNotOpenMessage"></param>
    /// <returns></returns>
    public bool CheckSystemOpenState(SystemIdEnum systemId, bool showNotOpenMessage = true)
    {
        // 資料為空
        if(systemList.Count == 0 || systemList == null)
        {
            // With no loaded rows, every system is reported closed and no tooltip is shown.
            return false;
        }
        // 找出資料
        SystemIdData checkSystem = systemList.FirstOrDefault(x => x.key == (int)systemId);
        // A threshold of -1 in either column marks the system as permanently closed. It returns
        // false without the tooltip, even when showNotOpenMessage is true.
        if(checkSystem.lvThreshold == -1 || checkSystem.progressThreshold == -1)
        {
            return false;
        }
        // 最終判定結果
        if (tutorialService.progress >= checkSystem.progressThreshold && playerService.Level >= checkSystem.lvThreshold)
        {
            // Both comparisons are inclusive. With progressThreshold 5 and lvThreshold 10, a
            // player at progress 5 and level 10 passes, while progress 6 and level 9 fails and
            // goes to the else branch.
            return true;
        }
        else
        {
            if (showNotOpenMessage)
            {
                // The tooltip is formatted only with lvThreshold, so it names the level
                // requirement even when tutorial progress was the condition that failed.
                FloatingMessage.OpenByResources(string.Format(TeldatiaModuleManager.dataModule.GetGameText("SYSTEM_LIMIT_TOOLTIP"), checkSystem.lvThreshold));
            }
            return false;
        }
    }

    /// <summary>
    /// Ordered as GetSystemOpenState tests them. None is never returned by that method.
    /// </summary>
    public enum SystemOpenState
    {
        None,
        ServerClose,
        NotReady,
        TutorialYet,
        Ready
    }


    /// <summary>
    /// The order of checks decides which reason is reported. A server-closed system reports
    /// ServerClose even if it is also not ready or below its thresholds.
    /// </summary>
    public SystemOpenState GetSystemOpenState(SystemIdEnum systemId)
    {
        if (IsServerClosed(systemId))
        {
            return SystemOpenState.ServerClose;
        }

        // COBATTLE reports NotReady here unless the server packet has already closed it.
        if (notReadyList.Contains(systemId))
        {
            return SystemOpenState.NotReady;
        }

        // Passes false so that a state query never raises the tooltip. TutorialYet covers a level
        // shortfall, a progress shortfall, a -1 threshold, and empty data, not only unfinished
        // tutorials.
        if (!CheckSystemOpenState(systemId, false))
        {
            return SystemOpenState.TutorialYet;
        }

        return SystemOpenState.Ready;
    }

    public bool IsServerClosed(SystemIdEnum systemId)
    {
        // Before any switch packet arrives, no system counts as server-closed.
        if(checkSystemClosePacket == null)
        {
            return false;
        }

        // The packet's systemId collection holds the enum values as ints, so membership is checked
        // after casting systemId.
        if(checkSystemClosePacket.systemId.Contains((int)systemId))
        {
            return true;
        }

        return false;
    }

    public SystemIdData GetSystemIdDataByKey(int key)
    {
        // Reloads the source data on each call instead of using systemList. If no row has the key,
        // FirstOrDefault returns the type's default value.
        var systemIdDatas = dataModule.LoadSourceData<SystemIdData>();
        return systemIdDatas.FirstOrDefault(x => x.key == key);
    }

    public void SetSystemClosePacket(CheckSystemSwitchPacketRes packet)
    {
        // Replaces any earlier packet, so only the most recent closure list affects IsServerClosed
        // and GetSystemOpenState. Passing null makes every system count as open on the server side
        // again.
        checkSystemClosePacket = packet;
    }
}
