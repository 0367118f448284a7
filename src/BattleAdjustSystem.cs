/*
 * Drives the pre-battle team screen that several game modes share: it shows the player's
 * three-slot team and its total battle power, plus either a list of battle helpers or the rival's
 * team, depending on the mode it was opened with. Initialize reads the mode and its data, waits
 * for the base view setup, then calls OpenBattleAdjustSystem, which lays out the mode's panels and
 * only then enables the buttons. Each mode keeps its team ids in its own store: player prefs under
 * "MissionTeam" for missions, and the arena, trial, infinite and angel-eye services otherwise.
 * UpdateTeamInfo reads that store into the slot UIs, and the auto-team and battle buttons read and
 * write the same store. The chosen helper is held in selectedBattleHelper and handed to the battle
 * service just before a battle starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

public class BattleAdjustSystem : View
{
	private bool isPacketSending;
	// 初始化 助戰選擇用
	[SerializeField]
	private GameObject tempSingleBattleHelperObject;

	/// <summary>
	/// Payload passed in with the mode; mission and AngelEyeBossBattle stop initialising when it is
	/// null, and mission code casts it to MissionData.
	/// </summary>
	public object data;

	/// <summary>
	/// Set once in Initialize; nearly every method switches on it to choose the team store, the
	/// panels shown and the battle start call.
	/// </summary>
	private OpenBattleAdjustSystemType openType;

	[SerializeField]
	private UIButton backButton;
	[SerializeField]
	private UIButton homeButton;
	[SerializeField]
	private GameObject titleBarObject;
	[SerializeField]
	private GameObject BattleSetObject;
	[SerializeField]
	private UILabel teamBattlePower;
	[SerializeField]
	private UIGrid elementIconGrid;
	[SerializeField]
	private List<SingleTeamMemberDetailUI> teamMemberUIs = new List<SingleTeamMemberDetailUI>();
	[SerializeField]
	private List<UISprite> killElementIcons = new List<UISprite>();
	[SerializeField]
	private GameObject killRaceObject;
	[SerializeField]
	private List<SingleBattleAdjustRaceKillUI> raceKillUIs = new List<SingleBattleAdjustRaceKillUI>();
	/// <summary>
	/// Race table sorted by id, loaded lazily by UpdateTeamRaceInfo and kept for later calls; it is
	/// reloaded only while null or empty.
	/// </summary>
	private RaceData[] raceDatas;
	[SerializeField]
	private GameObject killStyleObject;
	[SerializeField]
	private List<SingleBattleAdjustStyleKillUI> styleKillUIs = new List<SingleBattleAdjustStyleKillUI>();
	/// <summary>
	/// Style table cached the same way as raceDatas.
	/// </summary>
	private StyleData[] styleDatas;
	/// <summary>
	/// True while the battle-set panel is showing, false while team editing is open; the back
	/// button uses it to decide between leaving the screen and closing the editor.
	/// </summary>
	private bool isBattleSet = true;
	[SerializeField]
	private UIButton editTeamButton;
	[SerializeField]
	private UIButton autoTeamButton;
	[SerializeField]
	private EditTeamUI editTeamUI;
	[SerializeField]
	private UIButton battleButton;
	[SerializeField]
	private GameObject battleHelperObject;
	[SerializeField]
	private UIGrid battleHelperGrid;
	[SerializeField]
	private GameObject cannotSelectBattleHelperHint;
	/// <summary>
	/// Components of the helper entries built for mission and AngelEyeBossBattle; the back button
	/// destroys their objects.
	/// </summary>
	private List<SingleBattleHelper> battleHelperUIs = new List<SingleBattleHelper>();
	/// <summary>
	/// The same helper entries held as GameObjects, so both the back and home buttons can destroy
	/// them before leaving.
	/// </summary>
	private List<GameObject> battleHelperGameObjects = new List<GameObject>();
	/// <summary>
	/// The helper the player has toggled on, or null; its playerId becomes the helper id sent into
	/// battle, and 0 is sent when it is null.
	/// </summary>
	private SingleBattleHelper selectedBattleHelper;
	[SerializeField]
	private GameObject tempSingleRivalPartnerInfoObject;
	[SerializeField]
	private GameObject rivalInfoObject;
	[SerializeField]
	private UIGrid rivalPartnerInfoGrid;
	[SerializeField]
	private UILabel rivalTotalBattlePower;
	/// <summary>
	/// Rival entries built for Arena and TrialTower, cleared when leaving from mission mode.
	/// </summary>
	private List<SingleBattleAdjustRivalPartnerInfoUI> rivalPartnerInfoUIs = new List<SingleBattleAdjustRivalPartnerInfoUI>();
	[SerializeField]
	[Tooltip("上方AP或BP數值")]
	private ShowItemCount TopValue;
	
	/// <summary>
	/// Runs before Initialize, so UpdateTeamInfo and the auto-team and battle buttons always find a
	/// stored mission team.
	/// </summary>
	private void Awake()
	{
		// An empty or absent entry is seeded with three -1 values, one per slot, which the rest of
		// the code treats as empty slots (only ids above 0 count as members).
		if (TeldatiaModuleManager.playerPrefsModule.GetLongArray("MissionTeam", 0, 0, true).Length <= 0)
		{
			TeldatiaModuleManager.playerPrefsModule.SetLongArray("MissionTeam", true, new long[3] { -1, -1, -1 });
		}
	}

	/// <summary>
	/// Sets up the screen; the first element of param is the mode as an int and the second is its
	/// data.
	/// </summary>
	public override IEnumerator Initialize(object param)
	{
		TeldatiaModuleManager.audioMoule.PlayBGM("bgm_contingent", false);

		EventDelegate.Set(this.backButton.onClick, OnBackButtonClickedToDo);
		EventDelegate.Set(this.homeButton.onClick, OnHomeButtonClickedToDo);

		// Kept disabled until OpenBattleAdjustSystem finishes, so no team action can run on a
		// half-built screen.
		this.battleButton.isEnabled = false;
		this.editTeamButton.isEnabled = false;
		this.autoTeamButton.isEnabled = false;
		
		List<object> lst_ = param as List<object>;
		// The boxed value is unboxed as int before the cast, so it must hold an int; it maps onto
		// the enum values below, for example 3 becomes TrialTower.
		this.openType = (OpenBattleAdjustSystemType)(int)lst_[0];
		this.data = lst_[1];
		// When these modes get null data the coroutine ends here, OpenBattleAdjustSystem is never
		// called, and the battle, edit and auto buttons stay disabled.
		if (this.openType == OpenBattleAdjustSystemType.mission || this.openType == OpenBattleAdjustSystemType.AngelEyeBossBattle)
		{
			// 單人關卡端的資料傳送 是直接把關卡資料傳過來
			if (this.data == null) yield break;
		}

		// Chooses the currency shown at the top: ArenaDefend shares the arena ticket, while modes
		// with no case leave TopValue as it is.
		switch (this.openType)
		{
			case OpenBattleAdjustSystemType.Arena:
			case OpenBattleAdjustSystemType.ArenaDefend:
				if(this.TopValue != null)this.TopValue.ChangeItemType(ShowItemCount.ItemType.ArenaPointTicket);
				break;
			case OpenBattleAdjustSystemType.TrialTower:
				if(this.TopValue != null)this.TopValue.ChangeItemType(ShowItemCount.ItemType.TrialTowerPoint);
				break;
			case OpenBattleAdjustSystemType.InfiniteBattle:
				if(this.TopValue != null)this.TopValue.ChangeItemType(ShowItemCount.ItemType.InfiniteTicket);
				break;
			case OpenBattleAdjustSystemType.mission:
				if(this.TopValue != null)this.TopValue.ChangeItemType(ShowItemCount.ItemType.ApDivideMax);
				break;
		}

		View.OpenHome(null);
        
		#region Setup View
		// Base setup must finish before the mode layout is built, which is why
		// OpenBattleAdjustSystem is called only after this yield.
		yield return StartCoroutine(base.Initialize(param));
		#endregion // Setup View

		this.OpenBattleAdjustSystem();
	}

	/// <summary>
	/// Switches back to the battle-set state and refreshes the slots, since team editing may have
	/// changed the stored ids.
	/// </summary>
	public void OpenBattleSet()
	{
		this.isBattleSet = true;
		this.editTeamUI.CloseEditTeamUI();
		this.UpdateTeamInfo();
	}

	/// <summary>
	/// The editor is told the mode before it opens, so it edits that mode's team store.
	/// </summary>
	public void OpenTeamEdit()
	{
		this.isBattleSet = false;
		this.editTeamUI.SetupOpenType(this.openType);
		this.editTeamUI.OpenEditTeamUI();
	}

	/// <summary>
	/// Builds the panels for the current mode, then wires and enables the buttons that Initialize
	/// disabled.
	/// </summary>
	private void OpenBattleAdjustSystem()
	{
		battleHelperObject.SetActive(true);
		switch (this.openType)
		{
			case OpenBattleAdjustSystemType.mission:
			case OpenBattleAdjustSystemType.AngelEyeBossBattle:
				// 不顯示敵方隊伍
				this.rivalInfoObject.gameObject.SetActive(false);

				this.battleHelperObject.SetActive(true);
				this.cannotSelectBattleHelperHint.SetActive(false);
				
				// Fills the team slots before the helper list is built; UpdateTeamInfo runs again
				// once the helpers are in place.
				this.OpenBattleSet();

				var battleHelpers = TeldatiaModuleManager.dataModule.battleService.BattleHelpers;
				// OrderBy sorts by state in ascending order and keeps the service's order among
				// helpers with equal state.
				battleHelpers = battleHelpers.OrderBy(x => x.state).ToList();

				for (int i = 0; i < battleHelpers.Count; i++)
				{
					if (battleHelpers == null) return;

					// Each entry is cloned from the template, tracked in both helper lists, and
					// bound to this screen so clicks come back through BattleHelperSelected.
					var singleBattleHelperObject = Instantiate(this.tempSingleBattleHelperObject);
					battleHelperGameObjects.Add(singleBattleHelperObject);
					singleBattleHelperObject.name = "SingleBattleHelper_" + i;
					var battleHelper = singleBattleHelperObject.GetComponent<SingleBattleHelper>();
					battleHelperUIs.Add(battleHelper);
					battleHelper.SetBattleHelper(battleHelpers[i], this);

					// After reparenting the clone into the grid its scale is reset to 1 so it
					// keeps its intended size.
					singleBattleHelperObject.transform.parent = this.battleHelperGrid.transform;
					singleBattleHelperObject.transform.localScale = new Vector3(1, 1, 1);
				}

				// A destroyed Unity object compares equal to null; in that case the helpers just
				// made are removed again and the tracking list is emptied.
				if (this == null || gameObject == null)
				{
					for (int i = 0; i < battleHelperGameObjects.Count; i++)
					{
						DestroyImmediate(battleHelperGameObjects[i]);
					}

					battleHelperGameObjects.Clear();
				}

				// The grid lays out its children again now that all helper entries have been
				// added.
				this.battleHelperGrid.Reposition();

				this.UpdateTeamInfo();

				break;
			case OpenBattleAdjustSystemType.Arena:
				// 不顯示助戰相關
				this.battleHelperObject.gameObject.SetActive(false);
				// 顯示敵方隊伍
				this.rivalInfoObject.gameObject.SetActive(true);
				// 取得對手的玩家ID
				var rivalPlayerID = TeldatiaModuleManager.dataModule.arenaService.SelectRivalPlayerId;
				// 未知為何要用天梯表 進行判別
				var playerInfo = TeldatiaModuleManager.dataModule.arenaService.GetRivalInfoByID(TeldatiaModuleManager.dataModule.arenaService.SelectRivalPlayerId);
				// 如果天梯表沒有送出該玩家資訊 更新隊伍
				if (playerInfo == null)
				{
					this.UpdateTeamInfo();
				}
				else
				{
					// 取得對手的裝備資訊
					var equips = TeldatiaModuleManager.dataModule.arenaService.EnemyEquips;
					// 取得對手的寶物資訊
					var treasures = TeldatiaModuleManager.dataModule.arenaService.EnemyTreasures;
					// 取得對手的聖物資訊
					var holyTreasures = TeldatiaModuleManager.dataModule.arenaService.EnemyHolyTreasures;
					// 取得對手的升星總和
					var starSum = TeldatiaModuleManager.dataModule.arenaService.EnemyStarSum;
					// 取得對手的科技資訊
					var leagueResearchList = TeldatiaModuleManager.dataModule.arenaService.EnemyLeagueResearchList;

					var rivalPartners = new List<Partner>();
					int temTotalAttackPower = 0;
					for (int i = 0; i < playerInfo.partnerId.Count; i++)
					{
						// Rival ids that have no partner data are skipped, so the rival list can
						// have fewer entries than playerInfo.partnerId.
						if (TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(playerInfo.partnerId[i]) == null) continue;

						var p = new Partner();
						p.id = playerInfo.partnerId[i];
						// 對手隊伍的夥伴 等級是否與 夥伴ID的數量對應
						if (i <= playerInfo.partnerlv.Count - 1)
							p.lv = playerInfo.partnerlv[i];
						else
							p.lv = 1;
						// 對手隊伍的夥伴 升星是否與 夥伴ID的數量對應
						if (i <= playerInfo.partnerStarRank.Count - 1)
							p.starRank = playerInfo.partnerStarRank[i];
						else
							p.starRank = 1;
						// Level and star rank fall back to 1 when their lists are shorter than the
						// id list. With three ids and levels [40, 35], the third partner gets
						// level 1. The power is read by the same index without a fallback.
						p.tempPower = playerInfo.partnerPower[i];
						temTotalAttackPower += p.tempPower;
						rivalPartners.Add(p);
					}

					// One rival entry is cloned per partner built above and placed in the rival
					// grid.
					for (int i = 0; i < rivalPartners.Count; i++)
					{
						if (rivalPartners[i] == null) continue;

						var singleRivalPartnerObject = Instantiate(this.tempSingleRivalPartnerInfoObject);
						var singleRivalPartner = singleRivalPartnerObject.GetComponent<SingleBattleAdjustRivalPartnerInfoUI>();
						singleRivalPartner.SetRivalPartner(rivalPartners[i]);

						singleRivalPartnerObject.transform.parent = this.rivalPartnerInfoGrid.transform;
						singleRivalPartnerObject.transform.localScale = Vector3.one;
						this.rivalPartnerInfoUIs.Add(singleRivalPartner);
					}

					this.rivalPartnerInfoGrid.Reposition();

					this.UpdateTeamInfo();
				}
				break;
			case OpenBattleAdjustSystemType.TrialTower:
				// 不顯示助戰相關
				this.battleHelperObject.gameObject.SetActive(false);
				// 顯示敵方隊伍
				this.rivalInfoObject.gameObject.SetActive(true);
				// 總攻擊力加總
				int temTotalAttackPowerT = 0;
				
				// 取得對手的裝備資訊
				var wanderingMerchantEquips = TeldatiaModuleManager.dataModule.trialService.EnemyEquips;
				// 取得對手的寶物資訊
				var wanderingMerchantTreasures = TeldatiaModuleManager.dataModule.trialService.EnemyTreasures;
				// 取得對手的聖物資訊
				var wanderingMerchantHolyTreasures = TeldatiaModuleManager.dataModule.trialService.EnemyHolyTreasures;
				// 取得對手的升星總和
				var wanderingMerchantStarSum = TeldatiaModuleManager.dataModule.trialService.EnemyStarSum;
				// 取得對手的科技資訊
				var wanderingMerchantLeagueResearchList = TeldatiaModuleManager.dataModule.trialService.EnemyLeagueResearchList;

				// ToList copies the list but not the partners, so the tempPower written below
				// lands on the partner objects held by trialService.
				var wanderingMerchantRivalPartners = TeldatiaModuleManager.dataModule.trialService.DefendTeam.ToList();
				for (int i = 0; i < wanderingMerchantRivalPartners.Count; i++)
				{
					if (wanderingMerchantRivalPartners[i] == null) continue;

					// Each defender's power is worked out from the enemy equipment, treasures,
					// holy treasures, star sum and research data fetched just above.
					wanderingMerchantRivalPartners[i].tempPower = TeldatiaModuleManager.dataModule.partnerService.GetRivalPartnerTotalAbility(wanderingMerchantRivalPartners[i], wanderingMerchantEquips, wanderingMerchantTreasures, wanderingMerchantHolyTreasures, wanderingMerchantStarSum, wanderingMerchantLeagueResearchList).battlePower;

					var singleRivalPartnerObject = Instantiate(this.tempSingleRivalPartnerInfoObject);
					var singleRivalPartner = singleRivalPartnerObject.GetComponent<SingleBattleAdjustRivalPartnerInfoUI>();
					singleRivalPartner.SetRivalPartner(wanderingMerchantRivalPartners[i]);

					singleRivalPartnerObject.transform.parent = this.rivalPartnerInfoGrid.transform;
					singleRivalPartnerObject.transform.localScale = Vector3.one;
					this.rivalPartnerInfoUIs.Add(singleRivalPartner);
					temTotalAttackPowerT += wanderingMerchantRivalPartners[i].tempPower;
				}

				this.rivalPartnerInfoGrid.Reposition();

				this.UpdateTeamInfo();
				break;
			case OpenBattleAdjustSystemType.InfiniteBattle:
				// 不顯示敵方隊伍
				this.rivalInfoObject.gameObject.SetActive(false);
				// 顯示助戰相關
				battleHelperObject.SetActive(true);

				// The helper panel is shown with the hint that a helper cannot be picked, and no
				// helper entries are created for this mode.
				cannotSelectBattleHelperHint.SetActive(true);

				this.UpdateTeamInfo();
				break;
			// Defence setup goes straight to the team editor and hides the battle-set panel, so
			// the slots are not filled here.
			case OpenBattleAdjustSystemType.ArenaDefend:
				this.editTeamUI.SetupOpenType(OpenBattleAdjustSystemType.ArenaDefend);
				this.editTeamUI.OpenEditTeamUI();
				this.BattleSetObject.SetActive(false);
				break;
		}

		// Set here, after the layout is built, so these buttons only act on a fully built screen.
		EventDelegate.Set(this.editTeamButton.onClick, this.OnEditTeamButtonClickedToDo);
		EventDelegate.Set(this.autoTeamButton.onClick, this.OnAutoTeamButtonClickedToDo);
		EventDelegate.Set(this.battleButton.onClick, this.OnBattleButtonClickedToDo);
		// Closes the loading animation and enables the five buttons for every mode.
		LoadingAnimation.Close();
		this.backButton.isEnabled = true;
		this.homeButton.isEnabled = true;
		this.battleButton.isEnabled = true;
		this.editTeamButton.isEnabled = true;
		this.autoTeamButton.isEnabled = true;
	}

	/// <summary>
	/// Loads the current mode's stored team ids into the slot UIs by position and then recomputes
	/// the total battle power.
	/// </summary>
	public void UpdateTeamInfo()
	{

		switch (this.openType)
		{
			case OpenBattleAdjustSystemType.mission:
				MissionData md = this.data as MissionData;
				// Mission slots are filled only when the mission's node passes one of these type
				// checks; for other nodes the slots keep whatever they showed before.
				if (md.belong.belong.IsNodeType_Large()
				 || md.belong.belong.IsNodeType_Monster()
				 || md.belong.belong.IsNodeType_Daily()
				 || md.belong.belong.IsNodeType_Activity()
				 || md.belong.belong.IsNodeType_Grid()
				 || md.belong.belong.IsNodeType_Cobattle())
				{
					// Slot i shows stored id i, so the stored array must not be longer than
					// teamMemberUIs.
					var missionTeam = TeldatiaModuleManager.playerPrefsModule.GetLongArray("MissionTeam", 0, 0, true);
					for (int i = 0; i < missionTeam.Length; i++)
					{
						this.teamMemberUIs[i].SetTeamMember(missionTeam[i], this.openType);
					}
				}
				break;
			case OpenBattleAdjustSystemType.Arena:
				// 設定我方攻擊隊伍
				var ids = TeldatiaModuleManager.dataModule.arenaService.GetAttackTeamIds();
				for (int i = 0; i < ids.Length; i++)
				{
					this.teamMemberUIs[i].SetTeamMember(ids[i], this.openType);
				}
				break;
			case OpenBattleAdjustSystemType.TrialTower:
				var service = TeldatiaModuleManager.dataModule.trialService;
				// 設定我方攻擊隊伍
				var attackIds = service.GetAttackTeamIds();
				for (int i = 0; i < attackIds.Length; i++)
				{
					this.teamMemberUIs[i].SetTeamMember(attackIds[i], this.openType);

					// Passing true to the search also finds inactive children, so a hidden HP mask
					// is reused rather than a second one being created.
					var checkFlag = this.teamMemberUIs[i].GetComponentsInChildren<SingleHpMask>(true);
					if(checkFlag.Length <= 0)
					{
						// First visit to a slot: the mask is created asynchronously by
						// CreateHpShow, which fills in its values once it exists.
						CreateHpShow(this.teamMemberUIs[i].CREATE_HP_MASK_TRANSFORM, attackIds[i], this.teamMemberUIs[i].PARTNER_ICON_SPRITE);
					}
					else
					{
						// On later visits the existing mask is updated with the partner's current
						// trial HP against the maximum HP from its total ability.
						var hp = service.GetPlayerPartnerHP(attackIds[i]);
						var mpartner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(attackIds[i]);
						var totalHp = (int)TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(mpartner).hp;
						
						checkFlag[0].SetupValue(hp, totalHp, attackIds[i], this.teamMemberUIs[i].PARTNER_ICON_SPRITE);
					}
				}
				break;
			case OpenBattleAdjustSystemType.InfiniteBattle:
				// 設定我方攻擊隊伍
				var defendTeamPartners = TeldatiaModuleManager.dataModule.infiniteService.GetAttackTeamIds();
				for (int i = 0; i < defendTeamPartners.Length; i++)
				{
					this.teamMemberUIs[i].SetTeamMember(defendTeamPartners[i], this.openType);
				}
				break;
			case OpenBattleAdjustSystemType.AngelEyeBossBattle:
				var members = dataModule.angelEyeService.GetAttackTeamIds();
				for (int i = 0; i < members.Length; i++)
				{
					this.teamMemberUIs[i].SetTeamMember(members[i], this.openType);
				}
				break;
			// ArenaDefend, Cobattle and None reach this branch; they are only logged, but the
			// power total below is still refreshed.
			default:
				TeldatiaDebug.Log("檢查到規範外類型 : " + this.openType);
				break;
		}

		this.UpdateTeamAbility();
	}

	/// <summary>
	/// Creates an HP mask under parent_ and fills it with the partner's current trial HP and
	/// maximum HP.
	/// </summary>
	private void CreateHpShow(Transform parent_, long memberId_, UITexture defaultSprite)
	{		
		// The callback runs when the object has been created, so the HP is read then rather than
		// when CreateHpShow is called.
		TeldatiaThread.Start(TeldatiaModuleManager.guiModule.CreateGameObject("SingleHpMask", parent_, hpMask=> 
		{
			var trial_ = TeldatiaModuleManager.dataModule.trialService;

			var hp_ = trial_.GetPlayerPartnerHP(memberId_);
			var mpartner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(memberId_);
			var totalHp_ = (int)TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(mpartner).hp;
			hpMask.GetComponent<SingleHpMask>().SetupValue(hp_, totalHp_, memberId_, defaultSprite);
		}));
	}

	/// <summary>
	/// Adds up the total-ability battle power of the partners shown in the slots and writes the sum
	/// to the label.
	/// </summary>
	private void UpdateTeamAbility()
	{
		int battlePower = 0;
		// A slot whose id does not resolve to one of the player's partners adds nothing. For
		// example, partners of 1200 and 800 plus one empty slot show "2000".
		for (int i = 0; i < this.teamMemberUIs.Count; i++)
		{
			var partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(this.teamMemberUIs[i].PARTNER_ID);
			if (partner != null)
			{
				// 紀錄目前隊伍的戰力加總
				battlePower += TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner).battlePower;
			}
		}
		// 標示戰力加總
		this.teamBattlePower.text = battlePower.ToString();
	}

	/// <summary>
	/// Greys every element icon, then lights the icons countered by the team's elements, and
	/// finally shows either the race-counter or the style-counter panel, depending on the mode.
	/// </summary>
	private void UpdateTeamRaceInfo()
	{
		for (int i = 0; i < this.killElementIcons.Count; i++)
		{
			this.killElementIcons[i].color = Color.gray;
		}

		for (int i = 0; i < this.teamMemberUIs.Count; i++)
		{
			var partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(this.teamMemberUIs[i].PARTNER_ID);
			if (partner != null)
			{
				// Advantage ids 1 to 4 light icons 0 to 3; any other id lights nothing, and two
				// partners with the same advantage light the same icon.
				switch (partner.detail.elementType.elementAdvantage.id) // 主角屬性克制哪個屬性 (Excel) 顯示相對應圖騰
				{
					case 1: // 火
						this.killElementIcons[0].color = Color.white;
						break;
					case 2: // 風
						this.killElementIcons[1].color = Color.white;
						break;
					case 3: // 水
						this.killElementIcons[2].color = Color.white;
						break;
					case 4: // 土
						this.killElementIcons[3].color = Color.white;
						break;
				}
			}
		}

		this.elementIconGrid.Reposition();

		// The table is loaded once and sorted by id, so that entry i lines up with counter UI i
		// below.
		if (raceDatas == null || raceDatas.Length <= 0)
		{
			raceDatas = TeldatiaModuleManager.dataModule.LoadSourceData<RaceData>().OrderBy(x => x.id).ToArray();
		}

		if (styleDatas == null || styleDatas.Length <= 0)
		{
			styleDatas = TeldatiaModuleManager.dataModule.LoadSourceData<StyleData>().OrderBy(x => x.id).ToArray();
		}
		// Race counters are shown for mission-style modes and style counters for the arena and
		// trial modes; any other mode leaves both panels untouched.
		switch (this.openType)
		{
			case OpenBattleAdjustSystemType.mission: // 單人關卡
			case OpenBattleAdjustSystemType.InfiniteBattle: // 無限之塔
			case OpenBattleAdjustSystemType.Cobattle: // 共鬥關卡樓層
			case OpenBattleAdjustSystemType.AngelEyeBossBattle:// 留下BOSS戰
				// Gathers each distinct race the team counters. With killers A, A and B the list
				// is {A, B}, so only those two entries are switched on.
				List<RaceData> killRaceDatas = new List<RaceData>();
				for (int i = 0; i < this.teamMemberUIs.Count; i++)
				{
					var partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(this.teamMemberUIs[i].PARTNER_ID);
					if (partner != null && !killRaceDatas.Contains(partner.detail.raceKiller))
					{
						killRaceDatas.Add(partner.detail.raceKiller);
					}
				}
				
				// If the table has more rows than there are UI entries, the method logs and
				// returns, leaving the panels as they were; if it has fewer, the extra entries are
				// hidden.
				if (raceDatas.Length != raceKillUIs.Count)
				{
					if (raceDatas.Length > raceKillUIs.Count)
					{
						TeldatiaDebug.Log("種族相剋表格資料長度與UI的List長度不符，種族相剋表格資料長度 : " + raceDatas.Length);
						return;
					}

					for (int i = 0; i < raceKillUIs.Count; i++)
					{
						raceKillUIs[i].gameObject.SetActive(i < raceDatas.Length);
					}
				}

				// Binds the sorted table rows to the UI entries by position, then switches on each
				// entry whose race is in the gathered list.
				for (int i = 0; i < raceKillUIs.Count; i++)
				{
					raceKillUIs[i].SetRaceData(raceDatas[i]);
				}

				for (int i = 0; i < raceKillUIs.Count; i++)
				{
					var isSwitchOn = killRaceDatas.Contains(raceKillUIs[i].RACE_DATA);
					raceKillUIs[i].Switch(killRaceDatas.Contains(raceKillUIs[i].RACE_DATA));
				}

				this.killStyleObject.gameObject.SetActive(false);
				this.killRaceObject.gameObject.SetActive(true);
				break;
			case OpenBattleAdjustSystemType.Arena: // 九重天
			case OpenBattleAdjustSystemType.ArenaDefend: //　九重天防禦編隊
			case OpenBattleAdjustSystemType.TrialTower: // 萬妖殿
				// Same steps as the race branch, but using each partner's style killer and the
				// style table.
				List<StyleData> killStyleDatas = new List<StyleData>();
				for (int i = 0; i < this.teamMemberUIs.Count; i++)
				{
					var partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(this.teamMemberUIs[i].PARTNER_ID);
					if (partner != null && !killStyleDatas.Contains(partner.detail.styleKiller))
					{
						killStyleDatas.Add(partner.detail.styleKiller);
					}
				}

				// A style table longer than the UI list stops the update after logging; a shorter
				// one hides the extra entries.
				if (styleDatas.Length != styleKillUIs.Count)
				{
					if (styleDatas.Length > styleKillUIs.Count)
					{
						TeldatiaDebug.Log("職業相剋表格資料長度大於UI的List長度");
						return;
					}

					for (int i = 0; i < styleKillUIs.Count; i++)
					{
						styleKillUIs[i].gameObject.SetActive(i < styleDatas.Length);
					}
				}

				for (int i = 0; i < styleKillUIs.Count; i++)
				{
					styleKillUIs[i].SetStyleData(styleDatas[i]);
				}

				for (int i = 0; i < styleKillUIs.Count; i++)
				{
					styleKillUIs[i].Switch(killStyleDatas.Contains(styleKillUIs[i].STYLE_DATA));
				}

				this.killRaceObject.gameObject.SetActive(false);
				this.killStyleObject.gameObject.SetActive(true);

				break;
		}
	}
	
	private void CloseTitleBar()
	{
		this.titleBarObject.gameObject.SetActive(false);
	}

	// 本身帶有框架 設定被選取框
	public void BattleHelperSelected(SingleBattleHelper battleHelperUI_)
	{
		// Toggles the helper selection by player id. With nothing selected, the clicked helper is
		// selected; clicking a different helper moves the highlight to it; clicking the selected
		// helper again clears the selection.
		if (this.selectedBattleHelper == null)
		{
			this.selectedBattleHelper = battleHelperUI_;
			this.selectedBattleHelper.SwitchSelectedHint(true);
		}
		else if (this.selectedBattleHelper.BATTLE_HELPER.playerId != battleHelperUI_.BATTLE_HELPER.playerId)
		{
			this.selectedBattleHelper.SwitchSelectedHint(false);
			this.selectedBattleHelper = battleHelperUI_;
			this.selectedBattleHelper.SwitchSelectedHint(true);
		}
		else
		{
			this.selectedBattleHelper.SwitchSelectedHint(false);
			this.selectedBattleHelper = null;
		}
	}

	#region OnClick
	/// <summary>
	/// In the battle-set state this leaves the screen the way the mode requires; while editing it
	/// only closes the editor.
	/// </summary>
	public void OnBackButtonClickedToDo()
	{
		if (this.isBattleSet)
		{
			switch (this.openType)
			{
				case OpenBattleAdjustSystemType.mission:
					// Mission mode destroys the helper and rival entries it made and empties their
					// lists before returning to the stage view with the same mission data.
					for (int i = 0; i < this.battleHelperUIs.Count; i++)
					{
						if (this.battleHelperUIs[i] != null && this.battleHelperUIs[i].gameObject != null)
						{
							DestroyImmediate(this.battleHelperUIs[i].gameObject);
						}
					}
					this.battleHelperUIs.Clear();

					for (int i = 0; i < rivalPartnerInfoUIs.Count; i++)
					{
						DestroyImmediate(rivalPartnerInfoUIs[i]);
					}
					this.rivalPartnerInfoUIs.Clear();

					for (int i = 0; i < battleHelperGameObjects.Count; i++)
					{
						DestroyImmediate(battleHelperGameObjects[i]);
					}

					this.battleHelperGameObjects.Clear();
					TeldatiaModuleManager.dataModule.missionService.BackToStageView((MissionData)this.data);
					break;
				case OpenBattleAdjustSystemType.Arena:
					ViewManager.ChangeViewToPrevView();
					break;
				case OpenBattleAdjustSystemType.TrialTower:
					// The record for this screen is removed before going back, so the previous
					// view is the one before this screen.
					ViewManager.RemoveCurrentRecord();
					ViewManager.ChangeViewToPrevView();
					break;
				case OpenBattleAdjustSystemType.InfiniteBattle:
					ViewManager.RemoveCurrentRecord();
					ViewManager.ChangeViewToPrevView();
					break;
				// AngelEyeBossBattle drops this screen's record and goes to the mission system
				// rather than to the previous view. ArenaDefend has no case, so back does nothing
				// for it here.
				case OpenBattleAdjustSystemType.AngelEyeBossBattle:
					ViewManager.RemoveCurrentRecord();
					TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
					break;
			}
		}
		else
		{
			// Leaving the editor goes through OpenBattleSet, which also refreshes the slots.
			OpenBattleSet();
		}
	}

	/// <summary>
	/// Destroys the tracked helper objects before switching to the homepage.
	/// </summary>
	public void OnHomeButtonClickedToDo()
	{
		for (int i = 0; i < battleHelperGameObjects.Count; i++)
		{
			DestroyImmediate(battleHelperGameObjects[i]);
		}

		battleHelperGameObjects.Clear();

		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
	}

	private void OnEditTeamButtonClickedToDo()
	{
		this.OpenTeamEdit();
	}

	/// <summary>
	/// Fills the team with the strongest eligible partners and saves the result to the mode's
	/// store.
	/// </summary>
	private void OnAutoTeamButtonClickedToDo()
	{
		var partnerService = TeldatiaModuleManager.dataModule.partnerService;

		List<Partner> myPartners = new List<Partner>();
		myPartners.AddRange(partnerService.partners);
		// All owned partners are sorted by total battle power, highest first, before any mode
		// filter is applied.
		myPartners = myPartners.OrderByDescending(x => partnerService.GetMyPartnerTotalAbility(x).battlePower).ToList();
		List<long> autoTeamMemberIds = null;
		switch (this.openType)
		{
			case OpenBattleAdjustSystemType.mission:
				autoTeamMemberIds = TeldatiaModuleManager.playerPrefsModule.GetLongArray("MissionTeam", 0, 0, true).ToList();
				break;
			case OpenBattleAdjustSystemType.Arena:
				autoTeamMemberIds = this.dataModule.arenaService.GetAttackTeamIds().ToList();
				break;
			case OpenBattleAdjustSystemType.TrialTower:
				// The current stored team is the starting point, so slots that receive no partner
				// keep their ids, as described below.
				autoTeamMemberIds = this.dataModule.trialService.GetAttackTeamIds().ToList();
				// 換血紅色的隊伍會在最後面
				var trialTowerService = TeldatiaModuleManager.dataModule.trialService;
				// Partners with HP above 0 go first and those at 0 or below go last; each group
				// keeps its power order.
				var alivedPartners = myPartners.Where(x => trialTowerService.GetPlayerPartnerHP(x.id) > 0).ToList();
				var deadPartners = myPartners.Where(x => trialTowerService.GetPlayerPartnerHP(x.id) <= 0).ToList();
				myPartners = new List<Partner>();
				myPartners.AddRange(alivedPartners);
				myPartners.AddRange(deadPartners);
				break;
			case OpenBattleAdjustSystemType.InfiniteBattle:
				autoTeamMemberIds = TeldatiaModuleManager.dataModule.infiniteService.GetAttackTeamIds().ToList();
				break;
			case OpenBattleAdjustSystemType.AngelEyeBossBattle:
				var angelEyeService_ = TeldatiaModuleManager.dataModule.angelEyeService;
				// Partners for which GetCleansingPartnerStatus returns true are left out of this
				// mode's candidates.
				myPartners = myPartners.Where(x=> !angelEyeService_.GetCleansingPartnerStatus(x.id)).ToList();
				autoTeamMemberIds = this.dataModule.angelEyeService.GetAttackTeamIds().ToList();
				break;
		}

		// ArenaDefend, Cobattle and None leave this null and stop here without changing anything.
		if (autoTeamMemberIds == null) return;

		// Locked partners are dropped from the candidates; stepping i back after a removal keeps
		// the next partner from being skipped.
		for (int i = 0; i < myPartners.Count; i++)
		{
			if (LockedPartnerIDManager.LockedPartnerIDs.Contains(myPartners[i].id))
			{
				myPartners.Remove(myPartners[i]);
				i--;
			}
		}

		// Slot i takes the i-th strongest eligible partner. When there are fewer eligible partners
		// than slots, the remaining slots keep their stored ids, unless that id was just placed in
		// an earlier slot, in which case the slot is emptied with -1. For example, with 3 slots and
		// 2 eligible partners, slot 2 is left as it was unless it holds one of those 2 partners.
		for (int i = 0; i < this.teamMemberUIs.Count; i++)
		{
			if (i >= myPartners.Count)
			{
				if (i < autoTeamMemberIds.Count && myPartners.Any(x => x.id == autoTeamMemberIds[i]))
				{
					autoTeamMemberIds[i] = -1;
				}
				continue;
			}
			if (this.teamMemberUIs[i].PARTNER_ID != myPartners[i].id)
			{
				autoTeamMemberIds[i] = myPartners[i].id;
			}
		}

		// Writes the new ids back to the same store they were read from, so UpdateTeamInfo shows
		// the result.
		switch (this.openType)
		{
			case OpenBattleAdjustSystemType.mission:
				TeldatiaModuleManager.playerPrefsModule.SetLongArray("MissionTeam", true, autoTeamMemberIds.ToArray());
				break;
			case OpenBattleAdjustSystemType.Arena:
				TeldatiaModuleManager.dataModule.arenaService.SetupAttackTeam(autoTeamMemberIds.ToArray());
				break;
			case OpenBattleAdjustSystemType.TrialTower:
				TeldatiaModuleManager.dataModule.trialService.SetupAttackTeam(autoTeamMemberIds.ToArray());
				break;
			case OpenBattleAdjustSystemType.InfiniteBattle:
				TeldatiaModuleManager.dataModule.infiniteService.SetupAttackTeam(autoTeamMemberIds.ToArray());
				break;
			case OpenBattleAdjustSystemType.AngelEyeBossBattle:
				this.dataModule.angelEyeService.SetupAttackTeam(autoTeamMemberIds.ToArray());
				break;
		}

		this.UpdateTeamInfo();
	}

	/// <summary>
	/// Reads the mode's stored team, rejects a team with no members, then starts the battle in the
	/// mode's own way.
	/// </summary>
	public void OnBattleButtonClickedToDo()
	{
		List<long> teamMemberIds = new List<long>();
		// For AngelEyeBossBattle only positive ids are kept here, so its list is compacted and no
		// longer follows slot positions.
		switch (this.openType)
		{
			case OpenBattleAdjustSystemType.mission:
				teamMemberIds.AddRange(TeldatiaModuleManager.playerPrefsModule.GetLongArray("MissionTeam", 0, 0, true).ToList());
				break;
			case OpenBattleAdjustSystemType.Arena:
				teamMemberIds.AddRange(TeldatiaModuleManager.dataModule.arenaService.GetAttackTeamIds());
				break;
			case OpenBattleAdjustSystemType.TrialTower:
				teamMemberIds.AddRange(TeldatiaModuleManager.dataModule.trialService.GetAttackTeamIds());
				break;
			case OpenBattleAdjustSystemType.InfiniteBattle:
				teamMemberIds.AddRange(TeldatiaModuleManager.dataModule.infiniteService.GetAttackTeamIds());
				break;
			case OpenBattleAdjustSystemType.AngelEyeBossBattle:
				teamMemberIds.AddRange(TeldatiaModuleManager.dataModule.angelEyeService.GetAttackTeamIds().ToList().FindAll(x => x > 0));
				break;
		}

		// IsEmptyTeam shows its own message, so returning here is all that is needed.
		if (IsEmptyTeam(teamMemberIds)) return;

		#region Main mission system battle
		switch (this.openType)
		{
			case OpenBattleAdjustSystemType.mission:
				// This action is handed to the equipment service, which runs it only after its
				// pre-battle equipment check ends.
				Action func_ = () =>
				{
					// 單人關卡 可以先在此判別是否 資金不足 無法進入該關卡
					MissionData md = (MissionData)this.data;
					// Each requirement paid in shop coin is checked against the player's ECoin; if
					// one is short, a guide window pointing to the store opens and the battle does
					// not start.
					if (md.requires != null)
					{
						for (int i = 0; i < md.requires.Length; i++)
						{
							if (md.requires[i].item != null && md.requires[i].item.id == Constants.ItemId.SHOP_COIN)
							{
								int cost = md.requires[i].amount;
								if (TeldatiaModuleManager.dataModule.playerService.ECoin < cost)
								{
									string message = TeldatiaModuleManager.dataModule.GetGameText("GUIDE_MESSAGE", md.requires[i].item.name, md.requires[i].item.name);
									var systemList = new List<SystemIdEnum>();
									systemList.Add(SystemIdEnum.IAP_STORE);
									GuideWindow.OpenByResources(null, message, systemList);
									return;
								}
							}
						}
					}

					LoadingAnimation.Open(LoadingAnimationType.Battle);

					// A new three-slot team is filled by slot position before the empty ids are
					// removed, so the team keeps the slot layout.
					TeldatiaModuleManager.dataModule.teamService.team = new Partner[3];
					for (int i = 0; i < teamMemberIds.Count; i++)
					{
						var partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(teamMemberIds[i]);
						TeldatiaModuleManager.dataModule.teamService.team[i] = partner;
					}

					// Removes ids of 0 or below, stepping i back after each removal; for example
					// [-1, 12, 34] becomes [12, 34] before being sent to battle.
					for (int i = 0; i < teamMemberIds.Count; i++) {
						if(teamMemberIds[i] <= 0) {
							teamMemberIds.Remove(teamMemberIds[i]);
							i--;
						}
					}
					
					// Open battle
					Action openAction_ = () =>
					{		
						// When no helper is selected, 0 is sent as the helper id.
						var helperId_ = this.selectedBattleHelper == null ? 0 : this.selectedBattleHelper.BATTLE_HELPER.playerId;
						TeldatiaModuleManager.dataModule.missionService.ChangeViewToBattle((MissionData)this.data, teamMemberIds, helperId_);
					};

					this.BattleWithHelperProcedule(openAction_);
				};
				// 調整裝備 結束後 直接連結目前動作
				TeldatiaModuleManager.dataModule.equipService.IsShowEquipFullBeforeTheBattle(func_);
				break;
			case OpenBattleAdjustSystemType.Arena:
				List<long> battleHelperIds = new List<long>();
				LoadingAnimation.Open(LoadingAnimationType.Battle);
				TeldatiaModuleManager.dataModule.arenaService.StartFight(battleHelperIds);
				break;
			case OpenBattleAdjustSystemType.TrialTower:
				// Empty slots are dropped, then every remaining member must have HP above 0; one
				// dead member shows a message and stops before the loading animation opens.
				teamMemberIds = teamMemberIds.FindAll(x=> x > 0);
				var service = TeldatiaModuleManager.dataModule.trialService;
				foreach (var id in teamMemberIds)
				{
					int hp = service.GetPlayerPartnerHP(id);
					if(hp <= 0)
					{
						string title = TeldatiaModuleManager.dataModule.GetGameText("BATTLE_ADJUST_TEAM_MEMBER_DEAD_TITLE");
						string message = TeldatiaModuleManager.dataModule.GetGameText("BATTLE_ADJUST_TEAM_MEMBER_DEAD_MESSAGE");
						NewMessageWindow.Basic(title, message);
						return;
					}
				}

				var battleHelperIds_ = new List<long>();

				LoadingAnimation.Open(LoadingAnimationType.Battle);
				// The loading animation opened above is closed only on a non-zero error code,
				// which is then shown in a message window.
				TeldatiaModuleManager.dataModule.trialService.SendBattleStartPacket(battleHelperIds_, (errorCode) => {
					if(errorCode != 0) {
						LoadingAnimation.Close();
						MessageWindow.OpenByResources(MessageWindowTypeEnum.X, string.Empty, this.dataModule.GetGameText("UNKNOWN_ERROR", errorCode), null, string.Empty, null);
					}
				});
				break;
			case OpenBattleAdjustSystemType.InfiniteBattle:
				List<long> battleHelperIds_I = new List<long>();
				LoadingAnimation.Open(LoadingAnimationType.Battle);
				// On success this mode loads the infinite view itself, passing the service's stage
				// data.
				TeldatiaModuleManager.dataModule.infiniteService.SendBattleStartPacket(battleHelperIds_I, (errorCode)=> {
					if (errorCode != 0) {
						LoadingAnimation.Close();
						NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode, false);
					} else {
						ViewManager.LoadViewNonAutoCloseLoadingAni(Constants.ViewAssetID.INFINITE_EMPTY_VIEW, null, TeldatiaModuleManager.dataModule.infiniteService.infiniteStageData, null);
					}
				});
				break;
			case OpenBattleAdjustSystemType.AngelEyeBossBattle:
				LoadingAnimation.Open(LoadingAnimationType.Battle);
				var teamList = new List<Packet.Partner>();
				// The compacted id list is padded with null up to three entries, so [12, 34] gives
				// [partner 12, partner 34, null].
				for (int i = 0; i < 3; i++)
				{
					if (i < teamMemberIds.Count)
					{
						teamList.Add(TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(teamMemberIds[i]));
					}
					else
						teamList.Add(null);
				}

				// The team is stored and the boss battle coroutine started only after
				// BattleWithHelperProcedule has set the helper.
				Action bossBattle = ()=>{
					TeldatiaModuleManager.dataModule.teamService.team = teamList.ToArray();

					long helperId_ = this.selectedBattleHelper == null ? 0 : this.selectedBattleHelper.BATTLE_HELPER.playerId;
					StartCoroutine(TeldatiaModuleManager.dataModule.angelEyeService.StartBossBattle(helperId_, teamMemberIds));
				};
				this.BattleWithHelperProcedule(bossBattle);
				break;
			default:
				break;
		}

		#endregion // Main mission system battle
	}

	/// <summary>
	/// Returns true, and shows the no-member message, when no id is above 0; an empty list counts
	/// as empty.
	/// </summary>
	private bool IsEmptyTeam(List<long> teamMemberIds_)
	{
		bool teamEmpty = true;
		for (int i = 0; i < teamMemberIds_.Count; i++)
		{
			if (teamMemberIds_[i] > 0)
			{
				teamEmpty = false;
				break;
			}
		}

		if (teamEmpty)
		{
			string title = TeldatiaModuleManager.dataModule.GetGameText("BATTLE_ADJUST_NO_TEAM_MEMBER_TITLE");
			string message = TeldatiaModuleManager.dataModule.GetGameText("BATTLE_ADJUST_NO_TEAM_MEMBER_MESSAGE");
			NewMessageWindow.Basic(title, message);
		}

		return teamEmpty;
	}
	#endregion // OnClick



	/// <summary>
	/// Prepares the battle service for a battle and then runs func_ at once.
	/// </summary>
	private void BattleWithHelperProcedule(Action func_) // 進入戰鬥
	{
		// The helper equipment, treasures, holy treasures, star sum and research fields are reset
		// before each battle.
		TeldatiaModuleManager.dataModule.battleService.BattleHelperEquipments = null;
		TeldatiaModuleManager.dataModule.battleService.BattleHelperTreasures = null;
		TeldatiaModuleManager.dataModule.battleService.BattleHelperHolyTreasures = null;
		TeldatiaModuleManager.dataModule.battleService.BattleHelperStarSum = 0;
		TeldatiaModuleManager.dataModule.battleService.BattleHelperLeagueResearchList = null;

		// The selected helper's data, or null, is stored before func_ runs, so the battle start it
		// triggers sees the current choice.
		if (this.selectedBattleHelper == null)
		{
			TeldatiaModuleManager.dataModule.battleService.UsedBattleHelper = null;
		}
		else
		{
			TeldatiaModuleManager.dataModule.battleService.UsedBattleHelper = this.selectedBattleHelper.BATTLE_HELPER;
		}

		func_();
	}

	/// <summary>
	/// The int values are the mode codes that Initialize reads from the first element of its
	/// parameter list.
	/// </summary>
	public enum OpenBattleAdjustSystemType : int
	{
		mission = 0,
		Arena = 1,
		ArenaDefend = 2,
		TrialTower = 3,
		InfiniteBattle = 4,
		Cobattle = 5,
		AngelEyeBossBattle = 6,
		None = 7,
		/// <summary>
		/// MissionAdventure has the same value as mission, so every mission case above also handles
		/// it.
		/// </summary>
		MissionAdventure = mission
	}
}
