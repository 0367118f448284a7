/*
 * Shows a popup of partners who can equip one treasure and sends the equip request. OpenByScene
 * stores the treasure, shows the window and runs LoadSingleUI. That coroutine filters partners by
 * the treasure's exclusive job type, drops the current holder, builds an icon texture and adds one
 * row per partner to the grid. A row click calls PartnerSelected, which asks for confirmation; if
 * the partner already holds a treasure, a comparison window comes first. On a successful reply,
 * both partners and the treasure rows are updated locally, and closing destroys all rows.
 */
using System;
using Packet;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SelectPartnerForTreasureWindow : MonoBehaviour
{
    /// <summary>
    /// Prefab template; LoadSingleUI instantiates one copy per partner row.
    /// </summary>
    [SerializeField]
    private GameObject tempSingleCanUseTreasurePartnerObject;

    private Treasure treasure;
    private Partner selectedPartner;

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
    private CompareTreasureWindow compareTreasureWindow;
    [SerializeField]
    private TreasureFunctionWindow treasureFunctionWindow;
    [SerializeField]
    private HomepageTreasureListController treasureListController;
    [SerializeField]
    private EquipWarehouseTreasureListController equipWarehouseTreasureListController;

    /// <summary>
    /// Tracks the rows created, so LoadSingleUI can skip partners that already have a row and
    /// OnCloseButtonClickedToDo can destroy them all.
    /// </summary>
    private List<SingleCanUseTreasurePartner> canUseTreasurePartnerUIs = new List<SingleCanUseTreasurePartner>();


    void Start()
    {
        // Start runs once per component, so this handler is added only once even though the window
        // is shown and hidden many times.
        EventDelegate.Add(closeButton.onClick, OnCloseButtonClickedToDo);
    }
    //----------------
    public void OpenByScene(Transform parent_, Vector3 pos_, Treasure treasure_)
    {
        treasure = treasure_;
        gameObject.SetActive(true);

        ViewManager.Inst.StartCoroutine(LoadSingleUI());
    }

    private IEnumerator LoadSingleUI() // 這個是設定寶物可使用的人
    {
        TreasureData treasureData_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
        List<Partner> canUsePartners_ = new List<Partner>();
        // With no exclusive partner, every partner is a candidate; otherwise only partners whose
        // job type id matches the exclusive partner's.
        if (treasureData_.exclusivePartner != null)
        {
            canUsePartners_ = TeldatiaModuleManager.dataModule.partnerService.partners.Where(x => x.detail.jobType.id == treasureData_.exclusivePartner.jobType.id).ToList();
        }
        else
        {
            canUsePartners_ = TeldatiaModuleManager.dataModule.partnerService.partners.ToList();
        }
        // The partner already holding this treasure is removed, so the treasure cannot be offered
        // to its current holder.
        Partner treasureUser_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(treasure.id);
        if (treasureUser_ != null && canUsePartners_.Contains(treasureUser_))
            canUsePartners_.Remove(treasureUser_);

        string[] treasureIconNames_ = canUsePartners_.Select(x => x.detail.icon).ToArray();
        // The names come from partner icons, and the texture is rebuilt on every opening,
        // replacing the previous one.
        yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(treasureIconNames_, tex_ => dbTexture = tex_));
        
        for (int i = 0; i < canUsePartners_.Count; i++)
        {
            SingleCanUseTreasurePartner singleUI_ = canUseTreasurePartnerUIs.FirstOrDefault(x => x.PARTNER.id == canUsePartners_[i].id);
            if (singleUI_ != null)
            {
                continue;
            }

            GameObject singleObject_ = Instantiate(tempSingleCanUseTreasurePartnerObject);
            singleUI_ = singleObject_.GetComponent<SingleCanUseTreasurePartner>();
            // SetPartner reads GetDBTexture, which is why rows are created only after the texture
            // has been assigned by the yield above.
            singleUI_.SetPartner(canUsePartners_[i], this);
            canUseTreasurePartnerUIs.Add(singleUI_);

            // Assigning transform.parent keeps the world scale, so the local scale is reset to one
            // to match the grid. The grid is repositioned after each new row.
            singleObject_.transform.parent = partnerGrid.transform;
            singleObject_.transform.localScale = Vector3.one;
            partnerGrid.Reposition();
        }

        // The hint shows when the filtered list is empty, for example when the only matching
        // partner already holds this treasure.
        if (canUsePartners_.Count <= 0)
            nothingOfPartnerHint.SetActive(true);
        else
            nothingOfPartnerHint.SetActive(false);
    }

    public void PartnerSelected(Partner partner_)
    {
        // Stored because SendChangeTreasurePacket reads it when it builds the packet, which may
        // happen later after the comparison window confirms.
        selectedPartner = partner_;
        Action yesToDo_ = new Action(() =>
        {
            // A treasureSid above zero means the partner already holds a treasure. In that case
            // the compare window shows it on the left and this treasure on the right, and it calls
            // SendChangeTreasurePacket when confirmed.
            int orginPartnerTreasureId = partner_.treasureSid;
            if (partner_.treasureSid > 0)
            {
                TreasureData selectTreasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
                Treasure findTreasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(orginPartnerTreasureId);
                compareTreasureWindow.OpenByScene(parent_: null, pos_: Vector3.zero, leftTreasure_: findTreasure, rightTreasure_: treasure, actionToDo_: SendChangeTreasurePacket);
            }
            else
                SendChangeTreasurePacket(treasure);
        });

        string title_ = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_USE_TREASURE_TITLE");
        string message_ = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_USE_TREASURE_MESSAGE", partner_.detail.name, treasure.detail.name);
        string button0_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_CONFIRM");
        string button1_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_WAIT");
        // The confirm button runs yesToDo_; the other button has a null action, so it only closes
        // the message.
        NewMessageWindow.TwoButtonHaveParent(title_, message_, false, yesToDo_, null, button0_, button1_, false, transform.parent);        
    }
    //---
    private void SendChangeTreasurePacket(Treasure treasure_)
    {
        // The request pairs the selected partner's id with the treasure's id; the reply goes to
        // OnReceiveChangeTreasurePacketToDo.
        View.SendPacketToServer<ChangeTreasurePacketRes>(new ChangeTreasurePacket { partnerId = selectedPartner.id , treasureSid = treasure_.id }, OnReceiveChangeTreasurePacketToDo,true);
    }

    private void OnReceiveChangeTreasurePacketToDo(ChangeTreasurePacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            case 0:
                // The previous holder is looked up and cleared to -1 before the selected partner's
                // treasureSid is changed, and both partners are queued for sync.
                Partner beforeUser_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(treasure.id);
                if (beforeUser_ != null)
                {
                    beforeUser_.treasureSid = -1;
                    TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(beforeUser_.id);
                }
                TreasureData treasureData_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
                TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(selectedPartner.id);
                // The old id is saved before it is overwritten, so both affected rows refresh. For
                // example, a partner moving from treasure 12 to treasure 40 updates rows 12 and
                // 40.
                int orginTreasureID = selectedPartner.treasureSid;
                selectedPartner.treasureSid = treasure.id;
                // Each controller is checked for null, and only the ones that are set are
                // refreshed.
                if (treasureListController != null)
                {
                    treasureListController.UpdateSpecificTreasureUser(orginTreasureID);
                    treasureListController.UpdateSpecificTreasureUser(treasure.id);
                }
                if (equipWarehouseTreasureListController != null)
                {
                    equipWarehouseTreasureListController.UpdateSpecificTreasureUser(orginTreasureID);
                    equipWarehouseTreasureListController.UpdateSpecificTreasureUser(treasure.id);
                }
                // The compare window is closed whether or not it was opened for this change, then
                // the function window and this popup are refreshed and closed.
                compareTreasureWindow.CloseCompareTreasure();
                treasureFunctionWindow.UpdateUser();
                treasureFunctionWindow.UpdateButton();
                OnCloseButtonClickedToDo();

                break;

            // -270301	321008	NotHasPartnerOrJobTypeNotFit	使用裝備的武將不存在或職業不符合該裝備	
            // -270302	321009	HasHighestRankEquip	裝用裝備所指定的武將已有最強裝備，您必須卸除他現有的裝備後才能再幫他裝上新的裝備。	
            case -270301://無使用裝備的武將
            // Only these two codes show an error window; any other non-zero code is ignored and
            // the popup stays open.
            case -270302:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
                break;
        }
    }
    //-------------
    private void OnCloseButtonClickedToDo()
    {
        for (int i = 0; i < canUseTreasurePartnerUIs.Count; i++)
        {
            // The null checks skip rows that were already destroyed, and DestroyImmediate removes
            // the rest at once so a reopened window starts with an empty grid.
            if (canUseTreasurePartnerUIs[i] != null && canUseTreasurePartnerUIs[i].gameObject != null)
            {
                DestroyImmediate(canUseTreasurePartnerUIs[i].gameObject);
            }
        }
        canUseTreasurePartnerUIs.Clear();

        // Clearing the treasure and the selected partner means every opening must go through
        // OpenByScene again before rows or packets use them.
        treasure = null;
        selectedPartner = null;
        gameObject.SetActive(false);
    }
    //------------------
    public DynamicBatchingTexture GetDBTexture()
    {
        return dbTexture;
    }
}
