/*
 * Shows which kill traits and elements suit the coming fight, then shades them by whether the
 * chosen team covers them. SetRaceKillData or SetStyleKillData must run first. Each one clears the
 * widgets, records the mode in updateType and calls SetContent, which fills usedRaceDatas or
 * usedRivalStyleDatas plus usedElementDatas and lights one label or icon per entry.
 * UpdateRecommentKillerUI then reads those lists and turns each shown entry white when a team
 * member's raceKiller, styleKiller or elementType id matches it, and gray otherwise. The three
 * used lists are the state shared between the two steps, and Clear empties them.
 */
using Packet;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RecommendKillerUI : MonoBehaviour
{
	[SerializeField]
	private List<UISprite> elementIcons = new List<UISprite>();

	[SerializeField]
	private List<UISprite> killNameBGs = new List<UISprite>();

	[SerializeField]
	private List<UILabel> killNames = new List<UILabel>();

	[SerializeField]
	private UIGrid killsGrid;

	/// <summary>
	/// Until a Set method runs this holds partner, the enum's first member; with the rival list
	/// still empty, UpdateRecommentKillerUI then returns before it touches the element icons.
	/// </summary>
	private RecommendKillerUI.UpdateType updateType;

	private BattleData battleData;

	private List<PartnerData> rivalPartnerDatas = new List<PartnerData>();

	private List<ElementData> usedElementDatas = new List<ElementData>();

	private List<StyleData> usedRivalStyleDatas = new List<StyleData>();

	private List<RaceData> usedRaceDatas = new List<RaceData>();

	/// <summary>
	/// The round table is loaded on the first race call and reused by later calls while it is
	/// non-empty.
	/// </summary>
	private RoundData[] roundDatas;

	public void SetRaceKillData(BattleData _battleData)
	{
		this.Clear();
		this.battleData = _battleData;
		this.updateType = RecommendKillerUI.UpdateType.monster;
		if (this.roundDatas == null || this.roundDatas.Length <= 0)
		{
			this.roundDatas = TeldatiaModuleManager.dataModule.LoadSourceData<RoundData>();
		}
		this.SetContent();
	}

	public void SetStyleKillData(List<PartnerData> _rivalPartnerDatas)
	{
		this.Clear();
		this.rivalPartnerDatas = _rivalPartnerDatas;
		this.updateType = RecommendKillerUI.UpdateType.partner;
		this.SetContent();
	}

	private void SetContent()
	{
		switch (this.updateType)
		{
		case RecommendKillerUI.UpdateType.monster:
			if (this.battleData == null)
			{
				TeldatiaDebug.Log("未正確設定資料");
				return;
			}
			// The boss, if present, is added first, so its race takes the first label.
			List<MonsterData> monsters = new List<MonsterData>();
			if (this.battleData.bossInfo != null)
			{
				monsters.Add(this.battleData.bossInfo);
			}
			for (int i = 0; i < this.battleData.roundGroup.Length; i++)
			{
				// Each roundGroup entry is a numeric string; its RoundData starts a chain that is
				// followed through next until null, and every listed monster is collected once,
				// with List.Contains deciding what counts as a duplicate.
				long _roundId = int.Parse(this.battleData.roundGroup[i]);
				RoundData roundData = this.roundDatas.FirstOrDefault((RoundData x) => x.id == _roundId);
				while (roundData != null)
				{
					if (roundData.monsterGroup != null)
					{
						for (int j = 0; j < roundData.monsterGroup.Length; j++)
						{
							MonsterData monster = roundData.monsterGroup[j].monster;
							if (monster != null && !monsters.Contains(monster))
							{
								monsters.Add(monster);
							}
						}
					}
					roundData = roundData.next;
				}
			}
			for (int k = 0; k < monsters.Count; k++)
			{
				// The guard tests the monster's position k, not the number of races gathered so
				// far: with three labels, a race first met on the fifth monster is not recorded.
				if (!this.usedRaceDatas.Contains(monsters[k].race) && k < this.killNames.Count)
				{
					this.usedRaceDatas.Add(monsters[k].race);
				}
				// Element entries have no label-count guard; only duplicates are dropped.
				if (!this.usedElementDatas.Contains(monsters[k].elementType.elementDisadvantage))
				{
					this.usedElementDatas.Add(monsters[k].elementType.elementDisadvantage);
				}
			}
			for (int l = 0; l < this.usedRaceDatas.Count; l++)
			{
				this.killNameBGs[l].gameObject.SetActive(true);
				this.killNames[l].text = this.usedRaceDatas[l].raceName;
			}
			break;
		case RecommendKillerUI.UpdateType.partner:
			for (int m = 0; m < this.rivalPartnerDatas.Count; m++)
			{
				if (this.rivalPartnerDatas[m] != null)
				{
					// Null partners are skipped, and as with races the guard compares the
					// partner's index m with the label count.
					if (!this.usedRivalStyleDatas.Contains(this.rivalPartnerDatas[m].style) && m < this.killNames.Count)
					{
						this.usedRivalStyleDatas.Add(this.rivalPartnerDatas[m].style);
					}
					if (!this.usedElementDatas.Contains(this.rivalPartnerDatas[m].elementType.elementDisadvantage))
					{
						this.usedElementDatas.Add(this.rivalPartnerDatas[m].elementType.elementDisadvantage);
					}
				}
			}
			for (int n = 0; n < this.usedRivalStyleDatas.Count; n++)
			{
				this.killNameBGs[n].gameObject.SetActive(true);
				this.killNames[n].text = this.usedRivalStyleDatas[n].Name;
			}
			break;
		}
		// Sorting by id fixes the icon order, so the same set of elements always lays out the same
		// way, whatever order it was met in.
		this.usedElementDatas = this.usedElementDatas.OrderBy((ElementData x) => x.id).ToList<ElementData>();
		for (int elementIndex = 0; elementIndex < this.usedElementDatas.Count; elementIndex++)
		{
			this.elementIcons[elementIndex].gameObject.SetActive(true);
			TeldatiaModuleManager.guiModule.ChangeSprite(this.elementIcons[elementIndex], this.usedElementDatas[elementIndex].iconAtlas, this.usedElementDatas[elementIndex].iconSprite);
		}
	}

	public void UpdateRecommentKillerUI(List<long> _teamMemberIDs)
	{
		// Ids the player does not own become null entries, and the lookups below skip them.
		List<PartnerData> teamPartnerDatas = new List<PartnerData>();
		for (int i = 0; i < _teamMemberIDs.Count; i++)
		{
			Packet.Partner myPartnerByID = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(_teamMemberIDs[i]);
			teamPartnerDatas.Add((myPartnerByID != null) ? myPartnerByID.detail : null);
		}
		switch (this.updateType)
		{
		case RecommendKillerUI.UpdateType.monster:
		{
			if (this.battleData == null)
			{
				return;
			}
			for (int j = 0; j < this.usedRaceDatas.Count; j++)
			{
				this.killNameBGs[j].gameObject.SetActive(true);
				// White means at least one non-null team member has a raceKiller id equal to this
				// race's id; for example, one matching member out of five is enough.
				if (teamPartnerDatas.FirstOrDefault((PartnerData x) => x != null && x.raceKiller.id == this.usedRaceDatas[j].id) != null)
				{
					this.killNameBGs[j].color = Color.white;
				}
				else
				{
					this.killNameBGs[j].color = Color.gray;
				}
			}
			break;
		}
		case RecommendKillerUI.UpdateType.partner:
		{
			if (this.rivalPartnerDatas == null || this.rivalPartnerDatas.Count <= 0)
			{
				return;
			}
			for (int k = 0; k < this.usedRivalStyleDatas.Count; k++)
			{
				this.killNameBGs[k].gameObject.SetActive(true);
				// Same rule as for races, using styleKiller.
				if (teamPartnerDatas.FirstOrDefault((PartnerData x) => x != null && x.styleKiller.id == this.usedRivalStyleDatas[k].id) != null)
				{
					this.killNameBGs[k].color = Color.white;
				}
				else
				{
					this.killNameBGs[k].color = Color.gray;
				}
			}
			break;
		}
		}
		// Element icons are shaded in both modes, but only when the switch above did not return
		// early.
		for (int l = 0; l < this.usedElementDatas.Count; l++)
		{
			this.elementIcons[l].gameObject.SetActive(true);
			if (teamPartnerDatas.FirstOrDefault((PartnerData x) => x != null && x.elementType.id == this.usedElementDatas[l].id) != null)
			{
				this.elementIcons[l].color = Color.white;
			}
			else
			{
				this.elementIcons[l].color = Color.gray;
			}
		}
	}

	public void Clear()
	{
		// Colors go back to gray and objects are hidden, so SetContent re-shows only the entries
		// the new data needs.
		this.usedElementDatas.Clear();
		this.usedRivalStyleDatas.Clear();
		this.usedRaceDatas.Clear();
		for (int i = 0; i < this.elementIcons.Count; i++)
		{
			this.elementIcons[i].color = Color.gray;
			this.elementIcons[i].gameObject.SetActive(false);
		}
		for (int j = 0; j < this.killNameBGs.Count; j++)
		{
			this.killNameBGs[j].color = Color.gray;
			this.killNameBGs[j].gameObject.SetActive(false);
		}
	}

	private enum UpdateType
	{
		partner,
		monster
	}
}
