/*
 * Fills a suit panel for one suit group. UpdateSuitInfo fetches the group's items and resets the
 * four set-bonus blocks (3 to 6 parts) to dimmed placeholder text. It then loads the item icons in
 * a background coroutine and counts how many of the group's parts the wearer of the given
 * equipment has on. Each block is filled from the group's SuitData through SetSuitEffect, and
 * blocks whose part count is reached are fully lit. When the group has no items it falls back to
 * ClearSuitInfo, which hides the whole GameObject. The equipIcons list is indexed in step with the
 * suit item array, both for textures and for worn highlighting.
 */
using System.Collections;
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class SuitInfo : MonoBehaviour
{
	/// <summary>
	/// Indexed in the same order as the array from GetSuitEquipDatas, so it needs an entry for each
	/// suit item.
	/// </summary>
	[SerializeField]
	private List<UITexture> equipIcons;

	[SerializeField]
	private List<GameObject> notWearMasks;

	[SerializeField]
	private GameObject abilityObject;

	[SerializeField]
	private UIWidget suitEffectParent_3parts;

	[SerializeField]
	private UIWidget suitEffectParent_4parts;

	[SerializeField]
	private UIWidget suitEffectParent_5parts;

	[SerializeField]
	private UIWidget suitEffectParent_6parts;

	[SerializeField]
	private UILabel suitEffectTitle_3parts;

	[SerializeField]
	private UILabel suitEffectTitle_4parts;

	[SerializeField]
	private UILabel suitEffectTitle_5parts;

	[SerializeField]
	private UILabel suitEffectTitle_6parts;

	[SerializeField]
	private UILabel suitEffect_3parts;

	[SerializeField]
	private UILabel suitEffect_4parts;

	[SerializeField]
	private UILabel suitEffect_5parts;

	[SerializeField]
	private UILabel suitEffect_6parts;

	[SerializeField]
	private UILabel suitBuff_3parts;

	[SerializeField]
	private UILabel suitBuff_4parts;

	[SerializeField]
	private UILabel suitBuff_5parts;

	[SerializeField]
	private UILabel suitBuff_6parts;

	[SerializeField]
	private GameObject suitObject;

	[SerializeField]
	private GameObject nothingOfSuitEffectHint;

	public void UpdateSuitInfo(Equipment equipment_, int suitGroup_)
	{
		ItemData[] suitEquipDatas = TeldatiaModuleManager.dataModule.equipService.GetSuitEquipDatas(suitGroup_);
		// A null or empty group falls back to ClearSuitInfo, which also deactivates this
		// GameObject.
		if (suitEquipDatas == null || suitEquipDatas.Length <= 0)
		{
			ClearSuitInfo();
			return;
		}
		base.gameObject.SetActive(value: true);
		suitObject.SetActive(value: true);
		for (int i = 0; i < notWearMasks.Count; i++)
		{
			notWearMasks[i].SetActive(value: false);
		}
		if (nothingOfSuitEffectHint != null)
		{
			nothingOfSuitEffectHint.gameObject.SetActive(value: false);
		}
		suitEffectTitle_3parts.text = string.Empty;
		suitEffectTitle_4parts.text = string.Empty;
		suitEffectTitle_5parts.text = string.Empty;
		suitEffectTitle_6parts.text = string.Empty;
		suitEffect_3parts.text = string.Empty;
		suitEffect_4parts.text = string.Empty;
		suitEffect_5parts.text = string.Empty;
		suitEffect_6parts.text = string.Empty;
		string gameText = TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_SUIT_EFFECT_MESSAGE");
		suitBuff_3parts.text = gameText;
		suitBuff_4parts.text = gameText;
		suitBuff_5parts.text = gameText;
		suitBuff_6parts.text = gameText;
		// Every block starts at 0.4 alpha and is raised to 1 below once enough parts are counted.
		suitEffectParent_3parts.alpha = 0.4f;
		suitEffectParent_4parts.alpha = 0.4f;
		suitEffectParent_5parts.alpha = 0.4f;
		suitEffectParent_6parts.alpha = 0.4f;
		// Runs on ViewManager.Inst rather than on this component, so loading keeps going even if
		// this panel is deactivated.
		ViewManager.Inst.StartCoroutine(LoadAndSetSuitTexture(suitEquipDatas));
		int wornCount = 0;
		// With an equipment given, icons start gray and turn white for each suit part its user has
		// on. With none, every block is treated as reached.
		if (equipment_ != null)
		{
			Partner equipmentUser = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment_.sid);
			for (int j = 0; j < equipIcons.Count; j++)
			{
				equipIcons[j].color = Color.gray;
			}
			// If nobody wears the equipment, all icons stay gray and wornCount stays 0.
			if (equipmentUser != null)
			{
				// An equipped item counts once if its first suit entry belongs to this group, and
				// its icon is found by matching equipPart. Example: weapon and helmet from this
				// group plus boots from another give wornCount 2, so every block stays dimmed.
				for (int k = 0; k < equipmentUser.equipmentSids.Count; k++)
				{
					Equipment myEquipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(equipmentUser.equipmentSids[k]);
					if (myEquipment == null)
					{
						continue;
					}
					ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(myEquipment.equipId);
					if (equipData.suit != null && equipData.suit.Length > 0 && equipData.suit[0].group == suitGroup_)
					{
						for (int l = 0; l < suitEquipDatas.Length; l++)
						{
							if (equipData.equipPart == suitEquipDatas[l].equipPart)
							{
								equipIcons[l].color = Color.white;
								wornCount++;
								break;
							}
						}
					}
				}
			}
		}
		else
		{
			// A value of 6 lights all four blocks, as for a full set.
			wornCount = 6;
		}
		SuitData[] suitDatasByGroupID = TeldatiaModuleManager.dataModule.equipService.GetSuitDatasByGroupID(suitGroup_);
		for (int i2 = 0; i2 < suitDatasByGroupID.Length; i2++)
		{
			// Each SuitData fills the block for its equipCount. Counts outside 3 to 6 are ignored,
			// and a later entry with the same count overwrites an earlier one.
			switch (suitDatasByGroupID[i2].equipCount)
			{
			case 3:
				SetSuitEffect(suitEffectTitle_3parts, suitEffect_3parts, suitBuff_3parts, suitDatasByGroupID[i2]);
				break;
			case 4:
				SetSuitEffect(suitEffectTitle_4parts, suitEffect_4parts, suitBuff_4parts, suitDatasByGroupID[i2]);
				break;
			case 5:
				SetSuitEffect(suitEffectTitle_5parts, suitEffect_5parts, suitBuff_5parts, suitDatasByGroupID[i2]);
				break;
			case 6:
				SetSuitEffect(suitEffectTitle_6parts, suitEffect_6parts, suitBuff_6parts, suitDatasByGroupID[i2]);
				break;
			}
		}
		// The thresholds are cumulative: a wornCount of 4 lights both the 3-part and the 4-part
		// blocks.
		if (wornCount >= 3)
		{
			suitEffectParent_3parts.alpha = 1f;
		}
		if (wornCount >= 4)
		{
			suitEffectParent_4parts.alpha = 1f;
		}
		if (wornCount >= 5)
		{
			suitEffectParent_5parts.alpha = 1f;
		}
		if (wornCount >= 6)
		{
			suitEffectParent_6parts.alpha = 1f;
		}
		abilityObject.SetActive(value: true);
	}

	/// <summary>
	/// Loads at most six textures, one after another. Each load is yielded, so it finishes before
	/// the next one starts.
	/// </summary>
	private IEnumerator LoadAndSetSuitTexture(ItemData[] itemDatas_)
	{
		int idx_ = 0;
		while (idx_ < itemDatas_.Length && idx_ < 6)
		{
			yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(itemDatas_[idx_].spriteName, delegate(Texture2D tex_)
			{
				equipIcons[idx_].mainTexture = tex_;
			}));
			idx_++;
		}
	}

	/// <summary>
	/// A SuitData with suitBuff1 shows only buff text, made of buffDescription followed by the
	/// buff's description, and leaves title and value as the caller cleared them. Otherwise the
	/// buff text is emptied and only the first positive stat, checked in order from physicalAtk to
	/// resistant, is shown.
	/// </summary>
	private void SetSuitEffect(UILabel title_, UILabel value_, UILabel buff_, SuitData suitData_)
	{
		if (suitData_.suitBuff1 != null)
		{
			buff_.text = suitData_.buffDescription + suitData_.suitBuff1.description;
			return;
		}
		buff_.text = string.Empty;
		if (suitData_.physicalAtk > 0)
		{
			// The ability type is passed as a number from 1 to 12, in the same order as these
			// checks.
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(1);
			value_.text = " +" + suitData_.physicalAtk;
		}
		else if (suitData_.magicAtk > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(2);
			value_.text = " +" + suitData_.magicAtk;
		}
		else if (suitData_.physicalDef > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(3);
			value_.text = " +" + suitData_.physicalDef;
		}
		else if (suitData_.magicDef > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(4);
			value_.text = " +" + suitData_.magicDef;
		}
		else if (suitData_.cri > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(5);
			value_.text = " +" + suitData_.cri;
		}
		else if (suitData_.atkSpeed > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(6);
			value_.text = " +" + suitData_.atkSpeed;
		}
		else if (suitData_.hit > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(7);
			value_.text = " +" + suitData_.hit;
		}
		else if (suitData_.dodge > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(8);
			value_.text = " +" + suitData_.dodge;
		}
		else if (suitData_.hp > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(9);
			value_.text = " +" + suitData_.hp;
		}
		else if (suitData_.spMax > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(10);
			value_.text = " +" + suitData_.spMax;
		}
		else if (suitData_.moveSpeed > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(11);
			value_.text = " +" + suitData_.moveSpeed;
		}
		else if (suitData_.resistant > 0)
		{
			title_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(12);
			value_.text = " +" + suitData_.resistant;
		}
	}

	/// <summary>
	/// Empties the icon textures and the titles and values, but leaves the buff labels and block
	/// alphas for the next UpdateSuitInfo to reset.
	/// </summary>
	public void ClearSuitInfo()
	{
		for (int i = 0; i < notWearMasks.Count; i++)
		{
			notWearMasks[i].gameObject.SetActive(value: false);
		}
		for (int j = 0; j < equipIcons.Count; j++)
		{
			equipIcons[j].mainTexture = null;
		}
		suitEffectTitle_3parts.text = string.Empty;
		suitEffectTitle_4parts.text = string.Empty;
		suitEffectTitle_5parts.text = string.Empty;
		suitEffectTitle_6parts.text = string.Empty;
		suitEffect_3parts.text = string.Empty;
		suitEffect_4parts.text = string.Empty;
		suitEffect_5parts.text = string.Empty;
		suitEffect_6parts.text = string.Empty;
		abilityObject.SetActive(value: false);
		if (nothingOfSuitEffectHint != null)
		{
			nothingOfSuitEffectHint.gameObject.SetActive(value: true);
		}
		// Hides the whole panel; UpdateSuitInfo makes it active again.
		base.gameObject.SetActive(value: false);
	}
}
