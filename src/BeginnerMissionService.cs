/*
 * Tracks the beginner mission chain: a progress value that is also the id of the current
 * RookieMissionData entry, and a close time in server time, where -1 means none. Both values come
 * from the init packet or the open-time response, and UpdataData moves to the next entry and
 * clears the time. The check methods find the entry for the current progress and compare the
 * progress of its condition mission list with the required value. CheckButtenStatus combines these
 * checks with tutorial progress, player level and the deadline to choose a banner state.
 * BeginMissionCount walks preconditions to count the completed and total missions in the chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;

	public class BeginnerMissionService : ServiceBase, IBeginnerMissionService
	{
		public long BeginnerMissionCloseTime{ get; set;}
		public int BeginnerMissionprogress{ get; private set;}

		private Action<int> getBeginnerMissionCallback;
		/// <summary>
		/// Progress values at which a rookie mission hint arrived; CheckMissionFinishInTime needs
		/// the current progress to be in this list.
		/// </summary>
		private List<int> finishIndex = new List<int>() ;

		public bool getTimeOutPace()
		{
			// True once local time reaches the close time; with no close time (-1) it counts as
			// timed out.
			if (BeginnerMissionCloseTime != -1) {
				int values = DateTime.Compare(TeldatiaModuleManager.timeModule.Now, TeldatiaModuleManager.timeModule.ConvertToLocalTime(BeginnerMissionCloseTime));
				if (values >= 0)
					return true;
				else
					return false;
			} else {
				return true;
			}
		}

		public DateTime getBeginnerMissionOverTime()
		{
			if (BeginnerMissionCloseTime != -1) {
				return TeldatiaModuleManager.timeModule.ConvertToLocalTime (BeginnerMissionCloseTime);
			} else {
				// DateTime.MinValue stands for "no close time set".
				return DateTime.MinValue;
			}
		}

		public void SendRookieMissionOpenTimePacket(int i_progress,Action<int> i_getBeginnerMissionCallback)
		{
			// Only one callback is kept, so a second request sent before the reply replaces the
			// first callback.
			getBeginnerMissionCallback = i_getBeginnerMissionCallback;

			RookieMissionOpenTimePacket packet = new RookieMissionOpenTimePacket();
			packet.progress = i_progress;
			View.SendPacketToServer<RookieMissionOpenTimePacketRes>(packet, OnRookieMissionOpenTimeResPacket, true);
		}

		public void OnRookieMissionOpenTimeResPacket(Packet.RookieMissionOpenTimePacketRes resPacket)
		{
			// On success the callback runs once and is cleared; on error it is neither run nor
			// cleared, and a message window opens and the loading animation closes instead.
			if (resPacket.errorCode == 0) {
				BeginnerMissionCloseTime = resPacket.finishTime;
				BeginnerMissionprogress = resPacket.newProgress;
				if (getBeginnerMissionCallback != null) {
					getBeginnerMissionCallback.Invoke (resPacket.errorCode);
					getBeginnerMissionCallback = null;
				}
			} else {
				MessageWindow.OpenByResources(MessageWindowTypeEnum.X
				                              , null
				                              , dataModule.GetGameText("MISSION_IS_OVER")
				                              , null
				                              , string.Empty
				                              , null
				                              , false
				                              , string.Empty
				                              , " "
				                              , -1
				                              , true
				                              , FrontView.Priority.Depth500);
				LoadingAnimation.Close();
			}
		}

		public RookieMissionData getRookieMissionDataCount(int i_MissionID)
		{
			return dataModule.LoadSourceData<RookieMissionData>().FirstOrDefault(x => x.id == i_MissionID);
		}

		public void OnInitializePacket(Packet.RookieMissionInitPacket initPacket)
		{
			BeginnerMissionprogress = initPacket.progress;
			BeginnerMissionCloseTime = initPacket.finishTime;
		}

		public int getBeginnerMissionprogress()
		{
			return BeginnerMissionprogress;
		}

		public bool getMissionIsComplete()
		{
			var m_databkl = dataModule.LoadSourceData<RookieMissionData>().FirstOrDefault(x => x.id == BeginnerMissionprogress);

			// Complete means progress has moved past the last defined entry while a close time is
			// still set.
			if (m_databkl == null && BeginnerMissionCloseTime != -1) {
				return true;
			} else {
				return false;
			}
		}

		public void CheckHintPacket(Packet.HintPacketBc packet)
		{
			if(packet.hints.Where(x => x.systemId == (int)Packet.Hint.Type.ROOKIEMISSION).Count() > 0){
				finishIndex.Add(BeginnerMissionprogress);
			}
		}
		public override void Initialize()
		{

		}

		public override void OnDestroy()
		{
			RemoveAllPacketHandler();
		}
		 
		private void RemoveAllPacketHandler()
		{
		}

		/// <summary>
		/// Same lookup as CheckMissionFinish, but strict: with a required progress of 3, a mission
		/// progress of 4 passes here, while 3 passes only CheckMissionFinish. No entry gives false,
		/// and an entry without a condition gives true.
		/// </summary>
		public  bool CheckMissionCondition()
		{
			RookieMissionData m_RookieMissionData = dataModule.LoadSourceData<RookieMissionData>().FirstOrDefault(x => x.id == BeginnerMissionprogress);

			if (m_RookieMissionData != null) {
				if (m_RookieMissionData.missionCondition != null) {
					var missionList = dataModule.LoadSourceData<MissionListData>();
					// Needs the condition's belong id to exist in MissionListData, since the
					// FirstOrDefault result is used without a null check.
					Packet.MissionList data = missionList.FirstOrDefault (x => x.id == m_RookieMissionData.missionCondition.belong.id).MissionList();
					if (data == null) {
						return false;
					}else{
						return data.progress >  m_RookieMissionData.missionCondition.progress ? true : false;
					}
				} else {
					return true;
				}
			} else {
				return false;

			}
		}

		public  bool CheckMissionFinish()
		{
			RookieMissionData m_RookieMissionData = dataModule.LoadSourceData<RookieMissionData>().FirstOrDefault(x => x.id == BeginnerMissionprogress);

			if (m_RookieMissionData != null) {
				if (m_RookieMissionData.missionCondition != null) {
					var missionList = dataModule.LoadSourceData<MissionListData>();

					Packet.MissionList data = missionList.FirstOrDefault (x => x.id == m_RookieMissionData.missionCondition.belong.id).MissionList();

					if (data == null) {
						return false;
					}else{
						return data.progress >= m_RookieMissionData.missionCondition.progress ? true : false;
					}
				} else {
					return true;
				}
			} else {
				return false;
			}
		}

		public  bool CheckMissionFinishInTime()
		{
			// True only when the mission is finished and a rookie mission hint was seen at this
			// same progress.
			if (CheckMissionFinish () && finishIndex.FindAll (x => x == BeginnerMissionprogress).Count () > 0) {
				return true;
			} else {
				return false;
			}
		}

		public activityBannerStatus CheckButtenStatus()
		{
			// Failing the tutorial progress or level gate, or having no entry for the current
			// progress, makes the banner inactive. Before the deadline it is active, becoming
			// activeAndOpen once finished with a hint; after the deadline it shows only if the
			// strict condition check passes.
			if (dataModule.tutorialService.progress >= TutorialManager.Inst.beginnerMissionHomeProgress && dataModule.playerService.Level >= TutorialManager.Inst.beginnerMissionHomeLv) {
				if (getRookieMissionDataCount (BeginnerMissionprogress) != null) {

					if (!getTimeOutPace()) {
						if (CheckMissionFinishInTime ()) {
							return activityBannerStatus.activeAndOpen;
						} else {
							return activityBannerStatus.active;
						}
					} else {
						if (CheckMissionCondition ()) {
							return activityBannerStatus.activeAndOpen;
						} else {
							return activityBannerStatus.inactive;
						}
					}
				} else {
					return activityBannerStatus.inactive;
				}
			} else {
				return activityBannerStatus.inactive;
			}
		}

		public void UpdataData()
		{
			// Moves to the next entry id by adding one and clears the close time, so
			// getTimeOutPace reports timed out until a new time arrives.
			BeginnerMissionprogress++;
			BeginnerMissionCloseTime = -1;
		}

		private List<long> beginMissionIdCompleteList;
		private List<long> beginMissionIdList;

		/// <summary>
		/// Returns {completed, total} counts of distinct belong ids, or {0, 0} when no entry
		/// matches the progress; both lists are rebuilt on each call and filled further by
		/// ReMissionCount.
		/// </summary>
		public int[] BeginMissionCount()
		{

			RookieMissionData getRookie = dataModule.LoadSourceData<RookieMissionData>().FirstOrDefault(x => x.id == getBeginnerMissionprogress());
			if (getRookie == null) {
				return new int[]{ 0, 0 };
			}
			MissionData reMission = getRookie.missionCondition;
			MissionData EndMission = getRookie.mission;
			beginMissionIdCompleteList = new List<long> ();
			beginMissionIdList = new List<long> (); 
			var missionBelong = dataModule.LoadSourceData<MissionData>();
			// Every mission in the final mission's group forms the starting set for the walk back
			// toward the condition mission.
			var missionGroup = missionBelong.Where (x => x.group == EndMission.group).ToArray ();
			beginMissionIdList.Add(EndMission.belong.id);

			if (EndMission.belong.IsMissionComplete()) {
				beginMissionIdCompleteList.Add(EndMission.belong.id);
			}

			ReMissionCount (reMission, missionGroup);

			return new int[]{ beginMissionIdCompleteList.Count, beginMissionIdList.Count };
		}
		/// <summary>
		/// Returns 1 at once if the group already holds startMission. Otherwise it records each
		/// mission's belong id in the total list, and in the completed list when complete. It
		/// recurses into the condition group of the first precondition it meets and returns that
		/// result, or 0 if no mission has preconditions. BeginMissionCount ignores the return
		/// value.
		/// </summary>
		public int ReMissionCount(MissionData startMission,MissionData[] nowDatas)
		{
			if (nowDatas.Contains (startMission)) {
				TeldatiaDebug.LogWarning ("Remission end " + nowDatas [0].id.ToString ());
				return 1;
			}
			var condition = dataModule.LoadSourceData<ConditionData> ();
			foreach (MissionData data in nowDatas) {
				if (!beginMissionIdList.Contains (data.belong.id)) {
					beginMissionIdList.Add (data.belong.id);
				}
				if (data.belong.IsMissionComplete () && !beginMissionIdCompleteList.Contains(data.belong.id)) {
					beginMissionIdCompleteList.Add(data.belong.id);
				}
				foreach (ConditionData pre_ in data.belong.precondition) {
					ConditionData reMissionData = condition.FirstOrDefault (x => x.id == pre_.id);
					return ReMissionCount (startMission, reMissionData.missionList.missionGroup);
				}

			}
			return 0;
		}
	}
