/*
 * Holds the player's team formations in memory as an index-addressed list, along with the
 * currently selected, main and experience-gain team IDs. Initialize empties the list and sets the
 * main team to index 1. Lookups check bounds against the list, so IDs are list positions starting
 * at 0.
 */
using System;
using System.Collections.Generic;
using Packet;

public class TeamService : ServiceBase, ITeamService
{
    private const int TeamMaxLength = 5;
    private const int DefaultTeamIndex = 1;
    private const int ExtendTeamId = 0;
    public const int FriendTeamIndex = 3;

    #region Fields
    protected Partner[] teammember;
    /// <summary>
    /// Teams are addressed by their position in this list; AddTeam only appends, so an ID equals
    /// insertion order.
    /// </summary>
    protected List<Team> TeamList = new List<Team>();
    #endregion

    #region Properties
    /// <summary>取得經驗獲取的編隊ID</summary>
    public int GetRaidExpTeamID { get; set; }
    /// <summary>
    /// 戰役前編隊選取畫面選擇的編隊。
    /// </summary>
    public int CurrentSelectTeamID { get; set; }
    /// <summary>
    /// 編隊調查使用的mission。
    /// </summary>
    public MissionData CurrentBattleAdjustMissionData { get; set; }
    public int MainTeamId { get; set; }

    /// <summary>
    /// Exposes the backing array directly; assigning replaces the whole member array.
    /// </summary>
    public Partner[] team
    {
        get { return teammember; }
        set { teammember = value; }
    }

    public override void Initialize()
    {
        TeamList.Clear();
        MainTeamId = DefaultTeamIndex;
    }

    #endregion

    #region Methods

    public void AddTeam(Team _team)
    {
        TeamList.Add(_team);
    }

    public void ChangeTeamData(int index, Team _team)
    {
    }

    /// <summary>
    /// Valid indexes run from 0 to Count - 1. Negative or too-large values return false instead of
    /// throwing.
    /// </summary>
    public bool IsTeamExist(int index)
    {
        if (TeamList.Count <= index || index < 0)
            return false;
        return true;
    }

    public List<Team> GetTeamList()
    {
        return TeamList;
    }


    public Team GetTeam(int index)
    {
        if (IsTeamExist(index))
            return TeamList[index];
        return null;
    }
    /// <summary>
    /// 編隊道具使用。
    /// </summary>
    public void SetupMainTeam(int teamId)
    {
        // Out-of-range IDs are ignored silently and leave the current main team unchanged.
        if (TeamList.Count <= teamId || teamId < 0)
            return;
        MainTeamId = teamId;
    }

    protected void ClearTeamData()
    {
        TeamList.Clear();
    }
    /// <summary>
    /// 檢查是否為主隊(1).
    /// </summary>
    public bool IsMainTeam(int teamId)
    {
        if (teamId == MainTeamId)
            return true;
        return false;
    }

    public Team GetMainTeam()
    {
        return null;
    }

    public Team GetExpandTeam()
    {
        return null;
    }

    /// <summary>
    /// The leader is the owned partner whose ID equals the player's icon ID; the result is null if
    /// no such partner is owned.
    /// </summary>
    public Partner GetLeader()
    {
        Partner leader = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(TeldatiaModuleManager.dataModule.playerService.playerIconID);
        return leader;
    }

    #endregion


    ///編隊類型
    public enum EnumMainTeam
    {
        ///不是主要編隊
        NotMain = 0,

        ///主要編隊
        MainTeam = 1,
    }
}
