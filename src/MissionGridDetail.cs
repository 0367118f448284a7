/// <summary>
/// Holds a grid cell's type code and node ID, both set only by the constructor.
/// </summary>
public class MissionGridDetail
{
	public MissionGridDetail(int gridType, long nodeID)
	{
		GridType = gridType;
		NodeID = nodeID;
	}

	public int GridType { get; private set; }
	public long NodeID { get; private set; }
}
