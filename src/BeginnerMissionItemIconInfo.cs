/*
 * Fills one reward icon: it sets the item texture by name, writes the amount text as given, and
 * shows or hides a second texture according to IsOpen.
 */
using UnityEngine;

//新手任務用，獎勵物件
public class BeginnerMissionItemIconInfo : MonoBehaviour 
{
	/////////////////////////////////////////////////
	// Public Var
	/////////////////////////////////////////////////
	#region 可呼叫使用的變數
	
	#endregion

	/////////////////////////////////////////////////
	// Serialized Var
	/////////////////////////////////////////////////
	#region 引用掛載在此的變數
	
	[SerializeField] private UITexture ItemIcon;
	[SerializeField] private UILabel IconNumber;//數值
	[SerializeField] private UITexture Icon_Texture;


	#endregion

	/////////////////////////////////////////////////
	// Public Function
	/////////////////////////////////////////////////
	#region 可由外部呼叫使用的公開方法

	public void setMissionItemInfo(string i_IconName, string i_IconNumber, bool IsOpen)
	{
		GUIModule.SetTexture (ItemIcon, i_IconName);
		IconNumber.text = i_IconNumber;

		// Icon_Texture is only shown or hidden here; its image is not changed.
		Icon_Texture.gameObject.SetActive (IsOpen);

	}

	
	#endregion

	/////////////////////////////////////////////////
	// Private Function
	/////////////////////////////////////////////////
	#region 內部使用的私有方法

	#endregion


}
