/*
 * Popup window, derived from FrontView, showing one talent node's details. OpenByScene opens it,
 * stores the partner and tree entry, and calls UpdateContent. UpdateContent builds the intro text
 * from the first match among a skill-group change, a buff, or a plain ability value, then enables
 * the upgrade buttons against their caps and shows hints and the crystal count. The upgrade
 * buttons tween this window forward and open the level or star-rank sub-window; the Close methods
 * reverse that tween. Closing hands gestures back to TalentTreeSystem, lets pending node
 * animations play, refreshes the crystal count, then clears state.
 */
using UnityEngine;
using System;

public class TalentInfoWindow : FrontView {
	//技能樹的擁有者
	private Packet.Partner partner;

	//talent樹上所指的擁有者
	private Packet.TalentTree talentTree;

	//珠子視窗的UI物件
	[SerializeField]
	private UIButton closeButton;

	[SerializeField]
	private UISprite talentTypeBG;

	[SerializeField]
	private UILabel typeName;

	[SerializeField]
	private UILabel talentName;

	[SerializeField]
	private UILabel talentLevel;

	[SerializeField]
	private UILabel talentStarRank;

	[SerializeField]
	private UILabel talentIntro;

	[SerializeField]
	private TweenPosition tp;

	[SerializeField]
	private UIButton openUpTalentLvWindowButton;

	[SerializeField]
	private UIButton openUpTalentStarRankWindowButton;

	[SerializeField]
	private GameObject canUpTalentLvHint;

	[SerializeField]
	private GameObject canUpTalentStarRankHint;

	[SerializeField]
	private UILabel exclusivePartnerCrystalName;

	[SerializeField]
	private UILabel exclusiveCrystalCount;

	[SerializeField]
	private TalentTreeSystem talentTreeSystem;

	[SerializeField]
	private UpTalentLvWindow upTalentLvWindow;

	[SerializeField]
	private UpTalentStarRankWindow upTalentStarRankWindow;

	/// <summary>
	/// Start runs once per instance, so Add here registers each handler only once.
	/// </summary>
	void Start() {
		//註冊點擊按鈕的事件
		EventDelegate.Add(closeButton.onClick, OnCloseButtonClickedToDo);
		EventDelegate.Add(openUpTalentLvWindowButton.onClick, OnOpenUpTalentLvWindowButtonClickedToDo);
		EventDelegate.Add(openUpTalentStarRankWindowButton.onClick, OnOpenUpTalentStarRankWindowButtonClickedToDo);
	}

	/// <summary>
	/// Open runs first, then the fields are set; UpdateContent needs both fields assigned.
	/// </summary>
	public void OpenByScene(Transform parent_, Vector3 pos_, Packet.Partner partner_, Packet.TalentTree talentTree_) {
		Open(parent_, pos_);
		this.partner = partner_;
		this.talentTree = talentTree_;
		UpdateContent();
	}

	/// <summary>
	/// 打開視窗後，更新內容
	/// </summary>
	public void UpdateContent() {
		TalentData talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, talentTree.sequence);

		// ClearContent also nulls partner and talentTree, so later handlers that pass them along
		// receive null.
		if (talentData == null) {
			ClearContent();
			return;
		}

		//珠子名稱的BG
		talentTypeBG.spriteName = TeldatiaModuleManager.dataModule.talentService.GetTalentTypeBGSpriteName(partner.id, talentTree.sequence);
		// Gray while the level is 0 or less, white once the talent is open.
		talentTypeBG.color = (talentTree == null || talentTree.lv <= 0) ? Color.gray : Color.white;

		//珠子名稱
		typeName.text = TeldatiaModuleManager.dataModule.talentService.GetTalentTypeName(partner.id, talentTree.sequence);

		//專精名稱
		talentName.text = talentData.name;

		//等級
		talentLevel.text = talentTree.lv.ToString();

		//升星等級
		talentStarRank.text = talentTree.starRank.ToString();

		//index1 大於 0 及index2 小於 4 為技能改變，值是技能組編號
		if (talentData.skillGroupOn > 0) {
			// skillGroupOn 1, 2 and 3 select activeSkillGroup1, 2 and 3. Any other positive value
			// leaves the intro text from the previous update.
			SkillData skillData = null;
			SkillData[] skillGroups = null;

			switch (talentData.skillGroupOn) {
				case 1:
					skillGroups = partner.detail.activeSkillGroup1;
					int totalIncrement = 0;
					float ratePercent = 0f;
					float incrementValue = 0f;

					//看技能是由升星等級或是等級來做加成
					if (talentData.skillRatePlusLevelUpType == 1) {
						// With type 1, the skill is matched by star rank and the rate list is
						// indexed by lv - 1; otherwise the two are swapped. Example: skillRatePlus
						// "10,20,30" with lv 2 reads "20". The index needs the level or rank to be
						// at least 1 and within the list length.
						skillData = Array.Find(skillGroups, x => x.level == talentTree.starRank);
						ratePercent = Convert.ToSingle(talentData.skillRatePlus.Split(',')[talentTree.lv - 1]);
					}
					else {
						skillData = Array.Find(skillGroups, x => x.level == talentTree.lv);
						ratePercent = Convert.ToSingle(talentData.skillRatePlus.Split(',')[talentTree.starRank - 1]);
					}

					//檢視rateEffectTarget要針對例如是由百分比成長或是數值來做成長的，相關數值從info檢視中的百分比或是techInfo變數，兩者都是標準數值已經把角色帶入計算，就是我們看到真實跳字數值。
					if (talentData.rateEffectTarget == 1) {
						//用百分比為基礎的話，就是將技能帶角色後計算出的百分比值，除上100為例如：40% / 100，再乘上珠子技能的提升比率例如20% / 100，然後再乘上原本打出來的HP基礎值帶角色算出實值。
						incrementValue = Convert.ToSingle(skillData.percentValue) * ratePercent / 100f;
					}
					else {
						//若是用數值為基礎的話就代表打出來的HP基礎值直接乘上珠子技能的提升比率。
						incrementValue = Convert.ToSingle(skillData.buffDataID.hpChange) * ratePercent / 100f;
					}

					// Example: percentValue 40 and rate 20 give 40 * 20 / 100 = 8, and "8" fills
					// the effect text's {0}. Convert.ToInt32 rounds halves to even, so 2.5 becomes
					// 2.
					totalIncrement = Convert.ToInt32(incrementValue);
					talentIntro.text = "[280000]" + string.Format(skillData.effectIntro, totalIncrement);
					break;

				case 2:
					skillGroups = partner.detail.activeSkillGroup2;
					int spConsumeTotal = 0;
					float skillSPPlus = 0f;

					if (talentData.skillSPPlusLevelUpType == 1) {
						skillData = Array.Find(skillGroups, x => x.level == talentTree.starRank);
						skillSPPlus = Convert.ToSingle(talentData.skillSPPlus.Split(',')[talentTree.lv - 1]);
					}
					else {
						skillData = Array.Find(skillGroups, x => x.level == talentTree.lv);
						skillSPPlus = Convert.ToSingle(talentData.skillSPPlus.Split(',')[talentTree.starRank - 1]);
					}

					//針對技能本來耗SP的基礎值。
					spConsumeTotal = skillData.spCost;
					// Example: spCost 30 and skillSPPlus 50 give 30 * 50 / 100 = 15.
					float tempSkillSPPlus = Convert.ToSingle(spConsumeTotal) * skillSPPlus / 100f;

					spConsumeTotal = Convert.ToInt32(tempSkillSPPlus);

					talentIntro.text = "[280000]" + string.Format(skillData.effectIntro, spConsumeTotal);
					break;

				case 3:
					skillGroups = partner.detail.activeSkillGroup3;
					int durationTotal = 0;

					if (talentData.durationLevelUpType == 1) {
						skillData = Array.Find(skillGroups, x => x.level == talentTree.starRank);
						// The duration is read straight from the comma list as an integer; no
						// percentage is applied.
						durationTotal = int.Parse(talentData.duration.Split(',')[talentTree.lv - 1]);
					}
					else {
						skillData = Array.Find(skillGroups, x => x.level == talentTree.lv);
						durationTotal = int.Parse(talentData.duration.Split(',')[talentTree.starRank - 1]);
					}

					talentIntro.text = "[280000]" + string.Format(skillData.effectIntro, durationTotal);

					break;
			}
		}
		else if (talentData.buffId != "-1") {
			// A buffId of "-1" means no buff. Otherwise it is a comma list of buff IDs, indexed by
			// level or star rank depending on buffIdLevelUpType.
			BuffData buffData = null;

			int buffValue = 0;

			int buffTriggerChance = 0;

			if (talentData.buffIdLevelUpType == 1) {
				buffData = TeldatiaModuleManager.dataModule.talentService.GetBuffDataByID(long.Parse(talentData.buffId.Split(',')[talentTree.lv - 1]));
			}
			else {
				buffData = TeldatiaModuleManager.dataModule.talentService.GetBuffDataByID(long.Parse(talentData.buffId.Split(',')[talentTree.starRank - 1]));
			}

			// A value of "-1" leaves buffValue at 0. A single entry applies at every level; longer
			// lists are indexed like the buff ID.
			if (talentData.value != "-1") {
				string[] valuesStringArray = talentData.value.Split(',');

				if (valuesStringArray.Length == 1) {
					buffValue = int.Parse(valuesStringArray[0]);
				}
				else if (talentData.valueLevelUpType == 1) {
					buffValue = int.Parse(valuesStringArray[talentTree.lv - 1]);
				}
				else {
					buffValue = int.Parse(valuesStringArray[talentTree.starRank - 1]);
				}
			}

			if (talentData.triggerChance != "-1") {
				string[] triggerChanceStringArray = talentData.triggerChance.Split(',');

				if (triggerChanceStringArray.Length == 1) {
					buffTriggerChance = int.Parse(triggerChanceStringArray[0]);
				}
				else if (talentData.triggerChanceLevelUpType == 1) {
					buffTriggerChance = int.Parse(triggerChanceStringArray[talentTree.lv - 1]);
				}
				else {
					buffTriggerChance = int.Parse(triggerChanceStringArray[talentTree.starRank - 1]);
				}
			}

			// Argument order depends on buffValue. With a value of 0, {0} gets the trigger chance
			// and {1} gets 0. Example: value "-1" and chance "30" give {0} = 30 and {1} = 0. The
			// buff's own description is then appended.
			if (buffValue > 0) {
				talentIntro.text = string.Format(talentData.description, buffValue, buffTriggerChance) + buffData.description;
			}
			else {
				talentIntro.text = string.Format(talentData.description, buffTriggerChance, buffValue) + buffData.description;
			}

		}
		else {
			// Neither a skill change nor a buff: the service computes one ability number for the
			// current level and star rank.
			int ability = TeldatiaModuleManager.dataModule.talentService.GetSpecificTalentAbility(partner.id, talentTree.sequence, talentTree.lv, talentTree.starRank);
			talentIntro.text = string.Format(talentData.description, ability);
		}

		// The level button is disabled once the level reaches talentClass, and the star button
		// once the star rank reaches rankMax.
		if (talentTree.lv >= talentData.talentClass) {
			openUpTalentLvWindowButton.isEnabled = false;
		}
		else {
			openUpTalentLvWindowButton.isEnabled = true;
		}

		if (talentTree.starRank >= partner.detail.rankMax) {
			openUpTalentStarRankWindowButton.isEnabled = false;
		}
		else {
			openUpTalentStarRankWindowButton.isEnabled = true;
		}

		canUpTalentLvHint.SetActive(TeldatiaModuleManager.dataModule.talentService.CheckTalentCanUpLv(partner, talentTree.sequence));
		canUpTalentStarRankHint.SetActive(TeldatiaModuleManager.dataModule.talentService.CheckTalentCanUpStarRank(partner, talentTree.sequence));

		exclusivePartnerCrystalName.text = partner.detail.partnerCrystal.name;

		// The crystal count is the bag stack amount for the partner's exclusive crystal item.
		Packet.Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partner.detail.partnerCrystal.id);
		exclusiveCrystalCount.text = pack.amount + "";
	}

	/// <summary>
	/// 清除顯示內容，因要被重新補上，所以重新指定對象為null
	/// </summary>
	private void ClearContent() {
		// Only the text labels are emptied; the type sprite, buttons and hints keep their last
		// state.
		partner = null;
		talentTree = null;
		typeName.text = string.Empty;
		talentName.text = string.Empty;
		talentLevel.text = string.Empty;
		talentStarRank.text = string.Empty;
		talentIntro.text = string.Empty;
	}

	public void CloseUpTalentLvWindow() {
		// PlayReverse undoes the PlayForward started when the sub-window was opened.
		upTalentLvWindow.CloseUpTalentLvWindow();
		tp.PlayReverse();
	}

	public void CloseUpTalentStarRankWindow() {
		upTalentStarRankWindow.CloseUpTalentStarRankWindow();
		tp.PlayReverse();
	}

	/// <summary>
	/// 按鈕OnClick事件
	/// </summary>
	private void OnCloseButtonClickedToDo() {
		// Order matters: the tree animation call reads talentTree.sequence, so it must run before
		// ClearContent nulls the entry.
		talentTreeSystem.SetGesture();

		//將技能樹有可能產生的動畫先顯示完
		if (talentTree != null) {
			talentTreeSystem.CheckTalentPointPlayAnimAfterCloseWindow(talentTree.sequence);
		}
		talentTreeSystem.UpdateCrystalCount();
		ClearContent();
		OnClose();
	}

	/// <summary>
	/// 打開強化talent等級的視窗
	/// </summary>
	private void OnOpenUpTalentLvWindowButtonClickedToDo() {
		// The tween runs forward while the sub-window opens with the current partner and entry.
		tp.PlayForward();
		upTalentLvWindow.OpenUpTalentLvWindow(partner, talentTree);
	}

	/// <summary>
	/// 打開強化talent升星的視窗
	/// </summary>
	private void OnOpenUpTalentStarRankWindowButtonClickedToDo() {
		tp.PlayForward();
		upTalentStarRankWindow.OpenUpTalentStarRankWindow(partner, talentTree);
	}

	private void SwitchButtons(bool isOpen_) {
		// false disables close and both upgrade buttons. true enables the level button when talent
		// data exists, and the star button only when below rankMax and data exists.
		closeButton.isEnabled = isOpen_;

		if (isOpen_) {
			int nowLv = talentTree.lv;
			nowLv++;
			TalentData lvTalentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, talentTree.sequence);

			if (lvTalentData == null) {
				openUpTalentLvWindowButton.isEnabled = false;
			}
			else {
				openUpTalentLvWindowButton.isEnabled = true;
			}

			if (talentTree.starRank < partner.detail.rankMax) {
				int nowStarRank = talentTree.starRank;
				nowStarRank++;
				TalentData starRankTalentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, talentTree.sequence);

				if (starRankTalentData == null) {
					openUpTalentStarRankWindowButton.isEnabled = false;
				}
				else {
					openUpTalentStarRankWindowButton.isEnabled = true;
				}
			}
			else {
				openUpTalentStarRankWindowButton.isEnabled = false;
			}
		}
		else {
			openUpTalentLvWindowButton.isEnabled = isOpen_;
			openUpTalentStarRankWindowButton.isEnabled = isOpen_;
		}
	}
}
