// Stand-in for StatsMonitor (the FPS/memory overlay; src/StatsMonitor holds part of it): the monitor component and
// its display mode. A plain stand-in: it draws no overlay.
using UnityEngine;

namespace StatsMonitor
{
	public class StatsMonitor : MonoBehaviour
	{
		public Mode Mode { get; set; }
	}
}
