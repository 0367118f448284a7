/*
 * Keeps numbered teams with a main team chosen by ID, the selected team ID, a raid experience team
 * ID, the mission being adjusted for battle, the partner array and the leader.
 */
using Packet;

public interface ITeamService
{
    int GetRaidExpTeamID { get; set; }

    int CurrentSelectTeamID { get; set; }

    MissionData CurrentBattleAdjustMissionData { get; set; }

    Packet.Partner[] team { get; set; }

    Packet.Team GetTeam(int index);

    void ChangeTeamData(int index, Packet.Team _team);

    void SetupMainTeam(int teamId);

    bool IsMainTeam(int teamId);

    int MainTeamId { get; }

    Packet.Team GetMainTeam();

    Packet.Team GetExpandTeam();

    System.Collections.Generic.List<Packet.Team> GetTeamList();

    Packet.Partner GetLeader();
}
