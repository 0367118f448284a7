/*
 * Drives one node of the talent tree UI. SetTalentTree stores the partner and tree entry, and
 * CheckTalent, run on Start and again whenever called, recolors the node, swaps its sprite and
 * shows either the opened effect or the fully-upgraded effect. SwitchTalentShow switches the label
 * between the talent name and the level and star rank, with can-upgrade hints taken from the
 * talent service. PlayUpgradeEffect clones effect templates from TalentTreeSystem on first use and
 * hides them again after 1.5 seconds. A click hands the entry, and whether its prerequisites are
 * met, to TalentTreeSystem's info window.
 */
using UnityEngine;
using System.Collections;

public class SingleTalentController : MonoBehaviour {
	//talent是在哪一個技能樹
	private Packet.Partner partner;
	//talent是技能樹上的哪一個節點
	private Packet.TalentTree talentTree;
	
	//GUI物件
	[SerializeField]
	private UILabel talentName;
	[SerializeField]
	private GameObject talentLvAndStarRankObject;
	[SerializeField]
	private UILabel talentLvText;
	[SerializeField]
	private GameObject canUpTalentLvHint;
	[SerializeField]
	private UILabel talentStarRankText;
	[SerializeField]
	private GameObject canUpTalentStarRankHint;
	[SerializeField]
	private UISprite talentPoint;
	[SerializeField]
	private UIButton talentButton;

	//特效
	private GameObject upLvEffect;
	/// <summary>
	/// Each effect is cloned from a TalentTreeSystem template the first time it is needed and then
	/// reused; null means not created yet.
	/// </summary>
	private GameObject upStarRankEffect;
	private GameObject openedEffect;
	private GameObject fullyUpgradeEffect;
	/// <summary>
	/// Set in Awake; every cloned effect gets this as its local position under the node's parent.
	/// </summary>
	private Vector3 effectPos;

	//場景GUI
	[SerializeField]
	private TalentTreeSystem talentTreeSystem;

	//在技能樹中所在序號
	[SerializeField]
	private int sequence = -1;

	/// <summary>
	/// The serialized sequence, not talentTree.sequence, is what the prerequisite and can-upgrade
	/// checks receive. Talent data lookups use talentTree.sequence.
	/// </summary>
	public int SEQUENCE { get{ return sequence; } }
	public Packet.TalentTree TALENT_TREE { get{ return talentTree; } }

	/// <summary>
	/// Places effects at the parent's local origin, offset by -1 on z.
	/// </summary>
	private void Awake() {
		effectPos = new Vector3(0f, 0f, -1f);
	}

	/// <summary>
	/// If SetTalentTree has not run by this point, CheckTalent takes the null branch and the node
	/// starts gray.
	/// </summary>
	private void Start() {
		CheckTalent();
	}

	/// <summary>
	/// 外部調用設定talent節點的內容
	/// </summary>
	/// <param name="partner_"></param>
	/// <param name="talentTree_"></param>
	public void SetTalentTree(Packet.Partner partner_, Packet.TalentTree talentTree_) {
		partner = partner_;
		talentTree = talentTree_;
	}

	/// <summary>
	/// 檢查talent點的狀態
	/// </summary>
	public void CheckTalent() {
		// With no entry, only the point sprite is grayed; labels keep their color and text, and
		// any effects that already exist are hidden.
		if (talentTree == null) {
			talentPoint.color = Color.gray;
			if (openedEffect != null) {
				openedEffect.SetActive(false);
			}
			if (fullyUpgradeEffect != null) {
				fullyUpgradeEffect.SetActive(false);
			}
			return;
		}

		// Needs partner to be set, since partner.id is read here.
		TalentData talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, talentTree.sequence);
		if (talentData == null) {
			talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, talentTree.sequence);
			if (talentData == null) {
				// Returning here comes before the effects are created and before the click handler
				// is registered, so the node does not open the info window.
				talentName.text = "沒有資料";
				return;
			}
			TeldatiaModuleManager.guiModule.ChangeSprite(talentPoint, talentData.atlasName, talentData.spriteName);
			openedEffect.SetActive(false);
			fullyUpgradeEffect.SetActive(false);
		}

		TeldatiaModuleManager.guiModule.ChangeSprite(talentPoint, talentData.atlasName, talentData.spriteName);

		//若talent可以開啟，播放talent開啟特效、技能樹點滿特效
		if (openedEffect == null) {
			// The clone is parented to this node's parent rather than to the node itself, with
			// unit scale.
			openedEffect = Instantiate(talentTreeSystem.GetTempOpenedEffect());
			openedEffect.transform.parent = transform.parent;
			openedEffect.transform.localScale = Vector3.one;
			openedEffect.transform.localPosition = effectPos;
		}
		if (fullyUpgradeEffect == null) {
			fullyUpgradeEffect = Instantiate(talentTreeSystem.GetTempFullyUpgradeEffect());
			fullyUpgradeEffect.transform.parent = transform.parent;
			fullyUpgradeEffect.transform.localScale = Vector3.one;
			fullyUpgradeEffect.transform.localPosition = effectPos;
		}

		// A level of 1 or more means the talent is open. Level 0 or below falls to the locked
		// branch.
		if (talentTree.lv >= 1) {
			talentName.text = talentData.name;

			talentPoint.color = Color.white;
			talentName.color = Color.white;
			talentLvText.color = Color.white;
			talentStarRankText.color = Color.white;

			//檢查該talent是否完全強化
			bool canPlayFullyUpgrade = true;
			// Fully upgraded needs the star rank at the partner's rankMax and the level at
			// talentClass. Example: talentClass 5, lv 5, star rank at max gives afterChangeLv_ 6 >
			// 5, so the next data is null and the full effect plays. With lv 4, 5 <= 5 gives the
			// opened effect.
			if (talentTree.starRank >= partner.detail.rankMax) {
				TalentData nextTalentData_;

				int afterChangeLv_ = talentTree.lv;
				afterChangeLv_++;
				// talentClass is the talent's level cap, so no level past it has talent data.
				nextTalentData_ = afterChangeLv_ <= talentData.talentClass ? talentData : null;

				if (nextTalentData_ != null) {
					//檢查後續talent or crystal是否依然允許升等，以此判定talent是否完全強化
					canPlayFullyUpgrade = false;
				}
			}
			else {
				canPlayFullyUpgrade = false;
			}

			//技能樹點滿特效以及talent開啟特效動畫
			fullyUpgradeEffect.SetActive(canPlayFullyUpgrade);
			openedEffect.SetActive(!canPlayFullyUpgrade);
		}
		else {
			// Locked node: white if the prerequisites are met, gray otherwise. Only the gray path
			// hides the effects; the white path leaves them in their current state.
			talentName.text = talentData.name;
			if (TeldatiaModuleManager.dataModule.talentService.CheckIsTalentFinishPreCondition(partner, sequence)) {
				talentPoint.color = Color.white;
				talentName.color = Color.white;
				talentLvText.color = Color.white;
				talentStarRankText.color = Color.white;
			}
			else {
				talentPoint.color = Color.gray;
				talentName.color = Color.gray;
				talentLvText.color = Color.gray;
				talentStarRankText.color = Color.gray;
				fullyUpgradeEffect.SetActive(false);
				openedEffect.SetActive(false);
			}
		}

		//註冊點擊按鈕的事件
		EventDelegate.Set(talentButton.onClick, OnTalentButtonClickedToDo);
	}

	/// <summary>
	/// 切換顯示"專精名稱"、"技能等級和升星等級"
	/// </summary>
	/// <param name="showType_"></param>
	public void SwitchTalentShow(TalentTreeSystem.TalentShowTypeEnum showType_) {
		// Only the two enum cases are handled; any other value changes nothing.
		switch (showType_) {
			case TalentTreeSystem.TalentShowTypeEnum.name:
				// Re-fetches the data each time and reads talentTree.sequence, so SetTalentTree
				// must have supplied an entry.
				TalentData talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, talentTree.sequence);

				talentLvAndStarRankObject.SetActive(false);
				talentName.gameObject.SetActive(true);
				talentName.text = talentData.name;
				break;

			case TalentTreeSystem.TalentShowTypeEnum.lvAndStarRank:
				talentName.gameObject.SetActive(false);
				talentLvAndStarRankObject.SetActive(true);
				// Each label is the localized title text followed by the raw number, e.g. title +
				// 3.
				talentLvText.text = TeldatiaModuleManager.dataModule.GetGameText("TALENT_NODE_TITLE_LV") + talentTree.lv;
				talentStarRankText.text = TeldatiaModuleManager.dataModule.GetGameText("TALENT_NODE_TITLE_STAR_RANK") + talentTree.starRank;

				// While prerequisites are unmet, both hints are hidden without asking whether an
				// upgrade is possible.
				if (!TeldatiaModuleManager.dataModule.talentService.CheckIsTalentFinishPreCondition(partner, sequence)) {
					//檢查前面的talent是否已經強化到可以使用，若還不可以用，則不檢查是否需要升等或是升星，直接讓提示框消失
					canUpTalentLvHint.SetActive(false);
					canUpTalentStarRankHint.SetActive(false);
				}
				else {
					canUpTalentLvHint.SetActive(TeldatiaModuleManager.dataModule.talentService.CheckTalentCanUpLv(partner, sequence));

					bool canUpStarRank_ = TeldatiaModuleManager.dataModule.talentService.CheckTalentCanUpStarRank(partner, sequence);
					canUpTalentStarRankHint.SetActive(canUpStarRank_);
					// The star rank label moves to x 30 when its hint is shown and back to x 5
					// when it is hidden.
					talentStarRankText.transform.localPosition = canUpStarRank_? new Vector3(30f, 0f, 0f) : new Vector3(5f, 0f, 0f);
				}
				break;
		}
	}

	public void SwitchPoint(bool isOpen_) {
		// Toggles the button component itself; the node's visuals are not changed here.
		talentButton.enabled = isOpen_;
	}

	/// <summary>
	/// 播放強化成功的特效
	/// </summary>
	/// <param name="isUpLv_"></param>
	public void PlayUpgradeEffect(bool isUpLv_) {
		// true plays the level-up effect, false plays the star-rank effect. Both share the
		// lazy-clone pattern of CheckTalent.
		if (isUpLv_) {
			if (upLvEffect == null) {
				upLvEffect = Instantiate(talentTreeSystem.GetTempUpLvEffect());
				upLvEffect.transform.parent = transform.parent;
				upLvEffect.transform.localScale = Vector3.one;
				upLvEffect.transform.localPosition = effectPos;
			}

			// The open sound plays only when the entry's current level reads exactly 1.
			if (talentTree.lv == 1) {
				TeldatiaModuleManager.audioMoule.PlaySE("se_gifted_open");
			}
			upLvEffect.SetActive(true);
		}
		else {
			if (upStarRankEffect == null) {
				upStarRankEffect = Instantiate(talentTreeSystem.GetTempUpStarRankEffect());
				upStarRankEffect.transform.parent = transform.parent;
				upStarRankEffect.transform.localScale = Vector3.one;
				upStarRankEffect.transform.localPosition = effectPos;
			}
			upStarRankEffect.SetActive(true);
		}

		// The coroutine hides whichever effect was shown, 1.5 seconds later.
		StartCoroutine(WaitUpgradeEffect(isUpLv_));
	}

	/// <summary>
	/// 等待特效結束
	/// </summary>
	/// <param name="isUpLv_"></param>
	/// <returns></returns>
	private IEnumerator WaitUpgradeEffect(bool isUpLv_) {
		// The tree is rechecked right away, before the wait, so node and line states update while
		// the effect is still playing.
		talentTreeSystem.CheckPoint();
		yield return new WaitForSeconds(1.5f);

		if (isUpLv_) {
			upLvEffect.SetActive(false);
		}
		else {
			upStarRankEffect.SetActive(false);
		}
	}

	/// <summary>
	/// 播放名稱閃爍動畫
	/// </summary>
	private void PlayShiningPointAnimation() {
		talentPoint.alpha = 1f;
	}

	/// <summary>
	/// talent點的按下事件
	/// </summary>
	public void OnTalentButtonClickedToDo() {
		// The second argument tells the window whether this node's prerequisites are met, checked
		// with the serialized sequence.
		talentTreeSystem.OpenTalentInfoWindow(talentTree, TeldatiaModuleManager.dataModule.talentService.CheckIsTalentFinishPreCondition(partner, sequence));
	}
}
