/*
 * Drives one identification option on an equipment screen. It shows the ticket item that option
 * consumes, colors the cost by whether the bag holds one, and forwards clicks to the EquipInfoBase
 * that sends the identify request. UpdateIdentifyInfo must run before the button does anything,
 * because that is where the click handler is attached.
 */
using UnityEngine;
using Packet;

/// <summary>
/// 單一一種裝備鑑定方式的切換畫面所需要的物件。使用場景以裝備資訊為主。
/// </summary>
public class SingleEquipIdentifyUI : MonoBehaviour
{
    [SerializeField]
    private IdentifyEquipmentPacket.IdentificationType identifyType;
    [SerializeField]
    private UIButton identifyButton;
    [SerializeField]
    private UITexture identifyMaterialIcon;
    [SerializeField]
    private UILabel identifyMaterialCost;

    [SerializeField]
    private EquipInfoBase equipInfoBase;//裝備操作場景一定會需要處理裝備的動作，所以通常會由此一起修改

    public void UpdateIdentifyInfo()
    {
        long ticketId = -1;

        // Only NORMAL and ADVANCED map to a configured ticket id. Any other type returns before
        // the icon, cost label or button wiring are touched.
        if (identifyType == Packet.IdentifyEquipmentPacket.IdentificationType.NORMAL)
        {
            ticketId = System.Convert.ToInt64(
                                            ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_IDENTIFICATION)
                                            );
        }
        else if (identifyType == Packet.IdentifyEquipmentPacket.IdentificationType.ADVANCED)
        {
            ticketId = System.Convert.ToInt64(
                                            ParameterData.Find(ParameterEnum.TICKET_ID_ADVANCED_IDENTIFICATION)
                                            );
        }
        else
        {
            return;
        }

        ItemData ticket = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(ticketId);
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(ticket.spriteName, (tex_) =>
        {
            if (tex_ != null)
            {
                identifyMaterialIcon.mainTexture = tex_;
            }
        }));

        Pack identifyPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ticketId);
        // The cost is always 1. The NGUI color tag written before it differs when the bag holds
        // none of the ticket.
        if (identifyPack.amount <= 0)
        {
            identifyMaterialCost.text = "[FF0000]";
        }
        else
        {
            identifyMaterialCost.text = "[FFFFFF]";
        }
        identifyMaterialCost.text += "1";
         
        EventDelegate.Add(identifyButton.onClick, OnIdentifyButtonClickedToDo);
    }

    /// <summary>
    /// 打開/關閉操作按鈕
    /// </summary>
    /// <param name="isOpen_"></param>
    public void SwitchButton(bool isOpen_)
    {
        identifyButton.isEnabled = isOpen_;
    }

    /// <summary>
    /// Forwards this option's identifyType to equipInfoBase, which sends the packet.
    /// </summary>
    private void OnIdentifyButtonClickedToDo()
    {
        equipInfoBase.SendIdentifyPacket(identifyType);
    }
}
