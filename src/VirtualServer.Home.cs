using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// The home page's requests (system switches, banners, bulletin, the bonus monster, the podium
/// rankings) and the account's (nickname, exchange codes).
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The bonus monster was already taken today (HomepageView's own message).
    /// </summary>
    private const int MONSTER_TREASURE_ERROR_TAKEN = -221102;

    /// <summary>
    /// The exchange-code answers AccountInfoView tells apart.
    /// </summary>
    private const int EXCHANGE_CODE_ERROR_INVALID = -221301;
    private const int EXCHANGE_CODE_ERROR_NOT_FOUND = -221302;
    private const int EXCHANGE_CODE_ERROR_NOT_OPEN = -221303;
    private const int EXCHANGE_CODE_ERROR_NO_COUNTS = -221304;
    private const int EXCHANGE_CODE_ERROR_ALREADY_USED = -221305;

    /// <summary>
    /// A banner the server shows on the home page between its start and end (server time).
    /// </summary>
    public class Banner
    {
        public string imgUrl;
        public string activeUrl;
        public long startTime;
        public long endTime;
    }

    /// <summary>
    /// A code players can exchange for items, which arrive by mail. A public code may be used
    /// once by each player up to maxUses in all; a personal code once.
    /// </summary>
    public class ExchangeCode
    {
        public string code;
        public bool isPublic;
        public bool isValid = true;
        public long startTime;
        public long endTime = long.MaxValue;
        public int maxUses = 1;
        public int uses;
        public List<MailAttachment> rewards = new List<MailAttachment>();
    }

    /// <summary>
    /// The server's own settings of the home page: the systems switched off, the banners, the
    /// bulletin's address, the default marquee's message (a MarqueeContextData key) and the
    /// exchange codes. The client's tables hold none of them; the operators' file sets them.
    /// </summary>
    public List<int> closedSystemIds = new List<int>();
    public List<Banner> banners = new List<Banner>();
    public string bulletinUrl;
    public string defaultMarquee;
    public List<ExchangeCode> exchangeCodes = new List<ExchangeCode>();

    /// <summary>
    /// The codes each account used (the key + the account's invite code), kept between runs as the
    /// server keeps its other one-time records.
    /// </summary>
    private const string USED_EXCHANGE_CODES_KEY = "virtual_server_used_exchange_codes_";
    private DateTime lastMonsterTreasureDay = DateTime.MinValue;

    /// <summary>
    /// Reads what the server's operators set up, from the file VirtualServer/Operations under the
    /// program's Resources: the settings above, the invite rewards and ladder, and the running
    /// activities.
    /// </summary>
    private void LoadOperations()
    {
        TextAsset operations = Resources.Load<TextAsset>("VirtualServer/Operations");
        if (operations != null)
        {
            Newtonsoft.Json.JsonConvert.PopulateObject(operations.text, this);
        }
    }

    private IEnumerator OnCheckSystemSwitchPacket(CheckSystemSwitchPacket packet)
    {
        CheckSystemSwitchPacketRes resPacket = new CheckSystemSwitchPacketRes
        {
            errorCode = 0
        };
        resPacket.systemId.AddRange(closedSystemIds);

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The banners showing now, in parallel lists.
    /// </summary>
    private IEnumerator OnGetBannerPacket(GetBannerPacket packet)
    {
        GetBannerPacketRes resPacket = new GetBannerPacketRes();
        long now = ServerNow;
        foreach (Banner banner in banners.Where(x => x.startTime <= now && now < x.endTime))
        {
            resPacket.imgUrls.Add(banner.imgUrl);
            resPacket.activeUrls.Add(banner.activeUrl);
            resPacket.startTime.Add(banner.startTime);
            resPacket.endTime.Add(banner.endTime);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnGetBulletinPacket(GetBulletinUrlPacket packet)
    {
        GetBulletinUrlPacketRes resPacket = new GetBulletinUrlPacketRes
        {
            errorCode = 0,
            url = bulletinUrl
        };

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Whether the bonus monster may show: once a day.
    /// </summary>
    private IEnumerator OnGetTreasureMonsterConditionPacket(GetTreasureMonsterConditionPacket packet)
    {
        GetTreasureMonsterConditionPacketRes resPacket = new GetTreasureMonsterConditionPacketRes
        {
            errorCode = IsMonsterTreasureTaken() ? MONSTER_TREASURE_ERROR_TAKEN : 0
        };

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The bonus monster's reward, one item drawn from the item table. The home page only shows
    /// it, so the server puts it in the bag.
    /// </summary>
    private IEnumerator OnGetMonsterTreasurePacket(GetMonsterTreasurePacket packet)
    {
        GetMonsterTreasurePacketRes resPacket = new GetMonsterTreasurePacketRes();
        if (IsMonsterTreasureTaken())
        {
            resPacket.errorCode = MONSTER_TREASURE_ERROR_TAKEN;
        }
        else
        {
            ItemAmount item = GetVirtualItemAmount();
            resPacket.errorCode = 0;
            resPacket.rewardItem = NewAcquisition(item.itemId, item.amount);
            lastMonsterTreasureDay = TeldatiaModuleManager.timeModule.Now.Date;
            GrantToBag(resPacket.rewardItem);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private bool IsMonsterTreasureTaken()
    {
        return lastMonsterTreasureDay == TeldatiaModuleManager.timeModule.Now.Date;
    }

    /// <summary>
    /// The podium of each ranking (arena, infinite battle, trial tower). This server has one
    /// player, who tops each of them with the team leader.
    /// </summary>
    private IEnumerator OnGetRankingListPacket(GetRankingListPacket packet)
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        GetRankingListPacketRes resPacket = new GetRankingListPacketRes
        {
            errorCode = 0
        };

        long leaderId = dataModule.playerService.playerIconID;
        Partner leader = dataModule.partnerService.GetMyPartnerByID(leaderId);
        long treasureId = -1;
        long holyTreasureId = -1;
        if (leader != null)
        {
            Treasure treasure = leader.treasureSid >= 0 ? dataModule.treasureService.GetMyTreasure(leader.treasureSid) : null;
            if (treasure != null)
            {
                treasureId = treasure.treasureId;
            }
            HolyTreasure holyTreasure = leader.holyTreasureSid >= 0 ? dataModule.holyTreasureService.GetMyHolyTreasureByID(leader.holyTreasureSid) : null;
            if (holyTreasure != null)
            {
                holyTreasureId = holyTreasure.holyTreasureId;
            }
        }

        if (leader != null)
        {
            foreach (SystemIdEnum system in new[] { SystemIdEnum.PVP, SystemIdEnum.INFINITE_BATTLE, SystemIdEnum.TRIAL_TOWER })
            {
                RankingData ranking = new RankingData { systemId = (int)system, type = 0 };
                ranking.playerName.Add(dataModule.playerService.Nickname);
                ranking.leaderId.Add(leaderId);
                ranking.leaderTreasure.Add(treasureId);
                ranking.leaderHolyTreasure.Add(holyTreasureId);
                resPacket.rankingData.Add(ranking);
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A new nickname must pass the same rules the client checks (AccountInfoManager.CheckNicknameRule
    /// gives their codes); the client keeps the name once accepted.
    /// </summary>
    private IEnumerator OnChangeNicknamePacket(ChangeNicknamePacket packet)
    {
        ChangeNicknamePacketRes resPacket = new ChangeNicknamePacketRes();
        string nickname = packet.nickname ?? string.Empty;
        int check = AccountInfoManager.CheckNicknameRule(nickname);
        if (check == 1)
        {
            resPacket.errorCode = 0;
        }
        else if (check == 0)
        {
            // An empty name breaks the same rule as one of spaces.
            resPacket.errorCode = -220201;
        }
        else
        {
            resPacket.errorCode = check;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Exchanges a code from the server's list; its items arrive by mail.
    /// </summary>
    private IEnumerator OnExchangeCodePacket(ExchangeCodePacket packet)
    {
        ExchangeCodePacketRes resPacket = new ExchangeCodePacketRes();
        string enteredCode = packet.exchangeCode == null ? string.Empty : packet.exchangeCode.Trim();
        ExchangeCode code = exchangeCodes.FirstOrDefault(x => string.Equals(x.code, enteredCode, StringComparison.OrdinalIgnoreCase));
        List<string> usedExchangeCodes = SplitRecord(PlayerPrefs.GetString(USED_EXCHANGE_CODES_KEY + accountInviteCode, string.Empty)).ToList();
        long now = ServerNow;
        if (code == null)
        {
            resPacket.errorCode = EXCHANGE_CODE_ERROR_NOT_FOUND;
        }
        else if (!code.isValid)
        {
            resPacket.errorCode = EXCHANGE_CODE_ERROR_INVALID;
        }
        else if (now < code.startTime || now >= code.endTime)
        {
            resPacket.errorCode = EXCHANGE_CODE_ERROR_NOT_OPEN;
        }
        else if (usedExchangeCodes.Contains(code.code))
        {
            resPacket.errorCode = EXCHANGE_CODE_ERROR_ALREADY_USED;
        }
        else if (code.uses >= code.maxUses)
        {
            resPacket.errorCode = code.isPublic ? EXCHANGE_CODE_ERROR_NO_COUNTS : EXCHANGE_CODE_ERROR_ALREADY_USED;
        }
        else
        {
            resPacket.errorCode = 0;
            code.uses++;
            usedExchangeCodes.Add(code.code);
            PlayerPrefs.SetString(USED_EXCHANGE_CODES_KEY + accountInviteCode, string.Join("\n", usedExchangeCodes.ToArray()));
            PlayerPrefs.Save();
            SendMail(MailSenderType.System, string.Empty, code.code, string.Empty, code.rewards.Select(x => new MailAttachment { itemId = x.itemId, amount = x.amount }));
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
