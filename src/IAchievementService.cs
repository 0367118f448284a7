/*
 * Declares the achievement and VIP reward contract: read-only flags and IntervalData for noon and
 * night rewards, a handler fed HintPacketBc broadcasts, a state init paired with an
 * IsAchievementStateInit flag, and checks behind homepage hints.
 */
using Packet;

public interface IAchievementService
{
	bool hasGetNoonReward { get; }

	bool hasGetNightReward { get; }

	bool AchievementUpdateType { get; }

	bool VipRewardUpdateType { get; }

	bool IsNamed { get; set; }

	IntervalData NoonData { get; }

	IntervalData NightData { get; }

	void CheckHintPacket(HintPacketBc packet);

	bool IsAchievementStateInit { get; }

	GetAchievementStatePacketRes AchievementState { get; }

	void AchievementStateInit();

	void AchievementEveryListInit();

	bool CheckHomepageAchievementState();

	void SetAchievementState(int type, AchievementData achievement);

	void OnGetReward(AchievementData achievement);

	bool CheckHomepageVipHint();
}
