using System;
using System.Collections.Generic;
using System.Linq;
using Packet;

/// <summary>
/// Partners as they stand for a guild battle: the roster is taken from the player's partners when
/// the battle's data is fetched, and the battle powers come from the server
/// (LeagueBattleGetInitialPartnerPacket). A fetch for the same battle open time is answered from
/// what was fetched before.
/// </summary>
public class LeagueBattlePartnerService : ServiceBase, ILeagueBattlePartnerService
{
    public List<Packet.Partner> partners { get; set; }

    private Dictionary<long, int> partnerPowers = new Dictionary<long, int>();

    /// <summary>
    /// Open time of the battle whose data is held; 0 when nothing is held.
    /// </summary>
    private long fetchedTime;

    public LeagueBattlePartnerService()
    {
        partners = new List<Packet.Partner>();
    }

    public void GetLeagueBattlePartnersData(long nowTime, Action callback = null)
    {
        if (fetchedTime != 0 && fetchedTime == nowTime)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        NetworkModule.SendPacketToServer<LeagueBattleGetInitialPartnerPacketRes>(new LeagueBattleGetInitialPartnerPacket(), (resPacket) =>
        {
            if (resPacket.errorCode == 0)
            {
                partnerPowers = new Dictionary<long, int>();
                foreach (LeagueBattlePartnerPower power in resPacket.partnerPower)
                {
                    partnerPowers[power.partnerId] = power.partnerPower;
                }

                Packet.Partner[] myPartners = TeldatiaModuleManager.dataModule.partnerService.partners;
                partners = (myPartners == null) ? new List<Packet.Partner>() : myPartners.ToList();
                fetchedTime = nowTime;
            }
            else
            {
                MessageWindow.OpenServerError(resPacket.errorCode);
            }

            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// The power the server gave for this partner; 0 for a partner it did not list.
    /// </summary>
    public int GetPartnerBattlePower(long partnerId)
    {
        int power;
        return partnerPowers.TryGetValue(partnerId, out power) ? power : 0;
    }

    public PartnerData GetPartnerDataByID(long partnerID_)
    {
        return TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerID_);
    }

    public PartnerTotalAbility GetMyPartnerTotalAbility(Packet.Partner partner_)
    {
        return TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner_);
    }

    public void CleanAllData()
    {
        partners = new List<Packet.Partner>();
        partnerPowers = new Dictionary<long, int>();
        fetchedTime = 0;
    }
}
