/*
 * Lists the partners who could wear one equipment item, and carries out the swap for the partner
 * the player picks. OpenByScene stores the equipment and starts LoadSingleUI. That coroutine
 * filters partners by job type. It then drops the current wearer and anyone who already owns an
 * equal or higher rarity piece in the same slot. Next it builds a batched icon texture and adds
 * one SingleCanWearEquipPartner row per remaining partner. Clicking a row calls
 * ToWearEquipPartnerSelected, which goes through confirmation dialogs or the compare window before
 * SendChangeEquipPacket sends the request. The response handler then updates local partner and
 * equipment data, closes the windows and refreshes whichever list controllers are assigned.
 */
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;
using System.Collections;

/// ***********************************************************
/// 選擇有可能穿戴的裝備的夥伴
/// ***********************************************************
public class SelectPartnerForEquipWindow : FrontView
{
	/// <summary>
	/// 選擇的角色
	/// </summary>
	private Partner selectedPartner;

	/// <summary>
	/// 目標裝備
	/// </summary>
	private Equipment equipment;

	/// <summary>
	/// 可能裝備的夥伴
	/// </summary>
	private List<SingleCanWearEquipPartner> canWearEquipPartnerUIs = new List<SingleCanWearEquipPartner>();

    /// <summary>
    /// 欲顯示的對象
    /// </summary>
    [SerializeField]
    private GameObject tempSingleCanWearEquipPartnerObject;

    /// <summary>
    /// 動態圖集
    /// </summary>
    private DynamicBatchingTexture dbTexture;

    #region NGUI欄位
    /// <summary>
    /// 關閉按鈕
    /// </summary>
    [SerializeField]
    private UIButton closeButton;

    /// <summary>
    /// ScrollView面板
    /// </summary>
    [SerializeField]
    private UIPanel scrollViewPanel;

    /// <summary>
    /// 列表
    /// </summary>
    [SerializeField]
    private UIGrid grid;

    /// <summary>
    /// 沒有可穿戴夥伴說明
    /// </summary>
    [SerializeField]
    private GameObject nothingOfPartnerHint;

    /// <summary>
    /// 比較面板
    /// </summary>
    [SerializeField]
    private CompareChangedEquipWindow compareChangedEquipWindow;

    /// <summary>
    /// 主畫面背包
    /// </summary>
    [SerializeField]
    private HomepageEquipListController homepageEquipListController;

    /// <summary>
    /// 商店背包
    /// </summary>
    [SerializeField]
    private EquipWarehouseEquipListController equipWarehouseEquipListController;

    /// <summary>
    /// 裝備說明面板
    /// </summary>
    [SerializeField]
    private EquipInfoBase equipInfoBase;
    #endregion

    void Start()
    {
        // Registered once at start; the partner rows themselves are destroyed and rebuilt on every
        // close and open rather than kept.
        EventDelegate.Add(closeButton.onClick, OnCloseButtonClickedToDo);
    }

    #region 打開視窗
    /// <summary>
    /// 打開視窗
    /// </summary>
    /// <param name="parent_"></param>
    /// <param name="pos_"></param>
    /// <param name="equipment_"></param>
    public void OpenByScene(Transform parent_, Vector3 pos_, Equipment equipment_)
    {
        // Must be set before the coroutine starts, since LoadSingleUI reads this.equipment for its
        // filters and icons.
        equipment = equipment_;
        this.Open(parent_, pos_);
        // Puts the scroll view one depth step above the window's top depth, so the list draws over
        // the window's own panels.
        scrollViewPanel.depth = this.topDepth;
        scrollViewPanel.depth++;
        // Runs as a coroutine because the rows need the batched icon texture, and building it is
        // awaited inside LoadSingleUI.
        this.StartCoroutine("LoadSingleUI");
    }
    #endregion

    /// <summary>
    /// 讀取背包裝備顯示物件
    /// </summary>
    private IEnumerator LoadSingleUI()
    {
        // 取得裝備資料
        ItemData equipData_ = TeldatiaModuleManager.dataModule.equipService.GetEquipData(this.equipment.equipId);

        // 取得可穿戴此裝備的夥伴
        var canWearPartners_ = TeldatiaModuleManager.dataModule.partnerService.partners.Where
            (x => x.detail.jobType.id == equipData_.lockType).ToList();

        // 去除穿戴這件裝備的夥伴
        Partner currentUser_ = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(this.equipment.sid);
        // When a wearer exists, only the first entry with the same id is removed, and the loop
        // stops there.
        if (currentUser_ != null)
        {
            for (int i = 0; i < canWearPartners_.Count; i++)
            {
                if (canWearPartners_[i].id == currentUser_.id)
                {
                    canWearPartners_.Remove(canWearPartners_[i]);
                    break;
                }
            }
        }

        // 去除裝備部位相同但稀有度較高的夥伴
        IEquipService dataModuleEquipService = TeldatiaModuleManager.dataModule.equipService;
        // A partner is dropped when any owned item in the same slot has rare greater than or equal
        // to the target's. For example, with a target of rare 3, a partner wearing rare 3 or 4 in
        // that slot is removed, and one wearing rare 2 stays.
        for (int partnerIdx = 0; partnerIdx < canWearPartners_.Count; partnerIdx++)
        {
            for (int partnerEquipIdx = 0; partnerEquipIdx < canWearPartners_[partnerIdx].equipmentSids.Count; partnerEquipIdx++)
            {
                // 取得夥伴的裝備
                Equipment partnerEquipment_ =
                    dataModuleEquipService.GetMyEquipment(canWearPartners_[partnerIdx].equipmentSids[partnerEquipIdx]);
                // 如果夥伴的裝備不屬於自己的裝備站，跳脫此次循環
                // 有可能是場景站裝備
                if (partnerEquipment_ == null)
                    continue;

                // 如果不是要讀取的部位，跳脫循環
                if (partnerEquipment_.detail.equipPart != this.equipment.detail.equipPart)
                    continue;

                // 如果夥伴的裝備稀有度較高，刪除此夥伴
                if (partnerEquipment_.detail.rare >= this.equipment.detail.rare)
                {
                    // 去除此夥伴
                    canWearPartners_.Remove(canWearPartners_[partnerIdx]);
                    // 使穿戴部位索引退一格，以防止判斷時被跳過
                    partnerIdx--;
                    // Worked case: if the partner at index 2 is removed, the one at index 3 moves
                    // down to 2. The decrement plus the loop's increment brings the index back to
                    // 2, so that partner is still checked.
                    break;
                }
            }
        }

        // 取得遠端圖檔名稱陣列
        string[] partnerIconNames_ = canWearPartners_.Select(x => x.detail.icon).ToArray();
        // 等待取得動態圖集
        yield return this.StartCoroutine(
            TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(partnerIconNames_, (tex_) => { dbTexture = tex_; }));

        // 生成欲顯示的夥伴物件
        for (int i = 0; i < canWearPartners_.Count; i++)
        {
            // 查詢是否有出現過的UI
            SingleCanWearEquipPartner singleCanWearEquipPartnerUI_ =
                canWearEquipPartnerUIs.FirstOrDefault(x=>x.PARTNER.id == canWearPartners_[i].id);

            // 如果找不到，生成新的UI
            if (singleCanWearEquipPartnerUI_ == null)
            {
                // A new row is made only when no existing row has this partner's id, so rerunning
                // the load without closing does not duplicate rows.
                GameObject singleObject_ =
                    Instantiate(tempSingleCanWearEquipPartnerObject);
                singleCanWearEquipPartnerUI_ = singleObject_.GetComponent<SingleCanWearEquipPartner>();

                // SetCanWearEquipPartner reads dbTexture through GetDBTexture, so rows can only be
                // built after the texture yield above has finished.
                singleCanWearEquipPartnerUI_.SetCanWearEquipPartner(canWearPartners_[i], this);
                canWearEquipPartnerUIs.Add(singleCanWearEquipPartnerUI_);
                // After parenting under the grid the scale is reset to one, and grid.Reposition
                // below lays the rows out.
                singleObject_.transform.parent = grid.transform;
                singleObject_.transform.localScale = Vector3.one;
            }
        }

        // 重設部屬
        grid.Reposition();

        // 如果人數大於零，隱藏沒有可配置夥伴提示，否則顯示
        if (canWearPartners_.Count > 0)
        {
            nothingOfPartnerHint.SetActive(false);
        }
        else
        {
            nothingOfPartnerHint.SetActive(true);
        }
    }

    /// <summary>
    /// 通知能穿此裝備的夥伴被選擇
    /// </summary>
    /// <param name="partner_"></param>
    public void ToWearEquipPartnerSelected(Packet.Partner partner_)
    {
        // selectedPartner is read later by both SendChangeEquipPacket overloads and by the
        // response handler, so it is stored before any dialog can trigger the send.
        this.selectedPartner = partner_;
        ItemData currentEquipData_ = TeldatiaModuleManager.dataModule.equipService.GetEquipData(this.equipment.equipId);
        string confirmButtonText_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_CONFIRM");
        string waitButtonText_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_WAIT");

        // Searches the chosen partner's owned items for one in the same part as the target. On the
        // first match it opens the compare window with the old and new items and returns. If none
        // matches, it shows the dress hint dialog instead. Either way the send happens only from
        // SendChangeEquipPacket, passed in as a callback.
        System.Action checkEquipmentToDoFunc_ = () =>
        {
            for (int partnerEquipmentSidIdx = 0; partnerEquipmentSidIdx < partner_.equipmentSids.Count; partnerEquipmentSidIdx++)
            {
                Equipment partnerEquipment_ = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(partner_.equipmentSids[partnerEquipmentSidIdx]);

                // null表示是裝在場景內的裝備，不是自己的裝備
                if (partnerEquipment_ == null)
                {
                    continue;
                }

                // Items that GetMyEquipment cannot find were already skipped above, so
                // GetEquipData here only ever sees owned equipment.
                ItemData partnerEquipmentData_ = TeldatiaModuleManager.dataModule.equipService.GetEquipData(partnerEquipment_.equipId);
                if (partnerEquipmentData_.equipPart == currentEquipData_.equipPart)
                {
                    System.Action callWindowToOpenFunc_ = () =>
                    {
                        compareChangedEquipWindow.OpenByScene(null, Vector3.zero, partnerEquipment_, equipment, SendChangeEquipPacket);
                    };
                    callWindowToOpenFunc_();
                    // Returning here keeps the dress hint dialog below from also opening when a
                    // same-part item was found.
                    return;
                }
            }

            string dressHintTitle_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_DRESS_HINT_TITLE");
            string dressHintMessage_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_DRESS_HINT_MESSAGE");
            string dressHintSubtitle_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_DRESS_HINT_SUBTITLE");
            // The confirm and wait labels were fetched by the enclosing method and are captured by
            // this lambda.
            NewMessageWindow.Subtitle(dressHintTitle_, dressHintMessage_, dressHintSubtitle_, false, SendChangeEquipPacket, null, confirmButtonText_, waitButtonText_);
        };

        // 取得穿戴這個裝備的夥伴
        Packet.Partner alreadyWearingEquipmentOwner_ = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(this.equipment.sid);
        // 如果有人正在穿戴這個裝備
        if (alreadyWearingEquipmentOwner_ != null)
        {
            string changeHintTitle_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_CHANGE_HINT_TITLE");
            string changeHintMessage_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USING_HINT_MESSAGE",
                alreadyWearingEquipmentOwner_.detail.name);
            NewMessageWindow.TwoButton(changeHintTitle_, changeHintMessage_, false, checkEquipmentToDoFunc_, null, confirmButtonText_, waitButtonText_);
        }
        // 如果沒人穿戴
        else
        {
            // With no current wearer, the check runs at once and needs no extra confirmation.
            checkEquipmentToDoFunc_();
        }
    }

    /// <summary>
    /// 發送穿戴裝備封包
    /// </summary>
    private void SendChangeEquipPacket()
    {
        // The parameterless overload fits System.Action, so it can be handed to dialogs and the
        // compare window. It always forwards this window's equipment.
        this.SendChangeEquipPacket(this.equipment);
    }

    /// <summary>
    /// 發送穿戴裝備封包
    /// </summary>
    private void SendChangeEquipPacket(Equipment equipment_)
    {
        // 穿戴裝備的方法
        System.Action wieldEquipment = () =>
        {
            // 送出裝備置換封包
            View.SendPacketToServer<ChangeEquipmentPacketRes>(new ChangeEquipmentPacket
            {
                partnerId = this.selectedPartner.id,
                equipmentSid = equipment_.sid
            }, ReceiveChangeEquipmentPacketToDo);
        };

        // check_ becomes true when the selected partner owns an item whose part equals
        // this.equipment's part, meaning an existing piece will be replaced.
        bool check_ = false;
        Equipment needRemoveEquipment_ = null;
        for (int i = 0; i < this.selectedPartner.equipmentSids.Count; i++)
        {
            needRemoveEquipment_ = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(this.selectedPartner.equipmentSids[i]);
            if (needRemoveEquipment_ == null)
            {
                continue;
            }

            if (needRemoveEquipment_.detail.equipPart == this.equipment.detail.equipPart)
            {
                check_ = true;
                break;
            }
        }

        if (check_)
        {
            // Compares the forging level required for the new item at its forge level with the
            // player level. For example, a requirement of 30 against a player level of 25 shows
            // the inherit hint, while 25 against 25 shows the normal change hint.
            if (TeldatiaModuleManager.dataModule.equipService.GetEquipDataForgingLevel(equipment_.detail, equipment_.forgeLv) >
                 TeldatiaModuleManager.dataModule.playerService.Level)
            {
                string inheritTitle_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_WINDOW_TITLE");
                string inheritMessage_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_WINDOW_MESSAGE");
                string inheritSubtitle_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_WINDOW_SUB_MESSAGE");
                string cancelString_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_WINDOW_BUTTON_NAME_CONFIRM");
                string confirmString_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_WINDOW_BUTTON_NAME_CANCEL");

                // wieldEquipment is only handed to the dialog here; the packet goes out solely
                // through a dialog callback.
                NewMessageWindow.Subtitle(inheritTitle_, inheritMessage_, inheritSubtitle_, false, null, wieldEquipment, confirmString_, cancelString_);
            }
            else
            {
                string changeHintTitle_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_CHANGE_HINT_TITLE");
                string changeHintMessage_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_CHANGE_HINT_MESSAGE");
                string changeHintSubtitle_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_CHANGE_HINT_SUBTITLE");
                string confirmButtonText_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_CONFIRM");
                string waitButtonText_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_WAIT");
                NewMessageWindow.Subtitle(changeHintTitle_, changeHintMessage_, changeHintSubtitle_, false, wieldEquipment, null, confirmButtonText_, waitButtonText_);
            }
        }
        else
        {
            // With no item to replace, the packet is sent immediately without a dialog.
            wieldEquipment();
        }
    }

    /// <summary>
    /// 接收交換裝備封包處理
    /// </summary>
    /// <param name="packetRes_"></param>
    private void ReceiveChangeEquipmentPacketToDo(ChangeEquipmentPacketRes packetRes_)
    {
        // Only 0 and the four listed codes are handled; any other error code leaves the switch
        // with no action and the windows stay open.
        switch (packetRes_.errorCode)
        {
            case 0:
                // 將夥伴裝備部位與新的部位交換
                this.selectedPartner.equipmentSids.Remove(packetRes_.deleteEquipmentSid);
                this.selectedPartner.equipmentSids.Add(this.equipment.sid);

                // 取得裝備
                this.equipment.forgeLv = packetRes_.equipment.forgeLv;

                // 當被置換掉的為自己的裝備，則去除這個裝備
                Equipment needRemoveEquipment_ = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(packetRes_.deleteEquipmentSid);
                // The replaced item is dropped from owned equipment only when GetMyEquipment can
                // still find it.
                if (needRemoveEquipment_ != null)
                {
                    TeldatiaModuleManager.dataModule.equipService.RemoveEquipment(needRemoveEquipment_);
                }

                // 儲存夥伴資料
                TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(this.selectedPartner.id);
                // 關閉裝備說明面板
                this.equipInfoBase.CloseEquipInfo();
                // 關閉裝備比較窗
                this.compareChangedEquipWindow.CloseCompareChangedEquipWindow();
                // 關閉夥伴列表
                this.OnCloseButtonClickedToDo();

                // 更新裝備總表
                if (homepageEquipListController != null)
                {
                    this.homepageEquipListController.UpdateMyEquipmentsAfterChangeEquip();
                    this.homepageEquipListController.EquipSelected(this.equipment);

                    homepageEquipListController.UpdateTagButtons();
                }

                if (equipWarehouseEquipListController != null)
                {
                    this.equipWarehouseEquipListController.UpdateMyEquipmentsAfterChangeEquip();
                    this.equipWarehouseEquipListController.EquipSelected(this.equipment);
                }

                break;

            // 穿戴夥伴失敗*屬性不符
            case -200504:
            // 穿戴夥伴失敗*身分等級不足
            case -200503:
            // 穿戴夥伴失敗*裝備等級不足
            case -200502:
            // 穿戴夥伴失敗*角色等級不足
            case -200501:
                string errorTitle_ = TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE");
                NewMessageWindow.ErrorCode(errorTitle_, packetRes_.errorCode);
                break;
        }
    }

    /// <summary>
    /// 關閉按鈕按下時要做的事情
    /// </summary>
    private void OnCloseButtonClickedToDo()
    {
        // Each row is destroyed and the list is then cleared, so the next LoadSingleUI finds no
        // stale rows and builds new ones.
        for (int i = 0; i < this.canWearEquipPartnerUIs.Count; i++)
        {
            DestroyImmediate(this.canWearEquipPartnerUIs[i].gameObject);
        }
        this.canWearEquipPartnerUIs.Clear();
        // The grid is repositioned before OnClose so it is laid out empty.
        grid.Reposition();
        this.OnClose();
    }

    /// <summary>
    /// 取得動態圖集
    /// </summary>
    public DynamicBatchingTexture GetDBTexture()
    {
        // This stays null until the CreateDynamicBatchingTexture callback inside LoadSingleUI has
        // run.
        return dbTexture;
    }
}
