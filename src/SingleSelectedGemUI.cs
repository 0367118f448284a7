/*
 * Shows one gem from the bag as a selectable row and reports clicks back to a
 * SelectInlaidGemWindow. SetGem looks the item up through bagService and destroys the row at once
 * if the returned pack's id is -1 or lower. Otherwise it fills the icon, amount and name, and
 * turns the gem's positive stats from GemAbilityData into up to two "name +value" labels.
 * SwitchButton enables or disables the click, and a click passes the stored item id to
 * GemSelected.
 */
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class SingleSelectedGemUI : MonoBehaviour
{
	[SerializeField]
	private UIButton button;

	[SerializeField]
	private UITexture gemIcon;

	[SerializeField]
	private UILabel gemAmount;

	[SerializeField]
	private UILabel gemName;

	[SerializeField]
	private UIGrid gemAbilityGrid;

	[SerializeField]
	private UILabel gemAbility;

	[SerializeField]
	private UILabel gemAbility_2;

	/// <summary>
	/// Stays -1 until SetGem succeeds; read through GEM_ITEM_ID.
	/// </summary>
	private long gemItemID = -1L;

	private SelectInlaidGemWindow selectInlaidGemWindow;

	public long GEM_ITEM_ID => gemItemID;

	public void SetGem(long gemItemID_, SelectInlaidGemWindow window_, DynamicBatchingTexture dbTexture_)
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(gemItemID_);
		// DestroyImmediate removes the row within this call, so the caller must not keep using
		// this component after a failed SetGem.
		if (pack.id <= -1)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
			return;
		}
		gemItemID = gemItemID_;
		selectInlaidGemWindow = window_;
		ItemData detail = pack.detail;
		TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(dbTexture_, detail.spriteName, gemIcon);
		gemAmount.text = pack.amount.ToString();
		gemName.text = detail.name;
		GemAbilityData gemAbilityData = TeldatiaModuleManager.dataModule.equipService.GetGemAbilityData(detail.value);
		// Only stats above zero are collected, keyed by the PartnerData ability type.
		Dictionary<int, int> gemAbilities = new Dictionary<int, int>();
		if (gemAbilityData.physicalAtk > 0)
		{
			gemAbilities.Add(PartnerData.PHYSICAL_ATK, gemAbilityData.physicalAtk);
		}
		if (gemAbilityData.magicAtk > 0)
		{
			gemAbilities.Add(PartnerData.MAGIC_ATK, gemAbilityData.magicAtk);
		}
		if (gemAbilityData.physicalDef > 0)
		{
			gemAbilities.Add(PartnerData.PHYSICAL_DEF, gemAbilityData.physicalDef);
		}
		if (gemAbilityData.magicDef > 0)
		{
			gemAbilities.Add(PartnerData.MAGIC_DEF, gemAbilityData.magicDef);
		}
		if (gemAbilityData.cri > 0)
		{
			gemAbilities.Add(PartnerData.CRI, gemAbilityData.cri);
		}
		if (gemAbilityData.atkSpeed > 0)
		{
			gemAbilities.Add(PartnerData.ATK_SPEED, gemAbilityData.atkSpeed);
		}
		if (gemAbilityData.hit > 0)
		{
			gemAbilities.Add(PartnerData.HIT, gemAbilityData.hit);
		}
		if (gemAbilityData.dodge > 0)
		{
			gemAbilities.Add(PartnerData.DODGE, gemAbilityData.dodge);
		}
		if (gemAbilityData.hp > 0)
		{
			gemAbilities.Add(PartnerData.HP, gemAbilityData.hp);
		}
		if (gemAbilityData.sp > 0)
		{
			gemAbilities.Add(PartnerData.SP_MAX, gemAbilityData.sp);
		}
		if (gemAbilityData.moveSpeed > 0)
		{
			gemAbilities.Add(PartnerData.MOVE_SPEED, gemAbilityData.moveSpeed);
		}
		if (gemAbilityData.resistant > 0)
		{
			gemAbilities.Add(PartnerData.RESISTANT, gemAbilityData.resistant);
		}
		// More than two stats only produces a log message; the labelling below still runs.
		if (gemAbilities.Count > 2)
		{
			TeldatiaDebug.Log("檢查到寶石能力超過兩種，請檢查表格。 gemAbilityData ID : " + gemAbilityData.id);
		}
		// The first enumerated stat fills gemAbility. Every later stat activates and overwrites
		// gemAbility_2, so with three stats only the last one shows there. With no stats,
		// gemAbility keeps whatever text it had.
		int bonusNumber = 1;
		foreach (int key in gemAbilities.Keys)
		{
			if (bonusNumber == 1)
			{
				gemAbility.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(key) + " +" + gemAbilities[key];
			}
			else
			{
				gemAbility_2.gameObject.SetActive(value: true);
				gemAbility_2.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(key) + " +" + gemAbilities[key];
			}
			bonusNumber++;
		}
		// Lays out the grid again, because gemAbility_2 may have just been activated.
		gemAbilityGrid.Reposition();
		EventDelegate.Add(button.onClick, OnButtonClickedToDo);
	}

	public void SwitchButton(bool isOpen_)
	{
		button.isEnabled = isOpen_;
	}

	private void OnButtonClickedToDo()
	{
		selectInlaidGemWindow.GemSelected(gemItemID);
	}
}
