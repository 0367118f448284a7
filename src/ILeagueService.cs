using System;
using System.Collections.Generic;
using Packet;

/// <summary>
/// Contract for guilds: membership and roles, joining, event log, feast, worship, research, tasks,
/// level-up and guild battle limits.
/// </summary>
public interface ILeagueService
{
	/// <summary>
	/// Takes the init packet that fills this service's state.
	/// </summary>
	void OnInitializePacket(LeagueInitPacket initPacket);
  /// <summary>
  /// Gets the league identifier.
  /// </summary>
  /// <value>The league identifier.</value>
	int LeagueId { get; }

  /// <summary>
  /// Gets the name of the league.
  /// </summary>
  /// <value>The name of the league.</value>
  string LeagueName { get; }

  /// <summary>
  /// Gets the league level.
  /// </summary>
  /// <value>The league level.</value>
  int LeagueLevel { get; }

  /// <summary>
  /// Gets a value indicating whether this <see cref="LeagueService"/>
  /// had finished eating.
  /// </summary>
  /// <value><c>true</c> if had finished eating; otherwise, <c>false</c>.</value>
  bool HadFinishedEating { get; }

  /// <summary>
  /// Gets the feast ended time.
  /// </summary>
  /// <value>The feast ended time.</value>
  DateTime FeastEndedTime { get; }

  /// <summary>
  /// Gets a value indicating whether this instance is feast time open yet.
  /// </summary>
  /// <value><c>true</c> if this instance is feast time open yet; otherwise, <c>false</c>.</value>
  bool IsFeastTimeOpenYet { get; }
  
  /// <summary>
  /// True when the foundation is too low for the feast.
  /// </summary>
  bool IsFeastFoundationNotEnough { get; }
  
  /// <summary>
  /// Whether the feast can be used now.
  /// </summary>
  bool IsFeastCanUsed { get; }

  /// <summary>
  /// Gets the member count.
  /// </summary>
  /// <value>The member count.</value>
  int MemberCount { get; }

  /// <summary>
  /// Gets or sets the foundation.
  /// </summary>
  /// <value>The foundation.</value>
  int Foundation { get; set; }

  /// <summary>
  /// Gets the total contribution.
  /// </summary>
  /// <value>The total contribution.</value>
  Int64 TotalContribution { get; }

  /// <summary>
  /// Gets the experience.
  /// </summary>
  /// <value>The experience.</value>
  long Experience { get; }

  /// <summary>
  /// Gets the get event log to show.
  /// </summary>
  /// <value>The get event log to show.</value>
  List<LeagueEventLog> GetEventLogToShow { get; }

  /// <summary>
  /// Gets the event list.
  /// </summary>
  /// <param name="nowCount">Now count.</param>
  /// <param name="callback">Callback.</param>
  void GetEventList(int nowCount = 0, Action<int> callback = null);

  /// <summary>
  /// Gets or sets a value indicating whether this instance has new event log.
  /// </summary>
  /// <value><c>true</c> if this instance has new event log; otherwise, <c>false</c>.</value>
  bool HasNewEventLog { get; set; }

  /// <summary>
  /// Determines whether the player has already joined a league.
  /// </summary>
  /// <returns><c>true</c>, if already joined, <c>false</c> otherwise.</returns>
  bool IsAlreadyJoin();

  /// <summary>
  /// Creates the league.
  /// </summary>
  /// <param name="name">Name.</param>
  /// <param name="errorCode">Error code.</param>
  void CreateLeague(string name, Action<int> errorCode);

  /// <summary>
  /// Gets the info ready.
  /// </summary>
  /// <param name="errorCode">Error code.</param>
  void GetInfoReady(Action<int> errorCode);

  /// <summary>
  /// Gets the default join list.
  /// </summary>
  /// <param name="index">Index.</param>
  /// <param name="result">Result.</param>
  void GetDefaultJoinList(int index, Action<int, List<LeagueInfo>, List<LeagueInfo>> result);
  
  /// <summary>
  /// Gets the search join list.
  /// </summary>
  /// <param name="searchMsg">Search message.</param>
  /// <param name="index">Index.</param>
  /// <param name="result">Result.</param>
  void GetSearchJoinList(string searchMsg,int index, Action<int, List<LeagueInfo>> result);

  /// <summary>
  /// Asks for join.
  /// </summary>
  /// <param name="leagueId">League identifier.</param>
  /// <param name="errorCode">Error code.</param>
  void AskForJoin(int leagueId, Action<int> errorCode);

  /// <summary>
  /// Cancels for join.
  /// </summary>
  /// <param name="leagueId">League identifier.</param>
  /// <param name="errorCode">Error code.</param>
  void CancelForJoin(int leagueId, Action<int> errorCode);

  /// <summary>
  /// Gets or sets the edit description.
  /// </summary>
  /// <value>The edit description.</value>
  string EditDescription { get; set; }

  /// <summary>
  /// Gets or sets the announcement.
  /// </summary>
  /// <value>The announcement.</value>
  string Announcement { get; set; }

  /// <summary>
  /// Gets the self class.
  /// </summary>
  /// <value>The self class.</value>
  LeagueMemberInfo.LeagueMemberClass SelfClass { get; }

  /// <summary>
  /// Determines whether this instance is already ask join the specified leagueId.
  /// </summary>
  /// <returns><c>true</c> if this instance is already ask join the specified leagueId; otherwise, <c>false</c>.</returns>
  /// <param name="leagueId">League identifier.</param>
  bool IsAlreadyAskJoin(int leagueId);

  /// <summary>
  /// Gets the member list.
  /// </summary>
  /// <param name="memberListCallback">Member list callback.</param>
  void GetMemberList(Action<int, List<LeagueMemberInfo>> memberListCallback);

  /// <summary>
  /// Exits the view.
  /// </summary>
  void ExitView();

  /// <summary>
  /// Registers the feast open event.
  /// </summary>
  /// <param name="feastOpenEvent">Feast open event.</param>
  void RegisterFeastOpenEvent(Action<Int64> feastOpenEvent);
  
  /// <summary>
  /// Removes the feast open event.
  /// </summary>
  void RemoveFeastOpenEvent();

  /// <summary>
  /// Registers the feast use event.
  /// </summary>
  /// <param name="feastUseEvent">Feast use event.</param>
  void RegisterFeastUseEvent(Action<Int64> feastUseEvent);

  /// <summary>
  /// Removes the feast use event.
  /// </summary>
  void RemoveFeastUseEvent();
    
  /// <summary>
  /// Transfers the president.
  /// </summary>
  /// <param name="memberId">Member identifier.</param>
  /// <param name="transferPresidentCallback">Transfer president callback.</param>
  void TransferPresident(int memberId, Action<int> transferPresidentCallback);

  /// <summary>
  /// Appoints the vice president.
  /// </summary>
  /// <param name="memberId">Member identifier.</param>
  /// <param name="appointVicePresidentCallback">Appoint vice president callback.</param>
  void AppointVicePresident(int memberId, Action<int> appointVicePresidentCallback);

  /// <summary>
  /// Exits the league.
  /// </summary>
  /// <param name="exitLeagueCallback">Exit league callback.</param>
  void ExitLeague(Action<int> exitLeagueCallback);

  /// <summary>
  /// Disbands the league.
  /// </summary>
  /// <param name="disbandCallback">Disband callback.</param>
  void DisbandLeague(Action<int> disbandCallback);

  /// <summary>
  /// Dismisses the vice president.
  /// </summary>
  /// <param name="memberId">Member identifier.</param>
  /// <param name="dismissViceCallback">Dismiss vice callback.</param>
  void DismissVicePresident(int memberId, Action<int> dismissViceCallback);

  /// <summary>
  /// Removes the member.
  /// </summary>
  /// <param name="memberId">Member identifier.</param>
  /// <param name="removeMemberCallback">Remove member callback.</param>
  void RemoveMember(int memberId, Action<int> removeMemberCallback);

  /// <summary>
  /// Registers the join accept reject event.
  /// </summary>
  /// <param name="joinEvent">Join event.</param>
  void RegisterJoinAcceptRejectEvent(Action<int> joinEvent);

  /// <summary>
  /// Removes the join accept reject event.
  /// </summary>
  /// <param name="joinEvent">Join event.</param>
  void RemoveJoinAcceptRejectEvent(Action<int> joinEvent);

  /// <summary>
  /// Gets the join member list.
  /// </summary>
  /// <param name="getJoinMemberCallback">Get join member callback.</param>
  void GetJoinMemberList(Action<int, List<LeagueApplicantInfo>> getJoinMemberCallback);

  /// <summary>
  /// Accepts the ask join.
  /// </summary>
  /// <param name="playerId">Player identifier.</param>
  void AcceptAskJoin(int playerId);

  /// <summary>
  /// Declines the ask join.
  /// </summary>
  /// <param name="playerId">Player identifier.</param>
  void DeclineAskJoin(int playerId);
  
  /// <summary>
  /// Gets the worship list.
  /// </summary>
  /// <returns>The worship list.</returns>
  List<LeagueInvestmentData> GetWorshipList();

  /// <summary>
  /// Determines whether this instance can worship.
  /// </summary>
  /// <returns><c>true</c> if this instance can worship; otherwise, <c>false</c>.</returns>
  bool CanWorship();

  /// <summary>
  /// Sends the league upgrade lv packet.
  /// </summary>
  /// <param name="i_LeagueUpgradeLvCallback">I league upgrade lv callback.</param>
  void SendLeagueUpgradeLvPacket(Action<int> i_LeagueUpgradeLvCallback);

  /// <summary>
  /// Ons the league upgrade lv packet res.
  /// </summary>
  /// <param name="resPacket">Res packet.</param>
  void OnLeagueUpgradeLvPacketRes(LeagueUpgradeLvPacketRes resPacket);

  /// <summary>
  /// Sends the edit description packet.
  /// </summary>
  /// <param name="description">Description.</param>
  void SendEditDescriptionPacket(string description, Action<int> callback);

  /// <summary>
  /// Sends the edit Announcement packet.
  /// </summary>
  /// <param name="announcement">Announcement.</param>
  void SendEditAnnouncementPacket(string announcement, Action<bool> callback);

  /// <summary>
  /// Sends the league execute task packet.
  /// </summary>
  /// <param name="i_taskId">I task identifier.</param>
  /// <param name="i_getLeagueExecuteTaskCallback">I get league execute task callback.</param>
  void SendLeagueExecuteTaskPacket(Int64 i_taskId, Action<int, Pack> i_getLeagueExecuteTaskCallback);

  /// <summary>
  /// Ons the league execute task packet res.
  /// </summary>
  /// <param name="resPacket">Res packet.</param>
  void OnLeagueExecuteTaskPacketRes(LeagueExecuteTaskPacketRes resPacket);

  /// <summary>
  /// Determines whether this instance can execute task.
  /// </summary>
  /// <returns><c>true</c> if this instance can execute task; otherwise, <c>false</c>.</returns>
  bool CanExecuteTask();

  /// <summary>
  /// Sends the league get research list packet.
  /// </summary>
  /// <param name="i_getLeagueResearchListCallback">I get league research list callback.</param>
  void SendLeagueGetResearchListPacket(Action<int, List<LeagueResearch>> i_getLeagueResearchListCallback);

  /// <summary>
  /// Ons the league get research list packet res.
  /// </summary>
  /// <param name="resPacket">Res packet.</param>
  void OnLeagueGetResearchListPacketRes(LeagueGetResearchListPacketRes resPacket);

  /// <summary>
  /// Sends the league study research packet.
  /// </summary>
  /// <param name="i_researchId">I research identifier.</param>
  /// <param name="i_Type">I type.</param>
  /// <param name="investmentData">Investment data.</param>
  /// <param name="i_getLeagueStudyResearchCallback">I get league study research callback.</param>
  void SendLeagueStudyResearchPacket(Int64 i_researchId, LeagueStudyResearchPacket.StudyType i_Type, LeagueInvestmentData investmentData, Action<int, Pack> i_getLeagueStudyResearchCallback);

  /// <summary>
  /// Ons the league study research packet res.
  /// </summary>
  /// <param name="resPacket">Res packet.</param>
  void OnLeagueStudyResearchPacketRes(LeagueStudyResearchPacketRes resPacket);

  /// <summary>
  /// Determines whether this instance can study.
  /// </summary>
  /// <returns><c>true</c> if this instance can study; otherwise, <c>false</c>.</returns>
  bool CanResearch();
  
  /// <summary>
  /// Sends the league open feast packet.
  /// </summary>
  /// <param name="i_getLeagueFeastCallback">I get league feast callback.</param>
  void SendLeagueOpenFeastPacket(Action<int> i_getLeagueFeastCallback);

  /// <summary>
  /// Ons the league open feast packet res.
  /// </summary>
  /// <param name="resPacket">Res packet.</param>
  void OnLeagueOpenFeastPacketRes(LeagueOpenFeastPacketRes resPacket);

  /// <summary>
  /// Sends the league eat feast packet.
  /// </summary>
  /// <param name="i_getLeagueEatFeastCallback">I get league eat feast callback.</param>
  void SendLeagueEatFeastPacket(Action<int, List<Pack>> i_getLeagueEatFeastCallback);

  /// <summary>
  /// Ons the league eat feast packet res.
  /// </summary>
  /// <param name="resPacket">Res packet.</param>
  void OnLeagueEatFeastPacketRes(LeagueEatFeastPacketRes resPacket);

  /// <summary>
  /// Gets a value indicating whether this instance is study research.
  /// </summary>
  /// <value><c>true</c> if this instance is study research; otherwise, <c>false</c>.</value> 
  bool IsStudyResearch { get; }

  /// <summary>
  /// Gets the open league research list.
  /// </summary>
  /// <returns>The open league research list.</returns>
  List<LeagueResearchData> getOpenLeagueResearchList();

  /// <summary>
  /// Gets the close league research list.
  /// </summary>
  /// <returns>The close league research list.</returns>
  List<LeagueResearchData> getCloseLeagueResearchList();

  /// <summary>
  /// Gets the league investment data.
  /// </summary>
  /// <returns>The league investment data.</returns>
  /// <param name="i_Investment">I investment.</param>
  /// <param name="i_investmentNumber">I investment number.</param>
  LeagueInvestmentData getLeagueInvestmentData(int i_Investment, int i_investmentNumber);

  /// <summary>
  /// Gets the league level data.
  /// </summary>
  /// <returns>The league level data.</returns>
  /// <param name="i_levelID">I level I.</param>
  LeagueLevelData getLeagueLevelData(int i_levelID);

  /// <summary>
  /// Sets the league research static.
  /// </summary>
  /// <param name="i_LeagueResearchData">I league research data.</param>
  /// <param name="i_LeagueResearch">I league research.</param>
  void setLeagueResearchStatic(LeagueResearchData[] i_LeagueResearchData, List<LeagueResearch> i_LeagueResearch);

  /// <summary>
  /// Gets the league research list.
  /// </summary>
  /// <returns>The league research list.</returns>
  LeagueResearch[] getLeagueResearchList();

  /// <summary>
  /// Sets the league research list.
  /// </summary>
  /// <param name="i_LeagueResearch">I league research.</param>
  void setLeagueResearchList(LeagueResearch[] i_LeagueResearch);

  /// <summary>
  /// Worships the goddess.
  /// </summary>
  /// <param name="type">Type.</param>
  /// <param name="callback">Callback.</param>
  void WorshipGoddess(int type, Action<int> callback);
  
  /// <summary>
  /// Gets the level data now.
  /// </summary>
  /// <returns>The level data now.</returns>
  LeagueLevelData GetLevelDataNow();

  /// <summary>
  /// Gets the level data.
  /// </summary>
  /// <returns>The level data.</returns>
  /// <param name="level">Level.</param>
  LeagueLevelData GetLevelData(int level);

  /// <summary>
  /// Sends the league get task list packet.
  /// </summary>
  /// <param name="type">Type.</param>
  /// <param name="i_getLeagueGetTaskListCallback">I get league get task list callback.</param>
  void SendLeagueGetTaskListPacket(LeagueGetTaskListPacket.GetTaskType type, Action<int, List<Int64>> i_getLeagueGetTaskListCallback);

  /// <summary>
  /// Ons the league get task list packet res.
  /// </summary>
  /// <param name="resPacket">Res packet.</param>
  void OnLeagueGetTaskListPacketRes(LeagueGetTaskListPacketRes resPacket);

  /// <summary>
  /// Gets the remain task times.
  /// </summary>
  /// <value>The remain task times.</value>
  int getRemainTaskTimes { get; }
 
  /// <summary>
  /// Sends the league buy research packet.
  /// </summary>
  /// <param name="i_researchType">I research type.</param>
  /// <param name="i_getLeagueBuyResearchCallback">I get league buy research callback.</param>
  void SendLeagueBuyResearchPacket(int i_researchType, Action<int> i_getLeagueBuyResearchCallback);
  
  /// <summary>
  /// Ons the league buy research packet res.
  /// </summary>
  /// <param name="resPacket">Res packet.</param>
  void OnLeagueBuyResearchPacketRes(LeagueBuyResearchPacketRes resPacket);
  
  /// <summary>
  /// Registers the update homepage event.
  /// </summary>
  /// <param name="updateEvent">Update event.</param>
  void RegisterUpdateHomepageEvent(Action updateEvent);
  
  /// <summary>
  /// Gets the league mission data.
  /// </summary>
  /// <returns>The league mission data.</returns>
  /// <param name="i_MissionID">I mission I.</param>
  LeagueMissionData getLeagueMissionData(Int64 i_MissionID);

  /// <summary>
  /// Gets the league research property add.
  /// </summary>
  /// <returns>The league research property add.</returns>
  /// <param name="i_LeagueResearchType">I league research type.</param>
  int getLeagueResearchPropertyAdd(LeagueEnum.eLeagueResearchType i_LeagueResearchType);
    
  /// <summary>
  /// Gets the league feast data now.
  /// </summary>
  /// <returns>The league feast data now.</returns>
  LeagueFeastData getLeagueFeastDataNow();
 
  /// <summary>
  /// Checks the homepage red hint.
  /// </summary>
  void CheckHomepageRedHint();
 
  /// <summary>
  /// Clears the data.
  /// </summary>
  void ClearData();

  /// <summary>
  /// Gets a value indicating whether this instance has new ask join.
  /// </summary>
  /// <value><c>true</c> if this instance has new ask join; otherwise, <c>false</c>.</value>
  bool HasNewAskJoin { get; set; }

  /// <summary>
  /// Gets the battle start time span.
  /// </summary>
  /// <value>The battle start time span.</value>
  TimeSpan GetBattleStartTimeSpan { get; }

  /// <summary>
  /// Gets the state of the battle time.
  /// </summary>
  /// <value>The state of the battle time.</value>
  LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState BattleTimeState { get; }

  /// <summary>
  /// Gets a value indicating whether this instance is join battle.
  /// </summary>
  /// <value><c>true</c> if this instance is join battle; otherwise, <c>false</c>.</value>
  bool IsJoinBattle { get; }

  /// <summary>
  /// A method, unlike GetBattleStartTimeSpan, which is a property.
  /// </summary>
  TimeSpan LeagueBattleTimeSpan();

  /// <summary>
  /// Each check returns the reason an action is blocked during guild battle. The enum is defined in
  /// LeagueService.
  /// </summary>
  LeagueService.CanNotDoReasonInLeagueBattle CanLeaveLeague();
  LeagueService.CanNotDoReasonInLeagueBattle CanDisbandLeague();
  LeagueService.CanNotDoReasonInLeagueBattle CanTransgerPresident();
  LeagueService.CanNotDoReasonInLeagueBattle CanAddNewMember();

  /// <summary>
  /// Gets the battle open state.
  /// </summary>
  void GetBattleOpenState();

  /// <summary>
  /// Sends the <c>feastOpen</c> to server.
  /// </summary>
  /// <param name="openHour_">Open hour_.</param>
  /// <param name="callback">Callback.</param>
  void SendFeastOpenToServer(int openHour_, Action<int> callback);
  /// <summary>
  /// Gets the feast start time.
  /// </summary>
  /// <value>The feast start time.</value>
  DateTime FeastStartTime { get; }

  /// <summary>
  /// Gets the feast start time setting.
  /// </summary>
  /// <value>The feast start time setting.</value>
  int FeastStartTimeSetting { get; }

  /// <summary>
  /// Hooks this service up to the server's broadcast packets.
  /// </summary>
  void RegisterPacketBc();

}
