/*
 * Fills an item detail popup for equipment or equipment slices. SetInfo first turns the item into
 * its equipment data, then writes the owned amount, the power level and the ability labels. It
 * then shows or hides the suit panel and moves the window to match. The suit bonus labels for 3 to
 * 6 pieces start with the "no suit effect" text, and SetSuitEffect overwrites them for each suit
 * tier found. CleanAllUI clears the power and ability labels but leaves the suit labels as they
 * are.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Packet;
using System;

public class EquipmentAndSliceSetter : ItemDetailWinSetter
{
	[Tooltip ("強度級別(非必要)")]
	public UILabel powerValue;//強度級別
	[Tooltip ("裝備能力名稱")]
	public UILabel[] equipAbilityName;//裝備能力名稱
	[Tooltip ("裝備能力值")]
	public UILabel[] equipAbilityValue;//裝備能力值
	[Tooltip ("彈窗背景")]
	public UISprite windowBG;//彈窗背景
	public GameObject suitInfoObject;//裝備套裝資訊物件
	public UILabel suitEffect_3parts;//3件套效果
	public UILabel suitEffect_4parts;//4件套效果
	public UILabel suitEffect_5parts;//5件套效果
	public UILabel suitEffect_6parts;//6件套效果

	public override void SetInfo (ItemData _data)
	{
		base.SetInfo (_data);
		ItemData data = _data;

		// For a slice, the amount is the bag count of the slice itself. data is then swapped for
		// the equipment the slice belongs to, so the power, abilities and suit info below describe
		// that equipment.
		if (data.type == (int)Constants.ItemType.SLICE_EQUIPMENT)
		{
			itemAmount.text = TeldatiaModuleManager.dataModule.bagService.FindByItemId(data.id).amount.ToString();
			data = TeldatiaModuleManager.dataModule.equipService.GetEquipDataBySliceID(_data.id);
		}
		else
		{
			// For equipment, the amount is how many owned equipments have this item id; two owned
			// copies of the same item give "2".
			int amount = TeldatiaModuleManager.dataModule.equipService.Equipments.Where(x => { return x.detail.id == data.id; }).Count();
			itemAmount.text = amount.ToString();
		}
		

		if (powerValue != null)
		{ 
			powerValue.text = data.powerLevel.ToString();
		}
			

		// Labels are filled in the dictionary's enumeration order. Slots past the last entry keep
		// their old text until CleanAllUI blanks them.
		Dictionary<string, int> suitsDic = TeldatiaModuleManager.dataModule.equipService.GetEquipAbilityNameAndValueDic(data, 0, 1);

		int indexCount = 0;
		foreach (var item in suitsDic)
		{
			// Entries beyond the label count are logged, not shown. With 4 label slots and 6
			// abilities, the last 2 produce warnings.
			if (indexCount < equipAbilityName.Length)
			{
				equipAbilityName[indexCount].text = item.Key;
				equipAbilityValue[indexCount].text = item.Value.ToString();
				indexCount++;
			}
			else
			{
				TeldatiaDebug.LogWarning("EquipmentDetailWindow.SetEquip()：裝備能力超出容許顯示數量！能力type = " + item.Key + " ,能力值 = " + item.Value + "！");
			}
		}

		// Only the first suit entry's group is used to look up the set.
		if (data.suit != null && data.suit.Length > 0)
		{
			ItemData[] partnerSuitDatas = TeldatiaModuleManager.dataModule.equipService.GetSuitEquipDatas(data.suit[0].group);
			if (partnerSuitDatas == null || partnerSuitDatas.Length <= 0)
			{
				// Returning here leaves the active state of suitInfoObject and the window position
				// as a previous call set them.
				return;
			}

			suitInfoObject.gameObject.SetActive(true);
			// The window is raised to y 140 when the suit panel is shown, and placed at y 10 when
			// the panel is hidden.
			gameObject.transform.localPosition = new Vector3(0f, 140f, 0f);

			// NGUI colour tag put in front of the suit texts.
			string startColor = "[280000]";
			string none = TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_SUIT_EFFECT_MESSAGE");

			suitEffect_3parts.text = startColor + none;
			suitEffect_4parts.text = startColor + none;
			suitEffect_5parts.text = startColor + none;
			suitEffect_6parts.text = startColor + none;

			SuitData[] partnerSuitData = TeldatiaModuleManager.dataModule.equipService.GetSuitDatasByGroupID(data.suit[0].group);
			// Tiers with an equipCount outside 3 to 6 are ignored. A later entry with the same
			// count overwrites the earlier one's text.
			for (int i = 0; i < partnerSuitData.Length; i++)
			{
				switch (partnerSuitData[i].equipCount)
				{
					case 3:
						SetSuitEffect(suitEffect_3parts, partnerSuitData[i]);
						break;
					case 4:
						SetSuitEffect(suitEffect_4parts, partnerSuitData[i]);
						break;
					case 5:
						SetSuitEffect(suitEffect_5parts, partnerSuitData[i]);
						break;
					case 6:
						SetSuitEffect(suitEffect_6parts, partnerSuitData[i]);
						break;
				}
			}
		}
		else
		{
			suitInfoObject.gameObject.SetActive(false);
			gameObject.transform.localPosition = new Vector3(0f, 10f, 0f);
		}
	}

	public override void CleanAllUI ()
	{
		base.CleanAllUI ();
		if (powerValue != null)
		{
			powerValue.text = string.Empty;
		}
		foreach (var item in equipAbilityName)
		{
			item.text = string.Empty;
		}
		foreach (var item in equipAbilityValue)
		{
			item.text = string.Empty;
		}
	}


	/// <summary>
	/// Writes one suit tier's bonus into label_. A buff wins, and its description is shown.
	/// Otherwise only the first positive stat, in the fixed order below, is shown with the ability
	/// type name at index 1 to 12. For physicalAtk 0, magicAtk 30 and cri 5, the label gets the
	/// type-2 name and " +30". If no stat is positive, the label keeps the text it had.
	/// </summary>
	private void SetSuitEffect(UILabel label_, SuitData suitData_)
	{
		if (suitData_.suitBuff1 != null)
		{
			// Buff text gets no colour prefix here, unlike the stat texts.
			label_.text = suitData_.buffDescription + suitData_.suitBuff1.description;
			return;
		}
		else
		{
			if (suitData_.physicalAtk > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(1);
				label_.text = "[280000]" + textStr + " +" + suitData_.physicalAtk;
				return;
			}

			if (suitData_.magicAtk > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(2);
				label_.text = "[280000]" + textStr + " +" + suitData_.magicAtk;
				return;
			}

			if (suitData_.physicalDef > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(3);
				label_.text = "[280000]" + textStr + " +" + suitData_.physicalDef;
				return;
			}

			if (suitData_.magicDef > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(4);
				label_.text = "[280000]" + textStr + " +" + suitData_.magicDef;
				return;
			}

			if (suitData_.cri > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(5);
				label_.text = "[280000]" + textStr + " +" + suitData_.cri;
				return;
			}

			if (suitData_.atkSpeed > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(6);
				label_.text = "[280000]" + textStr + " +" + suitData_.atkSpeed;
				return;
			}

			if (suitData_.hit > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(7);
				label_.text = "[280000]" + textStr + " +" + suitData_.hit;
				return;
			}

			if (suitData_.dodge > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(8);
				label_.text = "[280000]" + textStr + " +" + suitData_.dodge;
				return;
			}

			if (suitData_.hp > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(9);
				label_.text = "[280000]" + textStr + " +" + suitData_.hp;
				return;
			}

			if (suitData_.spMax > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(10);
				label_.text = "[280000]" + textStr + " +" + suitData_.spMax;
				return;
			}

			if (suitData_.moveSpeed > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(11);
				label_.text = "[280000]" + textStr + " +" + suitData_.moveSpeed;
				return;
			}

			if (suitData_.resistant > 0)
			{
				string textStr = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(12);
				label_.text = "[280000]" + textStr + " +" + suitData_.resistant;
				return;
			}

		}
	}
}
