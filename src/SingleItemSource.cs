/*
 * Fills one row of an item-source list from an ItemSourceData. SetContent stores the data and
 * calls Show. Show copies the system name into missionName and sets isOpen by comparing the
 * player's level with the system's lvThreshold. An open row gets a click handler; a locked row
 * shows notOpenHint instead. SetIconAndSubtitle then picks a sprite and a localized subtitle by
 * matching the system's enumName. On click, OnButtonClickedToDo uses the systemID and isOpen that
 * Show left behind to either switch views or start one of mainView's list coroutines.
 */
using Packet;
using UnityEngine;

public class SingleItemSource : MonoBehaviour
{
	[SerializeField]
	private UISprite mainIcon;

	[SerializeField]
	private UILabel missionName;

	[SerializeField]
	private UILabel subtitleText;

	[SerializeField]
	private GameObject notOpenHint;

	[SerializeField]
	private UIButton button;

	/// <summary>
	/// Owning hint window. The click handler reads missionListType from it and runs its NormalList
	/// or HardList coroutines. Nothing in this class assigns it, so it must be set before a click.
	/// </summary>
	public GetEquipMaterialHintWindow mainView;

	private ItemSourceData itemSourceData;

	/// <summary>
	/// Cached from itemSourceData.system by Show so the click handler can reuse it later.
	/// </summary>
	private SystemIdData systemID;

	/// <summary>
	/// Written by Show from the level check. It gates both the button wiring and the click handler.
	/// </summary>
	private bool isOpen;

	private void Start()
	{
	}

	/// <summary>
	/// Each call replaces the stored data and re-runs Show with it.
	/// </summary>
	public void SetContent(ItemSourceData itemSourceData_)
	{
		itemSourceData = itemSourceData_;
		Show();
	}

	private void Show()
	{
		// Without data the row is left untouched: no name, hint, icon or handler changes.
		if (itemSourceData == null)
		{
			return;
		}
		systemID = itemSourceData.system;
		// A null system leaves missionName and isOpen as they were; isOpen is false on a fresh
		// component.
		if (systemID != null)
		{
			missionName.text = systemID.systemName;
			// The threshold is inclusive: level 20 against lvThreshold 20 counts as open, while
			// level 19 does not.
			isOpen = TeldatiaModuleManager.dataModule.playerService.Level >= systemID.lvThreshold;
		}
		if (isOpen)
		{
			// Only open rows get the click handler, so a locked row shows its hint and ignores
			// clicks.
			EventDelegate.Add(button.onClick, OnButtonClickedToDo);
			notOpenHint.SetActive(value: false);
		}
		else
		{
			notOpenHint.SetActive(value: true);
		}
		// The icon and subtitle are set whether or not the source is open.
		SetIconAndSubtitle(itemSourceData.system);
	}

	public void OnButtonClickedToDo()
	{
		// Nothing happens unless the source is open and mainView is not in its mission-list mode.
		if (isOpen && !mainView.missionListType)
		{
			// Keys 998 and 999 are handled inside mainView instead of changing views. Every other
			// key changes the view by the system's enumName.
			if (systemID != null && systemID.key != 999 && systemID.key != 998)
			{
				TeldatiaModuleManager.dataModule.systemIdService.ChangeViewBySystemEnumName(systemID.enumName);
			}
			else if (systemID.key == 998)
			{
				// The coroutine is started on this component, so Unity stops it if this row's
				// GameObject is destroyed or deactivated.
				StartCoroutine(mainView.NormalList());
			}
			else if (systemID.key == 999)
			{
				StartCoroutine(mainView.HardList());
			}
		}
	}

	/// <summary>
	/// Compares the enumName string with SystemIdEnum names one at a time, and each matching branch
	/// sets both sprite and subtitle. The checks are independent ifs, so an enumName that matches
	/// none leaves the previous icon and subtitle in place.
	/// </summary>
	private void SetIconAndSubtitle(SystemIdData id)
	{
		// Skips everything if either widget is unassigned or no system was given. Unity's
		// overloaded == also treats destroyed widgets as null here.
		if (!(mainIcon == null) && !(subtitleText == null) && id != null)
		{
			if (id.enumName == SystemIdEnum.CHARACTER.ToString())
			{
				// Several systems blank both the icon and the subtitle explicitly rather than
				// leaving old values.
				mainIcon.spriteName = string.Empty;
				subtitleText.text = string.Empty;
			}
			if (id.enumName == SystemIdEnum.MISSION.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_017";
				// GetGameText looks up localized text by key. This clearance key is shared by
				// several mission-type sources further down.
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_RANDOM_GET_OF_CLEARANCE");
			}
			if (id.enumName == SystemIdEnum.MAIL.ToString())
			{
				mainIcon.spriteName = string.Empty;
				subtitleText.text = string.Empty;
			}
			if (id.enumName == SystemIdEnum.DAILY_SIGN.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_004";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_GET_OF_DATE");
			}
			if (id.enumName == SystemIdEnum.COBATTLE.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_013";
				// This system gets an icon but an empty subtitle.
				subtitleText.text = string.Empty;
			}
			if (id.enumName == SystemIdEnum.FRIEND.ToString())
			{
				mainIcon.spriteName = string.Empty;
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_GET_OF_FRIEND_GIFT");
			}
			if (id.enumName == SystemIdEnum.BAG.ToString())
			{
				mainIcon.spriteName = string.Empty;
				subtitleText.text = string.Empty;
			}
			if (id.enumName == SystemIdEnum.KACHA.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_009";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_RANDOM_GET_OF_ANGELS_CALL");
			}
			if (id.enumName == SystemIdEnum.ACHIEVEMENT.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_006";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_EARNED_THE_ACHIEVEMENT");
			}
			if (id.enumName == SystemIdEnum.BUSINESSMAN.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_018";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_BUSINESSMAN_TO_BUY");
			}
			if (id.enumName == SystemIdEnum.PVP.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_011";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_ATHLETIC_STORE_BOUGHT");
			}
			if (id.enumName == SystemIdEnum.ACTIVITY.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_001";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_REACHED_OPERATING_CONDITIONS");
			}
			if (id.enumName == SystemIdEnum.ALBUM.ToString())
			{
				mainIcon.spriteName = string.Empty;
				subtitleText.text = string.Empty;
			}
			if (id.enumName == SystemIdEnum.NEWS.ToString())
			{
				mainIcon.spriteName = string.Empty;
				subtitleText.text = string.Empty;
			}
			if (id.enumName == SystemIdEnum.LEAGUE.ToString())
			{
				mainIcon.spriteName = string.Empty;
				subtitleText.text = string.Empty;
			}
			if (id.enumName == SystemIdEnum.INVITE_CODE.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_010";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_ENTER_THE_INVITATION_CODE");
			}
			if (id.enumName == SystemIdEnum.TRIAL_TOWER.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_007";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_TRIAL_STORE_BOUGHT");
			}
			if (id.enumName == SystemIdEnum.STORE.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_018";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_STORE_BOUGHT");
			}
			if (id.enumName == SystemIdEnum.INFINITE_BATTLE.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_008";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_AFTER_FIGHTING_SELECTED");
			}
			if (id.enumName == SystemIdEnum.EQUIPMENT.ToString())
			{
				// The equipment and equip-warehouse entries use an ImgBattleFail sprite instead of
				// an ImgGuideIcon sprite.
				mainIcon.spriteName = "ImgBattleFail_002";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("BREAK_DOWN_EQUIPMENT");
			}
			if (id.enumName == SystemIdEnum.TREASURE.ToString())
			{
				mainIcon.spriteName = string.Empty;
				subtitleText.text = string.Empty;
			}
			if (id.enumName == SystemIdEnum.PET.ToString())
			{
				mainIcon.spriteName = string.Empty;
				subtitleText.text = string.Empty;
			}
			if (id.enumName == SystemIdEnum.PARACLETE.ToString())
			{
				mainIcon.spriteName = string.Empty;
				subtitleText.text = string.Empty;
			}
			if (id.enumName == SystemIdEnum.ANGEL_EYE.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_015";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_RANDOM_GET_OF_EXPLORE");
			}
			if (id.enumName == SystemIdEnum.DAILY_MISSION.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_004";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_RANDOM_GET_OF_CLEARANCE");
			}
			if (id.enumName == SystemIdEnum.ACTIVITY_MISSION.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_017";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_RANDOM_GET_OF_CLEARANCE");
			}
			if (id.enumName == SystemIdEnum.IAP_STORE.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_001";
				// The subtitle key is the same one STORE uses, but paired with a different icon.
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_STORE_BOUGHT");
			}
			if (id.enumName == SystemIdEnum.MONEY_WINDOW.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_016";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_GET_OF_REDEMPTION");
			}
			if (id.enumName == SystemIdEnum.SMELT_SYSTEM.ToString())
			{
				// All four smelt entries share this icon and differ only by their subtitle key.
				mainIcon.spriteName = "ImgGuideIcon_020";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_SMELT_SYSTEM");
			}
			if (id.enumName == SystemIdEnum.SMELT_SLICE_COMPOSITE.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_020";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("SMELT_GO_TO_SLICE_COMPOSITE");
			}
			if (id.enumName == SystemIdEnum.SMELT_ITEM_COMPOSITE.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_020";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("SMELT_GO_TO_ITEM_COMPOSITE");
			}
			if (id.enumName == SystemIdEnum.SMELT_DECOMPOSITE.ToString())
			{
				mainIcon.spriteName = "ImgGuideIcon_020";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("SMELT_GO_TO_DECOMPOSITE");
			}
			if (id.enumName == SystemIdEnum.EQUIP_WAREHOUSE_SYSTEM.ToString())
			{
				mainIcon.spriteName = "ImgBattleFail_002";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_WAREHOUSE_GO_TO_ENTRANCE");
			}
			if (id.enumName == SystemIdEnum.EQUIP_WAREHOUSE_EQUIP.ToString())
			{
				mainIcon.spriteName = "ImgBattleFail_002";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_WAREHOUSE_GO_TO_EQUIP");
			}
			if (id.enumName == SystemIdEnum.EQUIP_WAREHOUSE_TREASURE.ToString())
			{
				mainIcon.spriteName = "ImgBattleFail_002";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_WAREHOUSE_GO_TO_TREASURE");
			}
			if (id.enumName == SystemIdEnum.EQUIP_WAREHOUSE_HOLY_TREASURE.ToString())
			{
				mainIcon.spriteName = "ImgBattleFail_002";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_WAREHOUSE_GO_TO_HOLY_TREASURE");
			}
			// These last two are compared with literal strings, not with SystemIdEnum names, and
			// differ only in icon.
			if (id.enumName == "NORMAL_MISSION")
			{
				mainIcon.spriteName = "ImgGuideIcon_002";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_RANDOM_GET_OF_CLEARANCE");
			}
			if (id.enumName == "HARD_MISSION")
			{
				mainIcon.spriteName = "ImgGuideIcon_003";
				subtitleText.text = TeldatiaModuleManager.dataModule.GetGameText("GETEQUIP_RANDOM_GET_OF_CLEARANCE");
			}
		}
	}
}
