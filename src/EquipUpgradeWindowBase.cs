/*
 * Keeps one shared upgrade window. OpenByResource creates it on a new game object when none exists
 * and opens it under the given parent at the given position. OnDestroy clears the shared
 * reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipUpgradeWindowBase : FrontView {
	
	public static EquipUpgradeWindowBase 						inst	{get; private set;}
	public static void OpenByResource(Transform parent_ , Vector3 pos_){
		
		// Added as a component on a new game object, unlike a scene-loaded window.
		if(inst == null)
			inst = new GameObject("EquipUpgradeWindowBase").AddComponent<EquipUpgradeWindowBase>();
		// A new instance and an existing one both open the same way, through OpenByScene.
		inst.OpenByScene(parent_ , pos_);
	}
	
	public void OpenByScene(Transform parent_ , Vector3 pos_){
		
		this.Open(parent_ , pos_);
	}
	
	Packet.Equipment	equipment;
	
	[SerializeField] UILabel		equipName;
	[SerializeField] UISprite		equipIcon;
	[SerializeField] UISprite		equipOutline;
	[SerializeField] List<UISprite> starIcons = new List<UISprite>();
	[SerializeField] List<UILabel> currentAbilityName 	= new List<UILabel>();
	[SerializeField] List<UILabel> currentAbilityValue	= new List<UILabel>();
	[SerializeField] List<UILabel> nextAbilityName		= new List<UILabel>();
	[SerializeField] List<UILabel> nextAbilityValue		= new List<UILabel>();

	#region [BaseInfo]
	void UpdateBaseInfo(){
		
	}
	

	#endregion [BaseInfo]
	
	public override void OnDestroy(){
		
		base.OnDestroy();
		
		// Clearing inst lets the next OpenByResource create a new window.
		inst = null;
	}
}
