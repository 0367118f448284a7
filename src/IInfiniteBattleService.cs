using System;
using System.Collections.Generic;
using Packet;

/// <summary>
/// Contract for the endless battle mode: weekly ranking, jump starts, the attack team, the battle
/// start, midway and end packets, bingo and purify rewards, and opening hours.
/// </summary>
public interface IInfiniteBattleService
{
	/// <summary>
	/// Gets the infinite serial identifier.
	/// </summary>
	/// <value>The infinite serial identifier.</value>
	int InfiniteSerialId { get; }

  /// <summary>
  /// Gets the next add ticket time.
  /// </summary>
  /// <value>The next add ticket time.</value>
  System.DateTime NextAddTicketTime { get; }

  /// <summary>
  /// Gets the init info.
  /// </summary>
  /// <param name="getState">Get state.</param>
  /// <param name="callback">Callback.</param>
  void GetInitInfo(InfiniteBattleService.InfoState getState, Action<int> callback = null);

  /// <summary>
  /// Gets the week rank.
  /// </summary>
  /// <value>The week rank.</value>
  int WeekRank { get; }

  /// <summary>
  /// Gets the week point.
  /// </summary>
  /// <value>The week point.</value>
  int WeekPoint { get; }

  /// <summary>
  /// Gets the week round.
  /// </summary>
  /// <value>The week round.</value>
  int WeekRound { get; }

  /// <summary>
  /// Gets the spen time.
  /// </summary>
  /// <value>The spen time.</value>
  int SpenTime { get; }

  /// <summary>
  /// Gets the rank list.
  /// </summary>
  /// <param name="callback">Callback.</param>
  void GetRankList(Action<List<ChartsPlayerInfo>> callback);

  /// <summary>
  /// Gets the self record.
  /// </summary>
  /// <param name="callback">Callback.</param>
  void GetSelfRecord(Action<int> callback);
  
  /// <summary>
  /// Gets the history record info.
  /// </summary>
  /// <value>The history record info.</value>
  InfinitePlayerInfo HistoryRecordInfo { get; }

  /// <summary>
  /// Gets the self rank list.
  /// </summary>
  /// <value>The self rank list.</value>
  List<ChartsPlayerInfo> SelfRankList { get; }

  /// <summary>
  /// Gets or sets a value indicating whether this instance is use jump.
  /// </summary>
  /// <value><c>true</c> if this instance is use jump; otherwise, <c>false</c>.</value>
  bool UseJump { get; set; }

  /// <summary>
  /// Gets or sets the jump select identifier.
  /// </summary>
  /// <value>The jump select identifier.</value>
  int JumpSelectId { get; set; }
 
  /// <summary>
  /// Gets the jump data list.
  /// </summary>
  /// <value>The jump data list.</value>
  List<InfiniteRaidData> JumpDataList { get; }

  /// <summary>
  /// Determines whether this instance can jump to this the specified index.
  /// </summary>
  /// <returns><c>true</c> if this instance can jump to this the specified index; otherwise, <c>false</c>.</returns>
  /// <param name="index">Index.</param>
  bool CanJumpToThis(int index);

  /// <summary>
  /// Gets the jump data.
  /// </summary>
  /// <returns>The jump data.</returns>
  /// <param name="id">Identifier.</param>
  InfiniteRaidData GetJumpData(int id);

  /// <summary>
  /// Determines whether this instance can fight.
  /// </summary>
  /// <returns><c>true</c> if this instance can fight; otherwise, <c>false</c>.</returns>
	bool CanFightClick();

  /// <summary>
  /// Setups the attack team.
  /// </summary>
  /// <param name="attackTeam">Attack team.</param>
  void SetupAttackTeam(Int64[] attackTeam);

  /// <summary>
  /// Gets the attack team identifiers.
  /// </summary>
  /// <returns>The attack team identifiers.</returns>
  Int64[] GetAttackTeamIds();
  
  /// <summary>
  /// Gets the attack team.
  /// </summary>
  /// <value>The attack team.</value>
  Packet.Partner[] AttackTeam { get; }

  /// <summary>
  /// Sends the battle start packet.
  /// </summary>
  /// <param name="buffIds">Buff identifiers.</param>
  /// <param name="battleCallback">Battle callback.</param>
  void SendBattleStartPacket(List<Int64> buffIds, Action<int> battleCallback);

  /// <summary>
  /// Starts the infinite raids.
  /// </summary>
  /// <param name="battleCallback">Battle callback.</param>
  void StartInfiniteRaids(Action battleCallback);

  /// <summary>
  /// Gets the battle identifier.
  /// </summary>
  /// <value>The battle identifier.</value>
  Int64 BattleId { get; }

  /// <summary>
  /// Gets the bonus item amount.
  /// </summary>
  /// <value>The bonus item amount.</value>
  int BonusItemAmount { get; }

  /// <summary>
  /// Gets or sets the infinite stage data.
  /// </summary>
  /// <value>The infinite stage data.</value>
  InfiniteStageData infiniteStageData { get; set; }

  /// <summary>
  /// Gets or sets the last infinite stage data.
  /// </summary>
  /// <value>The last infinite stage data.</value>
  InfiniteStageData lastInfiniteStageData { get; set; }

  /// <summary>
  /// Gets the next infinite stage data.
  /// </summary>
  /// <value>The next infinite stage data.</value>
  InfiniteStageData nextInfiniteStageData { get; }

  /// <summary>
  /// Gets the battle rank point.
  /// </summary>
  /// <value>The battle rank point.</value>
  int battleRankPoint { get; }

  /// <summary>
  /// Sets the battle rank point.
  /// </summary>
  /// <param name="value">Value.</param>
  void SetBattleRankPoint(int value);

	/// <summary>
	/// A float with a setter, so the battle code can write the time left back into the service.
	/// </summary>
	float battleRemainingTime { get; set; }

  /// <summary>
  /// Gets or sets a value indicating whether this <see cref="InfiniteBattleService"/> battle result.
  /// </summary>
  /// <value><c>true</c> if battle result; otherwise, <c>false</c>.</value>
  bool battleResult { get; set; }

  /// <summary>
  /// Gets the current max round.
  /// </summary>
  /// <value>The current max round.</value>
  int currentMaxRound { get; }

  /// <summary>
  /// Sets the current round.
  /// </summary>
  /// <param name="value">Value.</param>
  void SetCurrentRound(int value);

  /// <summary>
  /// Gets the infinite battle result packet res.
  /// </summary>
  /// <value>The infinite battle result packet res.</value>
  InfiniteBattleResultPacketRes infiniteBattleResultPacketRes { get; }

  /// <summary>
  /// Sends the battle midway end packet.
  /// </summary>
  /// <param name="rankPoint">Rank point.</param>
  /// <param name="battleCallback">Battle callback.</param>
  void SendBattleMidwayEndPacket(int rankPoint, Action<bool> battleCallback);

  /// <summary>
  /// Sends the battle midway start packet.
  /// </summary>
  void SendBattleMidwayStartPacket();

  /// <summary>
  /// Sends the battle end packet.
  /// </summary>
  /// <param name="battleCallback">Battle callback.</param>
  void SendBattleEndPacket(Action battleCallback);

  /// <summary>
  /// Determines whether this instance is closed .
  /// </summary>
  /// <returns><c>true</c> if this instance is closed ; otherwise, <c>false</c>.</returns>
  bool IsClosed();

  /// <summary>
  /// Gets the bingo reward.
  /// </summary>
  /// <param name="bingoId">Bingo identifier.</param>
  /// <param name="count">Count.</param>
  void GetBingoReward(int bingoId, int count, Action<int, List<int>> callback);

  /// <summary>
  /// Gets the bingo data.
  /// </summary>
  /// <returns>The bingo data.</returns>
  /// <param name="index">Index.</param>
  InfiniteBingo GetBingoData(int index);

  /// <summary>
  /// Gets the next bingo reward info.
  /// </summary>
  /// <returns>The next bingo reward info.</returns>
  /// <param name="index">Index.</param>
  InfiniteBigonLinkRewardData GetNextBingoRewardInfo(int index);

  /// <summary>
  /// Gets the new purify index.
  /// </summary>
  /// <value>The new purify index.</value>
  List<int> newPurifyIndex { get; }

  /// <summary>
  /// Gets the new purify reward.
  /// </summary>
  /// <value>The new purify reward.</value>
  Acquisition newPurifyReward { get; }

  /// <summary>
  /// Determines whether this instance can purify click the specified count.
  /// </summary>
  /// <returns><c>true</c> if this instance can purify click the specified count; otherwise, <c>false</c>.</returns>
  /// <param name="count">Count.</param>
  bool CanPurifyClick(int count);

	/// <summary>
  /// Gets the close span time.
  /// </summary>
  /// <returns>The close span time.</returns>
  TimeSpan GetCloseSpanTime();
  /// <summary>
  /// Determines whether this instance is opening.
  /// </summary>
  /// <returns><c>true</c> if this instance is opening; otherwise, <c>false</c>.</returns>
  bool IsOpening();

  /// <summary>
  /// Ones the hour update.
  /// </summary>
  void OneHourUpdate();

  /// <summary>
  /// Gets the rank data list.
  /// </summary>
  /// <returns>The rank data list.</returns>
  InfiniteRankData[] GetRankDataList();

  /// <summary>
  /// Gets the monster data list.
  /// </summary>
  /// <returns>The monster data list.</returns>
  /// <param name="stageData">Stage data.</param>
  List<MonsterData> GetMonsterDataList(InfiniteStageData stageData);

  /// <summary>
  /// Gets the jump stage data.
  /// </summary>
  /// <returns>The jump stage data.</returns>
  InfiniteStageData GetJumpStageData();

  /// <summary>
  /// Gets the recommend partners.
  /// </summary>
  /// <returns>The recommend partners.</returns>
  /// <param name="stageData">Stage data.</param>
  List<PartnerData> GetRecommendPartners(InfiniteStageData stageData);

  /// <summary>
  /// Gets the ranking reward.
  /// </summary>
	void GetRankingReward();

  /// <summary>
  /// Gets a value indicating whether this instance has new link.
  /// </summary>
  /// <value><c>true</c> if this instance has new link; otherwise, <c>false</c>.</value>
	bool newLink { get; }

  /// <summary>
  /// Gets or sets the new link count.
  /// </summary>
  /// <value>The new link count.</value>
	int newLinkCount { get; set; }

  /// <summary>
  /// Checks if there's any hint inside infinite battle.
  /// </summary>
  /// <returns><c>true</c> if Infinite Battle has hint.</returns>
  bool CheckInfiniteBattleHint();
}
