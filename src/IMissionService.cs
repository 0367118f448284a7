/*
 * Declares the mission service contract that links stage views, battles and mission progress.
 * Battle state sits in four settable properties (type, mission type, ID, result), alongside the
 * methods that enter, break and finish a battle and merge result packets. Static data is reached
 * through list getters and by-ID lookups for kingdoms, countries, nodes, missions and mission
 * lists. Progress comes from IEnumerator fetchers for country, node and mission-list packets, next
 * to an init flag and MissionProgressInit. The rest filters that data into unlocked lists, prompt
 * counts, shown missions, story categories, activity read marks and star-gather rewards delivered
 * through callbacks.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;

public interface IMissionService
{
    BattleType BattleType { get; set; }
    MissionType BattleMissionType { get; set; }
    long BattleID { get; set; }
    BattleResult BattleResult { get; set; }
    /// <summary>
    /// isTutorial defaults to false, so ordinary callers pass only the battle type.
    /// </summary>
    void SaveBattleDetail(BattleType _battleType, bool isTutorial = false);
    void BackToStageView(MissionData missionData);
    /// <summary>
    /// Takes the chosen team as a list of long IDs and the helper as a separate int ID.
    /// </summary>
    void ChangeViewToBattle(MissionData missionData, List<long> teamMembers, int battleHelperId);
    void BattleBreak();
    void CobattleBreak();
    /// <summary>
    /// missionData is optional and defaults to null; isLose is the only required argument.
    /// </summary>
    void BattleFinish(bool isLose, MissionData missionData = null);
    /// <summary>
    /// Returns an IEnumerator, so the caller steps the work; endFunc defaults to null and isRaid to
    /// false.
    /// </summary>
    IEnumerator UpdateProgress(MissionListData missionListData, bool isLose, System.Action endFunc = null, bool isRaid = false);
    /// <summary>
    /// Reward and experience are merged by two separate methods from the same response packet type,
    /// so a caller needing both calls each.
    /// </summary>
    void MergeBattleResultPacketResReward(BattleResultPacketRes battleResultPacketRes);
    void MergeBattleResultPacketResExp(BattleResultPacketRes battleResultPacketRes);
    /// <summary>
    /// Request and response packets reach the battle service through separate methods, one per
    /// packet type.
    /// </summary>
    void SaveBattlePacketToBattleService(BattlePacket bp);
    void SaveBattlePacketResToBattleService(BattlePacketRes bpr);
    void CheckShowWindowsFunc();
    void OpenTravelStoreTipWindow(long businessStoreId, long closeTime);

    // DataBase.
    List<KingdomData> GetKingdomDataList();
    List<CountryData> GetCountryDataList();
    List<NodeData> GetNodeDataList();
    List<ActivityData> GetActivityDataList();
    List<DailyData> GetDailyDataList();

    DailyData GetDailyDataByMissionListId(long missionListId);
    ActivityData GetActivityDataByNodeId(long nodeId);
    CountryData GetCountryData(long countryId);
    NodeData GetNodeData(long nodeId);
    MissionListData GetMissionListData(long missionListId);
    MissionData GetMissionData(long missionId);

    Partner GetTeamLeaderPartner();
    void SaveLastNodeId(long nodeId);
    void SaveLastSmallNodeId(long smallNodeId);
    /// <summary>
    /// Selects by an int node type rather than by ID.
    /// </summary>
    NodeData GetLastNodeData(int nodeType);

    /// <summary>
    /// Only the ID is settable; LastCountryData has a getter only.
    /// </summary>
    long LastCountryID { get; set; }
    CountryData LastCountryData { get; }

    // Progress.
    bool IsMissionProgressInit { get; }
    void MissionProgressInit();
    IEnumerator GetCountryPacket(long _countryId, int _type);
    IEnumerator GetNodePacket(long _nodeId);
    IEnumerator GetMissionListPacket(long _missionListId);

    List<long> CountryProgressIdList { get; } // 本次連線取得Progress的國家列表

    // Get一個MissionList的進度.
    MissionList GetMissionListProgress(long _missionListId);

    // Get一個Mission的進度.
    Mission GetMissionProgress(long _missionId);

    // Unlock.
    List<CountryData> GetUnlockCountry(long kingdomId); // 取得某國的已解鎖國家列表（包含正常、Rush）
    List<NodeData> GetUnlockNodeList(long _countryId); // 取得已解鎖關卡
    List<NodeData> GetUnlockLargeNodeList(long _countryId); // 取得已解鎖主關卡(故事)
    List<NodeData> GetUnlockMonsterNodeList(long countryId); // 取得已解鎖討伐關卡

    bool IsCountryLock(long countryId); // 獵人指揮部上鎖.
    bool IsMasterInCountry(long countryId); // 獵人方塊是否在指定國家，00:獵人方塊 , 01:尤達

    // 移動
    long MasterCountryID { get; } // 方塊目前所在國家
    long MasterNodeID { get; } // 方塊目前所在Node
    MissionListData CurrentMasterMission { get; } // 方塊目前移動中的Mission

    // 提示計算
    int GetCountryPromptCount(long countryId); // 取得此國家的目前可打關卡數.
    int GetNodePromptCount(NodeData nodeData); // 取得此Node的目前可打關卡數(包含粉色).

    // 任務個別計算用
    List<MissionData> GetShowActivityMissionDatas(NodeData nodeData, bool returnHidde);
    List<MissionData> GetShowDailyMissionDatas();
    List<MissionData> GetShowMissionDatas(long nodeId, bool returnHidden = false); // 找出該Node要顯示的任務代號.

    // 取得主線任務.
    List<MissionListData> GetMainStory(long countryId);
    // 取得支線任務.
    List<MissionListData> GetBranchStory(long countryId);
    // 取得普通戰役.
    List<MissionListData> GetNormalStory(long countryId);
    // 取得困難戰役.
    List<MissionListData> GetDifficultStory(long countryId);
    // 找出對應的MissionID(顯示用)<若回傳空值----->那就是該MissionList所有任務都已完成，顯示最後一個任務>.
    MissionData GetShowMissionData(MissionListData missionListData, bool returnHidden = false);

    //FTE先頭劇情 登入不直接call故事  
    void SaveMainMissionListStatus(bool status, MissionCountryView.mainMissionType type);
    bool GetMainMissionListStatus();
    /// <summary>
    /// Returns the type as an int, although SaveMainMissionListStatus takes it as a
    /// MissionCountryView.mainMissionType.
    /// </summary>
    int GetMainMissionListType();
    //活動

    void ActivityMissionHaveRead(long ActivityId);

    bool IsNewActivityMission(long ActivityId);

    bool CheckHaveNewActivityMission();

    bool CheckActivityMissionHint();

    //活動討伐公會
    void GetStarGatherList(long id, System.Action<List<StarGather>> callBack); // 取表
    /// <summary>
    /// The callback receives the Acquisition together with a list of StarGather, the same element
    /// type that GetStarGatherList delivers.
    /// </summary>
    void GetStartGatherReward(long country, int index, System.Action<Acquisition, List<StarGather>> callBack); // 領獎
    int GetStartGatherCount(long countryId); // 計算可領獎數量
    }
