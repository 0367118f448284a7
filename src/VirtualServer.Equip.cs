using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// Putting equipment on a partner and taking it off (ChangeEquipmentPacket). The client moves the
/// equipment between the partner's slots itself once the answer is OK (SelectEquipForPartnerWindow,
/// SelectPartnerForEquipWindow, EquipFunctionInfoBase); the server checks the request and answers
/// the forge level the equipment ends with and the piece the change used up.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The change-equipment answers the equipment windows show: no such partner, no such
    /// equipment, equipment another partner wears, too few undress tickets.
    /// </summary>
    private const int CHANGE_EQUIPMENT_ERROR_NO_PARTNER = -200501;
    private const int CHANGE_EQUIPMENT_ERROR_NO_EQUIPMENT = -200502;
    private const int CHANGE_EQUIPMENT_ERROR_WORN = -200503;
    private const int CHANGE_EQUIPMENT_ERROR_NO_TICKET = -200504;

    /// <summary>
    /// Equipment the partner wears comes off for undress tickets (one a star rank). Unworn
    /// equipment goes on; the piece the partner wore in the same part is used up and its forge
    /// levels above the new one's pass to the new one while the forging level stays within the
    /// player's level (as EquipService.CheckCanInherit counts them).
    /// </summary>
    private IEnumerator OnChangeEquipmentPacket(ChangeEquipmentPacket packet)
    {
        ChangeEquipmentPacketRes resPacket = new ChangeEquipmentPacketRes();
        var dataModule = TeldatiaModuleManager.dataModule;
        IEquipService equipService = dataModule.equipService;
        Partner partner = dataModule.partnerService.GetMyPartnerByID(packet.partnerId);
        Equipment equipment = equipService.GetMyEquipment(packet.equipmentSid);
        Partner user = equipment == null ? null : equipService.GetEquipmentUser(equipment.sid);
        if (partner == null)
        {
            resPacket.errorCode = CHANGE_EQUIPMENT_ERROR_NO_PARTNER;
        }
        else if (equipment == null)
        {
            resPacket.errorCode = CHANGE_EQUIPMENT_ERROR_NO_EQUIPMENT;
        }
        else if (user != null && user.id != partner.id)
        {
            resPacket.errorCode = CHANGE_EQUIPMENT_ERROR_WORN;
        }
        else if (user != null)
        {
            if (GetItemAmount(ParameterData.Find(ParameterEnum.TICKET_ID_UNDRESS)) < equipment.starRank)
            {
                resPacket.errorCode = CHANGE_EQUIPMENT_ERROR_NO_TICKET;
            }
            else
            {
                resPacket.equipment = CopyOf(equipment);
            }
        }
        else
        {
            resPacket.equipment = CopyOf(equipment);
            Equipment old = partner.equipmentSids.Select(x => equipService.GetMyEquipment(x))
                .FirstOrDefault(x => x != null && x.detail != null && equipment.detail != null && x.detail.equipPart == equipment.detail.equipPart);
            if (old != null)
            {
                int playerLv = dataModule.playerService.Level;
                int inherit = equipService.GetEquipInheritForgeLv(old, equipment);
                for (int i = 0; i < inherit && equipService.GetEquipDataForgingLevel(equipment.detail, resPacket.equipment.forgeLv + 1) <= playerLv; i++)
                {
                    resPacket.equipment.forgeLv++;
                }
                resPacket.deleteEquipmentSid = old.sid;
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
