/*
 * Runs a team-editing screen where the player moves partners from a scrolling roster into a fixed
 * row of team slots, for whichever battle mode SetupOpenType last set. OpenEditTeamUI loads that
 * mode's saved team from player prefs or a mode service, fills the slots, grows and binds the
 * roster rows, and sorts them by battle power. JoinToTeam and LeaveTeam move one partner at a time
 * with a short fly animation, keep occupied slots packed to the left, and refresh the team battle
 * power and the recommended-killer panel. The slot components' PARTNER_ID values are the state
 * every method reads, and confirming writes them back to the mode's store. Auto edit is a
 * coroutine that rebuilds the team in battle-power order while input is blocked.
 */
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EditTeamUI : MonoBehaviour
{
	/// <summary>
	/// Template cloned once per roster row in UpdateContent; cloned rows are kept and hidden when
	/// unused, never destroyed here.
	/// </summary>
	[SerializeField]
	private GameObject tempSingleJoinPartnerObject;

	/// <summary>
	/// Set on every OpenEditTeamUI call; only the Cobattle branch of UpdateContent reads it.
	/// </summary>
	private MissionData missionData;

	[SerializeField]
	private UIButton backButton;

	[SerializeField]
	private UIButton homeButton;

	[SerializeField]
	private UIGrid partnerListGrid;

	[SerializeField]
	private GameObject partnerAnimObject;

	[SerializeField]
	private UITexture partnerAnimIcon;

	[SerializeField]
	private TweenPosition partnerAnimTP;

	[SerializeField]
	private UILabel teamBattlePower;

	[SerializeField]
	private UIButton autoEditButton;

	[SerializeField]
	private UIButton confirmEditButton;

	[SerializeField]
	private GameObject autoTeamCollider;

	/// <summary>
	/// The three stored sort keys. SortPartnerList compares incoming keys with them to decide
	/// between a full re-sort and only rebinding rows.
	/// </summary>
	private PartnerService.PartnerListSortType primarySortType;

	private PartnerService.PartnerListSortType secondarySortType;

	private PartnerService.PartnerListSortType thirdSortType;

	[SerializeField]
	private UIButton openSelectSortConditionWindowButton;

	[SerializeField]
	private SelectPartnerListSortConditionWindow selectSortConditionWindow;

	/// <summary>
	/// Flipped by both kill-title buttons and reset to false by CloseEditTeamUI.
	/// </summary>
	public bool isShowKillTitle;

	[SerializeField]
	private UIButton switchPartnerRaceKillTitleButton;

	[SerializeField]
	private GameObject switchPartnerRaceKillTitleButtonHint;

	[SerializeField]
	private UIButton switchPartnerStyleKillTitleButton;

	[SerializeField]
	private GameObject switchPartnerStyleKillTitleButtonHint;

	[SerializeField]
	private RecommendKillerUI recommendKillUI;

	[SerializeField]
	private BattleAdjustSystem battleAdjustSystem;

	/// <summary>
	/// Roster in display order; entry i is shown by joinPartnerUIs[i], so any reorder must be
	/// followed by UpdateJoinPartnerList.
	/// </summary>
	private List<Partner> myPartners = new List<Partner>();

	/// <summary>
	/// Pool of roster rows that only grows; it can hold more rows than there are partners, with the
	/// extra rows hidden.
	/// </summary>
	private List<SingleJoinPartner> joinPartnerUIs = new List<SingleJoinPartner>();

	/// <summary>
	/// Team slots in on-screen order. A slot id of 0 or below is treated as empty by JoinToTeam and
	/// LeaveTeam.
	/// </summary>
	[SerializeField]
	protected List<SingleTeamMember> teamMemberUIs = new List<SingleTeamMember>();

	/// <summary>
	/// When set, replaces the jump-stage battle as the source of InfiniteBattle recommendations;
	/// cleared on close so a later open falls back.
	/// </summary>
	private BattleData infiniteBattleData;

	/// <summary>
	/// Chooses the data source, guards and save target in nearly every method; it keeps the enum's
	/// default value until SetupOpenType is called.
	/// </summary>
	private BattleAdjustSystem.OpenBattleAdjustSystemType openType;

	/// <summary>
	/// True while AutoTeam is placing partners, so a second auto-edit press is ignored until it
	/// finishes.
	/// </summary>
	private bool isAnimating;

	public EditTeamUI()
	{
	}

	private void Start()
	{
		// EventDelegate.Set replaces any handlers already on each button, so each button runs
		// exactly one callback.
		EventDelegate.Set(this.confirmEditButton.onClick, new EventDelegate.Callback(this.OnConfirmEditButtonClickedToDo));
		EventDelegate.Set(this.autoEditButton.onClick, new EventDelegate.Callback(this.OnAutoEditTeamButtomClickedToDo));
		EventDelegate.Set(this.openSelectSortConditionWindowButton.onClick, new EventDelegate.Callback(this.OnOpenSelectSortConditionWindowButtonClickedToDo));
		EventDelegate.Set(this.switchPartnerRaceKillTitleButton.onClick, new EventDelegate.Callback(this.OnswitchPartnerRaceKillTitleButtonClicked));
		EventDelegate.Set(this.switchPartnerStyleKillTitleButton.onClick, new EventDelegate.Callback(this.OnswitchPartnerStyleKillTitleButtonClicked));
	}

	/// <summary>
	/// The object is activated before UpdateContent so that rows instantiated and repositioned
	/// there live under an active hierarchy.
	/// </summary>
	public void OpenEditTeamUI(MissionData missionData = null)
	{
		base.gameObject.SetActive(true);
		this.missionData = missionData;
		this.UpdateContent();
	}

	public void OpenEditTeamUIWithBattleData(BattleData _battleData)
	{
		// Stored before opening so that UpdateContent's InfiniteBattle branch picks up this battle
		// instead of the jump-stage data.
		this.infiniteBattleData = _battleData;
		this.OpenEditTeamUI(null);
	}

	public void CloseEditTeamUI()
	{
		// Slots are emptied here, so the next open shows only what UpdateContent reloads from the
		// mode's store.
		this.isShowKillTitle = false;
		if (this.infiniteBattleData != null)
		{
			this.infiniteBattleData = null;
		}
		for (int i = 0; i < this.teamMemberUIs.Count; i++)
		{
			this.teamMemberUIs[i].ClearTeamMember();
		}
		this.switchPartnerRaceKillTitleButtonHint.SetActive(false);
		this.switchPartnerStyleKillTitleButtonHint.SetActive(false);
		base.gameObject.SetActive(false);
	}

	private void UpdateContent()
	{
		List<long> teamIds = new List<long>();
		// Each case loads the saved team for the mode, fills the slots by position, shows either
		// the race-kill or the style-kill toggle, and feeds the recommendation panel. The fill
		// loops index teamMemberUIs by the saved list's positions, so a saved team may have no
		// more entries than there are slots.
		switch (this.openType)
		{
			// Covers MissionAdventure and every other type not listed below; the team comes from
			// the "MissionTeam" prefs key, which OnConfirmEditButtonClickedToDo writes.
			default:
				teamIds = TeldatiaModuleManager.playerPrefsModule.GetLongArray("MissionTeam", 0L, 0L, true).ToList<long>();
				for (int i = 0; i < teamIds.Count; i++)
				{
					this.teamMemberUIs[i].SetTeamMemberWithOpenType(teamIds[i], this.openType);
				}
				this.switchPartnerStyleKillTitleButton.gameObject.SetActive(false);
				this.switchPartnerRaceKillTitleButton.gameObject.SetActive(true);
				{
					// The race data comes from the adjust system's current data cast to
					// MissionData, not from this.missionData.
					MissionData missionData = battleAdjustSystem.data as MissionData;
					this.recommendKillUI.SetRaceKillData(missionData.battle);
					this.recommendKillUI.UpdateRecommentKillerUI(teamIds);
				}
				break;
			// Arena recommendations are built against the selected rival: each of the rival's
			// partner ids is turned into PartnerData for style matching.
			case BattleAdjustSystem.OpenBattleAdjustSystemType.Arena:
				teamIds = TeldatiaModuleManager.dataModule.arenaService.GetAttackTeamIds().ToList<long>();
				for (int j = 0; j < teamIds.Count; j++)
				{
					this.teamMemberUIs[j].SetTeamMemberWithOpenType(teamIds[j], this.openType);
				}
				this.switchPartnerRaceKillTitleButton.gameObject.SetActive(false);
				this.switchPartnerStyleKillTitleButton.gameObject.SetActive(true);
				{
					ChartsPlayerInfo rivalInfoByID = TeldatiaModuleManager.dataModule.arenaService.GetRivalInfoByID(TeldatiaModuleManager.dataModule.arenaService.SelectRivalPlayerId);
					List<PartnerData> rivalPartners = new List<PartnerData>();
					for (int k = 0; k < rivalInfoByID.partnerId.Count; k++)
					{
						rivalPartners.Add(TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(rivalInfoByID.partnerId[k]));
					}
					this.recommendKillUI.SetStyleKillData(rivalPartners);
					this.recommendKillUI.UpdateRecommentKillerUI(teamIds);
				}
				break;
			// A defence team has no known opponent, so the recommendation panel is cleared instead
			// of filled.
			case BattleAdjustSystem.OpenBattleAdjustSystemType.ArenaDefend:
				teamIds = TeldatiaModuleManager.dataModule.arenaService.GetDefendTeamSelf().ToList<long>();
				for (int l = 0; l < teamIds.Count; l++)
				{
					this.teamMemberUIs[l].SetTeamMemberWithOpenType(teamIds[l], this.openType);
				}
				this.switchPartnerRaceKillTitleButton.gameObject.SetActive(false);
				this.switchPartnerStyleKillTitleButton.gameObject.SetActive(true);
				this.recommendKillUI.Clear();
				break;
			// Trial Tower slots also show remaining HP. A slot that has no HP mask yet gets one
			// created; an existing mask is refreshed with current HP over the partner's total
			// ability HP.
			case BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower:
				teamIds = TeldatiaModuleManager.dataModule.trialService.GetAttackTeamIds().ToList<long>();
				for (int m = 0; m < teamIds.Count; m++)
				{
					this.teamMemberUIs[m].SetTeamMemberWithOpenType(teamIds[m], this.openType);
					SingleHpMask[] hpMasks = this.teamMemberUIs[m].GetComponentsInChildren<SingleHpMask>(true);
					if (hpMasks.Length <= 0)
					{
						this.CreateHpShow(this.teamMemberUIs[m].transform, teamIds[m], this.teamMemberUIs[m].PARTNER_ICON_SPRITE);
					}
					else
					{
						int playerPartnerHP = TeldatiaModuleManager.dataModule.trialService.GetPlayerPartnerHP(teamIds[m]);
						Partner myPartnerByID = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(teamIds[m]);
						int hpMax = (int)TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(myPartnerByID).hp;
						hpMasks[0].SetupValue(playerPartnerHP, hpMax, teamIds[m], this.teamMemberUIs[m].PARTNER_ICON_SPRITE);
					}
				}
				this.switchPartnerRaceKillTitleButton.gameObject.SetActive(false);
				this.switchPartnerStyleKillTitleButton.gameObject.SetActive(true);
				// Style data is the trial's defending team, taking each entry's detail.
				this.recommendKillUI.SetStyleKillData((from x in TeldatiaModuleManager.dataModule.trialService.DefendTeam
				select x.detail).ToList<PartnerData>());
				this.recommendKillUI.UpdateRecommentKillerUI(teamIds);
				break;
			// Uses the battle passed to OpenEditTeamUIWithBattleData when present, otherwise the
			// mission battle of the jump-stage data.
			case BattleAdjustSystem.OpenBattleAdjustSystemType.InfiniteBattle:
				teamIds = TeldatiaModuleManager.dataModule.infiniteService.GetAttackTeamIds().ToList<long>();
				for (int j = 0; j < teamIds.Count; j++)
				{
					this.teamMemberUIs[j].SetTeamMemberWithOpenType(teamIds[j], this.openType);
				}
				this.switchPartnerStyleKillTitleButton.gameObject.SetActive(false);
				this.switchPartnerRaceKillTitleButton.gameObject.SetActive(true);
				{
					BattleData battleData;
					if (this.infiniteBattleData != null)
					{
						battleData = this.infiniteBattleData;
					}
					else
					{
						battleData = TeldatiaModuleManager.dataModule.infiniteService.GetJumpStageData().missionData.battle;
					}
					this.recommendKillUI.SetRaceKillData(battleData);
					this.recommendKillUI.UpdateRecommentKillerUI(teamIds);
				}
				break;
			case BattleAdjustSystem.OpenBattleAdjustSystemType.AngelEyeBossBattle:
				teamIds = TeldatiaModuleManager.dataModule.angelEyeService.GetAttackTeamIds().ToList<long>();
				for (int j = 0; j < teamIds.Count; j++)
				{
					this.teamMemberUIs[j].SetTeamMemberWithOpenType(teamIds[j], this.openType);
				}
				this.switchPartnerStyleKillTitleButton.gameObject.SetActive(false);
				this.switchPartnerRaceKillTitleButton.gameObject.SetActive(true);
				{
					MissionData missionData = battleAdjustSystem.data as MissionData;
					this.recommendKillUI.SetRaceKillData(missionData.battle);
					this.recommendKillUI.UpdateRecommentKillerUI(teamIds);
				}
				break;
			// Cobattle is the only branch that reads this.missionData for its race data.
			case BattleAdjustSystem.OpenBattleAdjustSystemType.Cobattle:
				teamIds = TeldatiaModuleManager.dataModule.cobattleService.teamIds;
				for (int j = 0; j < teamIds.Count; j++)
				{
					this.teamMemberUIs[j].SetTeamMemberWithOpenType(teamIds[j], this.openType);
				}
				this.switchPartnerStyleKillTitleButton.gameObject.SetActive(false);
				this.switchPartnerRaceKillTitleButton.gameObject.SetActive(true);
				this.recommendKillUI.SetRaceKillData(this.missionData.battle);
				this.recommendKillUI.UpdateRecommentKillerUI(teamIds);
				break;
		}
		// myPartners is refilled on every open, so partners gained or lost since the last open
		// are reflected here.
		this.myPartners.Clear();
		this.myPartners.AddRange(TeldatiaModuleManager.dataModule.partnerService.partners);
		// Adds only the shortfall of rows. For example, 12 partners and 10 existing rows start the
		// loop at i = 2 and create 2 rows; when there are enough rows, i is 0 or negative and
		// nothing is created.
		for (int i = this.myPartners.Count - this.joinPartnerUIs.Count, n = 0; n < i; n++)
		{
			GameObject rowObject = UnityEngine.Object.Instantiate<GameObject>(this.tempSingleJoinPartnerObject);
			SingleJoinPartner joinPartnerUI = rowObject.GetComponent<SingleJoinPartner>();
			this.joinPartnerUIs.Add(joinPartnerUI);
			this.partnerListGrid.AddChild(rowObject.transform);
			// Scale is set back to 1 after the row is added to the grid, so every row is drawn at
			// the template's size.
			rowObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		for (int r = 0; r < this.joinPartnerUIs.Count; r++)
		{
			// Shows exactly one row per partner. With 8 partners and 10 rows, rows 8 and 9 are
			// hidden.
			this.joinPartnerUIs[r].gameObject.SetActive(r < this.myPartners.Count);
		}
		this.partnerListGrid.Reposition();
		// Sorting by battle power also rebinds every roster row to a partner through
		// UpdateJoinPartnerList, so this call must come after the rows exist. The stored primary
		// key is reset first so the refilled list is always sorted again.
		this.primarySortType = PartnerService.PartnerListSortType.None;
		this.SortPartnerList(PartnerService.PartnerListSortType.BattlePower, PartnerService.PartnerListSortType.None, PartnerService.PartnerListSortType.None);
		this.UpdateTeamBattlePower();
	}

	/// <summary>
	/// Three guards run in order before a placement: locked partners get a message window, Trial
	/// Tower partners at 0 HP or below get a floating message, and Cobattle refuses when a slot
	/// already holds one of the player's own partners.
	/// </summary>
	public void JoinToTeam(Partner partner_)
	{
		if (LockedPartnerIDManager.LockedPartnerIDs.Contains(partner_.id))
		{
			DataModule dataModule = TeldatiaModuleManager.dataModule;
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, dataModule.GetGameText("EDITTEAMUI_CHAR_NOT_READY_TITLE", new object[0]), dataModule.GetGameText("EDITTEAMUI_CHAR_NOT_READY_MSG", new object[0]), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
		}
		else if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower && TeldatiaModuleManager.dataModule.trialService.GetPlayerPartnerHP(partner_.id) <= 0)
		{
			FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("BATTLE_ADJUST_THIS_PARTNER_DEAD_MESSAGE", new object[0]));
		}
		else
		{
			if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.Cobattle)
			{
				IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
				// Counts slots whose id resolves to one of the player's own partners; ids that do
				// not resolve, including empty ones, are not counted.
				int count = (from x in this.teamMemberUIs
				where partnerService.GetMyPartnerByID(x.PARTNER_ID) != null
				select x).ToList<SingleTeamMember>().Count;
				if (count >= 1)
				{
					return;
				}
			}
			// Scans left to right and fills the first empty slot, unless the partner is already
			// found in an earlier slot. With slots [5, 7, -1], joining 9 fills slot 2, while
			// joining 7 stops at slot 1 and changes nothing.
			for (int i = 0; i < this.teamMemberUIs.Count; i++)
			{
				if (this.teamMemberUIs[i].PARTNER_ID == partner_.id)
				{
					break;
				}
				if (this.teamMemberUIs[i].PARTNER_ID <= 0L)
				{
					this.PlayJoinTeamAnimation(partner_.id, i, true);
					this.teamMemberUIs[i].SetTeamMemberWithOpenType(partner_.id, this.openType);
					SingleJoinPartner singleJoinPartner = this.joinPartnerUIs.FirstOrDefault((SingleJoinPartner x) => x.PARTNER.id == partner_.id);
					if (singleJoinPartner != null)
					{
						// The roster row is switched off so the same partner cannot be joined
						// twice from the list.
						singleJoinPartner.SwitchJoinPartner(false);
						this.partnerListGrid.Reposition();
					}
					this.UpdateTeamBattlePower();
					if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower)
					{
						SingleHpMask[] hpMasks = this.teamMemberUIs[i].GetComponentsInChildren<SingleHpMask>(true);
						if (hpMasks.Length <= 0)
						{
							this.CreateHpShow(this.teamMemberUIs[i].transform, partner_.id, singleJoinPartner.PARTNER_ICON_SPRITE);
						}
						else
						{
							int playerPartnerHP = TeldatiaModuleManager.dataModule.trialService.GetPlayerPartnerHP(this.teamMemberUIs[i].PARTNER_ID);
							Partner myPartnerByID = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(this.teamMemberUIs[i].PARTNER_ID);
							int hpMax = (int)TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(myPartnerByID).hp;
							hpMasks[0].SetupValue(playerPartnerHP, hpMax, this.teamMemberUIs[i].PARTNER_ID, this.teamMemberUIs[i].PARTNER_ICON_SPRITE);
						}
					}
					// The panel receives every slot's id, empty ones included, in slot order.
					List<long> teamIds = new List<long>();
					for (int j = 0; j < this.teamMemberUIs.Count; j++)
					{
						teamIds.Add(this.teamMemberUIs[j].PARTNER_ID);
					}
					this.recommendKillUI.UpdateRecommentKillerUI(teamIds);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Empties the slot holding the partner, re-enables its roster row, animates the icon back,
	/// then shifts each later occupied slot one step left so the team stays packed. With [5, 7, 9],
	/// leaving 5 gives [7, 9, -1]: slot 0 takes 7, slot 1 takes 9, and slot 2 is cleared.
	/// </summary>
	public void LeaveTeam(long partnerID_)
	{
		for (int i = 0; i < this.teamMemberUIs.Count; i++)
		{
			if (this.teamMemberUIs[i].PARTNER_ID == partnerID_)
			{
				this.teamMemberUIs[i].ClearTeamMember();
				if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower)
				{
					SingleHpMask[] hpMasks = this.teamMemberUIs[i].GetComponentsInChildren<SingleHpMask>(true);
					hpMasks[0].SetupValue(0, 0, -1L, this.teamMemberUIs[i].PARTNER_ICON_SPRITE);
				}
				SingleJoinPartner singleJoinPartner = this.joinPartnerUIs.FirstOrDefault((SingleJoinPartner x) => x.PARTNER.id == partnerID_);
				if (singleJoinPartner != null)
				{
					singleJoinPartner.SwitchJoinPartner(true);
					this.partnerListGrid.Reposition();
				}
				this.PlayJoinTeamAnimation(partnerID_, i, false);
				// The loop stops at the last slot because it always reads slot j + 1.
				for (int j = i; j < this.teamMemberUIs.Count; j++)
				{
					if (j + 1 >= this.teamMemberUIs.Count)
					{
						break;
					}
					if (this.teamMemberUIs[j + 1].PARTNER_ID > 0L)
					{
						// In Trial Tower the HP display moves along with the partner: slot j's
						// mask takes the next partner's HP and the mask it left behind is zeroed.
						if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower)
						{
							SingleHpMask[] hpMasks = this.teamMemberUIs[j].GetComponentsInChildren<SingleHpMask>(true);
							int playerPartnerHP = TeldatiaModuleManager.dataModule.trialService.GetPlayerPartnerHP(this.teamMemberUIs[j + 1].PARTNER_ID);
							Partner myPartnerByID = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(this.teamMemberUIs[j + 1].PARTNER_ID);
							int hpMax = (int)TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(myPartnerByID).hp;
							hpMasks[0].SetupValue(playerPartnerHP, hpMax, this.teamMemberUIs[j + 1].PARTNER_ID, this.teamMemberUIs[j].PARTNER_ICON_SPRITE);
							hpMasks = this.teamMemberUIs[j + 1].GetComponentsInChildren<SingleHpMask>(true);
							hpMasks[0].SetupValue(0, 0, -1L, null);
						}
						this.teamMemberUIs[j].SetTeamMemberWithOpenType(this.teamMemberUIs[j + 1].PARTNER_ID, this.openType);
						this.teamMemberUIs[j + 1].ClearTeamMember();
					}
					else if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower)
					{
						SingleHpMask[] hpMasks = this.teamMemberUIs[j].GetComponentsInChildren<SingleHpMask>(true);
						if (hpMasks.Length <= 0)
						{
							this.CreateHpShow(this.teamMemberUIs[j].transform, this.teamMemberUIs[j].PARTNER_ID, singleJoinPartner.PARTNER_ICON_SPRITE);
						}
						else
						{
							int playerPartnerHP = TeldatiaModuleManager.dataModule.trialService.GetPlayerPartnerHP(this.teamMemberUIs[j].PARTNER_ID);
							Partner myPartnerByID = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(this.teamMemberUIs[j + 1].PARTNER_ID);
							int hpMax = (int)TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(myPartnerByID).hp;
							hpMasks[0].SetupValue(playerPartnerHP, hpMax, this.teamMemberUIs[j].PARTNER_ID, this.teamMemberUIs[j].PARTNER_ICON_SPRITE);
						}
					}
				}
				this.UpdateTeamBattlePower();
				List<long> teamIds = new List<long>();
				for (int k = 0; k < this.teamMemberUIs.Count; k++)
				{
					teamIds.Add(this.teamMemberUIs[k].PARTNER_ID);
				}
				this.recommendKillUI.UpdateRecommentKillerUI(teamIds);
				break;
			}
		}
	}

	/// <summary>
	/// Flies the partner's icon between its roster row and the target slot, row to slot on join and
	/// slot to row on leave. Positions are converted into this object's local space with temporary
	/// markers: each marker is placed at the row or slot under that element's own parent, then
	/// reparented here, which keeps its world position. The markers are destroyed as soon as the
	/// positions are read. The row is looked up by partner id, so the partner must have a roster
	/// row.
	/// </summary>
	private void PlayJoinTeamAnimation(long partnerID_, int targetMemberNo_, bool isJoinToTeam_)
	{
		PartnerData partnerDataByID = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerID_);
		GUIModule.SetTexture(this.partnerAnimIcon, partnerDataByID.icon);
		SingleJoinPartner singleJoinPartner = this.joinPartnerUIs.FirstOrDefault((SingleJoinPartner x) => x.PARTNER.id == partnerDataByID.id);
		GameObject rowMarker = new GameObject();
		rowMarker.transform.parent = singleJoinPartner.transform.parent;
		rowMarker.transform.localPosition = singleJoinPartner.transform.localPosition;
		rowMarker.transform.localScale = Vector3.one;
		rowMarker.transform.parent = base.transform;
		Vector3 rowPosition = rowMarker.transform.localPosition;
		SingleTeamMember singleTeamMember = this.teamMemberUIs[targetMemberNo_];
		GameObject slotMarker = new GameObject();
		slotMarker.transform.parent = singleTeamMember.transform.parent;
		slotMarker.transform.localPosition = singleTeamMember.transform.localPosition;
		slotMarker.transform.localScale = Vector3.one;
		slotMarker.transform.parent = base.transform;
		Vector3 slotPosition = slotMarker.transform.localPosition;
		if (isJoinToTeam_)
		{
			this.partnerAnimTP.from = new Vector3(rowPosition.x, rowPosition.y, rowPosition.z);
			this.partnerAnimTP.to = new Vector3(slotPosition.x, slotPosition.y, slotPosition.z);
		}
		else
		{
			this.partnerAnimTP.from = new Vector3(slotPosition.x, slotPosition.y, slotPosition.z);
			this.partnerAnimTP.to = new Vector3(rowPosition.x, rowPosition.y, rowPosition.z);
		}
		this.partnerAnimTP.ResetToBeginning();
		this.partnerAnimObject.gameObject.SetActive(true);
		this.partnerAnimTP.PlayForward();
		UnityEngine.Object.DestroyImmediate(rowMarker);
		UnityEngine.Object.DestroyImmediate(slotMarker);
		// Started by name, so each join or leave starts its own hiding coroutine.
		base.StartCoroutine("WaitAndClosePartnerAnim");
	}

	/// <summary>
	/// Hides the flying icon 0.2 seconds later and puts it back at the tween's start point.
	/// </summary>
	private IEnumerator WaitAndClosePartnerAnim()
	{
		yield return new WaitForSeconds(0.2f);
		this.partnerAnimObject.transform.localPosition = this.partnerAnimTP.from;
		this.partnerAnimObject.gameObject.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Sums total-ability battle power over the slots that hold one of the player's own partners.
	/// Empty slots and ids the partner service does not resolve add nothing; with no such slots the
	/// label shows 0.
	/// </summary>
	protected virtual void UpdateTeamBattlePower()
	{
		int totalBattlePower = 0;
		for (int i = 0; i < this.teamMemberUIs.Count; i++)
		{
			if (this.teamMemberUIs[i].PARTNER_ID > 0L)
			{
				Partner myPartnerByID = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(this.teamMemberUIs[i].PARTNER_ID);
				if (myPartnerByID != null)
				{
					totalBattlePower += TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(myPartnerByID).battlePower;
				}
			}
		}
		this.teamBattlePower.text = totalBattlePower.ToString();
	}

	public virtual void OnConfirmEditButtonClickedToDo()
	{
		// Slot ids in slot order, empty entries included; this array is what every mode stores.
		long[] teamIds = (from x in this.teamMemberUIs
		select x.PARTNER_ID).ToArray<long>();
		if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.MissionAdventure)
		{
			// Written to the same "MissionTeam" prefs key that UpdateContent reads for the default
			// branch.
			TeldatiaModuleManager.playerPrefsModule.SetLongArray("MissionTeam", true, teamIds);
			this.battleAdjustSystem.OpenBattleSet();
		}
		else if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.Arena)
		{
			TeldatiaModuleManager.dataModule.arenaService.SetupAttackTeam(teamIds);
			this.battleAdjustSystem.OpenBattleSet();
		}
		else if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.ArenaDefend)
		{
			// Refuses to save when three or more entries are -1. For example, [-1, -1, -1] opens
			// the empty-team message instead of saving.
			if ((from x in teamIds
			where x == -1L
			select x).Count<long>() >= 3)
			{
				DataModule dataModule = TeldatiaModuleManager.dataModule;
				MessageWindow.OpenByResources(MessageWindowTypeEnum.X, dataModule.GetGameText("ARENA_DEFEND_TEAM_ERROR", new object[0]), dataModule.GetGameText("ARENA_DEFEND_TEAM_EMPTY", new object[0]), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
			}
			else
			{
				LoadingAnimation.Open(LoadingAnimationType.NoMask);
				// The save goes through the arena service with a callback. The loading animation
				// is closed first in that callback; errorCode 0 returns to the previous view, and
				// any other code shows the wait message.
				TeldatiaModuleManager.dataModule.arenaService.SetupDefendTeam(teamIds, delegate(object _resPacket)
				{
					LoadingAnimation.Close();
					ArenaSetDefeatTeamPacketRes arenaSetDefeatTeamPacketRes = _resPacket as ArenaSetDefeatTeamPacketRes;
					if (arenaSetDefeatTeamPacketRes.errorCode == 0)
					{
						ViewManager.ChangeViewToPrevView(null);
					}
					else
					{
						DataModule dataModule = TeldatiaModuleManager.dataModule;
						MessageWindow.OpenByResources(MessageWindowTypeEnum.X, dataModule.GetGameText("ARENA_DEFEND_TEAM_ERROR", new object[0]), dataModule.GetGameText("ARENA_DEFEND_TEAM_WAIT", new object[0]), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
					}
				});
			}
		}
		else if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower)
		{
			// Same three-empty check as the defence team, followed by saving and opening the
			// battle set.
			if ((from x in teamIds
			where x == -1L
			select x).Count<long>() >= 3)
			{
				DataModule dataModule = TeldatiaModuleManager.dataModule;
				MessageWindow.OpenByResources(MessageWindowTypeEnum.X, string.Empty, dataModule.GetGameText("EDITTRAMUI_CANNOT_EMPTY", new object[0]), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
			}
			else
			{
				TeldatiaModuleManager.dataModule.trialService.SetupAttackTeam(teamIds.ToArray<long>());
				this.battleAdjustSystem.OpenBattleSet();
			}
		}
		else if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.InfiniteBattle)
		{
			if ((from x in teamIds
			where x == -1L
			select x).Count<long>() >= 3)
			{
				DataModule dataModule = TeldatiaModuleManager.dataModule;
				MessageWindow.OpenByResources(MessageWindowTypeEnum.X, string.Empty, dataModule.GetGameText("EDITTRAMUI_CANNOT_EMPTY", new object[0]), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
			}
			else
			{
				TeldatiaModuleManager.dataModule.infiniteService.SetupAttackTeam(teamIds.ToArray<long>());
				this.battleAdjustSystem.OpenBattleSet();
			}
		}
		else if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.AngelEyeBossBattle)
		{
			// Angel Eye saves without an empty-team check. Open types with no branch here,
			// Cobattle among them, do nothing on confirm.
			TeldatiaModuleManager.dataModule.angelEyeService.SetupAttackTeam(teamIds);
			this.battleAdjustSystem.OpenBattleSet();
		}
	}

	public void OnAutoEditTeamButtomClickedToDo()
	{
		if (this.isAnimating)
		{
			return;
		}
		base.StartCoroutine("AutoTeam");
	}

	/// <summary>
	/// Builds a target order in three phases. First, all partners are sorted by battle power, then
	/// adjusted per mode and stripped of locked partners. Next, from the first slot that differs
	/// from the target, unwanted occupants are removed. Finally, every slot left empty is filled
	/// from the target with 0.15-second pauses, while the buttons and a blocking collider keep
	/// input out.
	/// </summary>
	private IEnumerator AutoTeam()
	{
		IPartnerService partnerService_ = TeldatiaModuleManager.dataModule.partnerService;
		List<Partner> myPartners_ = new List<Partner>();
		myPartners_.AddRange(partnerService_.partners);
		myPartners_ = (from x in myPartners_
		orderby TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(x).battlePower descending
		select x).ToList<Partner>();
		if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower)
		{
			ITrialTowerService trialService_ = TeldatiaModuleManager.dataModule.trialService;
			// Where keeps the incoming order, so living partners stay in battle-power order ahead
			// of partners at 0 HP or below.
			List<Partner> alivePartners_ = (from x in myPartners_
			where trialService_.GetPlayerPartnerHP(x.id) > 0
			select x).ToList<Partner>();
			List<Partner> deadPartners_ = (from x in myPartners_
			where trialService_.GetPlayerPartnerHP(x.id) <= 0
			select x).ToList<Partner>();
			myPartners_ = new List<Partner>();
			myPartners_.AddRange(alivePartners_);
			myPartners_.AddRange(deadPartners_);
		}
		else if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.AngelEyeBossBattle)
		{
			IAngelEyeService angelEyeService_ = TeldatiaModuleManager.dataModule.angelEyeService;
			myPartners_ = (from x in myPartners_
			where !angelEyeService_.GetCleansingPartnerStatus(x.id)
			select x).ToList<Partner>();
		}
		else if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.Cobattle)
		{
			// Cobattle targets only the single strongest partner, matching the one-own-partner cap
			// in JoinToTeam.
			Partner tempPartner = myPartners_[0];
			myPartners_ = new List<Partner>
			{
				tempPartner
			};
		}
		{
			int idx_ = 0;
			while (idx_ < myPartners_.Count)
			{
				if (LockedPartnerIDManager.LockedPartnerIDs.Contains(myPartners_[idx_].id))
				{
					// After a removal the index steps back, so the element that moved into this
					// position is checked too.
					myPartners_.Remove(myPartners_[idx_]);
					idx_--;
				}
				idx_++;
			}
		}
		// Phase one. Slots whose occupant is not one of the player's own partners are skipped.
		// Dead (Trial) or cleansed (Angel Eye) occupants are removed and the same index is checked
		// again, because LeaveTeam shifts the next partner into it. Any other mismatch removes
		// every own partner from that slot onward and ends the phase.
		for (int idx_ = 0; idx_ < this.teamMemberUIs.Count; idx_++)
		{
			if (idx_ >= myPartners_.Count)
			{
				continue;
			}
			if (this.teamMemberUIs[idx_].PARTNER_ID != myPartners_[idx_].id)
			{
				if (partnerService_.GetMyPartnerByID(this.teamMemberUIs[idx_].PARTNER_ID) == null)
				{
					continue;
				}
				DataModule dataModule = TeldatiaModuleManager.dataModule;
				if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower && dataModule.trialService.GetPlayerPartnerHP(this.teamMemberUIs[idx_].PARTNER_ID) <= 0)
				{
					this.LeaveTeam(this.teamMemberUIs[idx_].PARTNER_ID);
					idx_--;
					yield return new WaitForSeconds(0.15f);
				}
				else
				{
					if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.AngelEyeBossBattle && TeldatiaModuleManager.dataModule.angelEyeService.GetCleansingPartnerStatus(this.teamMemberUIs[idx_].PARTNER_ID))
					{
						this.LeaveTeam(this.teamMemberUIs[idx_].PARTNER_ID);
						idx_--;
						yield return new WaitForSeconds(0.15f);
					}
					else
					{
						// Each LeaveTeam packs the remaining slots left, so leaveIdx_ steps back
						// to look at the partner that moved in; the loop ends once no own partner
						// is left from idx_ onward.
						for (int leaveIdx_ = idx_; leaveIdx_ < this.teamMemberUIs.Count; leaveIdx_++)
						{
							if (partnerService_.GetMyPartnerByID(this.teamMemberUIs[leaveIdx_].PARTNER_ID) == null)
							{
								continue;
							}
							this.LeaveTeam(this.teamMemberUIs[leaveIdx_].PARTNER_ID);
							leaveIdx_--;
							yield return new WaitForSeconds(0.15f);
						}
						break;
					}
				}
			}
		}
		// Phase two decides whether anything must change: a slot past the end of the target list
		// that is not -1, or a slot whose id differs from the target's id.
		bool needToUpdateUI_ = false;
		List<long> currentTeam = (from x in this.teamMemberUIs
		select x.PARTNER_ID).ToList<long>();
		for (int idx_ = 0; idx_ < this.teamMemberUIs.Count; idx_++)
		{
			if (idx_ >= myPartners_.Count)
			{
				if (this.teamMemberUIs[idx_].PARTNER_ID != -1L)
				{
					needToUpdateUI_ = true;
				}
				currentTeam[idx_] = -1L;
			}
			else if (this.teamMemberUIs[idx_].PARTNER_ID != myPartners_[idx_].id)
			{
				currentTeam[idx_] = myPartners_[idx_].id;
				needToUpdateUI_ = true;
			}
		}
		if (needToUpdateUI_)
		{
			this.isAnimating = true;
			this.confirmEditButton.isEnabled = false;
			if (this.backButton)
			{
				this.backButton.isEnabled = false;
			}
			if (this.homeButton)
			{
				this.homeButton.isEnabled = false;
			}
			this.autoTeamCollider.SetActive(true);
			// Phase three. For target [A, B, C] and slots [A, C, -1], phase one removed C at slot
			// 1, leaving [A, -1, -1]. Here slot 1 gets B and slot 2 gets C, because JoinToTeam
			// fills the first empty slot and the slots before idx_ already match.
			for (int idx_ = 0; idx_ < this.teamMemberUIs.Count; idx_++)
			{
				if (idx_ >= myPartners_.Count)
				{
					continue;
				}
				Partner partner_ = partnerService_.GetMyPartnerByID(this.teamMemberUIs[idx_].PARTNER_ID);
				if (partner_ == null)
				{
					partner_ = partnerService_.GetMyPartnerByID(myPartners_[idx_].id);
					this.JoinToTeam(partner_);
					if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower)
					{
						DataModule dataModule_ = TeldatiaModuleManager.dataModule;
						SingleHpMask[] hpMask = this.teamMemberUIs[idx_].GetComponentsInChildren<SingleHpMask>(true);
						int hp = dataModule_.trialService.GetPlayerPartnerHP(this.teamMemberUIs[idx_].PARTNER_ID);
						Partner teamPartner_ = dataModule_.partnerService.GetMyPartnerByID(this.teamMemberUIs[idx_].PARTNER_ID);
						int hpMax = (int)dataModule_.partnerService.GetMyPartnerTotalAbility(teamPartner_).hp;
						if (hpMask.Length > 0)
						{
							hpMask[0].SetupValue(hp, hpMax, this.teamMemberUIs[idx_].PARTNER_ID, this.teamMemberUIs[idx_].PARTNER_ICON_SPRITE);
						}
					}
					yield return new WaitForSeconds(0.15f);
				}
			}
			List<long> teamMemberIDs_ = new List<long>();
			int idx_temp = 0;
			while (idx_temp < this.teamMemberUIs.Count)
			{
				teamMemberIDs_.Add(this.teamMemberUIs[idx_temp].PARTNER_ID);
				idx_temp++;
			}
			// The panel is refreshed once with the final team, and input is given back only after
			// every placement has finished.
			this.recommendKillUI.UpdateRecommentKillerUI(teamMemberIDs_);
			this.isAnimating = false;
			this.confirmEditButton.isEnabled = true;
			if (this.backButton)
			{
				this.backButton.isEnabled = true;
			}
			if (this.homeButton)
			{
				this.homeButton.isEnabled = true;
			}
			this.autoTeamCollider.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// Must be called before OpenEditTeamUI, because UpdateContent and every later action branch on
	/// this value.
	/// </summary>
	public void SetupOpenType(BattleAdjustSystem.OpenBattleAdjustSystemType type)
	{
		this.openType = type;
	}

	/// <summary>
	/// Loads the "SingleHpMask" object under the given parent and fills it in the creation callback
	/// with the partner's current trial HP, total-ability max HP, id and default sprite.
	/// </summary>
	private void CreateHpShow(Transform parent_, long memberId_, UITexture defaultSprite)
	{
		TeldatiaThread.Start(TeldatiaModuleManager.guiModule.CreateGameObject("SingleHpMask", parent_, delegate(GameObject hpMaskObject)
		{
			ITrialTowerService trialService = TeldatiaModuleManager.dataModule.trialService;
			int playerPartnerHP = trialService.GetPlayerPartnerHP(memberId_);
			Partner myPartnerByID = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(memberId_);
			int hpMax = (int)TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(myPartnerByID).hp;
			hpMaskObject.GetComponent<SingleHpMask>().SetupValue(playerPartnerHP, hpMax, memberId_, defaultSprite);
		}));
	}

	private void OnOpenSelectSortConditionWindowButtonClickedToDo()
	{
		// The window receives the current keys and calls SortPartnerList back with the chosen
		// ones.
		this.selectSortConditionWindow.OpenByScene(this.primarySortType, this.secondarySortType, this.thirdSortType, new Action<PartnerService.PartnerListSortType, PartnerService.PartnerListSortType, PartnerService.PartnerListSortType>(this.SortPartnerList));
	}

	/// <summary>
	/// Unchanged keys only rebind the rows. Otherwise the list is sorted three times with LINQ
	/// OrderBy, which keeps equal items in their previous order: first by the primary key, then by
	/// the element match, then by the job match. The last sort dominates. With Magic and Fire
	/// chosen, Magic partners come first, Fire partners lead within them, and the primary key
	/// orders the rest. Keys not listed in a switch leave the order as it is.
	/// </summary>
	public void SortPartnerList(PartnerService.PartnerListSortType primarySortType_, PartnerService.PartnerListSortType secondarySortType_, PartnerService.PartnerListSortType thirdSordType_)
	{
		// When the sort keys are unchanged, the rows are only rebound.
		if (this.primarySortType == primarySortType_ && this.secondarySortType == secondarySortType_ && this.thirdSortType == thirdSordType_)
		{
			this.UpdateJoinPartnerList();
		}
		else
		{
			this.primarySortType = primarySortType_;
			this.secondarySortType = secondarySortType_;
			this.thirdSortType = thirdSordType_;
			switch (this.primarySortType)
			{
			case PartnerService.PartnerListSortType.PartnerID:
				this.myPartners = (from x in this.myPartners
				orderby x.id
				select x).ToList<Partner>();
				break;
			case PartnerService.PartnerListSortType.PartnerLv:
				this.myPartners = (from x in this.myPartners
				orderby x.lv descending
				select x).ToList<Partner>();
				break;
			case PartnerService.PartnerListSortType.StarRank:
				this.myPartners = (from x in this.myPartners
				orderby x.starRank descending
				select x).ToList<Partner>();
				break;
			case PartnerService.PartnerListSortType.BattlePower:
			{
				IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
				this.myPartners = (from x in this.myPartners
				orderby partnerService.GetMyPartnerTotalAbility(x).battlePower descending
				select x).ToList<Partner>();
				break;
			}
			case PartnerService.PartnerListSortType.GetTime:
				this.myPartners = (from x in this.myPartners
				orderby x.getTime descending
				select x).ToList<Partner>();
				break;
			}
			switch (this.thirdSortType)
			{
			case PartnerService.PartnerListSortType.Earth:
				this.myPartners = (from x in this.myPartners
				orderby x.detail.elementType.id == 1 descending
				select x).ToList<Partner>();
				break;
			case PartnerService.PartnerListSortType.Water:
				this.myPartners = (from x in this.myPartners
				orderby x.detail.elementType.id == 2 descending
				select x).ToList<Partner>();
				break;
			case PartnerService.PartnerListSortType.Fire:
				this.myPartners = (from x in this.myPartners
				orderby x.detail.elementType.id == 3 descending
				select x).ToList<Partner>();
				break;
			case PartnerService.PartnerListSortType.Wind:
				this.myPartners = (from x in this.myPartners
				orderby x.detail.elementType.id == 4 descending
				select x).ToList<Partner>();
				break;
			}
			switch (this.secondarySortType)
			{
			case PartnerService.PartnerListSortType.Worrior:
				this.myPartners = (from x in this.myPartners
				orderby x.detail.jobType.id == 1L descending
				select x).ToList<Partner>();
				break;
			case PartnerService.PartnerListSortType.Shooting:
				this.myPartners = (from x in this.myPartners
				orderby x.detail.jobType.id == 2L descending
				select x).ToList<Partner>();
				break;
			case PartnerService.PartnerListSortType.Magic:
				this.myPartners = (from x in this.myPartners
				orderby x.detail.jobType.id == 3L descending
				select x).ToList<Partner>();
				break;
			}
			this.UpdateJoinPartnerList();
		}
	}

	/// <summary>
	/// Binds row i to partner i. A row is disabled when its partner is locked or already in a slot;
	/// in Angel Eye the cleansed flag is passed in, and in Trial Tower an HP mask is created or
	/// refreshed. This relies on there being at least as many rows as partners, which UpdateContent
	/// ensures first.
	/// </summary>
	private void UpdateJoinPartnerList()
	{
		Partner partner = null;
		SingleJoinPartner singleJoinPartner = null;
		for (int i = 0; i < this.myPartners.Count; i++)
		{
			partner = this.myPartners[i];
			singleJoinPartner = this.joinPartnerUIs[i];
			bool isAngelCleansed = false;
			if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.AngelEyeBossBattle)
			{
				isAngelCleansed = TeldatiaModuleManager.dataModule.angelEyeService.GetCleansingPartnerStatus(partner.id);
			}
			singleJoinPartner.SetJoinPartner(partner, isAngelCleansed, this, this.openType);
			if (LockedPartnerIDManager.LockedPartnerIDs.Contains(this.myPartners[i].id))
			{
				singleJoinPartner.SwitchJoinPartner(false);
			}
			if (this.teamMemberUIs.FirstOrDefault((SingleTeamMember x) => x.PARTNER_ID == partner.id) != null)
			{
				singleJoinPartner.SwitchJoinPartner(false);
			}
			if (this.openType == BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower)
			{
				SingleHpMask[] hpMasks = singleJoinPartner.GetComponentsInChildren<SingleHpMask>(true);
				if (hpMasks.Length <= 0)
				{
					this.CreateHpShow(singleJoinPartner.transform, partner.id, singleJoinPartner.PARTNER_ICON_SPRITE);
				}
				else
				{
					int playerPartnerHP = TeldatiaModuleManager.dataModule.trialService.GetPlayerPartnerHP(partner.id);
					int hpMax = (int)TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner).hp;
					hpMasks[0].SetupValue(playerPartnerHP, hpMax, partner.id, singleJoinPartner.PARTNER_ICON_SPRITE);
				}
			}
		}
		this.partnerListGrid.Reposition();
	}

	/// <summary>
	/// Both kill-title buttons flip the same flag and toggle the title on every slot and every row,
	/// hidden rows included; each button toggles only its own hint.
	/// </summary>
	private void OnswitchPartnerRaceKillTitleButtonClicked()
	{
		this.isShowKillTitle = !this.isShowKillTitle;
		for (int i = 0; i < this.teamMemberUIs.Count; i++)
		{
			this.teamMemberUIs[i].SwitchKillTitle();
		}
		for (int i = 0; i < this.joinPartnerUIs.Count; i++)
		{
			this.joinPartnerUIs[i].SwitchKillTitle();
		}
		this.switchPartnerRaceKillTitleButtonHint.SetActive(!this.switchPartnerRaceKillTitleButtonHint.activeSelf);
	}

	/// <summary>
	/// Shown only for Arena, ArenaDefend and TrialTower, where the race-kill button is hidden.
	/// </summary>
	private void OnswitchPartnerStyleKillTitleButtonClicked()
	{
		this.isShowKillTitle = !this.isShowKillTitle;
		for (int i = 0; i < this.teamMemberUIs.Count; i++)
		{
			this.teamMemberUIs[i].SwitchKillTitle();
		}
		for (int i = 0; i < this.joinPartnerUIs.Count; i++)
		{
			this.joinPartnerUIs[i].SwitchKillTitle();
		}
		this.switchPartnerStyleKillTitleButtonHint.SetActive(!this.switchPartnerStyleKillTitleButtonHint.activeSelf);
	}
}
