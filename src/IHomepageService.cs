using System;
using System.Collections.Generic;
using Packet;

/// <summary>
/// Contract for homepage state: daily reward, hints per system, banners, system open or closed
/// switches, invite codes and rankings.
/// </summary>
public interface IHomepageService
{
	/// <summary>
	/// Settable by callers so that the daily reward check runs once and is not repeated.
	/// </summary>
	bool IsDailyRewardChecked { get; set; }
	/// <summary>
  /// Resets the reward.
  /// </summary>
  void ResetReward();

  /// <summary>
  /// Shoulds the show reward.
  /// </summary>
  /// <returns><c>true</c>, if show reward was shoulded, <c>false</c> otherwise.</returns>
  bool ShouldShowReward();

  /// <summary>
  /// Gets the reward item.
  /// </summary>
  /// <param name="resPacket">Res packet.</param>
  void GetRewardItem(Action<GetMonsterTreasurePacketRes> resPacket);

  /// <summary>
  /// Sets the hint callback.
  /// </summary>
  /// <param name="callback">Callback.</param>
  void SetHintCallback(Action callback);

  /// <summary>
  /// Called when [hint packet broadcast].
  /// </summary>
  /// <param name="hintResPacket">Hint res packet.</param>
  void OnHintPacketBroadcast(HintPacketBc hintResPacket);

  /// <summary>
  /// Gets the hint.
  /// </summary>
  /// <returns>The hint.</returns>
  /// <param name="systemIdEnum">System identifier enum.</param>
  Hint GetHint(SystemIdEnum systemIdEnum);

  /// <summary>
  /// Sends the get banner packet.
  /// </summary>
  /// <param name="callback">Callback.</param>
  void SendGetBannerPacket(Action<GetBannerPacketRes> callback);
   
  /// <summary>
  /// Removes the get banner callback.
  /// </summary>
  void RemoveGetBannerCallback();

  /// <summary>
  /// Get system close state.
  /// </summary>
  /// <param name="callback">Callback.</param>
  void GetSystemCloseState(Action<List<int>> callback);

  /// <summary>
  /// Determines whether this instance is system open the specified iSystemIdEnum.
  /// </summary>
  /// <returns><c>true</c> if this instance is system open the specified iSystemIdEnum; otherwise, <c>false</c>.</returns>
  /// <param name="systemIdEnum">System identifier enum.</param>
  bool IsSystemOpen(SystemIdEnum systemIdEnum);

  /// <summary>
  /// Resets the system close type.
  /// </summary>
  void ResetSystemCloseType();

  /// <summary>
  /// Sends the get treasure monster condition packet.
  /// </summary>
  /// <param name="callback">Callback.</param>
  void SendGetTreasureMonsterConditionPacket(Action<GetTreasureMonsterConditionPacketRes> callback);

	/// <summary>
	/// Answers for one system id.
	/// </summary>
	bool IsShowHintNow(SystemIdEnum systemIdEnum);

	/// <summary>
	/// Returns a long, not a bool, so the result is a value tied to the next hint rather than a yes
	/// or no.
	/// </summary>
	long FindNextHint(SystemIdEnum systemIdEnum);

	/// <summary>
	/// The two-argument form is the same as the three-argument one without the bUpdate choice.
	/// </summary>
	void SetupHints(SystemIdEnum systemIdEnum, bool value);
	void SetupHints(SystemIdEnum systemIdEnum, bool bShow, bool bUpdate);

	/// <summary>
	/// Schedules a system's hint by a time window from showTime to finishedTime, instead of
	/// switching it on or off.
	/// </summary>
	void SetupHints (SystemIdEnum systemIdEnum, DateTime showTime, DateTime finishedTime);

  /// <summary>
  /// Gets a value indicating whether this instance is first time homepage.
  /// </summary>
  /// <value><c>true</c> if this instance is first time homepage; otherwise, <c>false</c>.</value>
  bool IsFirstTimeHomepage { get; set; }

  /// <summary>
  /// Gets the bulletin URL.
  /// </summary>
  /// <param name="getCallback">Get callback.</param>
  void GetBulletinUrl(Action<String> getCallback);

  /// <summary>
  /// Asynchronous: the invite info comes back only through getCallback.
  /// </summary>
  void GetInviteInfo(Action<GetInviteInfoPacketRes> getCallback);

  /// <summary>
  /// Gets the invite code this player entered.
  /// </summary>
  /// <value>The invited someone code.</value>
  string InvitedSomeoneCode { get; }

  /// <summary>
  /// Gets the setup invited reward list.
  /// </summary>
  /// <value>The setup invited reward list.</value>
  List<ItemAmount> SetupInvitedRewardList { get; }

  /// <summary>
  /// Gets the invited count.
  /// </summary>
  /// <value>The invited count.</value>
  int InvitedCount { get; }

  /// <summary>
  /// Gets the invited achieved count.
  /// </summary>
  /// <value>The invited achieved count.</value>
  int InvitedAchievedCount { get; }

  /// <summary>
  /// Gets the invite count achieved reward list.
  /// </summary>
  /// <value>The invite count achieved reward list.</value>
  List<InviteAchievedReward> InviteCountAchievedRewardList { get; }

  /// <summary>
  /// Gets the game info data.
  /// </summary>
  /// <value>The game info data.</value>
  GameInfoData[] gameInfoData { get; }

  /// <summary>
  /// Determines whether invite code reward can receive
  /// </summary>
  /// <returns><c>true</c> if this instance is invite code reward can receive; otherwise, <c>false</c>.</returns>
  bool IsInviteCodeRewardCanReceive();

  /// <summary>
  /// Determines whether already input some one invited code.
  /// </summary>
  /// <returns><c>true</c> if this instance is already input some one invited code; otherwise, <c>false</c>.</returns>
  bool IsAlreadyInputSomeoneInvitedCode();

  /// <summary>
  /// Sends the invite code to server.
  /// </summary>
  /// <param name="inviteCode">Invite code.</param>
  /// <param name="callback">Callback.</param>
  void SendInviteCodeToServer(string inviteCode, Action<GetInviteRewardPacketRes> callback);

  /// <summary>
  /// Gets the invited count reward.
  /// </summary>
  /// <param name="achievedData">Achieved data.</param>
  /// <param name="callback">Callback.</param>
  void GetInvitedCountReward(InviteAchievedReward achievedData, Action<GetInviteAchievedRewardPacketRes> callback);

  /// <summary>
  /// Determines whether invited count can reward the specified count.
  /// </summary>
  /// <returns><c>true</c> if this instance is invited count can reward the specified count; otherwise, <c>false</c>.</returns>
  /// <param name="count">Count.</param>
  bool IsInvitedCountCanReward(int count);

  /// <summary>
  /// Updates the invited count.
  /// </summary>
  void UpdateInvitedCount();

  /// <summary>
  /// Sends the check system switch packet.
  /// </summary>
  void SendCheckSystemSwitchPacket();

  /// <summary>
  /// Determines whether this instance is get system open state success.
  /// </summary>
  /// <returns><c>true</c> if this instance is get system open state success; otherwise, <c>false</c>.</returns>
  bool IsGetSystemOpenStateSuccess { get; }

  /// <summary>
  /// Gets or sets a value indicating whether this <see cref="HomepageService"/> banner show now.
  /// </summary>
  /// <value><c>true</c> if banner show now; otherwise, <c>false</c>.</value>
  bool IsBannerShowNow { get; set; }

  /// <summary>
  /// Gets the bulletin URL.
  /// </summary>
  /// <value>The bulletin URL.</value>
  string BulletinUrl { get; }

  /// <summary>
  /// Gets or sets the get ranking list packet res.
  /// </summary>
  /// <value>The get ranking list packet res.</value>
  GetRankingListPacketRes GetRankingListPacketRes { get; set; }

  /// <summary>
  /// Sends the get ranking list packet.
  /// </summary>
  /// <param name="callback">Callback.</param>
  void SendGetRankingListPacket(Action callback);
 
  /// <summary>
  /// Releases the get ranking list callback.
  /// </summary>
  void ReleaseGetRankingListCallback();

  /// <summary>
  /// Releases the get monster treasure packet callback.
  /// </summary>
  void ReleaseGetMonsterTreasurePacketCallback();
 
  /// <summary>
  /// Registers the refresh banner callback.
  /// </summary>
  /// <param name="callback">Callback.</param>
  void RegisterRefreshBannerCallback(Action callback);
 
  /// <summary>
  /// Releases the refresh banner callback.
  /// </summary>
  void ReleaseRefreshBannerCallback();

  /// <summary>
  /// Ons the refresh banner packet bc.
  /// </summary>
  /// <param name="bcPacket">Bc packet.</param>
  void OnRefreshBannerPacketBc(RefreshBannerPacketBc bcPacket);

  /// <summary>
  /// Ons the refresh system switch packet bc.
  /// </summary>
  /// <param name="bcPacket">Bc packet.</param>
  void OnRefreshSystemSwtichPacketBc(RefreshSystemSwitchPacketBc bcPacket);
}
