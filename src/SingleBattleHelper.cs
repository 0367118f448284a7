/*
 * Renders one helper entry in the battle setup list and reports clicks back to its
 * BattleAdjustSystem. SetBattleHelper stores the helper and the system. UpdateContent then looks
 * up the helper's PartnerData by partnerId to fill the icon, job sprite and stars, copies the
 * helper's own numbers into the labels and registers the click callback. The selection animation
 * starts hidden and SwitchSelectedHint toggles it.
 */
using Packet;
using UnityEngine;

public class SingleBattleHelper : MonoBehaviour
{
	private BattleHelper battleHelper;

	private BattleAdjustSystem battleAdjustSystem;

	[SerializeField]
	private UITexture partnerIcon;

	[SerializeField]
	private UIButton battleHelperButton;

	[SerializeField]
	private UILabel partnerLv;

	[SerializeField]
	private UISprite yoyoTypeIcon;

	[SerializeField]
	private Animator selectedAnimator;

	[SerializeField]
	private UIGrid starGrid;

	[SerializeField]
	private UISprite[] starIcons;

	[SerializeField]
	private UILabel playerName;

	[SerializeField]
	private UILabel playerLv;

	[SerializeField]
	private UILabel friendPoint;

	[SerializeField]
	private UILabel ATK;

	public BattleHelper BATTLE_HELPER
	{
		get
		{
			return this.battleHelper;
		}
	}

	private void Start()
	{
		this.selectedAnimator.gameObject.SetActive(false);
	}

	public void SetBattleHelper(BattleHelper battleHelper_, BattleAdjustSystem battleAdjustSystem_)
	{
		this.battleHelper = battleHelper_;
		this.battleAdjustSystem = battleAdjustSystem_;
		this.UpdateContent();
	}

	private void UpdateContent()
	{
		PartnerData partnerDataByID = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(this.battleHelper.partnerId);
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(partnerDataByID.icon, delegate(Texture2D tex_)
		{
			this.partnerIcon.mainTexture = tex_;
		}));
		this.partnerLv.text = "Lv." + this.battleHelper.partnerLv;
		TeldatiaModuleManager.guiModule.ChangeSprite(this.yoyoTypeIcon, partnerDataByID.jobType.iconAtlas, partnerDataByID.jobIconSprite);
		for (int i = 0; i < this.starIcons.Length; i++)
		{
			if (i + 1 <= this.battleHelper.partnerRank)
			{
				this.starIcons[i].gameObject.SetActive(true);
			}
			else
			{
				this.starIcons[i].gameObject.SetActive(false);
			}
		}
		// Repositions the grid after the star objects change visibility.
		this.starGrid.Reposition();
		this.ATK.text = this.battleHelper.partnerPower.ToString();
		this.playerName.text = this.battleHelper.name;
		this.playerLv.text = this.battleHelper.playerLv.ToString();
		// state picks the friend-point text: -1 uses the stranger parameter, 0 the friend
		// parameter and 1 shows Used; any other value leaves the label as it was.
		switch (this.battleHelper.state)
		{
		case -1:
			this.friendPoint.text = ParameterData.Find(ParameterEnum.ADD_FRIEND_POINT_STRANGER).ToString();
			break;
		case 0:
			this.friendPoint.text = ParameterData.Find(ParameterEnum.ADD_FRIEND_POINT_FRIEND).ToString();
			break;
		case 1:
			this.friendPoint.text = "Used";
			break;
		}
		// Registration happens inside UpdateContent, so the click responds only after
		// SetBattleHelper has run.
		EventDelegate.Add(this.battleHelperButton.onClick, new EventDelegate.Callback(this.OnBattleHelperButtonClickedToDo));
	}

	public void SwitchSelectedHint(bool isOpen_)
	{
		this.selectedAnimator.gameObject.SetActive(isOpen_);
		if (isOpen_)
		{
			this.selectedAnimator.Play(0);
		}
	}

	public void OnBattleHelperButtonClickedToDo()
	{
		// Passes this entry, which exposes BATTLE_HELPER and SwitchSelectedHint, to the system.
		this.battleAdjustSystem.BattleHelperSelected(this);
	}
}
