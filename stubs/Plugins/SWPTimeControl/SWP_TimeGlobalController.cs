// Stand-in for SWP Time Control: the global controller, whose pause state every time group follows.
using UnityEngine;

public class SWP_TimeGlobalController : MonoBehaviour
{
	private static bool isPaused;

	public static bool IsPaused
	{
		get { return isPaused; }
	}

	public void PauseGlobalTime()
	{
		isPaused = true;
	}

	public void ResumeGlobalTime()
	{
		isPaused = false;
	}
}
