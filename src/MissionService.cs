/*
 * Loads the static mission tables (kingdom, country, node, mission list, mission, plus daily and
 * activity data) once at construction. It keeps the player's progress as a tree of kingdoms,
 * countries, nodes and mission lists, rooted in the init response from the server. A battle runs
 * through it in order: SaveBattleDetail fixes the mission type from the current view,
 * ChangeViewToBattle sends the battle request and opens the battle view, and BattleFinish or a
 * break method returns to the matching mission view. After that, CheckShowWindowsFunc chains the
 * clear banner, the reward window and the failure guide. Progress coroutines fetch kingdom,
 * country, node or mission list data and either replace the matching progress entry or graft a new
 * one into the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

public class MissionService : ServiceBase, IMissionService
{
	private enum SortingValue
	{
		Up = -1,
		Equals = 0,
		Down = 1
	}

	/// <summary>
	/// Set by BackToMissionView and read by OpenUpgradeStrengthWindow, which resets it to false
	/// after opening the failure guide, so the guide appears at most once per lost battle.
	/// </summary>
	private bool isLose;
	private List<KingdomData> kingdomDataList;
	private List<CountryData> countryDataList;
	private List<NodeData> nodeDataList;
	private List<MissionListData> missionListDataList;
	private List<MissionData> missionDataList;
	private List<ActivityData> activityDataList;
	private List<DailyData> dailyDataList;
	/// <summary>
	/// Root of the player's progress tree: MissionProgressInit fills it, the Merge methods append
	/// to its kingdoms list, and every Get...Progress lookup walks it. It is null until the init
	/// response arrives, and MergeNewKingdom uses it directly, so any progress fetch that adds new
	/// entries depends on init having completed.
	/// </summary>
	private MissionProgressInitPacketRes missionProgressInitPacketRes;

	/// <summary>
	/// -1 means no list type has been chosen since start, and GetMainMissionListType turns it into
	/// 0 on first read. The value lives only in memory, unlike the status flag that is saved
	/// alongside it.
	/// </summary>
	private int MainMissionListType = -1;

	/// <summary>
	/// Cache of the last star gather list, paired with the country in nowStatusCountryID.
	/// GetStarGatherList serves from it only when it is non-empty and the country matches, and
	/// GetStartGatherReward clears it so the next read goes to the server.
	/// </summary>
	private List<StarGather> receiveStatus = new List<StarGather>();
	private long nowStatusCountryID = -1;

	/// <summary>
	/// Each Init method first assigns an empty list, so a table that fails to load leaves an empty
	/// list rather than null for the lookups below.
	/// </summary>
	public MissionService()
	{
		InitKingdomDataList();
		InitCountryDataList();
		InitNodeDataList();
		InitMissionListDataList();
		InitMissionDataList();
		InitActivityDataList();
		InitDailyDataList();
	}

	#region BattlePacket 相關

	/// <summary>
	/// BattleType and BattleMissionType are set before a battle starts and read again when it ends,
	/// so they must still describe the same battle when BackToMissionView and GetMissionViewAssetID
	/// run.
	/// </summary>
	public BattleType BattleType { get; set; }
	public MissionType BattleMissionType { get; set; }
	public long BattleID { get; set; }
	public BattleResult BattleResult { get; set; }

	/// <summary>
	/// Decides BattleMissionType from the name of the view currently shown, so it must be called
	/// while the mission view that starts the battle is still current. Tutorial battles skip the
	/// lookup and count as normal missions. Any other view name throws before BattleType is stored.
	/// </summary>
	public void SaveBattleDetail(BattleType _battleType, bool isTutorial = false)
	{
		if (isTutorial)
		{
			BattleMissionType = MissionType.Normal;
		}
		else
		{
			switch (ViewManager.Inst.CurrentView.name)
			{
				case "MissionCountryView":
					BattleMissionType = MissionType.Normal;
					break;
				case "MissionDailyView":
					BattleMissionType = MissionType.Daily;
					break;
				case "MissionActivityView":
					BattleMissionType = MissionType.Activity;
					break;
				default:
					throw new System.NotSupportedException("未知的類型:" + _battleType);
			}
		}

		BattleType = _battleType;
	}

	/// <summary>
	/// Reloads the mission view for the current BattleMissionType on its Stage sub-page for the
	/// given mission, then drops a record from the view stack.
	/// </summary>
	public void BackToStageView(MissionData missionData)
	{
		ViewManager.LoadView(GetMissionViewAssetID(), "Stage", missionData, true);
		ViewManager.RemoveRecordInStack();
	}

	/// <summary>
	/// Builds the battle request, wraps it according to BattleMissionType and sends it. The handler
	/// defined first only runs when the server answers. The request is stored in the battle service
	/// right after sending, and the response joins it there later.
	/// </summary>
	public void ChangeViewToBattle(MissionData missionData, List<long> teamMembers, int battleHelperId)
	{
		Action<BattlePacketRes> changeViewToBattleResponceEvent = (battlePacketRes) =>
		{
			// A negative battleId carries a server error code; nothing is deducted and the view
			// does not change.
			if (battlePacketRes.battleId < 0)
			{
				MessageWindow.OpenServerError(battlePacketRes.battleId);
				//備註:未來問題如果出在移除道具時，道具數量為 0 以下發生，可考慮使用TryRemoveItemByItemId();
				return;
			}

			BattleID = battlePacketRes.battleId;
			SaveBattlePacketResToBattleService(battlePacketRes);

			// Cost is taken from the bag only after the server has accepted the battle. ECoin
			// battles remove the mission's required coin amount and Challenge battles remove one
			// ticket; other types cost nothing here.
			switch (BattleType)
			{
				case BattleType.ECoin:
					TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, missionData.GetRequireECoin());
					break;
				case BattleType.Challenge:
					TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.CHALLENGE_TICKET, 1);
					TeldatiaDebug.LogWarning("MissionService.ChangeViewToBattle()：尚未設定挑戰卷所需數量，暫定1！");
					break;
				default:
					break;
			}

			//1.負責將隊伍加上幫手
			List<Partner> team = TeldatiaModuleManager.dataModule.teamService.team.ToList();

			// The team always gains exactly one extra slot: the first helper partner when the
			// response has one, otherwise null, so later code can rely on the helper position
			// existing. Helper equipment and star sum are assigned whenever a helper exists, while
			// treasures, holy treasures and research are assigned only when present.
			if (battlePacketRes.rivalPartnerInfo != null)
			{
				if (battlePacketRes.rivalPartnerInfo.partnerDatas != null && battlePacketRes.rivalPartnerInfo.partnerDatas.Count > 0)
				{
					team.Add(battlePacketRes.rivalPartnerInfo.partnerDatas[0]);

					TeldatiaModuleManager.dataModule.battleService.BattleHelperEquipments = battlePacketRes.rivalPartnerInfo.equipments;
					if (battlePacketRes.rivalPartnerInfo.treasures != null)
					{
						TeldatiaModuleManager.dataModule.battleService.BattleHelperTreasures = battlePacketRes.rivalPartnerInfo.treasures;
					}
						
					// 幫手神器
					if (battlePacketRes.rivalPartnerInfo.holyTreasures != null)
					{
						TeldatiaModuleManager.dataModule.battleService.BattleHelperHolyTreasures = battlePacketRes.rivalPartnerInfo.holyTreasures;
					}
					//幫手評價
					TeldatiaModuleManager.dataModule.battleService.BattleHelperStarSum = battlePacketRes.rivalPartnerInfo.starSum;
					//幫手神器、英雄研究
					if (battlePacketRes.rivalPartnerInfo.leagueResearchs != null) {
						TeldatiaModuleManager.dataModule.battleService.BattleHelperLeagueResearchList = battlePacketRes.rivalPartnerInfo.leagueResearchs;
					}
				}
				else
				{
					team.Add(null);
				}
			}
			else
			{
				team.Add(null);
			}

			//2.存取隊伍資訊到TeamService中
			TeldatiaModuleManager.dataModule.teamService.team = team.ToArray();
			//3.正式切頁的部分
			CommonBattleInfo info = new CommonBattleInfo(CommonBattleType.Battle, missionData);
			info.team = team.ToArray();
			//save missiondata with battle
			TeldatiaModuleManager.dataModule.battleService.mMissionData = missionData;
			ViewManager.LoadView("BattleView", info);
			ViewManager.ClearPrevViewIds();
		};

		#region 依BattleMissionType使用相對應封包格式請求戰鬥資料

		#region 初始化

		// Request core shared by all three mission types; the daily and activity packets hold this
		// same object rather than a copy.
		BattlePacket _battlePacket = new BattlePacket();
		_battlePacket.missionId = missionData.id;
		_battlePacket.type = (int)BattleType;

		// Only a positive helper id is sent; zero or negative leaves the packet's default.
		if (battleHelperId > 0)
			_battlePacket.battleHelperId = battleHelperId;

		_battlePacket.partnerIDs.AddRange(teamMembers);

		// Stays null if a daily or activity lookup fails, which stops the send below.
		object packet = null;

		#region Packet區塊
		Action setDailyPacket = () =>
		{
			// Daily battles are keyed by the mission's own mission list, looked up in the daily
			// table by that list id.
			DailyData dailyData = GetDailyDataByMissionListId(missionData.belong.id);
			if (dailyData == null)
			{
				TeldatiaDebug.LogWarning("MissionService.ChangeViewToBattle.setDailyPacket()：Settings找不到符合的每日任務！missionData.id" + "「" + missionData.id + "」");
				return;
			}
			packet = new DailyBattlePacket()
			{
				dailyDataId = dailyData.id,
				battlePacket = _battlePacket
			};
		};

		Action setActivityPacket = () =>
		{
			// Activity battles are keyed by the node two levels up (mission to mission list to
			// node), matched against each activity's node.
			ActivityData activityData = GetActivityDataByNodeId(missionData.belong.belong.id);
			if (activityData == null)
			{
                TeldatiaDebug.LogWarning("MissionService.ChangeViewToBattle.setActivityPacket()：Settings找不到符合的活動任務！missionData.id" + "「" + missionData.id + "」");
				return;
			}
			packet = new ActivityBattlePacket()
			{
				activityDataId = activityData.id,
				battlePacket = _battlePacket
			};
		};
		#endregion
		#endregion
		switch (BattleMissionType)
		{
			case MissionType.Normal:
				packet = _battlePacket;
				break;
			case MissionType.Daily:
				setDailyPacket();
				break;
			case MissionType.Activity:

				// Activity view battles whose mission list is one of the daily kinds still use the
				// daily wrapper; every other activity mission goes through the activity table.
				if (ExtMissionListData.IsType_Daily(missionData.belong)
					|| ExtMissionListData.IsType_DailyExploreNormal(missionData.belong)
					|| ExtMissionListData.IsType_DailyTime(missionData.belong))
                {
					setDailyPacket();
                }
				else
				{
					setActivityPacket();
				}
				break;
			default:
				throw new System.NotSupportedException("未知的類型：" + BattleMissionType);
		}

		if (packet == null)
		{
			TeldatiaDebug.LogWarning("MissionService.ChangeViewToBattle()：每日或活動有填表錯誤的部分，所以不傳戰鬥封包 return！");
			return;
		}

		// The request goes out before SaveBattlePacketToBattleService, whose ClearData wipes the
		// battle service's earlier state and then stores this request for a re-battle after
		// reload.
		View.SendPacketToServer<BattlePacketRes>(packet, changeViewToBattleResponceEvent, PacketType.BattlePacketRes, false);
		SaveBattlePacketToBattleService(_battlePacket);
		#endregion
	}

	/// <summary>
	/// Reports a win for the current battle id with a fixed rank. On the response it stores the
	/// result in the battle service, tells the tutorial the mission is done and opens the battle
	/// result view. The mission is stored before sending so the handler reads the right one.
	/// </summary>
	protected void SendResultPacket(MissionData missionData)
	{
		IBattleService _battleSevice = TeldatiaModuleManager.dataModule.battleService;
		INetworkModule networkModule = TeldatiaModuleManager.networkModule;

		_battleSevice.mMissionData = missionData;

		BattleResultPacket resultPacket = new BattleResultPacket()
		{
			battleId = _battleSevice.battleId,
			rank = 7,
			result = Constants.BattleResultType.Win
		};


		networkModule.AddPacketHandler<BattleResultPacketRes>((resPacket) =>
		{
			// 保存 BattleResultPacketRes
			_battleSevice.mBattleResultPacketRes = resPacket;

			TutorialManager.OnMissionCompleted(_battleSevice.mMissionData);
			TeldatiaModuleManager.guiModule.ChangeViewToBattleResult(false);
		});

		networkModule.SendPacket(resultPacket, true);
	}

	/// <summary>
	/// PVE戰鬥中斷
	/// <summary>
	public void BattleBreak()
	{
		//更新進度
		this.BattleResult = BattleResult.Quit;
		// Quitting still refreshes progress: UpdateProgress runs with isLose false, so the mission
		// list is fetched again before returning to the mission view. The Quit result set above
		// makes CheckShowWindowsFunc skip all result windows afterwards.
		Action endBreakFunc = () =>
		{
			//回到關卡頁
			BackToMissionView(false, null);
		};
		ViewManager.Inst.StartCoroutine(UpdateProgress(TeldatiaModuleManager.dataModule.battleService.mMissionData.belong, false, endBreakFunc));
	}

	/// <summary>
	/// PVP戰鬥中斷
	/// <summary>
	public void CobattleBreak()
	{
		//更新進度
		this.BattleResult = BattleResult.Quit;
		// Same as BattleBreak, but progress is refreshed for the co-battle mission's list, and
		// control then goes to the co-battle view instead of the mission view.
		Action endBreakFunc = () =>
		{
			//回到關卡頁
			TeldatiaModuleManager.guiModule.ChangeViewToCobattleUIView();
		};
		ViewManager.Inst.StartCoroutine(UpdateProgress(TeldatiaModuleManager.dataModule.cobattleService.battleCobattleMissionData.mission.belong, false, endBreakFunc));
	}

	/// <summary>
	/// Passes straight to BackToMissionView; with a null mission the normal view opens at the last
	/// visited node instead of a stage page.
	/// </summary>
	public void BattleFinish(bool isLose, MissionData missionData = null)
	{
		BackToMissionView(isLose, missionData);
	}

	/// <summary>
	/// Coroutine that refreshes progress after a battle and then calls endFunc; a lost battle skips
	/// all fetching. Otherwise it waits for the mission list's progress and, when that list is
	/// complete, not a raid and has successors, fetches each successor. Same-kingdom successors are
	/// fetched through their node, other-kingdom successors through a whole kingdom, at most once
	/// per kingdom. For example, successors in the current kingdom A and in kingdom B twice trigger
	/// one node fetch and one kingdom fetch for B.
	/// </summary>
	public IEnumerator UpdateProgress(MissionListData missionListData, bool isLose, Action endFunc = null, bool isRaid = false)
	{
		if(!isLose)
		{
			//顯示loading動畫
			LoadingAnimation.Open(LoadingAnimationType.NoMask);

			//取得本關卡任務列表的進度
			yield return ViewManager.Inst.StartCoroutine(GetMissionListPacket(missionListData.id));

			//檢查通關狀態
			//改為任務單位判斷就要更新所在關卡進度
			if (ExtMissionListData.IsMissionComplete(missionListData) && !isRaid && missionListData.nextMissionList != null)
			{
				//1.1取得下一關任務列表的進度
				KingdomData currentKingdomData = missionListData.belong.belong.belong;
				// Records kingdoms already fetched in this run, because several successors in one
				// neighbouring kingdom would otherwise each reload it.
				List<long> updateKingdomIds = new List<long>();

				foreach (string missionListId in missionListData.nextMissionList)
				{
					// Successor ids are stored as strings in the table, and ids with no static
					// entry are skipped. A non-numeric id would throw from long.Parse.
					MissionListData nextMissionListData = GetMissionListData(long.Parse(missionListId));
					if (nextMissionListData == null)
					{
						continue;
					}

					KingdomData nextKingdomData = nextMissionListData.belong.belong.belong;

					//如果下一關的任務要取得的國家與現在國家相同
					if (currentKingdomData.id == nextKingdomData.id)
					{
						//重新取得下一關的封包【會拿到現在國家底下的節點】
						yield return ViewManager.Inst.StartCoroutine(GetNodePacket(nextMissionListData.belong.id));
					}
					//否則，為跨國
					else
					{
						//但跨國於同世界(訂書機效果，取完現在的國家後還會取到隔壁的，跨個兩三個國可能就跨出現在所在的世界了)
						if(updateKingdomIds.Contains(nextKingdomData.id))
						{
							continue;
						}

						updateKingdomIds.Add(nextKingdomData.id);

						//重新取得下一關的封包
						yield return ViewManager.Inst.StartCoroutine(GetKingdomPacket(nextKingdomData.id));
					}
				}
			}

			//隱藏loading動畫
			LoadingAnimation.Close();

			//進度更新結束
			if(endFunc != null)
			{
				endFunc();
			}
		}
		//進度更新結束
		else if (endFunc != null)
		{
			endFunc();
		}
	}

	/// <summary>
	/// Remembers the loss for the failure guide, then reloads the mission view for
	/// BattleMissionType. Daily and activity loads pass an end function that opens the bonus window
	/// from the stored battle result and then clears that result, so a reward is shown only once.
	/// </summary>
	private void BackToMissionView(bool isLose, MissionData missionData)
	{
		this.isLose = isLose;

		ViewManager.ClearPrevViewIds();

		string missionViewAssetID = GetMissionViewAssetID();

		switch (BattleMissionType)
		{
			case MissionType.Normal:
				// Without a mission, the view opens with no sub-page on the last visited node,
				// small if one was saved and large otherwise; with a mission, it opens the Stage
				// page for that mission.
				ViewManager.LoadViewNonAutoCloseLoadingAni(missionViewAssetID, missionData == null ? null : "Stage", missionData == null ? TeldatiaModuleManager.dataModule.missionService.GetLastNodeData((int)NodeType.Dontcare) : missionData);
				break;
			case MissionType.Daily:
				Action dailyLoadViewEndFunc = () =>
				{
					BattleResultPacketRes finalBattleResultPacketRes = TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes;
					OpenBattleBonus(finalBattleResultPacketRes);
					TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes = null;
				};

				if (missionData == null)
				{
					ViewManager.LoadView(missionViewAssetID, null, null, dailyLoadViewEndFunc);
				}
				else
				{
					ViewManager.LoadView(missionViewAssetID, "Stage", missionData, dailyLoadViewEndFunc);
				}

				break;
			case MissionType.Activity:
				Action activityLoadViewEndFunc = () =>
				{
					BattleResultPacketRes finalBattleResultPacketRes = TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes;
					OpenBattleBonus(finalBattleResultPacketRes);
					TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes = null;
				};

				// LastActivityData is null when no activity was open, and then the view opens
				// without one. With a remembered activity, a null mission returns to that
				// activity's MissionList page. A given mission instead opens its Stage page with
				// no end function, so this path opens no bonus window.
				if (MissionActivityView.LastActivityData == null)
				{
					ViewManager.LoadView(missionViewAssetID, missionData == null ? null : "Stage", null, activityLoadViewEndFunc);
				}
				else
				{
					if (missionData == null)
					{
						ViewManager.LoadView(missionViewAssetID, "MissionList", MissionActivityView.LastActivityData, activityLoadViewEndFunc);
					}
					else
					{
						ViewManager.LoadView(missionViewAssetID, "Stage", missionData, null);
					}
				}

				break;
			default:
				throw new System.NotSupportedException("未知的類型：" + BattleMissionType);
		}
	}

	/// <summary>
	/// Entry point for the post-battle window chain: clear banner, then reward window, then failure
	/// guide, each opened from the previous one's end function. A quit battle only resets the
	/// result to None. A missing battle result goes straight to the failure guide check.
	/// </summary>
	public void CheckShowWindowsFunc()
	{
		ViewManager.RemoveEndFunc();

		//防止任務問題導致有錯
		if (BattleResult == BattleResult.Quit)
		{
			//濾網重置
			BattleResult = BattleResult.None;
			return;
		}

		//battleResultPacketRes == null 用於初始化時，會讀取被初始化前的角色慣性狀態
		BattleResultPacketRes finalBattleResultPacketRes = TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes;

		if (finalBattleResultPacketRes == null) 
		{
			OpenBattleBonus(finalBattleResultPacketRes);
			return;
		}

		OpenMissionClearBannerUI(finalBattleResultPacketRes);
	}

	/// <summary>
	/// 任務通關的提示視窗
	/// </summary>
	/// <param name="battleResultPacketRes"></param>
	private void OpenMissionClearBannerUI(BattleResultPacketRes battleResultPacketRes)
	{
		// Every early exit still continues with OpenBattleBonus, so skipping the banner never
		// skips the reward window. The banner needs all of the following: a stored mission that is
		// the last of its list, a main or boss list type, tutorial progress at or past the banner
		// threshold, and an active beginner mission button with unfinished beginner missions.
		MissionData missionData = TeldatiaModuleManager.dataModule.battleService.mMissionData;
		if (missionData == null)
		{
			OpenBattleBonus(battleResultPacketRes);
			return;
		}

		//未在最後一關
		if (missionData.progress + 1 < missionData.belong.missionGroup.Length)
		{
			// For example, in a list of 5 missions, progress 3 gives 4 < 5 and returns here, while
			// progress 4 gives 5 < 5, which is false, so only the final mission reaches the
			// banner.
			OpenBattleBonus(battleResultPacketRes);
			return;
		}

		//只有主線和支線有通關時掛起視窗
		if (missionData.belong.type != (int)MissionEnum.MissionType.MissionMeun && missionData.belong.type != (int)MissionEnum.MissionType.Boss)
		{
			OpenBattleBonus(battleResultPacketRes);
			return;
		}

		//新手期的主線不彈出通關提示
		if (TeldatiaModuleManager.dataModule.tutorialService.progress < TutorialManager.Inst.missionClearBannerProgress)
		{
			OpenBattleBonus(battleResultPacketRes);
			return;
		}

		// BeginMissionCount returns a pair read as [finished, total]; the banner shows only while
		// total is positive and finished is below it, for example 3 of 8.
		var missionGorup = TeldatiaModuleManager.dataModule.beginnerMissionService.BeginMissionCount();
		var finished = missionGorup[0];
		var total = missionGorup[1];

		Action endFunc = () =>
		{
			OpenBattleBonus(battleResultPacketRes);
		};

		if (TeldatiaModuleManager.dataModule.beginnerMissionService.CheckButtenStatus() == activityBannerStatus.active && total > 0 && finished < total)
		{
			MissionClearBannerUI.OpenByResource(finished, total, endFunc);
		}
		else
		{
			endFunc();
		}

	}

	/// <summary>
	/// Shows the reward window only when the stored mission's list is now complete and the result
	/// carries a non-empty bonus. In every case the failure guide check runs afterwards, either
	/// directly or when the reward window closes.
	/// </summary>
	private void OpenBattleBonus(BattleResultPacketRes battleResultPacketRes)
	{
		Action endFunc = () =>
		{
			OpenUpgradeStrengthWindow();
		};
		//battleResultPacketRes == null 用於初始化時，會讀取被初始化前的角色慣性狀態
		if (battleResultPacketRes == null)
		{
			endFunc();
			return;
		}

		MissionData missionData = TeldatiaModuleManager.dataModule.battleService.mMissionData;

		//如果任務階段成功破關時，跳出獎勵視窗

		if (missionData != null && ExtMissionListData.IsMissionComplete(missionData.belong) && battleResultPacketRes.bouns != null && (battleResultPacketRes.bouns.IsEmpty() == false))
		{
			RewardWindow.OpenByResources(battleResultPacketRes.bouns, endFunc);
		}
		else
		{
			endFunc();
		}
	}

	/// <summary>
	/// A closeTime of zero or less means no travelling store appeared, and nothing happens.
	/// Otherwise the end time is saved first so that IsTravelStoreOpen sees it, and the prompt's go
	/// button switches to the travel store pane.
	/// </summary>
	public void OpenTravelStoreTipWindow(long businessStoreId, long closeTime)
	{
		if (closeTime <= 0)
			return;

		//紀錄旅行商人於本次任務所經過的時間
		TeldatiaModuleManager.dataModule.storeService.SaveTravelStoreEndTime(businessStoreId, closeTime);

		//有旅行商人
		if (TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen())
		{
			TeldatiaModuleManager.audioMoule.PlaySE("se_comm_traveler");

			//開啟旅行商人的提示訊息
			Action goToBtnEndFunc = () =>
			{
				TeldatiaModuleManager.guiModule.ChangeViewToStorePane(Packet.Store.StoreType.Travel);
			};

			NewMessageWindow.Subtitle(
				TeldatiaModuleManager.dataModule.GetGameText("TRAVEL_STORE_TITLE"),
				TeldatiaModuleManager.dataModule.GetGameText("TRAVEL_STORE_TIP_MESSAGE"),
				TeldatiaModuleManager.dataModule.GetGameText("TRAVEL_STORE_TIME_MESSAGE", ParameterData.Find(ParameterEnum.STAY_TIME_FOR_BUSINESSMAN)),
				false, goToBtnEndFunc, null,
				TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_BUTTON_TO_TRAVEL_STORE"),
				TeldatiaModuleManager.dataModule.GetGameText("TRAVEL_STORE_WAIT"),
				false);

			TeldatiaDebug.LogWarning("MissionService.BackToMissionView().loadViewEndFunc() : 尚未處理跑馬燈提示(不循環顯示)！");
			TeldatiaDebug.LogWarning("MissionService.BackToMissionView().loadViewEndFunc()：有旅行商人就不再彈出戰力引導視窗 (暫訂)，旅行商人視窗需壓在最前面！");
		}
	}

	private void OpenUpgradeStrengthWindow()
	{
		if (this.isLose)
		{
			GuideWindow.OpenBattleFailGuideWindow();
			this.isLose = false;
		}
	}
		
	#endregion
	#region Merge

	/// <summary>
	/// Applies battle rewards to the bag in a fixed order: the bonus acquisition, the item package,
	/// money through AddItem with false, partner crystals through AddItems with true, then the
	/// three-star reward when present. A null result changes nothing.
	/// </summary>
	public void MergeBattleResultPacketResReward(BattleResultPacketRes battleResultPacketRes)
	{
		if (battleResultPacketRes == null)
		{
			return;
		}

		//take care addACQ first
		dataModule.bagService.AddAcquisition(battleResultPacketRes.bouns);

		//合併奬勵到背包
		dataModule.bagService.AddPackage(battleResultPacketRes.items);
		//合併金幣
		if (battleResultPacketRes.money != null)
		{
			//關卡勝利獎勵金幣會和時間遊戲獎勵金幣混淆，使用addItem(default=> add)
			dataModule.bagService.AddItem(battleResultPacketRes.money, false);

		}
			
		//將角色碎片合併回背包
		dataModule.bagService.AddItems (battleResultPacketRes.partnerCrystals, true);

		// 合併封包獲得的三星專屬獎勵到背包
		if (battleResultPacketRes.threeStarTreasure != null)
        {
			dataModule.bagService.AddAcquisition(battleResultPacketRes.threeStarTreasure);
		}
	}

	/// <summary>
	/// Adds the player exp first. When partner exp is positive, the same amount goes to every
	/// non-null team slot except index 3. For example, a five-slot team with slot 4 null gives exp
	/// to slots 0, 1 and 2 only.
	/// </summary>
	public void MergeBattleResultPacketResExp(BattleResultPacketRes battleResultPacketRes)
	{
		if (battleResultPacketRes == null)
		{
			return;
		}

		//玩家
		TeldatiaModuleManager.dataModule.playerService.AddExp(battleResultPacketRes.exp);

		if (battleResultPacketRes.partnerExp > 0)
		{
			// 要角經驗值 整隊都有拿到 改成迴圈增加全隊人員的經驗值
			//隊伍
			Partner[] teams = TeldatiaModuleManager.dataModule.teamService.team;

			if (teams != null && teams.Length > 0)
			{
				for (int i = 0; i < teams.Length; i++)
				{
					// 跳過主角及NULL
					if (teams[i] != null && i != 3)
					{
						Partner partner = teams[i];

						dataModule.partnerService.AddPartnerExpByID(partner.id, battleResultPacketRes.partnerExp);
					}
				}
			}
		}
	}

	#endregion

	#region 暫存資訊(For 重新整理後的重新戰鬥)

	public void SaveBattlePacketToBattleService(BattlePacket bp)
	{
		// ClearData runs before the new request is stored, so data from the previous battle does
		// not mix with this one.
		TeldatiaModuleManager.dataModule.battleService.ClearData();
		TeldatiaModuleManager.dataModule.battleService.mBattlePacket = bp;
	}

	public void SaveBattlePacketResToBattleService(BattlePacketRes bpr)
	{
		TeldatiaModuleManager.dataModule.battleService.mBattlePacketRes = bpr;
	}

	#endregion

	#region 頁面有關

	/// <summary>
	/// Maps BattleMissionType to the view asset name. These are the same names SaveBattleDetail
	/// matches, so the round trip returns to the view the battle started from.
	/// </summary>
	public string GetMissionViewAssetID()
	{
		switch (BattleMissionType)
		{
			case MissionType.Normal:
				return "MissionCountryView";
			case MissionType.Daily:
				return "MissionDailyView";
			case MissionType.Activity:
				return "MissionActivityView";
			default:
				throw new System.NotSupportedException("未知的類型：" + BattleMissionType);
		}
	}


	#endregion

	#region 設定檔讀取

	private void InitKingdomDataList()
	{
		kingdomDataList = new List<KingdomData>();
		KingdomData[] kingdomDatas = TeldatiaModuleManager.dataModule.LoadSourceData<KingdomData>();
		if (kingdomDatas == null)
		{
			return;
		}

		//排除測試關卡
		//任何時候不要在GetKingdomDataList時排除
		//理由，可能會無法取得到正確的關卡資料，導致UI顯示不正常，因節點未解鎖，所以要額外處理
		kingdomDataList = kingdomDatas.Where(x => x.id != 1099999999L).ToList();
	}
	
	private void InitCountryDataList()
	{
		countryDataList = new List<CountryData>();
		CountryData[] countryDatas = TeldatiaModuleManager.dataModule.LoadSourceData<CountryData>();
		if (countryDatas == null)
		{
			return;
		}

		countryDataList = countryDatas.ToList();
	}

	private void InitNodeDataList()
	{
		nodeDataList = new List<NodeData>();
		NodeData[] nodeDatas = TeldatiaModuleManager.dataModule.LoadSourceData<NodeData>();
		if (nodeDatas == null)
		{
			return;
		}

		nodeDataList = nodeDatas.ToList();
	}

	private void InitMissionListDataList()
	{
		missionListDataList = new List<MissionListData>();
		MissionListData[] missionListDatas = TeldatiaModuleManager.dataModule.LoadSourceData<MissionListData>();
		if (missionListDatas == null)
		{
			return;
		}

		missionListDataList = missionListDatas.ToList();
	}

	private void InitMissionDataList()
	{
		missionDataList = new List<MissionData>();
		MissionData[] missionDatas = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>();
		if (missionDatas == null)
		{
			return;
		}

		missionDataList = missionDatas.ToList();
	}

	private void InitActivityDataList()
	{
		activityDataList = new List<ActivityData>();
		ActivityData[] activityDatas = TeldatiaModuleManager.dataModule.LoadSourceData<ActivityData>();
		if (activityDatas == null)
		{
			return;
		}

		activityDataList = activityDatas.ToList();
	}

	private void InitDailyDataList()
	{
		dailyDataList = new List<DailyData>();
		DailyData[] dailyDatas = TeldatiaModuleManager.dataModule.LoadSourceData<DailyData>();
		if (dailyDatas == null)
		{
			return;
		}
		dailyDataList = dailyDatas.ToList();
	}

	public List<KingdomData> GetKingdomDataList()
	{
		return kingdomDataList;
	}

	public List<CountryData> GetCountryDataList()
	{
		return countryDataList;
	}

	public List<NodeData> GetNodeDataList()
	{
		return nodeDataList;
	}

	/// <summary>
	/// Returns a new list on each call, holding only the activities ExtActivityData.IsShow accepts
	/// at this moment; the stored table is unchanged.
	/// </summary>
	public List<ActivityData> GetActivityDataList()
	{
		#region 關卡進入判斷

		List<ActivityData> shownActivities = new List<ActivityData>();

		foreach (var activity in activityDataList)
		{
			//取得此時間是否可以開啟
			if (!ExtActivityData.IsShow(activity))
				continue;

			shownActivities.Add(activity);
		}

		#endregion

		return shownActivities;
	}

	/// <summary>
	/// A daily is open when any of its opening intervals qualifies: intervals without weeks count
	/// as always open, and intervals with weeks must report IsOpening. Test dailies, closed dailies
	/// and dailies without opening hours never appear. The break after adding keeps each daily in
	/// the result at most once.
	/// </summary>
	public List<DailyData> GetDailyDataList()
	{
		#region 關卡進入判斷

		List<DailyData> openDailies = new List<DailyData>();

		foreach (var daily in dailyDataList)
		{
			//測試者附加關卡，不參與關卡列表
			if (daily.type.Equals(DailyData.DailyTestEnum.Test)) continue;
			if (daily.state.Equals(DailyData.DailyState.Close)) continue;
			if (daily.openingHours == null) continue;

			foreach (var interval in daily.openingHours)
			{
				//1.無時間約束(requireTime = none)
				if (interval.weeks == null && interval.startDateTime == "-1" && interval.startTime == "-1")
				{
					// An interval with no weeks and both start values "-1" is treated as malformed
					// and ignored, not counted as always open.
					TeldatiaDebug.LogWarning("MissionService.GetDailyDataList()：表格時間格式有誤！IntervalData" + "「" + interval.id + "」");
					continue;
				}

				if (interval.weeks == null)
				{
					openDailies.Add(daily);
					break;
				}
				//2.有時間約束(requireTime != none)
				else
				{
					//取得此時間是否可以開啟
					if (!interval.IsOpening()) continue;

					openDailies.Add(daily);
					break;
				}
			}
		}

		#endregion

		return openDailies;
	}

	/// <summary>
	/// Returns the first daily whose mission list id matches, or null when none does.
	/// </summary>
	public DailyData GetDailyDataByMissionListId(long missionListId)
	{
		return this.dailyDataList.FirstOrDefault(x => x.missionListData.id.Equals(missionListId));
	}

	public ActivityData GetActivityDataByNodeId(long nodeId)
	{
		return this.activityDataList.FirstOrDefault(x => x.nodeData.id.Equals(nodeId));
	}

	/// <summary>
	/// A zero or negative id falls back to a fixed default country id, so LastCountryData and the
	/// progress lookups always query some country; an unknown positive id returns null.
	/// </summary>
	public CountryData GetCountryData(long countryId)
	{
		if(countryId <= 0)
		{
			countryId = 1100000001L;
		}

		return countryDataList.FirstOrDefault(x => x.id == countryId);
	}

	public NodeData GetNodeData(long nodeId)
	{
		return nodeDataList.FirstOrDefault(x => x.id == nodeId);
	}

	public MissionListData GetMissionListData(long missionListId)
	{
		return missionListDataList.FirstOrDefault(x => x.id == missionListId);
	}

	public MissionData GetMissionData(long missionId)
	{
		return missionDataList.FirstOrDefault(x => x.id == missionId);
	}

	// 取得隊長
	public Partner GetTeamLeaderPartner()
    {
		// The first id of the saved MissionTeam array is the leader. An empty or missing array, or
		// a leader the player no longer owns, falls back to a fixed default partner id.
		long[] teams = TeldatiaModuleManager.playerPrefsModule.GetLongArray("MissionTeam");

		if (teams == null || teams.Length <= 0)
        {
			//回傳預設主頭
			return TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(2101000001L);
		}
		else
        {
			Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(teams[0]);

			//如果為null，表示玩家的隊長已經解雇，回傳預設主頭
			if (partner == null)
			{
				//回傳預設主頭
				return TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(2101000001L);
			}
			else
			{
				return partner;
			}
		}
	}
	#endregion

	#region 玩家進度相關
	public void SaveLastNodeId(long nodeId)
	{
		TeldatiaModuleManager.playerPrefsModule.SetLong("LastNodeId", nodeId);
		// Removing the small node entry makes GetLastNodeData read it back as 0, turn that into
		// -1, and fall back to this large node for Dontcare.
		TeldatiaModuleManager.playerPrefsModule.DeleteKey("LastSmallNodeId");
	}

	public void SaveLastSmallNodeId(long smallNodeId)
	{
		TeldatiaModuleManager.playerPrefsModule.SetLong("LastSmallNodeId", smallNodeId);
	}

	/// <summary>
	/// Player prefs return 0 for a missing key, so 0 means never saved. A missing large node falls
	/// back to the first tutorial node during the first-node tutorial, and otherwise to
	/// MasterNodeID, which is -1 when no main story remains. For example, with a large node saved
	/// and no small node, Dontcare returns the large node; if both are -1 the result is null.
	/// </summary>
	public NodeData GetLastNodeData(int nodeType)
	{
		long lastNodeId = TeldatiaModuleManager.playerPrefsModule.GetLong("LastNodeId");
		if(lastNodeId == 0)
		{
			if (dataModule.tutorialService.isFirstNodeTutorial)
			{
				lastNodeId = ParameterData.Find(ParameterEnum.FIRST_NODE_ID);
			}
			else
			{
				lastNodeId = MasterNodeID;
			}
		}

		long lastSmallNodeId = TeldatiaModuleManager.playerPrefsModule.GetLong("LastSmallNodeId");
		if(lastSmallNodeId == 0)
		{
			lastSmallNodeId = -1;
		}

		//防呆
		if (lastNodeId == -1 && lastSmallNodeId == -1)
		{
			return null;
		}

		switch(nodeType)
		{
			case (int)NodeType.LargeNode:
				return GetNodeData(lastNodeId);
			case (int)NodeType.SnallNode:
				return GetNodeData(lastSmallNodeId);
			case (int)NodeType.Dontcare:
				if (lastSmallNodeId == -1)
				{
					return GetNodeData(lastNodeId);
				}
				else
				{
					return GetNodeData(lastSmallNodeId);
				}
			default:
				throw new System.NotSupportedException("傳入未知的nodeType類型 = " + nodeType + " (0=大關卡 1=小關卡 2= 兩者皆可)");
		}
	}

	/// <summary>
	/// 剛解鎖的國家
	/// </summary>
	public long LastCountryID
	{
		get
		{
			// 因初始化大關資訊封包會取得新解鎖的小關卡資訊
			// 會與舊有的資料重複，造成相關多開的窗口要開兩次，
			// 所以把此項記錄初始化，等首次解鎖的小關卡已被取走將補回，取其尚未解鎖新國家關卡並回吐到PopUpGetNewMissionWindows中
			long countryId = TeldatiaModuleManager.playerPrefsModule.GetLong("LastCountryId");
            if (countryId == 0)
            {
                // With no saved country, the result is the country of the node whose id equals the
                // FIRST_NODE_ID parameter, so that node must exist in the node table.
                return nodeDataList.FirstOrDefault(x => x.id == ParameterData.Find(ParameterEnum.FIRST_NODE_ID)).belong.id;
            }
            else
            {
                return countryId;
            }
        }
		set
		{
			TeldatiaModuleManager.playerPrefsModule.SetLong("LastCountryId", value);
		}
	}

	/// <summary>
	/// 剛解鎖的國家
	/// </summary>
	public CountryData LastCountryData
	{
		get
		{
			return GetCountryData(LastCountryID);
		}
	}

	#endregion

	#region 封包
	// 是否初始化
	public bool IsMissionProgressInit { get; private set; }

	/// <summary>
	/// Clears the cached progress and marks it uninitialised before sending. IsMissionProgressInit
	/// then stays false until the response handler stores the new tree, so callers can poll that
	/// flag.
	/// </summary>
	public void MissionProgressInit()
	{
		//1.清空暫存
		missionProgressInitPacketRes = null;
		IsMissionProgressInit = false;

		//2下封包去拿
		Action<MissionProgressInitPacketRes> missionProgressInitResponceEvent = (_missionProgressInitPacketRes) =>
		{
			missionProgressInitPacketRes = _missionProgressInitPacketRes;
			IsMissionProgressInit = true;
		};

		INetworkModule networkModule = TeldatiaModuleManager.networkModule;
		networkModule.AddPacketHandler<MissionProgressInitPacketRes>(missionProgressInitResponceEvent);

		MissionProgressInitPacket packet = new MissionProgressInitPacket();

		networkModule.SendPacket(packet, false);
	}

	/// <summary>
	/// Coroutine that sends the request, then yields once per frame until the handler flips the
	/// flag, so a caller that yields on it resumes only after the data is merged. A negative error
	/// code shows an error window and leaves progress as it was. Otherwise the kingdom's progress
	/// is replaced in place or added as a new kingdom.
	/// </summary>
	public IEnumerator GetKingdomPacket(long _kingdomId)
	{
		//判斷是否已送封包(true = 沒有送過封包)
		bool isSendToServer = true;

		FindKingdomPacketRes findKingdomPacketRes = null;

		Action<FindKingdomPacketRes> findKingdomResponceEvent = (_findKingdomPacketRes) =>
		{
			findKingdomPacketRes = _findKingdomPacketRes;
			isSendToServer = false;
		};

		FindKingdomPacket findKingdomPacket = new FindKingdomPacket();

		findKingdomPacket.kingdomId = _kingdomId;

		View.SendPacketToServer<FindKingdomPacketRes>(findKingdomPacket, findKingdomResponceEvent, false);

		while (isSendToServer)
		{
			yield return null;
		}

		//有誤直接return
		if (findKingdomPacketRes.errorCode < 0)
		{
			MessageWindow.OpenServerError(findKingdomPacketRes.errorCode);
			yield break;
		}

		Kingdom kingdom = GetKingdomProgress(_kingdomId);

		if (kingdom == null)
		{
			MergeNewKingdom(findKingdomPacketRes.kingdom);
		}
		else
		{
			kingdom.Replace(findKingdomPacketRes.kingdom);
		}
	}

	/// <summary>
	/// Types 1 and 2 request only missing data: if this country already has progress, the coroutine
	/// ends without sending. Other types always fetch. The rest works like GetKingdomPacket,
	/// attaching a new country under its kingdom through MergeNewCountry.
	/// </summary>
	public IEnumerator GetCountryPacket(long _countryId, int _type)
	{
		Country country = GetCountryProgress(_countryId);

		//1.強行缺值請求
		//2.請求國家任務列表
		if (_type == 1 || _type == 2)
		{
			//沒請過封包=錯誤使用不處理
			if (country != null) yield break;
		}

		//判斷是否已送封包(true = 沒有送過封包)
		bool isSendToServer = true;

		FindCountryPacketRes findCountryPacketRes = null;

		Action<FindCountryPacketRes> findCountryResponceEvent = (_findCountryPacketRes) =>
		{
			findCountryPacketRes = _findCountryPacketRes;
			isSendToServer = false;
		};

		FindCountryPacket findCountryPacket = new FindCountryPacket();
		findCountryPacket.countryId = _countryId;
		findCountryPacket.type = _type;

		View.SendPacketToServer<FindCountryPacketRes>(findCountryPacket, findCountryResponceEvent, false);

		while (isSendToServer)
		{
			yield return null;
		}

		//有誤直接return
		if (findCountryPacketRes.errorCode < 0)
		{
			MessageWindow.OpenServerError(findCountryPacketRes.errorCode);
			yield break;
		}

		if (country == null)
		{
			MergeNewCountry(findCountryPacketRes.country);
		}
		else
		{
			country.Replace(findCountryPacketRes.country);
		}
	}

	/// <summary>
	/// Unlike the other fetches, this yields one frame and returns without waiting for the answer,
	/// so the merge happens whenever the response arrives. A caller that yields on it, as
	/// UpdateProgress does, may continue before the node is updated.
	/// </summary>
	public IEnumerator GetNodePacket(long _nodeId)
	{
		// 取得進度時不需要等待封包往返
		Action<FindNodePacketRes> findNodeResponceEvent = (_findNodePacketRes) =>
		{
			if (_findNodePacketRes.errorCode == ErrorCode.NO_ERROR)
			{
				Node node = GetNodeProgress(_nodeId);

				if (node == null)
				{
					MergeNewNode(_findNodePacketRes.node);
				}
				else
				{
					node.Replace(_findNodePacketRes.node);
				}
			}
			else
			{
				NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), _findNodePacketRes.errorCode);
			}
		};

		FindNodePacket findNodePacket = new FindNodePacket();
		findNodePacket.nodeId = _nodeId;

		View.SendPacketToServer<FindNodePacketRes>(findNodePacket, findNodeResponceEvent, false);

		yield return null;
	}

	/// <summary>
	/// Waits for the answer like GetKingdomPacket. A mission list not yet in the tree is attached
	/// under its node. If the node, country or kingdom level is also missing, it is created through
	/// MergeNewNode and the merges above it.
	/// </summary>
	public IEnumerator GetMissionListPacket(long _missionListId)
	{
		//判斷是否已送封包(true = 沒有送過封包)
		bool isSendToServer = true;

		FindMissionListPacketRes findMissionListPacketRes = null;

		Action<FindMissionListPacketRes> findMissionListResponceEvent = (_findMissionListPacketRes) =>
		{
			findMissionListPacketRes = _findMissionListPacketRes;
			isSendToServer = false;
		};

		FindMissionListPacket findMissionListPacket = new FindMissionListPacket();
		findMissionListPacket.missionListId = _missionListId;

		View.SendPacketToServer<FindMissionListPacketRes>(findMissionListPacket, findMissionListResponceEvent, false);

		while (isSendToServer)
		{
			yield return null;
		}

		//有誤直接return
		if (findMissionListPacketRes.errorCode < 0)
		{
			MessageWindow.OpenServerError(findMissionListPacketRes.errorCode);
			yield break;
		}

		MissionList missionList = GetMissionListProgress(_missionListId);

		if (missionList == null)
		{
			// The static entry must exist here, because its node id is read right away.
			MissionListData missionListData = GetMissionListData(_missionListId);

			Node node = GetNodeProgress(missionListData.belong.id);
			if (node == null)
			{
				node = new Node();
				node.nodeId = missionListData.belong.id;
				node.missionListArray.Add(findMissionListPacketRes.missionList);
				MergeNewNode(node);
			}
			else
			{
				node.missionListArray.Add(findMissionListPacketRes.missionList);
			}
		}
		else
		{
			missionList.Replace(findMissionListPacketRes.missionList);
		}
	}

	/// <summary>
	/// Grafts a node into the progress tree under its country, found through the node's static
	/// detail. A missing country is created and passed up to MergeNewCountry, which does the same
	/// for the kingdom. Only the top level is appended to the init response list.
	/// </summary>
	private void MergeNewNode(Node node)
	{
		long countryId = node.detail.belong.id;
		Country country = GetCountryProgress(countryId);

		if (country == null)
		{
			country = new Country();
			country.countryId = countryId;
			country.nodeArray.Add(node);
			MergeNewCountry(country);
		}
		else
		{
			country.nodeArray.Add(node);
		}
	}

	private void MergeNewCountry(Country country)
	{
		long kingdomId = country.detail.belong.id;
		Kingdom kingdom = GetKingdomProgress(kingdomId);

		if (kingdom == null)
		{
			kingdom = new Kingdom();
			kingdom.kingdomId = kingdomId;
			kingdom.countryArray.Add(country);
			MergeNewKingdom(kingdom);
		}
		else
		{
			kingdom.countryArray.Add(country);
		}
	}

	private void MergeNewKingdom(Kingdom kingdom)
	{
		missionProgressInitPacketRes.kingdoms.Add(kingdom);
	}

	#endregion

	#region 先暫時hard code

	/// <summary>
	/// Flattens the ids of every country with progress, in kingdom order and then country order,
	/// skipping kingdoms without countries. IsCountryLock checks against this set, and
	/// CurrentMasterMission scans it in this order.
	/// </summary>
	public List<long> CountryProgressIdList
	{
		get
		{
			List<Kingdom> _kingdomArray = missionProgressInitPacketRes.kingdoms.Where(x => x.countryArray != null && x.countryArray.Count > 0).ToList();

			if (_kingdomArray == null)
			{
				return null;
			}

			List<long> countryIDs = new List<long>();
			foreach (Kingdom k in _kingdomArray)
			{
				countryIDs.AddRange(k.countryArray.Select(x => x.countryId));
			}

			return countryIDs;
		}
	}

	#endregion

	#region 取得玩家進度

	/// <summary>
	/// Each progress lookup uses the static table to find the parent's id, then searches the
	/// parent's progress; any missing link, static or progress, gives null. For example,
	/// GetMissionProgress walks mission to mission list to node to country to kingdom.
	/// </summary>
	private Kingdom GetKingdomProgress(long _kingdomId)
	{
		if (missionProgressInitPacketRes == null || missionProgressInitPacketRes.kingdoms == null)
		{
			return null;
		}

		return missionProgressInitPacketRes.kingdoms.FirstOrDefault(x => x.kingdomId.Equals(_kingdomId));
	}

	private Country GetCountryProgress(long _countryId)
	{
		CountryData countryData = GetCountryData(_countryId);

		if (countryData == null)
		{
			return null;
		}

		Kingdom kingdom = GetKingdomProgress(countryData.belong.id);

		if (kingdom == null)
		{
			return null;
		}

		return kingdom.countryArray.FirstOrDefault(x => x.countryId.Equals(_countryId));
	}

	private Node GetNodeProgress(long _nodeId)
	{
		NodeData nodeData = GetNodeData(_nodeId);

		if (nodeData == null)
		{
			return null;
		}

		Country country = GetCountryProgress(nodeData.belong.id);

		if (country == null)
		{
			return null;
		}

		return country.nodeArray.FirstOrDefault(x => x.nodeId.Equals(_nodeId));
	}

	public MissionList GetMissionListProgress(long _missionListId)
	{
		MissionListData missionListData = GetMissionListData(_missionListId);

		if (missionListData == null)
		{
			return null;
		}

		Node node = GetNodeProgress(missionListData.belong.id);

		if (node == null)
		{
			return null;
		}

		return node.missionListArray.FirstOrDefault(x => x.missionListId.Equals(_missionListId));
	}

	public Mission GetMissionProgress(long _missionId)
	{
		MissionData missionData = GetMissionData(_missionId);

		if (missionData == null)
		{
			return null;
		}

		MissionList missionList = GetMissionListProgress(missionData.belong.id);

		if (missionList == null)
		{
			return null;
		}

		// A mission list's progress holds a single mission entry, which is returned for any
		// mission id belonging to that list.
		return missionList.mission;
	}

	#endregion

	#region 依據各大關卡取到國家小關卡OR大關卡OR小怪關卡

	/// <summary>
	/// Maps each country with progress in the kingdom to its static detail; returns null when the
	/// kingdom has no progress yet.
	/// </summary>
	public List<CountryData> GetUnlockCountry(long _kingdomId)
	{
		Kingdom kingdom = GetKingdomProgress(_kingdomId);

		if (kingdom == null || kingdom.countryArray == null)
		{
			return null;
		}
		return kingdom.countryArray.Select(x => x.detail).ToList();
	}

	public List<NodeData> GetUnlockNodeList(long _countryId)
	{
		Country country = GetCountryProgress(_countryId);

		if (country == null || country.nodeArray == null)
		{
			return null;
		}

		return country.nodeArray.Select(x => x.detail).ToList();
	}

	/// <summary>
	/// Same as GetUnlockNodeList but filtered to large nodes; returns null when the country has no
	/// progress.
	/// </summary>
	public List<NodeData> GetUnlockLargeNodeList(long _countryId)
	{
		List<NodeData> nodeList = GetUnlockNodeList(_countryId);

		if (nodeList == null)
		{
			return null;
		}

		return nodeList.Where(x => ExtNodeData.IsNodeType_Large(x)).ToList();
	}

	/// <summary>
	/// Returns monster nodes that are unlocked but not yet played, meaning their first mission list
	/// has no progress or progress 0. Nodes without mission lists are logged and left out.
	/// </summary>
	public List<NodeData> GetUnlockMonsterNodeList(long _countryId)
	{
		List<NodeData> nodeList = GetUnlockNodeList(_countryId);
		if (nodeList == null)
		{
			return null;
		}

		//只取小怪列表
		List<NodeData> monsterNodeList = nodeList.Where(x => ExtNodeData.IsNodeType_Monster(x)).ToList();

		List<NodeData> result = new List<NodeData>();

		foreach (NodeData nodeData in monsterNodeList)
		{
			if (nodeData.missionListGroup == null || nodeData.missionListGroup.Length <= 0)
			{
				TeldatiaDebug.LogWarning("MissionService.UnlockSmallNodeIds()：NodeData" + "「" + nodeData.id + "」" + "內沒有missionList！");
				continue;
			}

			MissionList missionList = nodeData.missionListGroup[0].MissionList();

			if (missionList != null && missionList.progress > 0)
			{
				//進度大於0 = 玩家已經解鎖了，因大關閉等狀態改變而需要重置為0
				continue;
			}
			result.Add(nodeData);
		}

		return result;
	}

	/// <summary>
	/// A country is locked when the player's level is below its required level, or when the server
	/// sent no progress for it. Both checks need the country in the static table and the init
	/// response in place.
	/// </summary>
	public bool IsCountryLock(long countryId)
	{
		//未達等級
		if(TeldatiaModuleManager.dataModule.playerService.Level < GetCountryData(countryId).level)
		{
			return true;
		}
		return !CountryProgressIdList.Contains(countryId);
	}

	/// <summary>
	/// Compares against MasterCountryID, which is -1 when there is no current main story, so no
	/// country with a positive id matches then.
	/// </summary>
	public bool IsMasterInCountry(long countryId)
	{
		return MasterCountryID.Equals(countryId);
	}

	/// <summary>
	/// -1 when no current main story exists; otherwise the id of the country two levels above the
	/// current main mission list.
	/// </summary>
	public long MasterCountryID
	{
		get
		{
			MissionListData missionListData = CurrentMasterMission;
			return missionListData == null ? -1 : missionListData.belong.belong.id;
		}
	}

	public long MasterNodeID
	{
		get
		{
			MissionListData missionListData = CurrentMasterMission;
			return missionListData == null ? -1 : missionListData.belong.id;
		}
	}

	/// <summary>
	/// Scans countries with progress, their unlocked large nodes and each node's master mission
	/// lists in order. It returns the first list whose precondition is met and which is not yet
	/// finished. A finished list hands over to its next story list when that list has no progress
	/// yet; otherwise the scan moves on. The value is recomputed on every read, and it is null,
	/// after a warning, when nothing qualifies.
	/// </summary>
	public MissionListData CurrentMasterMission
	{
		get
		{
			List<long> CountryIdList = CountryProgressIdList;

			foreach (long _countryId in CountryIdList)
			{
				List<NodeData> _unLockLargeNodeList = GetUnlockLargeNodeList(_countryId);

				if (_unLockLargeNodeList == null)
				{
					continue;
				}

				foreach (NodeData nodeData in _unLockLargeNodeList)
				{
					List<MissionListData> result = nodeData.GetMasterMissions();

					if (result == null || result.Count <= 0)
					{
						continue;
					}

					foreach (MissionListData missionListData in result)
				    {
						//當前主線的前置條件未達成略過(161228修正：當玩家因為過多主線而跳過前置條件站上判斷，依舊可以看到未通關的主線站牌)
						if (!missionListData.IsFinishPrecondition())
						{
							continue;
						}

						MissionList missionList = missionListData.MissionList();

					    if (missionList != null && missionList.progress >= missionListData.missionGroup.Length)
					    {
							//檢查此主線MissionList 是否有指向下一筆主線
                            if (missionListData.nextStoryMissionList == null)
                            {
                                TeldatiaDebug.LogWarning("MissionService.CurrentMasterMission：此主線MissionListData" + "「" + missionListData.id + "」" + "的下一筆主線nextStoryMissionList = null！");
                                continue;
                            }

							//取得下一筆的主線進度
							MissionList nextMissionList = missionListData.nextStoryMissionList.MissionList();

							//如有玩過下一筆主線
						    if (nextMissionList != null && missionList.progress >= missionListData.missionGroup.Length)
						    {
							    continue;
						    }
						    else
						    {
							    return missionListData.nextStoryMissionList;
						    }
					    }
					    else
					    {
							return missionListData;
					    }
				    }
				}
			}

			TeldatiaDebug.LogWarning("MissionService.CurrentMasterMission：所有主線均已完成，找不到下一筆主線！");
			return null;
		}
	}
	#endregion

	#region 邏輯運算

	/// <summary>
	/// 計算國家內可以戰鬥的任務數量(國家為已解鎖狀態，無解鎖回0)
	/// </summary>
	public int GetCountryPromptCount(long countryId)
	{
		// Sums GetNodePromptCount over the country's unlocked nodes; nodes that are not large add
		// nothing, because that method counts large nodes only.
		if (IsCountryLock(countryId))
		{
			return 0;
		}

		int totalCount = 0;

		//取得大關數量
		List<NodeData> unlockNodeList = GetUnlockNodeList(countryId);
		if (unlockNodeList == null)
		{
            TeldatiaDebug.LogWarning("MissionService.GetCountryPromptCount()：Server尚未傳此國家" + "「" + countryId + "」" + "任何的Node資料下來本地端！");
			return 0;
		}

		//計算大小關卡的數量
		foreach (NodeData nodeData in unlockNodeList)
		{
			totalCount += GetNodePromptCount(nodeData);
        }

		return totalCount;
	}

	/// <summary>
	/// 獲得大關提示數量(大關關卡進度)，並且為未鎖定狀態
	/// </summary>
	public int GetNodePromptCount(NodeData nodeData)
	{
		// Counts the mission lists in an unlocked large node that are set to remind, have their
		// preconditions met and are not hidden. For example, four lists with one hidden and one
		// failing its precondition give 2.
		if (nodeData.IsLock())
		{
			return 0;
		}

		//不是大關就擋住
		if (!nodeData.IsNodeType_Large())
		{
			return 0;
		}

		int promptCnt = 0;
		//計算大關關卡進度
		foreach (MissionListData missionListData in nodeData.missionListGroup)
		{
			//規格修改
			#region 新的計算規則

			//若MissionListData.needShow == false，就跳過檢測(只會配置在主線任務)
			if (!missionListData.IsNeedRemind())
			{
				continue;
			}

            //當前關卡的前置條件未達成略過(161228修正：當玩家因為過多關卡而跳過前置條件站上判斷，依舊可以看到未通關的關卡站牌)
            if (!missionListData.IsFinishPrecondition())
            {
                continue;
            }

            //計算關卡的名字要撇除隱藏關
            if (missionListData.IsHiddenMission())
			{
				continue;
			}

			//記錄玩家可進入關卡數量
			promptCnt++;

			#endregion
		}

		return promptCnt;
	}

	/// <summary>
	/// 取得該小關卡內各大重中要顯示的任務項目
	/// 1.hasReturnHidden->true=不忽略隱藏任務
	/// 2.MissionData==null的話 表示該列表已完結
	/// </summary>
	public List<MissionData> GetShowActivityMissionDatas(NodeData nodeData, bool returnHidde)
	{
		//回傳資料調整
		return MissionDataListSort(GetShowMissionDatas(nodeData.id, returnHidde));
	}
	
	/// <summary>
	/// 使用於取得每日任務(目前有效的)
	/// </summary>
	/// <returns></returns>
	public List<MissionData> GetShowDailyMissionDatas()
	{
		// Collects the shown missions of every open daily, then sorts them. A daily without a
		// mission list makes the whole call return null. The id passed on is the node above the
		// daily's mission list, so every shown mission of that node is included.
		List<DailyData> dailyDataList = GetDailyDataList();
		List<MissionData> result = new List<MissionData>();
		foreach (DailyData dailyData in dailyDataList) {
			if (dailyData.missionListData == null)
			{
				return null;
			}
			List<MissionData> missionDataList = GetShowMissionDatas(dailyData.missionListData.belong.id, false);
			result.AddRange(missionDataList);
		}
		return MissionDataListSort(result);
	}

	/// <summary>
	/// 取得該小關卡內各大重中要顯示的任務項目
	/// 1.hasReturnHidden->true=不忽略隱藏任務
	/// 2.MissionData==null的話 表示該列表已完結
	/// </summary>
	public List<MissionData> GetShowMissionDatas(long nodeId, bool returnHidden = false)
	{
		#region 怪物關卡依據等

		// Picks one shown mission per mission list of the node, dropping lists that are empty or
		// hidden (unless returnHidden is set), then orders them through MissionDataListSort. An
		// unknown node id gives null, not an empty list.
		NodeData nodeData = GetNodeData(nodeId);

		if (nodeData == null)
		{
			TeldatiaDebug.LogWarning("MissionService.GetShowMissionDatas():Settings 找不到對應的 NodeData！nodeId = " + nodeId);
			return null;
		}

		//該小關卡的Mission
		MissionListData[] missionListData = nodeData.missionListGroup;

		List<MissionData> missionDatas = new List<MissionData>();
		//顯示大關卡任務列表
		foreach (MissionListData subMissionListData in missionListData)
		{
			//取得顯示關卡進度，以及顯示資料畫面(不帶入國家及世界，因為外面取得時已經考慮到國家內世界的進度，因此只用小關取得顯示關卡)
			MissionData missionData = this.GetShowMissionData(subMissionListData, returnHidden);

			if (missionData == null)
			{
				continue;
			}

			missionDatas.Add(missionData);
		}

		#endregion

		return MissionDataListSort(missionDatas);
	}

	/// <summary>
	/// 依任務類型排序，未上鎖的任務排在上鎖的任務前面
	/// </summary>
	private List<MissionData> MissionDataListSort(List<MissionData> missionDataList)
	{
		// Splits missions by whether their list is locked and groups each half by list type. It
		// then emits the unlocked groups followed by the locked groups, each in typeSortList
		// order, and drops types missing from typeSortList. For example, unlocked types 1 and 0
		// plus a locked type 0 come out as unlocked type 0, unlocked type 1, locked type 0.
		if (missionDataList == null)
		{
			return null;
		}

		//排序
		int[] typeSortList = new int[]{
			0, //主線
			3,//關卡怪物(類關主)
			4,//例外案件(困難)
			2,//支線(主線重置任務) 
			1,//支線
			101,//活動(無限爬塔)
			103,//活動(迷你事件)
			100,//活動(收集事件)
			102,//活動(活動事件)
			200,//每日(妖精的試練：力量)
			203,//每日(妖精的試練：技巧)
			204,//每日(妖精的試練：速度)
			202,//每日(妖精的試練：元素)
			201,//每日(妖精的試練：心靈)
			206,//每日(時光的印記)
			205,//每日(資源挑戰：日月星暗)
			207,//每日(竒蹟)
			209//每日(迷你普通)
		};

		Dictionary<int, List<MissionData>> missions = new Dictionary<int, List<MissionData>>();
		Dictionary<int, List<MissionData>> unlockmissions = new Dictionary<int, List<MissionData>>();

		//分兩次塞進字典
		foreach (MissionData mission in missionDataList)
		{
			int type = mission.belong.type;

			//判斷是否上鎖
			if (mission.belong.IsLockMission())
			{
				if (missions.ContainsKey(type))
					missions[type].Add(mission);
				else
				{
					List<MissionData> nList = new List<MissionData>() { mission };
					missions.Add(type, nList);
				}
			}
			else
			{
				if (unlockmissions.ContainsKey(type))
					unlockmissions[type].Add(mission);
				else
				{
					List<MissionData> nList = new List<MissionData>() { mission };
					unlockmissions.Add(type, nList);
				}
			}
		}

		//上鎖資料
		List<MissionData> mLists = new List<MissionData>();
		foreach (int type in typeSortList)
		{
			if (!missions.ContainsKey(type))
				continue;

			mLists.AddRange(missions[type]);
		}

		//未上鎖資料
		List<MissionData> umLists = new List<MissionData>();
		foreach (int type in typeSortList)
		{
			if (!unlockmissions.ContainsKey(type))
				continue;

			umLists.AddRange(unlockmissions[type]);
		}

		// Union keeps the order of first occurrence and drops entries already emitted, judged by
		// MissionData equality, so a repeated mission appears once.
		return umLists.Union(mLists).ToList();
	}

	/// <summary>
	/// 取得對應的局內關卡要顯示的關卡資訊
	/// 1.hasReturnHidden->true=不忽略隱藏任務
	/// 2.MissionData==null的話 表示該列表已完結
	/// </summary>
	public MissionData GetShowMissionData(MissionListData missionListData, bool returnHidden = false)
	{
		// Picks the mission whose progress index equals the list's progress, with a finished list
		// showing its last mission. For example, in a list of 3 missions, progress 1 shows the
		// mission with progress 1, progress 3 shows progress 2, and no progress data counts as 0.
		// A progress that matches no mission gives null.
		if (missionListData == null)
		{
			TeldatiaDebug.LogWarning("MissionService.GetShowMissionData():Settings 找不到對應的 MissionListData！missionListData = null");
			return null;
		}
		//防呆
		if (missionListData.missionGroup == null || missionListData.missionGroup.Length <= 0)
		{
			TeldatiaDebug.LogWarning("MissionService.GetShowMissionData(): MissionListData.missionGroup 長度 = 0，MissionListData.id = " + missionListData.id + ",企劃填表請注意!!");
			return null;
		}
		//任務進度為隱藏
		bool isHidden = ExtMissionListData.IsHiddenMission(missionListData);
		if (isHidden && !returnHidden)
			return null;

		//取得進度
		MissionList missionList = ExtMissionListData.MissionList(missionListData);
		int progress = missionList == null ? 0 : missionList.progress;
		//回傳目前MissionData
		return missionListData.missionGroup.FirstOrDefault(x =>
		{
			return x.progress == (progress == missionListData.missionGroup.Length ? progress - 1 : progress);
		});
	}

	/// <summary>
	/// 取得主線
	/// </summary>
	public List<MissionListData> GetMainStory(long countryId)
	{
		// Gathers the story and story-reset lists of the country's nodes, then walks the chain
		// from the list whose storyType is Firest, following nextMissionList entries of main or
		// boss type. It advances only when exactly one such successor exists; otherwise it logs
		// and stays put. The loop therefore ends after as many steps as there are story lists, and
		// the Last list is added when reached.
		List<NodeData> nodeDatas = GetCountryData(countryId).nodeGroup.ToList();
		List<MissionListData> mainMissionListDatas = new List<MissionListData>();

		foreach (NodeData node in nodeDatas)
		{
			mainMissionListDatas.AddRange(node.missionListGroup.Where(x => x.type == (int)MissionListData.MissionListType.Story || x.type == (int)MissionListData.MissionListType.StoryReset).ToList());
		}
        
        TeldatiaDebug.Log(countryId + "的主線 共取得" + mainMissionListDatas.Count + "筆任務");

		MissionListData curNode = mainMissionListDatas.FirstOrDefault(x => x.storyType == (int)MissionListData.MissionListStoryType.Firest);
		List<MissionListData> _sortList = new List<MissionListData>();
		for (int i = 0; i < mainMissionListDatas.Count; i++)
		{
			if (curNode.storyType != (int)MissionListData.MissionListStoryType.Last)
			{
				List<MissionListData> _tempPointingToDataList = new List<MissionListData>();
				foreach (string _id in curNode.nextMissionList)
				{
					MissionListData _missionListData = GetMissionListData(long.Parse(_id));
					if (_missionListData == null)
						UnityEngine.Debug.Log(curNode.id+"__next"+_id);
					if(_missionListData.type == (int)MissionEnum.MissionType.MissionMeun || _missionListData.type == (int)MissionEnum.MissionType.Boss)
						_tempPointingToDataList.Add(_missionListData);

				}
				if (_tempPointingToDataList.Count == 1)
				{
					_sortList.Add(curNode);
					curNode = _tempPointingToDataList[0];
				}
				else UnityEngine.Debug.LogWarning("nextLis:"+curNode.id + "無法取得下一筆的主線");

			}
			else
			{
				_sortList.Add(curNode);
				break;
			}
		}
	
		return _sortList;
	}

	/// <summary>
	/// 取得支線
	/// </summary>
	public List<MissionListData> GetBranchStory(long countryId)
	{
		List<NodeData> nodeDatas = GetCountryData(countryId).nodeGroup.ToList();
		List<MissionListData> branchMissionListDatas = new List<MissionListData>();

		//回吐支線、支線(重置任務)
		foreach (NodeData node in nodeDatas)
		{
			branchMissionListDatas.AddRange(node.missionListGroup.Where(x => x.type == (int)MissionListData.MissionListType.Branch || x.type == (int)MissionListData.MissionListType.BranchReset).ToList());
		}

		// BranchSort orders by BranchSortType first, then puts a plain branch list before a
		// branch-reset list with the same sort type. List.Sort is not stable, so other ties may
		// change order.
		branchMissionListDatas.Sort(BranchSort);
		return branchMissionListDatas;
	}

	/// <summary>
	/// 取得平民故事
	/// </summary>
	public List<MissionListData> GetNormalStory(long countryId)
	{
		List<NodeData> nodeDatas = GetCountryData(countryId).nodeGroup.ToList();
		List<MissionListData> normalStoryDatas = new List<MissionListData>();

		//回吐關卡怪物、套裝關卡
		foreach (NodeData node in nodeDatas)
		{
			normalStoryDatas.AddRange(node.missionListGroup.Where(x => x.type == (int)MissionListData.MissionListType.Normal).ToList());
		}

		// Ordered by the boss level of each list's shown mission, with hidden lists included so
		// every list has a mission to compare.
		normalStoryDatas.Sort((x, y) => { return GetShowMissionData(x, true).battle.bossInfo.level.CompareTo(GetShowMissionData(y, true).battle.bossInfo.level); });
		return normalStoryDatas;
	}

	/// <summary>
	/// 取得困難關卡
	/// </summary>
	public List<MissionListData> GetDifficultStory(long countryId)
	{
		List<NodeData> nodeDatas = GetCountryData(countryId).nodeGroup.ToList();
		List<MissionListData> difficultStoryDatas = new List<MissionListData>();

		//回吐困難關卡
		foreach (NodeData node in nodeDatas)
		{
		    difficultStoryDatas.AddRange(node.missionListGroup.Where(x => x.type == (int)MissionListData.MissionListType.Difficult).ToList());
		}

		difficultStoryDatas.Sort((x, y) => { return GetShowMissionData(x, true).battle.bossInfo.level.CompareTo(GetShowMissionData(y, true).battle.bossInfo.level); });
		return difficultStoryDatas;
	}

	/// <summary>
	/// The status flag is saved in player prefs, but the list type is kept only in the
	/// MainMissionListType field.
	/// </summary>
	public void SaveMainMissionListStatus(bool status, MissionCountryView.mainMissionType type)
	{
		TeldatiaModuleManager.playerPrefsModule.SetBool("MainMissionListStatus", status);
		MainMissionListType = (int)type;
	}

	public bool GetMainMissionListStatus()
	{
		return TeldatiaModuleManager.playerPrefsModule.GetBool("MainMissionListStatus", false);
	}

	public int GetMainMissionListType()
	{
		if (MainMissionListType != -1)
			return MainMissionListType;
		else MainMissionListType = 0;

		return MainMissionListType;
	}

	private int BranchSort(MissionListData dataX, MissionListData dataY)
	{
		if (dataX.BranchSortType() != dataY.BranchSortType())
		{
			return dataX.BranchSortType().CompareTo(dataY.BranchSortType());
		}
		else
		{
			if (dataX.type == (int)MissionListData.MissionListType.Branch && dataY.type == (int)MissionListData.MissionListType.BranchReset) return -1;
			if (dataY.type == (int)MissionListData.MissionListType.Branch && dataX.type == (int)MissionListData.MissionListType.BranchReset) return 1;
		}

		return 0;
	}

	#endregion

	#region 任務活動相關

	/// <summary>
	/// Read ids are kept in one comma-separated player prefs string. For example, stored "5,8" with
	/// id 9 becomes "5,8,9", while id 8 leaves it unchanged. Every stored entry must parse as a
	/// long.
	/// </summary>
	public void ActivityMissionHaveRead(long ActivityId)
	{
		string haveReadActivityMission = TeldatiaModuleManager.playerPrefsModule.GetString("HaveReadActiveMission");
		if (string.IsNullOrEmpty(haveReadActivityMission))
		{
			haveReadActivityMission = ActivityId.ToString();
		}
		else
		{
			string[] readActivityIdStringArray = haveReadActivityMission.Split(',');
			List<long> readActivityIdLongList = readActivityIdStringArray.Select(x => long.Parse(x)).ToList();
			if (readActivityIdLongList.Where(y => y == ActivityId).Count() > 0)
			{
				return;
			}
			haveReadActivityMission = haveReadActivityMission + "," + ActivityId;
		}
		TeldatiaModuleManager.playerPrefsModule.SetString("HaveReadActiveMission", haveReadActivityMission);
	}

	/// <summary>
	/// 依照儲存的原文，判斷是否已讀
	/// </summary>
	public bool IsNewActivityMission(long ActivityId)
	{
		// An activity counts as new while its id is missing from that comma-separated list.
		string haveReadActivityMission = TeldatiaModuleManager.playerPrefsModule.GetString("HaveReadActiveMission");

		//玩家是第一次玩遊戲的時候可視為有新任務活動。
		if (string.IsNullOrEmpty(haveReadActivityMission)) return true;

		string[] readActivityIdStringArray = haveReadActivityMission.Split(',');
		List<long> readActivityIdLongList = readActivityIdStringArray.Select(x => long.Parse(x)).ToList();
		return readActivityIdLongList.Contains(ActivityId) ? false : true;
	}

	public bool CheckHaveNewActivityMission()
	{
		return GetActivityDataList().Where(x => ExtActivityData.CheckIsNewActivityMission(x)).Count() > 0;
	}

	/// <summary>
	/// The hint needs a new activity and the ACTIVITY_MISSION system row's thresholds met: tutorial
	/// progress of at least progressThreshold and a level of at least lvThreshold.
	/// </summary>
	public bool CheckActivityMissionHint()
	{
		SystemIdData systemHint = TeldatiaModuleManager.dataModule.LoadSourceData<SystemIdData>().FirstOrDefault(x => x.enumName == SystemIdEnum.ACTIVITY_MISSION.ToString());
		bool isOpen = TeldatiaModuleManager.dataModule.tutorialService.progress >= systemHint.progressThreshold && !(TeldatiaModuleManager.dataModule.playerService.Level < systemHint.lvThreshold);
		return CheckHaveNewActivityMission() && isOpen;
	}

	/// <summary>
	/// Answers from the cache without a request when it holds data for this country. Otherwise it
	/// asks the server and, only on success, refreshes the cache and calls back; on an error the
	/// callback is never called.
	/// </summary>
	public void GetStarGatherList(long id, Action<List<StarGather>> callBack)
	{
		if (receiveStatus.Count != 0 && nowStatusCountryID == id)
		{
			callBack(receiveStatus);
			return;
		}

		GetStarGatherListPacket sendPacket = new GetStarGatherListPacket();
		sendPacket.countryId = id;

		View.SendPacketToServer<GetStarGatherListPacketRes>(sendPacket, (Packet.GetStarGatherListPacketRes res) =>
		{
			if (res.errorCode == ErrorCode.NO_ERROR)
			{
				nowStatusCountryID = id;
				receiveStatus = res.startGatherList;
				callBack(res.startGatherList);
			}
			else
			{
				NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), res.errorCode);
			}
		}, true);
	}

	/// <summary>
	/// Clears the cache first, so the GetStarGatherList call after a successful claim fetches fresh
	/// status from the server. The reward is added to the bag before the callback receives it along
	/// with the new status list. Errors show a window and skip the callback.
	/// </summary>
	public void GetStartGatherReward(long country, int index, Action<Packet.Acquisition, List<StarGather>> callBack)
	{
		long nowCountry = country;
		receiveStatus.Clear();

		Packet.GetStarGatherRewardPacket sendPacket = new Packet.GetStarGatherRewardPacket();
		sendPacket.countryId = country;
		sendPacket.startCount = index;

		View.SendPacketToServer<GetStarGatherRewardPacketRes>(sendPacket, (Packet.GetStarGatherRewardPacketRes res) =>
		{
			if (res.errorCode == ErrorCode.NO_ERROR)
			{
				Packet.Acquisition rewardList = res.reward;
                TeldatiaModuleManager.dataModule.bagService.AddAcquisition(rewardList);
				GetStarGatherList(nowCountry, (List<StarGather> newReceiveStatus) =>
				{
					callBack(rewardList, newReceiveStatus);
				});
			}
			else
			{
				NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), res.errorCode);
			}
		}, true);
	}

	/// <summary>
	/// Sums MissionRankCount of the shown mission of every normal and difficult mission list in the
	/// country.
	/// </summary>
	public int GetStartGatherCount(long countryId)
	{
		List<MissionListData> missionListDatas = new List<MissionListData>();
		int count = 0;

		List<MissionListData> storyList = GetNormalStory(countryId);
		List<MissionListData> difficultList = GetDifficultStory(countryId);

		missionListDatas.AddRange(storyList);
		missionListDatas.AddRange(difficultList);

		foreach (MissionListData i in missionListDatas)
		{
			// Uses the non-hidden view. Hidden lists return null here and are skipped.
			MissionData showMissionData = GetShowMissionData(i);
			if (showMissionData == null)
			{
				continue;
			}
			count += showMissionData.MissionRankCount();
		}
		return count;
	}

	#endregion
}
