/*
 * Keeps the player's owned treasures and answers lookups against the treasure and random-ability
 * tables, loading each table from the data module on first use. Lookups run linear searches and
 * return null when nothing matches. Other methods combine this data with partner, bag, tutorial
 * and player services to find which partner holds a treasure, get ability caps, pick a colour band
 * for an ability level and decide whether to show a home-page hint.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Packet;

public class TreasureService : ServiceBase, ITreasureService
{
	private List<Packet.Treasure> treasures = new List<Packet.Treasure> ();
	/// <summary>
	/// Maps an ability type to the largest value recorded for it through
	/// SetRandomAbilityDictionary.
	/// </summary>
	private Dictionary<int, int> randomAbility_TypeToMaxValue = new Dictionary<int, int> ();
	private TreasureData[] treasureDatas { get; set; }
	private RandomAbilityData[] randomAbilityDatas { get; set; }

	public List<Packet.Treasure> Treasures {
		get {
			return treasures;
		}
		set {
			treasures = value;
		}
	}

	public TreasureData GetTreasureData(long treasureID_) {
		// The table is loaded again whenever the cached array is null or empty, so an empty load
		// is retried on the next call.
		if (treasureDatas ==null || treasureDatas.Length <= 0) {
			treasureDatas = TeldatiaModuleManager.dataModule.LoadSourceData<TreasureData>();
		}
		return treasureDatas.FirstOrDefault(x => x.id == treasureID_);
	}

	public TreasureData GetTreasureDataBySliceID(long treasureSliceID_) {
		if (treasureDatas ==null || treasureDatas.Length <= 0) {
			treasureDatas = TeldatiaModuleManager.dataModule.LoadSourceData<TreasureData>();
		}
		// Matches on the id of the slice item, and skips rows that have no slice item.
		return treasureDatas.FirstOrDefault(x => x.sliceItem!= null && x.sliceItem.id == treasureSliceID_);
	}

	public TreasureData GetTreasureDataByPartnerID(long partnerID_) {
		if (treasureDatas ==null || treasureDatas.Length <= 0) {
			treasureDatas = TeldatiaModuleManager.dataModule.LoadSourceData<TreasureData>();
		}
		return treasureDatas.FirstOrDefault(x => x.exclusivePartner != null && x.exclusivePartner.id == partnerID_);
	}

	public Packet.Treasure GetMyTreasure(int treasureSId_) {
		if (treasures == null) {
			return null;
		}
		return treasures.FirstOrDefault (x => x.id == treasureSId_);
	}

	/// <summary>
	/// Returns the first partner whose treasureSid equals the given sid; partners with a sid of
	/// zero or below are skipped, and null is returned when there are no partners or none match.
	/// </summary>
	public Packet.Partner GetTreasureUser(int treasureSId_) {
		Packet.Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		if (partners == null) {
			return null;
		}
		Packet.Treasure treasure = GetMyTreasure (treasureSId_);
		TreasureData data = GetTreasureData (treasure.treasureId);
		foreach (Packet.Partner partner in partners) {
			int sid = partner.treasureSid;
			if (sid <= 0) {
				continue;
			}
			if (sid == treasureSId_) {
				return partner;
			}
		}
		return null;
	}

	public void AddNewTreasure(Packet.Treasure newTreasure_) {
		// Contains uses the treasure type's equality, so adding an entry that is already present
		// leaves the list unchanged.
		if (treasures.Contains (newTreasure_)) {
			return;
		}
		treasures.Add (newTreasure_);
	}

	/// <summary>
	/// Returns the highest value of one stat over all ability rows whose level is at or below the
	/// treasure's temper level limit. For example, with a limit of 3 and rows at levels 1 to 4,
	/// only the first three rows count. It returns -1 when no row qualifies or the ability type is
	/// not handled.
	/// </summary>
	public int GetRandomAbilityMaxValue (int abilityType_, TreasureData treasureData) {
		if (randomAbilityDatas ==null || randomAbilityDatas.Length <= 0) {
			randomAbilityDatas = TeldatiaModuleManager.dataModule.LoadSourceData<RandomAbilityData>();
		}
		int levelLimt = treasureData.temperLevelLimt;
		List<RandomAbilityData> list = randomAbilityDatas.Where (x => x.level <= levelLimt).ToList ();

		if (list.Count () == 0) {
			return -1;
		}

		int maxValue = 0;
		switch ((TreasureDefine.Ability)abilityType_) {
		case TreasureDefine.Ability.PhysicalAtk :
			maxValue = list.Select (x => x.physicalAtk).Max ();
			break;
		case TreasureDefine.Ability.MagicAtk :
			maxValue = list.Select (x => x.magicAtk).Max ();
			break;
		case TreasureDefine.Ability.PhysicalDef :
			maxValue = list.Select (x => x.physicalDef).Max ();
			break;
		case TreasureDefine.Ability.MagicDef :
			maxValue = list.Select (x => x.magicDef).Max ();
			break;
		case TreasureDefine.Ability.Cri :
			maxValue = list.Select (x => x.cri).Max ();
			break;
		case TreasureDefine.Ability.AtkSpeed :
			maxValue = list.Select (x => x.atkSpeed).Max ();
			break;
		case TreasureDefine.Ability.Hit :
			maxValue = list.Select (x => x.hit).Max ();
			break;
		case TreasureDefine.Ability.Dodge :
			maxValue = list.Select (x => x.dodge).Max ();
			break;
		case TreasureDefine.Ability.Hp :
			maxValue = list.Select (x => x.hp).Max ();
			break;
		case TreasureDefine.Ability.Sp :
			maxValue = list.Select (x => x.sp).Max ();
			break;
		case TreasureDefine.Ability.MoveSpeed :
			maxValue = list.Select (x => x.moveSpeed).Max ();
			break;
		case TreasureDefine.Ability.Resistant :
			maxValue = list.Select (x => x.resistant).Max ();
			break;
		default:
			maxValue = -1;
			break;
		}

		return maxValue;
	}

	/// <summary>
	/// Stores a value for an ability type, or replaces the stored value only when the new one is
	/// larger, so each entry holds a running maximum.
	/// </summary>
	private void SetRandomAbilityDictionary (int abilityType_, int value_){
		if (!randomAbility_TypeToMaxValue.ContainsKey (abilityType_)) {
			randomAbility_TypeToMaxValue.Add (abilityType_, value_);
		} else {
			if (value_ > randomAbility_TypeToMaxValue[abilityType_]) {
				randomAbility_TypeToMaxValue [abilityType_] = value_;
			}
		}
	}

	public Color GetTreasureAbilityColor(int abilityLv_){
		int maxValue = 120;
		// Splits 0–120 into six bands of 20 each.
		int totalRangeCount = maxValue/6;

		// Bands are white, green, cyan, magenta, pink and orange. For example, 75 falls in 61–80
		// and returns magenta. Negative levels and levels above 120 fall back to white.
		if (abilityLv_ >= 0 && abilityLv_ <= totalRangeCount) {
			return Color.white;
		} else if (abilityLv_ > totalRangeCount && abilityLv_ <= totalRangeCount*2) {
			return Color.green;
		} else if (abilityLv_ > totalRangeCount*2 && abilityLv_ <= totalRangeCount*3) {
			return Color.cyan;
		} else if (abilityLv_ > totalRangeCount*3 && abilityLv_ <= totalRangeCount*4) {
			return new Color (1f, 0f, 1f, 1f);
		} else if (abilityLv_ > totalRangeCount*4 && abilityLv_ <= totalRangeCount*5) {
			return new Color (1f, 0.5f, 0.5f, 1f);
		} else if (abilityLv_ > totalRangeCount*5 && abilityLv_ <= totalRangeCount*6) {
			return new Color (1f, 0.5f, 0f, 1f);
		} else {
			return Color.white;
		}
	}

	public bool IsShowHomepageHint() {
		// The hint stays hidden until both the tutorial progress and the player level reach the
		// treasure system's unlock condition.
		if (TeldatiaModuleManager.dataModule.tutorialService.progress < TutorialManager.Inst.treasureSystemCondition.progress || TeldatiaModuleManager.dataModule.playerService.Level < TutorialManager.Inst.treasureSystemCondition.level) {
			return false;
		}

		// Picks bag items that are treasure slices where the amount held is at least the number of
		// slices the matching treasure needs for composition.
		var treasures = TeldatiaModuleManager.dataModule.bagService.items.Where (x => x.detail.type == (int)Constants.ItemType.SLICE_TREASURE &&
		                                                                  x.amount >= GetTreasureDataBySliceID (x.itemId).compositeSliceItemAmount).ToList();

		if (treasures.Count > 0) {
			return true;
		}
		return false;
	}
}
