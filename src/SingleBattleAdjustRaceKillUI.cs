/*
 * Shows one race name on a tile and switches it between a lit state (pale yellow text on a white
 * background) and a gray state; SetRaceData must run before RACE_DATA is read.
 */
using UnityEngine;

public class SingleBattleAdjustRaceKillUI : MonoBehaviour
{
	private RaceData raceData;

	[SerializeField]
	private UILabel raceName;

	[SerializeField]
	private UISprite bg;

	public RaceData RACE_DATA
	{
		get
		{
			return this.raceData;
		}
	}

	public void SetRaceData(RaceData raceData_)
	{
		this.raceData = raceData_;
		this.raceName.text = this.raceData.raceName;
	}

	public void Switch(bool isOpen_)
	{
		this.raceName.color = ((!isOpen_) ? Color.gray : (Color)new Color32(255, 255, 214, 255));
		this.bg.color = ((!isOpen_) ? Color.gray : Color.white);
	}
}
