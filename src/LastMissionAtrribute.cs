/// <summary>
/// Node types passed to MissionService.GetLastNodeData by the country view.
/// </summary>
public static class LastMissionAtrribute
{
    /// <summary>The large node of the map the player was on.</summary>
    public const int CURRENT_MAP = (int)NodeType.LargeNode;

    /// <summary>The small node when one is saved, else the large node.</summary>
    public const int DEFAULT = (int)NodeType.Dontcare;
}
