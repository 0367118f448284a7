using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

// Service 不要用關鍵字 this.
/// <summary>
/// The player's equipment (set from EquipmentInitPacket by LoginService) and the equipment table
/// look-ups: forge, suit, gem, job and evolve data, the abilities of an equipment at a forge level
/// and star rank, hammers for punching holes, and the equipment-full checks.
/// An equipment's power level and level requirement rise by EQUIPMENT_LEVELUP_INTERVAL per forge
/// level; each star rank above the first adds EQUIPCOVER_RANK_TO_POWERLEVEL power levels. Its
/// abilities are the growth curve at that power level times the item's ability percentages.
/// </summary>
public class EquipService : ServiceBase, IEquipService
{
	public List<Equipment> Equipments { get; set; }

	public EquipService()
	{
		Equipments = new List<Equipment>();
	}

	#region Look-ups
	public Equipment GetMyEquipment(int equipSid_)
	{
		return Equipments.FirstOrDefault(x => x.sid == equipSid_);
	}

	public ItemData GetEquipData(long equipItemID_)
	{
		ItemData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
		return (datas == null) ? null : datas.FirstOrDefault(x => x.id == equipItemID_);
	}

	public ItemData GetEquipDataBySliceID(long equipSliceID_)
	{
		ItemData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
		return (datas == null) ? null : datas.FirstOrDefault(x => x.type == (int)Constants.ItemType.EQUIPMENT && x.sliceItem != null && x.sliceItem.id == equipSliceID_);
	}

	/// <summary>
	/// The forge row of the level after the equipment's, for its job, part and rarity; null at the
	/// top level.
	/// </summary>
	public ForgingData GetNextEquipForgeData(Equipment equipment_)
	{
		if (equipment_ == null || equipment_.detail == null)
		{
			return null;
		}
		ForgingData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<ForgingData>();
		if (datas == null)
		{
			return null;
		}
		ItemData detail = equipment_.detail;
		return datas.FirstOrDefault(x => x.lockType == detail.lockType && x.equipPart == detail.equipPart
			&& x.rare == detail.rare && x.level == equipment_.forgeLv + 1);
	}

	public SuitData[] GetSuitDatasByGroupID(int groupID_)
	{
		SuitData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<SuitData>();
		return (datas == null) ? new SuitData[0] : datas.Where(x => x.group == groupID_).OrderBy(x => x.equipCount).ToArray();
	}

	public ItemData[] GetSuitEquipDatas(int groupID_)
	{
		ItemData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
		if (datas == null)
		{
			return new ItemData[0];
		}
		return datas.Where(x => x.type == (int)Constants.ItemType.EQUIPMENT && x.suit != null && x.suit.Any(s => s != null && s.group == groupID_))
			.OrderBy(x => x.equipPart).ToArray();
	}

	public List<Equipment> GetEquipmentsByPartIndex(int partIndex_)
	{
		return Equipments.Where(x => x.detail != null && x.detail.equipPart == partIndex_).ToList();
	}

	public Partner GetEquipmentUser(int equipSid_)
	{
		Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		return (partners == null) ? null : partners.FirstOrDefault(x => x.equipmentSids.Contains(equipSid_));
	}

	public GemAbilityData GetGemAbilityData(long gemAbilityID_)
	{
		GemAbilityData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<GemAbilityData>();
		return (datas == null) ? null : datas.FirstOrDefault(x => x.id == gemAbilityID_);
	}

	/// <summary>
	/// The gem item whose value is this gem ability id.
	/// </summary>
	public ItemData GetGemItemDataByAbilityDataId(long gemAbilityID_)
	{
		ItemData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
		return (datas == null) ? null : datas.FirstOrDefault(x => x.type == (int)Constants.ItemType.GEM && x.value == gemAbilityID_);
	}

	public JobData GetJobDataByID(int jobID_)
	{
		JobData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<JobData>();
		return (datas == null) ? null : datas.FirstOrDefault(x => x.id == jobID_);
	}

	public void AddNewEquipment(Equipment equipment_)
	{
		if (equipment_ == null)
		{
			return;
		}
		Equipments.RemoveAll(x => x.sid == equipment_.sid);
		Equipments.Add(equipment_);
	}

	public void RemoveEquipment(Equipment equipment_)
	{
		if (equipment_ == null)
		{
			return;
		}
		Equipments.RemoveAll(x => x.sid == equipment_.sid);
	}
	#endregion

	#region Hammers
	/// <summary>
	/// The hammer for this equipment's rarity (HAMMER1..3_RARE_MAX), if the player has one; -1
	/// otherwise.
	/// </summary>
	public long GetUsedHammer(long equipID_)
	{
		long hammerId = GetLowestHammer(equipID_);
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(hammerId);
		return (pack != null && pack.amount > 0) ? hammerId : -1L;
	}

	/// <summary>
	/// The lowest hammer that can punch this equipment: the hammer of the first tier whose rarity
	/// maximum is not below the equipment's rarity.
	/// </summary>
	public long GetLowestHammer(long equipID_)
	{
		ItemData data = GetEquipData(equipID_);
		int rare = (data == null) ? 0 : data.rare;
		if (rare <= ParameterData.Find(ParameterEnum.HAMMER1_RARE_MAX))
		{
			return ParameterData.Find(ParameterEnum.TICKET_ID_HAMMER1);
		}
		if (rare <= ParameterData.Find(ParameterEnum.HAMMER2_RARE_MAX))
		{
			return ParameterData.Find(ParameterEnum.TICKET_ID_HAMMER2);
		}
		return ParameterData.Find(ParameterEnum.TICKET_ID_HAMMER3);
	}
	#endregion

	#region Abilities and levels
	public int GetEquipDataForgingLevel(ItemData equipItemData_, int forgeLv_)
	{
		if (equipItemData_ == null)
		{
			return 0;
		}
		return equipItemData_.level + forgeLv_ * LevelUpInterval;
	}

	public int GetEquipPowerLevel(ItemData equipItemData_, int forgeLv_)
	{
		if (equipItemData_ == null)
		{
			return 0;
		}
		return equipItemData_.powerLevel + forgeLv_ * LevelUpInterval;
	}

	/// <summary>
	/// Keys are the ability names (PartnerService.GetPartnerAbilityTypeName), for the abilities above
	/// zero.
	/// </summary>
	public Dictionary<string, int> GetEquipAbilityNameAndValueDic(ItemData itemData_, int equipForgeLevel_, int equipStarRank_)
	{
		Dictionary<string, int> result = new Dictionary<string, int>();
		IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
		foreach (KeyValuePair<int, int> pair in GetEquipAvailableAbilityDic(itemData_, equipForgeLevel_, equipStarRank_))
		{
			result[partnerService.GetPartnerAbilityTypeName(pair.Key)] = pair.Value;
		}
		return result;
	}

	/// <summary>
	/// Keys are the ability types 1 to 12, for the abilities above zero.
	/// </summary>
	public Dictionary<int, int> GetEquipAvailableAbilityDic(ItemData itemData_, int equipForgeLevel_, int equipStarRank_)
	{
		Dictionary<int, int> result = new Dictionary<int, int>();
		if (itemData_ == null)
		{
			return result;
		}

		int powerLevel = GetEquipPowerLevel(itemData_, equipForgeLevel_)
			+ Mathf.Max(0, equipStarRank_ - 1) * (int)ParameterData.Find(ParameterEnum.EQUIPCOVER_RANK_TO_POWERLEVEL);
		GrowthCurveData gc = TeldatiaModuleManager.dataModule.partnerService.GetGrowthCurveDataByLevel(powerLevel);
		if (gc == null)
		{
			return result;
		}

		AddAbility(result, PartnerData.PHYSICAL_ATK, gc.physicalAtk, itemData_.physicalAtk);
		AddAbility(result, PartnerData.MAGIC_ATK, gc.magicAtk, itemData_.magicAtk);
		AddAbility(result, PartnerData.PHYSICAL_DEF, gc.physicalDef, itemData_.physicalDef);
		AddAbility(result, PartnerData.MAGIC_DEF, gc.magicDef, itemData_.magicDef);
		AddAbility(result, PartnerData.CRI, gc.cri, itemData_.cri);
		AddAbility(result, PartnerData.ATK_SPEED, gc.atkSpeed, itemData_.atkSpeed);
		AddAbility(result, PartnerData.HIT, gc.hit, itemData_.hit);
		AddAbility(result, PartnerData.DODGE, gc.dodge, itemData_.dodge);
		AddAbility(result, PartnerData.HP, gc.hp, itemData_.hp);
		AddAbility(result, PartnerData.SP_MAX, gc.spMax, itemData_.spMax);
		AddAbility(result, PartnerData.MOVE_SPEED, gc.moveSpeed, itemData_.moveSpeed);
		AddAbility(result, PartnerData.RESISTANT, gc.resistant, itemData_.resistant);
		return result;
	}

	private static void AddAbility(Dictionary<int, int> result, int type, int curveValue, int percent)
	{
		if (percent <= 0)
		{
			return;
		}
		int value = Mathf.RoundToInt(curveValue * percent / 100f);
		if (value > 0)
		{
			result[type] = value;
		}
	}

	/// <summary>
	/// Forge levels the new equipment takes over from the old one: how far the old one's forge
	/// level is above the new one's.
	/// </summary>
	public int GetEquipInheritForgeLv(Equipment oldEquipment, Equipment newEquipment)
	{
		if (oldEquipment == null || newEquipment == null)
		{
			return 0;
		}
		return Mathf.Max(0, oldEquipment.forgeLv - newEquipment.forgeLv);
	}

	/// <summary>
	/// Whether an unworn equipment of the same part and job as this worn one would be stronger on
	/// the partner, counting the forge levels it would inherit (within the player's level).
	/// </summary>
	public bool CheckCanInherit(Partner partner, Equipment equipment)
	{
		if (partner == null || equipment == null || equipment.detail == null)
		{
			return false;
		}

		int playerLv = TeldatiaModuleManager.dataModule.playerService.Level;
		int currentPower = GetEquipPowerLevel(equipment.detail, equipment.forgeLv);
		foreach (Equipment candidate in Equipments)
		{
			if (candidate.sid == equipment.sid || candidate.detail == null
				|| candidate.detail.equipPart != equipment.detail.equipPart
				|| candidate.detail.lockType != equipment.detail.lockType
				|| GetEquipmentUser(candidate.sid) != null)
			{
				continue;
			}

			int forgeLv = candidate.forgeLv;
			int inherit = GetEquipInheritForgeLv(equipment, candidate);
			for (int i = 0; i < inherit; i++)
			{
				if (GetEquipDataForgingLevel(candidate.detail, forgeLv) > playerLv)
				{
					break;
				}
				forgeLv++;
			}
			if (GetEquipDataForgingLevel(candidate.detail, forgeLv) <= playerLv
				&& GetEquipPowerLevel(candidate.detail, forgeLv) > currentPower)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Costs
	/// <summary>
	/// Crystals needed to evolve from this star rank to the next, or from 0 the slices a composite
	/// makes a star 1 piece of (EVOLVE_COST_AMOUNT_EQUIPMENT_RANK1 + rank).
	/// </summary>
	public int GetEquipEvolveMaterialCost(int starRank_)
	{
		if (starRank_ < 0 || starRank_ > 6)
		{
			return 0;
		}
		return (int)ParameterData.Find((ParameterEnum)((int)ParameterEnum.EVOLVE_COST_AMOUNT_EQUIPMENT_RANK1 + starRank_));
	}

	/// <summary>
	/// Money needed to evolve from this star rank (EvolveData of that rank).
	/// </summary>
	public int GetEquipEvolveMoneyCost(int starRank_)
	{
		EvolveData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<EvolveData>();
		if (datas == null)
		{
			return 0;
		}
		EvolveData data = datas.FirstOrDefault(x => x.id == starRank_);
		return (data == null) ? 0 : data.evolveCost;
	}

	/// <summary>
	/// Slices returned for breaking down equipment of this star rank
	/// (SLICE_ITEM_AMOUNT_EQUIPMENT_RANK1 + rank - 1).
	/// </summary>
	public int GetEquipDecompositeReward(int starRank)
	{
		if (starRank < 1 || starRank > 7)
		{
			return 0;
		}
		return (int)ParameterData.Find((ParameterEnum)((int)ParameterEnum.SLICE_ITEM_AMOUNT_EQUIPMENT_RANK1 + starRank - 1));
	}
	#endregion

	#region Hint and full checks
	/// <summary>
	/// A partner has an empty equipment slot that an unworn equipment of its job fits.
	/// </summary>
	public bool IsShowHomepageHint()
	{
		Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		if (partners == null)
		{
			return false;
		}

		List<Equipment> unworn = Equipments.Where(x => x.detail != null && GetEquipmentUser(x.sid) == null).ToList();
		if (unworn.Count == 0)
		{
			return false;
		}

		foreach (Partner partner in partners)
		{
			if (partner.detail == null || partner.detail.jobType == null)
			{
				continue;
			}
			List<int> wornParts = partner.equipmentSids.Select(sid => GetMyEquipment(sid)).Where(x => x != null && x.detail != null)
				.Select(x => x.detail.equipPart).ToList();
			if (unworn.Any(x => x.detail.lockType == partner.detail.jobType.id && !wornParts.Contains(x.detail.equipPart)))
			{
				return true;
			}
		}
		return false;
	}

	public void IsShowEquipFullBeforeTheBattle(Action toBattleFunc)
	{
		if (Equipments.Count < EquipmentCountLimit)
		{
			if (toBattleFunc != null)
			{
				toBattleFunc();
			}
			return;
		}

		// Full: the player may break equipment down first, or fight on and have new equipment
		// sent to the mailbox.
		OpenEquipFullWindow(toBattleFunc);
	}

	/// <summary>
	/// The bag is full: the player may go and break equipment down, or choose later, which runs later.
	/// </summary>
	private void OpenEquipFullWindow(Action later)
	{
		MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm_Cancel,
			TeldatiaModuleManager.dataModule.GetGameText("EQUIP_DECOMPOSITE_HINT_TITLE"),
			string.Format(TeldatiaModuleManager.dataModule.GetGameText("EQUIP_DECOMPOSITE_HINT_MESSAGE"), TeldatiaModuleManager.dataModule.GetGameText("EQUIP_DRESS_HINT_TITLE")),
			() => TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystem(),
			TeldatiaModuleManager.dataModule.GetGameText("EQUIP_BUTTON_NAME_CONFIRM_DECOMPOSITE"),
			later, false,
			TeldatiaModuleManager.dataModule.GetGameText("EQUIP_BUTTON_NAME_DECOMPOSITE_LATER"),
			TeldatiaModuleManager.dataModule.GetGameText("EQUIP_DECOMPOSITE_HINT_SUB_MESSAGE"));
	}

	public void NormalEquipFullChecker(int amount, Action callBack, Action closeAction = null)
	{
		if (Equipments.Count + amount <= EquipmentCountLimit)
		{
			if (callBack != null)
			{
				callBack();
			}
			return;
		}

		OpenEquipFullWindow(closeAction);
	}

	public void MailEquipFullChecker(int equCount, Action callBack)
	{
		if (Equipments.Count + equCount <= EquipmentCountLimit)
		{
			if (callBack != null)
			{
				callBack();
			}
			return;
		}

		FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("EQUIP_FULL_REWARD_TO_MAIL"));
	}
	#endregion

	private static int LevelUpInterval
	{
		get { return (int)ParameterData.Find(ParameterEnum.EQUIPMENT_LEVELUP_INTERVAL); }
	}

	private static int EquipmentCountLimit
	{
		get { return (int)ParameterData.Find(ParameterEnum.EQUIPMENT_COUNT_LIMIT); }
	}
}
