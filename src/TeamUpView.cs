using System.Collections;
using UnityEngine;

/// <summary>
/// The team editor reached from the home page (prefab TeamUpView): its EditTeamUI opens on the mission team.
/// </summary>
public class TeamUpView : View
{
	[SerializeField]
	private EditTeamUI editTeamUI;

	protected override IEnumerator OnStart(object param)
	{
		LoadingAnimation.Close();
		editTeamUI.SetupOpenType(BattleAdjustSystem.OpenBattleAdjustSystemType.mission);
		editTeamUI.OpenEditTeamUI();
		yield break;
	}
}
