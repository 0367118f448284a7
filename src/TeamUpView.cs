using System.Collections;
using UnityEngine;

/// <summary>
/// The team editor reached from the home page (prefab TeamUpView): its EditTeamUI opens on the player's own (arena
/// defending) team, the one mode whose confirm saves on the server and goes back to the previous view.
/// </summary>
public class TeamUpView : View
{
	[SerializeField]
	private EditTeamUI editTeamUI;

	protected override IEnumerator OnStart(object param)
	{
		LoadingAnimation.Close();
		editTeamUI.SetupOpenType(BattleAdjustSystem.OpenBattleAdjustSystemType.ArenaDefend);
		editTeamUI.OpenEditTeamUI();
		yield break;
	}
}
