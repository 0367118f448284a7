/*
 * Turns one delimited text record into a typed data object. Create first passes the line through
 * TeldatiaTextWrapper.UntrimNewLine, then picks a private Create* builder by exact match on the
 * type name. Each builder splits the line on the 0x1F control character and walks the fields by
 * position. It skips fields that are empty or that read "null" in any letter case. It parses the
 * rest with int, long or float parsing, or copies them as text, into the member tied to that
 * position. Comma-separated columns are split a second time into arrays. Each call builds a fresh
 * object from its own line, and any parse error propagates out of Create.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
					


/// <summary>
/// Every member is static, so the class is used without an instance. Create is the only public
/// entry point; all the Create* builders are private and are reached only through its switch.
/// </summary>
public class DataFactory
{
    static Dictionary<string, int> fcn;

    /// <summary>
    /// Returns object, so callers must cast to the type that typeName names; for example,
    /// Create("BanWord", line) hands back a BanWord. Nothing here catches exceptions. A
    /// FormatException or OverflowException raised by a builder while parsing a field therefore
    /// reaches the caller, and no partly filled object escapes.
    /// </summary>
    public static object Create( string typeName, string line )
    {
        // The wrapper's result replaces line before dispatch, so every builder below splits the
        // transformed text rather than the raw argument.
        line = TeldatiaTextWrapper.UntrimNewLine( line );

        // C# string switches match ordinally and case-sensitively, so "banword", or "BanWord "
        // with a trailing space, finds no case. A null typeName also matches no label and falls
        // through to the throw below.
        switch ( typeName )
        {				
			// Each label routes to the builder of the same name. A new table needs both a label
			// here and a matching Create* method; otherwise its name ends at the
			// ArgumentException.
			case @"AchievementEveryDayData":
				return CreateAchievementEveryDayData( line );
			case @"AchievementLifelongData":
				return CreateAchievementLifelongData( line );
			case @"AchievementLifelongType":
				return CreateAchievementLifelongType( line );
			case @"AchievementMissionData":
				return CreateAchievementMissionData( line );
			case @"AchievementMissionType":
				return CreateAchievementMissionType( line );
			case @"ActivityAchievementDetailData":
				return CreateActivityAchievementDetailData( line );
			case @"ActivityData":
				return CreateActivityData( line );
			case @"AIData":
				return CreateAIData( line );
			case @"AlbumData":
				return CreateAlbumData( line );
			case @"AngelEyeData":
				return CreateAngelEyeData( line );
			case @"AngelEyeExploreCost":
				return CreateAngelEyeExploreCost( line );
			case @"AngelEyeMissionGroupData":
				return CreateAngelEyeMissionGroupData( line );
			case @"ArenaClassRewardData":
				return CreateArenaClassRewardData( line );
			case @"ArenaClassScoreData":
				return CreateArenaClassScoreData( line );
			case @"ArenaData":
				return CreateArenaData( line );
			case @"ArenaRankingRewardData":
				return CreateArenaRankingRewardData( line );
			case @"ArenaRankRewardData":
				return CreateArenaRankRewardData( line );
			case @"AwakenData":
				return CreateAwakenData( line );
			case @"BackSignCostData":
				return CreateBackSignCostData( line );
			case @"BagItemData":
				return CreateBagItemData( line );
			case @"BanWord":
				return CreateBanWord( line );
			case @"BattleActionData":
				return CreateBattleActionData( line );
			case @"BattleAdjustBuffData":
				return CreateBattleAdjustBuffData( line );
			case @"BattleAdjustBuffGroupData":
				return CreateBattleAdjustBuffGroupData( line );
			case @"BattleData":
				return CreateBattleData( line );
			case @"BondingData":
				return CreateBondingData( line );
			case @"BuffData":
				return CreateBuffData( line );
			case @"BusinessmanData":
				return CreateBusinessmanData( line );
			case @"BusinessTimeData":
				return CreateBusinessTimeData( line );
			case @"BuyApData":
				return CreateBuyApData( line );
			case @"BuyBpData":
				return CreateBuyBpData( line );
			case @"BuyCpData":
				return CreateBuyCpData( line );
			case @"BuyLpData":
				return CreateBuyLpData( line );
			case @"BuyMoneyData":
				return CreateBuyMoneyData( line );
			case @"BuyWpData":
				return CreateBuyWpData( line );
			case @"CashGoodsData":
				return CreateCashGoodsData( line );
			case @"CashStoreData":
				return CreateCashStoreData( line );
			case @"ChapterData":
				return CreateChapterData( line );
			case @"CharacterData":
				return CreateCharacterData( line );
			case @"CharacterEquipData":
				return CreateCharacterEquipData( line );
			case @"CloverCostData":
				return CreateCloverCostData( line );
			case @"CobattleActivityData":
				return CreateCobattleActivityData( line );
			case @"CobattleMissionData":
				return CreateCobattleMissionData( line );
			case @"CompositeData":
				return CreateCompositeData( line );
			case @"ConditionData":
				return CreateConditionData( line );
			case @"ConsumableData":
				return CreateConsumableData( line );
			case @"CountryData":
				return CreateCountryData( line );
			case @"CurrencySourceData":
				return CreateCurrencySourceData( line );
			case @"DailyData":
				return CreateDailyData( line );
			case @"DailyRewardData":
				return CreateDailyRewardData( line );
			case @"DefaultItemData":
				return CreateDefaultItemData( line );
			case @"DemandBoxData":
				return CreateDemandBoxData( line );
			case @"DropData":
				return CreateDropData( line );
			case @"DropGroupData":
				return CreateDropGroupData( line );
			case @"ElementData":
				return CreateElementData( line );
			case @"ErrorCodeData":
				return CreateErrorCodeData( line );
			case @"EvolveData":
				return CreateEvolveData( line );
			case @"FaceBookRewardData":
				return CreateFaceBookRewardData( line );
			case @"FeatureScaleData":
				return CreateFeatureScaleData( line );
			case @"FettersData":
				return CreateFettersData( line );
			case @"FirstSpendData":
				return CreateFirstSpendData( line );
			case @"ForgingData":
				return CreateForgingData( line );
			case @"GameInfoData":
				return CreateGameInfoData( line );
			case @"GemAbilityData":
				return CreateGemAbilityData( line );
			case @"GoogleAchievementData":
				return CreateGoogleAchievementData( line );
			case @"GrowthCurveData":
				return CreateGrowthCurveData( line );
			case @"HallowsData":
				return CreateHallowsData( line );
			case @"InfiniteBattleRewardData":
				return CreateInfiniteBattleRewardData( line );
			case @"InfiniteBigonLinkRewardData":
				return CreateInfiniteBigonLinkRewardData( line );
			case @"InfiniteBigonRewardData":
				return CreateInfiniteBigonRewardData( line );
			case @"InfiniteBuffData":
				return CreateInfiniteBuffData( line );
			case @"InfiniteBuyData":
				return CreateInfiniteBuyData( line );
			case @"InfiniteInfoData":
				return CreateInfiniteInfoData( line );
			case @"InfinitePurifyData":
				return CreateInfinitePurifyData( line );
			case @"InfiniteRaidData":
				return CreateInfiniteRaidData( line );
			case @"InfiniteRankData":
				return CreateInfiniteRankData( line );
			case @"InfiniteRankingRewardData":
				return CreateInfiniteRankingRewardData( line );
			case @"InfiniteStageData":
				return CreateInfiniteStageData( line );
			case @"IntervalData":
				return CreateIntervalData( line );
			case @"ItemCharacteristicData":
				return CreateItemCharacteristicData( line );
			case @"ItemData":
				return CreateItemData( line );
			case @"ItemSourceData":
				return CreateItemSourceData( line );
			case @"ItemSourceGroupData":
				return CreateItemSourceGroupData( line );
			case @"JobData":
				return CreateJobData( line );
			case @"KingdomData":
				return CreateKingdomData( line );
			case @"LeagueBossData":
				return CreateLeagueBossData( line );
			case @"LeagueFeastData":
				return CreateLeagueFeastData( line );
			case @"LeagueInvestmentData":
				return CreateLeagueInvestmentData( line );
			case @"LeagueLevelData":
				return CreateLeagueLevelData( line );
			case @"LeagueMissionData":
				return CreateLeagueMissionData( line );
			case @"LeagueResearchData":
				return CreateLeagueResearchData( line );
			case @"LevelBonusGroupData":
				return CreateLevelBonusGroupData( line );
			case @"LevelBonusItemData":
				return CreateLevelBonusItemData( line );
			case @"LevelUpEffectData":
				return CreateLevelUpEffectData( line );
			case @"Live2dActData":
				return CreateLive2dActData( line );
			case @"LockedPartnerData":
				return CreateLockedPartnerData( line );
			case @"MailContextData":
				return CreateMailContextData( line );
			case @"MailTagData":
				return CreateMailTagData( line );
			case @"MarqueeContextData":
				return CreateMarqueeContextData( line );
			case @"MissionData":
				return CreateMissionData( line );
			case @"MissionListData":
				return CreateMissionListData( line );
			case @"MonsterData":
				return CreateMonsterData( line );
			case @"MonsterGroupData":
				return CreateMonsterGroupData( line );
			case @"MonthlyCardDailyRewardData":
				return CreateMonthlyCardDailyRewardData( line );
			case @"MustDropGroupData":
				return CreateMustDropGroupData( line );
			case @"NodeData":
				return CreateNodeData( line );
			case @"NotificationData":
				return CreateNotificationData( line );
			case @"ParacleteData":
				return CreateParacleteData( line );
			case @"ParameterData":
				return CreateParameterData( line );
			case @"ParameterStringData":
				return CreateParameterStringData( line );
			case @"PartnerData":
				return CreatePartnerData( line );
			case @"PartnerRankData":
				return CreatePartnerRankData( line );
			case @"PayBackRangeData":
				return CreatePayBackRangeData( line );
			case @"PlayerLevelData":
				return CreatePlayerLevelData( line );
			case @"RaceData":
				return CreateRaceData( line );
			case @"RandomAbilityData":
				return CreateRandomAbilityData( line );
			case @"RandomNameData":
				return CreateRandomNameData( line );
			case @"ResetMissionCostData":
				return CreateResetMissionCostData( line );
			case @"RookieMissionData":
				return CreateRookieMissionData( line );
			case @"RoundData":
				return CreateRoundData( line );
			case @"SelectiveKitDiamondData":
				return CreateSelectiveKitDiamondData( line );
			case @"SelectiveKitGrowingUpData":
				return CreateSelectiveKitGrowingUpData( line );
			case @"SelectiveKitLevelData":
				return CreateSelectiveKitLevelData( line );
			case @"SelectiveKitMaterialData":
				return CreateSelectiveKitMaterialData( line );
			case @"SelectiveKitTipData":
				return CreateSelectiveKitTipData( line );
			case @"SelectiveKitWeeklyData":
				return CreateSelectiveKitWeeklyData( line );
			case @"SerialLogingRewardData":
				return CreateSerialLogingRewardData( line );
			case @"SkillData":
				return CreateSkillData( line );
			case @"SoundData":
				return CreateSoundData( line );
			case @"StagePassData":
				return CreateStagePassData( line );
			case @"StarGatherData":
				return CreateStarGatherData( line );
			case @"StarsData":
				return CreateStarsData( line );
			case @"StoreData":
				return CreateStoreData( line );
			case @"StoreGoodsData":
				return CreateStoreGoodsData( line );
			case @"StoreGoodsGroupData":
				return CreateStoreGoodsGroupData( line );
			case @"StoreRefreshCostData":
				return CreateStoreRefreshCostData( line );
			case @"StyleData":
				return CreateStyleData( line );
			case @"SuitData":
				return CreateSuitData( line );
			case @"SystemIdData":
				return CreateSystemIdData( line );
			case @"TalentClassUpCostData":
				return CreateTalentClassUpCostData( line );
			case @"TalentData":
				return CreateTalentData( line );
			case @"TalentRankUpCostData":
				return CreateTalentRankUpCostData( line );
			case @"TerritoryBattleEventContextData":
				return CreateTerritoryBattleEventContextData( line );
			case @"TerritoryWarData":
				return CreateTerritoryWarData( line );
			case @"TerritoryWarRankData":
				return CreateTerritoryWarRankData( line );
			case @"TerritoryWarRankRewardData":
				return CreateTerritoryWarRankRewardData( line );
			case @"ThreeStarRuleData":
				return CreateThreeStarRuleData( line );
			case @"TipsData":
				return CreateTipsData( line );
			case @"TreasureBuffGroupData":
				return CreateTreasureBuffGroupData( line );
			case @"TreasureData":
				return CreateTreasureData( line );
			case @"TreasureRefineData":
				return CreateTreasureRefineData( line );
			case @"TrialTowerRewardData":
				return CreateTrialTowerRewardData( line );
			case @"VipDailyRewardData":
				return CreateVipDailyRewardData( line );
			case @"VipData":
				return CreateVipData( line );
			case @"VipRewardData":
				return CreateVipRewardData( line );
			// StoryData comes after the alphabetical run of labels. The order of labels does not
			// affect which builder runs, because each label is a distinct constant string.
			case @"StoryData":
				return CreateStoryData( line );
        }
        // This line is reached only when no label returned. The second argument sets
        // ArgumentException.ParamName to "typeName", and the message echoes the name that failed
        // to match.
        throw new ArgumentException( "Unknown data type: " + typeName, "typeName" );
    }
				
				
				
	/// <summary>
	/// Reads a long id, four text columns and int counters from the 0x1F-split line. For example,
	/// "7\x1FDaily\x1F\x1F" splits into four fields. It sets id to 7 and title to "Daily". The
	/// empty fields 2 and 3 leave content and atlasName as the constructor left them.
	/// </summary>
	private static AchievementEveryDayData CreateAchievementEveryDayData( string line ) {
		AchievementEveryDayData value = new AchievementEveryDayData();
		// String.Split keeps empty entries, so every column keeps its position. "a\x1F\x1Fc" gives
		// three fields with an empty one at index 1, and later columns stay aligned with their
		// case numbers.
		string[] saArray = line.Split(new[]{'\x1F'});
		// The loop runs to the number of fields actually present. A short line leaves the trailing
		// members untouched, and a long line's extra fields reach the switch and match no case.
		for(int i = 0; i < saArray.Length; i++) {
			// The test goes through ToLower, so "null", "NULL" and "Null" are all skipped. As a
			// result, a text column can never hold the literal word null, and a skipped numeric
			// column keeps the value the new object started with.
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			// The switch maps field position to member. A position with no label falls out of the
			// switch and its text is dropped; here that happens to columns 6 and 12.
			switch(i) {
				// id is parsed as long, so 3000000000 loads even though it exceeds int.MaxValue.
				// Non-numeric text such as "abc" throws FormatException out of Create.
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.title = saArray[i];break;
				case  2: value.content = saArray[i];break;
				case  3: value.atlasName = saArray[i];break;
				case  4: value.achievementIcon = saArray[i];break;
				case  5: value.sequenceId = int.Parse(saArray[i]);break;
				// Position 6, between sequenceId and button, has no label, so a line must still
				// hold that slot for button to land at index 7.
				case  7: value.button = int.Parse(saArray[i]);break;
				case  8: value.type = int.Parse(saArray[i]);break;
				case  9: value.countPlus = int.Parse(saArray[i]);break;
				case  10: value.targetCount = int.Parse(saArray[i]);break;
				case  11: value.serial = long.Parse(saArray[i]);break;
				// Position 12 is passed over, so bonusAmount, exp and vipExp are read from 13, 14
				// and 15. A line of 13 fields or fewer leaves all three unset.
				case  13: value.bonusAmount = int.Parse(saArray[i]);break;
				case  14: value.exp = int.Parse(saArray[i]);break;
				case  15: value.vipExp = int.Parse(saArray[i]);break;
			} // switch
		} // for
		// The object is returned even when every field was skipped. An empty line splits into a
		// single empty field and yields a fresh object rather than null.
		return value;
	} // CreateAchievementEveryDayData()
				
	/// <summary>
	/// Fills a lifelong achievement row from up to 12 positions. Positions 5 and 8 have no label,
	/// so ten members are set at most. desc is copied verbatim, targetId is a long, and the
	/// remaining numeric columns are int.
	/// </summary>
	private static AchievementLifelongData CreateAchievementLifelongData( string line ) {
		AchievementLifelongData value = new AchievementLifelongData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.index = int.Parse(saArray[i]);break;
				case  2: value.first = int.Parse(saArray[i]);break;
				case  3: value.desc = saArray[i];break;
				case  4: value.commanderType = int.Parse(saArray[i]);break;
				// Position 5 is skipped before targetId. Because targetId parses as long, a value
				// such as 5000000000 loads here, but it would throw OverflowException in the int
				// columns around it.
				case  6: value.targetId = long.Parse(saArray[i]);break;
				case  7: value.targetCount = int.Parse(saArray[i]);break;
				// Position 8 is unread, so bonusAmount, exp and vipExp come from 9, 10 and 11.
				case  9: value.bonusAmount = int.Parse(saArray[i]);break;
				case  10: value.exp = int.Parse(saArray[i]);break;
				case  11: value.vipExp = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateAchievementLifelongData()
				
	/// <summary>
	/// Reads id, three text columns, an int sequenceId, the content text at 5, and ints at 7 and 8.
	/// Position 6 has no label, so the line must keep that slot for button and type to align.
	/// </summary>
	private static AchievementLifelongType CreateAchievementLifelongType( string line ) {
		AchievementLifelongType value = new AchievementLifelongType();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.title = saArray[i];break;
				case  2: value.atlasName = saArray[i];break;
				case  3: value.achievementIcon = saArray[i];break;
				case  4: value.sequenceId = int.Parse(saArray[i]);break;
				case  5: value.content = saArray[i];break;
				case  7: value.button = int.Parse(saArray[i]);break;
				case  8: value.type = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateAchievementLifelongType()
				
	/// <summary>
	/// Reads five of seven positions. "1\x1Fx\x1F9\x1F44\x1F2\x1F0\x1F50" gives id 1, desc "x",
	/// targetId 44, targetCount 2 and bonusAmount 50. The 9 at position 2 and the 0 at position 5
	/// are ignored.
	/// </summary>
	private static AchievementMissionData CreateAchievementMissionData( string line ) {
		AchievementMissionData value = new AchievementMissionData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.desc = saArray[i];break;
				case  3: value.targetId = long.Parse(saArray[i]);break;
				case  4: value.targetCount = int.Parse(saArray[i]);break;
				case  6: value.bonusAmount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateAchievementMissionData()
				
	/// <summary>
	/// Reads only three leading fields: a long id and two text columns. Anything after position 2
	/// is split off and ignored.
	/// </summary>
	private static AchievementMissionType CreateAchievementMissionType( string line ) {
		AchievementMissionType value = new AchievementMissionType();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.title = saArray[i];break;
				case  2: value.content = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateAchievementMissionType()
				
	/// <summary>
	/// This row has no id column. Positions 0 and 1 are both int codes, followed by three text
	/// columns copied exactly as they appear, with no trimming.
	/// </summary>
	private static ActivityAchievementDetailData CreateActivityAchievementDetailData( string line ) {
		ActivityAchievementDetailData value = new ActivityAchievementDetailData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.activityType = int.Parse(saArray[i]);break;
				case  1: value.activityDetailType = int.Parse(saArray[i]);break;
				case  2: value.title = saArray[i];break;
				case  3: value.atlasName = saArray[i];break;
				case  4: value.achievementIcon = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateActivityAchievementDetailData()
				
	/// <summary>
	/// Reads a long id at 0, a comma-separated column at 2 and an int state at 3. Position 1 has no
	/// label and its text is dropped.
	/// </summary>
	private static ActivityData CreateActivityData( string line ) {
		ActivityData value = new ActivityData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  2:{
					string[] saArray_2 = saArray[i].Split(new[]{','});
					value.openingHours = new IntervalData[saArray_2.Length];
					} break;
				case  3: value.state = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateActivityData()
				
	/// <summary>
	/// Every scalar column is int. Positions 6, 9, 11 and 13 hold comma-separated float lists, each
	/// parsed piece by piece. Because a whole empty field is skipped first, an array is either left
	/// unset or has at least one element, never zero length.
	/// </summary>
	private static AIData CreateAIData( string line ) {
		AIData value = new AIData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.aiGroup = int.Parse(saArray[i]);break;
				case  1: value.order = int.Parse(saArray[i]);break;
				case  2: value.actionWeight = int.Parse(saArray[i]);break;
				case  3: value.viewRange = int.Parse(saArray[i]);break;
				case  4: value.target = int.Parse(saArray[i]);break;
				case  5: value.searchCondition = int.Parse(saArray[i]);break;
				// A field such as "0.5,2" becomes conditionValue = {0.5f, 2f}. "1,,2" hands an
				// empty piece to float.Parse, which throws FormatException and discards the whole
				// row.
				case  6:{
					string[] saArray_6 = saArray[i].Split(new[]{','});
					value.conditionValue = new float[saArray_6.Length];
					// The loop bound is the new array's length, which equals the piece count, so
					// piece j always lands at index j.
					for( int j = 0; j < value.conditionValue.Length; j++ ) {
						// float.Parse is given the invariant culture, so "0.5" parses as one
						// half whatever the thread's current culture is.
						value.conditionValue[j] = float.Parse(saArray_6[j], CultureInfo.InvariantCulture); }
					} break;
				case  7: value.orderJump = int.Parse(saArray[i]);break;
				case  8: value.triggerAction = int.Parse(saArray[i]);break;
				// The row's member named value gets the same list treatment; a single number such
				// as "3" still produces the one-element array {3f}.
				case  9:{
					string[] saArray_9 = saArray[i].Split(new[]{','});
					value.value = new float[saArray_9.Length];
					for( int j = 0; j < value.value.Length; j++ ) {
						value.value[j] = float.Parse(saArray_9[j], CultureInfo.InvariantCulture); }
					} break;
				case  10: value.continueAction1 = int.Parse(saArray[i]);break;
				// value1 sits at 11, right after the int at 10, and is parsed independently. If
				// its list fails, the members set from earlier positions are lost with the
				// discarded object.
				case  11:{
					string[] saArray_11 = saArray[i].Split(new[]{','});
					value.value1 = new float[saArray_11.Length];
					for( int j = 0; j < value.value1.Length; j++ ) {
						value.value1[j] = float.Parse(saArray_11[j], CultureInfo.InvariantCulture); }
					} break;
				case  12: value.continueAction2 = int.Parse(saArray[i]);break;
				// value2 at 13 closes the row. A line of 13 fields or fewer leaves it unset, while
				// continueAction2 at 12 may still be filled.
				case  13:{
					string[] saArray_13 = saArray[i].Split(new[]{','});
					value.value2 = new float[saArray_13.Length];
					for( int j = 0; j < value.value2.Length; j++ ) {
						value.value2[j] = float.Parse(saArray_13[j], CultureInfo.InvariantCulture); }
					} break;
			} // switch
		} // for
		return value;
	} // CreateAIData()
				
	/// <summary>
	/// id is int here, so "3000000000" throws OverflowException even though tables with long ids
	/// accept it. name is text, and state is int.
	/// </summary>
	private static AlbumData CreateAlbumData( string line ) {
		AlbumData value = new AlbumData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.state = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateAlbumData()
				
	/// <summary>
	/// Keyed by an int level. Positions 1 to 8 are four min/max pairs read as int, and no ordering
	/// between the values of a pair is checked. Positions 10 to 12 are ints, 13 and 14 have no
	/// label, and nothingSliver comes from 15.
	/// </summary>
	private static AngelEyeData CreateAngelEyeData( string line ) {
		AngelEyeData value = new AngelEyeData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.level = int.Parse(saArray[i]);break;
				case  1: value.sliverCoinMineMin = int.Parse(saArray[i]);break;
				case  2: value.sliverCoinMineMax = int.Parse(saArray[i]);break;
				case  3: value.sliverCoinAmountMin = int.Parse(saArray[i]);break;
				case  4: value.sliverCoinAmountMax = int.Parse(saArray[i]);break;
				case  5: value.diamondMineMin = int.Parse(saArray[i]);break;
				case  6: value.diamondMineMax = int.Parse(saArray[i]);break;
				case  7: value.diamondAmountMin = int.Parse(saArray[i]);break;
				case  8: value.diamondAmountMax = int.Parse(saArray[i]);break;
				case  9:{
					string[] saArray_9 = saArray[i].Split(new[]{','});
					value.angelEyeMissionGroup = new AngelEyeMissionGroupData[saArray_9.Length];
					} break;
				case  10: value.giftPr = int.Parse(saArray[i]);break;
				case  11: value.goldenChestPr = int.Parse(saArray[i]);break;
				case  12: value.nothingPr = int.Parse(saArray[i]);break;
				case  15: value.nothingSliver = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateAngelEyeData()
				
	/// <summary>
	/// Two columns: a long id and an int cost. A line holding only the id leaves cost as the
	/// constructor set it.
	/// </summary>
	private static AngelEyeExploreCost CreateAngelEyeExploreCost( string line ) {
		AngelEyeExploreCost value = new AngelEyeExploreCost();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.cost = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateAngelEyeExploreCost()
				
	/// <summary>
	/// Stores only the int group from position 0; every later field is split but matches no label.
	/// </summary>
	private static AngelEyeMissionGroupData CreateAngelEyeMissionGroupData( string line ) {
		AngelEyeMissionGroupData value = new AngelEyeMissionGroupData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateAngelEyeMissionGroupData()
				
	/// <summary>
	/// classType parses as long while id, group, type, amount and uncommon are int. Position 4 has
	/// no label, so amount comes from 5.
	/// </summary>
	private static ArenaClassRewardData CreateArenaClassRewardData( string line ) {
		ArenaClassRewardData value = new ArenaClassRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  2: value.classType = long.Parse(saArray[i]);break;
				case  3: value.type = int.Parse(saArray[i]);break;
				case  5: value.amount = int.Parse(saArray[i]);break;
				case  6: value.uncommon = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateArenaClassRewardData()
				
	/// <summary>
	/// A long classType and an int score range at 1 and 2; the four text columns at 3 to 6 are
	/// copied without trimming, so surrounding spaces stay in the names.
	/// </summary>
	private static ArenaClassScoreData CreateArenaClassScoreData( string line ) {
		ArenaClassScoreData value = new ArenaClassScoreData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.classType = long.Parse(saArray[i]);break;
				case  1: value.scoreMin = int.Parse(saArray[i]);break;
				case  2: value.scoreMax = int.Parse(saArray[i]);break;
				case  3: value.badgeAtlasName = saArray[i];break;
				case  4: value.badgeSpriteName = saArray[i];break;
				case  5: value.badgeNameSprite = saArray[i];break;
				case  6: value.className = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateArenaClassScoreData()
				
	/// <summary>
	/// Reads an int id at 0; positions 1 to 3 are each comma-separated columns.
	/// </summary>
	private static ArenaData CreateArenaData( string line ) {
		ArenaData value = new ArenaData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1:{
					string[] saArray_1 = saArray[i].Split(new[]{','});
					value.time = new IntervalData[saArray_1.Length];
					} break;
				case  2:{
					string[] saArray_2 = saArray[i].Split(new[]{','});
					value.rewardGroup = new ArenaClassRewardData[saArray_2.Length];
					} break;
				case  3:{
					string[] saArray_3 = saArray[i].Split(new[]{','});
					value.rankRewardGroup = new ArenaRankRewardData[saArray_3.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreateArenaData()
				
	/// <summary>
	/// Position 2 has no label. "5\x1F2\x1F900\x1F10" sets id 5, group 2 and amount 10, and ignores
	/// the 900.
	/// </summary>
	private static ArenaRankingRewardData CreateArenaRankingRewardData( string line ) {
		ArenaRankingRewardData value = new ArenaRankingRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  3: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateArenaRankingRewardData()
				
	/// <summary>
	/// rankStart and rankEnd at 3 and 4 are parsed as long and independently; nothing here checks
	/// that the start is at most the end.
	/// </summary>
	private static ArenaRankRewardData CreateArenaRankRewardData( string line ) {
		ArenaRankRewardData value = new ArenaRankRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.rankType = int.Parse(saArray[i]);break;
				case  2: value.group = int.Parse(saArray[i]);break;
				// A rank range of "1" to "9999999999" loads, since both ends are long.
				case  3: value.rankStart = long.Parse(saArray[i]);break;
				case  4: value.rankEnd = long.Parse(saArray[i]);break;
				case  5:{
					string[] saArray_5 = saArray[i].Split(new[]{','});
					value.itemGroup = new ArenaRankingRewardData[saArray_5.Length];
					} break;
				case  6: value.uncommon = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateArenaRankRewardData()
				
	/// <summary>
	/// Reads a long id at 0 and an int lv at 2; position 1 is passed over.
	/// </summary>
	private static AwakenData CreateAwakenData( string line ) {
		AwakenData value = new AwakenData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  2: value.lv = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateAwakenData()
				
	/// <summary>
	/// Reads an int count at 0 and an int amount at 2. With "3\x1Fx\x1F40", count is 3 and amount
	/// is 40, and the "x" is never parsed.
	/// </summary>
	private static BackSignCostData CreateBackSignCostData( string line ) {
		BackSignCostData value = new BackSignCostData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.count = int.Parse(saArray[i]);break;
				case  2: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBackSignCostData()
				
	/// <summary>
	/// A long id, text at 1 copied verbatim into nametw, and two int columns, type and count.
	/// </summary>
	private static BagItemData CreateBagItemData( string line ) {
		BagItemData value = new BagItemData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.nametw = saArray[i];break;
				case  2: value.type = int.Parse(saArray[i]);break;
				case  3: value.count = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBagItemData()
				
	/// <summary>
	/// An int id and the text column. Because "null" in any letter case is skipped, a row whose
	/// text is exactly that word leaves text unset.
	/// </summary>
	private static BanWord CreateBanWord( string line ) {
		BanWord value = new BanWord();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.text = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateBanWord()
				
	/// <summary>
	/// Nine consecutive positions, 0 to 8, all int except the long id; no slot is skipped.
	/// </summary>
	private static BattleActionData CreateBattleActionData( string line ) {
		BattleActionData value = new BattleActionData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  2: value.attackerAction = int.Parse(saArray[i]);break;
				case  3: value.attackValue = int.Parse(saArray[i]);break;
				case  4: value.crit = int.Parse(saArray[i]);break;
				case  5: value.recipientStatus = int.Parse(saArray[i]);break;
				case  6: value.action = int.Parse(saArray[i]);break;
				case  7: value.stiffTime = int.Parse(saArray[i]);break;
				case  8: value.camera = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBattleActionData()
				
	/// <summary>
	/// Eight consecutive positions: long id, text name and description, three int cost and effect
	/// columns, then two text columns.
	/// </summary>
	private static BattleAdjustBuffData CreateBattleAdjustBuffData( string line ) {
		BattleAdjustBuffData value = new BattleAdjustBuffData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.description = saArray[i];break;
				case  3: value.effect = int.Parse(saArray[i]);break;
				case  4: value.costType = int.Parse(saArray[i]);break;
				case  5: value.costAmount = int.Parse(saArray[i]);break;
				case  6: value.atlasName = saArray[i];break;
				case  7: value.spriteName = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateBattleAdjustBuffData()
				
	/// <summary>
	/// Stores only the int group at position 0.
	/// </summary>
	private static BattleAdjustBuffGroupData CreateBattleAdjustBuffGroupData( string line ) {
		BattleAdjustBuffGroupData value = new BattleAdjustBuffGroupData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBattleAdjustBuffGroupData()
				
	/// <summary>
	/// A wide row. There are string lists at 1, 4, 5 and 19, int columns in between, and text at 3,
	/// 35 and 36. Positions 2, 9, 10, 14, 16 to 18 and 28 to 34 have no label, so a line must still
	/// hold those slots for later columns to land correctly.
	/// </summary>
	private static BattleData CreateBattleData( string line ) {
		BattleData value = new BattleData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1:{
					// String lists are copied piece by piece with no parsing. "a,,b" gives {"a",
					// "", "b"}: empty pieces survive inside a list, unlike empty whole fields.
					string[] saArray_1 = saArray[i].Split(new[]{','});
					value.recommendTypeIcon = new string[saArray_1.Length];
					for( int j = 0; j < value.recommendTypeIcon.Length; j++ ) {
						value.recommendTypeIcon[j] = saArray_1[j]; }
					} break;
				// rewardInfo is a single text column, not split, so commas inside it are kept.
				case  3: value.rewardInfo = saArray[i];break;
				case  4:{
					string[] saArray_4 = saArray[i].Split(new[]{','});
					value.monsterInfo = new string[saArray_4.Length];
					for( int j = 0; j < value.monsterInfo.Length; j++ ) {
						value.monsterInfo[j] = saArray_4[j]; }
					} break;
				case  5:{
					string[] saArray_5 = saArray[i].Split(new[]{','});
					value.recommendChar = new string[saArray_5.Length];
					for( int j = 0; j < value.recommendChar.Length; j++ ) {
						value.recommendChar[j] = saArray_5[j]; }
					} break;
				case  6: value.damageRate = int.Parse(saArray[i]);break;
				case  7: value.rank = int.Parse(saArray[i]);break;
				case  8: value.level = int.Parse(saArray[i]);break;
				// Positions 9 and 10 are unread, so costItemAmount comes from 11.
				case  11: value.costItemAmount = int.Parse(saArray[i]);break;
				case  12: value.partnerExp = int.Parse(saArray[i]);break;
				case  13: value.dropSliverCoin = int.Parse(saArray[i]);break;
				// Position 14 is unread, so fullStarBonusAmount comes from 15, and positions 16 to
				// 18 are also passed over before roundGroup.
				case  15: value.fullStarBonusAmount = int.Parse(saArray[i]);break;
				case  19:{
					string[] saArray_19 = saArray[i].Split(new[]{','});
					value.roundGroup = new string[saArray_19.Length];
					for( int j = 0; j < value.roundGroup.Length; j++ ) {
						value.roundGroup[j] = saArray_19[j]; }
					} break;
				// Positions 20 to 27 are eight consecutive int columns; a fractional value such as
				// "0.5" in any of them throws FormatException.
				case  20: value.noDropPrSupply = int.Parse(saArray[i]);break;
				case  21: value.hpRecoverPr = int.Parse(saArray[i]);break;
				case  22: value.spRecoverPr = int.Parse(saArray[i]);break;
				case  23: value.atkUpPr = int.Parse(saArray[i]);break;
				case  24: value.defUpPr = int.Parse(saArray[i]);break;
				case  25: value.specialPr1 = int.Parse(saArray[i]);break;
				case  26: value.specialPr2 = int.Parse(saArray[i]);break;
				case  27: value.specialPr3 = int.Parse(saArray[i]);break;
				// battleBGM and bossBGM sit at 35 and 36, after the unread block 28 to 34; a line
				// that ends before 35 leaves both unset.
				case  35: value.battleBGM = saArray[i];break;
				case  36: value.bossBGM = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateBattleData()
				
	/// <summary>
	/// Three level conditions are read from 5, 7 and 9, and the slots 4, 6 and 8 next to them are
	/// unread. Positions 10 to 21 are int stat columns, and 22 is the level cost.
	/// </summary>
	private static BondingData CreateBondingData( string line ) {
		BondingData value = new BondingData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  2: value.bondingName = saArray[i];break;
				case  3: value.sequence = int.Parse(saArray[i]);break;
				case  5: value.levelCondition1 = int.Parse(saArray[i]);break;
				case  7: value.levelCondition2 = int.Parse(saArray[i]);break;
				case  9: value.levelCondition3 = int.Parse(saArray[i]);break;
				case  10: value.physicalAtk = int.Parse(saArray[i]);break;
				case  11: value.magicAtk = int.Parse(saArray[i]);break;
				case  12: value.physicalDef = int.Parse(saArray[i]);break;
				case  13: value.magicDef = int.Parse(saArray[i]);break;
				case  14: value.cri = int.Parse(saArray[i]);break;
				case  15: value.atkSpeed = int.Parse(saArray[i]);break;
				case  16: value.hit = int.Parse(saArray[i]);break;
				case  17: value.dodge = int.Parse(saArray[i]);break;
				case  18: value.hp = int.Parse(saArray[i]);break;
				case  19: value.sp = int.Parse(saArray[i]);break;
				case  20: value.moveSpeed = int.Parse(saArray[i]);break;
				case  21: value.resistant = int.Parse(saArray[i]);break;
				case  22: value.bondingLevelCost = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBondingData()
				
	/// <summary>
	/// Positions 0 to 38 with no gaps. Nine columns are float: time, interval, buffAtkSpeed,
	/// buffMoveSpeed, bloodSucking, reboundInjury, mitigateDamage, repelExtraDistance and
	/// triggerBuffPr. "1.5" loads there, but the same text in an int column such as buffPhysicalAtk
	/// throws FormatException.
	/// </summary>
	private static BuffData CreateBuffData( string line ) {
		BuffData value = new BuffData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.battleUI = saArray[i];break;
				case  3: value.description = saArray[i];break;
				case  4: value.classType = int.Parse(saArray[i]);break;
				case  5: value.buffRoot = int.Parse(saArray[i]);break;
				case  6: value.buffSize = int.Parse(saArray[i]);break;
				case  7: value.assetId = saArray[i];break;
				case  8: value.highWeight = int.Parse(saArray[i]);break;
				case  9: value.lowWeight = int.Parse(saArray[i]);break;
				case  10: value.buffType = int.Parse(saArray[i]);break;
				case  11: value.buffProperty = int.Parse(saArray[i]);break;
				case  12: value.continuity = int.Parse(saArray[i]);break;
				// float.Parse with the invariant culture accepts a sign and an exponent, so
				// "2.5e-1" gives 0.25f. Its default style also allows ',' as a thousands
				// separator, so "1,000" reads as 1000.
				case  13: value.time = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  14: value.interval = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  15: value.triggerCD = int.Parse(saArray[i]);break;
				// buffPhysicalAtk to buffMagicDef at 16 to 19 are int; the neighbouring
				// buffAtkSpeed at 21 switches to float.
				case  16: value.buffPhysicalAtk = int.Parse(saArray[i]);break;
				case  17: value.buffMagicAtk = int.Parse(saArray[i]);break;
				case  18: value.buffPhysicalDef = int.Parse(saArray[i]);break;
				case  19: value.buffMagicDef = int.Parse(saArray[i]);break;
				case  20: value.buffCri = int.Parse(saArray[i]);break;
				case  21: value.buffAtkSpeed = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  22: value.buffHit = int.Parse(saArray[i]);break;
				case  23: value.buffDodge = int.Parse(saArray[i]);break;
				case  24: value.buffHp = int.Parse(saArray[i]);break;
				case  25: value.buffSp = int.Parse(saArray[i]);break;
				case  26: value.buffMoveSpeed = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  27: value.buffResistant = int.Parse(saArray[i]);break;
				case  28: value.hpChange = int.Parse(saArray[i]);break;
				case  29: value.spChange = int.Parse(saArray[i]);break;
				case  30: value.bloodSucking = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  31: value.reboundInjuryType = int.Parse(saArray[i]);break;
				case  32: value.reboundInjury = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  33: value.mitigateDamageType = int.Parse(saArray[i]);break;
				case  34: value.mitigateDamage = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  35: value.repel = int.Parse(saArray[i]);break;
				case  36: value.repelExtraDistance = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  37: value.forcedAction = int.Parse(saArray[i]);break;
				case  38: value.triggerBuffPr = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
			} // switch
		} // for
		return value;
	} // CreateBuffData()
				
	/// <summary>
	/// Position 2 has no label. The int columns, including isOpen, store the parsed numbers exactly
	/// as given, with no range check.
	/// </summary>
	private static BusinessmanData CreateBusinessmanData( string line ) {
		BusinessmanData value = new BusinessmanData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  3: value.amount = int.Parse(saArray[i]);break;
				case  4: value.chance = int.Parse(saArray[i]);break;
				case  5: value.coinType = int.Parse(saArray[i]);break;
				case  6: value.sellPrice = int.Parse(saArray[i]);break;
				case  7: value.isOpen = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBusinessmanData()
				
	/// <summary>
	/// A long id, a comma-separated column at 1, and two int columns, exChance and chance.
	/// </summary>
	private static BusinessTimeData CreateBusinessTimeData( string line ) {
		BusinessTimeData value = new BusinessTimeData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1:{
					string[] saArray_1 = saArray[i].Split(new[]{','});
					value.exTime = new IntervalData[saArray_1.Length];
					} break;
				case  2: value.exChance = int.Parse(saArray[i]);break;
				case  3: value.chance = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBusinessTimeData()
				
	/// <summary>
	/// Three columns: long id, int costShopCoin and int getAp. A blank cost field keeps the cost
	/// the constructor set.
	/// </summary>
	private static BuyApData CreateBuyApData( string line ) {
		BuyApData value = new BuyApData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.costShopCoin = int.Parse(saArray[i]);break;
				case  2: value.getAp = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBuyApData()
				
	/// <summary>
	/// A long id followed by four int columns in order: shopCoin, bp, plusBp and iconIndex.
	/// </summary>
	private static BuyBpData CreateBuyBpData( string line ) {
		BuyBpData value = new BuyBpData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.shopCoin = int.Parse(saArray[i]);break;
				case  2: value.bp = int.Parse(saArray[i]);break;
				case  3: value.plusBp = int.Parse(saArray[i]);break;
				case  4: value.iconIndex = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBuyBpData()
				
	/// <summary>
	/// A long id followed by four int columns, with cp at 2 and the bonus at 3.
	/// </summary>
	private static BuyCpData CreateBuyCpData( string line ) {
		BuyCpData value = new BuyCpData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.shopCoin = int.Parse(saArray[i]);break;
				case  2: value.cp = int.Parse(saArray[i]);break;
				case  3: value.plusBp = int.Parse(saArray[i]);break;
				case  4: value.iconIndex = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBuyCpData()
				
	/// <summary>
	/// Three columns, like the other small purchase rows: long id, int costShopCoin and int getLp.
	/// </summary>
	private static BuyLpData CreateBuyLpData( string line ) {
		BuyLpData value = new BuyLpData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.costShopCoin = int.Parse(saArray[i]);break;
				case  2: value.getLp = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBuyLpData()
				
	/// <summary>
	/// The five-column purchase layout plus an int level at 5. A 5-field line leaves level unset.
	/// </summary>
	private static BuyMoneyData CreateBuyMoneyData( string line ) {
		BuyMoneyData value = new BuyMoneyData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.shopCoin = int.Parse(saArray[i]);break;
				case  2: value.money = int.Parse(saArray[i]);break;
				case  3: value.plusMoney = int.Parse(saArray[i]);break;
				case  4: value.iconIndex = int.Parse(saArray[i]);break;
				case  5: value.level = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBuyMoneyData()
				
	/// <summary>
	/// A long id, shopCoin, wp and plusWp at 1 to 3, and iconIndex at 4.
	/// </summary>
	private static BuyWpData CreateBuyWpData( string line ) {
		BuyWpData value = new BuyWpData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.shopCoin = int.Parse(saArray[i]);break;
				case  2: value.wp = int.Parse(saArray[i]);break;
				case  3: value.plusWp = int.Parse(saArray[i]);break;
				case  4: value.iconIndex = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateBuyWpData()
				
	/// <summary>
	/// Positions 0 to 17 with no gaps. buy_id, the icon names, the title, the sell texts and both
	/// time columns stay strings. goods_start_time and goods_end_time are not parsed as dates here
	/// and keep their exact text.
	/// </summary>
	private static CashGoodsData CreateCashGoodsData( string line ) {
		CashGoodsData value = new CashGoodsData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				// goods_id and server_id are long, and the remaining numeric columns are int.
				case  0: value.goods_id = long.Parse(saArray[i]);break;
				case  1: value.buy_id = saArray[i];break;
				case  2: value.server_id = long.Parse(saArray[i]);break;
				case  3: value.goods_icon_atlas = saArray[i];break;
				case  4: value.goods_icon_sprite = saArray[i];break;
				case  5: value.goods_tag = int.Parse(saArray[i]);break;
				case  6: value.goods_type = int.Parse(saArray[i]);break;
				case  7: value.goods_sell_price = int.Parse(saArray[i]);break;
				case  8: value.goods_amount = int.Parse(saArray[i]);break;
				case  9: value.goods_bonus_amount = int.Parse(saArray[i]);break;
				case  10: value.goods_another_value = int.Parse(saArray[i]);break;
				case  11: value.goods_title = saArray[i];break;
				case  12: value.goods_sell_text1 = saArray[i];break;
				case  13: value.goods_sell_text2 = saArray[i];break;
				case  14: value.goods_os_type = int.Parse(saArray[i]);break;
				case  15: value.goods_start_time = saArray[i];break;
				case  16: value.goods_end_time = saArray[i];break;
				case  17: value.goods_status = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateCashGoodsData()
				
	/// <summary>
	/// An int sid and the cat_message text.
	/// </summary>
	private static CashStoreData CreateCashStoreData( string line ) {
		CashStoreData value = new CashStoreData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.sid = int.Parse(saArray[i]);break;
				case  1: value.cat_message = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateCashStoreData()
				
	/// <summary>
	/// An int id, two text columns and a comma-separated column at 3.
	/// </summary>
	private static ChapterData CreateChapterData( string line ) {
		ChapterData value = new ChapterData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.title = saArray[i];break;
				case  2: value.storyName = saArray[i];break;
				case  3:{
					string[] saArray_3 = saArray[i].Split(new[]{','});
					value.missionListGroup = new MissionListData[saArray_3.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreateChapterData()
				
	/// <summary>
	/// Reads only positions 0, 1 and 6. number is kept as text, not parsed, so "007" keeps its
	/// leading zeros.
	/// </summary>
	private static CharacterData CreateCharacterData( string line ) {
		CharacterData value = new CharacterData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.number = saArray[i];break;
				// hasDetailData is an int list: "1,0,1" gives {1, 0, 1}. A piece such as "1.0"
				// throws FormatException.
				case  6:{
					string[] saArray_6 = saArray[i].Split(new[]{','});
					value.hasDetailData = new int[saArray_6.Length];
					for( int j = 0; j < value.hasDetailData.Length; j++ ) {
						value.hasDetailData[j] = int.Parse(saArray_6[j]); }
					} break;
			} // switch
		} // for
		return value;
	} // CreateCharacterData()
				
	/// <summary>
	/// id is at position 2, after two int columns, so the column order differs from BagItemData
	/// even though both rows have nametw, type and count.
	/// </summary>
	private static CharacterEquipData CreateCharacterEquipData( string line ) {
		CharacterEquipData value = new CharacterEquipData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.lockType = int.Parse(saArray[i]);break;
				case  1: value.equipPart = int.Parse(saArray[i]);break;
				case  2: value.id = long.Parse(saArray[i]);break;
				case  3: value.nametw = saArray[i];break;
				case  4: value.type = int.Parse(saArray[i]);break;
				case  5: value.count = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateCharacterEquipData()
				
	/// <summary>
	/// Four int columns with no id: group, times, cost and additionalPercent.
	/// </summary>
	private static CloverCostData CreateCloverCostData( string line ) {
		CloverCostData value = new CloverCostData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
				case  1: value.times = int.Parse(saArray[i]);break;
				case  2: value.cost = int.Parse(saArray[i]);break;
				case  3: value.additionalPercent = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateCloverCostData()
				
	/// <summary>
	/// A long id, comma-separated columns at 1 and 2, and openingHoursDesc text at 3.
	/// </summary>
	private static CobattleActivityData CreateCobattleActivityData( string line ) {
		CobattleActivityData value = new CobattleActivityData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1:{
					string[] saArray_1 = saArray[i].Split(new[]{','});
					value.cobattleMissions = new CobattleMissionData[saArray_1.Length];
					} break;
				case  2:{
					string[] saArray_2 = saArray[i].Split(new[]{','});
					value.openingHours = new IntervalData[saArray_2.Length];
					} break;
				case  3: value.openingHoursDesc = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateCobattleActivityData()
				
	/// <summary>
	/// Position 3 has no label, so openingLevel comes from 4.
	/// </summary>
	private static CobattleMissionData CreateCobattleMissionData( string line ) {
		CobattleMissionData value = new CobattleMissionData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.type = int.Parse(saArray[i]);break;
				case  2:{
					string[] saArray_2 = saArray[i].Split(new[]{','});
					value.openingHours = new IntervalData[saArray_2.Length];
					} break;
				case  4: value.openingLevel = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateCobattleMissionData()
				
	/// <summary>
	/// The odd positions 1, 3, 5 and 7 have no label. productAmount and amount1 to amount3 come
	/// from the even slots 2, 4, 6 and 8, and positions 9 to 12 are consecutive int columns.
	/// </summary>
	private static CompositeData CreateCompositeData( string line ) {
		CompositeData value = new CompositeData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  2: value.productAmount = int.Parse(saArray[i]);break;
				case  4: value.amount1 = int.Parse(saArray[i]);break;
				case  6: value.amount2 = int.Parse(saArray[i]);break;
				case  8: value.amount3 = int.Parse(saArray[i]);break;
				case  9: value.costCoin = int.Parse(saArray[i]);break;
				case  10: value.costECoin = int.Parse(saArray[i]);break;
				case  11: value.open = int.Parse(saArray[i]);break;
				case  12: value.productType = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateCompositeData()
				
	/// <summary>
	/// group is long here. Positions 3 and 4 are unread before level at 5.
	/// </summary>
	private static ConditionData CreateConditionData( string line ) {
		ConditionData value = new ConditionData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.group = long.Parse(saArray[i]);break;
				case  2: value.type = int.Parse(saArray[i]);break;
				case  5: value.level = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateConditionData()
				
	/// <summary>
	/// A long id, an int group, and amount at 3; position 2 is unread.
	/// </summary>
	private static ConsumableData CreateConsumableData( string line ) {
		ConsumableData value = new ConsumableData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  3: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateConsumableData()
				
	/// <summary>
	/// Position 3 has no label. map and mapAssetID at 6 and 7 are text, between comma-separated
	/// columns at 5 and 9.
	/// </summary>
	private static CountryData CreateCountryData( string line ) {
		CountryData value = new CountryData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.level = int.Parse(saArray[i]);break;
				case  4: value.group = int.Parse(saArray[i]);break;
				case  5:{
					string[] saArray_5 = saArray[i].Split(new[]{','});
					value.nodeGroup = new NodeData[saArray_5.Length];
					} break;
				case  6: value.map = saArray[i];break;
				case  7: value.mapAssetID = saArray[i];break;
				// angelEyeLockStatus is an int, so "1" loads and "true" throws FormatException.
				case  8: value.angelEyeLockStatus = int.Parse(saArray[i]);break;
				case  9:{
					string[] saArray_9 = saArray[i].Split(new[]{','});
					value.starGatherGroup = new StarGatherData[saArray_9.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreateCountryData()
				
	/// <summary>
	/// Stores only the long id; later fields are split and ignored.
	/// </summary>
	private static CurrencySourceData CreateCurrencySourceData( string line ) {
		CurrencySourceData value = new CurrencySourceData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateCurrencySourceData()
				
	/// <summary>
	/// Positions 1 and 2 are unread. coolDown, state and type are int, placed around the
	/// comma-separated column at 4.
	/// </summary>
	private static DailyData CreateDailyData( string line ) {
		DailyData value = new DailyData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  3: value.coolDown = int.Parse(saArray[i]);break;
				case  4:{
					string[] saArray_4 = saArray[i].Split(new[]{','});
					value.openingHours = new IntervalData[saArray_4.Length];
					} break;
				case  5: value.state = int.Parse(saArray[i]);break;
				case  6: value.type = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateDailyData()
				
	/// <summary>
	/// Keyed by an int indexId. month and day are plain ints with no calendar check, so 13 and 40
	/// load. Position 3 is unread, and amount comes from 4.
	/// </summary>
	private static DailyRewardData CreateDailyRewardData( string line ) {
		DailyRewardData value = new DailyRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.indexId = int.Parse(saArray[i]);break;
				case  1: value.month = int.Parse(saArray[i]);break;
				case  2: value.day = int.Parse(saArray[i]);break;
				case  4: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateDailyRewardData()
				
	/// <summary>
	/// Position 1 is unread. name at 2 is text, and count and identifyStatus are int.
	/// </summary>
	private static DefaultItemData CreateDefaultItemData( string line ) {
		DefaultItemData value = new DefaultItemData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  2: value.name = saArray[i];break;
				case  3: value.count = int.Parse(saArray[i]);break;
				case  4: value.identifyStatus = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateDefaultItemData()
				
	/// <summary>
	/// exchangeGroup and index lead the row; amount comes from 3, and position 2 is unread.
	/// </summary>
	private static DemandBoxData CreateDemandBoxData( string line ) {
		DemandBoxData value = new DemandBoxData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.exchangeGroup = int.Parse(saArray[i]);break;
				case  1: value.index = int.Parse(saArray[i]);break;
				case  3: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateDemandBoxData()
				
	/// <summary>
	/// Int columns 2 to 7 sit between the comma-separated columns at 1 and 8.
	/// </summary>
	private static DropData CreateDropData( string line ) {
		DropData value = new DropData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1:{
					string[] saArray_1 = saArray[i].Split(new[]{','});
					value.mustDropGroup = new MustDropGroupData[saArray_1.Length];
					} break;
				case  2: value.unidentifiedPr = int.Parse(saArray[i]);break;
				case  3: value.dropTimes = int.Parse(saArray[i]);break;
				case  4: value.noDropPr = int.Parse(saArray[i]);break;
				case  5: value.normalPr = int.Parse(saArray[i]);break;
				case  6: value.materialPr = int.Parse(saArray[i]);break;
				case  7: value.equipmentPr = int.Parse(saArray[i]);break;
				case  8:{
					string[] saArray_8 = saArray[i].Split(new[]{','});
					value.dropGroup = new DropGroupData[saArray_8.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreateDropData()
				
	/// <summary>
	/// group is long. The amount columns at 4, 7 and 10 each follow their int column at 2, 5 and 8,
	/// and positions 3, 6 and 9 are unread.
	/// </summary>
	private static DropGroupData CreateDropGroupData( string line ) {
		DropGroupData value = new DropGroupData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = long.Parse(saArray[i]);break;
				case  1: value.sequence = int.Parse(saArray[i]);break;
				case  2: value.normalPr = int.Parse(saArray[i]);break;
				case  4: value.normalDropAmount = int.Parse(saArray[i]);break;
				case  5: value.materialPr = int.Parse(saArray[i]);break;
				case  7: value.materialDropAmount = int.Parse(saArray[i]);break;
				case  8: value.equipmentPr = int.Parse(saArray[i]);break;
				case  10: value.equipmentAmount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateDropGroupData()
				
	/// <summary>
	/// An int id followed by three text columns.
	/// </summary>
	private static ElementData CreateElementData( string line ) {
		ElementData value = new ElementData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.elementName = saArray[i];break;
				case  2: value.iconAtlas = saArray[i];break;
				case  3: value.iconSprite = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateElementData()
				
	/// <summary>
	/// A long id, errorText copied verbatim, and an int process.
	/// </summary>
	private static ErrorCodeData CreateErrorCodeData( string line ) {
		ErrorCodeData value = new ErrorCodeData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.errorText = saArray[i];break;
				case  2: value.process = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateErrorCodeData()
				
	/// <summary>
	/// Positions 3, 5 and 7 are unread; the three amounts come from 4, 6 and 8.
	/// </summary>
	private static EvolveData CreateEvolveData( string line ) {
		EvolveData value = new EvolveData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.evolveSuccessRate = int.Parse(saArray[i]);break;
				case  2: value.evolveCost = int.Parse(saArray[i]);break;
				case  4: value.evolveAmount1 = int.Parse(saArray[i]);break;
				case  6: value.evolveAmount2 = int.Parse(saArray[i]);break;
				case  8: value.evolveAmount3 = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateEvolveData()
				
	/// <summary>
	/// Position 4 is unread. value_1 and value_2 are ints at 2 and 3, and rewardAmount comes from
	/// 5.
	/// </summary>
	private static FaceBookRewardData CreateFaceBookRewardData( string line ) {
		FaceBookRewardData value = new FaceBookRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.type = int.Parse(saArray[i]);break;
				case  2: value.value_1 = int.Parse(saArray[i]);break;
				case  3: value.value_2 = int.Parse(saArray[i]);break;
				case  5: value.rewardAmount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateFaceBookRewardData()
				
	/// <summary>
	/// Positions 0 to 12, consecutive: a long id followed by twelve int columns.
	/// </summary>
	private static FeatureScaleData CreateFeatureScaleData( string line ) {
		FeatureScaleData value = new FeatureScaleData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.physicalDps = int.Parse(saArray[i]);break;
				case  2: value.magicDps = int.Parse(saArray[i]);break;
				case  3: value.physicalDef = int.Parse(saArray[i]);break;
				case  4: value.magicDef = int.Parse(saArray[i]);break;
				case  5: value.cri = int.Parse(saArray[i]);break;
				case  6: value.atkSpeed = int.Parse(saArray[i]);break;
				case  7: value.hit = int.Parse(saArray[i]);break;
				case  8: value.dodge = int.Parse(saArray[i]);break;
				case  9: value.spMax = int.Parse(saArray[i]);break;
				case  10: value.moveSpeed = int.Parse(saArray[i]);break;
				case  11: value.resistant = int.Parse(saArray[i]);break;
				case  12: value.hp = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateFeatureScaleData()
				
	/// <summary>
	/// An int id, with number kept as text.
	/// </summary>
	private static FettersData CreateFettersData( string line ) {
		FettersData value = new FettersData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.number = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateFettersData()
				
	/// <summary>
	/// Positions 2 and 3 are unread; itemAmount comes from 4.
	/// </summary>
	private static FirstSpendData CreateFirstSpendData( string line ) {
		FirstSpendData value = new FirstSpendData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.type = int.Parse(saArray[i]);break;
				case  4: value.itemAmount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateFirstSpendData()
				
	/// <summary>
	/// Positions 0 to 6 are consecutive. The three forging amounts come from 8, 10 and 12, and 7, 9
	/// and 11 are unread.
	/// </summary>
	private static ForgingData CreateForgingData( string line ) {
		ForgingData value = new ForgingData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.lockType = int.Parse(saArray[i]);break;
				case  2: value.equipPart = int.Parse(saArray[i]);break;
				case  3: value.rare = int.Parse(saArray[i]);break;
				case  4: value.level = int.Parse(saArray[i]);break;
				case  5: value.forgingSuccessRate = int.Parse(saArray[i]);break;
				case  6: value.forgingCost = int.Parse(saArray[i]);break;
				case  8: value.forgingAmount1 = int.Parse(saArray[i]);break;
				case  10: value.forgingAmount2 = int.Parse(saArray[i]);break;
				case  12: value.forgingAmount3 = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateForgingData()
				
	/// <summary>
	/// An int id, with title and contents copied as text.
	/// </summary>
	private static GameInfoData CreateGameInfoData( string line ) {
		GameInfoData value = new GameInfoData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.title = saArray[i];break;
				case  2: value.contents = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateGameInfoData()
				
	/// <summary>
	/// abilityType at 7 is kept as text, not parsed. Positions 8 to 19 are twelve int stat columns
	/// in fixed order.
	/// </summary>
	private static GemAbilityData CreateGemAbilityData( string line ) {
		GemAbilityData value = new GemAbilityData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.rank = int.Parse(saArray[i]);break;
				case  2: value.level = int.Parse(saArray[i]);break;
				case  3: value.atlasName = saArray[i];break;
				case  4: value.gemIcon = saArray[i];break;
				case  5: value.identifyPr = int.Parse(saArray[i]);break;
				case  6: value.normalIdentifyPr = int.Parse(saArray[i]);break;
				case  7: value.abilityType = saArray[i];break;
				case  8: value.physicalAtk = int.Parse(saArray[i]);break;
				case  9: value.magicAtk = int.Parse(saArray[i]);break;
				case  10: value.physicalDef = int.Parse(saArray[i]);break;
				case  11: value.magicDef = int.Parse(saArray[i]);break;
				case  12: value.cri = int.Parse(saArray[i]);break;
				case  13: value.atkSpeed = int.Parse(saArray[i]);break;
				case  14: value.hit = int.Parse(saArray[i]);break;
				case  15: value.dodge = int.Parse(saArray[i]);break;
				case  16: value.hp = int.Parse(saArray[i]);break;
				case  17: value.sp = int.Parse(saArray[i]);break;
				case  18: value.moveSpeed = int.Parse(saArray[i]);break;
				case  19: value.resistant = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateGemAbilityData()
				
	/// <summary>
	/// A long id, two text identifiers at 1 and 2 kept verbatim, then an int score.
	/// </summary>
	private static GoogleAchievementData CreateGoogleAchievementData( string line ) {
		GoogleAchievementData value = new GoogleAchievementData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.googleId = saArray[i];break;
				case  2: value.iosId = saArray[i];break;
				case  3: value.score = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateGoogleAchievementData()
				
	/// <summary>
	/// Keyed by an int level at 0, with positions 1 to 13 as thirteen more consecutive int columns.
	/// </summary>
	private static GrowthCurveData CreateGrowthCurveData( string line ) {
		GrowthCurveData value = new GrowthCurveData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.level = int.Parse(saArray[i]);break;
				case  1: value.dps = int.Parse(saArray[i]);break;
				case  2: value.physicalAtk = int.Parse(saArray[i]);break;
				case  3: value.magicAtk = int.Parse(saArray[i]);break;
				case  4: value.physicalDef = int.Parse(saArray[i]);break;
				case  5: value.magicDef = int.Parse(saArray[i]);break;
				case  6: value.cri = int.Parse(saArray[i]);break;
				case  7: value.atkSpeed = int.Parse(saArray[i]);break;
				case  8: value.hit = int.Parse(saArray[i]);break;
				case  9: value.dodge = int.Parse(saArray[i]);break;
				case  10: value.hp = int.Parse(saArray[i]);break;
				case  11: value.spMax = int.Parse(saArray[i]);break;
				case  12: value.moveSpeed = int.Parse(saArray[i]);break;
				case  13: value.resistant = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateGrowthCurveData()
				
	/// <summary>
	/// A long id, five text columns at 1 to 5, then a comma-separated column at 6.
	/// </summary>
	private static HallowsData CreateHallowsData( string line ) {
		HallowsData value = new HallowsData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.atlasName = saArray[i];break;
				case  3: value.spriteName = saArray[i];break;
				case  4: value.assetShowId = saArray[i];break;
				case  5: value.assetId = saArray[i];break;
				case  6:{
					string[] saArray_6 = saArray[i].Split(new[]{','});
					value.exclusiveBuffGroup = new TreasureBuffGroupData[saArray_6.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreateHallowsData()
				
	/// <summary>
	/// Two positions: an int group and a long stage.
	/// </summary>
	private static InfiniteBattleRewardData CreateInfiniteBattleRewardData( string line ) {
		InfiniteBattleRewardData value = new InfiniteBattleRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
				case  1: value.stage = long.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateInfiniteBattleRewardData()
				
	/// <summary>
	/// Reads group and link as int, plus a comma-separated column at 2.
	/// </summary>
	private static InfiniteBigonLinkRewardData CreateInfiniteBigonLinkRewardData( string line ) {
		InfiniteBigonLinkRewardData value = new InfiniteBigonLinkRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
				case  1: value.link = int.Parse(saArray[i]);break;
				case  2:{
					string[] saArray_2 = saArray[i].Split(new[]{','});
					value.rewardGroup = new InfiniteBigonRewardData[saArray_2.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreateInfiniteBigonLinkRewardData()
				
	/// <summary>
	/// Reads group at 0 and amount at 2; position 1 is unread.
	/// </summary>
	private static InfiniteBigonRewardData CreateInfiniteBigonRewardData( string line ) {
		InfiniteBigonRewardData value = new InfiniteBigonRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
				case  2: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateInfiniteBigonRewardData()
				
	/// <summary>
	/// Reads an int id and costAmount at 2; position 1 is unread.
	/// </summary>
	private static InfiniteBuffData CreateInfiniteBuffData( string line ) {
		InfiniteBuffData value = new InfiniteBuffData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  2: value.costAmount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateInfiniteBuffData()
				
	/// <summary>
	/// The five-column purchase layout: a long id, then costShopCoin, ticket, plusTicket and
	/// iconIndex as int.
	/// </summary>
	private static InfiniteBuyData CreateInfiniteBuyData( string line ) {
		InfiniteBuyData value = new InfiniteBuyData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.costShopCoin = int.Parse(saArray[i]);break;
				case  2: value.ticket = int.Parse(saArray[i]);break;
				case  3: value.plusTicket = int.Parse(saArray[i]);break;
				case  4: value.iconIndex = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateInfiniteBuyData()
				
	/// <summary>
	/// An int id and comma-separated columns at 1, 2, 3 and 5; position 4 is unread.
	/// </summary>
	private static InfiniteInfoData CreateInfiniteInfoData( string line ) {
		InfiniteInfoData value = new InfiniteInfoData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1:{
					string[] saArray_1 = saArray[i].Split(new[]{','});
					value.time = new IntervalData[saArray_1.Length];
					} break;
				case  2:{
					string[] saArray_2 = saArray[i].Split(new[]{','});
					value.stageGroup = new InfiniteStageData[saArray_2.Length];
					} break;
				case  3:{
					string[] saArray_3 = saArray[i].Split(new[]{','});
					value.battleRewardGroup = new InfiniteBattleRewardData[saArray_3.Length];
					} break;
				case  5:{
					string[] saArray_5 = saArray[i].Split(new[]{','});
					value.rankRewardGroup = new InfiniteRankData[saArray_5.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreateInfiniteInfoData()
				
	/// <summary>
	/// minLv and maxLv are read independently, and no ordering between them is checked. Position 3
	/// is unread, and positions 5 to 7 are text.
	/// </summary>
	private static InfinitePurifyData CreateInfinitePurifyData( string line ) {
		InfinitePurifyData value = new InfinitePurifyData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.minLv = int.Parse(saArray[i]);break;
				case  2: value.maxLv = int.Parse(saArray[i]);break;
				case  4:{
					string[] saArray_4 = saArray[i].Split(new[]{','});
					value.begonLinkReward = new InfiniteBigonLinkRewardData[saArray_4.Length];
					} break;
				case  5: value.darkMonsterSpriteName = saArray[i];break;
				case  6: value.whiteMonsterSpriteName = saArray[i];break;
				case  7: value.bingoName = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateInfinitePurifyData()
				
	/// <summary>
	/// Reads an int id at 0 and costAmount at 2; position 1 is unread.
	/// </summary>
	private static InfiniteRaidData CreateInfiniteRaidData( string line ) {
		InfiniteRaidData value = new InfiniteRaidData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  2: value.costAmount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateInfiniteRaidData()
				
	/// <summary>
	/// An int group, then rankStart and rankEnd parsed as long.
	/// </summary>
	private static InfiniteRankData CreateInfiniteRankData( string line ) {
		InfiniteRankData value = new InfiniteRankData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
				case  1: value.rankStart = long.Parse(saArray[i]);break;
				case  2: value.rankEnd = long.Parse(saArray[i]);break;
				case  3:{
					string[] saArray_3 = saArray[i].Split(new[]{','});
					value.rewardGroup = new InfiniteRankingRewardData[saArray_3.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreateInfiniteRankData()
				
	/// <summary>
	/// Reads id and group, then amount at 3; position 2 is unread.
	/// </summary>
	private static InfiniteRankingRewardData CreateInfiniteRankingRewardData( string line ) {
		InfiniteRankingRewardData value = new InfiniteRankingRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  3: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateInfiniteRankingRewardData()
				
	/// <summary>
	/// String lists at 3 and 5 are copied unparsed, and positions 4 and 6 are unread. timeRatio at
	/// 10 is int, so "1.5" there throws FormatException.
	/// </summary>
	private static InfiniteStageData CreateInfiniteStageData( string line ) {
		InfiniteStageData value = new InfiniteStageData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
				case  1: value.stage = int.Parse(saArray[i]);break;
				case  2: value.stageName = saArray[i];break;
				case  3:{
					string[] saArray_3 = saArray[i].Split(new[]{','});
					value.recommendChar = new string[saArray_3.Length];
					for( int j = 0; j < value.recommendChar.Length; j++ ) {
						value.recommendChar[j] = saArray_3[j]; }
					} break;
				case  5:{
					string[] saArray_5 = saArray[i].Split(new[]{','});
					value.monsterInfo = new string[saArray_5.Length];
					for( int j = 0; j < value.monsterInfo.Length; j++ ) {
						value.monsterInfo[j] = saArray_5[j]; }
					} break;
				case  7: value.monsterRankPoint = int.Parse(saArray[i]);break;
				case  8: value.bossRankPoint = int.Parse(saArray[i]);break;
				case  9: value.baseRankPoint = int.Parse(saArray[i]);break;
				case  10: value.timeRatio = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateInfiniteStageData()
				
	/// <summary>
	/// The four date and time columns stay text, and no DateTime parsing happens here. days and
	/// weeks at 6 and 7 are int lists, so "1,3,5" gives {1, 3, 5}.
	/// </summary>
	private static IntervalData CreateIntervalData( string line ) {
		IntervalData value = new IntervalData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  2: value.startDateTime = saArray[i];break;
				case  3: value.endDateTime = saArray[i];break;
				case  4: value.startTime = saArray[i];break;
				case  5: value.endTime = saArray[i];break;
				// int.Parse allows surrounding whitespace, so "1, 3" still gives {1, 3}. "1;3" is
				// one piece and throws FormatException.
				case  6:{
					string[] saArray_6 = saArray[i].Split(new[]{','});
					value.days = new int[saArray_6.Length];
					for( int j = 0; j < value.days.Length; j++ ) {
						value.days[j] = int.Parse(saArray_6[j]); }
					} break;
				case  7:{
					string[] saArray_7 = saArray[i].Split(new[]{','});
					value.weeks = new int[saArray_7.Length];
					for( int j = 0; j < value.weeks.Length; j++ ) {
						value.weeks[j] = int.Parse(saArray_7[j]); }
					} break;
			} // switch
		} // for
		return value;
	} // CreateIntervalData()
				
	/// <summary>
	/// A long id and twelve int columns at 1 to 12.
	/// </summary>
	private static ItemCharacteristicData CreateItemCharacteristicData( string line ) {
		ItemCharacteristicData value = new ItemCharacteristicData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.physicalDps = int.Parse(saArray[i]);break;
				case  2: value.magicDps = int.Parse(saArray[i]);break;
				case  3: value.physicalDef = int.Parse(saArray[i]);break;
				case  4: value.magicDef = int.Parse(saArray[i]);break;
				case  5: value.cri = int.Parse(saArray[i]);break;
				case  6: value.atkSpeed = int.Parse(saArray[i]);break;
				case  7: value.hit = int.Parse(saArray[i]);break;
				case  8: value.dodge = int.Parse(saArray[i]);break;
				case  9: value.hp = int.Parse(saArray[i]);break;
				case  10: value.spMax = int.Parse(saArray[i]);break;
				case  11: value.moveSpeed = int.Parse(saArray[i]);break;
				case  12: value.resistant = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateItemCharacteristicData()
				
	/// <summary>
	/// Positions 15, 18, 37, 38 and 41 to 43 have no label. Positions 25 to 36 are consecutive int
	/// stat columns, and position 5 and position 14 are comma-separated.
	/// </summary>
	private static ItemData CreateItemData( string line ) {
		ItemData value = new ItemData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.spriteName = saArray[i];break;
				case  3: value.limit = int.Parse(saArray[i]);break;
				case  4: value.type = int.Parse(saArray[i]);break;
				case  5:{
					string[] saArray_5 = saArray[i].Split(new[]{','});
					value.kitGroup = new SelectiveKitMaterialData[saArray_5.Length];
					} break;
				case  6: value.rare = int.Parse(saArray[i]);break;
				case  7: value.packType = int.Parse(saArray[i]);break;
				case  8: value.packDescription = saArray[i];break;
				case  9: value.shopDescription = saArray[i];break;
				case  10: value.effect = int.Parse(saArray[i]);break;
				// Inside this method, the local object is itself named value, so value.value and
				// value.value2 are members of the new ItemData, not the local.
				case  11: value.value = int.Parse(saArray[i]);break;
				case  12: value.value2 = int.Parse(saArray[i]);break;
				case  13: value.lootModel = saArray[i];break;
				case  14:{
					string[] saArray_14 = saArray[i].Split(new[]{','});
					value.suit = new SuitData[saArray_14.Length];
					} break;
				// Position 15 is skipped, so kachaLight comes from 16, and position 18 is skipped
				// before strengthen at 19.
				case  16: value.kachaLight = int.Parse(saArray[i]);break;
				case  17: value.lockType = int.Parse(saArray[i]);break;
				case  19: value.strengthen = int.Parse(saArray[i]);break;
				case  20: value.rank = int.Parse(saArray[i]);break;
				case  21: value.rankMax = int.Parse(saArray[i]);break;
				case  22: value.level = int.Parse(saArray[i]);break;
				case  23: value.powerLevel = int.Parse(saArray[i]);break;
				case  24: value.equipPart = int.Parse(saArray[i]);break;
				case  25: value.physicalAtk = int.Parse(saArray[i]);break;
				case  26: value.magicAtk = int.Parse(saArray[i]);break;
				case  27: value.physicalDef = int.Parse(saArray[i]);break;
				case  28: value.magicDef = int.Parse(saArray[i]);break;
				case  29: value.cri = int.Parse(saArray[i]);break;
				case  30: value.atkSpeed = int.Parse(saArray[i]);break;
				case  31: value.hit = int.Parse(saArray[i]);break;
				case  32: value.dodge = int.Parse(saArray[i]);break;
				case  33: value.hp = int.Parse(saArray[i]);break;
				case  34: value.spMax = int.Parse(saArray[i]);break;
				case  35: value.moveSpeed = int.Parse(saArray[i]);break;
				case  36: value.resistant = int.Parse(saArray[i]);break;
				case  39: value.forgingLevel = int.Parse(saArray[i]);break;
				case  40: value.forgingLevelMax = int.Parse(saArray[i]);break;
				// identify and embeddedAmount at 44 and 45 come after the unread slots 41 to 43. A
				// line needs at least 46 fields for embeddedAmount to be set.
				case  44: value.identify = int.Parse(saArray[i]);break;
				case  45: value.embeddedAmount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateItemData()
				
	/// <summary>
	/// Stores only the long id.
	/// </summary>
	private static ItemSourceData CreateItemSourceData( string line ) {
		ItemSourceData value = new ItemSourceData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateItemSourceData()
				
	/// <summary>
	/// Stores only the int group.
	/// </summary>
	private static ItemSourceGroupData CreateItemSourceGroupData( string line ) {
		ItemSourceGroupData value = new ItemSourceGroupData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateItemSourceGroupData()
				
	/// <summary>
	/// A long id followed by six text columns in fixed order, each copied verbatim.
	/// </summary>
	private static JobData CreateJobData( string line ) {
		JobData value = new JobData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.desc = saArray[i];break;
				case  3: value.iconAtlas = saArray[i];break;
				case  4: value.icon = saArray[i];break;
				case  5: value.deadIconAtlas = saArray[i];break;
				case  6: value.deadIcon = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateJobData()
				
	/// <summary>
	/// A long id, name text, a comma-separated column at 2 and mapAssetID text at 3.
	/// </summary>
	private static KingdomData CreateKingdomData( string line ) {
		KingdomData value = new KingdomData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2:{
					string[] saArray_2 = saArray[i].Split(new[]{','});
					value.countryGroup = new CountryData[saArray_2.Length];
					} break;
				case  3: value.mapAssetID = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateKingdomData()
				
	/// <summary>
	/// Positions 1 and 2 are unread. missionName is text, and missionBuy and missionOpen are int,
	/// stored as given.
	/// </summary>
	private static LeagueBossData CreateLeagueBossData( string line ) {
		LeagueBossData value = new LeagueBossData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  3: value.missionName = saArray[i];break;
				case  4: value.missionBuy = int.Parse(saArray[i]);break;
				case  5: value.missionOpen = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateLeagueBossData()
				
	/// <summary>
	/// Position 1 is unread. feastName is at 2, the five recover columns at 3 to 7 are int, and
	/// feastOpen is at 8.
	/// </summary>
	private static LeagueFeastData CreateLeagueFeastData( string line ) {
		LeagueFeastData value = new LeagueFeastData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  2: value.feastName = saArray[i];break;
				case  3: value.apRecover = int.Parse(saArray[i]);break;
				case  4: value.bpRecover = int.Parse(saArray[i]);break;
				case  5: value.ipRecover = int.Parse(saArray[i]);break;
				case  6: value.cpRecover = int.Parse(saArray[i]);break;
				case  7: value.lpRecover = int.Parse(saArray[i]);break;
				case  8: value.feastOpen = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateLeagueFeastData()
				
	/// <summary>
	/// Position 4 is unread. cost comes from 5, and the four gain columns at 6 to 9 are int.
	/// </summary>
	private static LeagueInvestmentData CreateLeagueInvestmentData( string line ) {
		LeagueInvestmentData value = new LeagueInvestmentData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.investmentType = int.Parse(saArray[i]);break;
				case  3: value.investmentNumber = int.Parse(saArray[i]);break;
				case  5: value.cost = int.Parse(saArray[i]);break;
				case  6: value.gainLeagueExp = int.Parse(saArray[i]);break;
				case  7: value.gainLeagueFund = int.Parse(saArray[i]);break;
				case  8: value.gainLeagueCoin = int.Parse(saArray[i]);break;
				case  9: value.gainResearchInvestment = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateLeagueInvestmentData()
				
	/// <summary>
	/// level is parsed as long in this row, and the other four columns are int.
	/// </summary>
	private static LeagueLevelData CreateLeagueLevelData( string line ) {
		LeagueLevelData value = new LeagueLevelData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.level = long.Parse(saArray[i]);break;
				case  1: value.members = int.Parse(saArray[i]);break;
				case  2: value.missionTimes = int.Parse(saArray[i]);break;
				case  3: value.requireExp = int.Parse(saArray[i]);break;
				case  4: value.investmentMax = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateLeagueLevelData()
				
	/// <summary>
	/// Position 3 is unread. amount comes from 4, and the three gain columns follow at 5 to 7.
	/// </summary>
	private static LeagueMissionData CreateLeagueMissionData( string line ) {
		LeagueMissionData value = new LeagueMissionData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.levelLimit = int.Parse(saArray[i]);break;
				case  2: value.weight = int.Parse(saArray[i]);break;
				case  4: value.amount = int.Parse(saArray[i]);break;
				case  5: value.gainSliverCoin = int.Parse(saArray[i]);break;
				case  6: value.gainLeagueFund = int.Parse(saArray[i]);break;
				case  7: value.gainLeagueCoin = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateLeagueMissionData()
				
	/// <summary>
	/// Positions 0 to 7 are consecutive. value at 6 is int, and description at 7 is text.
	/// </summary>
	private static LeagueResearchData CreateLeagueResearchData( string line ) {
		LeagueResearchData value = new LeagueResearchData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.projectName = saArray[i];break;
				case  2: value.iconsprite = saArray[i];break;
				case  3: value.researchType = int.Parse(saArray[i]);break;
				case  4: value.projectLevel = int.Parse(saArray[i]);break;
				case  5: value.requireInvestment = int.Parse(saArray[i]);break;
				case  6: value.value = int.Parse(saArray[i]);break;
				case  7: value.description = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateLeagueResearchData()
				
	/// <summary>
	/// titleKey and contextKey are parsed as int, not kept as text; a comma-separated column sits
	/// at 4.
	/// </summary>
	private static LevelBonusGroupData CreateLevelBonusGroupData( string line ) {
		LevelBonusGroupData value = new LevelBonusGroupData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
				case  1: value.titleKey = int.Parse(saArray[i]);break;
				case  2: value.contextKey = int.Parse(saArray[i]);break;
				case  3: value.type = int.Parse(saArray[i]);break;
				case  4:{
					string[] saArray_4 = saArray[i].Split(new[]{','});
					value.levelBonusItem = new LevelBonusItemData[saArray_4.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreateLevelBonusGroupData()
				
	/// <summary>
	/// Reads group and amount at 0 and 2; position 1 is unread.
	/// </summary>
	private static LevelBonusItemData CreateLevelBonusItemData( string line ) {
		LevelBonusItemData value = new LevelBonusItemData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
				case  2: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateLevelBonusItemData()
				
	/// <summary>
	/// An int id and tutorialMessage text.
	/// </summary>
	private static LevelUpEffectData CreateLevelUpEffectData( string line ) {
		LevelUpEffectData value = new LevelUpEffectData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.tutorialMessage = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateLevelUpEffectData()
				
	/// <summary>
	/// id, group and expression are int; dialog and sound are text.
	/// </summary>
	private static Live2dActData CreateLive2dActData( string line ) {
		Live2dActData value = new Live2dActData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  2: value.expression = int.Parse(saArray[i]);break;
				case  3: value.dialog = saArray[i];break;
				case  4: value.sound = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateLive2dActData()
				
	/// <summary>
	/// Stores only the long id.
	/// </summary>
	private static LockedPartnerData CreateLockedPartnerData( string line ) {
		LockedPartnerData value = new LockedPartnerData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateLockedPartnerData()
				
	/// <summary>
	/// A three-column row: an int key, with enumName and value both kept as text.
	/// </summary>
	private static MailContextData CreateMailContextData( string line ) {
		MailContextData value = new MailContextData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.key = int.Parse(saArray[i]);break;
				case  1: value.enumName = saArray[i];break;
				case  2: value.value = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateMailContextData()
				
	/// <summary>
	/// A long id, tag text and an int type.
	/// </summary>
	private static MailTagData CreateMailTagData( string line ) {
		MailTagData value = new MailTagData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.tag = saArray[i];break;
				case  2: value.type = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateMailTagData()
				
	/// <summary>
	/// The same three columns as the mail context row, filling a separate type; value stays text.
	/// </summary>
	private static MarqueeContextData CreateMarqueeContextData( string line ) {
		MarqueeContextData value = new MarqueeContextData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.key = int.Parse(saArray[i]);break;
				case  1: value.enumName = saArray[i];break;
				case  2: value.value = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateMarqueeContextData()
				
	/// <summary>
	/// Positions 1 and 4 are unread. group and story are long, positions 7 to 10 are text, 11 is
	/// comma-separated, and requireVIP at 12 is int.
	/// </summary>
	private static MissionData CreateMissionData( string line ) {
		MissionData value = new MissionData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  2: value.group = long.Parse(saArray[i]);break;
				case  3: value.story = long.Parse(saArray[i]);break;
				case  5: value.storyToBattle = int.Parse(saArray[i]);break;
				case  6: value.progress = int.Parse(saArray[i]);break;
				case  7: value.title = saArray[i];break;
				case  8: value.name = saArray[i];break;
				case  9: value.iconAtlas = saArray[i];break;
				case  10: value.icon = saArray[i];break;
				case  11:{
					string[] saArray_11 = saArray[i].Split(new[]{','});
					value.requires = new ConsumableData[saArray_11.Length];
					} break;
				case  12: value.requireVIP = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateMissionData()
				
	/// <summary>
	/// Positions 1, 5, 11 and 14 are unread. nextMissionList at 4 is a string list kept unparsed,
	/// and group at 8 is long.
	/// </summary>
	private static MissionListData CreateMissionListData( string line ) {
		MissionListData value = new MissionListData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  2: value.preconditionDec = saArray[i];break;
				case  3:{
					string[] saArray_3 = saArray[i].Split(new[]{','});
					value.precondition = new ConditionData[saArray_3.Length];
					} break;
				case  4:{
					string[] saArray_4 = saArray[i].Split(new[]{','});
					value.nextMissionList = new string[saArray_4.Length];
					// Each comma piece is stored as its own string, so "12,13" gives {"12", "13"}
					// with no number check.
					for( int j = 0; j < value.nextMissionList.Length; j++ ) {
						value.nextMissionList[j] = saArray_4[j]; }
					} break;
				case  6: value.storyType = int.Parse(saArray[i]);break;
				case  7: value.chapterGroup = int.Parse(saArray[i]);break;
				case  8: value.group = long.Parse(saArray[i]);break;
				case  9: value.type = int.Parse(saArray[i]);break;
				case  10: value.achievementType = int.Parse(saArray[i]);break;
				case  12: value.bonusAmount = int.Parse(saArray[i]);break;
				case  13:{
					string[] saArray_13 = saArray[i].Split(new[]{','});
					value.missionGroup = new MissionData[saArray_13.Length];
					} break;
				case  15: value.sequence = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateMissionListData()
				
	/// <summary>
	/// A mixed row. physicalDps, magicDps, moveSpeed and shieldRecoverSpeed are float, and
	/// immunityBuff and defaultBuff are string lists. Positions 2, 5, 7, 34 and 36 to 43 have no
	/// label.
	/// </summary>
	private static MonsterData CreateMonsterData( string line ) {
		MonsterData value = new MonsterData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.monsterClass = int.Parse(saArray[i]);break;
				case  3: value.rank = int.Parse(saArray[i]);break;
				case  4: value.level = int.Parse(saArray[i]);break;
				case  6: value.attackType = int.Parse(saArray[i]);break;
				case  8: value.name = saArray[i];break;
				case  9: value.model = saArray[i];break;
				case  10: value.battleModel = saArray[i];break;
				case  11: value.cgAtlas = saArray[i];break;
				case  12: value.cgSprite = saArray[i];break;
				case  13: value.bornCameraAssetId = saArray[i];break;
				case  14: value.deadCameraAssetId = saArray[i];break;
				case  15: value.iconAtlas = saArray[i];break;
				case  16: value.iconSprite = saArray[i];break;
				case  17: value.buffSize = int.Parse(saArray[i]);break;
				// physicalDps accepts fractions such as "12.75", while the int attack columns at
				// 20 and 21 throw FormatException on the same text.
				case  18: value.physicalDps = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  19: value.magicDps = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  20: value.physicalAtk = int.Parse(saArray[i]);break;
				case  21: value.magicAtk = int.Parse(saArray[i]);break;
				case  22: value.physicalDef = int.Parse(saArray[i]);break;
				case  23: value.magicDef = int.Parse(saArray[i]);break;
				case  24: value.cri = int.Parse(saArray[i]);break;
				case  25: value.atkSpeed = int.Parse(saArray[i]);break;
				case  26: value.hit = int.Parse(saArray[i]);break;
				case  27: value.dodge = int.Parse(saArray[i]);break;
				case  28: value.hp = int.Parse(saArray[i]);break;
				case  29: value.moveSpeed = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  30: value.resistant = int.Parse(saArray[i]);break;
				// "101,102" yields immunityBuff = {"101", "102"}; the pieces stay strings.
				case  31:{
					string[] saArray_31 = saArray[i].Split(new[]{','});
					value.immunityBuff = new string[saArray_31.Length];
					for( int j = 0; j < value.immunityBuff.Length; j++ ) {
						value.immunityBuff[j] = saArray_31[j]; }
					} break;
				case  32: value.target = int.Parse(saArray[i]);break;
				case  33: value.triggerBuffPr = int.Parse(saArray[i]);break;
				// Position 34 is unread, so defaultBuff comes from 35, and 36 to 43 are skipped
				// before the comma-separated column at 44.
				case  35:{
					string[] saArray_35 = saArray[i].Split(new[]{','});
					value.defaultBuff = new string[saArray_35.Length];
					for( int j = 0; j < value.defaultBuff.Length; j++ ) {
						value.defaultBuff[j] = saArray_35[j]; }
					} break;
				case  44:{
					string[] saArray_44 = saArray[i].Split(new[]{','});
					value.ai = new AIData[saArray_44.Length];
					} break;
				case  45: value.shieldValue = int.Parse(saArray[i]);break;
				case  46: value.shieldRecoverValue = int.Parse(saArray[i]);break;
				case  47: value.shieldRecoverSpeed = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
			} // switch
		} // for
		return value;
	} // CreateMonsterData()
				
	/// <summary>
	/// id is int, but group is long. Position 3 is unread, and the two loot columns come from 6 and
	/// 7.
	/// </summary>
	private static MonsterGroupData CreateMonsterGroupData( string line ) {
		MonsterGroupData value = new MonsterGroupData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.group = long.Parse(saArray[i]);break;
				case  2: value.name = saArray[i];break;
				case  4: value.bornType = int.Parse(saArray[i]);break;
				case  5: value.haveEffect = int.Parse(saArray[i]);break;
				case  6: value.lootAmount = int.Parse(saArray[i]);break;
				case  7: value.lootPriority = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateMonsterGroupData()
				
	/// <summary>
	/// Five bonus amounts are read from the odd positions 5, 7, 9, 11 and 13, and the even slots 4
	/// to 12 between them are unread.
	/// </summary>
	private static MonthlyCardDailyRewardData CreateMonthlyCardDailyRewardData( string line ) {
		MonthlyCardDailyRewardData value = new MonthlyCardDailyRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.title = saArray[i];break;
				case  2: value.order = int.Parse(saArray[i]);break;
				case  3: value.type = int.Parse(saArray[i]);break;
				case  5: value.bonusAmount_1 = int.Parse(saArray[i]);break;
				case  7: value.bonusAmount_2 = int.Parse(saArray[i]);break;
				case  9: value.bonusAmount_3 = int.Parse(saArray[i]);break;
				case  11: value.bonusAmount_4 = int.Parse(saArray[i]);break;
				case  13: value.bonusAmount_5 = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateMonthlyCardDailyRewardData()
				
	/// <summary>
	/// Reads group and amount at 0 and 2.
	/// </summary>
	private static MustDropGroupData CreateMustDropGroupData( string line ) {
		MustDropGroupData value = new MustDropGroupData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
				case  2: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateMustDropGroupData()
				
	/// <summary>
	/// Position 2 is unread. group is long, and model and icon text sit after the comma-separated
	/// column at 4.
	/// </summary>
	private static NodeData CreateNodeData( string line ) {
		NodeData value = new NodeData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  3: value.group = long.Parse(saArray[i]);break;
				case  4:{
					string[] saArray_4 = saArray[i].Split(new[]{','});
					value.missionListGroup = new MissionListData[saArray_4.Length];
					} break;
				case  5: value.model = saArray[i];break;
				case  6: value.icon = saArray[i];break;
				case  7: value.type = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateNodeData()
				
	/// <summary>
	/// time at 6 stays text; systemId, type, value and repeat are int.
	/// </summary>
	private static NotificationData CreateNotificationData( string line ) {
		NotificationData value = new NotificationData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.title = saArray[i];break;
				case  2: value.message = saArray[i];break;
				case  3: value.systemId = int.Parse(saArray[i]);break;
				case  4: value.type = int.Parse(saArray[i]);break;
				case  5: value.value = int.Parse(saArray[i]);break;
				case  6: value.time = saArray[i];break;
				case  7: value.repeat = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateNotificationData()
				
	/// <summary>
	/// atkRate and thrownAtkRate are float, baseTreasure and assetId stay text, and the type
	/// columns are int.
	/// </summary>
	private static ParacleteData CreateParacleteData( string line ) {
		ParacleteData value = new ParacleteData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.paracleteType = int.Parse(saArray[i]);break;
				case  3: value.weaponType = int.Parse(saArray[i]);break;
				case  4: value.assetId = saArray[i];break;
				case  5: value.baseTreasure = saArray[i];break;
				case  6: value.attackType = int.Parse(saArray[i]);break;
				case  7: value.atkRate = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  8: value.thrownAttackType = int.Parse(saArray[i]);break;
				case  9: value.thrownAtkRate = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
			} // switch
		} // for
		return value;
	} // CreateParacleteData()
				
	/// <summary>
	/// The value column is a long here, so "9000000000" loads and "abc" throws FormatException.
	/// </summary>
	private static ParameterData CreateParameterData( string line ) {
		ParameterData value = new ParameterData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.key = int.Parse(saArray[i]);break;
				case  1: value.enumName = saArray[i];break;
				case  2: value.value = long.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateParameterData()
				
	/// <summary>
	/// The text-valued counterpart of the long parameter row: value is copied exactly as it
	/// appears.
	/// </summary>
	private static ParameterStringData CreateParameterStringData( string line ) {
		ParameterStringData value = new ParameterStringData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.key = int.Parse(saArray[i]);break;
				case  1: value.enumName = saArray[i];break;
				case  2: value.value = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateParameterStringData()
				
	/// <summary>
	/// Positions 1, 23 to 25, 27, 28, 31, 32, 38 and 39 have no label. Positions 17, 33 to 37 and
	/// 41 to 43 are comma-separated, and ai at 40 is plain text.
	/// </summary>
	private static PartnerData CreatePartnerData( string line ) {
		PartnerData value = new PartnerData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				// charId parses as long in this row; position 1, just before it, is unread.
				case  2: value.charId = long.Parse(saArray[i]);break;
				case  3: value.name = saArray[i];break;
				case  4: value.jobName = saArray[i];break;
				case  5: value.iconAtlas = saArray[i];break;
				case  6: value.icon = saArray[i];break;
				case  7: value.battleIconAtlas = saArray[i];break;
				case  8: value.battleIcon = saArray[i];break;
				case  9: value.model = saArray[i];break;
				case  10: value.battleModel = saArray[i];break;
				case  11: value.cameraAssetId = saArray[i];break;
				case  12: value.cgAssetId = saArray[i];break;
				case  13: value.live2dAssetId = saArray[i];break;
				case  14: value.cgAtlasName = saArray[i];break;
				case  15: value.cg = saArray[i];break;
				case  16: value.jobIconSprite = saArray[i];break;
				case  17:{
					string[] saArray_17 = saArray[i].Split(new[]{','});
					value.live2dActGroup = new Live2dActData[saArray_17.Length];
					} break;
				case  18: value.voiceThrown = saArray[i];break;
				case  19: value.voiceCrit = saArray[i];break;
				case  20: value.initialRank = int.Parse(saArray[i]);break;
				case  21: value.rankMax = int.Parse(saArray[i]);break;
				case  22: value.kachaLight = int.Parse(saArray[i]);break;
				// raceKillerAddRate comes from 26 after three unread slots, and styleKillerAddRate
				// comes from 29 after two more.
				case  26: value.raceKillerAddRate = int.Parse(saArray[i]);break;
				case  29: value.styleKillerAddRate = int.Parse(saArray[i]);break;
				case  30: value.changeCoolDown = int.Parse(saArray[i]);break;
				case  33:{
					string[] saArray_33 = saArray[i].Split(new[]{','});
					value.activeSkillGroup1 = new SkillData[saArray_33.Length];
					} break;
				case  34:{
					string[] saArray_34 = saArray[i].Split(new[]{','});
					value.activeSkillGroup2 = new SkillData[saArray_34.Length];
					} break;
				case  35:{
					string[] saArray_35 = saArray[i].Split(new[]{','});
					value.activeSkillGroup3 = new SkillData[saArray_35.Length];
					} break;
				case  36:{
					string[] saArray_36 = saArray[i].Split(new[]{','});
					value.talent = new TalentData[saArray_36.Length];
					} break;
				case  37:{
					string[] saArray_37 = saArray[i].Split(new[]{','});
					value.talentType = new TalentData[saArray_37.Length];
					} break;
				case  40: value.ai = saArray[i];break;
				case  41:{
					string[] saArray_41 = saArray[i].Split(new[]{','});
					value.bondingGroup1 = new BondingData[saArray_41.Length];
					} break;
				case  42:{
					string[] saArray_42 = saArray[i].Split(new[]{','});
					value.bondingGroup2 = new BondingData[saArray_42.Length];
					} break;
				case  43:{
					string[] saArray_43 = saArray[i].Split(new[]{','});
					value.bondingGroup3 = new BondingData[saArray_43.Length];
					} break;
				case  44: value.chessRange = saArray[i];break;
				case  45: value.intro = saArray[i];break;
				case  46: value.position = saArray[i];break;
				case  47: value.characterVoice = saArray[i];break;
				case  48: value.infoDetail = saArray[i];break;
				case  49: value.shieldValue = int.Parse(saArray[i]);break;
				case  50: value.shieldRecoverValue = int.Parse(saArray[i]);break;
				// shieldRecoverSpeed at 51 is the last column read. It is float, while shieldValue
				// and shieldRecoverValue are int.
				case  51: value.shieldRecoverSpeed = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
			} // switch
		} // for
		return value;
	} // CreatePartnerData()
				
	/// <summary>
	/// Keyed by an int rank, with positions 0 to 15 all read as consecutive int columns and power
	/// last.
	/// </summary>
	private static PartnerRankData CreatePartnerRankData( string line ) {
		PartnerRankData value = new PartnerRankData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.rank = int.Parse(saArray[i]);break;
				case  1: value.physicalDps = int.Parse(saArray[i]);break;
				case  2: value.magicDps = int.Parse(saArray[i]);break;
				case  3: value.physicalAtk = int.Parse(saArray[i]);break;
				case  4: value.magicAtk = int.Parse(saArray[i]);break;
				case  5: value.physicalDef = int.Parse(saArray[i]);break;
				case  6: value.magicDef = int.Parse(saArray[i]);break;
				case  7: value.cri = int.Parse(saArray[i]);break;
				case  8: value.atkSpeed = int.Parse(saArray[i]);break;
				case  9: value.hit = int.Parse(saArray[i]);break;
				case  10: value.dodge = int.Parse(saArray[i]);break;
				case  11: value.hp = int.Parse(saArray[i]);break;
				case  12: value.spMax = int.Parse(saArray[i]);break;
				case  13: value.moveSpeed = int.Parse(saArray[i]);break;
				case  14: value.resistant = int.Parse(saArray[i]);break;
				case  15: value.power = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreatePartnerRankData()
				
	/// <summary>
	/// rangeMin and rangeMax are read as separate ints, and no ordering between them is checked
	/// here.
	/// </summary>
	private static PayBackRangeData CreatePayBackRangeData( string line ) {
		PayBackRangeData value = new PayBackRangeData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  2: value.rangeMin = int.Parse(saArray[i]);break;
				case  3: value.rangeMax = int.Parse(saArray[i]);break;
				case  4: value.weight = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreatePayBackRangeData()
				
	/// <summary>
	/// Keyed by an int level, with five int columns, then a comma-separated column at 6.
	/// </summary>
	private static PlayerLevelData CreatePlayerLevelData( string line ) {
		PlayerLevelData value = new PlayerLevelData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.level = int.Parse(saArray[i]);break;
				case  1: value.playerExp = int.Parse(saArray[i]);break;
				case  2: value.maxAP = int.Parse(saArray[i]);break;
				case  3: value.maxFriend = int.Parse(saArray[i]);break;
				case  4: value.partnerExp = int.Parse(saArray[i]);break;
				case  5: value.getTalentPoint = int.Parse(saArray[i]);break;
				case  6:{
					string[] saArray_6 = saArray[i].Split(new[]{','});
					value.levelBonusGroup = new LevelBonusGroupData[saArray_6.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreatePlayerLevelData()
				
	/// <summary>
	/// An int id, raceName, and two text icon columns.
	/// </summary>
	private static RaceData CreateRaceData( string line ) {
		RaceData value = new RaceData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.raceName = saArray[i];break;
				case  2: value.iconAtlas = saArray[i];break;
				case  3: value.iconSprite = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateRaceData()
				
	/// <summary>
	/// abilityType at 5 is text, and positions 6 to 17 are twelve int stat columns.
	/// </summary>
	private static RandomAbilityData CreateRandomAbilityData( string line ) {
		RandomAbilityData value = new RandomAbilityData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.rank = int.Parse(saArray[i]);break;
				case  2: value.level = int.Parse(saArray[i]);break;
				case  3: value.temperDiamondPr = int.Parse(saArray[i]);break;
				case  4: value.temperSliceItemPr = int.Parse(saArray[i]);break;
				case  5: value.abilityType = saArray[i];break;
				case  6: value.physicalAtk = int.Parse(saArray[i]);break;
				case  7: value.magicAtk = int.Parse(saArray[i]);break;
				case  8: value.physicalDef = int.Parse(saArray[i]);break;
				case  9: value.magicDef = int.Parse(saArray[i]);break;
				case  10: value.cri = int.Parse(saArray[i]);break;
				case  11: value.atkSpeed = int.Parse(saArray[i]);break;
				case  12: value.hit = int.Parse(saArray[i]);break;
				case  13: value.dodge = int.Parse(saArray[i]);break;
				case  14: value.hp = int.Parse(saArray[i]);break;
				case  15: value.sp = int.Parse(saArray[i]);break;
				case  16: value.moveSpeed = int.Parse(saArray[i]);break;
				case  17: value.resistant = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateRandomAbilityData()
				
	/// <summary>
	/// A long id with surname and name kept as text.
	/// </summary>
	private static RandomNameData CreateRandomNameData( string line ) {
		RandomNameData value = new RandomNameData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.surname = saArray[i];break;
				case  2: value.name = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateRandomNameData()
				
	/// <summary>
	/// Four consecutive columns: a long id and three int columns.
	/// </summary>
	private static ResetMissionCostData CreateResetMissionCostData( string line ) {
		ResetMissionCostData value = new ResetMissionCostData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.resetTimes = int.Parse(saArray[i]);break;
				case  2: value.resetCost = int.Parse(saArray[i]);break;
				case  3: value.dailyResetCost = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateResetMissionCostData()
				
	/// <summary>
	/// Positions 1, 2, 9, 11, 13, 15 and 17 are unread. amount1 to amount5 come from the even slots
	/// 10 to 18, and positions 5 to 8 are text.
	/// </summary>
	private static RookieMissionData CreateRookieMissionData( string line ) {
		RookieMissionData value = new RookieMissionData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  3: value.openHours = int.Parse(saArray[i]);break;
				case  4: value.type = int.Parse(saArray[i]);break;
				case  5: value.character = saArray[i];break;
				case  6: value.progressTitle = saArray[i];break;
				case  7: value.progressDescription = saArray[i];break;
				case  8: value.title = saArray[i];break;
				case  10: value.amount1 = int.Parse(saArray[i]);break;
				case  12: value.amount2 = int.Parse(saArray[i]);break;
				case  14: value.amount3 = int.Parse(saArray[i]);break;
				case  16: value.amount4 = int.Parse(saArray[i]);break;
				case  18: value.amount5 = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateRookieMissionData()
				
	/// <summary>
	/// Position 1 is unread. The row mixes a float list at 4, a comma-separated column at 6, int
	/// lists at 10 and 11, and text at 2, 9 and 15.
	/// </summary>
	private static RoundData CreateRoundData( string line ) {
		RoundData value = new RoundData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  2: value.name = saArray[i];break;
				case  3: value.triggerEvent = int.Parse(saArray[i]);break;
				case  4:{
					string[] saArray_4 = saArray[i].Split(new[]{','});
					// delayTime is a float list; its entries are parsed with the invariant culture.
					value.delayTime = new float[saArray_4.Length];
					for( int j = 0; j < value.delayTime.Length; j++ ) {
						value.delayTime[j] = float.Parse(saArray_4[j], CultureInfo.InvariantCulture); }
					} break;
				case  5: value.isRandom = int.Parse(saArray[i]);break;
				case  6:{
					string[] saArray_6 = saArray[i].Split(new[]{','});
					value.monsterGroup = new MonsterGroupData[saArray_6.Length];
					} break;
				case  7: value.repeat = int.Parse(saArray[i]);break;
				case  8: value.buffID = int.Parse(saArray[i]);break;
				case  9: value.title = saArray[i];break;
				// openDoor "2,4" becomes {2, 4}, and closerDoor is parsed the same way from its
				// own field. One bad piece in either list throws, and no RoundData is returned.
				case  10:{
					string[] saArray_10 = saArray[i].Split(new[]{','});
					value.openDoor = new int[saArray_10.Length];
					for( int j = 0; j < value.openDoor.Length; j++ ) {
						value.openDoor[j] = int.Parse(saArray_10[j]); }
					} break;
				case  11:{
					string[] saArray_11 = saArray[i].Split(new[]{','});
					value.closerDoor = new int[saArray_11.Length];
					for( int j = 0; j < value.closerDoor.Length; j++ ) {
						value.closerDoor[j] = int.Parse(saArray_11[j]); }
					} break;
				case  12: value.afterBattle = int.Parse(saArray[i]);break;
				case  13: value.beforeBattle = int.Parse(saArray[i]);break;
				case  14: value.bornIndex = int.Parse(saArray[i]);break;
				case  15: value.mapAssetId = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateRoundData()
				
	/// <summary>
	/// Comma-separated columns sit at 5 and 6, and price at 7 is int in this row.
	/// </summary>
	private static SelectiveKitDiamondData CreateSelectiveKitDiamondData( string line ) {
		SelectiveKitDiamondData value = new SelectiveKitDiamondData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.order = int.Parse(saArray[i]);break;
				case  2: value.name = saArray[i];break;
				case  3: value.iconSprites = saArray[i];break;
				case  4: value.iconAtlas = saArray[i];break;
				case  5:{
					string[] saArray_5 = saArray[i].Split(new[]{','});
					value.payBackRange = new PayBackRangeData[saArray_5.Length];
					} break;
				case  6:{
					string[] saArray_6 = saArray[i].Split(new[]{','});
					value.fakePayBackRange = new PayBackRangeData[saArray_6.Length];
					} break;
				case  7: value.price = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateSelectiveKitDiamondData()
				
	private static SelectiveKitGrowingUpData CreateSelectiveKitGrowingUpData( string line ) {
		SelectiveKitGrowingUpData value = new SelectiveKitGrowingUpData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.level = int.Parse(saArray[i]);break;
				case  3: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateSelectiveKitGrowingUpData()
				
	/// <summary>
	/// price at 15 is float, so "4.99" loads as 4.99f. Positions 5, 7, 9, 11 and 13 are unread, and
	/// the three goodId columns at 17 to 19 stay text.
	/// </summary>
	private static SelectiveKitLevelData CreateSelectiveKitLevelData( string line ) {
		SelectiveKitLevelData value = new SelectiveKitLevelData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.level = int.Parse(saArray[i]);break;
				case  2: value.name = saArray[i];break;
				case  3: value.iconSprites = saArray[i];break;
				case  4: value.iconAtlas = saArray[i];break;
				case  6: value.amount1 = int.Parse(saArray[i]);break;
				case  8: value.amount2 = int.Parse(saArray[i]);break;
				case  10: value.amount3 = int.Parse(saArray[i]);break;
				case  12: value.amount4 = int.Parse(saArray[i]);break;
				case  14: value.amount5 = int.Parse(saArray[i]);break;
				case  15: value.price = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  16: value.vipExp = int.Parse(saArray[i]);break;
				case  17: value.goodIdAndroid = saArray[i];break;
				case  18: value.goodIdIos = saArray[i];break;
				case  19: value.goodIdGameroom = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateSelectiveKitLevelData()
				
	/// <summary>
	/// Position 4 is unread; itemAmount at 3 and price at 5 are int.
	/// </summary>
	private static SelectiveKitMaterialData CreateSelectiveKitMaterialData( string line ) {
		SelectiveKitMaterialData value = new SelectiveKitMaterialData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  2: value.name = saArray[i];break;
				case  3: value.itemAmount = int.Parse(saArray[i]);break;
				case  5: value.price = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateSelectiveKitMaterialData()
				
	/// <summary>
	/// A long id, an int kitType, and content text.
	/// </summary>
	private static SelectiveKitTipData CreateSelectiveKitTipData( string line ) {
		SelectiveKitTipData value = new SelectiveKitTipData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.kitType = int.Parse(saArray[i]);break;
				case  2: value.content = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateSelectiveKitTipData()
				
	/// <summary>
	/// Amounts come from 3, 5, 7, 9 and 11, and the even slots 2 to 10 are unread. name and
	/// iconSprites follow at 12 and 13.
	/// </summary>
	private static SelectiveKitWeeklyData CreateSelectiveKitWeeklyData( string line ) {
		SelectiveKitWeeklyData value = new SelectiveKitWeeklyData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.day = int.Parse(saArray[i]);break;
				case  3: value.amount = int.Parse(saArray[i]);break;
				case  5: value.amount02 = int.Parse(saArray[i]);break;
				case  7: value.amount03 = int.Parse(saArray[i]);break;
				case  9: value.amount04 = int.Parse(saArray[i]);break;
				case  11: value.amount05 = int.Parse(saArray[i]);break;
				case  12: value.name = saArray[i];break;
				case  13: value.iconSprites = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateSelectiveKitWeeklyData()
				
	/// <summary>
	/// Keyed by an int indexId, with month and days as int; position 3 is unread, and amount comes
	/// from 4.
	/// </summary>
	private static SerialLogingRewardData CreateSerialLogingRewardData( string line ) {
		SerialLogingRewardData value = new SerialLogingRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.indexId = int.Parse(saArray[i]);break;
				case  1: value.month = int.Parse(saArray[i]);break;
				case  2: value.days = int.Parse(saArray[i]);break;
				case  4: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateSerialLogingRewardData()
				
	/// <summary>
	/// Positions 6 and 16 are unread. Positions 11 to 15 and 17 to 20 are int, and the text columns
	/// copy names and asset keys verbatim.
	/// </summary>
	private static SkillData CreateSkillData( string line ) {
		SkillData value = new SkillData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  2: value.level = int.Parse(saArray[i]);break;
				case  3: value.name = saArray[i];break;
				case  4: value.animator = saArray[i];break;
				case  5: value.skillAssets = saArray[i];break;
				case  7: value.description = saArray[i];break;
				case  8: value.effectIntro = saArray[i];break;
				case  9: value.skillIconAtlas = saArray[i];break;
				case  10: value.icon = saArray[i];break;
				case  11: value.attackType = int.Parse(saArray[i]);break;
				case  12: value.percentValue = int.Parse(saArray[i]);break;
				case  13: value.finalHitDamge = int.Parse(saArray[i]);break;
				case  14: value.skillTarget = int.Parse(saArray[i]);break;
				case  15: value.skillTrigger = int.Parse(saArray[i]);break;
				case  17: value.triggerBuffPr = int.Parse(saArray[i]);break;
				case  18: value.target = int.Parse(saArray[i]);break;
				case  19: value.spCost = int.Parse(saArray[i]);break;
				case  20: value.hits = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateSkillData()
				
	/// <summary>
	/// An int key, with enumName and soundFile as text.
	/// </summary>
	private static SoundData CreateSoundData( string line ) {
		SoundData value = new SoundData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.key = int.Parse(saArray[i]);break;
				case  1: value.enumName = saArray[i];break;
				case  2: value.soundFile = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateSoundData()
				
	/// <summary>
	/// Stores only the long id.
	/// </summary>
	private static StagePassData CreateStagePassData( string line ) {
		StagePassData value = new StagePassData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateStagePassData()
				
	/// <summary>
	/// A long group and an int starCount, then five amounts at the odd slots 3 to 11, with the even
	/// slots 2 to 10 unread.
	/// </summary>
	private static StarGatherData CreateStarGatherData( string line ) {
		StarGatherData value = new StarGatherData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = long.Parse(saArray[i]);break;
				case  1: value.starCount = int.Parse(saArray[i]);break;
				case  3: value.amount1 = int.Parse(saArray[i]);break;
				case  5: value.amount2 = int.Parse(saArray[i]);break;
				case  7: value.amount3 = int.Parse(saArray[i]);break;
				case  9: value.amount4 = int.Parse(saArray[i]);break;
				case  11: value.amount5 = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateStarGatherData()
				
	/// <summary>
	/// A long id, allStars, then twelve int stat columns at 2 to 13.
	/// </summary>
	private static StarsData CreateStarsData( string line ) {
		StarsData value = new StarsData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.allStars = int.Parse(saArray[i]);break;
				case  2: value.physicalAtk = int.Parse(saArray[i]);break;
				case  3: value.magicAtk = int.Parse(saArray[i]);break;
				case  4: value.physicalDef = int.Parse(saArray[i]);break;
				case  5: value.magicDef = int.Parse(saArray[i]);break;
				case  6: value.cri = int.Parse(saArray[i]);break;
				case  7: value.atkSpeed = int.Parse(saArray[i]);break;
				case  8: value.hit = int.Parse(saArray[i]);break;
				case  9: value.dodge = int.Parse(saArray[i]);break;
				case  10: value.hp = int.Parse(saArray[i]);break;
				case  11: value.sp = int.Parse(saArray[i]);break;
				case  12: value.moveSpeed = int.Parse(saArray[i]);break;
				case  13: value.resistant = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateStarsData()
				
	/// <summary>
	/// Positions 0 to 11, consecutive. startDate and endDate stay text, and mainMoney and
	/// storeGoodsGroup are long.
	/// </summary>
	private static StoreData CreateStoreData( string line ) {
		StoreData value = new StoreData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.type = int.Parse(saArray[i]);break;
				case  3: value.refreshState = int.Parse(saArray[i]);break;
				case  4: value.openSystem = int.Parse(saArray[i]);break;
				case  5: value.startDate = saArray[i];break;
				case  6: value.endDate = saArray[i];break;
				case  7: value.mainMoney = long.Parse(saArray[i]);break;
				case  8: value.storeGoodsGroup = long.Parse(saArray[i]);break;
				case  9: value.property = int.Parse(saArray[i]);break;
				case  10: value.storeData_status = int.Parse(saArray[i]);break;
				case  11: value.chance = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateStoreData()
				
	/// <summary>
	/// Positions 8 and 11 are unread. groupId is long, subGroupId is int, and the status member
	/// comes from 14.
	/// </summary>
	private static StoreGoodsData CreateStoreGoodsData( string line ) {
		StoreGoodsData value = new StoreGoodsData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.groupId = long.Parse(saArray[i]);break;
				case  1: value.title = saArray[i];break;
				case  2: value.content = saArray[i];break;
				case  3: value.subGroupId = int.Parse(saArray[i]);break;
				case  4: value.subGroupChance = int.Parse(saArray[i]);break;
				case  5: value.type = int.Parse(saArray[i]);break;
				case  6: value.limitStatus = int.Parse(saArray[i]);break;
				case  7: value.buyCount = int.Parse(saArray[i]);break;
				case  9: value.sellPrice = int.Parse(saArray[i]);break;
				case  10: value.specialOffer = int.Parse(saArray[i]);break;
				case  12: value.amount = int.Parse(saArray[i]);break;
				case  13: value.weights = int.Parse(saArray[i]);break;
				case  14: value.StoreGoodsData_status = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateStoreGoodsData()
				
	/// <summary>
	/// Position 1 is unread, a comma-separated column sits at 2, and the condition columns at 3 to
	/// 6 are int.
	/// </summary>
	private static StoreGoodsGroupData CreateStoreGoodsGroupData( string line ) {
		StoreGoodsGroupData value = new StoreGoodsGroupData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  2:{
					string[] saArray_2 = saArray[i].Split(new[]{','});
					value.storeGoodsDataId = new StoreGoodsData[saArray_2.Length];
					} break;
				case  3: value.conditionType = int.Parse(saArray[i]);break;
				case  4: value.conditionValue = int.Parse(saArray[i]);break;
				case  5: value.conditionLevelTop = int.Parse(saArray[i]);break;
				case  6: value.conditionLevelButton = int.Parse(saArray[i]);break;
				case  7: value.StoreGoodsGroupData_status = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateStoreGoodsGroupData()
				
	/// <summary>
	/// Three columns: a long id and two int price columns.
	/// </summary>
	private static StoreRefreshCostData CreateStoreRefreshCostData( string line ) {
		StoreRefreshCostData value = new StoreRefreshCostData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.refreshPrice = int.Parse(saArray[i]);break;
				case  2: value.specialOffer = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateStoreRefreshCostData()
				
	/// <summary>
	/// An int id and three text columns; the name column fills the member spelled Name.
	/// </summary>
	private static StyleData CreateStyleData( string line ) {
		StyleData value = new StyleData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.Name = saArray[i];break;
				case  2: value.iconAtlas = saArray[i];break;
				case  3: value.iconSprite = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateStyleData()
				
	/// <summary>
	/// Positions 3 and 4 are unread. Positions 5 to 22 are int, and buffDescription at 23 is text.
	/// </summary>
	private static SuitData CreateSuitData( string line ) {
		SuitData value = new SuitData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = int.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.equipCount = int.Parse(saArray[i]);break;
				case  5: value.triggerCond = int.Parse(saArray[i]);break;
				case  6: value.logic = int.Parse(saArray[i]);break;
				case  7: value.value = int.Parse(saArray[i]);break;
				case  8: value.unit = int.Parse(saArray[i]);break;
				case  9: value.triggerChance = int.Parse(saArray[i]);break;
				case  10: value.target = int.Parse(saArray[i]);break;
				case  11: value.physicalAtk = int.Parse(saArray[i]);break;
				case  12: value.magicAtk = int.Parse(saArray[i]);break;
				case  13: value.physicalDef = int.Parse(saArray[i]);break;
				case  14: value.magicDef = int.Parse(saArray[i]);break;
				case  15: value.cri = int.Parse(saArray[i]);break;
				case  16: value.atkSpeed = int.Parse(saArray[i]);break;
				case  17: value.hit = int.Parse(saArray[i]);break;
				case  18: value.dodge = int.Parse(saArray[i]);break;
				case  19: value.hp = int.Parse(saArray[i]);break;
				case  20: value.spMax = int.Parse(saArray[i]);break;
				case  21: value.moveSpeed = int.Parse(saArray[i]);break;
				case  22: value.resistant = int.Parse(saArray[i]);break;
				case  23: value.buffDescription = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateSuitData()
				
	/// <summary>
	/// Positions 0 to 6, consecutive: an int key, enumName text, three int columns, then systemName
	/// and tutorialMessage text.
	/// </summary>
	private static SystemIdData CreateSystemIdData( string line ) {
		SystemIdData value = new SystemIdData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.key = int.Parse(saArray[i]);break;
				case  1: value.enumName = saArray[i];break;
				case  2: value.value = int.Parse(saArray[i]);break;
				case  3: value.lvThreshold = int.Parse(saArray[i]);break;
				case  4: value.progressThreshold = int.Parse(saArray[i]);break;
				case  5: value.systemName = saArray[i];break;
				case  6: value.tutorialMessage = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateSystemIdData()
				
	/// <summary>
	/// A long id and three int columns: type, talentClass and costPoint.
	/// </summary>
	private static TalentClassUpCostData CreateTalentClassUpCostData( string line ) {
		TalentClassUpCostData value = new TalentClassUpCostData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.type = int.Parse(saArray[i]);break;
				case  2: value.talentClass = int.Parse(saArray[i]);break;
				case  3: value.costPoint = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateTalentClassUpCostData()
				
	/// <summary>
	/// Positions 0 to 46 with no gaps. requirementLevel, powerLevel, skillSPPlus, skillRatePlus,
	/// duration, value, triggerChance and buffId stay raw text, so their contents are not checked
	/// here. Each of the last six follows an int column whose name ends in LevelUpType.
	/// </summary>
	private static TalentData CreateTalentData( string line ) {
		TalentData value = new TalentData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.location = int.Parse(saArray[i]);break;
				case  2: value.preLocation1 = int.Parse(saArray[i]);break;
				case  3: value.preLocation2 = int.Parse(saArray[i]);break;
				case  4: value.locationType = int.Parse(saArray[i]);break;
				case  5: value.talentClass = int.Parse(saArray[i]);break;
				case  6: value.defaultOpen = int.Parse(saArray[i]);break;
				case  7: value.talentType = int.Parse(saArray[i]);break;
				case  8: value.charId = int.Parse(saArray[i]);break;
				case  9: value.rank = int.Parse(saArray[i]);break;
				case  10: value.requirementLevel = saArray[i];break;
				case  11: value.powerLevel = saArray[i];break;
				case  12: value.name = saArray[i];break;
				case  13: value.description = saArray[i];break;
				case  14: value.atlasName = saArray[i];break;
				case  15: value.spriteName = saArray[i];break;
				case  16: value.physicalAtk = int.Parse(saArray[i]);break;
				case  17: value.magicAtk = int.Parse(saArray[i]);break;
				case  18: value.physicalDef = int.Parse(saArray[i]);break;
				case  19: value.magicDef = int.Parse(saArray[i]);break;
				case  20: value.cri = int.Parse(saArray[i]);break;
				// atkSpeed here, and moveSpeed at 26, are float, while the surrounding stat
				// columns are int.
				case  21: value.atkSpeed = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  22: value.hit = int.Parse(saArray[i]);break;
				case  23: value.dodge = int.Parse(saArray[i]);break;
				case  24: value.hp = int.Parse(saArray[i]);break;
				case  25: value.sp = int.Parse(saArray[i]);break;
				case  26: value.moveSpeed = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  27: value.resistant = int.Parse(saArray[i]);break;
				case  28: value.skillGroupOn = int.Parse(saArray[i]);break;
				case  29: value.skillGroupSetting = int.Parse(saArray[i]);break;
				case  30: value.skillSPPlusLevelUpType = int.Parse(saArray[i]);break;
				case  31: value.skillSPPlus = saArray[i];break;
				case  32: value.skillRatePlusLevelUpType = int.Parse(saArray[i]);break;
				case  33: value.skillRatePlus = saArray[i];break;
				case  34: value.rateEffectTarget = int.Parse(saArray[i]);break;
				case  35: value.durationLevelUpType = int.Parse(saArray[i]);break;
				case  36: value.duration = saArray[i];break;
				case  37: value.triggerCond = int.Parse(saArray[i]);break;
				case  38: value.logic = int.Parse(saArray[i]);break;
				case  39: value.valueLevelUpType = int.Parse(saArray[i]);break;
				case  40: value.value = saArray[i];break;
				case  41: value.unit = int.Parse(saArray[i]);break;
				case  42: value.triggerChanceLevelUpType = int.Parse(saArray[i]);break;
				case  43: value.triggerChance = saArray[i];break;
				case  44: value.target = int.Parse(saArray[i]);break;
				case  45: value.buffIdLevelUpType = int.Parse(saArray[i]);break;
				case  46: value.buffId = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateTalentData()
				
	/// <summary>
	/// A long id and three int columns: type, rank and coinCost.
	/// </summary>
	private static TalentRankUpCostData CreateTalentRankUpCostData( string line ) {
		TalentRankUpCostData value = new TalentRankUpCostData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.type = int.Parse(saArray[i]);break;
				case  2: value.rank = int.Parse(saArray[i]);break;
				case  3: value.coinCost = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateTalentRankUpCostData()
				
	/// <summary>
	/// A three-column row: an int key, with enumName and value kept as text.
	/// </summary>
	private static TerritoryBattleEventContextData CreateTerritoryBattleEventContextData( string line ) {
		TerritoryBattleEventContextData value = new TerritoryBattleEventContextData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.key = int.Parse(saArray[i]);break;
				case  1: value.enumName = saArray[i];break;
				case  2: value.value = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateTerritoryBattleEventContextData()
				
	/// <summary>
	/// Positions 0 to 11, consecutive. pveMissionId and pvpMissionId are long, and mapData at 11
	/// stays text.
	/// </summary>
	private static TerritoryWarData CreateTerritoryWarData( string line ) {
		TerritoryWarData value = new TerritoryWarData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.type = int.Parse(saArray[i]);break;
				case  2: value.strongholdIcon = saArray[i];break;
				case  3: value.name = saArray[i];break;
				case  4: value.pveMissionId = long.Parse(saArray[i]);break;
				case  5: value.pvpMissionId = long.Parse(saArray[i]);break;
				case  6: value.teamNumbers = int.Parse(saArray[i]);break;
				case  7: value.resoure = int.Parse(saArray[i]);break;
				case  8: value.wpCostAttack = int.Parse(saArray[i]);break;
				case  9: value.wpCostDefence = int.Parse(saArray[i]);break;
				case  10: value.wpCostWithdraw = int.Parse(saArray[i]);break;
				case  11: value.mapData = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateTerritoryWarData()
				
	/// <summary>
	/// An int id and rankType, a long rank range at 2 and 3, and a comma-separated column at 4.
	/// </summary>
	private static TerritoryWarRankData CreateTerritoryWarRankData( string line ) {
		TerritoryWarRankData value = new TerritoryWarRankData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.rankType = int.Parse(saArray[i]);break;
				case  2: value.rankStart = long.Parse(saArray[i]);break;
				case  3: value.rankEnd = long.Parse(saArray[i]);break;
				case  4:{
					string[] saArray_4 = saArray[i].Split(new[]{','});
					value.itemGroup = new TerritoryWarRankRewardData[saArray_4.Length];
					} break;
			} // switch
		} // for
		return value;
	} // CreateTerritoryWarRankData()
				
	/// <summary>
	/// Reads id and group, then amount at 3; position 2 is unread.
	/// </summary>
	private static TerritoryWarRankRewardData CreateTerritoryWarRankRewardData( string line ) {
		TerritoryWarRankRewardData value = new TerritoryWarRankRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  3: value.amount = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateTerritoryWarRankRewardData()
				
	/// <summary>
	/// Six consecutive columns: a long id, description text, then four int columns.
	/// </summary>
	private static ThreeStarRuleData CreateThreeStarRuleData( string line ) {
		ThreeStarRuleData value = new ThreeStarRuleData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.description = saArray[i];break;
				case  2: value.type = int.Parse(saArray[i]);break;
				case  3: value.logic = int.Parse(saArray[i]);break;
				case  4: value.conditionType = int.Parse(saArray[i]);break;
				case  5: value.conditionValue = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateThreeStarRuleData()
				
	/// <summary>
	/// Position 2 is unread. partnerCg, tipCg and tipsDesc at 4 to 6 are text.
	/// </summary>
	private static TipsData CreateTipsData( string line ) {
		TipsData value = new TipsData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = int.Parse(saArray[i]);break;
				case  1: value.group = int.Parse(saArray[i]);break;
				case  3: value.loadingType = int.Parse(saArray[i]);break;
				case  4: value.partnerCg = saArray[i];break;
				case  5: value.tipCg = saArray[i];break;
				case  6: value.tipsDesc = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateTipsData()
				
	/// <summary>
	/// A long group and nine consecutive columns. description at 2 is text, and the rest are int.
	/// </summary>
	private static TreasureBuffGroupData CreateTreasureBuffGroupData( string line ) {
		TreasureBuffGroupData value = new TreasureBuffGroupData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.group = long.Parse(saArray[i]);break;
				case  1: value.rank = int.Parse(saArray[i]);break;
				case  2: value.description = saArray[i];break;
				case  3: value.triggerCond = int.Parse(saArray[i]);break;
				case  4: value.logic = int.Parse(saArray[i]);break;
				case  5: value.value = int.Parse(saArray[i]);break;
				case  6: value.unit = int.Parse(saArray[i]);break;
				case  7: value.triggerChance = int.Parse(saArray[i]);break;
				case  8: value.target = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateTreasureBuffGroupData()
				
	/// <summary>
	/// Positions 5 and 7 are unread. Position 6 is comma-separated, and four int columns follow at
	/// 8 to 11.
	/// </summary>
	private static TreasureData CreateTreasureData( string line ) {
		TreasureData value = new TreasureData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  2: value.atlasName = saArray[i];break;
				case  3: value.spriteName = saArray[i];break;
				case  4: value.assetId = saArray[i];break;
				case  6:{
					string[] saArray_6 = saArray[i].Split(new[]{','});
					value.exclusiveBuffGroup = new TreasureBuffGroupData[saArray_6.Length];
					} break;
				case  8: value.compositeSliceItemAmount = int.Parse(saArray[i]);break;
				case  9: value.temperSliceItemAmount = int.Parse(saArray[i]);break;
				case  10: value.temperDiamondCost = int.Parse(saArray[i]);break;
				case  11: value.temperLevelLimt = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateTreasureData()
				
	/// <summary>
	/// Two int columns: rank and value.
	/// </summary>
	private static TreasureRefineData CreateTreasureRefineData( string line ) {
		TreasureRefineData value = new TreasureRefineData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.rank = int.Parse(saArray[i]);break;
				case  1: value.value = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateTreasureRefineData()
				
	/// <summary>
	/// Reads floorId and rewardType as int; anything after position 1 is ignored.
	/// </summary>
	private static TrialTowerRewardData CreateTrialTowerRewardData( string line ) {
		TrialTowerRewardData value = new TrialTowerRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.floorId = int.Parse(saArray[i]);break;
				case  1: value.rewardType = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateTrialTowerRewardData()
				
	/// <summary>
	/// Five bonus amounts come from the odd positions 3 to 11, and the even slots 2 to 10 are
	/// unread.
	/// </summary>
	private static VipDailyRewardData CreateVipDailyRewardData( string line ) {
		VipDailyRewardData value = new VipDailyRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.title = saArray[i];break;
				case  3: value.bonusAmount_1 = int.Parse(saArray[i]);break;
				case  5: value.bonusAmount_2 = int.Parse(saArray[i]);break;
				case  7: value.bonusAmount_3 = int.Parse(saArray[i]);break;
				case  9: value.bonusAmount_4 = int.Parse(saArray[i]);break;
				case  11: value.bonusAmount_5 = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateVipDailyRewardData()
				
	/// <summary>
	/// Keyed by an int vipLevel. Position 34 is the only unread slot between 0 and 37. Positions 4
	/// to 33 are thirty int columns, and 1 to 3 and 35 to 37 are text.
	/// </summary>
	private static VipData CreateVipData( string line ) {
		VipData value = new VipData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.vipLevel = int.Parse(saArray[i]);break;
				case  1: value.vipName = saArray[i];break;
				case  2: value.photoAtalsId = saArray[i];break;
				case  3: value.photoAssetId = saArray[i];break;
				case  4: value.exp = int.Parse(saArray[i]);break;
				case  5: value.buyWPCount = int.Parse(saArray[i]);break;
				case  6: value.maxDailyLimitMissionTimes = int.Parse(saArray[i]);break;
				case  7: value.dailyResetMissionTimes = int.Parse(saArray[i]);break;
				case  8: value.buyAPCount = int.Parse(saArray[i]);break;
				case  9: value.buyMoneyCount = int.Parse(saArray[i]);break;
				case  10: value.maxArenaPoint = int.Parse(saArray[i]);break;
				case  11: value.buyArenaPointCount = int.Parse(saArray[i]);break;
				case  12: value.arenaSpeedUp = int.Parse(saArray[i]);break;
				case  13: value.vipStore = int.Parse(saArray[i]);break;
				case  14: value.friendMaxUp = int.Parse(saArray[i]);break;
				case  15: value.emoticon = int.Parse(saArray[i]);break;
				case  16: value.loudSpeakerTime = int.Parse(saArray[i]);break;
				case  17: value.fourLeafCloverCount = int.Parse(saArray[i]);break;
				case  18: value.angelEyeSliverCoinLoss = int.Parse(saArray[i]);break;
				case  19: value.angelEyeRobberyTimes = int.Parse(saArray[i]);break;
				case  20: value.angelEyeSliverCoinMineCount = int.Parse(saArray[i]);break;
				case  21: value.angelEyePurifyPartnerAmount = int.Parse(saArray[i]);break;
				case  22: value.trialTowerSearchTime = int.Parse(saArray[i]);break;
				case  23: value.trialTowerRewardPlusTime = int.Parse(saArray[i]);break;
				case  24: value.maxInfiniteTicket = int.Parse(saArray[i]);break;
				case  25: value.buyInfiniteTicketCount = int.Parse(saArray[i]);break;
				case  26: value.infiniteRevivalTimes = int.Parse(saArray[i]);break;
				case  27: value.storeRefreshCount = int.Parse(saArray[i]);break;
				case  28: value.hardMissionResetTimes = int.Parse(saArray[i]);break;
				case  29: value.raidsTenTimes = int.Parse(saArray[i]);break;
				case  30: value.autoFight = int.Parse(saArray[i]);break;
				case  31: value.cooperationTicketMax = int.Parse(saArray[i]);break;
				case  32: value.cooperationSupportTimesMax = int.Parse(saArray[i]);break;
				case  33: value.cooperationBuyTicketCount = int.Parse(saArray[i]);break;
				case  35: value.className = saArray[i];break;
				case  36: value.vipContent = saArray[i];break;
				case  37: value.vipAllContent = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateVipData()
				
	/// <summary>
	/// Five item amounts, each followed by an int hightLight column, at 3/4, 6/7, 9/10, 12/13 and
	/// 15/16. Slots 2, 5, 8, 11 and 14 are unread, and two int price columns close the row.
	/// </summary>
	private static VipRewardData CreateVipRewardData( string line ) {
		VipRewardData value = new VipRewardData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.vipLevel = int.Parse(saArray[i]);break;
				case  1: value.name = saArray[i];break;
				case  3: value.itemAmount_1 = int.Parse(saArray[i]);break;
				case  4: value.hightLight_1 = int.Parse(saArray[i]);break;
				case  6: value.itemAmount_2 = int.Parse(saArray[i]);break;
				case  7: value.hightLight_2 = int.Parse(saArray[i]);break;
				case  9: value.itemAmount_3 = int.Parse(saArray[i]);break;
				case  10: value.hightLight_3 = int.Parse(saArray[i]);break;
				case  12: value.itemAmount_4 = int.Parse(saArray[i]);break;
				case  13: value.hightLight_4 = int.Parse(saArray[i]);break;
				case  15: value.itemAmount_5 = int.Parse(saArray[i]);break;
				case  16: value.hightLight_5 = int.Parse(saArray[i]);break;
				case  17: value.originPrice = int.Parse(saArray[i]);break;
				case  18: value.sellPrice = int.Parse(saArray[i]);break;
			} // switch
		} // for
		return value;
	} // CreateVipRewardData()
				
	/// <summary>
	/// Positions 0 to 23, consecutive. left, right and speaker are long, admissionSpeed and
	/// exitSpeed are float, and the asset and text columns are copied verbatim.
	/// </summary>
	private static StoryData CreateStoryData( string line ) {
		StoryData value = new StoryData();
		string[] saArray = line.Split(new[]{'\x1F'});
		for(int i = 0; i < saArray.Length; i++) {
			if (string.IsNullOrEmpty(saArray[i]) || saArray[i].ToLower().Equals("null")) {continue;}
			switch(i) {
				case  0: value.id = long.Parse(saArray[i]);break;
				case  1: value.bg = saArray[i];break;
				case  2: value.sceneEffect = saArray[i];break;
				case  3: value.left = long.Parse(saArray[i]);break;
				case  4: value.right = long.Parse(saArray[i]);break;
				case  5: value.speaker = long.Parse(saArray[i]);break;
				case  6: value.specailName = saArray[i];break;
				case  7: value.admissions = saArray[i];break;
				case  8: value.admissionDirection = int.Parse(saArray[i]);break;
				case  9: value.admissionSpeed = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  10: value.exits = saArray[i];break;
				case  11: value.exitDirection = int.Parse(saArray[i]);break;
				case  12: value.exitSpeed = float.Parse(saArray[i], CultureInfo.InvariantCulture);break;
				case  13: value.textBg = int.Parse(saArray[i]);break;
				case  14: value.text = saArray[i];break;
				case  15: value.expression = int.Parse(saArray[i]);break;
				case  16: value.mood = int.Parse(saArray[i]);break;
				// The @ prefix lets the member named dynamic be written as an identifier; it does
				// not change the member, which receives an int.
				case  17: value.@dynamic = int.Parse(saArray[i]);break;
				case  18: value.extraEffect = saArray[i];break;
				case  19: value.extraEffectType = int.Parse(saArray[i]);break;
				case  20: value.otherExpression = int.Parse(saArray[i]);break;
				case  21: value.music = saArray[i];break;
				case  22: value.sceneSound = saArray[i];break;
				case  23: value.charSound = saArray[i];break;
			} // switch
		} // for
		return value;
	} // CreateStoryData()
				
}
