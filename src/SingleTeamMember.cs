/*
 * One slot in the edited team, keyed by partnerID, where -1 means empty. SetTeamMember looks up
 * the player's own partner and clears the slot if none is found. Otherwise it shows the icon,
 * level, job sprite and stars, plus a race or style kill title chosen by openType when both
 * kill-title references are assigned. SetTeamMemberWithOpenType sets the mode first, and
 * ClearTeamMember resets it to None. Clicking a filled slot asks EditTeamUI to remove that
 * partner.
 */
using System.Collections.Generic;
using UnityEngine;

public class SingleTeamMember : MonoBehaviour
{
	[SerializeField]
	private List<UISprite> starIcons = new List<UISprite>();

	[SerializeField]
	private GameObject teamMemberObject;

	[SerializeField]
	private UITexture partnerIcon;

	[SerializeField]
	private UIButton teamMemberButton;

	[SerializeField]
	private UILabel partnerLv;

	[SerializeField]
	private UISprite yoyoTypeIcon;

	[SerializeField]
	private UIGrid starGrid;

	[SerializeField]
	private UILabel killTitleName;

	[SerializeField]
	private GameObject killTitleObject;

	[SerializeField]
	private EditTeamUI editTeamUI;

	private long partnerID = -1L;

	/// <summary>
	/// Read only in Start, so changing it later neither adds nor removes the click handler.
	/// </summary>
	public bool isClickable = true;

	/// <summary>
	/// Kept across SetTeamMember calls until ClearTeamMember; with None, the kill title text is
	/// left unchanged.
	/// </summary>
	private BattleAdjustSystem.OpenBattleAdjustSystemType openType = BattleAdjustSystem.OpenBattleAdjustSystemType.None;

	public long PARTNER_ID
	{
		get
		{
			return this.partnerID;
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
		if (this.isClickable)
		{
			EventDelegate.Add(this.teamMemberButton.onClick, new EventDelegate.Callback(this.OnTeamMemberButtonClickedToDo));
		}
	}

	public void SetTeamMember(long partnerID_)
	{
		Packet.Partner myPartnerByID = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerID_);
		if (myPartnerByID == null)
		{
			this.ClearTeamMember();
			return;
		}
		// The id is stored only after the lookup succeeds, so an unknown id leaves the slot empty
		// with partnerID -1.
		this.partnerID = partnerID_;
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(myPartnerByID.detail.icon, delegate(Texture2D tex_)
		{
			this.partnerIcon.mainTexture = tex_;
		}));
		this.partnerLv.text = "Lv." + myPartnerByID.lv;
		TeldatiaModuleManager.guiModule.ChangeSprite(this.yoyoTypeIcon, myPartnerByID.detail.jobType.iconAtlas, myPartnerByID.detail.jobIconSprite);
		this.teamMemberObject.SetActive(true);
		this.SetStarRank(myPartnerByID.starRank);
		// Both title references are optional, and slots without them skip the kill title entirely.
		if (this.killTitleObject != null && this.killTitleName != null)
		{
			switch (this.openType)
			{
			case BattleAdjustSystem.OpenBattleAdjustSystemType.mission:
			case BattleAdjustSystem.OpenBattleAdjustSystemType.InfiniteBattle:
			case BattleAdjustSystem.OpenBattleAdjustSystemType.Cobattle:
			case BattleAdjustSystem.OpenBattleAdjustSystemType.AngelEyeBossBattle:
				this.killTitleName.text = myPartnerByID.detail.raceKiller.raceName;
				break;
			case BattleAdjustSystem.OpenBattleAdjustSystemType.Arena:
			case BattleAdjustSystem.OpenBattleAdjustSystemType.ArenaDefend:
			case BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower:
				this.killTitleName.text = myPartnerByID.detail.styleKiller.Name;
				break;
			}
			this.SwitchKillTitle();
		}
	}

	public void SetTeamMemberWithOpenType(long partnerID_, BattleAdjustSystem.OpenBattleAdjustSystemType openType_)
	{
		this.openType = openType_;
		this.SetTeamMember(partnerID_);
	}

	private void SetStarRank(int starRank_)
	{
		for (int i = 0; i < this.starIcons.Count; i++)
		{
			// For example, starRank 2 with five icons shows the first two and hides three; 0 hides
			// all of them.
			if (i + 1 <= starRank_)
			{
				this.starIcons[i].gameObject.SetActive(true);
			}
			else
			{
				this.starIcons[i].gameObject.SetActive(false);
			}
		}
		this.starGrid.Reposition();
	}

	public void ClearTeamMember()
	{
		this.partnerID = -1L;
		this.partnerIcon.mainTexture = null;
		this.partnerLv.text = string.Empty;
		this.yoyoTypeIcon.spriteName = string.Empty;
		this.SetStarRank(0);
		this.openType = BattleAdjustSystem.OpenBattleAdjustSystemType.None;
		if (this.killTitleName != null)
		{
			this.killTitleName.text = string.Empty;
		}
		if (this.killTitleObject != null)
		{
			this.killTitleObject.SetActive(false);
		}
		this.teamMemberObject.SetActive(false);
	}

	public void SwitchKillTitle()
	{
		// Reads killTitleObject and editTeamUI without the null checks used in SetTeamMember.
		this.killTitleObject.SetActive(this.editTeamUI.isShowKillTitle);
	}

	public void OnTeamMemberButtonClickedToDo()
	{
		// Empty slots (partnerID -1) ignore clicks.
		if (this.partnerID <= 0L)
		{
			return;
		}
		this.editTeamUI.LeaveTeam(this.partnerID);
	}
}
