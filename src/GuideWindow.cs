/*
 * Single popup that lists shortcut buttons to game systems with a title and message. Callers pass
 * either an item id, which GetSystemIdEnums maps to a system list, or an explicit list. When an
 * instance exists (set in Awake, cleared in OnDestroy) it is reused; otherwise
 * FrontView.GetFrontView supplies one through a callback. OpenByScene shows only the preconfigured
 * GuideObjects whose enum is in the list, activates the window, lays out the grid, sizes the
 * background by row count, then calls Open.
 */
using Packet;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuideWindow : FrontView
{
	private const int DEFAULT_HEIGHT = 362;
	/// <summary>
	/// Static reference to the live window; null before first creation and after destruction.
	/// </summary>
	private static GuideWindow inst;
	
	[SerializeField] private UILabel titleText;
	[SerializeField] private UILabel messageText;
	[SerializeField] private UISprite bg;
	[SerializeField] private UIGrid guideGrid;
	[SerializeField] private List<GuideObject> guideObjects;

	void Awake ()
	{
		inst = this;
	}

	#region 開啟方式
	/// <summary>
	/// 以本地端資源開啟產生 : ref GuideManager.OpenGuideWindow
	/// </summary>
	public static void OpenByResources (string _title, string _message, long itemId)
	{
		List<SystemIdEnum> _systemIdEnums = GetSystemIdEnums (itemId);

		// An unmapped item id gives null, so nothing opens.
		if (_systemIdEnums == null) {
			return;
		}
			
		if (inst != null) {
			//直接開啟
			inst.OpenByScene (_title, _message, _systemIdEnums);
		} else {
			//第一次開啟，進行初始化
			FrontView.GetFrontView<GuideWindow>(guideWin =>
				{
					guideWin.OpenByScene (_title, _message, _systemIdEnums);
				});
		}
	}
		 

	/// <summary>
	/// 以本地端資源開啟產生 : ref GuideManager.OpenGuideWindow
	/// </summary>
	public static void OpenByResources (string _title, string _message, List<SystemIdEnum> _systemIdEnums)
	{
		if (_systemIdEnums == null) {
			return;
		}
		if (inst != null) {
			//直接開啟
			inst.OpenByScene (_title, _message, _systemIdEnums);
		} else {
			//第一次開啟，進行初始化
			FrontView.GetFrontView<GuideWindow>(guideWin =>
				{
					guideWin.OpenByScene (_title, _message, _systemIdEnums);
				});
		}
	}

	/// <summary>
	/// 外部操作開啟引導視窗的方式 : ref TutorialWindow.OnMessageWindowEvent
	/// </summary>
	public void OpenByScene (string _title, string _message, List<SystemIdEnum> _systemIdEnums)
	{
		// A null or empty title keeps whatever title text was shown before, as
		// OpenShopCoinGuideWindow relies on.
		if (!string.IsNullOrEmpty (_title)) {
			titleText.text = _title;
		}
		messageText.text = _message;
		SetGuideObject (_systemIdEnums);
		gameObject.SetActive (true);
		// Height follows the count of the passed list, including entries with no matching
		// GuideObject.
		SetWindowSize (_systemIdEnums.Count);
		Open ();
	}

	#endregion 開啟方式

	private void SetGuideObject (List<SystemIdEnum> _systemIdEnums)
	{
		// Every serialized guide object is toggled, so buttons from a previous opening are hidden
		// when not listed.
		for (int i = 0; i < guideObjects.Count; i++) {
			bool isActive = _systemIdEnums.Contains (guideObjects [i].systemIdEnum);
			guideObjects [i].gameObject.SetActive (isActive);
		}
	}

	private void SetWindowSize (int guideCount)
	{
		guideGrid.Reposition ();
		// One row fits DEFAULT_HEIGHT; each further row adds cellHeight. With maxPerLine 3,
		// cellHeight 100 and 5 guides: ceil(5/3)=2 rows, height 362+100=462. Counts 1 to 3 give
		// 362; a count of 0 gives 362 minus one cellHeight.
		bg.SetDimensions (bg.width, DEFAULT_HEIGHT + (Mathf.CeilToInt (guideCount / (float)guideGrid.maxPerLine) - 1) * (int)guideGrid.cellHeight);
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		// Clearing inst makes the next open go through FrontView.GetFrontView again.
		inst = null;
	}


	#region 客製化開啟器

	public static void OpenBattleFailGuideWindow ()
	{
		// Opens only while the tutorial service flag allows it.
		if(TeldatiaModuleManager.dataModule.tutorialService.isOpenBattleFailGuideWindow==false)
			return;

		OpenByResources (TeldatiaModuleManager.dataModule.GetGameText ("FIGHTING_FAIL")
			, TeldatiaModuleManager.dataModule.GetGameText ("MESSAGE_TEACH_UPGRADE_STRENGTH")
			, new List<SystemIdEnum> () {
				SystemIdEnum.CHARACTER,
				SystemIdEnum.EQUIPMENT,
				SystemIdEnum.KACHA 
		});
	}

	public static void OpenShopCoinGuideWindow ()
	{
		string message = TeldatiaModuleManager.dataModule.GetGameText ("MESSAGE_NOT_ENOUGH_ECOIN"); //仙人餅不足訊息
		List<SystemIdEnum> _systemIdEnums = new List<SystemIdEnum> ();
		_systemIdEnums.Add (SystemIdEnum.IAP_STORE);//勇者王商店

		OpenByResources (null, message, _systemIdEnums);
	}

	//ref GuideObject.cs (Prefab : SM_GuideButton)
	private static List<SystemIdEnum> GetSystemIdEnums (long itemId)
	{
		// Each known currency item id maps to the systems that can be shown as shortcuts for it.
		if (itemId.Equals (Constants.ItemId.SHOP_COIN)) {
			return new List<SystemIdEnum> (){ SystemIdEnum.IAP_STORE };
		}
		if (itemId.Equals (Constants.ItemId.MONEY)) {
			return new List<SystemIdEnum> (){ SystemIdEnum.ANGEL_EYE, SystemIdEnum.MONEY_WINDOW, SystemIdEnum.DAILY_MISSION };
		}
		if (itemId.Equals (Constants.ItemId.PURIFY)) {
			return new List<SystemIdEnum> (){ SystemIdEnum.INFINITE_BATTLE };
		}
		if (itemId.Equals (Constants.ItemId.HONOR_COIN)) {
			return new List<SystemIdEnum> (){ SystemIdEnum.PVP };
		}
		if (itemId.Equals (Constants.ItemId.TRIAL_COIN)) {
			return new List<SystemIdEnum> (){ SystemIdEnum.TRIAL_TOWER };
		}
		if (itemId.Equals (Constants.ItemId.FRIEND_POINT)) {
			return new List<SystemIdEnum> (){ SystemIdEnum.FRIEND, SystemIdEnum.MISSION };
		}
		if (itemId.Equals (Constants.ItemId.LEAGUE)) {
			return new List<SystemIdEnum> (){ SystemIdEnum.LEAGUE };
		}
		// Unknown item ids log a warning and return null.
		TeldatiaDebug.LogWarning ("GuideWindow.GetSystemIdEnums()：尚未設定的跳轉類型");
		return null;
	}

	#endregion 客製化開啟器
}
