/*
 * Drives one hole slot of an equipment's socket panel. It shows whether the hole is unpunched,
 * empty or holding a gem, and it sends the punch and remove-gem requests to the server.
 * OpenHoleController must run first to bind the equipment and its hole; UpdateHole then rebuilds
 * the whole view from those two fields. Each successful server reply edits the same local objects
 * before the slot is redrawn. A null equipmentHole means the hole is not punched yet, so a
 * successful punch creates the hole locally and adds it to equipment.holes. Gem insertion itself
 * is handed to the shared InlaidGemWindow, and this slot also notifies that window after its own
 * changes.
 */
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SingleEquipHoleController : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector, with a default of -1 until then. It is sent as holeIndex in the punch
    /// and remove packets, and it becomes the index of a newly punched hole.
    /// </summary>
    [SerializeField]
    private int holeIndex = -1;
    private Equipment equipment;//關聯式這個洞的裝備
    /// <summary>
    /// Null while the hole is unpunched, and UpdateHole branches on this. After a punch it points
    /// at the same instance that was added to equipment.holes.
    /// </summary>
    private EquipmentHole equipmentHole;//這個孔洞對應的裝備
    [SerializeField]
    private UITexture gemIcon;
    [SerializeField]
    private UISprite notPunchHint;
    [SerializeField]
    private GameObject gemInfoObject;
    [SerializeField]
    private UIGrid gemAbilityGrid;
    [SerializeField]
    private UILabel gemAbility;
    [SerializeField]
    private UILabel gemAbility_2;
    [SerializeField]
    private UIButton removeGemButton;
    [SerializeField]
    private UIButton inlaidGemButton;
    [SerializeField]
    private GameObject punchInfoObject;
    [SerializeField]
    private UIButton punchButton;
    [SerializeField]
    private Animator punchAnimator;


    //打洞Window
    [SerializeField]
    private InlaidGemWindow inlaidGemWindow;


    public int HOLE_INDEX { get { return holeIndex; } }

    private void Start()
    {
        // Handlers are wired once, when the component first starts. The click methods below read
        // equipment and equipmentHole, so they assume OpenHoleController has already bound them.
        EventDelegate.Add(punchButton.onClick, OnPunchButtonClickedToDo);
        EventDelegate.Add(inlaidGemButton.onClick, OnInlaidGemButtonClickedToDo);
        EventDelegate.Add(removeGemButton.onClick, OnRemoveGemButtonClickedToDo);
    }

    /// <summary>
    /// Binds the slot to an equipment and its hole (null for an unpunched hole), activates the
    /// object and draws it. Both references are kept and are later changed in place by the server
    /// reply handlers.
    /// </summary>
    public void OpenHoleController(Equipment equipment_, EquipmentHole equipmentHole_)
    {
        equipment = equipment_;
        equipmentHole = equipmentHole_;
        gameObject.SetActive(true);
        UpdateHole();
    }

    public void UpdateHole()
    {
        // Nothing is drawn until OpenHoleController has bound an equipment.
        if (equipment == null)
        {
            return;
        }

        //這個孔尚未打開
        if (equipmentHole == null)
        {
            // Unpunched case: gem info and the inlay button are hidden, the not-punched hint and
            // placeholder icon are shown, and the punch controls are enabled.
            gemInfoObject.SetActive(false);

            inlaidGemButton.gameObject.SetActive(false);
            gemAbility.text = String.Empty;
            gemAbility_2.gameObject.SetActive(false);

            notPunchHint.gameObject.SetActive(true);

            // The placeholder icon loads asynchronously, so the texture appears when the callback
            // runs, not when this method returns. The coroutine runs on the ViewManager instance,
            // so deactivating this slot does not stop the load.
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>("ImgIcon_000", (tex_) =>
            {
                gemIcon.mainTexture = tex_;
            }));
            gemAbility.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIPMENT_NOT_PUNCH");

            punchButton.isEnabled = true;
            punchInfoObject.SetActive(true);
        }
        else
        {
            string _gemIcon = String.Empty;

            // A punched hole whose gemAbilityId is zero or less counts as empty. The remove-gem
            // reply writes 0 here after a success.
            if (equipmentHole.gemAbilityId <= 0)
            {
                //什麼都沒有鑲嵌
                _gemIcon = "ImgIcon_000";
                gemAbility.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIPMENT_INLAID_NOTHING");
                gemAbility_2.gameObject.SetActive(false);
                gemAbilityGrid.Reposition();

                gemInfoObject.SetActive(false);
                notPunchHint.gameObject.SetActive(false);
                inlaidGemButton.gameObject.SetActive(true);
                punchInfoObject.SetActive(false);
            }
            else//這一個有鑲嵌
            {
                // The gem table entry supplies both the icon name and the stat values. Each stat
                // above zero becomes one entry keyed by an ability type number from 1 to 12, and
                // GetPartnerAbilityTypeName turns that number into a label.
                GemAbilityData _gemAbility = TeldatiaModuleManager.dataModule.equipService.GetGemAbilityData(equipmentHole.gemAbilityId);
                _gemIcon = _gemAbility.gemIcon;

                //顯示裝備能力
                Dictionary<int, int> showAbilityDic = new Dictionary<int, int>();
                if (_gemAbility.physicalAtk > 0)
                {
                    showAbilityDic.Add(1, _gemAbility.physicalAtk);
                }
                if (_gemAbility.magicAtk > 0)
                {
                    showAbilityDic.Add(2, _gemAbility.magicAtk);
                }
                if (_gemAbility.physicalDef > 0)
                {
                    showAbilityDic.Add(3, _gemAbility.physicalDef);
                }
                if (_gemAbility.magicDef > 0)
                {
                    showAbilityDic.Add(4, _gemAbility.magicDef);
                }
                if (_gemAbility.cri > 0)
                {
                    showAbilityDic.Add(5, _gemAbility.cri);
                }
                if (_gemAbility.atkSpeed > 0)
                {
                    showAbilityDic.Add(6, _gemAbility.atkSpeed);
                }
                if (_gemAbility.hit > 0)
                {
                    showAbilityDic.Add(7, _gemAbility.hit);
                }
                if (_gemAbility.dodge > 0)
                {
                    showAbilityDic.Add(8, _gemAbility.dodge);
                }
                if (_gemAbility.hp > 0)
                {
                    showAbilityDic.Add(9, _gemAbility.hp);
                }
                if (_gemAbility.sp > 0)
                {
                    showAbilityDic.Add(10, _gemAbility.sp);
                }
                if (_gemAbility.moveSpeed > 0)
                {
                    showAbilityDic.Add(11, _gemAbility.moveSpeed);
                }
                if (_gemAbility.resistant > 0)
                {
                    showAbilityDic.Add(12, _gemAbility.resistant);
                }

                // More than two positive stats is only logged; the loop below still runs over
                // every entry.
                if (showAbilityDic.Count > 2)
                {
                    TeldatiaDebug.Log("檢查到寶石能力超過兩種，請檢查表格。 寶石ID : " + equipmentHole.gemAbilityId);
                }
                // The first entry fills gemAbility as the name plus " +value". Every later entry
                // shows gemAbility_2 and overwrites it, so with three stats that label ends with
                // the last one written. Example: physicalAtk 30 and hp 100 give keys 1 and 9, so
                // gemAbility reads name(1) +30 and gemAbility_2 reads name(9) +100.
                int checkIndex = 1;
                foreach (int abilityType in showAbilityDic.Keys)
                {
                    if (checkIndex == 1)
                    {
                        gemAbility.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(abilityType) + " +" + showAbilityDic[abilityType];
                    }
                    else
                    {
                        gemAbility_2.gameObject.SetActive(true);
                        gemAbility_2.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(abilityType) + " +" + showAbilityDic[abilityType];
                    }
                    checkIndex++;
                }

                inlaidGemButton.gameObject.SetActive(false);
                punchInfoObject.SetActive(false);
                notPunchHint.gameObject.SetActive(false);
                gemInfoObject.SetActive(true);

                // The grid is repositioned after the label text and visibility change, so its
                // layout matches the ability lines now shown.
                gemAbilityGrid.Reposition();
            }
            // Both punched branches share this single icon load. _gemIcon holds the placeholder
            // name for an empty hole, or the gem's icon name otherwise.
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(_gemIcon, (tex_) =>
            {
                gemIcon.mainTexture = tex_;
            }));
        }
    }

    /// <summary>
    /// Hides the slot and resets the icon, labels and hint to the unpunched look. The bound
    /// equipment and hole fields are left as they are, and the next OpenHoleController call
    /// replaces them.
    /// </summary>
    public void CloseHoleController()
    {
        gameObject.SetActive(false);
        gemIcon.mainTexture = null;
        gemAbility.text = String.Empty;
        gemAbility_2.text = String.Empty;
        gemAbility_2.gameObject.SetActive(false);
        notPunchHint.gameObject.SetActive(true);
    }

    private void SwitchButton(bool isOpen_)
    {
        removeGemButton.isEnabled = isOpen_;
        inlaidGemButton.isEnabled = isOpen_;
        punchButton.isEnabled = isOpen_;
    }

    /// <summary>
    /// 卸除寶石按鈕按下
    /// </summary>
    private void OnRemoveGemButtonClickedToDo()
    {
        // Runs only if the player confirms the dialog. It registers the server message handler
        // (removed in OnDestroy), then sends the remove request with this equipment's sid and this
        // slot's hole index.
        Action _gemRemove_yes = () =>
        {
            TeldatiaModuleManager.eventModule.RegisterHandler(TeldatiaEventType.ReceiveServerMessagePacket, ReceiveServerMessageToDo, 1);
            View.SendPacketToServer<RemoveGemPacketRes>
                (
                    new RemoveGemPacket()
                    {
                        equipmentSid = equipment.sid,
                        holeIndex = this.holeIndex
                    },
                    ReceiveRemoveGemPacketToDo,
                    true
               );
        };



        // The dialog names the gem when an item can be found for the hole's ability id; otherwise
        // a generic message is shown. The no button gets a null callback, so declining does
        // nothing.
        ItemData gemItemData = TeldatiaModuleManager.dataModule.equipService.GetGemItemDataByAbilityDataId(equipmentHole.gemAbilityId);
        string title = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INLAID_HINT_TITLE");
        string subTitle = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_REMOVE_GEM_SUBTITLE");
        string yesBtnText = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_CONFIRM");
        string noBtnText = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_WAIT");

        if (gemItemData != null)
        {
            string hintString = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_REMOVE_GEM_MESSAGE", gemItemData.name);
            NewMessageWindow.Subtitle(title, hintString, subTitle, false, _gemRemove_yes, null, yesBtnText, noBtnText);
        }
        else
        {
            string hintString = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_REMOVE_RARE_GEM_MESSAGE");
            NewMessageWindow.Subtitle(title, hintString, subTitle, false, _gemRemove_yes, null, yesBtnText, noBtnText);
        }
    }

    private void ReceiveRemoveGemPacketToDo(RemoveGemPacketRes packetRes_)
    {
        // Only code 0 changes state: the hole is marked empty, the slot is redrawn, and the window
        // is told to re-check its ability upgrade animation. Code -201701 shows the error window,
        // and any other code gets no feedback.
        switch (packetRes_.errorCode)
        {
            case 0:
                equipmentHole.gemAbilityId = 0;
                UpdateHole();
                inlaidGemWindow.CheckShowAbilityUpgradeAnimation();
                break;
            case -201701:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
                break;
        }
    }

    /// <summary>
    /// 鑲嵌寶石按鈕按下
    /// </summary>
    private void OnInlaidGemButtonClickedToDo()
    {
        // Inlaying needs at least one bag item whose detail type is GEM. With none, a floating
        // message appears and the selection window is not opened.
        var gems = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)Constants.ItemType.GEM).ToList();//寶石列表

        //寶石數量不足
        if (gems.Count <= 0)
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("EQUIP_NOTHING_OF_GEM_TO_INLAID"));
            return;
        }
        // Choosing a gem and sending the inlay request are left to the shared window, which
        // receives this slot's hole object.
        inlaidGemWindow.OpenSelectGemWindow(equipmentHole);
    }

    /// <summary>
    /// 打洞按鈕按下
    /// </summary>
    private void OnPunchButtonClickedToDo()
    {
        // The request is built before the stock check, but it is sent only if the bag holds at
        // least one of the chosen hammer.
        PunchEquipmentPacket packet = new PunchEquipmentPacket();
        packet.equipmentSid = equipment.sid;
        packet.holeIndex = holeIndex;

        //優先使用對應等級的鎚子，如果沒有則使用比他低的鎚子
        long useHammerItemId = TeldatiaModuleManager.dataModule.equipService.GetUsedHammer(equipment.equipId);

        // The hammer item id sets the punch type by matching one of the three configured hammer
        // ticket ids. When it matches none, the lowest hammer for this equipment is looked up
        // instead.
        if (useHammerItemId == ParameterData.Find(ParameterEnum.TICKET_ID_HAMMER1))
        {
            packet.punchType = PunchEquipmentPacket.PunchType.NORMAL;
        }
        else if (useHammerItemId == ParameterData.Find(ParameterEnum.TICKET_ID_HAMMER2))
        {
            packet.punchType = PunchEquipmentPacket.PunchType.RARE;
        }
        else if (useHammerItemId == ParameterData.Find(ParameterEnum.TICKET_ID_HAMMER3))
        {
            packet.punchType = PunchEquipmentPacket.PunchType.LEGEND;
        }
        else
        {
            useHammerItemId = TeldatiaModuleManager.dataModule.equipService.GetLowestHammer(equipment.equipId);
        }


        // With fewer than one of that hammer, a hint window about getting the item opens and
        // nothing is sent.
        Pack stuffPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(useHammerItemId);

        if (stuffPack.amount < 1)
        {
            GetEquipMaterialHintWindow.OpenByResources(stuffPack.detail, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint);
            return;
        }


        View.SendPacketToServer<PunchEquipmentPacketRes>
            (
                packet,
                OnReceivePunchEquipmentPacketToDo,
                true
            );
    }

    /// <summary>
    /// On success the client mirrors the server. It plays the sound and removes one hammer from the
    /// bag. It then creates a gemless hole at this slot's index, adds it to equipment.holes, and
    /// lets the window refresh every hole controller before the punch animation starts.
    /// </summary>
    private void OnReceivePunchEquipmentPacketToDo(PunchEquipmentPacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            case 0:
                TeldatiaModuleManager.audioMoule.PlaySE("se_equip_04");
                //消耗鎚子
                long useHammerItemId = TeldatiaModuleManager.dataModule.equipService.GetUsedHammer(equipment.equipId);
                Pack stuffPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(useHammerItemId);
                TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(stuffPack.id);

                //關聯式裝備打洞
                EquipmentHole _equipmentHole = new EquipmentHole();
                _equipmentHole.gemAbilityId = 0;
                _equipmentHole.holeIndex = this.holeIndex;
                equipment.holes.Add(_equipmentHole);
                // Because this field and equipment.holes hold the same instance, later remove or
                // inlay updates act on one object.
                equipmentHole = _equipmentHole;

                //更新裝備面板
                inlaidGemWindow.UpdateEquipHoleControllers();

                StartCoroutine(WaitPunchAnimation());

                break;
            // These four codes show the error window; any other non-zero code gets no feedback.
            case -200901:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
                break;
            case -200902:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
                break;
            case -200903:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
                break;
            case -200904:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
                break;
        }
    }

    /// <summary>
    /// Refreshes the window's hammer display first. It then shows the punch effect for the length
    /// of the first clip in the animator's controller and hides it again.
    /// </summary>
    private IEnumerator WaitPunchAnimation()
    {
        inlaidGemWindow.UpdateHammerInfo();
        punchAnimator.gameObject.SetActive(true);
        punchAnimator.Play(0);
        yield return new WaitForSeconds(punchAnimator.runtimeAnimatorController.animationClips[0].length);
        punchAnimator.gameObject.SetActive(false);
    }

    /// <summary>
    /// 收到伺服器推播訊息封包通知
    /// </summary>
    /// <param name="param_"></param>
    private void ReceiveServerMessageToDo(System.Object[] param_)
    {
    }

    /// <summary>
    /// Drops the server message handler that a confirmed gem removal registers.
    /// </summary>
    void OnDestroy()
    {
        TeldatiaModuleManager.eventModule.RemoveHandler(TeldatiaEventType.ReceiveServerMessagePacket);
    }

}
