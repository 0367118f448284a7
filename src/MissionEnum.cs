/// <summary>
/// Mission list types as MissionListData.type holds them for the mission menu and boss lists.
/// </summary>
public static class MissionEnum
{
    public enum MissionType
    {
        MissionMeun = 0,
        Boss = 5,
    }
}
