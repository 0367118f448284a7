/*
 * Lets the player pick equipment pieces that nobody has equipped and break them down into items
 * through a server request. Opening the panel runs a coroutine that builds or tops up icon
 * textures, then UpdateEquipDecomposite fits the pool of entry UIs to the unequipped list, sorts
 * it and binds each entry. Row taps, group select and reset all change the selection, kept as sids
 * and shown in the button states and count label. Sending copies the selection into
 * pendingDecompositeEquipmentSIDs, which blocks further sends until the response removes those
 * pieces, adds rewards, plays the animation and rebuilds the list.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Packet;

public class SmeltEquipDecompositeController : MonoBehaviour
{
    [SerializeField]
    private GameObject singleCanDecompositeEquipObject;
    [SerializeField]
    private UIScrollView canDecompositeEquipScrollView;
    [SerializeField]
    private UIGrid canDecompositeEquipGrid;
    [SerializeField]
    private UIButton groupDecompositeButton;
    [SerializeField]
    private SmeltGroupDecompositeEquipWindow groupDecompositeEquipWindow;
    [SerializeField]
    private UIButton sendDecompositePacketButton;
    [SerializeField]
    private UIButton resetDecompositeButton;
    [SerializeField]
    private Animator decompositeAnimator;
    [SerializeField]
    private UILabel selectedDecompositeEquipCount;
    [SerializeField]
    private GameObject nothingHintobject;

    /// <summary>
    /// Sids of the pieces currently picked. MoveToTargetPos and the send handler each replace it
    /// with a re-sorted copy.
    /// </summary>
    private List<int> selectedDecompositeEquipmentSIDs = new List<int>();
    /// <summary>
    /// Snapshot of the sids sent in the request in flight. While it is non-null
    /// SendDecompositePacket returns early, and the response handler reads it and sets it back to
    /// null.
    /// </summary>
    private List<int> pendingDecompositeEquipmentSIDs = null;
    /// <summary>
    /// Pool of entry UIs under the grid. UpdateEquipDecomposite resizes it so its count matches the
    /// unequipped equipment count, and entry i shows the i-th sorted piece.
    /// </summary>
    private List<SingleSmeltDecompositeEquipUI> canDecompositeUIs = new List<SingleSmeltDecompositeEquipUI>();
    /// <summary>
    /// Icons loaded one at a time for sprite names that the atlas lacks, keyed by sprite name;
    /// nothing here removes entries.
    /// </summary>
    private Dictionary<string, Texture2D> piecemealTexture = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Atlas built on the first open and null until that coroutine's callback runs; SetTexture
    /// reads it directly.
    /// </summary>
    private DynamicBatchingTexture dbTexture = null;
    
    void Start()
    {
        EventDelegate.Set(groupDecompositeButton.onClick, OnGroupDecompositeButtonClicked);
        EventDelegate.Set(sendDecompositePacketButton.onClick, OnSendDecompositePacketButtonClickedToDo);
        EventDelegate.Set(resetDecompositeButton.onClick, OnResetDecompositeButtonClickedToDo);
    }

    public void OpenEquipDecomposite()
    {
        gameObject.SetActive(true);
        // The coroutine runs on ViewManager.Inst, so it is not tied to whether this object is
        // active.
        ViewManager.Inst.StartCoroutine(LoadDynamicBatchingTexture());
    }

    /// <summary>
    /// On the first open it builds the atlas from every owned piece's sprite name. On later opens
    /// it loads only names found in neither the atlas nor piecemealTexture, so pieces gained since
    /// then still get icons. Both branches end by building the list.
    /// </summary>
    private IEnumerator LoadDynamicBatchingTexture()
    {
        if(dbTexture == null)
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);

            var _iconNames = TeldatiaModuleManager.dataModule.equipService.Equipments.Select(x => x.detail.spriteName).ToList();

            // The yield waits for the nested coroutine, so the list is built only after this step.
            yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(_iconNames.ToArray()
                , (tex_) => { dbTexture = tex_; }));

            LoadingAnimation.Close();
        }
        else
        {
            var _tempIconNames = TeldatiaModuleManager.dataModule.equipService.Equipments.Select(x => x.detail.spriteName).ToList();

            var _am = TeldatiaModuleManager.assetModule;
            // With no equipment owned, the loading animation is not shown at all.
            if(_tempIconNames.Count > 0)
            {
                LoadingAnimation.Open(LoadingAnimationType.NoMask);
                for (int _idx = 0; _idx < _tempIconNames.Count; _idx++)
                {
                    // Each load is awaited before the next check, so a new sprite name shared by
                    // two pieces is loaded once; for the second piece the name is already in
                    // piecemealTexture.
                    if (!dbTexture.spriteTextureDictionary.ContainsKey(_tempIconNames[_idx])
                        && !piecemealTexture.ContainsKey(_tempIconNames[_idx]))
                    {
                        yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(_tempIconNames[_idx]
                            , (_tex) => { piecemealTexture.Add(_tempIconNames[_idx], _tex); }));
                    }
                    
                }
                LoadingAnimation.Close();
            }
        }
        CreateSingleCanDecompositeEquip();
    }

    private void CreateSingleCanDecompositeEquip()
    {
        gameObject.SetActive(true);
        UpdateEquipDecomposite();
    }

    /// <summary>
    /// Clears the selection and hints, scrolls back and hides the panel; the entry UIs stay pooled
    /// for the next open.
    /// </summary>
    public void CloseEquipDecomposite()
    {
        selectedDecompositeEquipmentSIDs.Clear();
        selectedDecompositeEquipCount.text = "0";

        for (int i = 0; i < canDecompositeUIs.Count; i++)
        {
            if (ReferenceEquals(canDecompositeUIs[i], null) == false && ReferenceEquals(canDecompositeUIs[i].gameObject, null) == false) {
                canDecompositeUIs[i].SwitchSelectedHint(false);
            }
        }

        canDecompositeEquipScrollView.ResetPosition();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Filters to unequipped pieces, resizes the pool, sorts, moves the tutorial target to the
    /// front, binds the entries and refreshes the buttons.
    /// </summary>
    public void UpdateEquipDecomposite()
    {
        var _equipService = TeldatiaModuleManager.dataModule.equipService;

        // A piece is listed only when GetEquipmentUser returns null for its sid.
        var _canDecompositeEquips = _equipService.Equipments.Where(x => _equipService.GetEquipmentUser(x.sid) == null).ToList();
        
        nothingHintobject.SetActive(_canDecompositeEquips.Count <= 0);

        // With nothing left it opens a guide window pointing to the MISSION, PVP and KACHA systems
        // and destroys the whole pool.
        if (_canDecompositeEquips.Count <= 0)
        {
            var _msg1 = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_GET_HINT_TITLE");
            var _msg2 = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_GET_HINT_MESSAGE");
            var _systemIdList = new List<SystemIdEnum>() { SystemIdEnum.MISSION, SystemIdEnum.PVP, SystemIdEnum.KACHA };

            GuideWindow.OpenByResources(_msg1, _msg2, _systemIdList);
            UpdateDecompositeButton();

            if (canDecompositeUIs.Count > 0)
            {
                for (var i = 0; i < canDecompositeUIs.Count; i++)
                {
                    DestroyImmediate(canDecompositeUIs[i].gameObject);
                }

                canDecompositeUIs.Clear();
                // It returns only after destroying entries; with an already empty pool it falls
                // through and the later steps run on empty lists.
                return;
            }
        }

        // Resizes by the difference. For example, 10 entries and 7 pieces destroys 3 entries, and
        // 7 entries and 10 pieces instantiates 3 more.
        if (_canDecompositeEquips.Count != canDecompositeUIs.Count)
        {
            if (_canDecompositeEquips.Count > canDecompositeUIs.Count)
            {
                var _gap = _canDecompositeEquips.Count - canDecompositeUIs.Count;

                for (var i = 0; i < _gap; i++)
                {
                    var _singleCanDecompositeEquip = Instantiate(singleCanDecompositeEquipObject);
                    var _singleCanDecompositeEquipUI = _singleCanDecompositeEquip.GetComponent<SingleSmeltDecompositeEquipUI>();

                    canDecompositeUIs.Add(_singleCanDecompositeEquipUI);

                    // Assigning transform.parent keeps the world scale, so the local scale is
                    // reset to one afterwards; the grid lays the entry out on Reposition.
                    _singleCanDecompositeEquip.transform.parent = canDecompositeEquipGrid.transform;
                    _singleCanDecompositeEquip.transform.localScale = Vector3.one;
                }
            }
            else
            {
                var _gap = canDecompositeUIs.Count - _canDecompositeEquips.Count;

                for (var i = 0; i < _gap; i++)
                {
                    // It always removes index 0; every remaining entry is rebound below, so it
                    // does not matter which ones go.
                    DestroyImmediate(canDecompositeUIs[0].gameObject);
                    canDecompositeUIs.Remove(canDecompositeUIs[0]);
                }
            }
        }

        // LINQ ordering is stable, so the last OrderBy is the primary key. The result is rare,
        // then lockType, then equipPart, all ascending, then starRank, power level, unidentified
        // first and detail id, all descending. For example, two rare-3 pieces with the same
        // lockType and part and star ranks 5 and 4 list the 5 first.
        _canDecompositeEquips = _canDecompositeEquips.OrderByDescending(x => x.detail.id).ToList();
        // The key is !IsIdentify(); true sorts above false, so unidentified pieces come first.
        _canDecompositeEquips = _canDecompositeEquips.OrderByDescending(x => !x.IsIdentify()).ToList();
        //總能力+強化等級
        _canDecompositeEquips = _canDecompositeEquips.OrderByDescending(x => _equipService.GetEquipPowerLevel(x.detail, x.forgeLv)).ToList();
        //星等
        _canDecompositeEquips = _canDecompositeEquips.OrderByDescending(x => x.starRank).ToList();
        _canDecompositeEquips = _canDecompositeEquips.OrderBy(x => x.detail.equipPart).ToList();
        _canDecompositeEquips = _canDecompositeEquips.OrderBy(x => x.detail.lockType).ToList();
        _canDecompositeEquips = _canDecompositeEquips.OrderBy(x => x.detail.rare).ToList();

        // 若為裝備防具教學，要將作為教學標的排到容器第一位
        if (_canDecompositeEquips.Count(x => x.detail.id == TutorialManager.Inst.hide_equipment_id) > 0) {
            // This is a swap, not a shift: the piece that was at index 0 takes the target's old
            // slot, and the rest of the sort order stays as it was.
            for (int i = 0; i < _canDecompositeEquips.Count; i++) {
                if (_canDecompositeEquips[i].detail.id == TutorialManager.Inst.hide_equipment_id) {
                    Packet.Equipment e = _canDecompositeEquips[i];
                    _canDecompositeEquips[i] = _canDecompositeEquips[0];
                    _canDecompositeEquips[0] = e;
                    break;
                }
            }
        }
        
        for (var i = 0; i < _canDecompositeEquips.Count; i++)
        {
            // This relies on the pool size having been made equal to the list size above.
            canDecompositeUIs[i].SetDecompositeEquip(_canDecompositeEquips[i], this);
        }

        canDecompositeEquipGrid.Reposition();
        canDecompositeEquipScrollView.ResetPosition();

        UpdateDecompositeButton();
    }

    private void UpdateDecompositeButton()
    {   
        // Send and reset are enabled only when at least one piece is selected.
        sendDecompositePacketButton.isEnabled = selectedDecompositeEquipmentSIDs.Count > 0;
        resetDecompositeButton.isEnabled = selectedDecompositeEquipmentSIDs.Count > 0;
        
        selectedDecompositeEquipCount.text = selectedDecompositeEquipmentSIDs.Count.ToString();
    }

    /// <summary>
    /// Repaints every entry's hint from the selection. Group select uses it because it replaces the
    /// whole selection.
    /// </summary>
    private void UpdateSelectHint()
    {
        for (var i = 0; i < canDecompositeUIs.Count; i++)
        {
            var _haveToHintSelect = selectedDecompositeEquipmentSIDs.Contains(canDecompositeUIs[i].EQUIPMENT.sid);
            canDecompositeUIs[i].SwitchSelectedHint(_haveToHintSelect);
        }
    }

    /// <summary>
    /// Works as a toggle: a second tap on an already selected piece cancels it instead of adding it
    /// again.
    /// </summary>
    public void SelectEquipToDecomposite(Packet.Equipment equipment_)
    {
        if (selectedDecompositeEquipmentSIDs.Contains(equipment_.sid))
        {
            CancelEquipToComposite(equipment_);
            return;
        }

        selectedDecompositeEquipmentSIDs.Add(equipment_.sid);

        // If no entry shows the piece, the sid stays selected but no hint is drawn.
        var _selectCanDecompositeUI = canDecompositeUIs.FirstOrDefault(x => x.EQUIPMENT.sid == equipment_.sid);
        if (_selectCanDecompositeUI != null)
        {
            _selectCanDecompositeUI.SwitchSelectedHint(true);
        }

        UpdateDecompositeButton();
    }

    public void CancelEquipToComposite(Packet.Equipment equipment_)
    {
        // Pieces that are not selected are ignored.
        if (!selectedDecompositeEquipmentSIDs.Contains(equipment_.sid))
        {
            return;
        }

        var _selectCanDecompositeUI = canDecompositeUIs.FirstOrDefault(x => x.EQUIPMENT.sid == equipment_.sid);
        if (_selectCanDecompositeUI != null)
        {
            _selectCanDecompositeUI.SwitchSelectedHint(false);
        }

        selectedDecompositeEquipmentSIDs.Remove(equipment_.sid);

        UpdateDecompositeButton();
    }
    
    private void OnGroupDecompositeButtonClicked()
    {
        groupDecompositeEquipWindow.OpenByScene();
    }

    /// <summary>
    /// Replaces the selection with every unequipped piece matching the group window's filters. With
    /// both lists non-empty a piece must match both; otherwise it must match the list that has
    /// entries, so two empty lists select nothing. For example, jobs {2} and rarities {} select
    /// every unequipped piece with lockType 2.
    /// </summary>
    public void DoGroupSelect(List<int> groupJobs_, List<int> groupRare_)
    {
        selectedDecompositeEquipmentSIDs.Clear();

        var _equipService = TeldatiaModuleManager.dataModule.equipService;

        List<Packet.Equipment> _groupEquip = new List<Packet.Equipment>();
        // Works on a copy, so removing equipped pieces leaves the service's list untouched.
        _groupEquip.AddRange(_equipService.Equipments);

        for (var i = 0; i < _groupEquip.Count; i++)
        {
            //找到已裝備的裝備就移除
            if(_equipService.GetEquipmentUser(_groupEquip[i].sid) != null)
            {
                _groupEquip.Remove(_groupEquip[i]);
                // Steps back after the removal so that the element shifted into index i is not
                // skipped.
                i--;
                continue;
            }
            //兩種同時有
            if(groupJobs_.Count > 0 && groupRare_.Count > 0)
            {
                if (groupJobs_.Contains(_groupEquip[i].detail.lockType) && groupRare_.Contains(_groupEquip[i].detail.rare))
                {
                    if (!selectedDecompositeEquipmentSIDs.Contains(_groupEquip[i].sid))
                        selectedDecompositeEquipmentSIDs.Add(_groupEquip[i].sid);
                    continue;
                }
            }
            //只有其中一種
            else
            {
                if (groupJobs_.Contains(_groupEquip[i].detail.lockType) 
                || groupRare_.Contains(_groupEquip[i].detail.rare))
                {
                    if (!selectedDecompositeEquipmentSIDs.Contains(_groupEquip[i].sid))
                        selectedDecompositeEquipmentSIDs.Add(_groupEquip[i].sid);
                    continue;
                }
            }
        }

        UpdateSelectHint();
        UpdateDecompositeButton();

        // An empty result keeps the group window open and shows a message. Otherwise the view
        // scrolls to the selection and the window closes.
        if (selectedDecompositeEquipmentSIDs.Count <= 0)
        {
            FloatingMessage.OpenByResources(
                TeldatiaModuleManager.dataModule.GetGameText("EQUIP_SELECT_NOTHING_TO_DECOMPOSITE"));
        }
        else
        {
            MoveToTargetPos();
            groupDecompositeEquipWindow.OnClose();
        }
    }
    /// <summary>
    /// Scrolls so that the first selected entry in display order is visible, treating the grid as
    /// two entries per row, so index / 2 gives the row.
    /// </summary>
    private void MoveToTargetPos()
    {
        if (selectedDecompositeEquipmentSIDs.Count <= 0)
            return;
        var _equipService = TeldatiaModuleManager.dataModule.equipService;
        selectedDecompositeEquipmentSIDs = selectedDecompositeEquipmentSIDs.OrderBy(x => _equipService.GetMyEquipment(x).detail.rare).ToList();
        var _index = 0;
        // _index ends at the first entry whose piece is selected.
        foreach(SingleSmeltDecompositeEquipUI SDUI in canDecompositeUIs)
        {
            if (selectedDecompositeEquipmentSIDs.Contains(SDUI.EQUIPMENT.sid))
                break;
            _index++;
        }
        //解決ScrollView不能卷軸到頂部的問題
        var _padding = 9;
        //先看是否先讓他固定在上面兩排
        if(_index < 4)
        {
            canDecompositeEquipScrollView.panel.clipOffset = new Vector2(0, -_padding);
            canDecompositeEquipScrollView.transform.localPosition = new Vector3(0, _padding, 0);
            return;
        }
        //再來看是否先讓他固定在下面兩排
        if (_index > canDecompositeUIs.Count - 4)
        {
            var _moveScrollView = canDecompositeEquipGrid.cellHeight * (canDecompositeUIs.Count / 2 - 2);
            canDecompositeEquipScrollView.panel.clipOffset = new Vector2(0, -_padding - _moveScrollView);
            canDecompositeEquipScrollView.transform.localPosition = new Vector3(0, _padding + _moveScrollView, 0);
            return;
        }
        {
            // Otherwise the entry's row goes to the top. For example, index 9 gives row 4, so the
            // view moves by 4 * cellHeight. clipOffset and localPosition change by opposite
            // amounts to slide the panel's view.
            var _moveScrollView = canDecompositeEquipGrid.cellHeight * (_index / 2);
            canDecompositeEquipScrollView.panel.clipOffset = new Vector2(0, -_padding - _moveScrollView);
            canDecompositeEquipScrollView.transform.localPosition = new Vector3(0, _padding + _moveScrollView, 0);
        }
            
    }

    /// <summary>
    /// Totals the reward per evolve item, then checks in order for a rarity warning when any piece
    /// is rare 4 or higher, then a bag-limit warning, before SendDecompositePacket.
    /// </summary>
    private void OnSendDecompositePacketButtonClickedToDo()
    {
        if (selectedDecompositeEquipmentSIDs == null || selectedDecompositeEquipmentSIDs.Count <= 0)
        {
            return;
        }
        
        TeldatiaModuleManager.audioMoule.PlaySE("se_ui_01");

        var _equipService = TeldatiaModuleManager.dataModule.equipService;

        selectedDecompositeEquipmentSIDs = selectedDecompositeEquipmentSIDs.OrderBy(x => _equipService.GetMyEquipment(x).detail.evolveId.rare).ToList();

        var _hasFourRare = false;
        var _resultItemIdToCount = new Dictionary<long, int>();
        
        for (int i = 0; i < selectedDecompositeEquipmentSIDs.Count; i++)
        {
            var _selectEquipment = _equipService.GetMyEquipment(selectedDecompositeEquipmentSIDs[i]);

            if (_selectEquipment.detail.rare >= 4)
            {
                _hasFourRare = true;
            }

            // Rewards are summed per evolveId.id. For example, two pieces sharing an evolve item
            // with rewards 3 and 5 give 8 for that id.
            if (_resultItemIdToCount.ContainsKey(_selectEquipment.detail.evolveId.id))
            {
                _resultItemIdToCount[_selectEquipment.detail.evolveId.id] += _equipService.GetEquipDecompositeReward(_selectEquipment.starRank);
            }
            else
            {
                _resultItemIdToCount.Add(_selectEquipment.detail.evolveId.id, _equipService.GetEquipDecompositeReward(_selectEquipment.starRank));
            }
        }

        var _dataModule = TeldatiaModuleManager.dataModule;
        // Wrapped in an Action so it can run either as the rarity dialog's confirm action or
        // directly.
        Action _sendPacketAction = () =>
            {
                var _isFullItem = false;
                var _itemNames = string.Empty;
                var _bagService = TeldatiaModuleManager.dataModule.bagService;
                foreach (var _resultItemId in _resultItemIdToCount.Keys)
                {
                    var _itemData = _bagService.GetItemDataById(_resultItemId);

                    // An item is over its limit when its current amount plus the reward exceeds
                    // limit. The names of all such items are joined with "、" and go into the
                    // message.
                    if (_bagService.FindByItemId(_resultItemId).amount + _resultItemIdToCount[_resultItemId]
                        > _itemData.limit)
                    {
                        _isFullItem = true;

                        if (!string.IsNullOrEmpty(_itemNames))
                        {
                            _itemNames += "、";
                        }

                        _itemNames += _itemData.name;
                    }
                }


                if (_isFullItem)
                {
                    var _msg1 = _dataModule.GetGameText("EQUIP_DECOMPOSITE_HINT_TITLE");
                    var _msg2 = _dataModule.GetGameText("EQUIP_DECOMPOSITE_HINT_MESSAGE");
                    var _msg3 = _dataModule.GetGameText("EQUIP_DECOMPOSITE_HINT_SUB_MESSAGE");
                    var _buttonName1 = _dataModule.GetGameText("EQUIP_BUTTON_NAME_FORCE_DECOMPOSITE");
                    var _buttonName2 = _dataModule.GetGameText("EQUIP_BUTTON_NAME_TO_COMPOSITE");

                    // The left action switches to the evolve crystal list of the smelt system, and
                    // SendDecompositePacket is passed as the other action.
                    Action _leftActionFunc = () => { TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystemWithParam(SmeltSystemEntrance.SmeltSystemTagEnum.equipEvolveCrystalList, -1); };

                    NewMessageWindow.Subtitle(_msg1, string.Format(_msg2, _itemNames), _msg3, true, _leftActionFunc,
                        SendDecompositePacket, _buttonName2, _buttonName1);
                }
                else
                {
                    SendDecompositePacket();
                }
            };

        if (_hasFourRare)
        {
            var _msg1 = _dataModule.GetGameText("EQUIP_CONFIRM_DECOMPOSITE_TITLE");
            var _msg2 = _dataModule.GetGameText("EQUIP_CONFIRM_DECOMPOSITE_MESSAGE");
            var _msg3 = _dataModule.GetGameText("EQUIP_CONFIRM_DECOMPOSITE_SUB_MESSAGE");
            var _buttonName1 = _dataModule.GetGameText("EQUIP_BUTTON_NAME_CONFIRM_DECOMPOSITE");
            var _buttonName2 = _dataModule.GetGameText("EQUIP_BUTTON_NAME_DECOMPOSITE_LATER");
            
            // No left action is given here; the confirm action goes on to the bag-limit check.
            NewMessageWindow.Subtitle(_msg1, _msg2, _msg3, false, null , _sendPacketAction, _buttonName2, _buttonName1);
        }
        else
        {
            _sendPacketAction();
        }
    }

    /// <summary>
    /// Sends at most one request at a time. The copied sids decide which pieces the response
    /// removes, even if the selection changes meanwhile.
    /// </summary>
    private void SendDecompositePacket()
    {
        if (pendingDecompositeEquipmentSIDs != null)
        {
            return;
        }

        var _packet = new Packet.DecomposeEquipmentPacket();
        pendingDecompositeEquipmentSIDs = new List<int>(selectedDecompositeEquipmentSIDs);

        for (var i = 0; i < pendingDecompositeEquipmentSIDs.Count; i++)
        {
            _packet.equipmentSid.Add(pendingDecompositeEquipmentSIDs[i]);
        }

        // The ids sent are kept apart from the selection while the request is pending. The
        // response handler reads that copy when it arrives.
        View.SendPacketToServer<Packet.DecomposeEquipmentPacketRes>(_packet, OnReceiveDecompositeEquipmentPacketToDo);
    }

    private void OnReceiveDecompositeEquipmentPacketToDo(Packet.DecomposeEquipmentPacketRes packetRes_)
    {
        // pendingDecompositeEquipmentSIDs is cleared before the error check, so a failed response
        // also allows sending again, while the selection is kept. Without a copy, the empty list
        // means nothing is removed.
        var _sentSIDs = pendingDecompositeEquipmentSIDs ?? new List<int>();
        pendingDecompositeEquipmentSIDs = null;

        if (packetRes_.errorCode != 0)
        {
            return;
        }

        TeldatiaModuleManager.audioMoule.PlaySE("se_wing_03");

        for(var i = 0; i < _sentSIDs.Count; i++)
        {
            var _removeEquipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(_sentSIDs[i]);
            var _removeEquipmentData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(_removeEquipment.equipId);

            TeldatiaModuleManager.dataModule.equipService.RemoveEquipment(_removeEquipment);
            TutorialManager.OnDecomposeEquipment(_removeEquipment.equipId);
        }

        TeldatiaModuleManager.dataModule.bagService.AddAcquisition(packetRes_.items);

        
        // The selection is cleared only after the server accepted the request and the sent pieces
        // were removed.
        selectedDecompositeEquipmentSIDs.Clear();

        StartCoroutine(WaitDecompositeAnimation(packetRes_.items.packs));
    }

    /// <summary>
    /// Plays the first clip and waits for its length, then shows the rewards in a package window.
    /// </summary>
    private IEnumerator WaitDecompositeAnimation(List<Pack> packs_)
    {
        decompositeAnimator.gameObject.SetActive(true);
        decompositeAnimator.Play(0);
        yield return new WaitForSeconds(decompositeAnimator.runtimeAnimatorController.animationClips[0].length);
        decompositeAnimator.gameObject.SetActive(false);

        var _package = new Package();
        _package.isLucky = 0;
        _package.acquisition = new Acquisition();
        packs_ = packs_.OrderByDescending(x => x.detail.rare).ToList();
        // This sort is stable, so items whose type is not SLICE_EQUIPMENT come first, each group
        // by rarity descending.
        packs_ = packs_.OrderByDescending(x => x.detail.type != (int)Constants.ItemType.SLICE_EQUIPMENT).ToList();

        // Runs when the reward window is confirmed: it rebuilds the list from the remaining pieces
        // and clears every hint to match the emptied selection.
        Action _confirmFunc = () =>
            {
                if (canDecompositeEquipScrollView != null && canDecompositeEquipScrollView.panel != null)
                {
                    canDecompositeEquipScrollView.ResetPosition();
                }
                UpdateEquipDecomposite();

                for (var i = 0; i < canDecompositeUIs.Count; i++)
                {
                    if (ReferenceEquals(canDecompositeUIs[i], null) == false && ReferenceEquals(canDecompositeUIs[i].gameObject, null) == false) {
                        canDecompositeUIs[i].SwitchSelectedHint(false);
                    }
                }
            };
        
        _package.acquisition.packs.AddRange(packs_);

        PackageWindow.OpenNoDoubleByResources(_package, _confirmFunc);
    }
    
    private void OnResetDecompositeButtonClickedToDo()
    {
        if (selectedDecompositeEquipmentSIDs == null || selectedDecompositeEquipmentSIDs.Count <= 0)
        {
            return;
        }
        
        TeldatiaModuleManager.audioMoule.PlaySE("se_ui_01");

        ResetDecomposite();
    }

    private void ResetDecomposite()
    {
        // Empties the selection, clears the hints and disables the send and reset buttons through
        // UpdateDecompositeButton.
        selectedDecompositeEquipmentSIDs.Clear();

        for (var i = 0; i < canDecompositeUIs.Count; i++)
        {
            if (ReferenceEquals(canDecompositeUIs[i], null) == false && ReferenceEquals(canDecompositeUIs[i].gameObject, null) == false) {
                canDecompositeUIs[i].SwitchSelectedHint(false);
            }
        }

        UpdateDecompositeButton();
    }

    /// <summary>
    /// 設定<see cref="UITexture"/>貼圖，動態圖集裡有就用動態圖集，沒有再用物件貼圖，兩個都沒有就是找不到貼圖
    /// </summary>
    /// <param name="_iconName">貼圖檔名="sou_1_3"</param>
    /// <param name="_uiTexture">
    /// 事先在<see cref="UITexture"/>做好比例及縮放比例(建議比照 資料庫/Resource/Texture/Equipment/Icon/equipment_ex_***)
    /// </param>
    public void SetTexture(string _iconName, UITexture _uiTexture)
    {
        // Reads dbTexture directly, so it expects the open coroutine to have built the atlas.
        if (dbTexture.spriteTextureDictionary.ContainsKey(_iconName))
        {
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(dbTexture, _iconName, _uiTexture);
        }
        else if (piecemealTexture.ContainsKey(_iconName))
        {
            _uiTexture.mainTexture = piecemealTexture[_iconName];
        }
        else
        {
            TeldatiaDebug.Log("找不到圖片 : " + _iconName);
        }
    }
}
