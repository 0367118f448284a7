/// <summary>
/// Which saved node MissionService.GetLastNodeData returns: 0 the large node, 1 the small node,
/// 2 either (the small one when set).
/// </summary>
public enum NodeType
{
    LargeNode = 0,
    SnallNode = 1,
    Dontcare = 2,
}
