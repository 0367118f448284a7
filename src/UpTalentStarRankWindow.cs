/*
 * Runs a popup that raises a talent's star rank by one or more steps, paid in coins from the
 * player's money. Opening stores the partner and talent tree and shows the exclusive crystal count
 * for display only. It computes the largest affordable jump from money and the partner's own star
 * rank, then fills the current and target descriptions, the required partner star rank and the
 * coin cost. The slider, buttons, request and post-success refresh follow the same sequence as the
 * level window. The window closes once the tree's star rank reaches the partner's rankMax.
 */
using Packet;
using System;
using System.Collections;
using UnityEngine;

public class UpTalentStarRankWindow : FrontView
{
	private Partner partner = null;

	private TalentTree talentTree = null;

	/// <summary>
	/// Star ranks currently selected; OnBarSlide keeps it at 1 or more, while
	/// UpdateMaxCanUpStarRanks copies the raw remaining count when one rank or none is left.
	/// </summary>
	private int currentUpStarRanks = 0;

	/// <summary>
	/// Largest affordable jump, capped by the partner's star rank and coins, and floored at 1 when
	/// more than one rank remains.
	/// </summary>
	private int maxCanUpStarRanks = 0;

	[SerializeField]
	private UIButton closeButton = null;

	[SerializeField]
	private UILabel talentName = null;

	[SerializeField]
	private UILabel currentTalentStarRankText = null;

	[SerializeField]
	private UILabel currentTalentIntro = null;

	[SerializeField]
	private UILabel nextTalentStarRankText = null;

	[SerializeField]
	private UILabel nextTalentIntro = null;

	[SerializeField]
	private UILabel partnerStarRankReq = null;

	[SerializeField]
	private UILabel exclusivePartnerCrystalName = null;

	[SerializeField]
	private UILabel exclusiveCrystalCount = null;

	[SerializeField]
	private UILabel coinReqText = null;

	[SerializeField]
	private UIButton maxStarRankButton = null;

	[SerializeField]
	private UIButton minStarRankButton = null;

	[SerializeField]
	private UISlider bar = null;

	[SerializeField]
	private UILabel barValueText = null;

	[SerializeField]
	private UIButton upTalentStarRankButton = null;

	[SerializeField]
	private Animator successAnimator = null;

	[SerializeField]
	private TalentInfoWindow talentInfoWindow = null;

	[SerializeField]
	private TalentTreeSystem talentTreeSystem = null;

	private void Start()
	{
		EventDelegate.Set(this.closeButton.onClick, new EventDelegate.Callback(this.OnCloseButtonClickedToDo));
		EventDelegate.Set(this.upTalentStarRankButton.onClick, new EventDelegate.Callback(this.OnUpTalentStarRankButtonClickedToDo));
		EventDelegate.Set(this.maxStarRankButton.onClick, new EventDelegate.Callback(this.OnMaxStarRankButtonClicked));
		EventDelegate.Set(this.minStarRankButton.onClick, new EventDelegate.Callback(this.OnMinStarRankButtonClicked));
		EventDelegate.Set(this.bar.onChange, new EventDelegate.Callback(this.OnBarSlide));
	}

	public void OpenUpTalentStarRankWindow(Partner partner_, TalentTree talentTree_)
	{
		this.partner = partner_;
		this.talentTree = talentTree_;

		TalentData talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.talentTree.sequence);

		// Logs the talent's rank cap to the Unity console.
		UnityEngine.Debug.Log("talentData_ rankMax : " + talentData.rank);

		this.talentName.text = talentData.name;

		this.exclusivePartnerCrystalName.text = this.partner.detail.partnerCrystal.name;

		// This stack is local; its count is only displayed and plays no part in the coin cost.
		Pack exclusiveCrystalItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(this.partner.detail.partnerCrystal.id);

		this.exclusiveCrystalCount.text = exclusiveCrystalItem.amount.ToString();

		// This must run before the UpdateTalentInfo calls, which preview starRank +
		// maxCanUpStarRanks.
		this.UpdateMaxCanUpStarRanks();

		this.UpdateTalentInfo(this.talentTree.starRank, this.currentTalentIntro, this.currentTalentStarRankText);
		this.UpdateTalentInfo(this.talentTree.starRank + this.maxCanUpStarRanks, this.nextTalentIntro, this.nextTalentStarRankText);
		this.UpdateTalentStarRankReq();
		this.UpdateCoinCost();

		this.Open(null, null);
	}

	public void CloseUpTalentStarRankWindow()
	{
		this.ClearContent();
		this.talentInfoWindow.UpdateContent();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same branching as the level window, but the star rank is the varying input and talentTree.lv
	/// is fixed. With a LevelUpType of 1, the skill row matches starRank and tables are indexed by
	/// lv − 1; otherwise the row matches the tree level and tables use starRank − 1. Missing talent
	/// data is not checked here.
	/// </summary>
	private void UpdateTalentInfo(int starRank, UILabel talentIntroText, UILabel talentStarRankText)
	{
		TalentData talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.talentTree.sequence);

		talentStarRankText.text = starRank.ToString();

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

					if (talentData.skillRatePlusLevelUpType == 1)
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == starRank;
						});

						newUsingSkillRatePlus = Convert.ToSingle(talentData.skillRatePlus.Split(',')[this.talentTree.lv - 1]);
					}
					else
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == this.talentTree.lv;
						});

						newUsingSkillRatePlus = Convert.ToSingle(talentData.skillRatePlus.Split(',')[starRank - 1]);
					}

					if (talentData.rateEffectTarget == 1)
					{
						// Example: percentValue 50 at rate 130 → 65, rounded by Convert.ToInt32 to
						// nearest, ties to even.
						newUsingCurrentEffectValue = Convert.ToSingle(skillData.percentValue) * newUsingSkillRatePlus / 100f;
					}
					else
					{
						newUsingCurrentEffectValue = Convert.ToSingle(skillData.buffDataID.hpChange) * newUsingSkillRatePlus / 100f;
					}

					newCurrentEffectValue = Convert.ToInt32(newUsingCurrentEffectValue);
					talentIntroText.text = "[280000]" + string.Format(skillData.effectIntro, newCurrentEffectValue);
					break;

				case 2:

					skillGroup = this.partner.detail.activeSkillGroup2;
					float newUsingSkillSPPlus = 0f;

					if (talentData.skillSPPlusLevelUpType == 1)
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == starRank;
						});

						newUsingSkillSPPlus = Convert.ToSingle(talentData.skillSPPlus.Split(',')[this.talentTree.lv - 1]);
					}
					else
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == this.talentTree.lv;
						});

						newUsingSkillSPPlus = Convert.ToSingle(talentData.skillSPPlus.Split(',')[starRank - 1]);
					}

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
							return x.level == starRank;
						});

						usingDuration = int.Parse(talentData.duration.Split(',')[this.talentTree.lv - 1]);
					}
					else
					{
						skillData = System.Linq.Enumerable.FirstOrDefault<SkillData>(skillGroup, delegate (SkillData x)
						{
							return x.level == this.talentTree.lv;
						});

						// Example: duration "3,4,5" at starRank 3 with a type other than 1 → index
						// 2 → 5, shown unscaled.
						usingDuration = int.Parse(talentData.duration.Split(',')[starRank - 1]);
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
				buffData = talentService.GetBuffDataByID(Convert.ToInt64(talentData.buffId.Split(',')[this.talentTree.lv - 1]));
			}
			else
			{
				// With a buffIdLevelUpType other than 1, each star rank selects its own buff row.
				buffData = talentService.GetBuffDataByID(Convert.ToInt64(talentData.buffId.Split(',')[starRank - 1]));
			}

			// "-1" leaves the value at 0, and a single-entry list applies at every rank.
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
						usingValue = int.Parse(newValue[this.talentTree.lv - 1]);
					}
					else
					{
						usingValue = int.Parse(newValue[starRank - 1]);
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
						usingTriggerChance = int.Parse(newTriggerChance[this.talentTree.lv - 1]);
					}
					else
					{
						usingTriggerChance = int.Parse(newTriggerChance[starRank - 1]);
					}
				}
			}

			// A positive value is formatted first; otherwise {0} receives the trigger chance. The
			// buff text is appended in both cases.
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
			// The ability number uses the fixed tree level and the previewed star rank.
			int currentValue = TeldatiaModuleManager.dataModule.talentService.GetSpecificTalentAbility(this.partner.id, talentData.location, this.talentTree.lv, starRank);

			talentIntroText.text = string.Format(talentData.description, currentValue);
		}
	}

	/// <summary>
	/// Maps the slider to a rank count, floored at 1, and forces 1 whenever the maximum is 1 or
	/// below. Example: max 4 at value 0.6 → 2.4 → 2. Only the target side is refreshed.
	/// </summary>
	private void OnBarSlide()
	{
		if (this.bar.value <= 0f || this.maxCanUpStarRanks <= 1)
		{
			this.currentUpStarRanks = 1;
		}
		else
		{
			this.currentUpStarRanks = Convert.ToInt32((this.bar.value * this.maxCanUpStarRanks));

			if (this.currentUpStarRanks <= 0)
			{
				this.currentUpStarRanks = 1;
			}
		}

		this.barValueText.text = this.currentUpStarRanks.ToString();

		this.UpdateTalentInfo(this.talentTree.starRank + this.currentUpStarRanks, this.nextTalentIntro, this.nextTalentStarRankText);
		this.UpdateTalentStarRankReq();
		this.UpdateCoinCost();
	}

	private void UpdateTalentStarRankReq()
	{
		// The partner's star rank must reach the target rank itself: rank 2 buying 2 needs 4,
		// shown in red when the partner is below it.
		int starRankReq = this.talentTree.starRank + this.currentUpStarRanks;

		this.partnerStarRankReq.color = (this.partner.starRank < starRankReq ? Color.red : Color.yellow);

		this.partnerStarRankReq.text = starRankReq.ToString();
	}

	private void UpdateCoinCost()
	{
		ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;

		int coinCost = this.GetTotalCoinCost();

		// Red marks a total above the player's current money.
		this.coinReqText.color = TeldatiaModuleManager.dataModule.playerService.Money < coinCost ? Color.red : Color.black;

		this.coinReqText.text = coinCost.ToString();
	}

	/// <summary>
	/// Sums one coin row per step from the current star rank. Example: rank 1 buying 2 adds rows 1
	/// and 2. It returns 0 when nothing is selected.
	/// </summary>
	private int GetTotalCoinCost()
	{
		ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;

		int totalCost = 0;

		for (int i = 0; i < this.currentUpStarRanks; i++)
		{
			totalCost += talentService.GetUpTalentStarRankCostData(this.partner.id, this.talentTree.sequence, this.talentTree.starRank + i).coinCost;
		}

		return totalCost;
	}

	private void UpdateMaxCanUpStarRanks()
	{
		ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;

		TalentData talentData = talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.talentTree.sequence);

		// Remaining ranks up to the talent's rank cap. With one or none left, the search is
		// skipped and both counts take the raw value, which may be 0 or negative.
		int totalNeedUpStarRanks = talentData.rank - this.talentTree.starRank;

		if (totalNeedUpStarRanks <= 1)
		{
			this.maxCanUpStarRanks = totalNeedUpStarRanks;
			this.currentUpStarRanks = totalNeedUpStarRanks;
			this.bar.value = 1;

			return;
		}

		int ownCoin = TeldatiaModuleManager.dataModule.playerService.Money;
		int countedCoin = 0;

		this.maxCanUpStarRanks = 0;

		// Stops once the next step would lift the talent to the partner's star rank or beyond, or
		// when coins run out. Example: tree 1, partner 3, 500 coins, costs 100, 200, 300 → 100,
		// then 300, then i = 2 reaches rank 3 → max 2.
		for (int i = 0; i < totalNeedUpStarRanks; i++)
		{
			// 星級不夠的話就無法再繼續計算
			if (this.partner.starRank <= this.talentTree.starRank + i)
			{
				break;
			}

			TalentRankUpCostData talentRankUpcostData = talentService.GetUpTalentStarRankCostData(this.partner.id, this.talentTree.sequence, this.talentTree.starRank + i);

			// 金幣不夠的話就無法再繼續計算
			if (ownCoin < countedCoin + talentRankUpcostData.coinCost)
			{
				break;
			}

			countedCoin += talentRankUpcostData.coinCost;
			this.maxCanUpStarRanks++;
		}

		// 因為下限就是1，所以如果不夠，一定還是顯示1
		if (this.maxCanUpStarRanks <= 0)
		{
			this.maxCanUpStarRanks = 1;
		}

		// The selection starts at the maximum, which puts the bar at 1.
		this.currentUpStarRanks = this.maxCanUpStarRanks;
		this.bar.value = Convert.ToSingle(this.currentUpStarRanks) / Convert.ToSingle(this.maxCanUpStarRanks);
		this.barValueText.text = this.currentUpStarRanks.ToString();
	}

	private void ClearContent()
	{
		// Only text labels are blanked; the crystal count, slider and bar label are rewritten on
		// the next open.
		this.talentName.text = string.Empty;
		this.currentTalentStarRankText.text = string.Empty;
		this.currentTalentIntro.text = string.Empty;
		this.nextTalentStarRankText.text = string.Empty;
		this.nextTalentIntro.text = string.Empty;
		this.partnerStarRankReq.text = string.Empty;
		this.coinReqText.text = string.Empty;
	}

	private void OnCloseButtonClickedToDo()
	{
		// Closing goes through talentInfoWindow, which also owns the level window's close.
		this.talentInfoWindow.CloseUpTalentStarRankWindow();
	}

	private void OnMaxStarRankButtonClicked()
	{
		this.bar.value = 1f;

		this.OnBarSlide();
	}

	private void OnMinStarRankButtonClicked()
	{
		this.bar.value = 0f;
		// Moving the bar to 0 then calling OnBarSlide selects exactly one rank.
		this.OnBarSlide();
	}

	private void OnUpTalentStarRankButtonClickedToDo()
	{
		// Checks the partner's star rank first, then money; a money shortfall opens the coin
		// purchase window instead of sending anything.
		if (this.partner.starRank < this.talentTree.starRank + this.currentUpStarRanks)
		{
			string title = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_STAR_RANK_UP_HINT_TITLE");

			string message = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_STAR_RANK_UP_HINT_MESSAGE");

			NewMessageWindow.Basic(title, message, false);

			return;
		}

		if (TeldatiaModuleManager.dataModule.playerService.Money < this.GetTotalCoinCost())
		{
			BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.Money);

			return;
		}

		// Sends the sequence and the chosen count; the reply handler runs the success flow.
		this.talentTreeSystem.SendUpgradeTalentStarRankPacket(this.talentTree.sequence, this.currentUpStarRanks, new Action(this.OnReceiveUpTalentStarRankPacketToDo));
	}

	private void OnReceiveUpTalentStarRankPacketToDo()
	{
		// The animation and refresh run only while the tree's star rank is at or below the
		// partner's rankMax. Otherwise nothing here reacts to the reply.
		if (this.talentTree.starRank <= this.partner.detail.rankMax)
		{
			this.successAnimator.gameObject.SetActive(true);

			this.successAnimator.Play(0);

			TeldatiaModuleManager.audioMoule.PlaySE("se_gifted_upg");

			this.StopCoroutine(this.WaitSuccessAnimator());
			this.StartCoroutine(this.WaitSuccessAnimator());
		}
	}

	private IEnumerator WaitSuccessAnimator()
	{
		// The wait lasts as long as the controller's first clip.
		yield return new WaitForSeconds(this.successAnimator.runtimeAnimatorController.animationClips[0].length);

		this.successAnimator.gameObject.SetActive(false);

		this.talentTreeSystem.CheckShowAbilityUpgradeAnimation();


		// The exit uses the partner's rankMax, not the talent data's rank, and star rank is read
		// as it stands after the reply.
		if (this.talentTree.starRank >= this.partner.detail.rankMax)
		{
			this.OnCloseButtonClickedToDo();

			yield break;
		}


		// The limit is recomputed before the previews, since the target side uses the new maximum.
		this.UpdateMaxCanUpStarRanks();

		this.UpdateTalentInfo(this.talentTree.starRank, this.currentTalentIntro, this.currentTalentStarRankText);
		this.UpdateTalentInfo(this.talentTree.starRank + this.maxCanUpStarRanks, this.nextTalentIntro, this.nextTalentStarRankText);
		this.UpdateTalentStarRankReq();
		this.UpdateCoinCost();
	}
}
