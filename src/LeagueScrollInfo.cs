/*
 * Holds one scroll row's two labels and sets its time text and event text together.
 */
using UnityEngine;

public class LeagueScrollInfo : MonoBehaviour {

	[SerializeField]
	private UILabel TimeTextLabel;
	[SerializeField]
	private UILabel EventTextLabel;

	public void setUpdateData(string i_TimeTextLabel,string i_EventInfoText)
	{
		TimeTextLabel.text = i_TimeTextLabel;
		EventTextLabel.text = i_EventInfoText;
	}
}
