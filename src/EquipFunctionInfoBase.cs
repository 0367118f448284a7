/*
 * Wires the function buttons of the equipment info panel. Forge, evolve, inlay and identify open
 * their sub-windows only after checking the equipment: not at the top forge level, star rank below
 * rankMax, identified, and not yet identified, respectively. The change handler and the
 * ability-upgrade hook are virtual and empty here. Unload requires undress tickets equal to the
 * star rank and confirms through a cost window before sending its packet. On success it deducts
 * the tickets, removes the equipment from its partner and closes the info.
 */
using System.Collections.Generic;
using UnityEngine;
using Packet;

/// <summary>
/// 裝備詳細資訊功能頁面
/// </summary>
public class EquipFunctionInfoBase : EquipInfoBase
{
    protected bool isThisTimeKeepEquip = false;

    #region AlsoUse

    [SerializeField]
    protected UIButton forgeButton;

    [SerializeField]
    protected UIButton evolveButton;

    [SerializeField]
    protected UIButton inlaidButton;

    [SerializeField]
    protected UIButton identifyButton;

    [SerializeField]
    protected UIButton changeEquipButton;

    [SerializeField]
    protected UIButton unloadEquipButton;

    [SerializeField]
    protected GameObject forgeRemindObject;

    [SerializeField]
    protected GameObject evolveRemindObject;

    #endregion

    [SerializeField]
    EquipForgeWindow equipForgeWindow;
    [SerializeField]
    EquipEvolveWindow equipEvolveWindow;
    [SerializeField]
    InlaidGemWindow inlaidGemWindow;
    [SerializeField]
    PartnerEquipIdentifyWindow partnerEquipIdentifyWindow;

    void Start()
    {
        EventDelegate.Set(forgeButton.onClick, OnForgeButtonClickedToDo);
        EventDelegate.Set(evolveButton.onClick, OnEvolveButtonClickedToDo);

        EventDelegate.Set(inlaidButton.onClick, OnInlaidButtonClickedToDo);
        EventDelegate.Set(identifyButton.onClick, OnIdentifyButtonClicked);
        EventDelegate.Set(changeEquipButton.onClick, OnChangeEquipButtonClickedToDo);
        EventDelegate.Set(unloadEquipButton.onClick, OnUnloadEquipButtonClickedToDo);
    }

    public void OnForgeButtonClickedToDo()
    {
        ForgingData nextForgingData = TeldatiaModuleManager.dataModule.equipService.GetNextEquipForgeData(equipment);
        // Null next forging data means the equipment is at its top forge level, so a message
        // replaces the forge window.
        if (nextForgingData == null)
        {
            MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm,
                string.Empty,
                TeldatiaModuleManager.dataModule.GetGameText("EQUIPMENT_FULL_OF_FORGE"));
            return;
        }

        equipForgeWindow.OpenByScene(null, Vector3.zero, equipment);
    }

    public void OnEvolveButtonClickedToDo()
    {
        ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
        if (equipment.starRank >= equipment.detail.rankMax)
        {
            MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm,
                string.Empty,
                TeldatiaModuleManager.dataModule.GetGameText("EQUIPMENT_FULL_OF_EVOLVE"));
            return;
        }


        // The evolve window is parented to this panel only when a partner is set.
        equipEvolveWindow.OpenByScene(partner == null ? null : transform, Vector3.zero, equipment);
    }

    public void OnInlaidButtonClickedToDo()
    {
        // Inlay opens only when isIdentify is nonzero, while identify below opens only when
        // isIdentify is not 1.
        if (equipment.isIdentify == 0)
        {
            return;
        }

        inlaidGemWindow.OpenByScene(null, Vector3.zero, equipment);
    }

    /// <summary>
    /// 點擊未鑑定按鈕
    /// </summary>
    public void OnIdentifyButtonClicked()
    {
        if (equipment.isIdentify == 1)
        {
            return;
        }

        partnerEquipIdentifyWindow.OpenByScene(equipment);
    }

    protected virtual void OnChangeEquipButtonClickedToDo()
    {

    }

    void OnUnloadEquipButtonClickedToDo()
    {
        
        Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData
            .Find(ParameterEnum.TICKET_ID_UNDRESS));
        // Unloading costs one undress ticket per star rank. For example, star rank 3 needs at
        // least 3 tickets, otherwise the ticket hint opens.
        if (pack.amount < equipment.starRank)
        {
            ItemData ticketData = TeldatiaModuleManager.dataModule.
                bagService.GetItemDataById(ParameterData.Find(ParameterEnum.TICKET_ID_UNDRESS));
            GetEquipMaterialHintWindow.OpenByResources(ticketData, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint);
            return;
        }

        string title_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_UNLOAD_TITLE");
        string message_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_UNLOAD_MESSAGE");

        CostWindow.OpenConsumeWinByResources(title_, message_, equipment.detail, pack.detail, equipment.starRank,
            SendUnloadEquipPacket);
    }

    void SendUnloadEquipPacket()
    {
        ChangeEquipmentPacket packet_ = new ChangeEquipmentPacket();
        Partner partner_ = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment.sid);
        packet_.partnerId = partner_.id;
        packet_.equipmentSid = equipment.sid;

        View.SendPacketToServer<ChangeEquipmentPacketRes>(packet_, OnReceiveUnloadEquipPacketToDo, true);
    }

    protected virtual void OnReceiveUnloadEquipPacketToDo(ChangeEquipmentPacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            // Only success is handled. Tickets are deducted only after the server confirms, and
            // any other code leaves everything unchanged.
            case 0:
                //扣除物品
                Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData
                    .Find(ParameterEnum.TICKET_ID_UNDRESS));
                TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(pack.id, equipment.starRank);

                //穿脫裝備
                Partner partner_ = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment.sid);
                partner_.equipmentSids.Remove(equipment.sid);

                CloseEquipInfo();

                CheckShowAbilityUpgradeAnimation();

                break;
        }
    }

    public virtual void CheckShowAbilityUpgradeAnimation()
    {
        
    }
}
