using System;
using Assets.Scripts.LeagueBattle.Model;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.View
{
    /// <summary>
    /// The use button of a WP recovery ticket. The ticket (an ItemAmount) is kept in the
    /// UISaveData beside it; a click uses one ticket, reads the new WP amount from the server and
    /// hands it to the additional response.
    /// </summary>
    public class UseItemUI : MonoBehaviour
    {
        public UIButton buttonUse;
        private Action<int> additionalPacketResponse;

        private void Start()
        {
            if (buttonUse != null)
                EventDelegate.Set(buttonUse.onClick, ButtonUse_OnClick);
        }

        public void SetAdditionalPacketResponse(Action<int> response)
        {
            additionalPacketResponse = response;
        }

        public void ButtonUse_OnClick()
        {
            UISaveData saveData = GetComponent<UISaveData>();
            if (saveData == null)
                return;
            Packet.ItemAmount itemAmount = saveData.GetData<Packet.ItemAmount>();
            if (itemAmount == null)
                return;
            IBagService bagService = TeldatiaModuleManager.dataModule.bagService;
            Packet.Pack pack = bagService.FindByItemId(itemAmount.itemId);
            if (pack == null || pack.amount <= 0)
                return;
            Packet.Pack usedItem = pack.CopyNewPack();
            usedItem.amount = 1;
            bagService.UseItemPacket(usedItem, delegate(Packet.UseItemPacketRes res)
            {
                if (res.errorCode != 0)
                    return;
                Packet.Pack left = bagService.FindByItemId(itemAmount.itemId);
                itemAmount.amount = left == null ? 0 : left.amount;
                saveData.SetData(itemAmount);
                BaseApp.SendPackOnece<Packet.LeagueBattleGetWpPacketRes>(new Packet.LeagueBattleGetWpPacket(), delegate(Packet.LeagueBattleGetWpPacketRes wpRes)
                {
                    if (additionalPacketResponse != null)
                        additionalPacketResponse(wpRes.wpAmount);
                }, true);
            });
        }
    }
}
