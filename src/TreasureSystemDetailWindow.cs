/*
 * Shows a shared detail popup for one treasure: its icon, name, buff text, exclusive partner's
 * hero and job icons, owned count and ability lines. OpenByResources reuses the static instance
 * set in Awake, or gets one through GetFrontView when none exists; OnDestroy clears it, so the
 * next open fetches a new one. Each open resets the widgets, fills them and then shows the popup
 * positioned by LongPressRevisionOpen.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

using Packet;

public class TreasureSystemDetailWindow : FrontView
{
	static TreasureSystemDetailWindow inst;

	[SerializeField]
	UISprite jobIcon;

	[SerializeField]
	UILabel treasureName;
	[SerializeField]
	UITexture treasureIcon;
	[SerializeField]
	UITexture heroIcon;
	[SerializeField]
	UILabel contentText;
	[SerializeField]
	UILabel amount;
	[SerializeField]
	List<UILabel> treasureAbilityTypeNames = new List<UILabel>();
	[SerializeField]
	List<UILabel> treasureAbilityTypeValues = new List<UILabel>();

	void Awake()
	{
		inst = this;
	}

	/// <summary>
	/// A null treasure opens nothing.
	/// </summary>
	public static void OpenByResources(Treasure _treasure, Transform parent = null, Vector3? localPosition = null)
	{
		if (_treasure == null)
			return;

		if (inst == null)
		{
			GetFrontView<TreasureSystemDetailWindow>(treasureDetailWin =>
			{
				treasureDetailWin.OpenByScene(_treasure, parent, localPosition);
			});
		}
		else
		{
			inst.OpenByScene(_treasure, parent, localPosition);
		}
	}

	private void OpenByScene(Treasure _treasure, Transform parent = null, Vector3? localPosition = null)
	{
		Init();

		SetTreasure(_treasure);
		SetJobIcon(_treasure.detail);

		SetAbility(_treasure);

		LongPressRevisionOpen(parent, localPosition);
	}

	/// <summary>
	/// Hides both icons so that a treasure with no exclusive partner leaves the job icon hidden.
	/// </summary>
	private void Init()
	{
		treasureIcon.mainTexture = null;
		jobIcon.enabled = treasureIcon.enabled = false;
		treasureName.text = string.Empty;
	}

	private void SetTreasure(Treasure _treasure)
	{
		GUIModule.SetTexture(treasureIcon, _treasure.detail.spriteName);
		treasureIcon.enabled = true;

		treasureName.text = _treasure.detail.name;

		// Reads the first buff group, so the list must have at least one element; a null first
		// entry leaves the text empty.
		var buffGroup_ = _treasure.detail.exclusiveBuffGroup[0];
		contentText.text = buffGroup_ != null ? buffGroup_.description + buffGroup_.buffId.description : string.Empty;

		// The default hero icon name is kept when the treasure has no exclusive partner.
		string iconStr_ = "ImgHeroIcon_000";
		PartnerData exclusivePartner_ = _treasure.detail.exclusivePartner;
		if (exclusivePartner_ != null)
		{
			iconStr_ = exclusivePartner_.icon;
		}

		// Counts owned treasures sharing this data id, so three copies show "3".
		amount.text = TeldatiaModuleManager.dataModule.treasureService.Treasures.Where(x => x.detail.id == _treasure.detail.id).Count().ToString();

		// The hero icon loads on ViewManager's coroutine runner and is assigned in the callback,
		// so it can appear after the rest of the popup.
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(iconStr_, tex_ =>
		{
			heroIcon.mainTexture = tex_;
		}));
	}

	private void SetJobIcon(TreasureData _treasureData)
	{
		if (_treasureData.exclusivePartner != null)
		{
			TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, _treasureData.exclusivePartner.jobType.iconAtlas, _treasureData.exclusivePartner.jobType.icon);
			jobIcon.enabled = true;
		}
	}

	/// <summary>
	/// Clears every slot, then places each ability by its 1-based index: index 1 goes to slot 0.
	/// Every index must fall between 1 and the label count. Values of zero or less show the name
	/// only, and both labels take their color from the ability level.
	/// </summary>
	public void SetAbility(Treasure treasure_)
	{
		for (int idx_ = 0; idx_ < treasureAbilityTypeNames.Count; idx_++)
		{
			treasureAbilityTypeNames[idx_].text = string.Empty;
		}

		for (int idx_ = 0; idx_ < treasureAbilityTypeValues.Count; idx_++)
		{
			treasureAbilityTypeValues[idx_].text = string.Empty;
		}



		for (int idx_ = 0; idx_ < treasure_.treasureAbilities.Count; idx_++)
		{
			var treasureAbility_ = treasure_.treasureAbilities[idx_];

			int arrayIdx_ = treasureAbility_.index - 1;

			// 능력치 이름은 항상 노출.
			treasureAbilityTypeNames[arrayIdx_].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(treasureAbility_.abilityType);

			if (treasureAbility_.abilityValue <= 0)
			{
				treasureAbilityTypeValues[arrayIdx_].text = string.Empty;
			}
			else
			{
				treasureAbilityTypeValues[arrayIdx_].text = treasureAbility_.abilityValue.ToString();
			}

			treasureAbilityTypeNames[arrayIdx_].color = TeldatiaModuleManager.dataModule.treasureService.GetTreasureAbilityColor(treasureAbility_.abilityLevel);
			treasureAbilityTypeValues[arrayIdx_].color = TeldatiaModuleManager.dataModule.treasureService.GetTreasureAbilityColor(treasureAbility_.abilityLevel);
		}
	}

	/// <summary>
	/// Does nothing when no instance exists.
	/// </summary>
	public static void Close()
	{
		if (inst == null)
			return;

		inst.OnClose();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		inst = null;
	}
}
