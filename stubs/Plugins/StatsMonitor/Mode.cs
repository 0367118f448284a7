// Stand-in for StatsMonitor: whether the overlay is shown.
namespace StatsMonitor
{
	public enum Mode : byte
	{
		Active,
		Inactive
	}
}
