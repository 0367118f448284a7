/*
 * Drives the arena screen. When the view starts, it reads a ChangeViewType from its start
 * parameter and then does one of three things: shows the top page, opens the System or
 * ArenaBattleNew child view, or reports an outcome over the top page. A static helper maps arena
 * error codes to message windows. Inst points at the running view from OnStart until
 * OverrideOnDestroy clears it. OnBack empties the arena service data before the base back handling
 * runs.
 */
using System.Collections;
using UnityEngine;
using Packet;
using System.Collections.Generic;
public class ArenaView : View
{
	public ArenaTop ArenaStartPage;
	// 戰場3D場景位置
	public GameObject Arena3DScenePosition;
	// 顯示戰場戰鬥結果
	public ArenaBattleResult ArenaBattlePage;
	/// <summary>
	/// Gets the view instance.
	/// </summary>
	public static ArenaView Inst { get; private set; }

	/// <summary>
	/// Raises the start event.
	/// </summary>
	/// <param name="param">Parameter.</param>
	protected override IEnumerator OnStart(object param)
	{
		Inst = this;
		// A null parameter counts as None, so the plain entry path shows the top page. A non-null
		// value of any other type makes the cast below throw InvalidCastException.
		if (param == null)
		{
			param = ArenaService.ChangeViewType.None;
		}
		var type = (ArenaService.ChangeViewType)param;
		// ChangeViewType values without a case here pass through the switch, and only the Inst
		// assignment takes effect.
		switch (type)
		{
			// 一般進入、或退回戰場 Top 頁面
			case ArenaService.ChangeViewType.None:
				TeldatiaModuleManager.audioMoule.PlayBGM("bgm_scene_05", false);
				if ( null != ArenaStartPage )
					ArenaStartPage.ShowArenaTop();
				break;
			// 防守部隊設定取消或失敗回到 System 的 ChoiceList
			case ArenaService.ChangeViewType.AttackTeamBack:
				TeldatiaModuleManager.audioMoule.PlayBGM("bgm_scene_05", false);
				OpenChild("System", ArenaService.SystemType.ChoiceList);
				break;
			// 檢察到更換防守部隊(匿名)(背包操作)
			case ArenaService.ChangeViewType.DefandTeamSuccess:
				TeldatiaModuleManager.audioMoule.PlayBGM("bgm_scene_05", false);
				// 設定成功退回 Top
				if ( null != ArenaStartPage )
					ArenaStartPage.ShowArenaTop();
				FloatingMessage.OpenByResources(dataModule.GetGameText("ARENA_CHANGE_DEFAND_SUCCESS"));
				break;
			// 戰鬥前發生問題
			case ArenaService.ChangeViewType.FightError:
				TeldatiaModuleManager.audioMoule.PlayBGM("bgm_scene_05", false);
				if ( null != ArenaStartPage )
					ArenaStartPage.ShowArenaTop();
				// The error code comes from the arena service's last fight response. The top page
				// is shown first, and then the dialog for that code opens.
				GetErrorCodeDoSomething(dataModule.arenaService.FightResponce.errorCode);
				break;
			// 顯示戰鬥結果
			case ArenaService.ChangeViewType.FightResult:
				TeldatiaModuleManager.audioMoule.PlayBGM("bgm_scene_05", false);
				OpenChild("ArenaBattleNew", null);
				ViewManager.RemoveCurrentRecord();
				break;
			case ArenaService.ChangeViewType.FightStart:
				OpenChild("ArenaBattleNew", ArenaService.ChangeViewType.FightStart);
				ViewManager.RemoveCurrentRecord();
				break;
		}
		yield break;
	}

	public override void OnBack()
	{
		dataModule.arenaService.ClearData();
		base.OnBack();
	}

	protected override void OverrideOnDestroy()
	{
		Inst = null;
	}

	/// <summary>
	/// Gets the error code do something.
	/// </summary>
	/// <param name="errorCode">The error code.</param>
	public static void GetErrorCodeDoSomething(int errorCode)
	{
		// The method is static and reads TeldatiaModuleManager.dataModule, so it works without an
		// ArenaView instance. The loading animation is closed before any dialog opens.
		LoadingAnimation.Close();

		var dm = TeldatiaModuleManager.dataModule;

		// 依據錯誤碼做相應處理
		switch (errorCode)
		{
			case -240101:
				NewMessageWindow.ErrorCode(
					dm.GetGameText("ARENA_ERROR_TITLE"),
					errorCode,
					false,
					() => TeldatiaModuleManager.guiModule.ChangeViewToHomepage()
					);
				break;
			case -260604:
				// Looks up the MONEY item so its name can fill the ARENA_FREE_ITEM_NOT_ENOUGH
				// text, and the guide window is pointed at that same item id.
				var itemdata = dm.bagService.GetItemDataById(Constants.ItemId.MONEY);
				GuideWindow.OpenByResources(
					string.Empty,
					dm.GetGameText("ARENA_FREE_ITEM_NOT_ENOUGH", itemdata.name),
					Constants.ItemId.MONEY
					);
				break;
			case -250103:
				// 強制離開戰場
				MessageWindow.OpenByResources(
					MessageWindowTypeEnum.Confirm_Cancel,
					dm.GetGameText("ERROR_WINDOW_TITLE"),
					dm.GetGameText("ARENA_FIGHT_LIST_EMPTY"),
					() => TeldatiaModuleManager.guiModule.ChangeViewToHomepage()
					);
				NewMessageWindow.ErrorCode(
					dm.GetGameText("ARENA_ERROR_TITLE"),
					errorCode
					);
				break;
			case -260603:
			case -260602:
				NewMessageWindow.ErrorCode(
					dm.GetGameText("ARENA_ERROR_TITLE"),
					errorCode
					);
				break;
			case -261305:
				NewMessageWindow.ErrorCode(
					dm.GetGameText("ARENA_ERROR_TITLE"),
					errorCode
					);
				break;
			case -260702:
				// The first callback opens BuyCoinWindow for ArenaPoint, and the second callback
				// is null.
				NewMessageWindow.TwoButton(
					dm.GetGameText("ARENA_ITEM_NOT_ENOUGH"),
					dm.GetGameText("ARENA_WAIT_OR_BUY"),
					false, () => BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.ArenaPoint, null),
					null,
					dm.GetGameText("ARENA_JUST_BUY"),
					dm.GetGameText("ARENA_JUST_WAIT")
					);
				break;
			case -260703:
				NewMessageWindow.Basic(
					dm.GetGameText("ARENA_SYSTEM_LOCKING"),
					dm.GetGameText("ARENA_CLOSING_WAITING"), true
					);
				break;
			default:
				NewMessageWindow.ErrorCode(
					dm.GetGameText("ARENA_ERROR_TITLE"),
					errorCode,
					false,
					() => TeldatiaModuleManager.guiModule.ChangeViewToHomepage()
					);
				break;
		}
		
	}
}
