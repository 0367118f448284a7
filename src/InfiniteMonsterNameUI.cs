/*
 * Writes a monster's level as "LV:n" and its name into two labels, and sets each star sprite to
 * active for indices below the rank and to normal otherwise, so rank 2 with five stars gives two
 * active stars.
 */
using UnityEngine;

public class InfiniteMonsterNameUI : MonoBehaviour {

	[Tooltip("等級")]
	public UILabel LV;

	[Tooltip("敵人名稱")]
	public UILabel MosterName;

	[Tooltip("星等")]
	public UISprite[] Star;

    void Start () {
	
	}

	public void SetUIInfo (MonsterData monsterData) {
		LV.text = "LV:" + monsterData.level;
		MosterName.text = monsterData.name;
		for(int i = 0; i < Star.Length; i++) {
			if(i < monsterData.rank) {                
				GUIModule.SetSprite(Star[i],"Infinite1Atlas","ImgClearingStarActive");	
			}
			else {				
				GUIModule.SetSprite(Star[i],"Infinite1Atlas","ImgClearingStarNormal");	
			}
		}
	}	
}
