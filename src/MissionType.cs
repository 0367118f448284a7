/// <summary>
/// Kind of mission a battle was entered from (MissionService.BattleMissionType). MissionMeun and
/// Boss share their numbers with MissionEnum.MissionType; MissionMeun is also passed as the node
/// type "large node" to MissionService.GetLastNodeData.
/// </summary>
public enum MissionType
{
    None = -1,
    MissionMeun = 0,
    Normal = 1,
    Daily = 2,
    Activity = 3,
    AngelEyeBossBattle = 4,
    Boss = 5,
}
