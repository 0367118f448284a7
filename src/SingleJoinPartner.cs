/*
 * One selectable partner in the team editor's pool. SetJoinPartner stores the partner, whether it
 * is already in use, the owning EditTeamUI and the battle mode. SetUsingStatus then dims and locks
 * in-use entries before UpdateContent fills the icon, level, job sprite, stars and kill title. A
 * click asks EditTeamUI to add the partner unless it is in use, and SwitchKillTitle shows the
 * title according to the editor's isShowKillTitle flag.
 */
using UnityEngine;

public class SingleJoinPartner : MonoBehaviour
{
	private Packet.Partner partner;

	private bool isUsing;

	private EditTeamUI editTeamUI;

	[SerializeField]
	private UITexture partnerIcon;

	[SerializeField]
	private UIButton partnerButton;

	[SerializeField]
	private UILabel partnerLv;

	[SerializeField]
	private UISprite yoyoTypeIcon;

	[SerializeField]
	private UISprite comboHint;

	[SerializeField]
	private UIGrid starGrid;

	[SerializeField]
	private TeldatiaUIStars stars;

	[SerializeField]
	private GameObject usingUI;

	[SerializeField]
	private UILabel killTitleName;

	[SerializeField]
	private GameObject killTitleObject;

	private BattleAdjustSystem.OpenBattleAdjustSystemType openType;

	/// <summary>
	/// Tint for partners already on the team, applied to the level, job icon, portrait and stars.
	/// </summary>
	private Color32 usingColor = new Color32(130, 130, 130, 255);

	public Packet.Partner PARTNER
	{
		get
		{
			return this.partner;
		}
	}

	public UITexture PARTNER_ICON_SPRITE
	{
		get
		{
			return this.partnerIcon;
		}
	}

	private void Start()
	{
		// Set replaces any earlier onClick delegates, so this handler becomes the button's only
		// one.
		EventDelegate.Set(this.partnerButton.onClick, new EventDelegate.Callback(this.OnPartnerButtonClickedToDo));
	}

	public void SetJoinPartner(Packet.Partner partner_, bool _isUsing, EditTeamUI editTeamUI_, BattleAdjustSystem.OpenBattleAdjustSystemType openType_)
	{
		this.partner = partner_;
		this.isUsing = _isUsing;
		this.editTeamUI = editTeamUI_;
		this.openType = openType_;
		this.SetUsingStatus();
		this.UpdateContent();
	}

	private void UpdateContent()
	{
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(this.partner.detail.icon, delegate(Texture2D tex_)
		{
			this.partnerIcon.mainTexture = tex_;
		}));
		// All four button states use the icon name, so the button looks the same in every state.
		this.partnerButton.normalSprite = this.partner.detail.icon;
		this.partnerButton.hoverSprite = this.partner.detail.icon;
		this.partnerButton.pressedSprite = this.partner.detail.icon;
		this.partnerButton.disabledSprite = this.partner.detail.icon;
		this.partnerLv.text = "Lv." + this.partner.lv.ToString();
		TeldatiaModuleManager.guiModule.ChangeSprite(this.yoyoTypeIcon, this.partner.detail.jobType.iconAtlas, this.partner.detail.jobIconSprite);
		this.stars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, this.partner.detail.rankMax, this.partner.starRank);
		this.starGrid.Reposition();
		// The first four modes listed show the partner's raceKiller, and the next three show its
		// styleKiller; any other mode leaves the title text unchanged.
		switch (this.openType)
		{
		case BattleAdjustSystem.OpenBattleAdjustSystemType.mission:
		case BattleAdjustSystem.OpenBattleAdjustSystemType.InfiniteBattle:
		case BattleAdjustSystem.OpenBattleAdjustSystemType.Cobattle:
		case BattleAdjustSystem.OpenBattleAdjustSystemType.AngelEyeBossBattle:
			this.killTitleName.text = this.partner.detail.raceKiller.raceName;
			break;
		case BattleAdjustSystem.OpenBattleAdjustSystemType.Arena:
		case BattleAdjustSystem.OpenBattleAdjustSystemType.ArenaDefend:
		case BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower:
			this.killTitleName.text = this.partner.detail.styleKiller.Name;
			break;
		}
	}

	public void SwitchJoinPartner(bool isOpen_)
	{
		base.gameObject.SetActive(isOpen_);
	}

	private void SetUsingStatus()
	{
		this.usingUI.SetActive(this.isUsing);
		Color white = Color.white;
		if (this.isUsing)
		{
			white = this.usingColor;
			// In-use entries have their UIButton component disabled, and the click handler refuses
			// them as well.
			this.partnerButton.GetComponent<UIButton>().enabled = false;
		}
		Color color = white;
		this.partnerLv.color = color;
		this.yoyoTypeIcon.color = color;
		this.partnerIcon.color = color;
		this.stars.SetStarColor(white);
	}

	/// <summary>
	/// Reads editTeamUI, so it must follow SetJoinPartner.
	/// </summary>
	public void SwitchKillTitle()
	{
		this.killTitleObject.SetActive(this.editTeamUI.isShowKillTitle);
	}

	public void OnPartnerButtonClickedToDo()
	{
		if (!this.isUsing)
		{
			this.editTeamUI.JoinToTeam(this.partner);
		}
	}
}
