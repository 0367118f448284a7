using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// The kacha (gacha) machines: their list and version, and draws from the partner and equipment
/// pools the master data holds.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The draw answers KachaSystem shows through NewMessageWindow.ErrorCode.
    /// </summary>
    private const int KACHA_ERROR_NOT_FOUND = -250101;
    private const int KACHA_ERROR_CLOSED = -250102;
    private const int KACHA_ERROR_COST_NOT_ENOUGH = -250103;
    private const int KACHA_ERROR_NOT_FREE_YET = -250104;
    private const int KACHA_ERROR_TYPE = -250105;
    private const int KACHA_ERROR_EMPTY_POOL = -250106;

    /// <summary>
    /// KachaPacket.type as KachaObject sends it.
    /// </summary>
    private const int KACHA_DRAW_SINGLE = 0;
    private const int KACHA_DRAW_TEN = 1;
    private const int KACHA_DRAW_TICKET = 2;
    private const int KACHA_DRAW_FIRST = 3;
    private const int KACHA_DRAW_FREE = 4;
    private const int KACHA_DRAW_MUST = 5;
    private const int KACHA_DRAW_MUST_THREE = 6;
    private const int KACHA_DRAW_MUST_TWO = 7;
    private const int KACHA_DRAW_MUST_ONE = 8;
    private const int KACHA_DRAW_FRIENDS = 9;
    private const int KACHA_DRAW_PARTNER_TEN_TICKET = 10;
    private const int KACHA_DRAW_EQUIP_TEN_TICKET = 11;

    /// <summary>
    /// Slices of a partner drawn again, for each star of its first rank.
    /// </summary>
    private const int KACHA_SLICES_PER_STAR = 10;

    /// <summary>
    /// The server's machines. The client's tables hold no machine, so a new server sets up one
    /// partner, one equipment and one friendship machine over the master data's pools (see
    /// GetKachaMachines); an operator may replace them.
    /// </summary>
    public List<KachaDetail> kachaMachines;
    /// <summary>
    /// Each machine's opening, as the operators set it (Resources/VirtualServer/Operations): the
    /// machine's id to its open and close time (server time).
    /// </summary>
    public Dictionary<long, long[]> kachaPeriods = new Dictionary<long, long[]>();
    public List<KachaDoubleActivity> kachaDoubleActivities = new List<KachaDoubleActivity>();
    public List<KachaSaleActivity> kachaSaleActivities = new List<KachaSaleActivity>();

    /// <summary>
    /// Per machine: the next free draw (server time) and the ten-draws counted toward its
    /// guaranteed top rank.
    /// </summary>
    private Dictionary<long, long> kachaNextFreeTimes = new Dictionary<long, long>();
    private Dictionary<long, int> kachaMustTurnCounts = new Dictionary<long, int>();

    /// <summary>
    /// The player's past draws, each result with its time (KachaCourseWindow lists them).
    /// </summary>
    private List<KachaCourse> kachaCourses = new List<KachaCourse>();

    private IEnumerator OnKachaVerCheckPacket(KachaVerCheckPacket packet)
    {
        KachaVerCheckPacketRes resPacket = new KachaVerCheckPacketRes();
        List<KachaDetail> machines = GetKachaMachines();
        resPacket.version = GetKachaVersion(machines);
        foreach (KachaDetail machine in machines)
        {
            resPacket.KachaId.Add(machine.id);
            resPacket.mustTrunCount.Add(GetKachaMustTurnCount(machine));
            resPacket.nextFreeDrawTime.Add(GetKachaNextFreeTime(machine));
        }
        int rank;
        long point;
        GetKachaChartsRank(out rank, out point);
        resPacket.chartsRank = rank;
        resPacket.chartsRankPoint = point;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnKachaGetDataPacket(KachaGetDataPacket packet)
    {
        KachaGetDataPacketRes resPacket = new KachaGetDataPacketRes();
        foreach (KachaDetail machine in GetKachaMachines())
        {
            KachaDetail copy = CopyOf(machine);
            copy.nextFreeDrawTime = GetKachaNextFreeTime(machine);
            copy.mustTrunCount = GetKachaMustTurnCount(machine);
            resPacket.kachaDetail.Add(copy);
        }
        resPacket.kachaDoubleActivity.AddRange(kachaDoubleActivities.Select(x => CopyOf(x)));
        resPacket.kachaSaleActivity.AddRange(kachaSaleActivities.Select(x => CopyOf(x)));

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// One draw request: checks the machine, its opening time and the cost (or the free timer),
    /// draws, and answers the results with the items used as negative packs, which the client
    /// applies in place of its own cost.
    /// </summary>
    private IEnumerator OnKachaPacket(KachaPacket packet)
    {
        KachaPacketRes resPacket = new KachaPacketRes();
        KachaDetail machine = GetKachaMachines().FirstOrDefault(x => x.id == packet.kachaId);
        int errorCode = 0;
        long costItemId = -1;
        int cost = 0;
        int draws = 1;
        int mustRank = 0;

        if (machine == null)
        {
            errorCode = KACHA_ERROR_NOT_FOUND;
        }
        else if (!IsKachaOpen(machine))
        {
            errorCode = KACHA_ERROR_CLOSED;
        }
        else
        {
            switch (packet.type)
            {
                case KACHA_DRAW_SINGLE:
                case KACHA_DRAW_FIRST:
                case KACHA_DRAW_MUST:
                    costItemId = machine.costItemId;
                    cost = machine.singleCost;
                    break;
                case KACHA_DRAW_TEN:
                    costItemId = machine.costItemId;
                    cost = machine.tenCost;
                    draws = Math.Max(1, machine.tenTurnNum);
                    break;
                case KACHA_DRAW_TICKET:
                    costItemId = GetKachaTicketItemId(machine.kachaType);
                    cost = 1;
                    break;
                case KACHA_DRAW_MUST_THREE:
                    costItemId = ParameterData.Find(ParameterEnum.TICKET_ID_THREE_STAR_GASHAPON);
                    cost = 1;
                    mustRank = 3;
                    break;
                case KACHA_DRAW_MUST_TWO:
                    costItemId = ParameterData.Find(ParameterEnum.TICKET_ID_TWO_STAR_GASHAPON);
                    cost = 1;
                    mustRank = 2;
                    break;
                case KACHA_DRAW_MUST_ONE:
                    costItemId = ParameterData.Find(ParameterEnum.TICKET_ID_ONE_STAR_GASHAPON);
                    cost = 1;
                    mustRank = 1;
                    break;
                case KACHA_DRAW_FRIENDS:
                    costItemId = machine.costItemId;
                    draws = machine.singleCost <= 0 ? 0 : Math.Min(10, GetItemAmount(costItemId) / machine.singleCost);
                    cost = draws * machine.singleCost;
                    break;
                case KACHA_DRAW_PARTNER_TEN_TICKET:
                    costItemId = ParameterData.Find(ParameterEnum.TICKET_ID_CHARACTER_TEN_GASHAPON);
                    cost = 1;
                    draws = Math.Max(1, machine.tenTurnNum);
                    break;
                case KACHA_DRAW_EQUIP_TEN_TICKET:
                    costItemId = ParameterData.Find(ParameterEnum.TICKET_ID_EQUIP_TEN_GASHAPON);
                    cost = 1;
                    draws = Math.Max(1, machine.tenTurnNum);
                    break;
                case KACHA_DRAW_FREE:
                    break;
                default:
                    errorCode = KACHA_ERROR_TYPE;
                    break;
            }

            if (errorCode != 0)
            {
            }
            else if (packet.type == KACHA_DRAW_FREE)
            {
                long nextFree = GetKachaNextFreeTime(machine);
                if (nextFree < 0 || nextFree > ServerNow)
                {
                    errorCode = KACHA_ERROR_NOT_FREE_YET;
                }
            }
            else if (draws <= 0 || costItemId <= 0 || GetItemAmount(costItemId) < cost)
            {
                errorCode = KACHA_ERROR_COST_NOT_ENOUGH;
            }
        }

        if (errorCode == 0)
        {
            var packIds = new Dictionary<long, int>();
            bool isTen = packet.type == KACHA_DRAW_TEN || packet.type == KACHA_DRAW_PARTNER_TEN_TICKET || packet.type == KACHA_DRAW_EQUIP_TEN_TICKET;
            List<KachaResult> results = DrawKacha(machine, draws, mustRank, isTen, packIds);
            if (results == null)
            {
                errorCode = KACHA_ERROR_EMPTY_POOL;
            }
            else
            {
                resPacket.kachaResultList.AddRange(results);
                if (packet.type == KACHA_DRAW_FREE)
                {
                    kachaNextFreeTimes[machine.id] = TeldatiaModuleManager.timeModule.ConvertToServerTime(
                        TeldatiaModuleManager.timeModule.Now.AddMinutes(machine.freeDrawInterval));
                }
                else if (cost > 0)
                {
                    resPacket.usedItem = new Acquisition();
                    resPacket.usedItem.packs.Add(NewPack(costItemId, -cost, packIds));
                    AddConsumption(costItemId, cost);
                }
                AddKachaChartsContribution(machine.kachaType, packet.type, draws);
                CountAchievement(ACHIEVEMENT_COUNT_KACHA_DRAW, draws);
            }
        }

        resPacket.errorCode = errorCode;
        if (machine != null)
        {
            resPacket.nextFreeDrawTime = GetKachaNextFreeTime(machine);
            resPacket.mustTrunCount = GetKachaMustTurnCount(machine);
        }
        int rank;
        long point;
        GetKachaChartsRank(out rank, out point);
        resPacket.chartsRank = rank;
        resPacket.chartsRankPoint = point;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnKachaGetCoursePacket(KachaGetCoursePacket packet)
    {
        KachaGetCoursePacketRes resPacket = new KachaGetCoursePacketRes();
        resPacket.kachaCourse.AddRange(kachaCourses.Select(x => CopyOf(x)));

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Records a result of a draw: a partner (or the item it came as) as a partner reward,
    /// equipment as an item reward.
    /// </summary>
    private void AddKachaCourse(KachaDetail machine, KachaCourse.KachaRewardTypeEnum rewardType, long rewardId, int amount)
    {
        kachaCourses.Add(new KachaCourse
        {
            kachaType = KachaPlayerPrefs.IsFriendKacha(machine.kachaType) ? KachaCourse.KachaTypeEnum.friend
                : KachaPlayerPrefs.IsEquipKacha(machine.kachaType) ? KachaCourse.KachaTypeEnum.equip
                : KachaPlayerPrefs.IsSpecialKacha(machine.kachaType) || KachaPlayerPrefs.IsActivityKacha(machine.kachaType) ? KachaCourse.KachaTypeEnum.active
                : KachaCourse.KachaTypeEnum.partner,
            rewardType = rewardType,
            rewardId = rewardId,
            rewardAmount = amount,
            getTime = ServerNow
        });
    }

    /// <summary>
    /// The machines: those set on the server, else one partner machine for diamonds, one
    /// equipment machine for diamonds and one partner machine for friendship points, over the
    /// partners and equipment the master data lets come out of a kacha (those with a kacha
    /// light).
    /// </summary>
    private List<KachaDetail> GetKachaMachines()
    {
        if (kachaMachines != null)
        {
            return kachaMachines;
        }
        kachaMachines = new List<KachaDetail>();
        var dataModule = TeldatiaModuleManager.dataModule;
        PartnerData[] partnerDatas = dataModule.LoadSourceData<PartnerData>() ?? new PartnerData[0];
        ItemData[] itemDatas = dataModule.LoadSourceData<ItemData>() ?? new ItemData[0];

        List<PartnerData> partners = partnerDatas.Where(x => x.kachaLight > 0).ToList();
        if (partners.Count == 0)
        {
            partners = partnerDatas.ToList();
        }
        List<ItemData> equips = itemDatas.Where(x => x.type == (int)ItemType.PartnerEquip && x.kachaLight > 0).ToList();
        if (equips.Count == 0)
        {
            equips = itemDatas.Where(x => x.type == (int)ItemType.PartnerEquip).ToList();
        }
        string allPartners = string.Join(",", partners.Select(x => x.id.ToString()).ToArray());
        string showPartners = string.Join(",", partners.OrderByDescending(x => x.initialRank).Take(3).Select(x => x.id.ToString()).ToArray());
        string lowPartners = string.Join(",", partners.Where(x => x.initialRank <= 2).Select(x => x.id.ToString()).ToArray());
        string allEquips = string.Join(",", equips.Select(x => x.id.ToString()).ToArray());
        string showEquips = string.Join(",", equips.OrderByDescending(x => x.rare).Take(3).Select(x => x.id.ToString()).ToArray());

        kachaMachines.Add(new KachaDetail
        {
            id = 1,
            kachaName = "KACHA_TYPE_NORMAL_TOSTRING",
            kachaType = (int)KachaPlayerPrefs.KachaType.ShopCoinBase,
            costItemId = ItemId.SHOP_COIN,
            singleCost = 300,
            tenCost = 2800,
            tenTurnNum = 10,
            openTime = -1,
            closeTime = -1,
            showPartners = showPartners,
            allPartners = allPartners,
            equipToShow = string.Empty,
            allEquips = string.Empty,
            freeDrawInterval = 24 * 60,
            maxMustTrunCount = 10
        });
        kachaMachines.Add(new KachaDetail
        {
            id = 2,
            kachaName = "KACHA_TYPE_NORMAL_TOSTRING",
            kachaType = (int)KachaPlayerPrefs.KachaType.EquipBase,
            costItemId = ItemId.SHOP_COIN,
            singleCost = 200,
            tenCost = 1800,
            tenTurnNum = 10,
            openTime = -1,
            closeTime = -1,
            showPartners = string.Empty,
            allPartners = string.Empty,
            equipToShow = showEquips,
            allEquips = allEquips,
            freeDrawInterval = 24 * 60,
            maxMustTrunCount = 10
        });
        kachaMachines.Add(new KachaDetail
        {
            id = 3,
            kachaName = "KACHA_TYPE_FRIEND_TOSTRING",
            kachaType = (int)KachaPlayerPrefs.KachaType.FriendBase,
            costItemId = ItemId.FRIEND_POINT,
            singleCost = 200,
            tenCost = 2000,
            tenTurnNum = 10,
            openTime = -1,
            closeTime = -1,
            showPartners = lowPartners,
            allPartners = lowPartners,
            equipToShow = string.Empty,
            allEquips = string.Empty,
            freeDrawInterval = -1,
            maxMustTrunCount = 0
        });
        foreach (KachaDetail machine in kachaMachines)
        {
            long[] period;
            if (kachaPeriods.TryGetValue(machine.id, out period))
            {
                machine.openTime = period[0];
                machine.closeTime = period[1];
            }
        }
        return kachaMachines;
    }

    /// <summary>
    /// A number that changes whenever a machine's settings change.
    /// </summary>
    private static int GetKachaVersion(List<KachaDetail> machines)
    {
        unchecked
        {
            int version = 17;
            foreach (KachaDetail machine in machines)
            {
                version = version * 31 + machine.id.GetHashCode();
                version = version * 31 + machine.kachaType;
                version = version * 31 + machine.singleCost;
                version = version * 31 + machine.tenCost;
                version = version * 31 + machine.openTime.GetHashCode();
                version = version * 31 + machine.closeTime.GetHashCode();
                version = version * 31 + StableHash(machine.allPartners);
                version = version * 31 + StableHash(machine.allEquips);
            }
            return version & int.MaxValue;
        }
    }

    private static bool IsKachaOpen(KachaDetail machine)
    {
        if (machine.openTime < 0 || machine.closeTime < 0)
        {
            return true;
        }
        long now = ServerNow;
        return machine.openTime <= now && now < machine.closeTime;
    }

    /// <summary>
    /// The next free draw in server time: -1 for a machine without free draws, 0 when one is due
    /// now.
    /// </summary>
    private long GetKachaNextFreeTime(KachaDetail machine)
    {
        if (machine.freeDrawInterval <= 0)
        {
            return -1;
        }
        long time;
        if (!kachaNextFreeTimes.TryGetValue(machine.id, out time) || time <= ServerNow)
        {
            return 0;
        }
        return time;
    }

    private int GetKachaMustTurnCount(KachaDetail machine)
    {
        int count;
        kachaMustTurnCounts.TryGetValue(machine.id, out count);
        return count;
    }

    /// <summary>
    /// The ticket a single ticket draw of this machine spends, as KachaObject picks it.
    /// </summary>
    private static long GetKachaTicketItemId(int kachaType)
    {
        if (KachaPlayerPrefs.IsSpecialKacha(kachaType) || KachaPlayerPrefs.IsActivityKacha(kachaType))
        {
            return ItemId.ACTIVITY_KACHA_TICKET;
        }
        return ItemId.NORMAL_KACHA_TICKET;
    }

    /// <summary>
    /// Draws from the machine's partner pool, else its equipment pool. Rarer ranks come out less
    /// often (a tenth as often for each rank up), and at least mustRank when a star ticket was
    /// used. Each ten-draw counts toward the machine's maxMustTrunCount (the bar the client
    /// fills); the ten-draw made once it is full gives the top rank as its last result and
    /// empties it. A partner the player has (or drew earlier in the same request) comes as its
    /// slices, as the client's result shows it. Null when the machine's pools are empty.
    /// </summary>
    private List<KachaResult> DrawKacha(KachaDetail machine, int draws, int mustRank, bool isTen, Dictionary<long, int> packIds)
    {
        List<PartnerData> partners = machine.AllPartnerDatas();
        List<ItemData> equips = machine.AllEquipmentItemDatas().Where(x => x.id > 0).ToList();
        if (partners.Count == 0 && equips.Count == 0)
        {
            return null;
        }
        bool drawPartners = partners.Count > 0;
        int topRank = drawPartners ? partners.Max(x => x.initialRank) : equips.Max(x => x.rare);
        int mustTurn = GetKachaMustTurnCount(machine);
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        HashSet<long> ownedPartners = new HashSet<long>();
        List<KachaResult> results = new List<KachaResult>();

        for (int i = 0; i < draws; i++)
        {
            int minRank = mustRank;
            if (isTen && machine.maxMustTrunCount > 0 && mustTurn >= machine.maxMustTrunCount && i == draws - 1)
            {
                minRank = topRank;
            }
            KachaResult result = new KachaResult();
            if (drawPartners)
            {
                List<PartnerData> pool = partners.Where(x => x.initialRank >= minRank).ToList();
                if (pool.Count == 0)
                {
                    pool = partners;
                }
                PartnerData partnerData = DrawByWeight(pool, x => KachaRankWeight(x.initialRank));
                bool owned = ownedPartners.Contains(partnerData.id) || partnerService.GetMyPartnerByID(partnerData.id) != null;
                result.everGet = owned ? 1 : 0;
                if (owned && partnerData.sliceItem != null)
                {
                    int amount = KACHA_SLICES_PER_STAR * Math.Max(1, partnerData.initialRank);
                    result.isPartnerBefore = 1;
                    result.itemAmount = new ItemAmount { itemId = partnerData.sliceItem.id, amount = amount };
                    result.acquisition = new Acquisition();
                    result.acquisition.packs.Add(NewPack(partnerData.sliceItem.id, amount, packIds));
                }
                else if (!owned)
                {
                    result.partner = NewKachaPartner(partnerData);
                    ownedPartners.Add(partnerData.id);
                }
                AddKachaCourse(machine, KachaCourse.KachaRewardTypeEnum.partnerRewardType,
                    result.itemAmount != null ? result.itemAmount.itemId : partnerData.id, result.itemAmount != null ? result.itemAmount.amount : 1);
            }
            else
            {
                List<ItemData> pool = equips.Where(x => x.rare >= minRank).ToList();
                if (pool.Count == 0)
                {
                    pool = equips;
                }
                ItemData equipData = DrawByWeight(pool, x => KachaRankWeight(x.rare));
                result.itemAmount = new ItemAmount { itemId = equipData.id, amount = 1 };
                result.acquisition = new Acquisition();
                result.acquisition.equipments.Add(NewEquipment(equipData.id,
                    results.Where(x => x.acquisition != null).SelectMany(x => x.acquisition.equipments)));
                AddKachaCourse(machine, KachaCourse.KachaRewardTypeEnum.itemRewardType, equipData.id, 1);
            }
            results.Add(result);
        }
        if (isTen && machine.maxMustTrunCount > 0)
        {
            kachaMustTurnCounts[machine.id] = mustTurn >= machine.maxMustTrunCount ? 0 : mustTurn + 1;
        }
        return results;
    }

    private static int KachaRankWeight(int rank)
    {
        int weight = 10000;
        for (int i = 1; i < rank && weight > 1; i++)
        {
            weight /= 10;
        }
        return weight;
    }

    /// <summary>
    /// A new partner as the account's other partners start: level 1, its first star rank, nothing
    /// equipped, each talent at level 1.
    /// </summary>
    private static Partner NewKachaPartner(PartnerData partnerData)
    {
        Partner partner = new Partner
        {
            id = partnerData.id,
            lv = 1,
            exp = 0,
            starRank = Math.Max(1, partnerData.initialRank),
            treasureSid = -1,
            holyTreasureSid = -1
        };
        foreach (TalentData talent in (partnerData.talent ?? new TalentData[0]).Concat(partnerData.talentType ?? new TalentData[0]))
        {
            if (talent != null)
            {
                partner.talentTrees.Add(new TalentTree { lv = 1, sequence = talent.location, starRank = 1 });
            }
        }
        return partner;
    }
}
