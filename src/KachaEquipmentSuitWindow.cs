/*
 * Shows the set-bonus details of an equipment item in a pop-up window. Callers use the static
 * OpenByResources, which first checks the item. It then either reuses the live instance held in
 * the static field or asks FrontView for one and continues in its callback. OpenByScene stores the
 * close callback, opens the window and passes the item's first suit group and its lockType job to
 * UpdateSuitInfo. UpdateSuitInfo fills the suit name, the job icon and the four labels for 3 to 6
 * equipped parts, and starts a coroutine that loads the part icons. The close button runs the
 * stored callback before closing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Packet;

public class KachaEquipmentSuitWindow : FrontView
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is non-null only while a window object exists;
	/// OpenByResources uses this to decide whether to reuse it.
	/// </summary>
	private static KachaEquipmentSuitWindow inst;
	
	/// <summary>
	/// Replaced on every open and called by the close button before OnClose; null means nothing
	/// extra runs.
	/// </summary>
	private Action closeEndFunc = null;
	
	[Tooltip("套裝名稱")]
	public UILabel suitName;
	[Tooltip("職業圖示")]
	public UISprite jobIcon;
	
	[SerializeField]
	private List<UITexture> equipIcons;
	
	[SerializeField]
	private GameObject abilityObject;
	[SerializeField]
	private UILabel suitEffect_3parts;
	[SerializeField]
	private UILabel suitEffect_4parts;
	[SerializeField]
	private UILabel suitEffect_5parts;
	[SerializeField]
	private UILabel suitEffect_6parts;
	
	private void Awake ()
	{
		inst = this;
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		inst = null;
	}
	
	/// <summary>
	/// Returns silently on a null item and with a warning on non-equipment or on an item without
	/// suit entries, so OpenByScene can index suit[0] without further checks.
	/// </summary>
	public static void OpenByResources (ItemData itemData, Action _closeEndFunc = null)
	{
		// 防呆
		if (itemData == null)
		{
			return;
		}
		if (itemData.type != (int)TeldatiaData.ITEM_TYPE.EQUIP)
		{
			TeldatiaDebug.LogWarning("KachaEquipmentSuitWindow.OpenByResources()：傳入的道具 itemData 非裝備！");
			return;
		}
		if (itemData.suit == null || itemData.suit.Length <= 0)
		{
			TeldatiaDebug.LogWarning("KachaEquipmentSuitWindow.OpenByResources()：傳入的道具 itemData 套裝 = null！");
			return;
		}
		
		if (inst == null)
		{
			// With no live instance, the window is obtained through FrontView and filled in the
			// callback once it exists.
			FrontView.GetFrontView<KachaEquipmentSuitWindow>(
				(KachaEquipmentSuitWin) => {
					KachaEquipmentSuitWin.OpenByScene(itemData, _closeEndFunc);
				}
			);
		}
		else
		{
			inst.OpenByScene(itemData, _closeEndFunc);
		}
	}
	
	private void OpenByScene (ItemData itemData, Action _closeEndFunc = null)
	{
		closeEndFunc = _closeEndFunc;
		
		Open();
		
		// The item's lockType is used as the job id; a missing job gives null, which
		// UpdateSuitInfo handles by hiding the icon.
		JobData jData = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(itemData.lockType);
		// Only the first suit entry's group is shown, even if the item lists several.
		UpdateSuitInfo(itemData.suit[0].group, jData);
	}
	
	private void UpdateSuitInfo (int suitGroup_, JobData suitJob)
	{
		// A group with no pieces clears the icons and effect labels and hides abilityObject,
		// instead of showing the no-effect text.
		ItemData[] suitEquips = TeldatiaModuleManager.dataModule.equipService.GetSuitEquipDatas(suitGroup_);
		if (suitEquips == null || suitEquips.Length <= 0)
		{
			ClearSuitInfo(true);
			return;
		}
		
		// 載入套裝裝備圖示
		ViewManager.Inst.StartCoroutine(LoadAndSetSuitTexture(suitEquips));
		
		// 套裝鑲嵌數量的效果
		string noneSuitEffectStr = "[280000]" + TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_SUIT_EFFECT_MESSAGE");
		// Every label starts with the no-effect message, so a part count with no suit entry still
		// reads as having no effect.
		suitEffect_3parts.text = noneSuitEffectStr;
		suitEffect_4parts.text = noneSuitEffectStr;
		suitEffect_5parts.text = noneSuitEffectStr;
		suitEffect_6parts.text = noneSuitEffectStr;
		
		// Cleared first so that a group without SuitData shows no stale name from an earlier open.
		GUIModule.SetupText(suitName, string.Empty);
		
		if (suitJob == null)
		{
			jobIcon.gameObject.SetActive(false);
		}
		else
		{
			GUIModule.SetSprite(jobIcon, suitJob.iconAtlas, suitJob.icon);
		}
		
		SuitData[] sData = TeldatiaModuleManager.dataModule.equipService.GetSuitDatasByGroupID(suitGroup_);
		if (sData != null && sData.Length > 0)
		{
			// Only the first entry's name is used as the suit name.
			GUIModule.SetupText(suitName, sData[0].name);
			for (int i=0;i<sData.Length;++i)
			{
				// Each entry fills the label for its equipCount. Counts other than 3 to 6 are
				// ignored, and a later entry with the same count overwrites an earlier one.
				switch (sData[i].equipCount)
				{
					case 3:
						SetSuitEffect(suitEffect_3parts, sData[i]);
						break;
					case 4:
						SetSuitEffect(suitEffect_4parts, sData[i]);
						break;
					case 5:
						SetSuitEffect(suitEffect_5parts, sData[i]);
						break;
					case 6:
						SetSuitEffect(suitEffect_6parts, sData[i]);
						break;
				}
			}
		}
		
		abilityObject.SetActive(true);
	}
	
	// 載入與設定套裝裝備圖示
	private IEnumerator LoadAndSetSuitTexture (ItemData[] itemDatas_)
	{
		// Orders pieces by equipPart from 0 to 19 and keeps only the first piece found for each
		// part, so parts outside that range are dropped. Example: pieces with parts 2, 0 and 5
		// give the slot order 0, 2, 5.
		List<ItemData> suits = new List<ItemData>();
		for (int i=0;i<20;++i)
		{
			ItemData equip = itemDatas_.FirstOrDefault(x => x.equipPart == i);
			if (equip != null) suits.Add(equip);
		}
		
		int idx = 0;
		// Slots past the number of pieces are cleared; with three pieces and six slots, slots 3 to
		// 5 get a null texture.
		while (idx < equipIcons.Count)
		{
			if (idx < suits.Count)
			{
				// Waits for each load to finish before moving on, so icons load one at a time in
				// slot order.
				yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(suits[idx].spriteName,
					(tex) => {
						equipIcons[idx].mainTexture = tex;
					}
				));
			}
			else
			{
				equipIcons[idx].mainTexture = null;
			}
			++idx;
		}
	}
	
	// 設定套裝效果文字
	private void SetSuitEffect (UILabel value, SuitData suitData)
	{
		// A buff takes priority; otherwise only the first positive stat in this fixed order is
		// shown. Example: physicalAtk 0, magicAtk 15 and hp 100 show the magic attack name
		// followed by +15. With no buff and no positive stat, the label keeps its earlier text.
		if (suitData.suitBuff1 != null)
		{
			value.text = suitData.buffDescription + suitData.suitBuff1.description;
		}
		else if (suitData.physicalAtk > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.ATK_P);
			value.text = "[280000]" + abilityStr + " +" + suitData.physicalAtk;
		}	
		else if (suitData.magicAtk > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.ATK_M);
			value.text = "[280000]" + abilityStr + " +" + suitData.magicAtk;
		}
		else if (suitData.physicalDef > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.DEF_P);
			value.text = "[280000]" + abilityStr + " +" + suitData.physicalDef;
		}
		else if (suitData.magicDef > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.DEF_M);
			value.text = "[280000]" + abilityStr + " +" + suitData.magicDef;
		}
		else if (suitData.cri > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.CRITICAL);
			value.text = "[280000]" + abilityStr + " +" + suitData.cri;
		}
		else if (suitData.atkSpeed > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.ATK_SPEED);
			value.text = "[280000]" + abilityStr + " +" + suitData.atkSpeed;
		}
		else if (suitData.hit > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.HIT);
			value.text = "[280000]" + abilityStr + " +" + suitData.hit;
		}
		else if (suitData.dodge > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.DODGE);
			value.text = "[280000]" + abilityStr + " +" + suitData.dodge;
		}
		else if (suitData.hp > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.HP);
			value.text = "[280000]" + abilityStr + " +" + suitData.hp;
		}
		else if (suitData.spMax > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.SP_MAX);
			value.text = "[280000]" + abilityStr + " +" + suitData.spMax;
		}
		else if (suitData.moveSpeed > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.MOVE_SPEED);
			value.text = "[280000]" + abilityStr + " +" + suitData.moveSpeed;
		}
		else if (suitData.resistant > 0)
		{
			string abilityStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)AUTH.PARTNER_ABILITY.RESISTANT);
			value.text = "[280000]" + abilityStr + " +" + suitData.resistant;
		}
	}
	
	public void ClearSuitInfo (bool isOpenNoSuitBuffHint_)
	{
		// Clears the icons and effect text; the suit name and job icon are left as they were.
		for (int i=0;i<equipIcons.Count;++i) equipIcons[i].mainTexture = null;
		
		suitEffect_3parts.text = string.Empty;
		suitEffect_4parts.text = string.Empty;
		suitEffect_5parts.text = string.Empty;
		suitEffect_6parts.text = string.Empty;
		
		abilityObject.SetActive(false);
	}

	public void OnClick_CloseButton ()
	{
		// The callback runs before OnClose.
		if (closeEndFunc != null) closeEndFunc();
		OnClose();
	}
}
