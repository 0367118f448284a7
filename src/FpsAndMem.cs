/*
 * Keeps a stats monitor alive across scenes and stores its display mode in PlayerPrefs under one
 * key. Show restores the saved mode or writes 0 the first time, and OnDestroy saves the current
 * mode.
 */
using UnityEngine;
using StatsMonitor;

public class FpsAndMem : MonoBehaviour {
	private const string KEY = "stats_monitor";

	private static FpsAndMem Inst;
	private StatsMonitor.StatsMonitor statsMonitor;

	void Awake() {
		Inst = this;
		statsMonitor = transform.GetChild(0).GetComponent<StatsMonitor.StatsMonitor>();
		Global.DontDestroyOnLoad(gameObject);
	}

	public static void Show() {
		if(Inst == null) {
			return;
		}
		if(PlayerPrefs.HasKey(KEY)) {
			int mode = PlayerPrefs.GetInt(KEY);
			Inst.statsMonitor.Mode = (StatsMonitor.Mode)(byte)mode;
		} else {
			PlayerPrefs.SetInt(KEY, 0);
		}
	}

	void OnDestroy() {
		if(Inst != null && statsMonitor != null) {
			PlayerPrefs.SetInt(KEY, (byte)statsMonitor.Mode);
			Inst = null;
		}
	}
}
