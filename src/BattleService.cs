/*
 * Holds the client-side state of the current battle: the request and response packets, the mission
 * data, dead monsters, the battle helper list, the ultimate and boss-damage flags, and several
 * display toggles saved in player prefs. Storing a new battle response clears the stored result.
 * Storing a result removes the used items from the bag, so the response is set first and the
 * result after it. The star rank is worked out lazily from the mission's battle and cached until
 * ClearData resets it. ClearData resets only the per-battle fields, while helper and preference
 * state outlive it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;

public class BattleService : ServiceBase, IBattleService
{
	private BattlePacketRes _mBattlePacketRes;
	private BattleResultPacketRes _mBattleResultPacketRes;

	/// <summary>
	/// Actors reported dead through MonsterDead or SetupDeadMonsters; DeadMonsters returns this
	/// same list instance, so callers that change it change this state.
	/// </summary>
	private List<Assets.Scripts.Battle.Controller.ActorPackage.Monster> deadMonstIdList = new List<Assets.Scripts.Battle.Controller.ActorPackage.Monster>();
	/// <summary>
	/// Cached star result; null means not yet computed, and ClearData sets it back to null.
	/// </summary>
	private BitArray rank;
	private MissionData missionCache;
    private int playerDeadCount = 0;

    /// <summary>
    /// Each first-set flag makes its getter below read player prefs only on the first call; after
    /// that the cached field is returned.
    /// </summary>
    private bool firstSetPVEAutoAttackMove = true;
    private bool firstSetPVPAutoAttackMove = true;
    private bool _PVEAutoAttackMove = false;
    private bool _PVPAutoAttackMove = false;

    private List<string> _buffAssetIds = new List<string>();

    private bool firstSetBattleHeroHpSp = true;
    private bool firstSetBattleMonsterHp = true;
    private bool _BattleHeroHpSp = false;
    private bool _BattleMonsterHp  = false;

    public Packet.BattlePacket mBattlePacket { get; set; }
	public Packet.BattlePacketRes mBattlePacketRes
	{
		get
		{
			return _mBattlePacketRes;
		}
		set
		{
			// Setting a new response clears any earlier result; the result setter acts only on
			// non-null values, so this clear removes nothing from the bag.
			_mBattlePacketRes = value;
			mBattleResultPacketRes = null;
		}
	}
	public Packet.BattleResultPacketRes mBattleResultPacketRes
	{
		get
		{
			return _mBattleResultPacketRes;
		}
		set
		{
			_mBattleResultPacketRes = value;
			// A non-null result removes every used item pack from the bag, passing the amount
			// through Abs, so a pack reported as -3 or 3 removes 3; each result should be assigned
			// only once, or its items are removed again.
			if(value != null)
			{
				if(value.useItem != null)
				{
					if(value.useItem.packs.Count > 0)
					{
						foreach(var item in value.useItem.packs)
						{
							TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(item.itemId, UnityEngine.Mathf.Abs(item.amount));
						}
					}
				}
			}
		}
	}
    public int mBattleResultType { get; set; }

    public int isTutorialTipMossion
    {
        get
        {
            // Three specific mission ids map to tip indices 0, 1 and 2; any other mission, or no
            // mission at all, gives -1.
            if (mMissionData == null)
                return -1;

            if (mMissionData.id == 1300000002L)
                return 0;
            else if (mMissionData.id == 1300000136L)
                return 1;
            else if (mMissionData.id == 1300000006L)
                return 2;
            else
                return -1;
        }
    }

	public MissionData mMissionData { get; set; }

	public long battleId
	{
		get
		{
			// Gives -1 while no battle response is stored.
			if(mBattlePacketRes == null)
			{
				return -1;
			}
			return mBattlePacketRes.battleId;
		}
	}

	public BitArray mBattleRankBitArray
	{
		get
		{

			// Requires mMissionData to be set. A result type of 0 replaces the cache with three
			// cleared bits, so the star rule is never asked; missions that do not show stars also
			// get three cleared bits. Otherwise the rule result is computed once and reused until
			// ClearData.
			if(mBattleResultType == 0)
			{
				rank = new BitArray(3);
			}

			if( mMissionData.IsShowStar() )
			{
				if(rank == null)
				{
					rank = BattleThreeStarRule.GetBattleStar(mMissionData.battle);
				}
			}
			else
			{
				rank = new BitArray(3);	
			}
			return rank;
		}
	}

	public int mBattleRank
	{
		get
		{
			// CopyTo puts bit 0 in the lowest bit of the int, so the bits true, false, true give 1
			// + 4 = 5.
			int[] tempArray = new int[1];
			mBattleRankBitArray.CopyTo(tempArray, 0);
			return tempArray[0];
		}
	}
	
	public int[] GlobalBuggerIds
	{
		// A new four-entry array of -1 is built on every read.
		get { return new int [] { -1, -1, -1, -1 }; }
	}

	public int PlayerAddExp
	{
		get
		{
			return mBattleResultPacketRes == null ? 0 : mBattleResultPacketRes.exp;
		}
	}

	public int PartnerAddExp
	{
		get
		{
			return mBattleResultPacketRes == null ? 0 : mBattleResultPacketRes.partnerExp;
		}
	}

	/// <summary>
	/// Clears the per-battle state only; mMissionData, the scene name, helper data and preference
	/// toggles are kept for the next battle.
	/// </summary>
	public void ClearData()
	{
		mBattlePacket = null;
		mBattlePacketRes = null;
		mBattleResultPacketRes = null;
		missionCache = null;
		playerDeadCount = 0;
		deadMonstIdList.Clear();
		playerPlayUlt = false;
		playerUltFinalHit = false;
		bossElementAdd = false;
		bossRaceKillerAdd = false;
		rank = null;
	}

	public void PlayerDead()
	{
		playerDeadCount++;
	}

	public void MonsterDead(Assets.Scripts.Battle.Controller.ActorPackage.Monster monsterActor)
	{
		deadMonstIdList.Add(monsterActor);
	}

	protected bool IsOtherThreeStarMissionSuccess()
	{
		return false;
	}

	public bool IsBattleResultPacketReceived()
	{
		if (mBattleResultPacketRes == null)
		{
			return false;
		}

		return true;
	}

	public void SetupDeadMonsters(IList<Assets.Scripts.Battle.Controller.ActorPackage.Monster> monsters)
	{
		// Appends without checking for duplicates, so a monster already reported through
		// MonsterDead appears twice.
		deadMonstIdList.AddRange(monsters);
	}

	public List<Assets.Scripts.Battle.Controller.ActorPackage.Monster> DeadMonsters 
	{
        get 
		{ 
			return deadMonstIdList;
		}
    }

	public string SceneName
	{
		get; 
		set;
	}

	public Packet.BattleHelper UsedBattleHelper
	{
		get;
		set;
	}

	public List<Equipment> BattleHelperEquipments
	{
		get;
		set;
	}

	public List<Treasure> BattleHelperTreasures
	{
		get;
		set;
	}

	public List<HolyTreasure> BattleHelperHolyTreasures {
		get;
		set;
	}

	public int BattleHelperStarSum {
		get;
		set;
	}
	public List<Packet.LeagueResearch> BattleHelperLeagueResearchList { get; set; }

	/// <summary>
	/// Loads the stored value once, defaulting to false; the setter updates the cache and writes
	/// through straight away, so later reads never go back to prefs.
	/// </summary>
	public bool PVEAutoAttackMove {
		get {
			if (firstSetPVEAutoAttackMove) {
				_PVEAutoAttackMove = TeldatiaModuleManager.playerPrefsModule.GetBool("PVEAutoAttackMove", false, true);
				firstSetPVEAutoAttackMove = false;
			}
			return _PVEAutoAttackMove;
		}
		set {
			_PVEAutoAttackMove = value;
			TeldatiaModuleManager.playerPrefsModule.SetBool("PVEAutoAttackMove", _PVEAutoAttackMove, true);
		}
	}

	/// <summary>
	/// Works like PVEAutoAttackMove, under its own key.
	/// </summary>
	public bool PVPAutoAttackMove {
		get {
            if (firstSetPVPAutoAttackMove) {
                _PVPAutoAttackMove = TeldatiaModuleManager.playerPrefsModule.GetBool("PVPAutoAttackMove", false, true);
                firstSetPVPAutoAttackMove = false;
            }
            return _PVPAutoAttackMove;
        }
        set {
            _PVPAutoAttackMove = value;
            TeldatiaModuleManager.playerPrefsModule.SetBool("PVPAutoAttackMove", _PVPAutoAttackMove, true);
        }
    }

	public List<Packet.BattleHelper> BattleHelpers {
		get;
		set;
	}

	public void OnReceiveGetBattleHelperListToDo(Packet.GetBattleHelperListPacketRes packetRes_) {
		// Reuses the existing list instance when there is one, so code holding the reference sees
		// the server's new list.
		if (BattleHelpers == null) {
			BattleHelpers = new List<Packet.BattleHelper>();
		} else {
			BattleHelpers.Clear();
		}
		
		BattleHelpers.AddRange(packetRes_.battleHelperList);
	}

	/// <summary>
	/// Sets state 0 when the helper is found in the friend data and -1 when not; only the first
	/// helper with a matching playerId changes, and a list not yet received or an unknown id does
	/// nothing.
	/// </summary>
	public void UpdateBattleHelperState(int battleHelperId_) {
		if (BattleHelpers == null) {
			return;
		}

		Packet.BattleHelper battleHelper = BattleHelpers.FirstOrDefault(x => x.playerId == battleHelperId_);
		
		if (battleHelper != null) {
			battleHelper.state = (TeldatiaModuleManager.dataModule.friendService.GetMyFriendDataByIDX(battleHelper.playerId) != null) ? 0 : -1;
		}
	}

	/// <summary>
	/// Does nothing until the helper list has been received.
	/// </summary>
	public void RemoveBattleHelper(Packet.BattleHelper battleHelper_) {
		if (BattleHelpers == null) {
			return;
		}
		
		BattleHelpers.Remove(battleHelper_);
	}

    public bool playerPlayUlt { get; set; }
    public bool playerUltFinalHit { get; private set; }

    public bool bossElementAdd { get; private set; }
    public bool bossRaceKillerAdd { get; private set; }

    /// <summary>
    /// Each call overwrites the flag, so it reflects only the last reported final hit: true for a
    /// skill weapon, false for anything else.
    /// </summary>
    public void SetFinalHit(Weapon.WeaponType type)
    {
        if(type == Weapon.WeaponType.SkillWeapon)
        {
            TeldatiaDebug.Log("playerUltFinalHit");
            playerUltFinalHit = true;
        }
        else
        {
            playerUltFinalHit = false;
        }
    }

    /// <summary>
    /// Both flags only move from false to true during a battle; later calls without the bonus leave
    /// them set, and only ClearData resets them.
    /// </summary>
    public void SetBossDamageAddRate(Formula.ElementHurtAdd elementHurtAdd, bool raceKillerAdd)
    {
        if (!bossElementAdd && elementHurtAdd == Formula.ElementHurtAdd.Add)
        {
            bossElementAdd = true;
            UnityEngine.Debug.Log("bossElementAddRate = true;");
        }

        if (!bossRaceKillerAdd && raceKillerAdd)
        {
            bossRaceKillerAdd = true;
            UnityEngine.Debug.Log("bossRaceKillerAddRate = true;");
        }
    }

	public List<string> GetBuffAssetIds()
    {
        List<string> returnValues = new List<string>();
        // The list is built once and cached; because the cache test is Count == 0, an empty build
        // is repeated on every call.
        if(_buffAssetIds.Count == 0)
        {
            List<BuffData> buffData = dataModule.LoadSourceData<BuffData>().ToList();
            // Entries with asset id "-1" or buffRoot -1 are dropped before grouping by buffSize.
            buffData.RemoveAll(x => x.assetId == "-1" || x.buffRoot == -1);
            IEnumerable<IGrouping<int, string>> result = buffData.GroupBy(x => x.buffSize, x => x.assetId);

            foreach(var data in result)
            {
                // buffSize picks the variants: 0 keeps the id, 1 adds the "_s" to "_b"
                // replacement, 2 also adds "_s" to "_k"; other sizes add nothing. For example
                // "fire_s" with size 2 gives fire_s, fire_b and fire_k.
                switch(data.Key)
                { 
                    case 0:
                        foreach (var resultAssetIds in data) { returnValues.Add(resultAssetIds); }
                        break;

                    case 1:
                        foreach (var resultAssetIds in data) 
                        { 
                            returnValues.Add(resultAssetIds);
                            returnValues.Add(resultAssetIds.Replace("_s", "_b"));
                        }
                        break;

                    case 2:
                        foreach (var resultAssetIds in data) 
                        { 
                            returnValues.Add(resultAssetIds);
                            returnValues.Add(resultAssetIds.Replace("_s", "_b"));
                            returnValues.Add(resultAssetIds.Replace("_s", "_k"));
                        }
                        break;

                }

            }

            // Removes duplicates in first-seen order, so an id without "_s", whose replacements
            // equal itself, is listed once.
            List<string> resultBuffAssetIds = new List<string>();
            foreach(var buffId in returnValues)
            {
                if(resultBuffAssetIds.Contains(buffId)) continue;
                resultBuffAssetIds.Add(buffId);
            }

            _buffAssetIds = resultBuffAssetIds;
            
        }

        return _buffAssetIds;
    }

	/// <summary>
	/// Lazy-loaded and written through like the auto-move toggles, but defaulting to true when
	/// nothing is stored.
	/// </summary>
	public bool BattleHeroHpSpShow
    {
        get
        {
            if(firstSetBattleHeroHpSp)
            {
                _BattleHeroHpSp = TeldatiaModuleManager.playerPrefsModule.GetBool("BattleHeroHpSp", true, true);
                firstSetBattleHeroHpSp = false;
            }

            return _BattleHeroHpSp;
        }
        set
        {
            _BattleHeroHpSp = value;
            TeldatiaModuleManager.playerPrefsModule.SetBool("BattleHeroHpSp", _BattleHeroHpSp, true);
        }
    }

    /// <summary>
    /// Same pattern as BattleHeroHpSpShow, under its own key, also defaulting to true.
    /// </summary>
    public bool BattleMonsterHpShow
    {
        get
        {
            if(firstSetBattleMonsterHp)
            {
                _BattleMonsterHp = TeldatiaModuleManager.playerPrefsModule.GetBool("BattleMonsterHp", true, true);
                firstSetBattleMonsterHp = false;
            }

            return _BattleMonsterHp;
        }
        set
        {
            _BattleMonsterHp = value;
            TeldatiaModuleManager.playerPrefsModule.SetBool("BattleMonsterHp", _BattleMonsterHp, true);
        }
    }
}
