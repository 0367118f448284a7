/*
 * Shows one partner's holy treasure screen and sends that partner's equip and unequip requests. If
 * the partner has a treasure equipped, it shows that treasure's info window; otherwise it shows a
 * list of unequipped treasures to choose from. OpenHolyTreasureSystem must run first, because it
 * stores the partner and the partner UI that every later call reads. A change request records its
 * target sid in currentSelectedHolyTreasureSId. The response handler uses that sid to clear the
 * treasure's former user, set the partner's sid, refresh the partner UI and pick the next view.
 * Closing resets the sid to -1, so a response that arrives afterwards changes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class HolyTreasureSystem : MonoBehaviour
{
    /// <summary>
    /// Partner being edited; set on open and read by every send and by the response handler.
    /// </summary>
    private Packet.Partner partner;

    [SerializeField]
    private GameObject tempSingleHolyTreasureObject;

    /// <summary>
    /// Icon texture built from the list's sprite names in LoadUI; it stays null until the first
    /// load finishes and is handed out by GetDBTexture.
    /// </summary>
    private DynamicBatchingTexture dbTexture;

    /// <summary>
    /// Sid of the last requested change, or -1 when none is pending; the response handler ignores
    /// responses while it is -1.
    /// </summary>
    private int currentSelectedHolyTreasureSId = -1;
    [SerializeField]
    private GameObject holyTreasureListObject;
    [SerializeField]
    private UIGrid holyTreasureGrid;
    /// <summary>
    /// Entries created by LoadUI, kept across reloads and matched to treasures by sid so each
    /// unequipped treasure gets one entry.
    /// </summary>
    private List<SingleHolyTreasure> singleHolyTreasures = new List<SingleHolyTreasure>();
    [SerializeField]
    private List<UIButton> switchButtons = new List<UIButton>();
    [SerializeField]
    private HolyTreasureFunctionWindow holyTreasureFunctionWindow;
    [SerializeField]
    private HolyTreasureFunctionWindow holyTreasureFunctionWindow_NoBuff;
    [SerializeField]
    private CompareHolyTreasureWindow compareHolyTreasureWindow;

    private PartnerInformationUIControl partnerInformationUI;

    /// <summary>
    /// Open Holy Treasure System
    /// </summary>
    public void OpenHolyTreasureSystem(Packet.Partner partner_, PartnerInformationUIControl partnerInfoUI_)
    {
        this.partner = partner_;
        this.partnerInformationUI = partnerInfoUI_;
        gameObject.SetActive(true);
        ViewManager.ChangeCurrentParameterInIndex<long>(1, 12L);

        // A null lookup means nothing is equipped, so the list is shown instead of an info window.
        Packet.HolyTreasure myHolyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partner.holyTreasureSid);
        if (myHolyTreasure == null)
        {
            OpenHolyTreasureList();
        }
        else
        {
            holyTreasureListObject.SetActive(false);
            // A treasure counts as buffed only when its first exclusive buff group exists and has
            // a buffId; a group whose buffId is null sends it to the NoBuff window.
            if (myHolyTreasure.detail.exclusiveBuffGroup != null && myHolyTreasure.detail.exclusiveBuffGroup.Length > 0 && myHolyTreasure.detail.exclusiveBuffGroup[0].buffId != null)
            {
                holyTreasureFunctionWindow.OpenTreasureInfo(partner.holyTreasureSid);
                holyTreasureFunctionWindow_NoBuff.gameObject.SetActive(false);
            }
            else
            {
                holyTreasureFunctionWindow_NoBuff.OpenTreasureInfo(partner.holyTreasureSid);
                holyTreasureFunctionWindow.gameObject.SetActive(false);
            }
        }
    }

    public void BackToPartnerInformation()
    {
        partnerInformationUI.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.information, null);
    }

    public void OpenHolyTreasureList()
    {
        // Both info windows are closed and hidden before the list is shown so neither stays over
        // it.
        holyTreasureFunctionWindow.CloseHolyTreasureInfo();
        holyTreasureFunctionWindow.gameObject.SetActive(false);

        holyTreasureFunctionWindow_NoBuff.CloseHolyTreasureInfo();
        holyTreasureFunctionWindow_NoBuff.gameObject.SetActive(false);

        holyTreasureListObject.SetActive(true);
        StopCoroutine(LoadUI());
        StartCoroutine(LoadUI());
    }

    private IEnumerator LoadUI()
    {
        int usedSid_ = partner.holyTreasureSid;

        // Drops entries whose treasure is now equipped by some partner, since the list offers only
        // unequipped treasures; entries whose treasure is no longer found are kept.
        for(int idx_ = 0; idx_ < singleHolyTreasures.Count; idx_++)
        {
            Packet.HolyTreasure holyTreasure_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(singleHolyTreasures[idx_].HOLY_TREASURE_SID);
            if (holyTreasure_ == null)
                continue;

            if(TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser(holyTreasure_.id) != null)
            {
                DestroyImmediate(singleHolyTreasures[idx_].gameObject);
                singleHolyTreasures.Remove(singleHolyTreasures[idx_]);
                // Steps back after a removal so the element that moved into this index is checked
                // too; e.g. removing index 2 of 5 shifts the old index 3 down to 2.
                idx_--;
            }
        }

        // ToList gives a copy, so the filtering below removes from it and not from the service's
        // collection.
        List<Packet.HolyTreasure> myHolyTreasures_ = TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures.ToList();
        for (int idx_ = 0; idx_ < myHolyTreasures_.Count; idx_++)
        {
            if(TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser(myHolyTreasures_[idx_].id) != null)
            {
                myHolyTreasures_.Remove(myHolyTreasures_[idx_]);
                idx_--;
            }
        }

        // Icon names cover every unequipped treasure, including those that already have an entry.
        string[] treasureIconNames_ = myHolyTreasures_.Select(x => x.detail.spriteName).ToArray();

        // Entries are created only after the texture has been built and stored by the callback.
        yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(
            treasureIconNames_,
            dbTexture_ =>
            {
                this.dbTexture = dbTexture_;
            })
        );

        // New entries are created in ascending detail id order.
        myHolyTreasures_ = myHolyTreasures_.OrderBy(x => x.detail.id).ToList();

        for (int idx_ = 0; idx_ < myHolyTreasures_.Count; idx_++)
        {
            // An entry already showing this sid is reused, so reloading does not duplicate it.
            SingleHolyTreasure singleHolyTreasure_ = singleHolyTreasures.FirstOrDefault(x => x.HOLY_TREASURE_SID == myHolyTreasures_[idx_].id);
            if (singleHolyTreasure_ != null)
                continue;

            GameObject obj_ = Instantiate(tempSingleHolyTreasureObject);
            // The name carries this treasure's index in the sorted list of unequipped treasures.
            obj_.name = "SingleHolyTreasure_" + idx_;
            singleHolyTreasure_ = obj_.GetComponent<SingleHolyTreasure>();
            singleHolyTreasure_.SetHolyTreasure(myHolyTreasures_[idx_], partner.id, this);
            singleHolyTreasures.Add(singleHolyTreasure_);
            // Parenting under the grid and then resetting position and scale lets the grid's
            // Reposition below place the entry.
            obj_.transform.parent = holyTreasureGrid.transform;
            obj_.transform.localPosition = Vector3.zero;
            obj_.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        holyTreasureGrid.Reposition();
    }


    /// <summary>
    /// Close Holy Treasure System
    /// </summary>
    public void CloseHolyTreasureSystem()
    {
        // Clearing the pending sid makes any late change response return early.
        currentSelectedHolyTreasureSId = -1;
        holyTreasureFunctionWindow.CloseHolyTreasureInfo();
        holyTreasureFunctionWindow_NoBuff.CloseHolyTreasureInfo();
        // All entries are destroyed so the next open rebuilds the list for the partner passed in
        // then.
        for (int i = 0; i < singleHolyTreasures.Count; i++)
        {
            DestroyImmediate(singleHolyTreasures[i].gameObject);
        }
        singleHolyTreasures.Clear();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends the currently equipped sid. The response then finds this partner as its user and
    /// clears it.
    /// </summary>
    public void SendUnloadTreasure()
    {
        int usedSid_ = partner.holyTreasureSid;
        currentSelectedHolyTreasureSId = usedSid_;
        Packet.HolyTreasure usedHolyTreasure_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(usedSid_);

        // If the lookup returned null, SendChangeHolyTreasurePacket returns without sending.
        SendChangeHolyTreasurePacket(usedHolyTreasure_);
    }

    public void SendChangeHolyTreasure(int holyTreasureSid_)
    {
        Packet.HolyTreasure newHolyTreasure_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(holyTreasureSid_);
        currentSelectedHolyTreasureSId = holyTreasureSid_;
        // The action reads the partner's equipped sid when it runs, not when it is built, so it
        // sees the state after the confirmation dialog.
        System.Action sendNewHolyTreasureAction_ = () =>
        {
            int usedSid_ = partner.holyTreasureSid;

            Packet.HolyTreasure usedHolyTreasure_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(usedSid_);
            if(usedHolyTreasure_ != null)
            {
                // With a treasure already equipped, the comparison window shows both treasures and
                // is given SendChangeHolyTreasurePacket to send with.
                compareHolyTreasureWindow.OpenByScene(null, Vector3.zero, usedHolyTreasure_, newHolyTreasure_, SendChangeHolyTreasurePacket);             
            }
            else
            {
                SendChangeHolyTreasurePacket(newHolyTreasure_);
            }
        };

        Packet.HolyTreasure existedHolyTreasure_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partner.holyTreasureSid);
        // With nothing equipped, a confirmation dialog naming the partner and the treasure comes
        // first, and its confirm button runs the action. With something equipped, the action runs
        // at once and the comparison window serves as the confirmation.
        if(existedHolyTreasure_ == null)
        {
            string title_ = TeldatiaModuleManager.dataModule.GetGameText("HOLY_TREASURE_USE_TREASURE_TITLE");
            string desc_ = TeldatiaModuleManager.dataModule.GetGameText("HOLY_TREASURE_USE_TREASURE_MESSAGE", partner.detail.name, newHolyTreasure_.detail.name);
            string confirm_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_CONFIRM");
            string notYet_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_WAIT");
            NewMessageWindow.TwoButton(title_, desc_, false, sendNewHolyTreasureAction_, null, confirm_, notYet_, false);
        }
        else
        {
            sendNewHolyTreasureAction_();
        }
    }

    /// <summary>
    /// Equip and unequip share one packet, the partner id plus a treasure sid; a null treasure
    /// sends nothing.
    /// </summary>
    private void SendChangeHolyTreasurePacket(Packet.HolyTreasure holyTreasure_)
    {
        if (holyTreasure_ == null)
            return;

        ChangeHolyTreasurePacket packet = new ChangeHolyTreasurePacket { partnerId = this.partner.id, holyTreasureSid = holyTreasure_.id };
        View.SendPacketToServer<ChangeHolyTreasurePacketRes>(packet, OnChangeHolyTreasurePacketToDo, false);
    }

    public void OnChangeHolyTreasurePacketToDo(ChangeHolyTreasurePacketRes packetRes_)
    {
        int errorCode = packetRes_.errorCode;
        // On any nonzero error code, or once the pending sid was cleared, local state is left untouched.
        if (errorCode != 0 || currentSelectedHolyTreasureSId == -1)
        {
            return;
        }

        // Looks up who holds the pending sid; e.g. if partner A asks for sid 9 held by B, B's sid
        // becomes -1 and A's becomes 9. If A already held 9, A is the user, unload_ is true and A
        // ends with -1.
        Packet.Partner usedTreasurePartner_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser(currentSelectedHolyTreasureSId);
        bool unload_ = usedTreasurePartner_ != null && usedTreasurePartner_.id == partner.id;
        if(usedTreasurePartner_ != null)
        {
            // Every partner whose sid changes here is queued for sync.
            TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(usedTreasurePartner_.id);
            usedTreasurePartner_.holyTreasureSid = -1;
        }

        TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(partner.id);
        partner.holyTreasureSid = unload_ ? -1 : currentSelectedHolyTreasureSId;
        holyTreasureListObject.SetActive(false);
        this.compareHolyTreasureWindow.CloseCompareTreasure();
        this.partnerInformationUI.CheckCreateHolyTreasure();
        if (unload_)
        {
            // After an unload the list reopens so another treasure can be chosen.
            OpenHolyTreasureList();
            return;
        }

        // After an equip, the same buff test used on opening picks which info window shows the new
        // treasure.
        Packet.HolyTreasure usedHolyTreasure_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partner.holyTreasureSid);
        if (usedHolyTreasure_.detail.exclusiveBuffGroup != null && usedHolyTreasure_.detail.exclusiveBuffGroup.Length > 0 && usedHolyTreasure_.detail.exclusiveBuffGroup[0].buffId != null)
        {
            holyTreasureFunctionWindow.OpenTreasureInfo(partner.holyTreasureSid);
            holyTreasureFunctionWindow_NoBuff.gameObject.SetActive(false);
        }
        else
        {
            holyTreasureFunctionWindow_NoBuff.OpenTreasureInfo(partner.holyTreasureSid);
            holyTreasureFunctionWindow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the texture stored by the latest LoadUI, or null before any load has finished.
    /// </summary>
    public DynamicBatchingTexture GetDBTexture()
    {
        return dbTexture;
    }
}
