/*
 * Runs a partner level-up panel. The player picks experience items from the bag, sees a live
 * preview of the resulting level, experience bar and battle power, and confirms to send the choice
 * to the server. OpenUpPartnerLvUI stores the partner, rebuilds the item grid and starts the
 * preview. UseItem and UnuseItem change per-item used counts, and each change reruns PreComputeExp
 * inside the ExpFill coroutine, which animates the bar starting from the last previewed level. On
 * a successful reply the server's multiplier is fed into the same computation, the partner, money
 * and bag are updated locally, and the success animation leads into the ability-upgrade display
 * and an optional crystal reward window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;

public class UpPartnerLvUIControl : MonoBehaviour
{
	/// <summary>
	/// Template copied once per bag stack in CreateExpItems; each copy is parented under
	/// expItemGrid.
	/// </summary>
	[SerializeField]
	private GameObject tempSingleExpItem;

	#region General Data
	private Partner partner;
	/// <summary>
	/// Subset of expItems whose used count is above zero. GetTotalCost sums only these entries, so
	/// UseItem must add an entry and UnuseItem must remove it when its count reaches zero, or the
	/// shown cost drifts from the selection.
	/// </summary>
	private List<SingleExpItemUIControl> usedExpItems = new List<SingleExpItemUIControl>();
	public bool isMessageShowing = false;
	private bool isPacketSending = false;
	/// <summary>
	/// True while ExpFill is moving the bar. UseItem and UnuseItem ignore clicks while it is set,
	/// so that a new preview does not start from a half-animated bar and a stale lastPrecomLv.
	/// </summary>
	private bool isExpFillAnimationPlaying = false;

	[SerializeField]
	private UILabel partnerName;
	[SerializeField]
	private UISprite jobIcon;
	/// <summary>
	/// Level shown by the previous preview. ExpFill compares the newly previewed level against it
	/// to choose between filling up, draining down, or moving the bar directly.
	/// </summary>
	private int lastPrecomLv = 0;
	#endregion

	#region Partner Data
	[SerializeField]
	private UILabel partnerLvText;
	[SerializeField]
	private UILabel partnerExpText;
	[SerializeField]
	private UISlider expBar;
    [SerializeField]
    private UILabel partnerBattlePointText;
	#endregion

	#region Exp Items Data
	/// <summary>
	/// One entry per bag stack with a positive amount, kept in grid order. PreComputeExp, the
	/// confirm packet and the post-success bag update all walk this list.
	/// </summary>
	private List<SingleExpItemUIControl> expItems = new List<SingleExpItemUIControl>();
	[SerializeField]
	private UILabel costMoneyText;
	[SerializeField]
	private UIScrollView expItemsScrollView;
	[SerializeField]
	private UIGrid expItemGrid;
	#endregion

	#region Animation Data
	[SerializeField]
	private int oriFontSize = 30;
	[SerializeField]
	private int changedFontSize = 40;
	/// <summary>
	/// NGUI color tags placed before the level number. The changed pair marks a previewed level
	/// that differs from the partner's real level.
	/// </summary>
	[SerializeField]
	private string oriColorCode = "[2E2E2E]";
	[SerializeField]
	private string changedColorCode = "[008A17]";

	[SerializeField]
	private Animator lvUpAnimator;

	[SerializeField]
	private UISprite itemListBG;

	[SerializeField]
	private UISprite animItemIcon;
	[SerializeField]
	private TweenPosition animItemIconTP;
	[SerializeField]
	private TweenAlpha animItemIconTA;

	[SerializeField]
	private Animator normalSuccessAnimator;
	[SerializeField]
	private Animator greatSuccessAnimator;
	[SerializeField]
	private Animator superSuccessAnimator;
	private enum StrengthenSuccessType
	{
		normal,
		great,
		super
	};

	/// <summary>
	/// While set, further item clicks skip the floating "+exp" text but still change the counts;
	/// WaitAddExpChangeAnimation clears it after 0.9 s.
	/// </summary>
	private bool isAddExpChangePlaying = false;
	[SerializeField]
	private UILabel addExpChangeText;
	[SerializeField]
	private TweenPosition addExpChangeTP;
	[SerializeField]
	private TweenAlpha addExpChangeTA;

	private bool isCoinChangePlaying = false;
	[SerializeField]
	private UILabel coinChangeText;
	[SerializeField]
	private TweenPosition coinChangeTP;
	[SerializeField]
	private TweenAlpha coinChangeTA;
	#endregion

	[SerializeField]
	private UIButton confirmButton;

    private PartnerInformationUIControl partnerInfo;

    /// <summary>
    /// Ability snapshot taken when the panel loads. After each success animation it is overwritten
    /// with the new values, so the next upgrade display compares against the last confirmed state.
    /// </summary>
    private Dictionary<int, int> prevPartnerAbilities;
    private Dictionary<int, int> newPartnerAbilities;
    /// <summary>
    /// Battle power before the last confirmed level-up. It is set in ReceiveUpPartnerLvPacket and
    /// moved forward to newBattlePower once the ability display has been opened.
    /// </summary>
    private int prevBattlePower;
    private int newBattlePower;
    /// <summary>
    /// Crystal pack from a successful reply. It is held until the success animation ends, then
    /// shown in a package window whose close callback sets it back to null.
    /// </summary>
    private Pack lvUpGetCrystal;

	void Start()
	{
		// EventDelegate.Set replaces any existing click handlers rather than adding another one.
		EventDelegate.Set(confirmButton.onClick, this.OnConfirmButtonClickedToDo);
	}

    public void OpenUpPartnerLvUI(Packet.Partner _partner)
    {
		ViewManager.ChangeCurrentParameter(
			new List<long>()
			{
				_partner.id,
				2L,
			}
		);

		// Hides the effect objects so that animations left over from a previous session are not
		// visible on open.
		lvUpAnimator.gameObject.SetActive(false);
		normalSuccessAnimator.gameObject.SetActive(false);
		greatSuccessAnimator.gameObject.SetActive(false);
		superSuccessAnimator.gameObject.SetActive(false);

		this.partner = _partner;
		// Starting lastPrecomLv at the real level makes the first preview take the same-level
		// branch of ExpFill.
		this.lastPrecomLv = this.partner.lv;
		this.gameObject.SetActive(true);

		// Item objects from the previous opening are destroyed before new ones are built. The bar
		// starts at 0, so the first preview fills it up from empty.
		this.ClearExpItem();
		this.expBar.value = 0.0f;
		this.PreViewExpInfo();

		// The coroutine's only yield is the final yield break, so its whole body runs inside
		// StartCoroutine. The items therefore exist once this method returns.
		this.StartCoroutine(this.LoadSingleUI());
    }

    private IEnumerator LoadSingleUI()
    {
        // Ability values before any level-up; WaitStrengthenSuccessAnimation later compares them
        // against the post-level-up values.
        PartnerTotalAbility partnerTotalAbility_ = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);
        prevPartnerAbilities = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(partnerTotalAbility_);

		// Data Exchange
        this.partnerLvText.fontSize = this.oriFontSize;
        this.partnerLvText.text = this.oriColorCode + this.partner.lv.ToString();
		this.partnerBattlePointText.text = partnerTotalAbility_.battlePower.ToString();

		// Create Items
		this.CreateExpItems();

		// Data Exchange
		this.partnerName.text = this.partner.detail.name;

        TeldatiaModuleManager.guiModule.ChangeSprite(this.jobIcon, this.partner.detail.jobType.iconAtlas, this.partner.detail.jobIconSprite);
        yield break;
    }

    /// <summary>
    /// Clears labels and the used list and stops the named coroutines. The item objects stay in the
    /// grid until the next OpenUpPartnerLvUI destroys them through ClearExpItem.
    /// </summary>
    public void CloseUpPartnerLvUI()
    {
		this.partner = null;
        this.partnerLvText.fontSize = this.oriFontSize;
        this.partnerLvText.text = string.Empty;
		this.partnerExpText.text = string.Empty;
		this.partnerName.text = string.Empty;
		this.usedExpItems.Clear();
		this.expBar.value = 0f;
		this.StopCoroutine("WaitCloseAnimItemIcon");

		this.StopCoroutine("WaitLvUpAnimation");
		this.StopCoroutine("WaitStrengthenSuccessAnimation");

		this.gameObject.SetActive(false);
    }

    public void ClearLvUpCrystal()
    {
        lvUpGetCrystal = null;
    }

	// Item Fuction
	private void CreateExpItems()
	{
		// Scrolls the list back to its start, because the grid is about to be refilled.
		this.expItemsScrollView.transform.localPosition = Vector3.zero;
		this.expItemsScrollView.panel.clipOffset = Vector2.zero;

		// Only bag items of the experience type are listed.
		List<Pack> packExpItems = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)Constants.ItemType.EXP).ToList();
		// Effect id that counts as matching the partner's element. It stays 0 when the element is
		// none of the four cases.
		int expAdditionType = 0;
		switch ((ElementEnum.Type)this.partner.detail.elementType.id)
		{
			case ElementEnum.Type.Earth:
				expAdditionType = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_EARTH));
				break;
			case ElementEnum.Type.Water:
				expAdditionType = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_WATER));
				break;
			case ElementEnum.Type.Fire:
				expAdditionType = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_FIRE));
				break;
			case ElementEnum.Type.Wind:
				expAdditionType = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_WIND));
				break;
		}
		// LINQ ordering is stable, so the last sort is the primary key. Matching-element items
		// come first, then items by effect ascending, and within one effect by value descending.
		packExpItems = packExpItems.OrderByDescending(x => x.detail.value).ToList();
		packExpItems = packExpItems.OrderBy(x => x.detail.effect).ToList();
		packExpItems = packExpItems.OrderByDescending(x => x.detail.effect == expAdditionType).ToList();

		for (int i = 0; i < packExpItems.Count; i++)
		{
			// Empty stacks get no button.
			if (packExpItems[i].amount <= 0)
			{
				continue;
			}
			// A stack that already has a control, compared by pack id, is not created twice.
			SingleExpItemUIControl singleExpItem_ = this.expItems.FirstOrDefault(x => x.ITEM.id == packExpItems[i].id);
			if (singleExpItem_ != null)
			{
				continue;
			}
			GameObject singleEquipmentItemObject = GameObject.Instantiate(this.tempSingleExpItem);
			singleEquipmentItemObject.name = "SingleExpItem_" + i;

			singleEquipmentItemObject.transform.parent = this.expItemGrid.transform;
			singleEquipmentItemObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// The grid is repositioned after each addition so the new child is laid out
			// immediately.
			this.expItemGrid.Reposition();

			singleExpItem_ = singleEquipmentItemObject.GetComponent<SingleExpItemUIControl>();
			// The third argument tells the item control whether the item matches the partner's
			// element.
			singleExpItem_.SetItemID(
					packExpItems[i].itemId,
					this,
					(packExpItems[i].detail.effect == expAdditionType)
				);

			if (!this.expItems.Contains(singleExpItem_))
			{
				this.expItems.Add(singleExpItem_);
			}
		}
	}

	private void ClearExpItem()
	{
		for (int i = 0; i < this.expItems.Count; i++)
		{
			GameObject.DestroyImmediate(this.expItems[i].gameObject);
		}
		this.expItems.Clear();
	}

	/// <summary>
	/// Adds one use of the item whose item id matches, then refreshes the floating texts, the
	/// preview and the cost label. It is ignored while the bar animates or when no control has that
	/// item id.
	/// </summary>
	public void UseItem(long itemID_)
	{
		if (this.isExpFillAnimationPlaying)
		{
			return;
		}

		SingleExpItemUIControl usedExpItem = this.expItems.FirstOrDefault(x => x.ITEM.itemId == itemID_);
		if (usedExpItem == null)
		{
			return;
		}

		// Blocks additions once the preview is capped. PreComputeExp stops at the player's level
		// and clamps experience to max minus 1. For example, if the player is level 6 and lv 6
		// needs 120, a preview of lv 6 with 119 exp trips this check.
		PreComLvAndExp precom_ = this.PreComputeExp(1f);
		if (precom_.tempLv >= TeldatiaModuleManager.dataModule.playerService.Level
			&& precom_.tempLeaveExp >= TeldatiaModuleManager.dataModule.partnerService.GetMaxExpByLevel(precom_.tempLv) - 1)
		{
			string messageTitle_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_LV_UP_HINT_TITLE");
			string messageContent_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_LV_UP_HINT_MESSAGE");
			NewMessageWindow.Basic(messageTitle_, messageContent_);
			return;
		}

		// Every owned copy is already selected, so a guide window is opened instead.
		if (usedExpItem.USED_AMOUNT >= usedExpItem.ITEM.amount)
		{
			string title_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_EXP_ITEM_HINT_TITLE");
			string content_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_EXP_ITEM_HINT_MESSAGE");
			GuideWindow.OpenByResources(title_, content_,
										new List<SystemIdEnum>()
										{
											SystemIdEnum.DAILY_MISSION,
											SystemIdEnum.ANGEL_EYE,
										});
			return;
		}

		// The count is raised before PreViewExpInfo and GetTotalCost run below, so both see the
		// new selection.
		usedExpItem.IncreaseUsedAmount();
		if (!this.usedExpItems.Contains(usedExpItem))
		{
			this.usedExpItems.Add(usedExpItem);
		}

        // Play Animation - Coin
		if (!this.isCoinChangePlaying)
		{
			this.isCoinChangePlaying = true;
			int addNumber_ = 0;
			switch (usedExpItem.ITEM.detail.value2)
			{
				case 1:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV1));
					break;
				case 2:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV2));
					break;
				case 3:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV3));
					break;
				case 4:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV4));
					break;
				case 5:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV5));
					break;
				case 6:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV6));
					break;
				case 7:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV7));
					break;
				case 8:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV8));
					break;
			}

			this.PlayCoinChangeAnimation(addNumber_);
		}

		// Play Animation - Exp
		if (!this.isAddExpChangePlaying)
		{
			this.isAddExpChangePlaying = true;
			
			int matchElementEffect_ = 0;
			switch ((ElementEnum.Type)this.partner.detail.elementType.id)
			{
				case ElementEnum.Type.Earth:
					matchElementEffect_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_EARTH));
					break;
				case ElementEnum.Type.Water:
					matchElementEffect_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_WATER));
					break;
				case ElementEnum.Type.Fire:
					matchElementEffect_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_FIRE));
					break;
				case ElementEnum.Type.Wind:
					matchElementEffect_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_WIND));
					break;
			}

			// Per-copy experience shown in the floating text, using the same multipliers as
			// PreComputeExp. For example, value 100 with a 1.1 league bonus and an element rate of
			// 120 gives 100 × 1.1 × 1.2 = 132.
			float addExp_ = usedExpItem.ITEM.detail.value;
			float matchElementRate_ = Convert.ToSingle(ParameterData.Find(ParameterEnum.EXPBOOK_RATE_ELEMENT)) / 100;
			addExp_ *= GetLeagueResearchBonus();
			if (usedExpItem.ITEM.detail.effect == matchElementEffect_)
			{
				addExp_ *= matchElementRate_;
			}

			this.PlayAddExpChangeAnimation(Mathf.FloorToInt(addExp_));
		}

		TeldatiaModuleManager.audioMoule.PlaySE("se_exp_add");

		// Cost is drawn red when it exceeds the player's current money.
		this.PreViewExpInfo();
		if (this.GetTotalCost() > TeldatiaModuleManager.dataModule.playerService.Money)
		{
			this.costMoneyText.text = "[FF0000]" + this.GetTotalCost() + "[-]";
		}
		else
		{
			this.costMoneyText.text = "[FFFFFF]" + this.GetTotalCost() + "[-]";
		}
	}

	private void PlayLvUpAnimation()
	{
		// Stops any running wait before restarting the clip, so the earlier wait cannot hide the
		// animator midway through the new play.
		this.StopCoroutine("WaitLvUpAnimation");

		this.lvUpAnimator.gameObject.SetActive(true);
		this.lvUpAnimator.Play(0);
		this.StartCoroutine("WaitLvUpAnimation");
	}

	private IEnumerator WaitLvUpAnimation()
	{
		// Waits the length of the controller's first clip, then hides the effect.
		yield return new WaitForSeconds(this.lvUpAnimator.runtimeAnimatorController.animationClips[0].length);

		this.lvUpAnimator.gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays the normal, great or super success effect, then, inside the coroutine, opens the
	/// ability comparison and finally the crystal window.
	/// </summary>
	private void PlayStrengthenSuccessAnimation(StrengthenSuccessType successType_)
	{
		this.StopCoroutine("WaitStrengthenSuccessAnimation");
		this.StartCoroutine(this.WaitStrengthenSuccessAnimation(successType_));
	}
	private IEnumerator WaitStrengthenSuccessAnimation(StrengthenSuccessType successType_)
	{
		Animator usedAnimator_ = null;
		switch (successType_)
		{
			case StrengthenSuccessType.normal:
				usedAnimator_ = this.normalSuccessAnimator;
				break;
			case StrengthenSuccessType.great:
				usedAnimator_ = this.greatSuccessAnimator;
				break;
			case StrengthenSuccessType.super:
				usedAnimator_ = this.superSuccessAnimator;
				break;
		}
		usedAnimator_.gameObject.SetActive(true);
		
		// The extra 0.2 s lets the clip finish before the object is hidden.
		yield return new WaitForSeconds(usedAnimator_.runtimeAnimatorController.animationClips[0].length + 0.2f);

		usedAnimator_.gameObject.SetActive(false);

        // Runs when the ability display closes. It opens the crystal reward only if the reply
        // carried one.
        Action animationEndFunc_ = () =>
        {
            if (this.lvUpGetCrystal == null)
            {
                return;
            }
            Packet.Package package = new Packet.Package();
            package.acquisition = new Packet.Acquisition();
            package.acquisition.packs.Add(this.lvUpGetCrystal);
            Action func = () =>
            {
                this.lvUpGetCrystal = null;
            };
            PackageWindow.OpenNoDoubleByResources(package, func);
        };

        // The partner's level and exp were already updated in ReceiveUpPartnerLvPacket, so these
        // values are the post-level-up abilities.
        PartnerTotalAbility partnerTotalAbility_ = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);
        newPartnerAbilities = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(partnerTotalAbility_);
        AbilityUpgradeAnimationController.Inst.OpenAbilityUpgradeAnimationWithBattlePower(this.prevPartnerAbilities, this.newPartnerAbilities, this.prevBattlePower, this.newBattlePower, animationEndFunc_);
        // Rolls the snapshots forward so a second confirmation in the same session compares
        // against this result.
        prevBattlePower = newBattlePower;
        foreach(int key_ in newPartnerAbilities.Keys)
        {
            if(!prevPartnerAbilities.ContainsKey(key_))
            {
                prevPartnerAbilities.Add(key_, newPartnerAbilities[key_]);
            }
            else
            {
                prevPartnerAbilities[key_] = newPartnerAbilities[key_];
            }
        }
	}

	/// <summary>
	/// Mirrors UseItem with negative floating values. The texts are computed before the count is
	/// lowered, and the item leaves usedExpItems once its count drops to zero.
	/// </summary>
	public void UnuseItem(long itemID_)
	{
		if (this.isExpFillAnimationPlaying)
		{
			return;
		}

		SingleExpItemUIControl unusedExpItem = this.expItems.FirstOrDefault(x => x.ITEM.itemId == itemID_);
		if (unusedExpItem == null)
		{
			return;
		}

		// Play Animation - Coin
		if (!this.isCoinChangePlaying)
		{
			this.isCoinChangePlaying = true;
			int addNumber_ = 0;
			switch (unusedExpItem.ITEM.detail.value2)
			{
				case 1:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV1));
					break;
				case 2:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV2));
					break;
				case 3:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV3));
					break;
				case 4:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV4));
					break;
				case 5:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV5));
					break;
				case 6:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV6));
					break;
				case 7:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV7));
					break;
				case 8:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV8));
					break;
			}
			this.PlayCoinChangeAnimation(addNumber_ * -1);
		}

		// Play Animation - Exp
		if (this.isAddExpChangePlaying == false)
		{
			this.isAddExpChangePlaying = true;
			
			int matchElementEffect_ = 0;
			switch ((ElementEnum.Type)this.partner.detail.elementType.id)
			{
				case ElementEnum.Type.Earth:
					matchElementEffect_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_EARTH));
					break;
				case ElementEnum.Type.Water:
					matchElementEffect_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_WATER));
					break;
				case ElementEnum.Type.Fire:
					matchElementEffect_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_FIRE));
					break;
				case ElementEnum.Type.Wind:
					matchElementEffect_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_WIND));
					break;
			}

			float addExp_ = unusedExpItem.ITEM.detail.value;
			float matchElementRate_ = Convert.ToSingle(ParameterData.Find(ParameterEnum.EXPBOOK_RATE_ELEMENT)) / 100;
			addExp_ *= GetLeagueResearchBonus();
			if (unusedExpItem.ITEM.detail.effect == matchElementEffect_)
			{
				addExp_ *= matchElementRate_;
			}

			this.PlayAddExpChangeAnimation(Mathf.FloorToInt(addExp_) * -1);
		}

		TeldatiaModuleManager.audioMoule.PlaySE("se_exp_dec");

		// Lowered after the floating texts so that both reflect the copy being removed.
		unusedExpItem.DecreaseUsedItemAmount();
		if (unusedExpItem.USED_AMOUNT <= 0
			&& this.usedExpItems.Contains(unusedExpItem))
		{
			this.usedExpItems.Remove(unusedExpItem);
		}
		this.PreViewExpInfo();
		if (this.GetTotalCost() > TeldatiaModuleManager.dataModule.playerService.Money)
		{
			this.costMoneyText.text = "[FF0000]" + this.GetTotalCost() + "[-]";
		}
		else
		{
			this.costMoneyText.text = "[FFFFFF]" + this.GetTotalCost() + "[-]";
		}
	}

	/// <summary>
	/// Positive values get a yellow "+"; negative values get red, and the minus sign comes from
	/// formatting the int itself.
	/// </summary>
	private void PlayAddExpChangeAnimation(int value_)
	{
		if (value_ > 0)
		{
			this.addExpChangeText.text = "[FFFF00]+";
		}
		else
		{
			this.addExpChangeText.text = "[FF0000]";
		}
		this.addExpChangeText.text += value_;
		this.addExpChangeText.gameObject.SetActive(true);
		this.addExpChangeTP.ResetToBeginning();
		this.addExpChangeTP.PlayForward();
		this.addExpChangeTA.ResetToBeginning();
		this.addExpChangeTA.PlayForward();
		this.StopCoroutine(this.WaitAddExpChangeAnimation());
		this.StartCoroutine(this.WaitAddExpChangeAnimation());
	}

	private IEnumerator WaitAddExpChangeAnimation()
	{
		yield return new WaitForSeconds(0.9f);

		this.addExpChangeText.gameObject.SetActive(false);
		this.isAddExpChangePlaying = false;
	}

	/// <summary>
	/// Positive values get a yellow "+"; negative values get red, and the minus sign comes from
	/// formatting the int itself.
	/// </summary>
	private void PlayCoinChangeAnimation(int value_)
	{
		if (value_ > 0)
		{
			this.coinChangeText.text = "[FFFF00]+";
		}
		else
		{
			this.coinChangeText.text = "[FF0000]";
		}
		this.coinChangeText.text += value_;
		this.coinChangeText.gameObject.SetActive(true);
		this.coinChangeTP.ResetToBeginning();
		this.coinChangeTP.PlayForward();
		this.coinChangeTA.ResetToBeginning();
		this.coinChangeTA.PlayForward();
		this.StopCoroutine(this.WaitCoinChangeAnimation());
		this.StartCoroutine(this.WaitCoinChangeAnimation());
	}

	private IEnumerator WaitCoinChangeAnimation()
	{
		yield return new WaitForSeconds(0.9f);

		this.coinChangeText.gameObject.SetActive(false);
		this.isCoinChangePlaying = false;
	}

	// Exp Function
	private class PreComLvAndExp
	{
		public int tempLv;
		public int tempLeaveExp;
	}

	/// <summary>
	/// Totals the experience from all selected copies, scales it by multiple_ and the league bonus,
	/// and floors it. It then carries the total across level thresholds, starting from the
	/// partner's current lv and exp.
	/// </summary>
	private PreComLvAndExp PreComputeExp(float multiple_)
	{
		int equipmentExpAdd_ = 0;
		switch ((ElementEnum.Type)this.partner.detail.elementType.id)
		{
			case ElementEnum.Type.Earth:
				equipmentExpAdd_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_EARTH));
				break;
			case ElementEnum.Type.Water:
				equipmentExpAdd_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_WATER));
				break;
			case ElementEnum.Type.Fire:
				equipmentExpAdd_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_FIRE));
				break;
			case ElementEnum.Type.Wind:
				equipmentExpAdd_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_WIND));
				break;
		}
		float equipmentExpAddRate_ = Convert.ToSingle(ParameterData.Find(ParameterEnum.EXPBOOK_RATE_ELEMENT)) / 100;
		float tempGetExp_ = 0f;
		for (int i = 0; i < this.expItems.Count; i++)
		{
			if (this.expItems[i].USED_AMOUNT <= 0)
			{
				continue;
			}
			// A matching-element item is scaled by EXPBOOK_RATE_ELEMENT / 100 per copy before
			// being multiplied by its used count.
			float itemExp = Convert.ToSingle(this.expItems[i].ITEM.detail.value);
			if (this.expItems[i].ITEM.detail.effect == equipmentExpAdd_)
			{
				itemExp *= equipmentExpAddRate_;
			}
			tempGetExp_ += (itemExp * this.expItems[i].USED_AMOUNT);
		}

		// Previews pass 1; the confirmed result passes the server's multiplier, for example 1.5.
		tempGetExp_ *= multiple_;

		float tempGetExpBonus_ = this.GetLeagueResearchBonus();
		tempGetExp_ *= tempGetExpBonus_;

		tempGetExp_ = Mathf.Floor(tempGetExp_);

		int tempArrangedLeaveExp_ = this.partner.exp;
		int tempArrangedLv_ = this.partner.lv;
		// Each pass spends what is left of the current level. For example, at lv 5 with 30/100 exp
		// and 200 gained: 200 ≥ 70 leaves 130 at lv 6. Then 130 ≥ 120 (lv 6 max) leaves 10 at lv
		// 7. With a lv 7 max of 150 the loop ends, and the result is lv 7, exp 10.
		while (tempGetExp_
			>= TeldatiaModuleManager.dataModule.partnerService.GetMaxExpByLevel(tempArrangedLv_)
			- tempArrangedLeaveExp_)
		{
			// Levels never exceed the player's level. The leftover experience then goes to the
			// clamp below.
			if (tempArrangedLv_ >= TeldatiaModuleManager.dataModule.playerService.Level)
			{
				break;
			}
			tempGetExp_ -= (TeldatiaModuleManager.dataModule.partnerService.GetMaxExpByLevel(tempArrangedLv_)
							- tempArrangedLeaveExp_);
			tempArrangedLv_++;
			tempArrangedLeaveExp_ = 0;
		}
		// A non-positive requirement is treated as a level that cannot hold experience, so the
		// result is 0 exp at that level.
		if (TeldatiaModuleManager.dataModule.partnerService.GetMaxExpByLevel(tempArrangedLv_) <= 0)
		{
			tempArrangedLeaveExp_ = 0;
			tempGetExp_ = 0f;
		}
		else if (tempGetExp_ >= TeldatiaModuleManager.dataModule.partnerService.GetMaxExpByLevel(tempArrangedLv_)
							- tempArrangedLeaveExp_)
		{
			tempGetExp_ = TeldatiaModuleManager.dataModule.partnerService.GetMaxExpByLevel(tempArrangedLv_)
							- tempArrangedLeaveExp_ - 1;
		}
		tempArrangedLeaveExp_ += Convert.ToInt32(tempGetExp_);

		PreComLvAndExp result_ = new PreComLvAndExp();
		result_.tempLv = tempArrangedLv_;
		result_.tempLeaveExp = tempArrangedLeaveExp_;
		return result_;
	}

	private void PreViewExpInfo()
	{
		this.StopCoroutine("ExpFill");
		this.StartCoroutine("ExpFill");
	}

	/// <summary>
	/// Computes the preview, then steps the bar about 0.05 per frame toward it, updating the exp
	/// text as it goes. Finally it snaps the bar, recolors the level and updates the battle power.
	/// </summary>
	private IEnumerator ExpFill()
	{
		PreComLvAndExp precom_ = this.PreComputeExp(1f);

		int exp_ = precom_.tempLeaveExp;
		int expReq_ = TeldatiaModuleManager.dataModule.partnerService.GetMaxExpByLevel(precom_.tempLv);
		// Target bar fraction within the previewed level, for example 10 / 150 ≈ 0.067.
		float targetValue_ = Convert.ToSingle(exp_) / Convert.ToSingle(expReq_);
		float addValue_ = 0f;

		this.isExpFillAnimationPlaying = true;
		// A higher level than last time fills the bar to full, plays the level-up effect and
		// refills from empty. A lower level drains the bar to empty, then moves it down from full.
		// The same level moves the bar directly.
		if (precom_.tempLv > this.lastPrecomLv)
		{
			// Full to Empty
			float valueToFill_ = 1f - this.expBar.value;
			// Dividing x by 20x reduces to a constant 0.05, so each phase takes about 20 steps no
			// matter the distance.
			addValue_ = valueToFill_ / (20f * valueToFill_);
			while (this.expBar.value < 1f)
			{
				this.expBar.value += addValue_;
				this.partnerExpText.text = Convert.ToInt32(expReq_ * this.expBar.value) + " / " + expReq_;
				// The 0.001 s wait is shorter than a frame, so each step effectively lasts one
				// frame.
				yield return new WaitForSeconds(0.001f);
			}
			this.expBar.value = 0f;
			this.PlayLvUpAnimation();

			// Empty to Target
			valueToFill_ = targetValue_;
			addValue_ = valueToFill_ / (20f * valueToFill_);
			// Stops once within two steps of the target; the final assignment after the branches
			// sets the exact value.
			while (Mathf.Abs(targetValue_ - this.expBar.value) > Mathf.Abs(addValue_ * 2f))
			{
				this.expBar.value += addValue_;
				this.partnerExpText.text = Convert.ToInt32(expReq_ * this.expBar.value) + " / " + expReq_;
				yield return new WaitForSeconds(0.001f);
			}
		}
		else if (precom_.tempLv < this.lastPrecomLv)
		{
			// Normal to Empty
			float valueToFill_ = this.expBar.value * -1;
			// The two negations give a step of −0.05.
			addValue_ = valueToFill_ / (20f * valueToFill_) * -1;
			while (this.expBar.value > 0f)
			{
				this.expBar.value += addValue_;
				this.partnerExpText.text = Convert.ToInt32(expReq_ * this.expBar.value) + " / " + expReq_;
				yield return new WaitForSeconds(0.001f);
			}
			// Starts from full, because the previewed level is lower and its bar is drained
			// downward toward the target.
			this.expBar.value = 1f;

			// Empty to Target
			valueToFill_ = targetValue_;
			addValue_ = valueToFill_ / (20f * valueToFill_) * -1;
			while (Mathf.Abs(targetValue_ - this.expBar.value) > Mathf.Abs(addValue_ * 2f))
			{
				this.expBar.value += addValue_;
				this.partnerExpText.text = Convert.ToInt32(expReq_ * this.expBar.value) + " / " + expReq_;
				yield return new WaitForSeconds(0.001f);
			}
		}
		else
		{
			float valueToFill_ = targetValue_ - this.expBar.value;
			addValue_ = valueToFill_ / (20f * valueToFill_);
			// Flips the step when the target lies below the current bar value.
			if (valueToFill_ < 0)
			{
				addValue_ *= -1f;
			}
			while (Mathf.Abs(targetValue_ - this.expBar.value) > Mathf.Abs(addValue_ * 2f))
			{
				this.expBar.value += addValue_;
				this.partnerExpText.text = Convert.ToInt32(expReq_ * this.expBar.value) + " / " + expReq_;
				yield return new WaitForSeconds(0.001f);
			}
		}

		// A previewed level that differs from the real one uses the larger, changed-color style.
		if (this.partner.lv != precom_.tempLv)
		{
			this.partnerLvText.fontSize = this.changedFontSize;
			this.partnerLvText.text = this.changedColorCode;
		}
		else
		{
			this.partnerLvText.fontSize = this.oriFontSize;
			this.partnerLvText.text = this.oriColorCode;
		}
		this.partnerLvText.text += precom_.tempLv.ToString();

		// Battle power is recomputed only when the previewed level changes. It uses a copy of the
		// partner that carries the previewed level and the same rank, talents, equipment,
		// treasures and bonds.
		if (this.lastPrecomLv != precom_.tempLv)
		{
			Packet.Partner tempPartner_ = new Packet.Partner();
			tempPartner_.id = partner.id;
			tempPartner_.lv = precom_.tempLv;
			tempPartner_.starRank = partner.starRank;
			tempPartner_.talentTrees.AddRange(partner.talentTrees);
			tempPartner_.equipmentSids.AddRange(partner.equipmentSids);
			tempPartner_.treasureSid = partner.treasureSid;
			tempPartner_.holyTreasureSid = partner.holyTreasureSid;
			tempPartner_.bondingDetails.AddRange(partner.bondingDetails);
			
			this.partnerBattlePointText.text = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(tempPartner_).battlePower.ToString();
		}

		// Final values are set exactly, whichever branch ran.
		this.partnerExpText.text = exp_ + " / " + expReq_;
		this.expBar.value = targetValue_;
		this.lastPrecomLv = precom_.tempLv;
		this.isExpFillAnimationPlaying = false;
	}

	private void ResetExpInfo()
	{
        this.PreViewExpInfo();
	}

	/// <summary>
	/// Sums tier cost × used count over usedExpItems. For example, 3 copies of a tier-2 book
	/// costing 500 each give 1500. A value2 outside 1 to 8 adds nothing.
	/// </summary>
	private int GetTotalCost()
	{
        int tempTotalCost_ = 0;
		for (int i = 0; i < this.usedExpItems.Count; i++)
		{
			ItemData itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(this.usedExpItems[i].ITEM.itemId);
			int addNumber_ = 0;
			switch (itemData.value2)
			{
				case 1:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV1));
					break;
				case 2:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV2));
					break;
				case 3:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV3));
					break;
				case 4:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV4));
					break;
				case 5:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV5));
					break;
				case 6:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV6));
					break;
				case 7:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV7));
					break;
				case 8:
					addNumber_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV8));
					break;
			}
            tempTotalCost_ += addNumber_ * this.usedExpItems[i].USED_AMOUNT;
		}

		return tempTotalCost_;
	}

	private float GetLeagueResearchBonus()
	{
		// The rate starts at 100 percent and adds the league research bonus for the partner's
		// element. For example, a bonus of 10 gives 110 / 100 = 1.1.
		float tempBonusRate = 100; // 100%
		switch ((ElementEnum.Type)this.partner.detail.elementType.id)
		{
			case ElementEnum.Type.Earth:
				tempBonusRate += TeldatiaModuleManager.dataModule.leagueService.getLeagueResearchPropertyAdd(LeagueEnum.eLeagueResearchType.LeagueGroundExp);
				break;
			case ElementEnum.Type.Water:
				tempBonusRate += TeldatiaModuleManager.dataModule.leagueService.getLeagueResearchPropertyAdd(LeagueEnum.eLeagueResearchType.LeagueStyleWaterExp);
				break;
			case ElementEnum.Type.Fire:
				tempBonusRate += TeldatiaModuleManager.dataModule.leagueService.getLeagueResearchPropertyAdd(LeagueEnum.eLeagueResearchType.LeagueStyleFireExp);
				break;
			case ElementEnum.Type.Wind:
				tempBonusRate += TeldatiaModuleManager.dataModule.leagueService.getLeagueResearchPropertyAdd(LeagueEnum.eLeagueResearchType.LeagueStyleWindExp);
				break;
		}
		tempBonusRate /= 100;

		return tempBonusRate;
	}

	/// <summary>
	/// Opens a confirm window unless one was opened in the last second and not yet confirmed. The
	/// flag is cleared by the confirm callback or by ShowMessageWindowCD.
	/// </summary>
	private void ShowMessageWindow(string title_, string content_)
	{
		if (this.isMessageShowing)
		{
			return;
		}

		MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm, title_, content_, this.OnMessageConfirmToDo, string.Empty,
				null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);

		this.isMessageShowing = true;
		this.StopCoroutine("ShowMessageWindowCD");
		this.StartCoroutine("ShowMessageWindowCD");
	}

	public void OnMessageConfirmToDo()
	{
		this.isMessageShowing = false;
	}

	private IEnumerator ShowMessageWindowCD()
	{
		yield return new WaitForSeconds(1.0f);

		this.isMessageShowing = false;
	}

	/// <summary>
	/// Zeroes every item's count and replays the preview back to the real level. The level and
	/// battle-power labels are set directly because ExpFill sets them only after its animation.
	/// </summary>
	public void OnResetButtonClickedToDo()
	{
		for (int i = 0; i < this.expItems.Count; i++)
		{
			this.expItems[i].ResetAmount();
		}
		this.usedExpItems.Clear();

		this.ResetExpInfo();

		this.partnerLvText.fontSize = this.oriFontSize;
		this.partnerLvText.text = this.oriColorCode + this.partner.lv;
		this.partnerBattlePointText.text = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(this.partner).battlePower.ToString();
	}

	/// <summary>
	/// Refuses an empty selection or a total cost above the player's money. Otherwise it sends one
	/// pack per selected stack, with the used count as the amount.
	/// </summary>
	private void OnConfirmButtonClickedToDo()
	{
		bool unAdd = true;
		for (int i = 0; i < this.expItems.Count; i++)
		{
			if (this.expItems[i].USED_AMOUNT > 0)
			{
				unAdd = false;
				break;
			}
		}
		if (unAdd)
		{
			FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("PARTNER_USE_NOTHING_OF_LVUP_ITEM_CONTENT"));
			return;
		}

		if (this.GetTotalCost()
			> TeldatiaModuleManager.dataModule.playerService.Money)
		{
			GuideWindow.OpenByResources(
				string.Empty, 
				TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_NOT_ENOUGH_MONEY_CONTENT"), 
				new List<SystemIdEnum>()
				{
					SystemIdEnum.MONEY_WINDOW,
					SystemIdEnum.DAILY_MISSION,
					SystemIdEnum.ANGEL_EYE,
				});
			return;
		}

		AddExpByItemPacket addExpByItemPacket_ = new AddExpByItemPacket();
		addExpByItemPacket_.partnerId = this.partner.id;
		// Skips missing controls, non-positive pack ids and unselected stacks, so the packet lists
		// only real selections.
		for (int i = 0; i < this.expItems.Count; i++)
		{
			if (this.expItems[i] == null)
			{
				continue;
			}
			if (this.expItems[i].ITEM.id <= 0)
			{
				continue;
			}
			if (this.expItems[i].USED_AMOUNT <= 0)
			{
				continue;
			}
			Pack pack = new Pack();
			pack.id = this.expItems[i].ITEM.id;
			pack.itemId = this.expItems[i].ITEM.itemId;
			pack.amount = this.expItems[i].USED_AMOUNT;
			addExpByItemPacket_.items.Add(pack);
		}
        View.SendPacketToServer<AddExpByItemPacketRes>(addExpByItemPacket_, this.ReceiveUpPartnerLvPacket, true);
	}

    /// <summary>
    /// On OK, applies the result locally and resets the selection. The listed error codes open an
    /// error window. Any other code does nothing.
    /// </summary>
    private void ReceiveUpPartnerLvPacket(AddExpByItemPacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            case (int)ErrorCodeEnum.Code.OK:
                {
                    TutorialManager.OnLevelUpCompleted(this.partner.id);

                    TeldatiaModuleManager.dataModule.playerService.Money -= this.GetTotalCost();
                    // The server reports the multiplier in percent. 100, 150 and 200 select the
                    // normal, great and super effects; any other value plays none.
                    float multipleRate_ = Convert.ToSingle(packetRes_.multiple) / 100;

                    // Play Animation
                    if (multipleRate_ == 1.0f)
                    {
                        this.PlayStrengthenSuccessAnimation(StrengthenSuccessType.normal);
                        
                        TeldatiaModuleManager.audioMoule.PlaySE("se_success_n");
                    }
                    if (multipleRate_ == 1.5f)
                    {
                        this.PlayStrengthenSuccessAnimation(StrengthenSuccessType.great);

                        TeldatiaModuleManager.audioMoule.PlaySE("se_success_l");
                    }
                    if (multipleRate_ == 2.0f)
                    {
                        this.PlayStrengthenSuccessAnimation(StrengthenSuccessType.super);

                        TeldatiaModuleManager.audioMoule.PlaySE("se_success_s");
                    }

                    // Must run before the item counts are reset below, because PreComputeExp reads
                    // the used counts.
                    PreComLvAndExp precom_ = this.PreComputeExp(multipleRate_);
                    TeldatiaModuleManager.dataModule.bagService.AddItem(packetRes_.partnerCrystal, true);
                    if (packetRes_.partnerCrystal == null
                        || packetRes_.partnerCrystal.amount <= 0)
                    {
                        this.lvUpGetCrystal = null;
                    }
                    else
                    {
                        this.lvUpGetCrystal = packetRes_.partnerCrystal;
                    }
                    // Captured before lv and exp change, so that prev and new battle power bracket
                    // this level-up.
                    this.prevBattlePower = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner).battlePower;
                    // Partner state is updated from the local computation, scaled by the server
                    // multiplier.
                    this.partner.lv = precom_.tempLv;
                    this.partner.exp = precom_.tempLeaveExp;
                    this.newBattlePower = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner).battlePower;
                    
                    this.partnerLvText.fontSize = this.oriFontSize;
                    this.partnerLvText.text = this.oriColorCode + this.partner.lv.ToString();
                    this.partnerBattlePointText.text = this.newBattlePower.ToString();

                    int expReq_ = TeldatiaModuleManager.dataModule.partnerService.GetMaxExpByLevel(this.partner.lv);
                    this.partnerExpText.text = this.partner.exp + " / " + expReq_;
                    this.expBar.value = Convert.ToSingle(this.partner.exp) / Convert.ToSingle(expReq_);

                    for (int i = 0; i < this.expItems.Count; i++)
                    {
                        if (this.expItems[i].ITEM.id <= 0)
                        {
                            continue;
                        }
                        Pack pack = this.expItems[i].ITEM;
                        if (pack.id <= 0)
                        {
                            continue;
                        }
                        SingleExpItemUIControl singleExpItem = this.expItems[i];
                        if (singleExpItem != null)
                        {
                            TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(pack.id, singleExpItem.USED_AMOUNT);
                            // The stack is looked up again after the decrease. Exhausted stacks
                            // lose their control; the rest get their counts reset.
                            pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(this.expItems[i].ITEM.itemId);
                            if (pack.id < 0
                                || pack.amount <= 0)
                            {
                                singleExpItem.Destroy();
                                this.expItems.Remove(singleExpItem);
                                // Steps back after Remove so the next element, which shifted into
                                // this index, is not skipped.
                                i--;
                            }
                            else
                            {
                                singleExpItem.ResetAmount();
                            }
                        }
                    }

                    this.expItemGrid.Reposition();

                    this.usedExpItems.Clear();

                    // Shows the cost of the now-empty selection, and the list is scrolled back to
                    // its start.
                    this.costMoneyText.text = "[FFFFFF]" + this.GetTotalCost() + "[-]";
                    this.expItemsScrollView.transform.localPosition = Vector3.zero;
                    this.expItemsScrollView.panel.clipOffset = Vector2.zero;
                }
                break;
            case (int)ErrorCodeEnum.Code.MONEY_NOT_ENOUGH:
            case (int)ErrorCodeEnum.Code.NO_SUCH_DAMO:
            case (int)ErrorCodeEnum.Code.DAMO_AMOUNT_NOT_ENOUGH:
            case (int)ErrorCodeEnum.Code.COST_ITEM_AMOUNT_NOT_ENOUGH:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
                break;
            default:
                break;
        }
    }
}
