/*
 * Battle contract holding the current battle packets, mission, rank and experience gains, battle
 * helpers with their gear, and per-fight flags such as auto-attack movement and HP display. Most
 * members are settable properties, so every caller holding the same instance shares and can
 * overwrite this state.
 */
using System.Collections;
using System.Collections.Generic;

using Packet;

using BattleActorPackage = Assets.Scripts.Battle.Controller.ActorPackage;

public interface IBattleService
{
    BattlePacket mBattlePacket { get; set; }

    /// <summary>
    /// The request, response and result packets are separate settable properties.
    /// </summary>
    BattlePacketRes mBattlePacketRes { get; set; }
    BattleResultPacketRes mBattleResultPacketRes { get; set; }

    long battleId { get; }

    int isTutorialTipMossion { get; }

    MissionData mMissionData { get; set; }

    /// <summary>
    /// Rank is exposed twice, once as a BitArray and once as an int.
    /// </summary>
    System.Collections.BitArray mBattleRankBitArray { get; }
    int mBattleRank { get; }

    int PlayerAddExp { get; }

    int PartnerAddExp { get; }

    void PlayerDead();

    void ClearData();

    int mBattleResultType { get; set; }


    bool IsBattleResultPacketReceived();

    void SetupDeadMonsters(IList<BattleActorPackage.Monster> monsters);

    List<BattleActorPackage.Monster> DeadMonsters { get; }

    string SceneName { get; set; }

    BattleHelper UsedBattleHelper { get; set; }

    /// <summary>
    /// Helper equipment, treasures, star sum and research are each set separately from
    /// UsedBattleHelper, and nothing in this contract ties them to it.
    /// </summary>
    System.Collections.Generic.List<Equipment> BattleHelperEquipments { get; set; }

    System.Collections.Generic.List<Treasure> BattleHelperTreasures { get; set; }

    System.Collections.Generic.List<HolyTreasure> BattleHelperHolyTreasures { get; set; }

    int BattleHelperStarSum { get; set; }

    System.Collections.Generic.List<LeagueResearch> BattleHelperLeagueResearchList { get; set; }

    // 设置战斗中刷怪位置时才有用， PVE和PVP战斗时，开始移动时是否自动战斗的bool值
    bool PVEAutoAttackMove { get; set; }

    bool PVPAutoAttackMove { get; set; }

    List<BattleHelper> BattleHelpers { get; set; }

    void OnReceiveGetBattleHelperListToDo(GetBattleHelperListPacketRes packetRes_);

    void UpdateBattleHelperState(int battleHelperId_);

    bool playerPlayUlt { get; set; }

    bool playerUltFinalHit { get; }

    bool bossElementAdd { get; }

    bool bossRaceKillerAdd { get; }

    void SetFinalHit(Weapon.WeaponType type);

    void SetBossDamageAddRate(Formula.ElementHurtAdd elementHurtAdd, bool raceKillerAdd);

    /// <summary>
    /// 需要加载的Buff
    /// </summary>
    /// <returns></returns>
    List<string> GetBuffAssetIds();

    bool BattleHeroHpSpShow { get; set; }
    bool BattleMonsterHpShow { get; set; }

    void RemoveBattleHelper(BattleHelper battleHelper_);
}
