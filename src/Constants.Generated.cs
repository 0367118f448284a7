/*
 * Holds the client's shared constants in nested classes and enums under one Constants class: scene
 * and view asset names, address templates, key strings, numeric codes for game types and states,
 * sound and sprite names, and item ids. Most members are compile-time const values, which C#
 * copies into every caller at build time, so a change reaches another assembly only when that
 * assembly is rebuilt. The ItemId and AngelEyeConst properties, and InfiniteBattle.BattleRound,
 * instead call ParameterData.Find on every read, so their values come from that table at call time
 * and nothing here caches them. A few static helpers sort kacha type codes into families or pick a
 * daily asset from the local clock.
 */
using System;

public class Constants
{
	/// <summary>
	/// Compared as text, so a setting matches only when it holds exactly these two characters; the
	/// number -1 stored in some other form, an empty string or null does not equal it.
	/// </summary>
	public const string EmptyStringInSettings = "-1";
	public const string HomepageSceneName = "HOMEPAGE_SCENE_NAME";
	public const string ArenaSystemSceneName = "ArenaSystemTemp";
	public const string ArenaTopSceneName = "ArenaMap";
	public const string ArenaResultSceneName = "Arenafightmap";
	public const int DailyRefreshTime = 0;

	/// <summary>
	/// Plain string identifiers; nothing at build time checks that a scene with a matching name
	/// exists, so a rename on either side shows up only at run time.
	/// </summary>
	public class SceneName
	{
		public const string SoftupdateScene = "SoftupdateScene";
		public const string GameMainScene = "GameMainScene";
		public const string LogoScene = "LogoScene";
		public const string EmptySceneName = "EmptyScene";
	}

	/// <summary>
	/// Templates for string.Format. The five server-list templates each take two arguments, {0}
	/// filling a folder in the path and {1} a prefix of the file name; HAMI takes three; the rest
	/// have no placeholders. Formatting with fewer arguments than the highest placeholder needs
	/// throws FormatException.
	/// </summary>
	public class Url
	{
		public const string CDN = "https://cdn.game-client.example";
		public const string VERSION_INFO = "https://cdn.game-client.example/server-list/{0}/{1}_VersionInfo.txt";
		public const string SERVER_INFO = "https://cdn.game-client.example/server-list/{0}/{1}_ServerInfo.txt";
		public const string ANNOUNCEMENT = "https://cdn.game-client.example/server-list/{0}/{1}_Announcement.txt";
		/// <summary>
		/// PROVISION_MD5 and PROVISION differ only in file extension, so the same folder and prefix
		/// arguments give a hash file and a text file side by side.
		/// </summary>
		public const string PROVISION_MD5 = "https://cdn.game-client.example/server-list/{0}/{1}_terms.md5";
		public const string PROVISION = "https://cdn.game-client.example/server-list/{0}/{1}_terms.txt";
		public const string BAHAMUT = "https://forum.gamer.com.tw/A.php?bsn=29156";
		public const string WebLoginHost = "https://login.game-client.example/";
		public const string SoftUpdate = "https://update.game-client.example";
		/// <summary>
		/// The three arguments fill the account, gs_id and redeem_code query values in that order;
		/// string.Format inserts them as given, with no URL escaping, so any escaping has to happen
		/// before the call.
		/// </summary>
		public const string HAMI = "https://hami.game-client.example/response_logon.jsp?account={0}&gs_id={1}&redeem_code={2}";
	}

	/// <summary>
	/// Fixed key strings; changing one makes any lookup by the new text miss data written under the
	/// old one.
	/// </summary>
	public class Key
	{
		public const string PROVISION_HASH = "provision_hash";
		public const string LOGIN_ACCOUNT = "login_account";
		public const string LAST_LOGIN_SERVER = "last_login_server";
		public const string CURRENTCOIN = "CurrentCoin";
		public const string OP_VIDEO = "op_video";
		public const string FULL_SOFTUPDATE = "full_softupdate";
		public const string I18N = "i18n";
		public const string SE_MUTE = "se_mute";
		public const string BGM_MUTE = "bgm_mute";
	}

	/// <summary>
	/// Floats on a scale where ONE_MINUTE is 60, so THREE_MINUTE is 3 × 60 = 180 and TEN_MINUTE is
	/// 10 × 60 = 600; MINUSSTAR is one less than ONE_MINUTE.
	/// </summary>
	public class BattleTime
	{
		public const float MINUSSTAR = 59;
		public const float ONE_MINUTE = 60;
		public const float THREE_MINUTE = 180;
		public const float FIVE_MINUTE = 300;
		public const float TEN_MINUTE = 600;
	}

	public class BattleUI
	{
		public const string DIE = "Die";
	}

	/// <summary>
	/// Codes start at 1, and ItemDataLockType below uses the same numbers for Soldier, Archer and
	/// Magician, adding Common at 0.
	/// </summary>
	public class ParacleteType
	{
		public const int Soldier = 1;
		public const int Archer = 2;
		public const int Magician = 3;
	}

	/// <summary>
	/// No element is 0, so an int field left at its default matches none of these codes.
	/// </summary>
	public class ElementType
	{
		public const int Earth = 1;
		public const int Water = 2;
		public const int Fire = 3;
		public const int Wind = 4;
	}

	public class SkillTrigger
	{
		public const int CurrentTarget = 1;
		public const int NoneSpecified = 2;
		public const int OurTeam = 3;
	}

	/// <summary>
	/// The codes are not in declared order: TeachingMonster is 8 and StandardMonster 9, and 7 has
	/// no name, so a range test such as value &lt;= 6 covers only the first six classes.
	/// </summary>
	public class MonsterClass
	{
		public const int NormalMonster = 1;
		public const int EliteMonster = 2;
		public const int Boss = 3;
		public const int EventBoss = 4;
		public const int CobattleBoss = 5;
		public const int TrashMonster = 6;
		public const int StandardMonster = 9;
		public const int TeachingMonster = 8;
	}

	/// <summary>
	/// Item ids from two sources. Most getters call ParameterData.Find with a ParameterEnum key on
	/// each read; CONTRIBUTION_POINT and LEAGUE both pass COIN_ID_LEAGUE and so return the same id.
	/// MONEY_KACHA_TICKET and CHATROOM_LOUDSPEAKER are const and get compiled into callers, while
	/// the last four getters return literals as properties, so changing those needs a rebuild of
	/// this assembly only.
	/// </summary>
	public class ItemId
	{
		public static long NULLITEM
		{
			get { return ParameterData.Find(ParameterEnum.NULLITEM); }
		}

		public static long MONEY
		{
			get { return ParameterData.Find(ParameterEnum.COIN_ID_SILVER); }
		}

		public static long SHOP_COIN
		{
			get { return ParameterData.Find(ParameterEnum.COIN_ID_DIAMOND); }
		}

		public static long ACTION_POINT
		{
			get { return ParameterData.Find(ParameterEnum.POINT_ID_AP); }
		}

		public static long TALENT_POINT
		{
			get { return ParameterData.Find(ParameterEnum.POINT_ID_TP); }
		}

		public static long FRIEND_POINT
		{
			get { return ParameterData.Find(ParameterEnum.COIN_ID_FRIENDSHIP); }
		}

		public static long PVP_COIN
		{
			get { return ParameterData.Find(ParameterEnum.POINT_ID_BP); }
		}

		public static long CONTRIBUTION_POINT
		{
			get { return ParameterData.Find(ParameterEnum.COIN_ID_LEAGUE); }
		}

		public static long CD_CLEAR_TICKET
		{
			get { return ParameterData.Find(ParameterEnum.TICKET_ID_CD_CLEAR); }
		}

		public static long CHALLENGE_TICKET
		{
			get { return ParameterData.Find(ParameterEnum.TICKET_ID_CHALLENGE); }
		}

		public static long RAID_TICKET
		{
			get { return ParameterData.Find(ParameterEnum.TICKET_ID_RAIDS); }
		}

		public static long EXPAND_TICKET
		{
			get { return ParameterData.Find(ParameterEnum.TICKET_ID_OPENING); }
		}

		public static long NORMAL_KACHA_TICKET
		{
			get { return ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_GASHAPON); }
		}

		public static long ACTIVITY_KACHA_TICKET
		{
			get { return ParameterData.Find(ParameterEnum.TICKET_ID_ACTIVITIES_GASHAPON); }
		}

		public static long STORE_REFRESH_TICKET
		{
			get { return ParameterData.Find(ParameterEnum.COIN_ID_REFRESH_SHOP_TICKET); }
		}

		public static long CLOVER
		{
			get { return ParameterData.Find(ParameterEnum.TICKET_ID_CLOVER); }
		}

		/// <summary>
		/// Fixed here instead of read from ParameterData, so it keeps this number whatever the
		/// parameter table holds.
		/// </summary>
		public const long MONEY_KACHA_TICKET = 1703000027;

		public static long COMMON_CRYSTAL
		{
			get { return ParameterData.Find(ParameterEnum.TICKET_ID_GENERIC_CRYSTAL); }
		}

		public static long INFINITE_TICKET
		{
			get { return ParameterData.Find(ParameterEnum.POINT_ID_IP); }
		}

		public static long ANGEL_EYE_GOLD_CHEST_KEY
		{
			get { return ParameterData.Find(ParameterEnum.ANGEL_EYE_CHEST_KEY_ID); }
		}

		public static long HONOR_COIN
		{
			get { return ParameterData.Find(ParameterEnum.COIN_ID_HONOR); }
		}

		public static long TRIAL_COIN
		{
			get { return ParameterData.Find(ParameterEnum.COIN_ID_TRIAL); }
		}

		public static long PURIFY
		{
			get { return ParameterData.Find(ParameterEnum.COIN_ID_PURIFY); }
		}

		public static long LP_ITEM_ID
		{
			get { return ParameterData.Find(ParameterEnum.POINT_ID_LP); }
		}

		public static long LEAGUE
		{
			get { return ParameterData.Find(ParameterEnum.COIN_ID_LEAGUE); }
		}

		public const long CHATROOM_LOUDSPEAKER = 1701001016;

		public static long ArenaPointAddItem
		{
			get { return 1701001055; }
		}

		public static long InfinitePointAddItem
		{
			get { return 1701001056; }
		}

		public static long CobattleTicketItem
		{
			get { return 1700000029; }
		}

		public static long CobattleSupportTicketItem
		{
			get { return 1700000030; }
		}
	}

	/// <summary>
	/// Once is 1 and Always is -1; the two values differ in sign as well as size, so a test for a
	/// positive value picks out Once only.
	/// </summary>
	public class PacketHandlerType
	{
		public const int Once = 1;
		public const int Always = -1;
	}

	/// <summary>
	/// The named read states start at 2; 0 and 1 have no name here. MAIL_CRITCAL (45) and
	/// Mail_Max_Value (50) are plain numbers five apart, not read states.
	/// </summary>
	public class MailState
	{
		public const int ReadYet = 2;
		public const int ReadNotReceive = 3;
		public const int ReadReceive = 4;
		public const int MAIL_CRITCAL = 45;
		public const int Mail_Max_Value = 50;
	}

	/// <summary>
	/// System is 0, so an int field that was never set reads as System.
	/// </summary>
	public class MailFrom
	{
		public const int System = 0;
		public const int GameManager = 1;
	}

	/// <summary>
	/// Declared as long with the L suffix; the value fits in an int as well, but the long type
	/// decides which overloads and comparisons callers get.
	/// </summary>
	public class KingdomId
	{
		public const long SPECIAL = 1099999999L;
	}

	/// <summary>
	/// Each int getter runs the ParameterData value through Convert.ToInt32, which throws
	/// OverflowException when the value lies outside the int range. SPEED_UP_TIME_UNIT uses
	/// Convert.ToSingle instead, which does not throw but keeps whole numbers exact only up to
	/// 16,777,216 (2^24).
	/// </summary>
	public class AngelEyeConst
	{
		public static int START_CLEANSING_COST_AMOUNT
		{
			get { return Convert.ToInt32(ParameterData.Find(ParameterEnum.ANGEL_EYE_PURIFY_TICKET_COST)); }
		}

		public static int CLEANSING_LV
		{
			get { return Convert.ToInt32(ParameterData.Find(ParameterEnum.ANGEL_EYE_PURIFY_PARTNER_REQUIREMENT_LV)); }
		}

		public static int SPEED_UP_SHOP_COIN_COST_UNIT
		{
			get { return Convert.ToInt32(ParameterData.Find(ParameterEnum.ANGEL_EYE_QUICKEN_PURIFY_DIAMOND_COST)); }
		}

		public static int SPEED_UP_TICKET_COST_UNIT
		{
			get { return Convert.ToInt32(ParameterData.Find(ParameterEnum.ANGEL_EYE_QUICKEN_PURIFY_TICKET_COST)); }
		}

		public static float SPEED_UP_TIME_UNIT
		{
			get { return Convert.ToSingle(ParameterData.Find(ParameterEnum.ANGEL_EYE_QUICKEN_PURIFY_TIME)); }
		}

		/// <summary>
		/// The key count is a build-time const, while the diamond price beside it comes from the
		/// parameter table on each read.
		/// </summary>
		public const int GOLD_CHEST_OPEN_NEED_KEY_AMOUNT = 1;
		public static int GOLD_CHEST_OPEN_NEED_SHOP_COIN_AMOUNT
		{
			get { return Convert.ToInt32(ParameterData.Find(ParameterEnum.ANGEL_EYE_CHEST_KEY_PRICE)); }
		}

		public const string AttackTeamKey = "AngelEyeAttackTeam";
		public const string Sound_StartCleansing = "se_age_start";
		public const string Sound_CleansingFinish = "se_age_finish";
		public const string Sound_CleansingResult_001 = "se_age_event1";
		public const string Sound_CleansingResult_002 = "se_age_event2";
		public const string Sound_CleansingResult_003 = "se_age_event3";
	}

	public class MissionPlayerPrefs
	{
		/// <summary>
		/// Grouped by hundreds: 0 to 5 for the base lists, 100 to 103 for daily ones and 200 to 209
		/// for activity ones. The first five activity values are the base value plus 200 (Master 0
		/// to ActivityMaster 200, ExploreHard 4 to ActivityExploreHard 204); from 205 that offset
		/// no longer holds, and 208 has no name.
		/// </summary>
		public enum MissionListType
		{
			Master = 0,
			Fetter = 1,
			Character = 2,
			ExploreNormal = 3,
			ExploreHard = 4,
			Monster = 5,
			Daily = 100,
			DailyExploreNormal = 101,
			DailyTime = 102,
			DailyExploreHard = 103,
			ActivityMaster = 200,
			ActivityFetter = 201,
			ActivityCharacter = 202,
			ActivityExploreNormal = 203,
			ActivityExploreHard = 204,
			ActivityDaily = 205,
			ActivityDailyExploreNormal = 206,
			ActivityDailyTime = 207,
			ActivityLimitedPartner = 209,
		}

		/// <summary>
		/// Format with a literal 00 before {0}: argument 3 gives ImgEventTltle_003, while 12 gives
		/// ImgEventTltle_0012, so only single-digit arguments produce three digits.
		/// </summary>
		public const string IMG_MISSION_TYPE = "ImgEventTltle_00{0}";
		/// <summary>
		/// One literal 0 before the placeholder: 5 gives ImgMissionIcon_05 and 12 gives
		/// ImgMissionIcon_012.
		/// </summary>
		public const string IMG_MISSION_ICON = "ImgMissionIcon_0{0}";
		public const string LAST_NODE_ID = "LastNodeId";
		public const string LAST_SMALL_NODE_ID = "LastSmallNodeId";
		public const string LAST_COUNTRY_ID = "LastCountryId";
		public const string IS_CHAPTER_FINISH = "IsChapterFinish";
		public const string IS_OPENING_CHAPTER_FINISH = "IsOpeningChapterFinish";
		public const string IS_FINGER_TIP_OPEN = "IsFingerTipOpen";
		public const string IS_COUNTRY_OPEN = "IsCountryOpen";
		public const string IS_MISSIONLIST_REMIND = "IsMissionListRemind";
		public const string IS_ROAD_OPEN = "IsRoadOpen";
		public const string IS_MASTER_OPEN = "IsMasterOpen";
		public const string IS_MISSION_LIST_MESSAGE_OPEN = "IsMissionListMessageOpen";
		public const string IS_KINGDOM_BUTTON_REMIND_OPEN = "IsKingdomButtonRemindOpen";
		public const string IS_MASTER_TAG_MOVE = "IsMasterTagMove";
		public const string IS_MISSION_MOVE_OUT = "IsMissionMoveOut";
		public const string IS_MISSION_LIST_TIP_OPEN = "IsMissionListTipOpen";
		public const float MISSION_MOVE_OUT_SPEED = 0.6f;
		public const string IMG_MISSION_LIST_STORY = "ImgStoryList";
		public const string IMG_MISSION_LIST_BATTLE = "ImgBattleList";
		public const string IMG_MISSION_LIST_STORY_MASK = "ImgStoryListMask";
		public const string IMG_MISSION_LIST_BATTLE_MASK = "ImgBattleListMask";
		public const int DAILY_STATE_INVALID = 0;
		public const int DAILY_STATE_VALID = 1;
		/// <summary>
		/// The FIND_COUNTRY_TYPE and DAILY_TYPE sets agree only at 0: the activity value is 2 in
		/// the first set and 1 in the second, so a value from one set cannot stand in for the
		/// other.
		/// </summary>
		public const int FIND_COUNTRY_TYPE_NORMAL = 0;
		public const int FIND_COUNTRY_TYPE_DAILY = 1;
		public const int FIND_COUNTRY_TYPE_ACTIVITY = 2;
		public const int DAILY_TYPE_NORMAL = 0;
		public const int DAILY_TYPE_ACTIVITY = 1;
		public const string IMG_MISSION_TYPE_BATTLE = "ImgBattle";
		public const string IMG_MISSION_TYPE_STORY = "ImgBook";
		public const string IMG_ARROW_UP = "ImgListArrow01";
		public const string IMG_ARROW_DOWN = "ImgListArrow02";
		public const string IMG_MISSION_BG_MAIN = "ImgListFrame01";
		public const string IMG_MISSION_BG_BRANCH = "ImgListFrame02";
		public const string IMG_MISSION_BG_NORMAL = "ImgListFrame03";
		public const string IMG_MISSION_TITLE_BG_MAIN = "ImgListFrame04";
		public const string IMG_MISSION_TITLE_BG_BRANCH = "ImgListFrame05";
		public const string IMG_MISSION_TITLE_BG_NORMAL = "ImgListFrame06";

		/// <summary>
		/// Indexes the seven-entry list by DayOfWeek, whose int values run from Sunday = 0 to
		/// Saturday = 6, so every day falls inside the array; on a Wednesday the index is 3 and the
		/// result is Char2DLive2D_004. DateTime.Now reads the device's local clock and time zone,
		/// so the pick changes at local midnight and follows any change to the device time.
		/// </summary>
		public static string GetDailyLive2dAsset()
		{
			int dayOfWeekIndex = (int)DateTime.Now.DayOfWeek;
			return DAILY_LIVE2D_ASSET[dayOfWeekIndex];
		}

		/// <summary>
		/// Builds a new array on every read, so a caller that writes into the returned array
		/// changes only its own copy. The list must keep seven entries for GetDailyLive2dAsset;
		/// with fewer, the later weekdays would throw IndexOutOfRangeException. Friday (5) and
		/// Saturday (6) map to the same asset.
		/// </summary>
		private static string[] DAILY_LIVE2D_ASSET
		{
			get
			{
				string[] dailyLive2dAsset = {
					"Char2DLive2D_001", "Char2DLive2D_002", "Char2DLive2D_003", "Char2DLive2D_004", "Char2DLive2D_006", "Char2DLive2D_025", "Char2DLive2D_025"
				};
				return dailyLive2dAsset;
			}
		}
	}
	/// <summary>
	/// ItemData.type values, under the table's upper-case names and the names the bag windows use;
	/// the bag windows cast an item's int type to it.
	/// </summary>
	public enum ItemType
	{
		COIN = 0,
		POINT = 1,
		DROP_ITEM = 2,
		GEM = 3,
		MATERIAL = 4,
		EXP = 5,
		SLICE_PARTNER = 6,
		TALENT_CRYSTAL = 7,
		EQUIPMENT = 8,
		SLICE_EQUIPMENT = 9,
		TREASURE = 10,
		SLICE_TREASURE = 11,
		HOLY_TREASURE = 12,
		SLICE_PET = 13,
		TICKET = 14,
		EFFECT = 15,
		GOODS = 16,
		/// <summary>
		/// 17 and 18 have no name; casting either to ItemType still succeeds, but Enum.IsDefined
		/// returns false for it.
		/// </summary>
		ACTIVITY_ITEM = 19,
		ACTIVITY_TICKET = 20,
		/// <summary>
		/// From here on every name repeats an earlier value, so Enum.ToString and the debugger may
		/// show any one of the names for a number, for example 6 for SLICE_PARTNER, Partner or
		/// Fragment; compare by value, not by name text. ActivityTicket is 14, the same as TICKET,
		/// while ACTIVITY_TICKET is 20.
		/// </summary>
		Gem = 3,
		Material = 4,
		Exp = 5,
		Partner = 6,
		Fragment = 6,
		TalentCrystal = 7,
		TalentJade = 7,
		Ticket = 14,
		ActivityTicket = 14,
		UseEffect = 15,
		Special = 15,
		Goods = 16,
		Gift = 16,
		ActivityInviteTicket = 19,
		ActivityOptionalTicket = 20,
	}

	/// <summary>
	/// ItemData.effect: what using an item does. ApRecover and AddAp are one effect, as are
	/// Megaphone and AddLP (chat tickets) and LeagueUse and AddLeaguePoint; the values 6, 18, 22
	/// and 23 are those BagService.UseItemSuccess and PackItemContent take.
	/// </summary>
	public enum ItemEffect
	{
		None = 0,
		AddAp = 1,
		ApRecover = 1,
		AddCoin = 2,
		AddHonor = 3,
		AddRenown = 4,
		AddLP = 6,
		Megaphone = 6,
		AddLeaguePoint = 22,
		LeagueUse = 22,
		/// <summary>
		/// Declared order is not numeric: Chest (18) comes before Reward (8) and DemandBox (23),
		/// and numbers such as 5, 7 and 9 have no name, so casting one of them gives an unnamed
		/// value.
		/// </summary>
		Chest = 18,
		Reward = 8,
		DemandBox = 23,
		Mission = 10,
		AchievementMission = 11,
	}

	/// <summary>
	/// Positions of a mine's guarders (Guarder.locate), from left to right.
	/// </summary>
	public enum MINE_GUARDER_LOCATE
	{
		Left = 0,
		Right = 1,
	}

	/// <summary>
	/// Indexes of the guarder selectors of the mine guard pane.
	/// </summary>
	public enum MINE_MODIFY_GUARDER_LOCATE
	{
		/// <summary>
		/// Same numbers as MINE_GUARDER_LOCATE, so a cast from one enum to the other keeps Left as
		/// Left and Right as Right.
		/// </summary>
		Left = 0,
		Right = 1,
	}

	/// <summary>
	/// Lose is 0, so an int result that was never set reads as a loss.
	/// </summary>
	public class BattleResultType
	{
		public const int Lose = 0;
		public const int Win = 1;
	}

	/// <summary>
	/// Several asset names differ from their constant names (MISSION_STAGE_VIEW is Stage,
	/// PARTNER_SYSTEM is PartnerSystemVer3, HOMEPAGE_VIEW is Homepage), so when tracing an asset,
	/// search by the string value as well as by the constant.
	/// </summary>
	public class ViewAssetID
	{
		public const string LOGIN_VIEW = "LoginView";
		public const string HOMEPAGE_VIEW = "Homepage";
		public const string MISSION_COUNTRY_VIEW = "MissionCountryView";
		public const string MISSION_ACTIVITY_VIEW = "MissionActivityView";
		public const string MISSION_DAILY_VIEW = "MissionDailyView";
		public const string MISSION_STAGE_VIEW = "Stage";
		public const string MISSION_LIST_VIEW = "MissionList";
		public const string BATTLE_ADJUST_SYSTEM_VIEW = "BattleAdjustSystem";
		public const string BATTLE_VIEW = "BattleView";
		public const string COBATTLE_VIEW = "CoBattleView";
		public const string BATTLE_REPORT_VIEW = "BattleReportView";
		public const string COBATTLE_REPORT_VIEW = "CobattleBattleReportView";

		public const string ANGEL_EYE_BOSS_BATTLE_VIEW = "AngelEyeBossBattleViewTop";
		public const string ANGEL_EYE_BOSS_BATTLE_REPORT_VIEW = "AngelEyeBossBattleReportViewTop";

		public const string TEAMUP_VIEW = "TeamUpView";
		public const string FRIEND_SYSTEM_VIEW = "FriendSystemUI";
		public const string STORY_VIEW = "StorySystem";
		public const string ALBUM_STORY_VIEW = "AlbumStorySystem";
		public const string KACHA_SYSTEM = "KachaSystem";
		public const string ACCOUNT_INFO = "AccountNewsView";
		public const string INVITE_CODE = "InviteNumberView";
		public const string ACHIEVEMENT_SYSTEM = "AchievementSystem";
		public const string ACTIVITY_SYSTEM = "ActivitySystem";
		public const string PARTNER_SYSTEM = "PartnerSystemVer3";
		public const string CHARTS_SYSTEM = "ChartsSystem";
		public const string ARENA_SYSTEM = "ArenaView";
		public const string ALBUM_VIEW = "AlbumView";
		public const string ARENA_BATTLE_VIEW = "ArenaBattleView";
		public const string TRIAL_TOWER_VIEW = "TrialTowerView";
		public const string TRIAL_TOWER_BATTLE_VIEW = "TrialTowerBattleViewTopNew";
		public const string STORE_SYSTEM = "StoreSystem";
		public const string INFINITE_VIEW = "InfiniteView";
		public const string INFINITE_BATTLE_VIEW = "InfiniteBattleViewTop";
		public const string INFINITE_EMPTY_VIEW = "InfiniteEmptyView";
		public const string HOMEPAGE_EQUIP_SYSTEM = "HomepageEquipSystem";
		public const string TUTORIAL_BATTLE_VIEW = "BattleTutorialViewTopNew";
		public const string BATTLE_ADVANCED_VIEW = "BattleAdvancedViewTop";
		public const string HOMEPAGE_TREASURE_SYSTEM = "TreasureSystemEntrance";
		public const string IAP_STORE_VIEW = "IAPStoreSystem";
		public const string LEAGUE_VIEW = "LeagueView";
		public const string LEAGUE_BATTLE_VIEW = "LeagueBattleView";
		public const string LEAGUE_PVE_BATTLE_VIEW = "LeaguePVEBattleViewTop";
		public const string LEAGUE_PVP_BATTLE_VIEW = "LeaguePVPBattleViewTop";
		public const string SMELT_SYSTEM_VIEW = "SmeltSystem";
		public const string EQUIP_WAREHOUSE_VIEW = "EquipWarehouseSystem";
		public const string ACTIVITY_MIX_ENTRANCE = "ActivityMixEntrance";
		public const string COBATTLE_SYSTEM = "CobattleSystem";
	}

	public class PartnerSystemConstant
	{
		public const string StarIconSpriteName = "ImgClearingStarActive";
		public const string BlackStarIconSpriteName = "ImgClearingStarNormal";
		public const string LastAchieveStarCollectionSumPrefKey = "LastAchieveStarCollectionSum";
		/// <summary>
		/// One key string per sort level, primary, secondary and third, each stored separately.
		/// </summary>
		public const string PrimarySortTypePrefKey = "PrimaryPartnerSystemSortType";
		public const string SecondarySortTypePrefKey = "SecondaryPartnerSystemSortType";
		public const string ThirdSortTypePrefKey = "ThirdPartnerSystemSortType";
		public const string DefaultHeroIconName = "ImgHeroIcon_000";
	}

	/// <summary>
	/// Inviting is 0, so an unset status reads as an invitation sent rather than as no relation.
	/// </summary>
	public class FriendSystemConstant
	{
		public const int FriendStatus_Inviting = 0;
		public const int FriendStatus_InviteMe = 1;
		public const int FriendStatus_IsFriend = 2;
		public const string PlayerPrefs_PrevFriendList = "PrevFriendList";
	}

	/// <summary>
	/// Types run from 1 to 4 and reward states from 0 to 2; Reward_Cannot is 0, so an unset state
	/// reads as not claimable.
	/// </summary>
	public class FacebookFriendConstant
	{
		public const int Type_Register = 1;
		public const int Type_FriendCount = 2;
		public const int Type_FriendCountLevel = 3;
		public const int Type_FriendNewCountLevel = 4;
		public const int Reward_Cannot = 0;
		public const int Reward_Can = 1;
		public const int Reward_Already = 2;

		public const string REWARD_COUNT_KEY = "COMMUNITY_REWARD_COUNT_KEY";
		public const string IS_FIRST_TIME_KEY = "IS_FIRST_TIME_KEY";
	}

	/// <summary>
	/// Contiguous from 1 to 12, so an array indexed directly by these codes needs 13 slots, or the
	/// index must be shifted down by one.
	/// </summary>
	public class PartnerBaseAbilities
	{
		public const int physicalAtk = 1;
		public const int magicAtk = 2;
		public const int physicalDef = 3;
		public const int magicDef = 4;
		public const int cri = 5;
		public const int atkSpeed = 6;
		public const int hit = 7;
		public const int dodge = 8;
		public const int hp = 9;
		public const int spMax = 10;
		public const int moveSpeed = 11;
		public const int resistant = 12;
	}

	public class KachaPlayerPrefs
	{
		/// <summary>
		/// KachaDoubleActivity.isDeafult: a new activity, or the default one.
		/// </summary>
		public enum ActivityType
		{
			New = 0,
			Default = 1,
		}

		public enum KachaClientType
		{
			ActivityTime = 0,
			EquipCoin = 1,
			CharactorCoin = 2,
			Friend = 3,
		}

		/// <summary>
		/// Several codes are Really and False pairs within one family, such as ActivityReally 6 and
		/// ActivityFalse 7, or ShopCoinBaseReally 8 and ShopCoinBaseFalse 9. The Is...Kacha helpers
		/// below group these ints by family, and one code can belong to more than one group.
		/// </summary>
		public enum KachaType
		{
			Special = 0,
			Activity = 1,
			ShopCoinBase = 2,
			Money = 3,
			FriendBase = 4,
			First = 5,
			ActivityReally = 6,
			ActivityFalse = 7,
			ShopCoinBaseReally = 8,
			ShopCoinBaseFalse = 9,
			ShopCoinReally = 10,
			ShopCoinFalse = 11,
			FriendActivity = 12,
			EquipBase = 13,
			EquipShopCoinBaseReally = 14,
			EquipShopCoinBaseFalse = 15,
			EquipActivityReally = 16,
			EquipActivityeFalse = 17,
		}

		/// <summary>
		/// Three-step status: 0, then 1, then 2 for FINISH; a test for YES with == 1 is false once
		/// the status reaches 2.
		/// </summary>
		public const int FIRST_TOPUP_STATUS_NO = 0;
		public const int FIRST_TOPUP_STATUS_YES = 1;
		public const int FIRST_TOPUP_STATUS_FINISH = 2;
		public const int IS_PARTNER_BEFORE = 1;

		/// <summary>
		/// BOTH (3) equals PARTNER | EQUIP (1 | 2) and NONE is 0, so the four values also read as a
		/// two-bit mask.
		/// </summary>
		public const int DOUBLE_ACTIVE_NONE = 0;
		public const int DOUBLE_ACTIVE_PARTNER = 1;
		public const int DOUBLE_ACTIVE_EQUIP = 2;
		public const int DOUBLE_ACTIVE_BOTH = 3;
		/// <summary>
		/// The equip value 4 is the same number as EquipSystemConstants.equipRare_purple.
		/// </summary>
		public const int NUN_COLOR_GOLD_CHAR_RANK = 3;
		public const int NUN_COLOR_GOLD_EQUIP_RARE = 4;

		public const string KACHA_DETAIL = "KachaDetail";
		public const string KACHA_TITLE_IMG_SPECIAL = "ImgKachaTitle_000_01";
		public const string KACHA_TITLE_IMG_ACTIVITY = "ImgTitle_001";
		public const string KACHA_TITLE_IMG_NORMAL = "ImgTitle_002";
		public const string KACHA_TITLE_IMG_EQUIP = "ImgTitle_003";
		public const string KACHA_TITLE_IMG_FRIEND = "ImgTitle_004";
		public const string KACHA_TITLE_IMG_MONEY = "ImgKachaTitle_004_01";

		public const string KACHA_CHAR_DETAIL_GOLD_BG_IMG = "ImgNewsBox_001";
		public const string KACHA_PAGE_BUTTON_GOLD_NORMAL_IMG = "BtnArrowNormal";
		public const string KACHA_PAGE_BUTTON_GOLD_ACTIVE_IMG = "BtnArrowActive";

		public const string KACHA_CHAR_DETAIL_SILVER_BG_IMG = "ImgNewsBox_002";
		public const string KACHA_PAGE_BUTTON_SILVER_NORMAL_IMG = "BtnArrowGNormal";
		public const string KACHA_PAGE_BUTTON_SILVER_ACTIVE_IMG = "BtnArrowGActive";

		public const string EQUIP_JOB_TITLE_IMG_SOLDIER = "ImgTitleSoldier";
		public const string EQUIP_JOB_TITLE_IMG_ARCHER = "ImgTitleShooting";
		public const string EQUIP_JOB_TITLE_IMG_MAGICIAN = "ImgTitleMagic";

		public const int COST_TYPE_ECOIN = 0;
		public const int COST_TYPE_FRIEND = 1;
		public const int COST_TYPE_MONEY = 2;

		public const int KACHA_RESULT_EVER_GET_NO = 0;
		public const int KACHA_RESULT_EVER_GET_YES = 1;
		public const string KACHA_RESULT_ITEM = "ImgTitle003";

		public const string KACHA_VERSION = "KachaVersion";

		public const string tenKacha_Equip_yet = "ImgEquipBlack";
		public const string tenKacha_Equip_full = "ImgEquipLight";
		public const string tenKacha_Partner_yet = "ImgPartnerBlack";
		public const string tenKacha_Partner_full = "ImgPartnerLight";
		public const string tenKacha_PartEquip_yet = "ImgPartnerEquipBlack";
		public const string tenKacha_PartEquip_full = "ImgPartnerEquipLight";

		/// <summary>
		/// Double-activity type codes are 1 for character, 2 for activity and 5 for equip; 3 and 4
		/// have no name here.
		/// </summary>
		public const int Type_of_double_activity_character = 1;
		public const int Type_of_double_activity_equip = 5;

		public const int Type_of_double_activity_activity = 2;
		public const int Double_Activity_Default = 0;
		public const int Double_Activity_Activity = 1;

		public const int Friend_Max_Count = 10;
		public const string Button_Background_Normal_Normal = "BtnKachaGreenNormal";
		public const string Button_Background_Normal_Active = "BtnKachaGreenActive";
		/// <summary>
		/// 9 has no name. Chart_Type_Char and Chart_Type_Equip hold the same numbers as
		/// KachaType.ShopCoinReally and ShopCoinFalse, so check which set a given int comes from.
		/// </summary>
		public const int Chart_Type_All = 8;
		public const int Chart_Type_Char = 10;
		public const int Chart_Type_Equip = 11;

		/// <summary>
		/// True only for 0, so an int type field that was never set also counts as special.
		/// </summary>
		public static bool IsSpecialKacha(int type)
		{
			return type == (int)KachaType.Special;
		}

		/// <summary>
		/// True for 1, 6 and 7. The equip activity codes 16 and 17 are not included here;
		/// IsEquipKacha and IsShowActivityKacha cover them.
		/// </summary>
		public static bool IsActivityKacha(int type)
		{
			switch (type)
			{
				case (int)KachaType.ActivityReally:
				case (int)KachaType.ActivityFalse:
				case (int)KachaType.Activity:
					return true;
			}
			return false;
		}

		/// <summary>
		/// True for 2, 5, 8, 9, 10 and 11, so First (5) counts as shop coin; 10 and 11 also pass
		/// IsShowActivityKacha.
		/// </summary>
		public static bool IsShopCoinKacha(int type)
		{
			switch (type)
			{
				case (int)KachaType.ShopCoinBase:
				case (int)KachaType.First:
				case (int)KachaType.ShopCoinBaseReally:
				case (int)KachaType.ShopCoinBaseFalse:
				case (int)KachaType.ShopCoinReally:
				case (int)KachaType.ShopCoinFalse:
					return true;
			}
			return false;
		}

		/// <summary>
		/// True for 10, 11, 16 and 17. Every code it accepts also passes IsShopCoinKacha or
		/// IsEquipKacha, so when a caller tests in sequence, the order of the checks decides which
		/// branch a code takes.
		/// </summary>
		public static bool IsShowActivityKacha(int type)
		{
			switch (type)
			{
				case (int)KachaType.ShopCoinReally:
				case (int)KachaType.ShopCoinFalse:
				case (int)KachaType.EquipActivityReally:
				case (int)KachaType.EquipActivityeFalse:
					return true;
			}
			return false;
		}

		/// <summary>
		/// True only for 3; no other family includes Money.
		/// </summary>
		public static bool IsMoneyKacha(int type)
		{
			return type == (int)KachaType.Money;
		}

		/// <summary>
		/// True for 4 and 12, the base friend code and the friend activity code.
		/// </summary>
		public static bool IsFriendKacha(int type)
		{
			switch (type)
			{
				case (int)KachaType.FriendBase:
				case (int)KachaType.FriendActivity:
					return true;
			}
			return false;
		}

		/// <summary>
		/// True for each of the five equip codes, 13 to 17.
		/// </summary>
		public static bool IsEquipKacha(int type)
		{
			switch (type)
			{
				case (int)KachaType.EquipBase:
				case (int)KachaType.EquipShopCoinBaseReally:
				case (int)KachaType.EquipShopCoinBaseFalse:
				case (int)KachaType.EquipActivityReally:
				case (int)KachaType.EquipActivityeFalse:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Compares against the chart type constants, not KachaType: 10 or 11 gives true and 8
		/// (Chart_Type_All) gives false. Since 10 and 11 also equal ShopCoinReally and
		/// ShopCoinFalse, passing a kacha type here gives true for those two as well.
		/// </summary>
		public static bool IsActiviting(int type)
		{
			return type == Chart_Type_Char || type == Chart_Type_Equip;
		}
	}

	public class HomepageConstants
	{
		public const int ChangeRankingTime = 10;
		public const string RewardWaitTimeKey = "Homepage_Reward_Wait_Time_Key";
		public const string RewardMonsterAssetId = "BonusMonster_005";
		public const string RewardMonsterRun = "Run";
		public const string RewardMonsterPress = "Beaten";
		public const string ShowBonusCountToday = "BonusCountToday";
		public const string BannerPrefab = "HomepageBanner";
		public const string BannerTagName = "Banner";
		public const string MoveTargetTagName = "AutoMoveTarget";
		public const string ShowMenuAnimatorState = "AnimaArrow";
		public const string HideMenuAnimatorState = "AnimaArrow2";
		public const string HoverSpriteAddName = "Active";
		public const string PanelName = "BtnTitle";
		public const string ShowBannerAnimState = "AnimaBanner";
		public const string HideBannerAnimState = "AnimaBanner2";
		public const string FriendBottomEffect = "loveEffect";
		public const string RewardMonsterBottomEffect = "bonusEffect";
		public const string MenuStateKey = "HOME_MENU_KEY";
		public const string ShowMenuAnimStateQuick = "AnimaArrowOpen";
		public const string HideMenuAnimStateQuick = "AnimaArrowClose";
		/// <summary>
		/// Level thresholds. The weekly package uses a Min and Max pair, 4 and 300; whether either
		/// bound is included depends on the comparison each caller uses.
		/// </summary>
		public const int ShowDailyRewardLevel = 5;
		public const int ShowPackageSystemLevel = 4;
		public const int ShowPackageReturnLevel = 5;
		public const int ShowWeeklyPackageMinLevel = 4;
		public const int ShowWeeklyPackageMaxLevel = 300;
	}

	public class AtlasName
	{
		public const string ActivityIconAtlas = "ActivityIconAtlas";
	}

	public class TravelStoreConstants
	{
		public const string ASSETID_TRAVEL_STORE_MODEL = "TravelChar_023";

		/// <summary>
		/// The same sound name as Chatroom.chatroom_new_private_message, so replacing the clip
		/// under this name changes both.
		/// </summary>
		public const string TRAVEL_STORE_TIP_AUDIO = "se_comm_traveler";
	}

	public class BattleAdjustSystemConstants
	{
		public const string PlayerPrefs_MissionTeam = "MissionTeam";
		/// <summary>
		/// NotFriend is negative and AvailableFriend is 0, so an unset int status reads as an
		/// available friend, not as a non-friend.
		/// </summary>
		public const int BattleHelperStatus_NotFriend = -1;
		public const int BattleHelperStatus_AvailableFriend = 0;
		public const int BattleHelperStatus_UsedFriend = 1;
		public const string DIE_ICON_APPEND = "Die";
		public const string HP_MASK_PREFAB = "SingleHpMask";
	}

	public class EquipSystemConstants
	{
		/// <summary>
		/// Rarity codes rise from 1 to 6 in declared order, so a numeric comparison follows that
		/// order; for example purple 4 is greater than blue 3.
		/// </summary>
		public const int equipRare_white = 1;
		public const int equipRare_green = 2;
		public const int equipRare_blue = 3;
		public const int equipRare_purple = 4;
		public const int equipRare_pink = 5;
		public const int equipRare_orange = 6;
	}

	public class TreasureSystemConstants
	{
		public const string lockIconSpriteName = "ImgLock";
		public const string unlockIconSpriteName = "ImgLock_black";
	}

	/// <summary>
	/// Some entries share one clip: Arena and TrialTower both use bgm_scene_05, and Homepage and
	/// AccountInfo both use bgm_home. KachaStart names an se_ clip although it sits in this class.
	/// </summary>
	public class BGM
	{
		public const string Homepage = "bgm_home";
		public const string Login = "bgm_login";
		public const string Mission_01 = "bgm_map_01";
		public const string Mission_Info = "bgm_contingent";
		public const string Arena = "bgm_scene_05";
		public const string TrialTower = "bgm_scene_05";
		public const string PartnerSystem = "bgm_syschara";
		public const string KachaMenu = "bgm_kacha_01";
		public const string KachaStart = "se_kacha_pary";
		public const string KachaResult = "bgm_kacha_02";
		public const string TravelStore = "bgm_comm_traveler";
		public const string AlbumSystemBGM = "bgm_scene_10";
		public const string AccountInfo = "bgm_home";
		public const string LeagueBgm = "bgm_league";
	}

	public class SoundCommon
	{
		public const string NormalButton = "se_ui_01";
		public const string Confirm = "se_ui_02";
		public const string Cancel = "se_ui_03";
	}

	public class Charts
	{
		public const int TYPE_PERSONAL = 0;
		public const int TYPE_GLOBAL = 1;
		/// <summary>
		/// REWARD_STATE has three values, 0 to 2, while the GLOBAL_REWARD_STATE and
		/// HOMEPAGE_BANNER_SHOW pairs use only 0 and 1.
		/// </summary>
		public const int REWARD_STATE_NOT_YET = 0;
		public const int REWARD_STATE_ALREADY = 1;
		public const int REWARD_STATE_UNLIMIT = 2;
		public const int GLOBAL_REWARD_STATE_NO = 0;
		public const int GLOBAL_REWARD_STATE_YES = 1;
		public const int HOMEPAGE_BANNER_SHOW_NO = 0;
		public const int HOMEPAGE_BANNER_SHOW_YES = 1;
		public const string IS_READ_ACTIVITY = "IsReadActivity";
		public const string IS_GET_RANK_REWARD_ACTIVITY = "IsGetRankRewardActivity";
	}

	public class ArenaSystemData
	{
		public const string AttackTeam = "AttackTeam";
		public const string DefendTeam = "DefendTeam";
		/// <summary>
		/// A plain int stage id; PVP_MEMBER_COUNT fixes a team at three members.
		/// </summary>
		public const int NoFightStageId = 150000;
		public const string ARENA_STAGE_ID_KEY = "ARENA_STAGE_ID_KEY";
		public const int PVP_MEMBER_COUNT = 3;
		public const int ARENA_RANK_ONE_TYPE = 100;
	}

	public class ArenaSystemUI
	{
		public const string ChangeSystem = "System";
		public const string ChangeResult = "ArenaBattleNew";
		public const string BattleUIMoveOut = "AnimMoveOut";
		public const string ClassUpAnimName = "AnimaResultBadgeUp";
		public const string ClassDownAnimName = "AnimaResultBadgeDown";
	}

	public class TopIconSpriteName
	{
		public const string AP = "ImgCoinIcon_001";
		public const string BP = "ImgCoinIcon_004";
		public const string TP = "ImgCoinIcon_007";
		public const string IP = "ImgTicketIcon_004";
		public const string CP = "ImgCoinIcon_005";
	}

	public class BuyCoinSetting
	{
		/// <summary>
		/// Three consecutive item ids, 1703000006 to 1703000008, fixed at build time rather than
		/// read from ParameterData.
		/// </summary>
		public const long UseApItem_1 = 1703000006;
		public const long UseApItem_2 = 1703000007;
		public const long UseApItem_3 = 1703000008;
		/// <summary>
		/// Eight characters in the hh:mm:ss shape, so it takes the same width as a formatted time
		/// it replaces.
		/// </summary>
		public const string timeZero = "--:--:--";
	}

	public class RaceType
	{
		public const int Slime = 1;
		public const int Human = 2;
		public const int Insect = 3;
		public const int Dragon = 4;
		public const int Animal = 5;
		public const int Plant = 6;
		public const int Element = 7;
		public const int Special = 8;
	}

	public class TrialTower
	{
		/// <summary>
		/// Able is 0 and No is 1, while the friend reward constants put Reward_Cannot at 0 and
		/// Reward_Can at 1; the two sets are not interchangeable even though both end with Already
		/// at 2.
		/// </summary>
		public enum TrialRewardResult
		{
			Able = 0,
			No = 1,
			Already = 2,
		}

		public const int FloorTop = 10;
		public const string AttackTeamKey = "TrialTowerAttackTeam";
		public const string FloorPrefabName = "TrialTowerMap3D";
		public const string FloorSceneMiddleName = "TrialTowerMap_Middle";
		public const string FloorSceneTopMiddleName = "TrialTowerMap_Top_M";
		public const string FloorSceneTopName = "TrialTowerMap_Top";
		/// <summary>
		/// The numbering runs backward: RewardPrefab_one uses EggRoot_003 and RewardPrefab_three
		/// uses EggRoot_001.
		/// </summary>
		public const string RewardPrefab_one = "EggRoot_003";
		public const string RewardPrefab_two = "EggRoot_002";
		public const string RewardPrefab_three = "EggRoot_001";
		public const string FloorIcon_Rare = "ImgBox_002";
		public const string FloorIcon_Last = "ImgFloor_004";
		public const string FloorIcon_Common = "ImgBox_003";
		public const string FloorIcon_Fighting = "ImgFloor_002";
		public const string FloorIcon_Pass = "ImgBox_004";
		public const string FloorLine_Unpass = "ImgLine_002";
		public const string FloorLine_Pass = "ImgLine_001";
		/// <summary>
		/// A bare prefix with no placeholder, so the rest of the name is appended by concatenation
		/// rather than by string.Format.
		/// </summary>
		public const string FloorNumber = "ImgNumber_";
		public const string TrialTowerSearchIdKey = "TrialTowerSearchIdKey";
		public const string TrialTowerCameraMoveToTop = "FloorMove";
		public const string TrialTowerCameraTop = "Top";
		public const string CupIdle = "Idle";
		public const string CupTurn = "Ture";
		public const string CupGetReward = "Get";
		public const string se_Reward_Sound = "se_wing_03";
		public const string se_Charactor_Down = "se_char_sprint_02";
		public const string se_MoveToTop = "se_battle_final";
		public const string reward_text_can_get = "ImgTouchBonus";
		public const string reward_text_finished = "ImgComplete";
	}

	public class InfiniteBattle
	{
		public const string BackgroundScene = "infinite_battle_map";
		public const string AttackTeamKey = "InfiniteAttackTeam";
		public const int StopInfoId = 0;
		public const string AnimaCard01 = "AnimaCard01";
		public const string AnimaCard02 = "AnimaCard02";
		public const string AnimaCard03 = "AnimaCard03";
		public const string AnimaCard04 = "AnimaCard04";
		public const string JumpSelectIdKey = "Infinite_Jump_Id";
		/// <summary>
		/// DieIcon and DieJobIcon hold the same string as BattleUI.DIE and
		/// BattleAdjustSystemConstants.DIE_ICON_APPEND.
		/// </summary>
		public const string DieIcon = "Die";
		public const string DieJobIcon = "Die";
		public const int BattleStage = 20;
		public const string InfiniteRankdView = "InfiniteRankdView";
		public const string MyRecordSystem = "MyRecordSystem";
		public const string ClearSystemNew = "ClearSystemNew";
		public const string BattleInfo = "BattleInfo";

		/// <summary>
		/// Uses an explicit (int) cast rather than Convert.ToInt32, so in the default unchecked
		/// context a value outside the int range wraps around instead of throwing as the
		/// AngelEyeConst getters do.
		/// </summary>
		public static int BattleRound
		{
			get { return (int)ParameterData.Find(ParameterEnum.INFINITE_ROUND_COUNT); }
		}
	}

	public class InfiniteBingo
	{
		public const string se_unlim_bingo = "se_unlim_bingo";
		public const string se_chest = "se_chest";
	}

	public class Album
	{
		public const string Unknown = "????";
	}

	public class Chatroom
	{
		public const string LVtext = "Rank.";
		public const string BanWordReplace = "**";
		public const string chatroom_new_private_message = "se_comm_traveler";
	}

	public class BattleTutorial
	{
		public const string BattleTutorialStateKey = "BattleTutorialStateKey";
	}

	public class IapStore
	{
		public const string IapVersionKey = "IapVersionKey";
		public const string IapSellItemsFromServer = "IapSellItemsFromServerKey";
		public const string IapActionTimeInfoFromServer = "IapActionTimeInfoFromServer";
		public const string TagAtlasName = "IAPStoreSystem1Atlas";
		public const string TagFirstName = "ImgVIPFrame_001";
		public const string TagDoubleName = "ImgVIPFrame_002";
		public const string TagActionName = "ImgVIPFrame_003";
		public const string TagReturnName = "ImgVIPFrame_004";
		public const string TagRecommendName = "ImgVIPFrame_005";
		public const string BgDoubleList = "ImgCoinListFrame01";
		public const string BgNormalList = "ImgCoinListFrame02";
		public const string BgMonthList = "ImgCoinListFrame03";
		public const string Currency = "TWD";
		/// <summary>
		/// Result codes: 99999 for success with no result and -1 for an SDK error, so a check for
		/// failure by sign sees only the SDK error.
		/// </summary>
		public const int ErrorCodeSuccessNoResult = 99999;
		public const int ErrorWhenSdkError = -1;
		public const string Key_BuyProductId = "BuyProductId";
		public const string GameInfo_GameId = "1";
		public const string GameInfo_GoodType_Package = "1";
		public const string GameInfo_GoodType_Default = "0";
		/// <summary>
		/// Seven placeholders separated by the lowercase letter l; formatting with GameInfo_GameId
		/// and GameInfo_GoodType_Package as the first two arguments yields text starting 1l1l.
		/// Fewer than seven arguments throws FormatException.
		/// </summary>
		public const string GameInfo_Format = "{0}l{1}l{2}l{3}l{4}l{5}l{6}";
	}

	public class MineGameText
	{
		/// <summary>
		/// Format strings with different argument counts: ROB_COUNT and GUARDER_NAME take two,
		/// DIARY_ROB_MESSAGE takes three and DIARY_ROBBED_MESSAGE takes five, {0} to {4}; each call
		/// must supply at least that many.
		/// </summary>
		public const string MINE_GUARDER_SELECTOR_OPEN_LV = "等級{0}後開啟";
		public const string MINE_NOT_FOUND = "尚未發現寶藏坑";
		public const string MINE_GUARDER_NAME = "「{0}」的寶藏坑{1}";
		public const string MINE_ROB_COUNT = "剩餘搶奪次數 ({0}/{1})";
		public const string MINE_ROB_DISAPPEAR = "寶藏坑已消失";
		public const string MINE_EXPLORE_FAILED = "寶藏坑探索失敗";
		public const string MINE_ROB_EXPAND_TICKET_NOT_ENOUGH = "{0}不足，無法進行挑戰";
		public const string MINE_LEFT_GUARDER_NAME = "「左方」守護者";
		public const string MINE_RIGHT_GUARDER_NAME = "「右方」守護者";
		public const string MINE_DIARY_ROBBED_MESSAGE = "您的{0}寶藏坑「{1}」被「{2}」搶奪了 「{3}」{4}。";
		public const string MINE_DIARY_ROB_MESSAGE = "您在「{0}」的寶藏坑中，搶奪了「{1}」{2}。";
		public const int MINE_MAX_ROB_COUNT = 2;
		public const string IMG_Mine_ShopCoin = "TreasurePitBg_001";
		public const string IMG_Mine_Money = "TreasurePitBg_002";
		public const string CHAR_DEAD_ANIM = "Dead";
	}

	public class WeaponKind
	{
		/// <summary>
		/// Sword is 0, so an unset weapon int reads as Sword.
		/// </summary>
		public const int Sword = 0;
		public const int MegaSword = 1;
		public const int Spear = 2;
		public const int Bow = 3;
		public const int Throwing = 4;
		public const int Gun = 5;
		public const int Cane = 6;
	}

	public class BattleReportViewAudio
	{
		public const string se_story_scene_06 = "se_story_scene_06";
		public const string se_clearing_lv = "se_clearing_lv";
		public const string se_clearing_star_1 = "se_clearing_star_1";
		public const string se_clearing_star_2 = "se_clearing_star_2";
		public const string se_clearing_star_3 = "se_clearing_star_3";
		public const string se_success_s = "se_success_s";
		public const string se_partner_expup = "se_partner_expup";
		public const string se_get_01 = "se_get_01";
	}

	public class LeagueSystem
	{
		public const string PresidentAtlasName = "LeagueAtlas";
		public const string PresidentTagIconName = "ImgCrown_001";
		public const string VicePresidentTagIconName = "ImgCrown_002";

		/// <summary>
		/// A fixed cap of three vice presidents, set at build time.
		/// </summary>
		public const int Max_Vice_President_Count = 3;
		public const int WorshipType = 1;

		public const string LEAGUE_ASK_JOIN_MEMBER_LIST = "LEAGUE_ASK_JOIN_MEMBER_LIST";
		public const string LEAGUE_LAST_EVENT_TIME = "LEAGUE_LAST_EVENT_TIME";

		public const string WorshipView = "Goddess";
		public const string ResearchView = "Buff";
		public const string MissionView = "Mission";
	}

	public class UnidentifiedAtlas
	{
		public const string IMG_SLICE = "ImgFragmentIcon";
		public const string IMG_TALENT_CRYSTAL = "ImgTalentStoneIcon";
	}


	public class PackageSystemConstants
	{
		public const string PackageSystemHomeView = "PresentView";
	}

	public class BeginnerMissionConstants
	{
		public const string BeginnerMissionHomeView = "activityBanner";
	}

	public class CompositeProductType
	{
		/// <summary>
		/// Product codes start at 1, so 0 matches none of them.
		/// </summary>
		public const int Gem = 1;

		public const int EquipEvolveCrystal = 2;

		public const int ExpItem = 3;
	}

	public class AchievementConst
	{
		/// <summary>
		/// The noon and night entries come in consecutive pairs, interval ids 1800000201 and
		/// 1800000202 and achievement ids 5000001 and 5000002, kept in noon-then-night order.
		/// </summary>
		public const long NOON_INTERVAL_ID = 1800000201;
		public const long NIGHT_INTERVAL_ID = 1800000202;
		public const long NOON_ACHIEVEMENT_ID = 5000001;
		public const long NIGHT_ACHIEVEMENT_ID = 5000002;
		public const int DAY_TIME_COUNT_SHOW_ANIMATION = 2;
	}

	public class AppraidalSystem
	{
		public const string KEY_APPRAISAL_ALREADY = "Key_appraisal_already";
		public const string KEY_APPRAISAL_TODAY_CANCEL = "Key_appraisal_today_cancel";
		public const string KEY_APPRAISAL_ONE_TIME_ONLY = "KEY_APPRAISAL_ONE_TIME_ONLY";
		public const long BeginnerMissionIdNeedShow = 2;//新手禮包代號
		public const long WeeklyPackageIdNeedShow_1 = 1;//周禮包代號 1號
		public const long WeeklyPackageIdNeedShow_2 = 3;//周禮包代號 3號
		public const int KachaPartnerStar = 3;
		public const long AchievementSuccessId = 5000018;
	}
	public enum ItemDataLockType
	{
		/// <summary>
		/// Common is 0, the default of an unset value; the other three reuse the ParacleteType
		/// numbers.
		/// </summary>
		Common = 0,
		Soldier = 1,
		Archer = 2,
		Magician = 3,
	}

	/// <summary>
	/// Shares 1 to 4 with BagType, so a cast between the two keeps Partner, Gem, Material and
	/// Props. Equipment, Treasure and Pet (5 to 7) have no BagType name, and BagType.Max is 5, the
	/// same number as PackType.Equipment.
	/// </summary>
	public enum PackType
	{
		NotShow = 0,
		Partner = 1,
		Gem = 2,
		Material = 3,
		Props = 4,
		Equipment = 5,
		Treasure = 6,
		Pet = 7,
		Max = 8,
	}
	public enum BagType
	{
		Partner = 1,      // 夥伴
		Gem = 2,          // 寶石
		Material = 3,     // 素材
		Props = 4,        // 道具
		/// <summary>
		/// Max sits one past the last bag kind, so a loop from Partner while the value is below Max
		/// visits 1 to 4.
		/// </summary>
		Max = 5,
	}
}
