/*
 * Reports one family partner's HP record: the coroutine keeps yielding until FamilySaveUtility
 * finishes reading, then passes the record whose partnerId matches, or the default when none does,
 * to callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;
using System.Linq;

public partial class VirtualServer : INetwork
{
    public IEnumerator GetYou1130FamilyMessage(Action<Packet.PartnerHP> callback, Packet.PartnerHP partner)
    {
        while (!FamilySaveUtility.ReadFinish())
        {
            yield return 0;
        }

        Packet.PartnerHP you1130_hp = FamilySaveUtility.GetPartnerHP().FirstOrDefault(x => x.partnerId == partner.partnerId);

        callback(you1130_hp);
    }
}
