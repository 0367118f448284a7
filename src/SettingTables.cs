/*
 * Gathers the names of the setting table classes into one public static string array, Names, and
 * declares one private static array field for each table class, each set to null. Each name comes
 * from typeof(T).Name, so its string follows the class name: renaming a class changes its entry
 * with it. Every typeof and every field type names a class directly, so removing or renaming a
 * table class without editing this list stops the build. The class has no methods and only holds
 * this data.
 */
using ICSharpCode.SharpZipLib.Zip;

public static class SettingTables
{
	/// <summary>
	/// Holds 155 entries, one per table class, listed alphabetically with case ignored, so AIData
	/// comes after ActivityData. Type.Name gives the short name, so no namespace is part of any
	/// string. An entry's position is its index, so inserting a class shifts the index of every
	/// later entry. The static initializer builds the array before a static field of SettingTables
	/// is first used.
	/// </summary>
	public static string[] Names = new string[]
	{
		typeof(AchievementEveryDayData).Name,
		typeof(AchievementLifelongData).Name,
		typeof(AchievementLifelongType).Name,
		typeof(AchievementMissionData).Name,
		typeof(AchievementMissionType).Name,
		typeof(ActivityAchievementDetailData).Name,
		typeof(ActivityData).Name,
		typeof(AIData).Name,
		typeof(AlbumData).Name,
		typeof(AngelEyeData).Name,
		typeof(AngelEyeExploreCost).Name,
		typeof(AngelEyeMissionGroupData).Name,
		typeof(ArenaClassRewardData).Name,
		typeof(ArenaClassScoreData).Name,
		typeof(ArenaData).Name,
		typeof(ArenaRankingRewardData).Name,
		typeof(ArenaRankRewardData).Name,
		typeof(AwakenData).Name,
		typeof(BackSignCostData).Name,
		typeof(BagItemData).Name,
		typeof(BanWord).Name,
		typeof(BattleActionData).Name,
		typeof(BattleAdjustBuffData).Name,
		typeof(BattleAdjustBuffGroupData).Name,
		typeof(BattleData).Name,
		typeof(BondingData).Name,
		typeof(BuffData).Name,
		typeof(BusinessmanData).Name,
		typeof(BusinessTimeData).Name,
		typeof(BuyApData).Name,
		typeof(BuyBpData).Name,
		typeof(BuyCpData).Name,
		typeof(BuyLpData).Name,
		typeof(BuyMoneyData).Name,
		typeof(BuyWpData).Name,
		typeof(CashGoodsData).Name,
		typeof(CashStoreData).Name,
		typeof(ChapterData).Name,
		typeof(CharacterData).Name,
		typeof(CharacterEquipData).Name,
		typeof(CloverCostData).Name,
		typeof(CobattleActivityData).Name,
		typeof(CobattleMissionData).Name,
		typeof(CompositeData).Name,
		typeof(ConditionData).Name,
		typeof(ConsumableData).Name,
		typeof(CountryData).Name,
		typeof(CurrencySourceData).Name,
		typeof(DailyData).Name,
		typeof(DailyRewardData).Name,
		typeof(DefaultItemData).Name,
		typeof(DemandBoxData).Name,
		typeof(DropData).Name,
		typeof(DropGroupData).Name,
		typeof(ElementData).Name,
		typeof(ErrorCodeData).Name,
		typeof(EvolveData).Name,
		typeof(FaceBookRewardData).Name,
		typeof(FeatureScaleData).Name,
		typeof(FettersData).Name,
		typeof(FirstSpendData).Name,
		typeof(ForgingData).Name,
		typeof(GameInfoData).Name,
		typeof(GemAbilityData).Name,
		typeof(GoogleAchievementData).Name,
		typeof(GrowthCurveData).Name,
		typeof(HallowsData).Name,
		typeof(InfiniteBattleRewardData).Name,
		typeof(InfiniteBigonLinkRewardData).Name,
		typeof(InfiniteBigonRewardData).Name,
		typeof(InfiniteBuffData).Name,
		typeof(InfiniteBuyData).Name,
		typeof(InfiniteInfoData).Name,
		typeof(InfinitePurifyData).Name,
		typeof(InfiniteRaidData).Name,
		typeof(InfiniteRankData).Name,
		typeof(InfiniteRankingRewardData).Name,
		typeof(InfiniteStageData).Name,
		typeof(IntervalData).Name,
		typeof(ItemCharacteristicData).Name,
		typeof(ItemData).Name,
		typeof(ItemSourceData).Name,
		typeof(ItemSourceGroupData).Name,
		typeof(JobData).Name,
		typeof(KingdomData).Name,
		typeof(LeagueBossData).Name,
		typeof(LeagueFeastData).Name,
		typeof(LeagueInvestmentData).Name,
		typeof(LeagueLevelData).Name,
		typeof(LeagueMissionData).Name,
		typeof(LeagueResearchData).Name,
		typeof(LevelBonusGroupData).Name,
		typeof(LevelBonusItemData).Name,
		typeof(LevelUpEffectData).Name,
		typeof(Live2dActData).Name,
		typeof(LockedPartnerData).Name,
		typeof(MailContextData).Name,
		typeof(MailTagData).Name,
		typeof(MarqueeContextData).Name,
		typeof(MissionData).Name,
		typeof(MissionListData).Name,
		typeof(MonsterData).Name,
		typeof(MonsterGroupData).Name,
		typeof(MonthlyCardDailyRewardData).Name,
		typeof(MustDropGroupData).Name,
		typeof(NodeData).Name,
		typeof(NotificationData).Name,
		typeof(ParacleteData).Name,
		typeof(ParameterData).Name,
		typeof(ParameterStringData).Name,
		typeof(PartnerData).Name,
		typeof(PartnerRankData).Name,
		typeof(PayBackRangeData).Name,
		typeof(PlayerLevelData).Name,
		typeof(RaceData).Name,
		typeof(RandomAbilityData).Name,
		typeof(RandomNameData).Name,
		typeof(ResetMissionCostData).Name,
		typeof(RookieMissionData).Name,
		typeof(RoundData).Name,
		typeof(SelectiveKitDiamondData).Name,
		typeof(SelectiveKitGrowingUpData).Name,
		typeof(SelectiveKitLevelData).Name,
		typeof(SelectiveKitMaterialData).Name,
		typeof(SelectiveKitTipData).Name,
		typeof(SelectiveKitWeeklyData).Name,
		typeof(SerialLogingRewardData).Name,
		typeof(SkillData).Name,
		typeof(SoundData).Name,
		typeof(StagePassData).Name,
		typeof(StarGatherData).Name,
		typeof(StarsData).Name,
		typeof(StoreData).Name,
		typeof(StoreGoodsData).Name,
		typeof(StoreGoodsGroupData).Name,
		typeof(StoreRefreshCostData).Name,
		typeof(StyleData).Name,
		typeof(SuitData).Name,
		typeof(SystemIdData).Name,
		typeof(TalentClassUpCostData).Name,
		typeof(TalentData).Name,
		typeof(TalentRankUpCostData).Name,
		typeof(TerritoryBattleEventContextData).Name,
		typeof(TerritoryWarData).Name,
		typeof(TerritoryWarRankData).Name,
		typeof(TerritoryWarRankRewardData).Name,
		typeof(ThreeStarRuleData).Name,
		typeof(TipsData).Name,
		typeof(TreasureBuffGroupData).Name,
		typeof(TreasureData).Name,
		typeof(TreasureRefineData).Name,
		typeof(TrialTowerRewardData).Name,
		typeof(VipDailyRewardData).Name,
		typeof(VipData).Name,
		typeof(VipRewardData).Name
	};

	/// <summary>
	/// StoryData has a field here but no entry in Names. Because the fields start with it, from
	/// here on each field number runs one ahead of the matching Names index.
	/// </summary>
	private static StoryData[] _unused0 = null;

	/// <summary>
	/// From here the fields follow Names in the same order: _unusedN has the type named by Names[N
	/// - 1]. For example, _unused1 is AchievementEveryDayData, Names[0], and _unused81 is ItemData,
	/// Names[80].
	/// </summary>
	private static AchievementEveryDayData[] _unused1 = null;

	private static AchievementLifelongData[] _unused2 = null;

	private static AchievementLifelongType[] _unused3 = null;

	private static AchievementMissionData[] _unused4 = null;

	private static AchievementMissionType[] _unused5 = null;

	private static ActivityAchievementDetailData[] _unused6 = null;

	private static ActivityData[] _unused7 = null;

	private static AIData[] _unused8 = null;

	private static AlbumData[] _unused9 = null;

	private static AngelEyeData[] _unused10 = null;

	private static AngelEyeExploreCost[] _unused11 = null;

	private static AngelEyeMissionGroupData[] _unused12 = null;

	private static ArenaClassRewardData[] _unused13 = null;

	private static ArenaClassScoreData[] _unused14 = null;

	private static ArenaData[] _unused15 = null;

	private static ArenaRankingRewardData[] _unused16 = null;

	private static ArenaRankRewardData[] _unused17 = null;

	private static AwakenData[] _unused18 = null;

	private static BackSignCostData[] _unused19 = null;

	private static BagItemData[] _unused20 = null;

	private static BanWord[] _unused21 = null;

	private static BattleActionData[] _unused22 = null;

	private static BattleAdjustBuffData[] _unused23 = null;

	private static BattleAdjustBuffGroupData[] _unused24 = null;

	private static BattleData[] _unused25 = null;

	private static BondingData[] _unused26 = null;

	private static BuffData[] _unused27 = null;

	private static BusinessmanData[] _unused28 = null;

	private static BusinessTimeData[] _unused29 = null;

	private static BuyApData[] _unused30 = null;

	private static BuyBpData[] _unused31 = null;

	private static BuyCpData[] _unused32 = null;

	private static BuyLpData[] _unused33 = null;

	private static BuyMoneyData[] _unused34 = null;

	private static BuyWpData[] _unused35 = null;

	private static CashGoodsData[] _unused36 = null;

	private static CashStoreData[] _unused37 = null;

	private static ChapterData[] _unused38 = null;

	private static CharacterData[] _unused39 = null;

	private static CharacterEquipData[] _unused40 = null;

	private static CloverCostData[] _unused41 = null;

	private static CobattleActivityData[] _unused42 = null;

	private static CobattleMissionData[] _unused43 = null;

	private static CompositeData[] _unused44 = null;

	private static ConditionData[] _unused45 = null;

	private static ConsumableData[] _unused46 = null;

	private static CountryData[] _unused47 = null;

	private static CurrencySourceData[] _unused48 = null;

	private static DailyData[] _unused49 = null;

	private static DailyRewardData[] _unused50 = null;

	private static DefaultItemData[] _unused51 = null;

	private static DemandBoxData[] _unused52 = null;

	private static DropData[] _unused53 = null;

	private static DropGroupData[] _unused54 = null;

	private static ElementData[] _unused55 = null;

	private static ErrorCodeData[] _unused56 = null;

	private static EvolveData[] _unused57 = null;

	private static FaceBookRewardData[] _unused58 = null;

	private static FeatureScaleData[] _unused59 = null;

	private static FettersData[] _unused60 = null;

	private static FirstSpendData[] _unused61 = null;

	private static ForgingData[] _unused62 = null;

	private static GameInfoData[] _unused63 = null;

	private static GemAbilityData[] _unused64 = null;

	private static GoogleAchievementData[] _unused65 = null;

	private static GrowthCurveData[] _unused66 = null;

	private static HallowsData[] _unused67 = null;

	private static InfiniteBattleRewardData[] _unused68 = null;

	private static InfiniteBigonLinkRewardData[] _unused69 = null;

	private static InfiniteBigonRewardData[] _unused70 = null;

	private static InfiniteBuffData[] _unused71 = null;

	private static InfiniteBuyData[] _unused72 = null;

	private static InfiniteInfoData[] _unused73 = null;

	private static InfinitePurifyData[] _unused74 = null;

	private static InfiniteRaidData[] _unused75 = null;

	private static InfiniteRankData[] _unused76 = null;

	private static InfiniteRankingRewardData[] _unused77 = null;

	private static InfiniteStageData[] _unused78 = null;

	private static IntervalData[] _unused79 = null;

	private static ItemCharacteristicData[] _unused80 = null;

	private static ItemData[] _unused81 = null;

	private static ItemSourceData[] _unused82 = null;

	private static ItemSourceGroupData[] _unused83 = null;

	private static JobData[] _unused84 = null;

	private static KingdomData[] _unused85 = null;

	private static LeagueBossData[] _unused86 = null;

	private static LeagueFeastData[] _unused87 = null;

	private static LeagueInvestmentData[] _unused88 = null;

	private static LeagueLevelData[] _unused89 = null;

	private static LeagueMissionData[] _unused90 = null;

	private static LeagueResearchData[] _unused91 = null;

	private static LevelBonusGroupData[] _unused92 = null;

	private static LevelBonusItemData[] _unused93 = null;

	private static LevelUpEffectData[] _unused94 = null;

	private static Live2dActData[] _unused95 = null;

	private static LockedPartnerData[] _unused96 = null;

	private static MailContextData[] _unused97 = null;

	private static MailTagData[] _unused98 = null;

	private static MarqueeContextData[] _unused99 = null;

	private static MissionData[] _unused100 = null;

	private static MissionListData[] _unused101 = null;

	private static MonsterData[] _unused102 = null;

	private static MonsterGroupData[] _unused103 = null;

	private static MonthlyCardDailyRewardData[] _unused104 = null;

	private static MustDropGroupData[] _unused105 = null;

	private static NodeData[] _unused106 = null;

	private static NotificationData[] _unused107 = null;

	private static ParacleteData[] _unused108 = null;

	private static ParameterData[] _unused109 = null;

	private static ParameterStringData[] _unused110 = null;

	private static PartnerData[] _unused111 = null;

	private static PartnerRankData[] _unused112 = null;

	private static PayBackRangeData[] _unused113 = null;

	private static PlayerLevelData[] _unused114 = null;

	private static RaceData[] _unused115 = null;

	private static RandomAbilityData[] _unused116 = null;

	private static RandomNameData[] _unused117 = null;

	private static ResetMissionCostData[] _unused118 = null;

	private static RookieMissionData[] _unused119 = null;

	private static RoundData[] _unused120 = null;

	private static SelectiveKitDiamondData[] _unused121 = null;

	private static SelectiveKitGrowingUpData[] _unused122 = null;

	private static SelectiveKitLevelData[] _unused123 = null;

	private static SelectiveKitMaterialData[] _unused124 = null;

	private static SelectiveKitTipData[] _unused125 = null;

	private static SelectiveKitWeeklyData[] _unused126 = null;

	private static SerialLogingRewardData[] _unused127 = null;

	private static SkillData[] _unused128 = null;

	private static SoundData[] _unused129 = null;

	private static StagePassData[] _unused130 = null;

	private static StarGatherData[] _unused131 = null;

	private static StarsData[] _unused132 = null;

	private static StoreData[] _unused133 = null;

	private static StoreGoodsData[] _unused134 = null;

	private static StoreGoodsGroupData[] _unused135 = null;

	private static StoreRefreshCostData[] _unused136 = null;

	private static StyleData[] _unused137 = null;

	private static SuitData[] _unused138 = null;

	private static SystemIdData[] _unused139 = null;

	private static TalentClassUpCostData[] _unused140 = null;

	private static TalentData[] _unused141 = null;

	private static TalentRankUpCostData[] _unused142 = null;

	private static TerritoryBattleEventContextData[] _unused143 = null;

	private static TerritoryWarData[] _unused144 = null;

	private static TerritoryWarRankData[] _unused145 = null;

	private static TerritoryWarRankRewardData[] _unused146 = null;

	private static ThreeStarRuleData[] _unused147 = null;

	private static TipsData[] _unused148 = null;

	private static TreasureBuffGroupData[] _unused149 = null;

	private static TreasureData[] _unused150 = null;

	private static TreasureRefineData[] _unused151 = null;

	private static TrialTowerRewardData[] _unused152 = null;

	private static VipDailyRewardData[] _unused153 = null;

	private static VipData[] _unused154 = null;

	/// <summary>
	/// The last field, _unused155, holds VipRewardData, which pairs with Names[154], the final one
	/// of the 155 names.
	/// </summary>
	private static VipRewardData[] _unused155 = null;
}
