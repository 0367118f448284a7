/*
 * Runs a popup that raises one of a partner's talents by one or more levels at once, paid with the
 * partner's own crystals and then generic crystals. OpenUpTalentLvWindow stores the partner and
 * talent tree and looks up both crystal stacks. It computes the largest jump the partner's level
 * and crystals allow, then fills the current and target descriptions, the partner-level
 * requirement and the crystal cost. The slider and the max/min buttons pick how many levels to buy
 * and refresh only the target side. The upgrade button checks the level and crystals, may confirm
 * spending generic crystals, and sends the request through talentTreeSystem. The reply plays a
 * success animation, then either recomputes everything or closes once the talent reaches
 * talentClass; OpenUpTalentLvWindow must run before the handlers because most members read partner
 * and talentTree.
 */
using Packet;
using System;
using System.Collections;
using UnityEngine;

public class UpTalentLvWindow : FrontView
{
	private Partner partner = null;

	private TalentTree talentTree = null;

	/// <summary>
	/// Bag stack of the partner's own crystal, looked up on open; its amount is spent first and
	/// compared alone when deciding whether generic crystals are needed.
	/// </summary>
	private Pack exclusiveCrystalItem = null;

	/// <summary>
	/// Bag stack of the generic crystal, whose item id comes from the parameter table; it covers
	/// whatever the exclusive stack cannot.
	/// </summary>
	private Pack commonCrystalItem = null;

	/// <summary>
	/// Levels currently selected; OnBarSlide keeps it at 1 or more, but UpdateMaxCanUpLv copies the
	/// remaining count straight in when one level or none is left.
	/// </summary>
	private int currentUpLvs = 0;

	/// <summary>
	/// Largest jump allowed by partner level and owned crystals, floored at 1 when more than one
	/// level remains; the slider fraction is scaled by it.
	/// </summary>
	private int maxCanUpLvs = 0;

	[SerializeField]
	private UIButton closeButton = null;

	[SerializeField]
	private UILabel talentName = null;

	[SerializeField]
	private UILabel currentTalentLevelText = null;

	[SerializeField]
	private UILabel currentTalentIntro = null;

	[SerializeField]
	private UILabel nextTalentLevelText = null;

	[SerializeField]
	private UILabel nextTalentIntro = null;

	[SerializeField]
	private UILabel partnerLvReq = null;

	[SerializeField]
	private UILabel talentPointReq = null;

	[SerializeField]
	private UILabel exclusivePartnerCrystalName = null;

	[SerializeField]
	private UILabel exclusiveCrystalCount = null;

	[SerializeField]
	private UILabel commonCrystalCount = null;

	[SerializeField]
	private UIButton maxLvButton = null;

	[SerializeField]
	private UIButton minLvButton = null;

	[SerializeField]
	private UISlider bar = null;

	[SerializeField]
	private UILabel barValueText = null;

	[SerializeField]
	private UIButton upTalentLvButton = null;

	[SerializeField]
	private Animator successAnimator = null;

	[SerializeField]
	private TalentInfoWindow talentInfoWindow = null;

	[SerializeField]
	private TalentTreeSystem talentTreeSystem = null;

	private void Start()
	{
		// EventDelegate.Set replaces whatever callbacks were already on each list, so each control
		// ends up with exactly these handlers.
		EventDelegate.Set(this.closeButton.onClick, new EventDelegate.Callback(this.OnCloseButtonClickedToDo));
		EventDelegate.Set(this.upTalentLvButton.onClick, new EventDelegate.Callback(this.OnUpTalentLvButtonClickedToDo));
		EventDelegate.Set(this.maxLvButton.onClick, new EventDelegate.Callback(this.OnMaxLvButtonClicked));
		EventDelegate.Set(this.minLvButton.onClick, new EventDelegate.Callback(this.OnMinLvButtonClicked));
		EventDelegate.Set(this.bar.onChange, new EventDelegate.Callback(this.OnBarSlide));
	}

	public void OpenUpTalentLvWindow(Partner partner_, TalentTree talentTree_)
	{
		this.partner = partner_;
		this.talentTree = talentTree_;

		TalentData talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.talentTree.sequence);

		this.talentName.text = talentData.name;

		// Both stacks must be fetched before UpdateMaxCanUpLv, which sums their amounts.
		this.exclusiveCrystalItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(this.partner.detail.partnerCrystal.id);

		this.commonCrystalItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.TICKET_ID_GENERIC_CRYSTAL));

		// This must come before the UpdateTalentInfo calls, because the target level below is lv +
		// maxCanUpLvs.
		this.UpdateMaxCanUpLv();

		this.UpdateTalentInfo(this.talentTree.lv, this.currentTalentIntro, this.currentTalentLevelText);
		// The target side previews the full affordable jump, e.g. lv 3 with maxCanUpLvs 4 shows
		// level 7.
		this.UpdateTalentInfo(this.talentTree.lv + this.maxCanUpLvs, this.nextTalentIntro, this.nextTalentLevelText);
		this.UpdateTalentLvReq();
		this.UpdateTalentCrystal();

		this.Open(null, null);
	}

	public void CloseUpTalentLvWindow()
	{
		// Only the text labels are blanked; crystal counts and the slider are overwritten on the
		// next open. talentInfoWindow is refreshed before hiding so it shows the talent's new
		// level.
		this.ClearContent();
		this.talentInfoWindow.UpdateContent();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Writes a level number and an effect text into one label pair, serving both the current and
	/// target sides. skillGroupOn 1–3 selects an active skill group and scales one of its values.
	/// Otherwise a buff id other than "-1" selects a buff, and failing both, the talent service
	/// supplies a plain ability number. Per-step tables are comma-separated strings indexed by
	/// level − 1 or starRank − 1.
	/// </summary>
	private void UpdateTalentInfo(int talentLv, UILabel talentIntroText, UILabel talentLvText)
	{
		TalentData talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.talentTree.sequence);

		// Missing talent data closes the window through talentInfoWindow and leaves these labels
		// as they were.
		if (talentData == null)
		{
			this.OnCloseButtonClickedToDo();

			return;
		}

		talentLvText.text = talentLv.ToString();

		if (talentData.skillGroupOn > 0)
		{
			SkillData skillData = null;
			SkillData[] skillGroup = null;

			switch (talentData.skillGroupOn)
			{
				case 1:

					skillGroup = this.partner.detail.activeSkillGroup1;

					int newCurrentEffectValue = 0;
					float newUsingSkillRatePlus = 0f;
					float newUsingCurrentEffectValue = 0f;

					// A LevelUpType of 1 swaps the axes: the skill row matches the tree's star
					// rank and the table is indexed by talentLv. Otherwise the skill row matches
					// talentLv and the table uses starRank. Example: skillRatePlus "110,120,130",
					// type 1, talentLv 2 → index 1 → 120.
					if (talentData.skillRatePlusLevelUpType == 1)
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == this.talentTree.starRank;
						});

						newUsingSkillRatePlus = Convert.ToSingle(talentData.skillRatePlus.Split(',')[talentLv - 1]);
					}
					else
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == talentLv;
						});

						newUsingSkillRatePlus = Convert.ToSingle(talentData.skillRatePlus.Split(',')[this.talentTree.starRank - 1]);
					}

					if (talentData.rateEffectTarget == 1)
					{
						// The rate is a percentage of the skill's base: percentValue 50 at rate
						// 120 gives 50 × 120 / 100 = 60. Convert.ToInt32 then rounds to nearest
						// with ties to even, so 62.5 becomes 62.
						newUsingCurrentEffectValue = Convert.ToSingle(skillData.percentValue) * newUsingSkillRatePlus / 100f;
					}
					else
					{
						newUsingCurrentEffectValue = Convert.ToSingle(skillData.buffDataID.hpChange) * newUsingSkillRatePlus / 100f;
					}

					newCurrentEffectValue = Convert.ToInt32(newUsingCurrentEffectValue);
					// The bracketed prefix is an NGUI colour tag; effectIntro's {0} receives the
					// scaled number.
					talentIntroText.text = "[280000]" + string.Format(skillData.effectIntro, newCurrentEffectValue);
					break;

				case 2:

					skillGroup = this.partner.detail.activeSkillGroup2;
					float newUsingSkillSPPlus = 0f;

					if (talentData.skillSPPlusLevelUpType == 1)
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == this.talentTree.starRank;
						});

						newUsingSkillSPPlus = Convert.ToSingle(talentData.skillSPPlus.Split(',')[talentLv - 1]);
					}
					else
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == talentLv;
						});

						newUsingSkillSPPlus = Convert.ToSingle(talentData.skillSPPlus.Split(',')[this.talentTree.starRank - 1]);
					}

					// SP cost is scaled the same way: spCost 40 at 150 gives 60.
					int currentEeffectValue = skillData.spCost;
					float newEeffectValue = Convert.ToSingle(currentEeffectValue) * newUsingSkillSPPlus / 100f;

					currentEeffectValue = Convert.ToInt32(newEeffectValue);
					talentIntroText.text = "[280000]" + string.Format(skillData.effectIntro, currentEeffectValue);
					break;

				case 3:

					skillGroup = this.partner.detail.activeSkillGroup3;
					int usingDuration = 0;

					if (talentData.durationLevelUpType == 1)
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == this.talentTree.starRank;
						});

						// Durations are shown as read from the table, with no percentage scaling.
						usingDuration = int.Parse(talentData.duration.Split(',')[talentLv - 1]);
					}
					else
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == talentLv;
						});

						usingDuration = int.Parse(talentData.duration.Split(',')[this.talentTree.starRank - 1]);
					}

					talentIntroText.text = "[280000]" + string.Format(skillData.effectIntro, usingDuration);
					break;
			}
		}
		else if (talentData.buffId != "-1")
		{
			BuffData buffData = null;
			int usingValue = 0;
			int usingTriggerChance = 0;

			ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;

			if (talentData.buffIdLevelUpType == 1)
			{
				// The buff row is chosen per step from a comma list, e.g. buffId "501,502" at
				// talentLv 2 picks 502.
				buffData = talentService.GetBuffDataByID(Convert.ToInt64(talentData.buffId.Split(',')[talentLv - 1]));
			}
			else
			{
				buffData = talentService.GetBuffDataByID(Convert.ToInt64(talentData.buffId.Split(',')[this.talentTree.starRank - 1]));
			}

			// "-1" means the talent has no value, leaving 0; a single entry applies at every level
			// or rank.
			if (talentData.value != "-1")
			{
				string[] newValue = talentData.value.Split(',');

				if (newValue.Length == 1)
				{
					usingValue = int.Parse(newValue[0]);
				}
				else
				{
					if (talentData.valueLevelUpType == 1)
					{
						usingValue = int.Parse(newValue[talentLv - 1]);
					}
					else
					{
						usingValue = int.Parse(newValue[this.talentTree.starRank - 1]);
					}
				}
			}

			if (talentData.triggerChance != "-1")
			{
				string[] newTriggerChance = talentData.triggerChance.Split(',');

				if (newTriggerChance.Length == 1)
				{
					usingTriggerChance = int.Parse(newTriggerChance[0]);
				}
				else
				{
					if (talentData.valueLevelUpType == 1)
					{
						usingTriggerChance = int.Parse(newTriggerChance[talentLv - 1]);
					}
					else
					{
						usingTriggerChance = int.Parse(newTriggerChance[this.talentTree.starRank - 1]);
					}
				}
			}

			// When the value is 0 or below, the arguments swap so {0} receives the trigger chance.
			// The buff's own description is appended after the formatted talent text.
			if (usingValue > 0)
			{
				talentIntroText.text = string.Format(talentData.description, usingValue, usingTriggerChance) + buffData.description;
			}
			else
			{
				talentIntroText.text = string.Format(talentData.description, usingTriggerChance, usingValue) + buffData.description;
			}
		}
		else
		{
			// With neither a skill group nor a buff, the ability number comes from the talent's
			// location, the given level and the tree's star rank.
			int currentValue = TeldatiaModuleManager.dataModule.talentService.GetSpecificTalentAbility(this.partner.id, talentData.location, talentLv, this.talentTree.starRank);

			talentIntroText.text = string.Format(talentData.description, currentValue);
		}
	}

	/// <summary>
	/// Turns the slider fraction into a level count, rounded and floored at 1. Example: max 5 at
	/// value 0.3 → 1.5 → 2; value 0 → 1. Only the target side is refreshed, because the current
	/// level does not change.
	/// </summary>
	private void OnBarSlide()
	{
		if (this.bar.value <= 0f || this.maxCanUpLvs <= 0)
		{
			this.currentUpLvs = 1;
		}
		else
		{
			this.currentUpLvs = Convert.ToInt32((this.bar.value * this.maxCanUpLvs));

			if (this.currentUpLvs <= 0)
			{
				this.currentUpLvs = 1;
			}
		}

		this.barValueText.text = this.currentUpLvs.ToString();

		this.UpdateTalentInfo(this.talentTree.lv + this.currentUpLvs, this.nextTalentIntro, this.nextTalentLevelText);
		this.UpdateTalentLvReq();
		this.UpdateTalentCrystal();
	}

	private void UpdateTalentLvReq()
	{
		ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;

		// The requirement shown is that of the last step bought: lv 3 buying 2 reads the row for
		// level 4, matching the per-step index used in UpdateMaxCanUpLv.
		int lvReq = talentService.GetUpTalentLvRequestPartnerLv(this.partner.id, this.talentTree.sequence, this.talentTree.lv + this.currentUpLvs - 1);

		this.partnerLvReq.color = (this.partner.lv < lvReq ? Color.red : Color.yellow);

		this.partnerLvReq.text = lvReq.ToString();
	}

	private void UpdateTalentCrystal()
	{
		ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;


		int talentLevelUpPoint = this.GetTotalCrystalCost();

		// Both stacks are summed because generic crystals can make up any exclusive shortfall; the
		// cost turns red only when even together they fall short.
		this.talentPointReq.color = this.exclusiveCrystalItem.amount + this.commonCrystalItem.amount < talentLevelUpPoint ? Color.red : Color.black;

		this.talentPointReq.text = talentLevelUpPoint.ToString();

		this.exclusivePartnerCrystalName.text = this.partner.detail.partnerCrystal.name;

		this.exclusiveCrystalCount.text = this.exclusiveCrystalItem.amount.ToString();

		this.commonCrystalCount.text = this.commonCrystalItem.amount.ToString();
	}

	/// <summary>
	/// Sums one cost row per step from the current level. Example: lv 3, currentUpLvs 2, rows 3 and
	/// 4 costing 10 and 15 → 25. It returns 0 when no levels are selected.
	/// </summary>
	public int GetTotalCrystalCost()
	{
		ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;

		int totalCost = 0;

		for (int i = 0; i < this.currentUpLvs; i++)
		{
			totalCost += talentService.GetUpTalentLvCostData(this.partner.id, this.talentTree.sequence, this.talentTree.lv + i).costPoint;
		}

		return totalCost;
	}

	private void UpdateMaxCanUpLv()
	{
		ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;

		TalentData talentData = talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.talentTree.sequence);

		// Remaining levels up to the talent's cap. With one level or none left, the search is
		// skipped, the bar is pinned full, and both counts take the raw value, which may be 0 or
		// negative.
		int totalNeedUpLvs = talentData.talentClass - this.talentTree.lv;

		if (totalNeedUpLvs <= 1)
		{
			this.maxCanUpLvs = totalNeedUpLvs;
			this.currentUpLvs = totalNeedUpLvs;
			this.bar.value = 1;

			return;
		}

		int ownCrystalCount = this.exclusiveCrystalItem.amount + this.commonCrystalItem.amount;
		int countedPoint = 0;

		this.maxCanUpLvs = 0;

		// Walks the steps from the current level and stops at the first whose partner-level
		// requirement fails or whose running cost exceeds the crystals owned. Example: 30
		// crystals, costs 10, 15, 20 → 10, 25, then 45 > 30 → max 2.
		for (int i = 0; i < totalNeedUpLvs; i++)
		{
			// 等級不夠的話就無法再繼續計算
			if (this.partner.lv < talentService.GetUpTalentLvRequestPartnerLv(this.partner.id, this.talentTree.sequence, this.talentTree.lv + i))
			{
				break;
			}

			TalentClassUpCostData talentClassUpCostData = talentService.GetUpTalentLvCostData(this.partner.id, this.talentTree.sequence, this.talentTree.lv + i);

			// 水晶不夠的話就無法再繼續計算
			if (ownCrystalCount < countedPoint + talentClassUpCostData.costPoint)
			{
				break;
			}

			countedPoint += talentClassUpCostData.costPoint;
			this.maxCanUpLvs++;
		}

		// 因為下限就是1，所以如果不夠，一定還是顯示1
		if (this.maxCanUpLvs <= 0)
		{
			this.maxCanUpLvs = 1;
		}

		// The selection starts at the maximum, so the bar sits at 1.
		this.currentUpLvs = this.maxCanUpLvs;
		this.bar.value = Convert.ToSingle(this.currentUpLvs) / Convert.ToSingle(this.maxCanUpLvs);
		this.barValueText.text = this.currentUpLvs.ToString();
	}

	private void ClearContent()
	{
		this.talentName.text = string.Empty;
		this.currentTalentLevelText.text = string.Empty;
		this.currentTalentIntro.text = string.Empty;
		this.nextTalentLevelText.text = string.Empty;
		this.nextTalentIntro.text = string.Empty;
		this.partnerLvReq.text = string.Empty;
		this.talentPointReq.text = string.Empty;
	}

	private void OnCloseButtonClickedToDo()
	{
		// Closing is routed through talentInfoWindow rather than hiding this object directly.
		this.talentInfoWindow.CloseUpTalentLvWindow();
	}

	private void OnMaxLvButtonClicked()
	{
		this.bar.value = 1f;
		// The recompute goes through OnBarSlide after moving the bar to an end; the minimum end
		// gives 1 level.
		this.OnBarSlide();
	}

	private void OnMinLvButtonClicked()
	{
		this.bar.value = 0f;
		this.OnBarSlide();
	}

	private void OnUpTalentLvButtonClickedToDo()
	{
		ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;

		// The checks run in a fixed order: the last step's level requirement, then the total
		// crystals. A crystal shortfall opens the material hint for the exclusive crystal instead.
		int newLvReq = talentService.GetUpTalentLvRequestPartnerLv(this.partner.id, this.talentTree.sequence, this.talentTree.lv + this.currentUpLvs - 1);

		if (this.partner.lv < newLvReq)
		{
			string title = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_LV_NOT_ENOUGH_TITLE");

			string message = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_LV_NOT_ENOUGH_MESSAGE");

			NewMessageWindow.Basic(title, message, false);

			return;
		}

		int talentLevelUpPoint = this.GetTotalCrystalCost();

		if (this.exclusiveCrystalItem.amount + this.commonCrystalItem.amount < talentLevelUpPoint)
		{
			GetEquipMaterialHintWindow.OpenByResources(this.partner.detail.partnerCrystal, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint);

			return;
		}

		// Sends the tree's sequence and the chosen count; the reply handler runs the success flow.
		Action CallBackOfConsume = delegate
		{
			this.talentTreeSystem.SendUpgradeTalentNodePacket(this.talentTree.sequence, this.currentUpLvs, new Action(this.OnReceiveUpTalentLvPacketToDo));
		};

		// When the exclusive stack alone cannot pay, the request is sent only from the
		// confirmation's callback for the generic part. Example: cost 25 with 18 exclusive → 7
		// generic.
		if (this.exclusiveCrystalItem.amount < talentLevelUpPoint)
		{
			int commonCrystalCost = talentLevelUpPoint - this.exclusiveCrystalItem.amount;

			string buyTitle = TeldatiaModuleManager.dataModule.GetGameText("TALENT_USE_COMMON_CRYSTAL_TITLE");

			string buyMessage = TeldatiaModuleManager.dataModule.GetGameText("TALENT_USE_COMMON_CRYSTAL_MESSAGE");

			CostWindow.OpenConsumeWinByResources(buyTitle, buyMessage, this.partner.detail, this.commonCrystalItem.detail, commonCrystalCost, CallBackOfConsume);
		}
		else
		{
			CallBackOfConsume.Invoke();
		}
	}

	private void OnReceiveUpTalentLvPacketToDo()
	{
		// The animator is shown and its default state replayed before the wait, and the sound
		// plays alongside it.
		this.successAnimator.gameObject.SetActive(true);

		this.successAnimator.Play(0);

		TeldatiaModuleManager.audioMoule.PlaySE("se_gifted_upg");

		this.StopCoroutine(this.WaitSuccessAnimator());
		this.StartCoroutine(this.WaitSuccessAnimator());
	}

	private IEnumerator WaitSuccessAnimator()
	{
		if (this.successAnimator == null)
		{
			yield break;
		}

		// The wait lasts as long as the controller's first clip, which assumes that clip is the
		// success animation.
		yield return new WaitForSeconds(this.successAnimator.runtimeAnimatorController.animationClips[0].length);

		this.successAnimator.gameObject.SetActive(false);

		this.talentTreeSystem.CheckShowAbilityUpgradeAnimation();


		// The talent data and talentTree.lv are read as they stand after the reply; reaching
		// talentClass closes the window instead of refreshing.
		TalentData talentData_ = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.talentTree.sequence);

		if (this.talentTree.lv >= talentData_.talentClass)
		{
			this.OnCloseButtonClickedToDo();

			yield break;
		}


		// The refresh mirrors OpenUpTalentLvWindow, with the limit recomputed first so the target
		// preview uses the new maximum.
		this.UpdateMaxCanUpLv();

		this.UpdateTalentInfo(this.talentTree.lv, this.currentTalentIntro, this.currentTalentLevelText);
		this.UpdateTalentInfo(this.talentTree.lv + this.maxCanUpLvs, this.nextTalentIntro, this.nextTalentLevelText);
		this.UpdateTalentLvReq();
		this.UpdateTalentCrystal();
	}
}
