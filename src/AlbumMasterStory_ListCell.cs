/*
 * References for one mission-list cell: open and locked label sets, plus the mission list read
 * when the cell is clicked.
 */
using UnityEngine;

public class AlbumMasterStory_ListCell : MonoBehaviour
{
	public GameObject 			open;
	public UILabel  			open_numberText;
	public UILabel  			open_nameText;
	public GameObject 			open_frameLightImg;
	public GameObject 			open_frameImg;
	public GameObject 			close;
	public UILabel  			close_numberText;
	public UILabel  			close_nameText;
	public MissionListData  	missionListData;
}
