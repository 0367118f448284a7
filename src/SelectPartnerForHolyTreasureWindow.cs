/*
 * Lets the player pick a partner to receive a given holy treasure and sends the equip request.
 * OpenByScene stores the treasure and the calling info window. A coroutine then builds a partner
 * icon texture and one entry per partner. Picking a partner sends the request at once, or goes
 * through the comparison window when that partner holds a treasure. On a successful response, the
 * treasure moves to the new partner in local data, and the entries in any assigned list
 * controllers and the info window are refreshed. The window then closes and destroys its entries.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class SelectPartnerForHolyTreasureWindow : MonoBehaviour
{
    [SerializeField]
    private GameObject tempSingleCanUseHolyTreasurePartnerObject;

    /// <summary>
    /// Treasure to equip; set on open and cleared on close.
    /// </summary>
    private Packet.HolyTreasure holyTreasure;
    /// <summary>
    /// Partner chosen in PartnerSelected; read by the send and by the response.
    /// </summary>
    private Packet.Partner selectedPartner;
    private DynamicBatchingTexture dbTexture;

    [SerializeField]
    private UIButton closeButton;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIGrid partnerGrid;
    [SerializeField]
    private GameObject nothingOfPartnerHint;

    [SerializeField]
    private CompareHolyTreasureWindow compareHolyTreasureWindow;

    /// <summary>
    /// Info window that opened this picker; it is updated after a successful equip.
    /// </summary>
    private HolyTreasureFunctionWindow holyTreasureFunctionWindow;

    [SerializeField]
    private HomepageHolyTreasureSystem homepageHolyTreasureSystem;
    [SerializeField]
    private EquipWarehouseHolyTreasureListController equipWarehouseHolyTreasureListController;

    private List<SingleCanUseHolyTreasurePartner> canUseHolyTreasurePartnerUIs = new List<SingleCanUseHolyTreasurePartner>();

    void Start()
    {
        // Registered once in Start, so the close button works on every open.
        EventDelegate.Add(closeButton.onClick, OnCloseButtonClickedToDo);
    }

    public void OpenByScene(Transform parent_, Vector3 pos_, Packet.HolyTreasure holyTreasure_, HolyTreasureFunctionWindow holyTreasureFunctionWindow_)
    {
        this.holyTreasure = holyTreasure_;
        this.holyTreasureFunctionWindow = holyTreasureFunctionWindow_;
        gameObject.SetActive(true);
        StartCoroutine(LoadSingleUI());
    }

    private IEnumerator LoadSingleUI()
    {
        // Every partner is listed, including those already holding a treasure.
        List<Packet.Partner> canUsePartners_ = TeldatiaModuleManager.dataModule.partnerService.partners.ToList();

        string[] treasureIconNames_ = canUsePartners_.Select(x => x.detail.icon).ToArray();
        yield return ViewManager.Inst.StartCoroutine(
            TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(treasureIconNames_, dbTexture_ =>
            {
                this.dbTexture = dbTexture_;
            })
        );

        for (int n = 0; n < canUsePartners_.Count; n++)
        {
            // Partners that already have an entry are skipped, so reopening does not duplicate
            // them.
            SingleCanUseHolyTreasurePartner singleUI_ = canUseHolyTreasurePartnerUIs.FirstOrDefault(x => x.PARTNER.id == canUsePartners_[n].id);
            if (singleUI_ != null)
                continue;

            GameObject singleObject_ = Instantiate(tempSingleCanUseHolyTreasurePartnerObject);
            singleUI_ = singleObject_.GetComponent<SingleCanUseHolyTreasurePartner>();
            singleUI_.SetPartner(canUsePartners_[n], this);
            canUseHolyTreasurePartnerUIs.Add(singleUI_);
            singleObject_.transform.parent = partnerGrid.transform;
            singleObject_.transform.localScale = Vector3.one;

            partnerGrid.Reposition();
        }

        // The hint shows only when there are no partners at all.
        if (canUsePartners_.Count <= 0)
        {
            nothingOfPartnerHint.SetActive(true);
        }
        else
        {
            nothingOfPartnerHint.SetActive(false);
        }
    }

    public void PartnerSelected(Packet.Partner partner_)
    {
        selectedPartner = partner_;

        // A positive sid means the partner already holds a treasure, so the comparison window
        // shows old and new and is given SendChangeTreasurePacket. Otherwise the request goes out
        // at once.
        if (partner_.holyTreasureSid > 0)
        {
            Packet.HolyTreasure currentHolyTreasure_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partner_.holyTreasureSid);
            compareHolyTreasureWindow.OpenByScene(null, Vector3.zero, currentHolyTreasure_, holyTreasure, SendChangeTreasurePacket);
        }
        else
        {
            SendChangeTreasurePacket(holyTreasure);
        }
    }

    private void SendChangeTreasurePacket(Packet.HolyTreasure holyTreasure_)
    {
        ChangeHolyTreasurePacket packet = new ChangeHolyTreasurePacket { partnerId = this.selectedPartner.id, holyTreasureSid = holyTreasure_.id };
        View.SendPacketToServer<ChangeHolyTreasurePacketRes>(packet, OnReceiveChangeHolyTreasurePacketToDo, true);
    }

    /// <summary>
    /// On a nonzero error code nothing changes and the window stays open.
    /// </summary>
    private void OnReceiveChangeHolyTreasurePacketToDo(ChangeHolyTreasurePacketRes packetRes_)
    {
        int errorCode = packetRes_.errorCode;
        if (errorCode != 0)
        {
            return;
        }


        // The treasure's previous holder loses it and is queued for sync.
        Packet.Partner usedTreasurePartner_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser(holyTreasure.id);
        if (usedTreasurePartner_ != null)
        {
            usedTreasurePartner_.holyTreasureSid = -1;
            TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(usedTreasurePartner_.id);
        }

        TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(selectedPartner.id);
        // The partner's old sid is kept so that both the old and new entries refresh; e.g. moving
        // from sid 4 to sid 9 refreshes the entries for 4 and 9.
        int previousTreasureID = selectedPartner.holyTreasureSid;
        selectedPartner.holyTreasureSid = holyTreasure.id;
        // Either list controller may be unassigned, so each is checked before use.
        if (homepageHolyTreasureSystem != null)
        {
            homepageHolyTreasureSystem.UpdateSpecificHolyTreasureUser(previousTreasureID);
            homepageHolyTreasureSystem.UpdateSpecificHolyTreasureUser(holyTreasure.id);
        }

        if(equipWarehouseHolyTreasureListController != null)
        {
            equipWarehouseHolyTreasureListController.UpdateSpecificHolyTreasureUser(previousTreasureID);
            equipWarehouseHolyTreasureListController.UpdateSpecificHolyTreasureUser(holyTreasure.id);
        }

        compareHolyTreasureWindow.CloseCompareTreasure();
        holyTreasureFunctionWindow.UpdateUser();
        holyTreasureFunctionWindow.UpdateButton();
        // Closing comes last because it clears holyTreasure and selectedPartner, which the lines
        // above still read.
        OnCloseButtonClickedToDo();
    }

    public DynamicBatchingTexture GetDBTexture()
    {
        return dbTexture;
    }

    private void OnCloseButtonClickedToDo()
    {
        for(int n = 0; n < canUseHolyTreasurePartnerUIs.Count; n++)
        {
            // Unity's null check also catches entries whose objects were already destroyed
            // elsewhere.
            if (canUseHolyTreasurePartnerUIs[n] != null && canUseHolyTreasurePartnerUIs[n].gameObject != null)
                DestroyImmediate(canUseHolyTreasurePartnerUIs[n].gameObject);
        }

        canUseHolyTreasurePartnerUIs.Clear();

        holyTreasure = null;
        selectedPartner = null;
        gameObject.SetActive(false);
    }
}
