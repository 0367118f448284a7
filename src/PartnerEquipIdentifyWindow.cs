/*
 * Identifies a partner's equipment with either a normal or an advanced ticket. OpenByScene stores
 * the equipment, loads each ticket's icon, writes the held count against a requirement of 1, and
 * then opens. A button press records the chosen type and checks the bag. With no ticket it opens
 * the material hint window; otherwise it sends an IdentifyEquipmentPacket. On error code 0, the
 * response handler takes one ticket off the local bag, copies the returned equipment into the
 * local object, refreshes the info panel and plays the identify animation. After the animation a
 * tutorial teacher may open, depending on the gems found, and the window closes and clears the
 * equipment.
 */
using Packet;
using UnityEngine;
using System;
using System.Collections;

public class PartnerEquipIdentifyWindow : FrontView
{
    [SerializeField] private UIButton closeButton;
    [SerializeField] private UIButton normalIdentifyButton;
    [SerializeField] private UITexture normalIdentifyMaterialIcon;
    [SerializeField] private UILabel normalIdentifyMaterialCount;
    [SerializeField] private UIButton advancedIdentifyButton;
    [SerializeField] private UITexture advancedIdentifyMaterialIcon;
    [SerializeField] private UILabel advancedIdentifyMaterialCount;
    [SerializeField] private Animator identifyAnimator;
    [SerializeField] private EquipFunctionInfoBase equipFunctionInfoBase;

    /// <summary>
    /// Result of scanning the holes after identification: normalGem if a hole has gem ability data
    /// with a matching gem item, rareGem as soon as a hole has ability data without one.
    /// </summary>
    private enum GemInlaidStatus
    {
        nothing = 0,
        normalGem = 1,
        rareGem = 2,
    }

    private Equipment equipment;
    /// <summary>
    /// Records the type of the pending request; the response handler reads it to know which ticket
    /// to deduct, so it is set before the packet is sent.
    /// </summary>
    private IdentifyEquipmentPacket.IdentificationType thisTimeIdentifyType;

    private void Start()
    {
        EventDelegate.Add(closeButton.onClick, new EventDelegate.Callback(OnCloseButtonClickedToDo));
        EventDelegate.Add(normalIdentifyButton.onClick, new EventDelegate.Callback(OnNormalIdentifyButtonClickedToDo));
        EventDelegate.Add(advancedIdentifyButton.onClick, new EventDelegate.Callback(OnAdvancedIdentifyButtonClickedToDo));
    }

    public void OpenByScene(Equipment equipment_)
    {
        equipment = equipment_;

        // The held amount comes from the bag pack, and the icon sprite comes from the ticket's
        // item data.
        int normalIdentifyCount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_IDENTIFICATION)).amount;
        ItemData normalIdentifyMaterialItemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_IDENTIFICATION));

        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(normalIdentifyMaterialItemData.spriteName, delegate (Texture2D tex_)
        {
            normalIdentifyMaterialIcon.mainTexture = tex_;
        }));

        // The label is built with NGUI colour tags. The opening tag depends on whether at least
        // one ticket is held, and the slash and the required 1 always use the second tag; 0 held
        // gives the first tag, then "0", then "/1".
        if (normalIdentifyCount < 1)
            normalIdentifyMaterialCount.text = "[FF0000]";
        else
            normalIdentifyMaterialCount.text = "[280000]";

        normalIdentifyMaterialCount.text += normalIdentifyCount +"[280000]/" + 1;

        int advancedIdentifyCount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.TICKET_ID_ADVANCED_IDENTIFICATION)).amount;
        ItemData advancedIdentifyMaterialItemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(ParameterData.Find(ParameterEnum.TICKET_ID_ADVANCED_IDENTIFICATION));

        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(advancedIdentifyMaterialItemData.spriteName, delegate (Texture2D tex_)
        {
            advancedIdentifyMaterialIcon.mainTexture = tex_;
        }));

        if (advancedIdentifyCount < 1)
            advancedIdentifyMaterialCount.text = "[FF0000]";
        else
            advancedIdentifyMaterialCount.text = "[280000]";

        advancedIdentifyMaterialCount.text += advancedIdentifyCount + "[280000]/" + 1;


        // Opens only after both labels are filled, with no parent and at the zero position.
        Open(null, Vector3.zero);
    }

    private void OnCloseButtonClickedToDo()
    {
        // Clearing the equipment means the window must be opened again through OpenByScene before
        // another identify.
        equipment = null;

        OnClose();
    }

    private void OnNormalIdentifyButtonClickedToDo()
    {
        SendIdentifyPacket(IdentifyEquipmentPacket.IdentificationType.NORMAL);
    }

    private void OnAdvancedIdentifyButtonClickedToDo()
    {
        SendIdentifyPacket(IdentifyEquipmentPacket.IdentificationType.ADVANCED);
    }

    /// <summary>
    /// 傳送鑑定裝備封包給server
    /// </summary>
    /// <param name="identifyType_"></param>
    private void SendIdentifyPacket(IdentifyEquipmentPacket.IdentificationType identifyType_)
    {
        thisTimeIdentifyType = identifyType_;

        // Stays -1 for any type other than the two handled, and that id is then looked up in the
        // bag.
        long ticketId = -1;

        switch (thisTimeIdentifyType)
        {
            case IdentifyEquipmentPacket.IdentificationType.NORMAL:
                {
                    ticketId = Convert.ToInt64(ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_IDENTIFICATION));
                    break;
                }
            case IdentifyEquipmentPacket.IdentificationType.ADVANCED:
                {
                    ticketId = Convert.ToInt64(ParameterData.Find(ParameterEnum.TICKET_ID_ADVANCED_IDENTIFICATION));
                    break;
                }
        }

        Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ticketId);

        // With no ticket held, the hint window for that ticket item opens and no packet is sent.
        if (pack.amount < 1)
        {
            ItemData itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(ticketId);
            GetEquipMaterialHintWindow.OpenByResources(itemData, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null);
            return;
        }

        IdentifyEquipmentPacket send = new IdentifyEquipmentPacket();

        send.equipmentSid = equipment.sid;
        send.identificationType = identifyType_;
        thisTimeIdentifyType = identifyType_;

        // The server's reply is routed to OnReceiveIdentifyPacketToDo.
        View.SendPacketToServer<IdentifyEquipmentPacketRes>(send, OnReceiveIdentifyPacketToDo, true);
    }
    /// <summary>
    /// server回傳鑑定裝備封包給client
    /// </summary>
    /// <param name="packetRes_"></param>
    private void OnReceiveIdentifyPacketToDo(IdentifyEquipmentPacketRes packetRes_)
    {
        // Only code 0 updates anything; the three listed codes show the error window with that
        // code, and any other code is ignored.
        switch (packetRes_.errorCode)
        {
            case 0:

                // The ticket is found again from the stored type, because the response handler
                // does not receive the request.
                long ticketId = -1;

                switch (thisTimeIdentifyType)
                {
                    case IdentifyEquipmentPacket.IdentificationType.NORMAL:
                        {
                            ticketId = Convert.ToInt64(ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_IDENTIFICATION));
                            break;
                        }
                    case IdentifyEquipmentPacket.IdentificationType.ADVANCED:
                        {
                            ticketId = Convert.ToInt64(ParameterData.Find(ParameterEnum.TICKET_ID_ADVANCED_IDENTIFICATION));
                            break;
                        }
                }

                Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ticketId);

                // The local bag count is reduced by one to match the spent ticket.
                pack.amount -= 1;

                // Fields are copied into the existing Equipment object, so any view holding the
                // same reference sees the identified data.
                equipment.equipId = packetRes_.equipment.equipId;
                equipment.isIdentify = packetRes_.equipment.isIdentify;
                equipment.sid = packetRes_.equipment.sid;

                // The holes are rebuilt from the response as new EquipmentHole objects, copying
                // only the index and the gem ability id.
                if (equipment.holes != null && equipment.holes.Count > 0)
                {
                    equipment.holes.Clear();
                }

                for (int i = 0; i < packetRes_.equipment.holes.Count; i++)
                {
                    EquipmentHole equipmentHole = new EquipmentHole();
                    equipmentHole.holeIndex = packetRes_.equipment.holes[i].holeIndex;
                    equipmentHole.gemAbilityId = packetRes_.equipment.holes[i].gemAbilityId;
                    equipment.holes.Add(equipmentHole);
                }

                // The info panel is refreshed now and again once the animation ends.
                equipFunctionInfoBase.UpdateEquipHole(null);
                equipFunctionInfoBase.UpdateButton();

                TutorialManager.OnChangeEquipCompleted();

                // The coroutine finishes the flow and then closes the window.
                StartCoroutine(WaitIdentifyAnimation());
                break;

            case -201303:
            case -201302:
            case -201301:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode, false, null);
                break;
        }
    }


    /// <summary>
    /// 等待animator時間播完
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitIdentifyAnimation()
    {
        TeldatiaModuleManager.audioMoule.PlaySE("se_equip_07");
        identifyAnimator.gameObject.SetActive(true);
        identifyAnimator.Play(0);

        // Waits for the length of the first clip in the animator's controller before hiding it.
        yield return new WaitForSeconds(identifyAnimator.runtimeAnimatorController.animationClips[0].length);

        identifyAnimator.gameObject.SetActive(false);

        equipFunctionInfoBase.UpdateEquipHole(null);
        equipFunctionInfoBase.UpdateButton();
        equipFunctionInfoBase.CheckShowAbilityUpgradeAnimation();

        TutorialManager.OnChangeEquipCompleted();

        // 完成人教學引導後才進行新手引導
        if(TeldatiaModuleManager.dataModule.tutorialService.progress > TutorialManager.Inst.notShowEquipIdentifyLive2D)
        {
            // With one hole that has ability data and a gem item and another that has ability data
            // but no gem item, the result is rareGem and the scan stops. Only matched holes give
            // normalGem, and holes with no ability data give nothing, so no teacher opens.
            GemInlaidStatus gemInlaidStatus = GemInlaidStatus.nothing;

            for (int i = 0; i < equipment.holes.Count; i++)
            {
                GemAbilityData gemAbilityData = TeldatiaModuleManager.dataModule.equipService.GetGemAbilityData(equipment.holes[i].gemAbilityId);
                ItemData gemItemData = TeldatiaModuleManager.dataModule.equipService.GetGemItemDataByAbilityDataId(equipment.holes[i].gemAbilityId);

                if (gemAbilityData != null)
                {
                    if (gemItemData == null)
                    {
                        gemInlaidStatus = GemInlaidStatus.rareGem;
                        break;
                    }
                    else
                    {
                        gemInlaidStatus = GemInlaidStatus.normalGem;
                    }
                }
            }

            // rareGem and normalGem each open a different teacher id.
            if (gemInlaidStatus == GemInlaidStatus.rareGem)
            {
                TutorialTeacher.OpenByResources(3002, null);
            }
            else if (gemInlaidStatus == GemInlaidStatus.normalGem)
            {
                TutorialTeacher.OpenByResources(3001, null);
            }
        }

        // Closing goes through the close handler, which also nulls the equipment.
        OnCloseButtonClickedToDo();
    }
}
