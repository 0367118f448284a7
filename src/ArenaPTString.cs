/*
 * Labels each entry of NeedPTStrings with the minimum score of the arena class at the same index,
 * followed by the short point name; a label keeps its text when its class is missing or has
 * scoreMin -1.
 */
using UnityEngine;

public class ArenaPTString : MonoBehaviour {

	[Tooltip("需要設定的PT文字們")]
	public UILabel[] NeedPTStrings;

	// Use this for initialization
	void Start () {
		DataModule data = TeldatiaModuleManager.dataModule;

		string shortName = data.GetGameText("ARENA_PVP_POINT_SHORT_NAME");
		for(int i=0;i<NeedPTStrings.Length;i++)
		{
			ArenaClassScoreData classData = data.arenaService.GetClassDataByIndex(i);
			if(classData!=null && classData.scoreMin != -1)
			{ 
				GUIModule.SetupText(NeedPTStrings[i], classData.scoreMin.ToString()+" "+shortName);
			}
		}
	}
}
