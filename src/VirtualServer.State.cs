using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// VirtualServer's own state and start-up, and the helpers its handlers share: the account the
/// server keeps beside the client's services, pack ids for granted items, costs, copies of stored
/// records, and the broadcasts it pushes.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// Replies waiting for the next Dispatch tick, in the order they were added.
    /// </summary>
    private Queue<object> virtualPacketQueue = new Queue<object>();

    private bool isConnected;

    private int tutorialProgress;

    private TrialTowerInfo trialTowerInfo = new TrialTowerInfo();

    private AlbumServer albumServer;

    private ChatroomServer chatroomServer;

    /// <summary>
    /// Creates the dispatcher the client hooks into and the album and chat servers, and reads back
    /// what the server keeps; Connect starts the server loop, which replies from then on.
    /// </summary>
    public VirtualServer()
    {
        dispatcher = new Com.Teldatia.Network.Dispatcher();
        albumServer = new AlbumServer(this);
        chatroomServer = new ChatroomServer(this);
        Init();
        Start();
    }

    /// <summary>
    /// Runs once when the server is made: reads back what the server keeps between runs.
    /// </summary>
    public void Start()
    {
        tutorialProgress = PlayerPrefs.GetInt("tutorial_progress", 0);
        LoadOperations();
        LoadMissionProgress();
        LoadDailyReward();
        LoadCashRecords();
    }

    /// <summary>
    /// The full HP of one of the player's partners (its total ability with equipment and bonuses);
    /// 0 for a partner the player does not have.
    /// </summary>
    private int GetMyPartnerHpMax(long partnerId)
    {
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        Partner partner = partnerService.GetMyPartnerByID(partnerId);
        if (partner == null)
        {
            return 0;
        }
        return (int)partnerService.GetMyPartnerTotalAbility(partner).hp;
    }

    #region Broadcasts
    /// <summary>
    /// Tells the client which systems have something waiting on the server: new mail, today's
    /// sign-in reward, a reached invite goal, a rookie step won in its window.
    /// </summary>
    public void SendHintPacketBc()
    {
        HintPacketBc hintPacket = new HintPacketBc();
        if (mailBox.Any(x => !x.delivered))
        {
            hintPacket.hints.Add(new Hint { systemId = (long)MessageType.MailBox });
        }
        if (IsDailyRewardWaiting())
        {
            hintPacket.hints.Add(new Hint { systemId = (long)SystemIdEnum.DAILY_SIGN });
        }
        if (inviteGoals.Any(x => x.rewardState == 0 && inviteAchievedCount >= x.requiredAchievedCount))
        {
            hintPacket.hints.Add(new Hint { systemId = (long)SystemIdEnum.INVITE_CODE });
        }
        if (rookieMissionDone != -1 && rookieMissionDone == rookieMissionProgress)
        {
            hintPacket.hints.Add(new Hint { systemId = (long)Hint.Type.ROOKIEMISSION });
        }
        AddPacket(hintPacket);
    }

    /// <summary>
    /// Tells the client that the banners changed, so that it asks for them again.
    /// </summary>
    public void SendRefreshBannerPacketBc()
    {
        AddPacket(new RefreshBannerPacketBc());
    }
    #endregion

    #region Shared helpers
    /// <summary>
    /// The server's clock, in the server time the packets carry.
    /// </summary>
    private static long ServerNow
    {
        get
        {
            var timeModule = TeldatiaModuleManager.timeModule;
            return timeModule.ConvertToServerTime(timeModule.Now);
        }
    }

    /// <summary>
    /// A copy of a stored record to put in a reply, made through the packet serializer as the
    /// wire would make it, so that the client never holds the server's own objects.
    /// </summary>
    internal static T CopyOf<T>(T record) where T : class
    {
        if (record == null)
        {
            return null;
        }
        return (T)ProtoLoader.deserializeProtoObject(typeof(T), ProtoLoader.serializeProtoObject(record));
    }

    /// <summary>
    /// How many of an item the player holds.
    /// </summary>
    private static int GetItemAmount(long itemId)
    {
        Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId);
        return pack == null ? 0 : pack.amount;
    }

    /// <summary>
    /// A pack granting amount of an item. The client adds packs by pack id, so it takes the id of
    /// the bag's stack of that item, or else a free id; packIds keeps the ids given in one reply,
    /// so that every pack of one item in it lands on the same stack and two items never share an
    /// id.
    /// </summary>
    private Pack NewPack(long itemId, int amount, Dictionary<long, int> packIds)
    {
        int id;
        if (!packIds.TryGetValue(itemId, out id))
        {
            Pack stack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId);
            if (stack != null && stack.id != -1)
            {
                id = stack.id;
            }
            else
            {
                id = GetRandomPackId();
                while (packIds.ContainsValue(id))
                {
                    id = UnityEngine.Random.Range(100000, 199999);
                }
            }
            packIds[itemId] = id;
        }
        return new Pack { id = id, itemId = itemId, amount = amount };
    }

    /// <summary>
    /// An acquisition of the given items and amounts, each as AddToAcquisition puts it.
    /// </summary>
    private Acquisition NewAcquisition(IEnumerable<KeyValuePair<long, int>> items, Dictionary<long, int> packIds)
    {
        Acquisition acquisition = new Acquisition();
        foreach (var item in items)
        {
            if (item.Key > 0 && item.Value > 0)
            {
                AddToAcquisition(acquisition, item.Key, item.Value, packIds);
            }
        }
        return acquisition;
    }

    /// <summary>
    /// Adds an item as the client holds it: equipment, treasures and holy treasures one by one with
    /// ids after the player's and the acquisition's, the rest as a pack with ids as NewPack gives them.
    /// </summary>
    private void AddToAcquisition(Acquisition acquisition, long itemId, int amount, Dictionary<long, int> packIds)
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        ItemData item = dataModule.bagService.GetItemDataById(itemId);
        switch (item == null ? 0 : item.type)
        {
            case (int)Constants.ItemType.EQUIPMENT:
                for (int i = 0; i < amount; i++)
                {
                    acquisition.equipments.Add(NewEquipment(itemId, acquisition.equipments));
                }
                break;
            case (int)Constants.ItemType.TREASURE:
                int treasureSid = dataModule.treasureService.Treasures.Concat(acquisition.treasures).Select(x => x.id).DefaultIfEmpty().Max();
                for (int i = 0; i < amount; i++)
                {
                    acquisition.treasures.Add(new Treasure { id = ++treasureSid, treasureId = itemId, starRank = Math.Max(1, item.rank) });
                }
                break;
            case (int)Constants.ItemType.HOLY_TREASURE:
                int holySid = dataModule.holyTreasureService.HolyTreasures.Concat(acquisition.holyTreasures).Select(x => x.id).DefaultIfEmpty().Max();
                for (int i = 0; i < amount; i++)
                {
                    acquisition.holyTreasures.Add(new HolyTreasure { id = ++holySid, holyTreasureId = itemId });
                }
                break;
            default:
                acquisition.packs.Add(NewPack(itemId, amount, packIds));
                break;
        }
    }

    private Acquisition NewAcquisition(long itemId, int amount)
    {
        return NewAcquisition(new[] { new KeyValuePair<long, int>(itemId, amount) }, new Dictionary<long, int>());
    }

    /// <summary>
    /// Puts granted items into the account for replies whose client handler only shows them. The
    /// account's bag is the client's bag service, so the server writes it there.
    /// </summary>
    private static void GrantToBag(Acquisition acquisition)
    {
        TeldatiaModuleManager.dataModule.bagService.AddAcquisition(acquisition);
    }

    /// <summary>
    /// Gives AP_LEVEL_UP AP for each level that exp takes the player up (as PlayerService.AddExp counts them), which
    /// the level-up window (LevelUpEffectLauncher) shows added.
    /// </summary>
    private void GrantLevelUpAp(int exp)
    {
        var player = TeldatiaModuleManager.dataModule.playerService;
        int level = player.Level, left = player.Exp + exp;
        int max = player.GetPlayerExpMax(level);
        while (max != -1 && left >= max && level < ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL))
        {
            left -= max;
            max = player.GetPlayerExpMax(++level);
        }
        if (level > player.Level)
        {
            GrantToBag(NewAcquisition(Constants.ItemId.ACTION_POINT, (level - player.Level) * (int)ParameterData.Find(ParameterEnum.AP_LEVEL_UP)));
        }
    }

    /// <summary>
    /// Takes a cost from the account for requests whose client handler does not take it itself.
    /// </summary>
    private static void PayFromBag(long itemId, int amount)
    {
        if (amount > 0)
        {
            TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(itemId, amount);
        }
    }

    /// <summary>
    /// Keeps a record the server holds between runs, as packet bytes under a PlayerPrefs key.
    /// </summary>
    private static void SaveRecord(string key, object record)
    {
        PlayerPrefs.SetString(key, Convert.ToBase64String(ProtoLoader.serializeProtoObject(record)));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads back what SaveRecord kept; null when nothing was kept or it cannot be read.
    /// </summary>
    private static T LoadRecord<T>(string key) where T : class
    {
        string text = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        try
        {
            return (T)ProtoLoader.deserializeProtoObject(typeof(T), Convert.FromBase64String(text));
        }
        catch (Exception e)
        {
            TeldatiaDebug.LogWarning("VirtualServer: " + key + " could not be read: " + e.Message);
            return null;
        }
    }
    #endregion
}
