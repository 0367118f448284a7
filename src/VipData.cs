/// <summary>
/// One row per vipLevel. It holds name and photo strings, exp, and integer counts and limits for
/// buying, missions, arena, store, friends, angel eye, trial tower, infinite, raids, auto fight and
/// cooperation. dailyItem links straight to a VipDailyRewardData object, while className,
/// vipContent and vipAllContent are strings. The class has no logic, so any check on these values
/// is left to the code that reads them.
/// </summary>
public class VipData
{
	public int vipLevel;

	public string vipName;

	public string photoAtalsId;

	public string photoAssetId;

	public int exp;

	public int buyWPCount;

	public int maxDailyLimitMissionTimes;

	public int dailyResetMissionTimes;

	public int buyAPCount;

	public int buyMoneyCount;

	public int maxArenaPoint;

	public int buyArenaPointCount;

	public int arenaSpeedUp;

	public int vipStore;

	public int friendMaxUp;

	public int emoticon;

	public int loudSpeakerTime;

	public int fourLeafCloverCount;

	public int angelEyeSliverCoinLoss;

	public int angelEyeRobberyTimes;

	public int angelEyeSliverCoinMineCount;

	public int angelEyePurifyPartnerAmount;

	public int trialTowerSearchTime;

	public int trialTowerRewardPlusTime;

	public int maxInfiniteTicket;

	public int buyInfiniteTicketCount;

	public int infiniteRevivalTimes;

	public int storeRefreshCount;

	public int hardMissionResetTimes;

	public int raidsTenTimes;

	public int autoFight;

	public int cooperationTicketMax;

	public int cooperationSupportTimesMax;

	public int cooperationBuyTicketCount;

	public VipDailyRewardData dailyItem;

	public string className;

	public string vipContent;

	public string vipAllContent;
}
