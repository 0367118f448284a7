using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Packet;
using static Constants;
using System.Linq;
using System;
using Com.Teldatia.Network;
using System.Runtime.CompilerServices;

public partial class VirtualServer : INetwork
{

    /// <summary>
    /// Per-run tower state: the current floor, per-floor enemy HP and each partner's carried-over
    /// HP. A new tower starts at floor 1.
    /// </summary>
    public class TrialTowerInfo
    {
        public int floorId = 1;
        public List<TrialTowerFloorInfo> floorInfoList = new List<TrialTowerFloorInfo>();
        public List<PartnerHP> PartnerHpList = new List<PartnerHP>();

        /// <summary>
        /// Returns null when no floor has this id.
        /// </summary>
        public TrialTowerFloorInfo GetFloorInfo(int id)
        {
            return floorInfoList.FirstOrDefault((x) => x.floorId == id);
        }
    }


    private const long LOGIN_SERVER_TIME = 1473060238813L;

    private IEnumerator OnLoginPacket(LoginPacket packet)
    {
        lastMarqueeCheck = TeldatiaModuleManager.timeModule.Now;
        LoginPacketRes loginResPacket = new LoginPacketRes()
        {
            errorCode = 0
        };
        BagInitPacket bagInitPacket = new BagInitPacket();
        bagInitPacket.items.Add(new Pack { id = 1, itemId = ItemId.MONEY, amount = 1000000 });
        // Random.Range(1, 5) picks 1 to 4, so the balance is 10,000,000 to 40,000,000.
        bagInitPacket.items.Add(new Pack { id = 2, itemId = ItemId.SHOP_COIN, amount = UnityEngine.Random.Range(1, 5)*10000000});
        bagInitPacket.items.Add(new Pack { id = 3, itemId = ItemId.ACTION_POINT, amount = 100 });
        bagInitPacket.items.Add(new Pack { id = 5, itemId = ItemId.FRIEND_POINT, amount = 400 });
        bagInitPacket.items.Add(new Pack { id = 6, itemId = ItemId.CobattleTicketItem, amount = 2 });
        bagInitPacket.items.Add(new Pack { id = 7, itemId = ItemId.PVP_COIN, amount = 1});
        // Random.Range(1, 2) with ints always returns 1.
        bagInitPacket.items.Add(new Pack { id = 8, itemId = ParameterData.Find(ParameterEnum.POINT_ID_IP), amount = UnityEngine.Random.Range(1,2)});
        bagInitPacket.items.Add(new Pack { id = 900, itemId = ParameterData.Find(ParameterEnum.POINT_ID_LP), amount = 1 });
        
        bagInitPacket.items.Add(new Pack { id = 22, itemId = 1700002001, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 23, itemId = 1700002008, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 42, itemId = 1700002009, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 24, itemId = 1701000033, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 25, itemId = 1701001001, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 28, itemId = 1708000001, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 29, itemId = 1708000010, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 30, itemId = 1701000001, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 31, itemId = 1701000010, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 32, itemId = 1702001001, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 33, itemId = 1702001011, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 34, itemId = 1703001001, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 35, itemId = 1703001011, amount = 99 });
        bagInitPacket.items.Add(new Pack { id = 36, itemId = 1701002001, amount = 2 });
        bagInitPacket.items.Add(new Pack { id = 37, itemId = 1701002008, amount = 3 });
        bagInitPacket.items.Add(new Pack { id = 38, itemId = 1708000073, amount = 2 });
        bagInitPacket.items.Add(new Pack { id = 39, itemId = 1708000026, amount = 2 });
        bagInitPacket.items.Add(new Pack { id = 40, itemId = 1708000074, amount = 2 });
        bagInitPacket.items.Add(new Pack { id = 41, itemId = 1708000027, amount = 2 });
        // Gives 10 to 30 tickets; 31 is excluded.
        bagInitPacket.items.Add(new Pack { id = 102, itemId = ItemId.EXPAND_TICKET, amount = UnityEngine.Random.Range(10,31)});
        bagInitPacket.items.Add(new Pack { id = 103, itemId = 1705000001, amount = 900 });
        bagInitPacket.items.Add(new Pack { id = 104, itemId = 1701001016, amount = 2 });
        bagInitPacket.items.Add(new Pack { id = 105, itemId = ParameterData.Find(ParameterEnum.TICKET_ID_THREE_STAR_GASHAPON), amount = 2 });
        bagInitPacket.items.Add(new Pack { id = 106, itemId = ParameterData.Find(ParameterEnum.TICKET_ID_TWO_STAR_GASHAPON), amount = 2 });
        bagInitPacket.items.Add(new Pack { id = 107, itemId = ParameterData.Find(ParameterEnum.TICKET_ID_ONE_STAR_GASHAPON), amount = 2 });
        bagInitPacket.items.Add(new Pack { id = 108, itemId = ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_GASHAPON), amount = 2 });

        bagInitPacket.items.Add(new Pack { id = 109, itemId = 1701001055, amount = 80 });
        bagInitPacket.items.Add(new Pack { id = 110, itemId = 1701001056, amount = 80 });
        bagInitPacket.items.Add(new Pack { id = 111, itemId = ItemId.PURIFY, amount = 10 });
        bagInitPacket.items.Add(new Pack { id = 195, itemId = ItemId.INFINITE_TICKET, amount = 5 });
        bagInitPacket.items.Add(new Pack { id = 112, itemId = 1704000001, amount = 3 });

        PartnerInitPacket partnerInitPacket = new PartnerInitPacket();

        var charLv = CrossAreaConsole.Instance.charLv;
        // Every partner starts at the console's level, 1 star and no zero experience, with -1
        // meaning no treasure equipped. One talent tree at level 1 is added for each talent and
        // talent-type slot in its data.
        Action<long> addPartner = (_id) =>
        {
            var partner = new Partner
            {
                id = _id,
                lv = charLv,
                exp = 0,
                starRank = 1,
                treasureSid = -1,
                holyTreasureSid = -1
            };
            for (int i = 0; i < partner.detail.talent.Length; i++)
            {
                partner.talentTrees.Add(new TalentTree { lv = 1, sequence = partner.detail.talent[i].location, starRank = 1 });
            }
            for (int i = 0; i < partner.detail.talentType.Length; i++)
            {
                partner.talentTrees.Add(new TalentTree { lv = 1, sequence = partner.detail.talentType[i].location, starRank = 1 });
            }
            partnerInitPacket.partners.Add(partner);
        };
        addPartner(2101000001);
        addPartner(2101000002);
        addPartner(2101000003);
        addPartner(2101000004);
        addPartner(2101000005);
        addPartner(2102000001);
        addPartner(2102000002);
        addPartner(2102000003);
        addPartner(2102000004);
        addPartner(2102000005);
        addPartner(2102000006);
        addPartner(2102000007);

        addPartner(2101000007);
        addPartner(2101000008);
        addPartner(2102000008);
        addPartner(2102000009);
        addPartner(2102000010);
        addPartner(2102000011);
        addPartner(2101000006);
        addPartner(2101000009);
        addPartner(2102000012);
        addPartner(2102000013);
        addPartner(2101000010);
        addPartner(2101000011);
        addPartner(2102000014);
        addPartner(2102000015);
        addPartner(2102000016);
        addPartner(2102000017);
        addPartner(2102000018);
        addPartner(2102000019);
        addPartner(2102000020);
        addPartner(2102000021);
        addPartner(2102000022);
        addPartner(2102000023);
        addPartner(2102000024);
        addPartner(2102000025);
        addPartner(2102000026);
        addPartner(2102000027);
        addPartner(2102000028);
        addPartner(2102000029);
        addPartner(2102000030);
        addPartner(2102000031);
        addPartner(2102000032);
        addPartner(2102000033);
        addPartner(2102000034);
        addPartner(2102000035);
        addPartner(2102000036);
        addPartner(2102000037);
        addPartner(2102000038);
        addPartner(2102000039);
        addPartner(2102000040);
        addPartner(2102000041);
        addPartner(2102000042);
        addPartner(2102000043);
        addPartner(2102000044);
        addPartner(2102000045);
        addPartner(2102000046);

        TreasureInitPacket treasureInitPacket_ = new TreasureInitPacket();
        FriendInitPacket friendInitPacket = new FriendInitPacket();

        PlayerInitPacket playerInitPacket = new PlayerInitPacket
        {
            playerId = 15973,
            playerLv = 1,
            playerExp = 3,
            playerName = "暱稱",
            vipLv = 10,
            deleteFriendCount = 0,
            sendGiftCount = 0,
            maxFriendLimit = 20,
            leaderPartnerId = leaderPartnerId,
            inviteCode = NewInviteCode(packet.openId),
            nextAddBpTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now.AddMinutes(3)),
            lastAddApTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now)
        };
        AngelEyeInitPacket angelEyeInitPacket = new AngelEyeInitPacket
        {
            countryId = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1100000001
        };

        // Tutorial progress survives restarts through PlayerPrefs; 0 is used when nothing has been
        // saved yet.
        tutorialProgress = PlayerPrefs.GetInt("tutorial_progress", 0);
        TutorialInitPacket tutorialInitPacket = new TutorialInitPacket
        {
            progressId = tutorialProgress,
            advancedId = PlayerPrefs.GetInt(TUTORIAL_ADVANCED_KEY, 0)
        };

        EquipmentInitPacket equipInitPacket = new EquipmentInitPacket();

        equipInitPacket.equipments.Add(new Equipment
        {
            sid = 1,
            equipId = 1720001621,
            forgeLv = 0,
            starRank = 1,
            isIdentify = 0,
            IsNew = false
        });

        equipInitPacket.equipments.Add(new Equipment
        {
            sid = 2,
            equipId = 1720001622,
            forgeLv = 0,
            starRank = 1,
            isIdentify = 0,
            IsNew = false
        });

        equipInitPacket.equipments.Add(new Equipment
        {
            sid = 3,
            equipId = 1720001623,
            forgeLv = 0,
            starRank = 1,
            isIdentify = 0,
            IsNew = false
        });

        equipInitPacket.equipments.Add(new Equipment
        {
            sid = 4,
            equipId = 1720001624,
            forgeLv = 0,
            starRank = 1,
            isIdentify = 0,
            IsNew = false
        });

        equipInitPacket.equipments.Add(new Equipment
        {
            sid = 5,
            equipId = 1720001625,
            forgeLv = 0,
            starRank = 1,
            isIdentify = 0,
            IsNew = false
        });

        equipInitPacket.equipments.Add(new Equipment
        {
            sid = 6,
            equipId = 1720001626,
            forgeLv = 0,
            starRank = 1,
            isIdentify = 0,
            IsNew = false
        });

        var timeModule = TeldatiaModuleManager.timeModule;

        DefaultMarqueeInitPacket marqueeInitPacket = new DefaultMarqueeInitPacket();
        var marq = new Marquee();
        marq.sid = 1;
        marq.type = Marquee.MarqueeType.DEFAULT;
        // The operators' default message (a MarqueeContextData key), shown in turn at any time,
        // repeating twice at a 10 interval.
        marq.message = defaultMarquee;
        marq.isTimeLimit = false;
        marq.isSpecificTime = false;
        marq.inervalTime = 10;
        marq.repeat = 2;
        marqueeInitPacket.defaultMarquees.Add(marq);

        LeagueInitPacket leagueInitPacket = new LeagueInitPacket
        {
            leagueId = 1,
            leagueName = "Orz...",
        };

        HolyTreasureInitPacket holyTreasureInitPacket = new HolyTreasureInitPacket();

        ValuePackageInitPacket valuePackageInitPacket = new ValuePackageInitPacket();
        List<ValuePackage> _valuePackage = new List<ValuePackage>();
        var ValuePackage01 = new ValuePackage
        {
            type = ValuePackage.ValuePackageType.LevelUp,
            finishTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(new DateTime(2016, 2, 17, 21, 0, 0)),
            id = 6,
        };
        var ValuePackage02 = new ValuePackage
        {
            type = ValuePackage.ValuePackageType.GodofWealth,
            finishTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(new DateTime(2016, 2, 17, 22, 0, 0)),
            id = 2,
        };
        var ValuePackage03 = new ValuePackage
        {
            type = ValuePackage.ValuePackageType.Material,
            finishTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(new DateTime(2016, 2, 17, 23, 0, 0)),
            id = 1720000001,
        };
        // Only the second package is sent; the other two are built but never added.
        _valuePackage.Add(ValuePackage02);
        valuePackageInitPacket.packages.AddRange(_valuePackage);
        valuePackageInitPacket.packages.AddRange(GetOfferedValuePackages(playerInitPacket.playerLv, LOGIN_SERVER_TIME));
        valuePackageInitPacket.materialBuyTimes = materialPackagesBought;

        RookieMissionInitPacket rookieMission = new RookieMissionInitPacket()
        {
            progress = rookieMissionProgress,
            finishTime = rookieMissionFinishTime
        };

        // Order matters to the client: the login result comes first and InitEndPacket last, with
        // everything between treated as account setup.
        AddPacket(loginResPacket);
        AddPacket(bagInitPacket);
        AddPacket(partnerInitPacket);
        AddPacket(treasureInitPacket_);
        AddPacket(friendInitPacket);
        AddPacket(playerInitPacket);
        AddPacket(new MissionInitPacket());

        // A separate packet with countryId -1 is sent instead of angelEyeInitPacket, so its random
        // country is never used.
        AddPacket(new AngelEyeInitPacket() { countryId = -1 });
        AddPacket(new KachaInitPacket { firstTopupStatus = 0 });
        AddPacket(new MailInitPacket { alreadySendMailAmount = 0 });
        AddPacket(tutorialInitPacket);
        AddPacket(equipInitPacket);
        AddPacket(marqueeInitPacket);
        AddPacket(leagueInitPacket);
        AddPacket(holyTreasureInitPacket);
        AddPacket(valuePackageInitPacket);
        AddPacket(rookieMission);
        // A fixed server time is sent instead of the current time.
        AddPacket(new SyncServerTimesPacket { times = LOGIN_SERVER_TIME });
        AddPacket(new InitEndPacket());
        SendFriendLoginBroadcasts();

        yield return null;
    }

    private IEnumerator OnUseItemPacket(UseItemPacket packet)
    {
        UseItemPacketRes resPacket = new UseItemPacketRes();

        var bagPackItem = TeldatiaModuleManager.dataModule.bagService.Find(packet.item.id);
        int useAmount = Math.Max(1, packet.item.amount);
        ItemData detail = bagPackItem == null ? null : bagPackItem.detail;

        // A missing, empty or too small stack is rejected with error -2 and nothing is added; so
        // is a chest without its key.
        if (bagPackItem == null || bagPackItem.amount < useAmount
            || (detail.effect == USE_ITEM_EFFECT_CHEST && detail.value2 != 0 && GetItemAmount(detail.value2) < useAmount))
        {
            resPacket.errorCode = -2;
        }
        else
        {
            resPacket.errorCode = 0;
            // An AP potion (effect ApRecover) produces action points equal to the item's value times the amount used.
            if (detail.effect == (int)Constants.ItemEffect.ApRecover)
            {
                var item = new Pack { itemId = ItemId.ACTION_POINT, amount = bagPackItem.detail.value * useAmount };

                var oldPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(item.itemId);

                if (oldPack != null)
                {
                    item.id = oldPack.id;
                }
                else
                {
                    // A new slot id is needed only when the bag has no action point stack yet;
                    // otherwise the existing stack's id is reused so the client updates it in
                    // place.
                    item.id = GetRandomPackId();
                }


                resPacket.items = new Acquisition();
                resPacket.items.packs.Add(item);
                // BagService.UseItemSuccess only takes the potions (effect 1), so the server gives the AP.
                GrantToBag(resPacket.items);
            }
            else if (IsWpRecoverTicket(detail.id))
            {
                // A WP recovery ticket (the league war's FightBuyWpView) gives its value of WP to the day's war.
                GetLeagueWar().wp += detail.value * useAmount;
            }
            else if (detail.effect >= USE_ITEM_EFFECT_FIRST && detail.effect <= USE_ITEM_EFFECT_LAST)
            {
                resPacket.items = UseItemContents(detail, useAmount, packet.index);
                if (resPacket.items == null)
                {
                    resPacket.errorCode = -2;
                }
            }
        }

        yield return new UnityEngine.WaitForSeconds(1.0f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The effects BagService.UseItemSuccess takes from the answer (10 to 23), among them the chest
    /// (18), whose value2 names the key one chest takes, and the demand box (23).
    /// </summary>
    private const int USE_ITEM_EFFECT_FIRST = 10;
    private const int USE_ITEM_EFFECT_CHEST = 18;
    private const int USE_ITEM_EFFECT_DEMAND_BOX = 23;
    private const int USE_ITEM_EFFECT_LAST = 23;

    /// <summary>
    /// What using an item of effects 10 to 23 gives: the ConsumableData rows of the group that is
    /// the item's id, or for a demand box the DemandBoxData row of its group (the item's value)
    /// that the player picked (index), each times the amount used; equipment, treasures and holy
    /// treasures go as such (a chest's contents), the rest as packs. BagService.UseItemSuccess
    /// leaves the used items in the bag for every effect but the demand box's, so the answer takes
    /// them (and a chest's keys) as negative packs. Null for a pick the box does not hold.
    /// </summary>
    private Acquisition UseItemContents(ItemData detail, int useAmount, int index)
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        Acquisition acquisition = new Acquisition();
        Dictionary<long, int> packIds = new Dictionary<long, int>();
        var contents = (dataModule.LoadSourceData<ConsumableData>() ?? new ConsumableData[0])
            .Where(x => x.group == detail.id && x.item != null).Select(x => new { x.item, x.amount }).ToArray();
        if (detail.effect == USE_ITEM_EFFECT_DEMAND_BOX)
        {
            contents = (dataModule.LoadSourceData<DemandBoxData>() ?? new DemandBoxData[0])
                .Where(x => x.exchangeGroup == detail.value && x.index == index && x.itemId != null).Select(x => new { item = x.itemId, x.amount }).ToArray();
            if (contents.Length == 0)
            {
                return null;
            }
        }
        foreach (var content in contents)
        {
            AddToAcquisition(acquisition, content.item.id, content.amount * useAmount, packIds);
        }
        if (detail.effect != USE_ITEM_EFFECT_DEMAND_BOX)
        {
            acquisition.packs.Add(NewPack(detail.id, -useAmount, packIds));
        }
        if (detail.effect == USE_ITEM_EFFECT_CHEST && detail.value2 != 0)
        {
            acquisition.packs.Add(NewPack(detail.value2, -useAmount, packIds));
        }
        return acquisition;
    }

    /// <summary>
    /// Finds a bag slot id not already in use, trying 1 first and then random ids in 100000 to
    /// 199998 until a free one turns up.
    /// </summary>
    private int GetRandomPackId()
    {
        int id = 1;
        var dataModule = TeldatiaModuleManager.dataModule;
        for (; ; )
        {
            if (dataModule.bagService.Find(id) == null)
            {
                return id;
            }
            // Random.Range with ints excludes the upper bound, so 199999 itself is never drawn.
            id = UnityEngine.Random.Range(100000, 199999);
        }
    }

    /// <summary>
    /// Test helper that logs whether the bag holds defaultAmount + addAmount of an item. A stack
    /// already at its limit also passes, so capped rewards are not reported as errors.
    /// </summary>
    private void CheckItemAmount(long itemid, int defaultAmount, int addAmount, string otherMessage = "")
    {
        var pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemid);
        int theLatestAmount = defaultAmount + addAmount;
        if (pack != null && pack.amount != 0)
        {
            if (pack.amount != theLatestAmount && pack.amount != pack.detail.limit)
            {
                TeldatiaDebug.LogError(otherMessage + " 道具數量錯誤, 道具ID：" + itemid + ", 原始數量：" + defaultAmount + ", 增加數量：" + addAmount + ", 最終數量：" + pack.amount);
            }
            else
            {
                TeldatiaDebug.Log(otherMessage + " 道具數量正確, 道具ID：" + itemid);
            }
        }
        else
        {
            // With no stack or an empty one, the check passes only when the expected total is also
            // 0.
            if (theLatestAmount != 0)
            {
                TeldatiaDebug.LogError(otherMessage + " 道具數量錯誤, 道具ID：" + itemid + ", 原始數量：" + defaultAmount + ", 增加數量：" + addAmount + ", 最終數量：" + 0);
            }
            else
            {
                TeldatiaDebug.Log(otherMessage + " 道具數量正確, 道具ID：" + itemid);
            }
        }

    }

    public void SendMarqueePacket(string msg, int reapeatCount = 1)
    {
        MarqueePacketBc broad = new MarqueePacketBc();
        broad.marquee.message = msg;
        broad.marquee.repeat = reapeatCount;
        AddPacket(broad);
    }

    /// <summary>
    /// Builds a partner from the data table, either the given id or, with -1, one of the fixed
    /// starter ids. An id missing from the table makes data null and the next line throws.
    /// </summary>
    public static Packet.Partner GetVirtualPartner(long partnerId = -1)
    {
        var partnerData = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>();
        Packet.Partner partner = new Partner();
        PartnerData data = null;

        long[] randomVirtualPartner = {
                                          2101000001,
                                          2101000002,
                                          2101000003,
                                          2102000001,
                                          2102000002,
                                          2102000003,
                                          2101000004,
                                          2101000005,
                                          2102000004,
                                          2102000005,
                                          2102000006,
                                          2102000007
                                      };
        int ramdomId = UnityEngine.Random.Range(0, randomVirtualPartner.Length);
        data = partnerData.FirstOrDefault((x) => x.id == (partnerId == -1 ? randomVirtualPartner[ramdomId] : partnerId));

        partner.id = data.id;
        // Star rank is 1 to 3 and level 1 to 9, since the int upper bound is exclusive.
        partner.starRank = UnityEngine.Random.Range(1, 4);
        partner.lv = UnityEngine.Random.Range(1, 10);
        return partner;
    }

    /// <summary>
    /// Random non-fragment item, 1 to 100 of it, under a random slot id from 0 to 999999; ids are
    /// not checked against the bag.
    /// </summary>
    public static Pack GetVirtualPack()
    {
        var itemData = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
        var itemDataEnumerator = itemData.Where((x) => x.type != ItemData.ItemDataType.FRAGMENT).ToList();
        return new Pack
        {
            id = UnityEngine.Random.Range(0, 1000000),
            itemId = itemDataEnumerator[UnityEngine.Random.Range(0, itemDataEnumerator.Count)].id,
            amount = UnityEngine.Random.Range(1, 101)
        };
    }

    /// <summary>
    /// Returns 1 to 10 of the partner's slice item, using the same id rule as GetVirtualPartner.
    /// </summary>
    public static ItemAmount GetVirtualPartnerSlice(long partnerId = -1)
    {

        var partnerData = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>();
        Packet.Partner partner = new Partner();
        PartnerData data = null;

        long[] randomVirtualPartner = {
                                          2101000001,
                                          2101000002,
                                          2101000003,
                                          2102000001,
                                          2102000002,
                                          2102000003,
                                          2101000004,
                                          2101000005,
                                          2102000004,
                                          2102000005,
                                          2102000006,
                                          2102000007
                                      };
        int ramdomId = UnityEngine.Random.Range(0, randomVirtualPartner.Length);
        data = partnerData.FirstOrDefault((x) => x.id == (partnerId == -1 ? randomVirtualPartner[ramdomId] : partnerId));
        return new ItemAmount()
        {
            itemId = data.sliceItem.id,
            amount = UnityEngine.Random.Range(1, 11)
        };
    }

    public static ItemAmount GetVirtualItemAmount()
    {
        var itemData = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
        var itemDataEnumerator = itemData.Where((x) => x.type != ItemData.ItemDataType.FRAGMENT).ToList();
        return new Packet.ItemAmount
        {
            itemId = itemDataEnumerator[UnityEngine.Random.Range(0, itemDataEnumerator.Count)].id,
            amount = UnityEngine.Random.Range(1, 11),
        };
    }

    /// <summary>
    /// Picks the id from items whose type is FRAGMENT; all other fields keep their defaults.
    /// </summary>
    public static Equipment GetVirtualEquipment()
    {
        var itemData = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
        var fragments = itemData.Where((x) => x.type == ItemData.ItemDataType.FRAGMENT).ToList();

        return new Equipment
        {
            equipId = fragments[UnityEngine.Random.Range(0, fragments.Count)].id,
        };
    }

    public static Treasure GetVirtualTreasure()
    {
        var treasureData = TeldatiaModuleManager.dataModule.LoadSourceData<TreasureData>();
        var treasure = new Packet.Treasure();
        treasure.treasureId = treasureData[UnityEngine.Random.Range(0, treasureData.Length)].id;
        treasure.starRank = UnityEngine.Random.Range(1, 7);
        return treasure;
    }

    public static HolyTreasure GetVirtualHolyTreasure()
    {
        var holyTreasureData = TeldatiaModuleManager.dataModule.LoadSourceData<HallowsData>();
        var holyTreasure = new Packet.HolyTreasure();
        holyTreasure.holyTreasureId = holyTreasureData[UnityEngine.Random.Range(0, holyTreasureData.Length)].id;
        return holyTreasure;
    }

    /// <summary>
    /// isLucky is 0 or 1 and doubleCount 0 to 2. A lucky package always has a shop coin pack and
    /// copies one of its packs into luckyPack.
    /// </summary>
    public static Package GetVirtualPackage()
    {
        var package = new Package();
        package.isLucky = UnityEngine.Random.Range(0, 2);
        package.doubleCount = UnityEngine.Random.Range(0, 3);
        package.packageId = UnityEngine.Random.Range(0, 1000000);
        package.acquisition = GetVirtualAcquisition();

        if (package.isLucky == 1)
        {
            if (package.acquisition.packs.FirstOrDefault((x) => x.itemId == ItemId.SHOP_COIN) == null)
            {
                var pack = new Pack();
                pack.id = UnityEngine.Random.Range(0, 1000000);
                pack.itemId = ItemId.SHOP_COIN;
                pack.amount = UnityEngine.Random.Range(10, 101);
                package.acquisition.packs.Add(pack);
            }

            // Only packs with a known, non-fragment type may be chosen; the shop coin pack added
            // above makes this list non-empty as long as its type passes the filter.
            var candidates = package.acquisition.packs.Where((x) => x.detail.type != ItemData.ItemDataType.UNKNOW && x.detail.type != ItemData.ItemDataType.FRAGMENT).ToList();
            var luckyPack = candidates[UnityEngine.Random.Range(0, candidates.Count)];
            // An odd amount is rounded up to even, so 37 becomes 38. The change is made on the
            // original pack before it is copied, so both show the new amount.
            if (luckyPack.amount % 2 != 0)
            {
                luckyPack.amount++;
            }
            package.luckyPack.Add(luckyPack.CopyNewPack());
        }
        return package;
    }

    /// <summary>
    /// Every category gets 1 to 5 random entries, so no acquisition is ever empty.
    /// </summary>
    public static Acquisition GetVirtualAcquisition()
    {
        var acquisition = new Acquisition();
        var packs = new List<Pack>();
        var packAmount = UnityEngine.Random.Range(1, 6);

        for (int i = 0; i < packAmount; i++)
        {
            packs.Add(GetVirtualPack());
        }
        acquisition.packs.AddRange(packs);

        var equipments = new List<Equipment>();
        var EquipmentAmount = UnityEngine.Random.Range(1, 6);
        for (int i = 0; i < EquipmentAmount; i++)
        {
            equipments.Add(GetVirtualEquipment());
        }
        acquisition.equipments.AddRange(equipments);

        var treasures = new List<Treasure>();
        var treasureAmount = UnityEngine.Random.Range(1, 6);
        for (int i = 0; i < treasureAmount; i++)
        {
            treasures.Add(GetVirtualTreasure());
        }
        acquisition.treasures.AddRange(treasures);

        var holyTreasures = new List<HolyTreasure>();
        var holyTreasureAmount = UnityEngine.Random.Range(1, 6);

        for (int i = 0; i < holyTreasureAmount; i++)
        {
            holyTreasures.Add(GetVirtualHolyTreasure());
        }
        acquisition.holyTreasures.AddRange(holyTreasures);
        return acquisition;
    }


    /// <summary>
    /// The progress is held in memory, answered, and persisted to PlayerPrefs so the next login
    /// reads it back in OnLoginPacket.
    /// </summary>
    private IEnumerator OnSetTutorialProgressPacket(SetTutorialProgressPacket packet)
    {
        tutorialProgress = packet.progressId;
        yield return null;
        AddPacket(new SetTutorialProgressPacketRes() { errorCode = 0 });
        // Saved after the reply is queued; since the reply is only dispatched on a later tick, the
        // value is stored before the client sees it.
        PlayerPrefs.SetInt("tutorial_progress", tutorialProgress);
    }

    IEnumerator OnGetAchievementStatePacket(GetAchievementStatePacket packet)
    {
        var resPacket = new GetAchievementStatePacketRes()
        {
            everydayState = GetAchievementList(ACHIEVEMENT_LIST_EVERYDAY).Count(x => x.type == 1),
            commanderState = GetAchievementList(ACHIEVEMENT_LIST_COMMANDER).Count(x => x.type == 1),
            lifelongState = GetAchievementList(ACHIEVEMENT_LIST_LIFELONG).Count(x => x.type == 1)
        };
        yield return new UnityEngine.WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    IEnumerator OnGetDoubleRewardPacket(GetDoubleRewardPacket packet)
    {
        CountTrialDoubles(packet.packageIds.Count);
        var resPacket = new GetDoubleRewardPacketRes()
        {
            errorCode = 0
        };
        yield return new UnityEngine.WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The battle server is this machine: NetworkModule switches to a VirtualServer of its own for it.
    /// </summary>
    IEnumerator OnGetBattlerServerInfoPacket(GetBattleServerInfoPacket packet)
    {
        var resPacket = new GetBattleServerInfoPacketRes()
        {
            serverIp = "127.0.0.1",
            serverPort = 8888
        };
        yield return new UnityEngine.WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    #region INetWork
    public bool IsConnected
    {
        get
        {
            return isConnected;
        }
    }
    public Action<bool> ConnectResponse { get; set; }
    public Action<Com.Teldatia.Network.MsgCode> LogEvent { get; set; }
    public Com.Teldatia.Network.Dispatcher dispatcher
    {
        get;
        protected set;
    }

    public void Update()
    {
        BroadcastDueMarquees();
    }
    public void Init()
    {
    }
    /// <summary>
    /// Whether RunVirtualServer's loop runs: from a Connect until the connection has closed.
    /// </summary>
    private bool serving;

    /// <summary>
    /// Main loop: each tick flushes the queue, then waits a random 0.02 to 0.2 seconds to imitate
    /// uneven network timing. It ends once the connection has closed, as a closed connection
    /// reads no more; the next Connect starts it again.
    /// </summary>
    IEnumerator RunVirtualServer()
    {
        serving = true;
        while (isConnected)
        {
            Update();
            Dispatch();
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.2f));
        }
        serving = false;
    }

    /// <summary>
    /// Drains every queued packet in one tick, in the order it was added, so a login reply and its
    /// init packets arrive together and in sequence.
    /// </summary>
    private void Dispatch()
    {
        var dispatchQueue = virtualPacketQueue;
        while (dispatchQueue.Count != 0)
        {
            object packet = dispatchQueue.Dequeue();
            this.dispatcher.Dispatch(packet);
        }
    }

    /// <summary>
    /// Replies are only queued here; they reach the dispatcher on the next Dispatch tick, not
    /// during this call.
    /// </summary>
    public void AddPacket(object packet)
    {
        this.virtualPacketQueue.Enqueue(packet);
    }
    public void AddHook<T>(Com.Teldatia.Network.IFilter filter, System.Action<T> callback, int count = 1)
    {
        this.dispatcher.AddHook<T>(filter, callback, count);
    }

    public void RemoveHook(string packetTypeName)
    {
        this.dispatcher.Remove(packetTypeName);
    }
    public void RemoveAllHooks()
    {
        this.dispatcher.RemoveAll();
    }
    /// <summary>
    /// No socket is opened; the address is ignored and the connection always reports success.
    /// </summary>
    public void Connect(string ip, int port)
    {
        isConnected = true;
        if (!serving)
            TeldatiaThread.Start(RunVirtualServer());
        if (ConnectResponse != null)
        {
            ConnectResponse(isConnected);
        }
    }

    public void Disconnect()
    {
        isConnected = false;
    }


    public List<Com.Teldatia.Network.Dispatcher.Hook> GetAllHooks()
    {
        return this.dispatcher.GetAllHooks();
    }

    private IEnumerator OnTrialTowerEndBattlePacket(TrialTowerEndBattlePacket packet)
    {
        // Applies the battle's HP changes to the tower state before replying, so the next battle
        // on this floor starts from the damaged values.
        foreach (var item in packet.partnerHpList)
        {
            var partnerHP = trialTowerInfo.PartnerHpList.FirstOrDefault((p) => p.partnerId == item.partnerId);
            if (partnerHP == null)
            {
                partnerHP = new PartnerHP()
                {
                    partnerId = item.partnerId
                };
                // A partner not yet tracked starts from its full HP, so item.HP is applied as a
                // change to that maximum; a partner at max 1000 reporting -300 is stored as 700.
                partnerHP.HP = GetMyPartnerHpMax(partnerHP.partnerId) + item.HP;
                trialTowerInfo.PartnerHpList.Add(partnerHP);
            }
            else
            {
                // A tracked partner keeps accumulating the reported change across battles, with no
                // clamp at zero or at the maximum.
                partnerHP.HP += item.HP;
            }
        }

        // Assumes a floor entry exists for the current floorId; GetFloorInfo returns null
        // otherwise and the loop below would throw.
        var floorInfo = trialTowerInfo.GetFloorInfo(trialTowerInfo.floorId);
        for (var i = 0; i < floorInfo.hpList.Count; i++)
        {
            // Enemy HP changes are matched to floor slots by index; extra reported enemies are
            // ignored and slots with no report keep their value.
            if (packet.enemyHpList.Count > i)
            {
                floorInfo.hpList[i] += packet.enemyHpList[i].HP;
            }
        }

        var resPacket = new TrialTowerEndBattlePacketRes();
        resPacket.errorCode = 0;

        // The reply is queued after a short delay to mimic server latency; the state above is
        // already updated when it arrives.
        yield return new WaitForSeconds(0.5f);
        AddPacket(resPacket);
    }
    #endregion
}
