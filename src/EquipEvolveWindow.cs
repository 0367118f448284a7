/*
 * Drives the window that raises a piece of equipment by one star rank: it shows the item's name,
 * job icon, stars, current and next-rank ability values, the required material and the money cost,
 * and sends the evolve request. OpenByResources reaches a window instance and calls OpenByScene,
 * which stores the equipment and then runs the update methods, each rereading item data through
 * equipService. The evolve button checks material and money locally and sends
 * EquipmentEvolvePacket. On success the reply handler deducts the costs, increments starRank,
 * plays the animator and reruns the updates. Closing clears labels, flags the equipping partner
 * for sync and rewrites the view parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 裝備轉職UI
/// </summary>
public class EquipEvolveWindow : FrontView
{
    /// <summary>
    /// Static handle read by OpenByResources to decide whether a window must be fetched; OnDestroy
    /// resets it to null.
    /// </summary>
    static EquipEvolveWindow inst;

    /// <summary>
    /// The equipment being evolved; set on every OpenByScene and read by every update, button and
    /// packet handler, so it must be assigned before any of them run.
    /// </summary>
    private Packet.Equipment equipment;
    [SerializeField] private UIButton closeButton;
    [SerializeField] private UILabel equipName;
    [SerializeField] private UISprite jobIcon;
    [SerializeField] private UITexture equipIcon;
    [SerializeField] private UIGrid starGrid;
    [SerializeField] private TeldatiaUIStars starIcons;
    [SerializeField] private Animator evolveAnimator;
    [SerializeField] private UILabel evolveCost;
    [SerializeField] private UIButton evolveButton;

    [SerializeField] private List<UILabel> currentAbilityName = new List<UILabel>();
    [SerializeField] private List<UILabel> currentAbilityValue = new List<UILabel>();
    [SerializeField] private List<UILabel> nextAbilityName = new List<UILabel>();
    [SerializeField] private List<UILabel> nextAbilityValue = new List<UILabel>();
    [SerializeField] private List<UISprite> nextAbilityChangeHint = new List<UISprite>();

    [SerializeField] private List<SingleEquipMaterial> materials = new List<SingleEquipMaterial>();

    [SerializeField] private EquipFunctionInfoBase equipFunctionInfoBase;

    private string starShineSpriteName = string.Empty;
    private string starDarkSpriteName = string.Empty;
    private string upHintSpriteName = string.Empty;
    private string downHintSpriteName = string.Empty;
    /// <summary>
    /// Hex colour wrapped in an NGUI colour tag around the cost text when the player can afford the
    /// evolve.
    /// </summary>
    private string colorCode = "FFFFFF";

    void Start()
    {
        // EventDelegate.Set replaces any handlers already on the button, so each button runs only
        // its one handler.
        EventDelegate.Set(closeButton.onClick, OnCloseButtonClickedToDo);
        EventDelegate.Set(evolveButton.onClick, OnEvolveButtonClickedToDo);
    }

    public static void OpenByResources(Transform parent_, Vector3 pos_, Packet.Equipment equipment_)
    {
        // Without a cached instance the window is fetched asynchronously and opened inside the
        // callback; otherwise the existing instance is reopened with the new equipment.
        if (inst == null)
        {
            FrontView.GetFrontView<EquipEvolveWindow>(delegate (EquipEvolveWindow messageWin)
            {
                messageWin.OpenByScene(parent_, pos_, equipment_);
            });
        }
        else
        {
            inst.OpenByScene(parent_, pos_, equipment_);
        }
    }

    /// <summary>
    /// Opens the view, stores the equipment and fills every panel. The five updates run in this
    /// order and all read this.equipment.
    /// </summary>
    public void OpenByScene(Transform parent_, Vector3 pos_, Packet.Equipment equipment_)
    {
        this.Open(parent_, pos_);
        this.equipment = equipment_;

        // In the partner system the value 7 is written to parameter index 1; otherwise the evolve
        // tag is written to index 0. OnCloseButtonClickedToDo later replaces the whole parameter
        // list.
        if (ViewManager.IsPartnerSystemNow())
        {
            ViewManager.ChangeCurrentParameterInIndex<long>(1, 7L);
        }
        else
        {
            ViewManager.ChangeCurrentParameterInIndex<int>(0, EquipWarehouseSystem.EquipWarehouseTagEnum.equipEvolve);
        }
        // If the equipment is already at max rank, UpdateEvolveInfo closes the window, but the
        // updates after it still run.
        UpdateBaseInfo();
        UpdateEvolveInfo();
        UpdateAbility();
        UpdateEvolveMaterial();
        UpdateEvolveCost();
    }

    /// <summary>
    /// Only clears the displayed content; unlike the close button it neither closes the view nor
    /// flags a partner for sync.
    /// </summary>
    public void CloseStrengthenUI()
    {
        ClearContent();
    }

    private void UpdateBaseInfo()
    {
        //圖示 = 職業圖示
        ItemData t_equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
        // The job is looked up by the item's lockType; when no job matches, the icon keeps
        // whatever sprite it had.
        JobData t_jobData = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(t_equipData.lockType);
        if(t_jobData != null)
            TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, t_jobData.iconAtlas, t_jobData.icon);


        //星階顯示= 根據培訓次數
        starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite, equipment.detail.rankMax, equipment.starRank);
        // Reposition rearranges the star grid after SetStarIconShow changes which stars are shown.
        starGrid.Reposition();
    }

    /// <summary>
    /// Refreshes name, icon and star value and enables the evolve button, or closes the window once
    /// starRank has reached rankMax.
    /// </summary>
    public void UpdateEvolveInfo()
    {
        ItemData t_equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);

        //基本資訊
        equipName.text = t_equipData.name;

        // The texture loads in a coroutine, so the icon is filled in a later frame, after this
        // method has returned.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(t_equipData.spriteName,delegate(Texture2D tex_) {                       
            equipIcon.mainTexture = tex_;
        }));

        //星階顯示= 根據星階數量
        starIcons.value = equipment.starRank;

        // For example, with rankMax 5 and starRank 5 the window closes at once and the evolve
        // button is left as it was.
        if (equipment.starRank >= t_equipData.rankMax)
        {
            OnCloseButtonClickedToDo();
            return;
        }

        evolveButton.isEnabled = true;
    }

    /// <summary>
    ///  更新裝備顯示能力數值
    /// </summary>
    private void UpdateAbility()
    {
        // Ability values come from equipment.detail, while the other updates fetch ItemData
        // through GetEquipData.
        ItemData t_equipData = equipment.detail;
        Dictionary<int, int> t_currentEquipAbilityDic = TeldatiaModuleManager.dataModule.equipService.GetEquipAvailableAbilityDic(t_equipData, equipment.forgeLv, equipment.starRank);
        // Only two label slots exist per column; any further abilities are logged and dropped.
        int t_currentLabelCount = 0;

        // Current labels are blanked first so that a dictionary with fewer than two abilities
        // leaves no stale text.
        for (int i = 0; i < currentAbilityName.Count; i++)
            currentAbilityName[i].text = string.Empty;

        for (int i = 0; i < currentAbilityValue.Count; i++)
            currentAbilityValue[i].text = string.Empty;

        foreach (int _type in t_currentEquipAbilityDic.Keys)
        {
            if (t_currentLabelCount >= 2)
            {
                TeldatiaDebug.Log("裝備能力大於兩個，請檢查表格!!! 裝備ID : " + t_equipData.id);
                break;
            }
            currentAbilityName[t_currentLabelCount].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(_type);
            currentAbilityValue[t_currentLabelCount].text = t_currentEquipAbilityDic[_type].ToString();
            t_currentLabelCount++;
        }

        //如果裝備不是MAX，則計算下一個星滿的能力
        if (equipment.starRank < t_equipData.rankMax)
        {
            // Preview of the next rank: the same forge level at starRank + 1.
            int t_nexetEquipStarRank = equipment.starRank;
            t_nexetEquipStarRank++;
            Dictionary<int, int> t_nextEquipAbilityDic = TeldatiaModuleManager.dataModule.equipService.GetEquipAvailableAbilityDic(t_equipData, equipment.forgeLv, t_nexetEquipStarRank);

            int t_nextLabelCount = 0;

            foreach (int _type in t_nextEquipAbilityDic.Keys)
            {
                if (t_nextLabelCount >= 2)
                {
                    TeldatiaDebug.Log("裝備能力大於兩個，請檢查表格!!! 裝備ID : " + t_equipData.id);
                    break;
                }
                nextAbilityName[t_nextLabelCount].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(_type);
                nextAbilityValue[t_nextLabelCount].text = t_nextEquipAbilityDic[_type].ToString();

                // Hint per ability: up when the value rises or the ability is new, blank when
                // unchanged, down when lower. For example, current {ATK 10} against next {ATK 12,
                // HIT 3} shows up on both rows.
                if (t_currentEquipAbilityDic.ContainsKey(_type))
                {
                    if (t_nextEquipAbilityDic[_type] > t_currentEquipAbilityDic[_type])
                        nextAbilityChangeHint[t_nextLabelCount].spriteName = upHintSpriteName;
                    else if (t_nextEquipAbilityDic[_type] == t_currentEquipAbilityDic[_type])
                        nextAbilityChangeHint[t_nextLabelCount].spriteName = string.Empty;
                    else
                        nextAbilityChangeHint[t_nextLabelCount].spriteName = downHintSpriteName;
                }
                else
                    nextAbilityChangeHint[t_nextLabelCount].spriteName = upHintSpriteName;

                t_nextLabelCount++;
            }
        }
        else
        {
            //如果星以滿，比較數字顯示為空
            for (int i = 0; i < nextAbilityName.Count; i++)
                nextAbilityName[i].text = string.Empty;

            for (int i = 0; i < nextAbilityValue.Count; i++)
                nextAbilityValue[i].text = string.Empty;

            for (int i = 0; i < nextAbilityChangeHint.Count; i++)
                nextAbilityChangeHint[i].spriteName = string.Empty;
        }
    }

    /// <summary>
    /// Adds each ItemData stat greater than zero to dic_, keyed by its PartnerAbility type, for at
    /// most twelve entries; zero or negative stats are skipped. Dictionary.Add throws if a key is
    /// already present, so dic_ must not already hold these types.
    /// </summary>
    private void CheckAbility(ItemData equipData_, ref Dictionary<int, int> dic_)
    {
        //1 物理攻擊力
        if (equipData_.physicalAtk > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.ATK_PHYSICAL, equipData_.physicalAtk);

        //2 魔法攻擊力
        if (equipData_.magicAtk > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.ATK_MAGIC, equipData_.magicAtk);

        //3 物理防禦力
        if (equipData_.physicalDef > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.DEF_PHYSICAL, equipData_.physicalDef);

        //4 魔法防禦力
        if (equipData_.magicDef > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.DEF_MAGIC, equipData_.magicDef);

        //5 會心率
        if (equipData_.cri > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.CRI, equipData_.cri);

        //6 敏捷速度
        if (equipData_.atkSpeed > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.ATK_SPEED, equipData_.atkSpeed);

        //7 命中
        if (equipData_.hit > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.HIT, equipData_.hit);

        //8 閃躲
        if (equipData_.dodge > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.DODG, equipData_.dodge);

        //9 HP   
        if (equipData_.hp > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.HP, equipData_.hp);

        //10 SP
        if (equipData_.spMax > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.SP_MAX, equipData_.spMax);

        //11 移動速度
        if (equipData_.moveSpeed > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.MOVE_SPEED, equipData_.moveSpeed);

        //12 控制抗性
        if (equipData_.resistant > 0)
            dic_.Add((int)Packet.PartnerAbility.Types.Type.RESISTANT, equipData_.resistant);
    }

    /// <summary>
    /// 更新升星需求素材
    /// </summary>
    private void UpdateEvolveMaterial()
    {
        // Without an evolve material or at max rank, every material slot is cleared and the cost
        // text is left to UpdateEvolveCost.
        ItemData t_equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
        if (t_equipData.evolveId == null || equipment.starRank >= t_equipData.rankMax)
        {
            for (int i = 0; i < materials.Count; i++)
                materials[i].ClearItem();

            return;
        }

        // This plain cost text is overwritten by UpdateEvolveCost, which in OpenByScene and
        // WaitStarAnimation runs right after this method.
        evolveCost.text = TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMoneyCost(equipment.starRank).ToString();

        if (t_equipData.evolveId != null)
        {
            // Only the first material slot is used: the evolve item with the amount required at
            // the current starRank.
            materials[0].SetItem(t_equipData.evolveId, TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost(equipment.starRank));
        }
        else
        {
            materials[0].ClearItem();
        }
    }

    /// <summary>
    /// 更新升星費用
    /// </summary>
    private void UpdateEvolveCost()
    {
        ItemData t_equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);

        // At max rank the cost is blanked.
        if(equipment.starRank >= t_equipData.rankMax)
        {
            evolveCost.text = string.Empty;
            return;
        }

        if (t_equipData.evolveId != null)
        {
            // The cost text becomes an NGUI colour tag followed by the amount. For example, a cost
            // of 500 with 300 money gives "[FF0000]500", shown in red.
            int t_needEvolveMoney = TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMoneyCost(equipment.starRank);
            if (TeldatiaModuleManager.dataModule.playerService.Money < t_needEvolveMoney)
            {            
                evolveCost.text = "[FF0000]";       //紅色標記
            }
            else
            {
                evolveCost.text = "[" + colorCode + "]";
            }
            evolveCost.text += t_needEvolveMoney.ToString();
        }
        else
        {
            // Equipment without an evolve material shows no cost.
            evolveCost.text = string.Empty;
        }
    }

    /// <summary>
    /// 清除UI上需顯示的東西
    /// </summary>
    private void ClearContent()
    {
        // Current ability labels are not touched here; UpdateAbility blanks them the next time the
        // window opens.
        equipName.text = string.Empty;
        equipIcon.mainTexture = null;

        for (int i = 0; i < nextAbilityName.Count; i++)
            nextAbilityName[i].text = string.Empty;

        for (int i = 0; i < nextAbilityValue.Count; i++)
            nextAbilityValue[i].text = string.Empty;

        for (int i = 0; i < nextAbilityChangeHint.Count; i++)
            nextAbilityChangeHint[i].spriteName = string.Empty;


        // Hides the evolve animation object in case it is still showing.
        evolveAnimator.gameObject.SetActive(false);
        evolveCost.text = string.Empty;
    }

    /// <summary>
    /// 開啟與關閉按鈕
    /// </summary>
    /// <param name="isOpen_"></param>
    private void SwitchButton(bool isOpen_)
    {
        // Enables or disables the close button, every material slot's button and the evolve button
        // together.
        closeButton.isEnabled = isOpen_;
        for (int i = 0; i < materials.Count; i++)
        {
            materials[i].SwitchButton(isOpen_);
        }
        evolveButton.isEnabled = isOpen_;
    }

    private bool IsFromPartnerSystem { set; get; }

    #region OnButtomClick

    /// <summary>
    /// 轉職按鈕
    /// </summary>
    private void OnEvolveButtonClickedToDo()
    {
        //1. 檢查素材是否足夠
        ItemData t_equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
        // Both material and money checks only apply when the item has an evolve material; without
        // one the request is sent straight away.
        if (t_equipData.evolveId != null)
        {
            // Compares the bag amount of the material item with the amount needed at the current
            // starRank.
            Packet.Pack t_packNeedMaterial = TeldatiaModuleManager.dataModule.bagService.FindByItemId(t_equipData.evolveId.id);
            if (t_packNeedMaterial.amount < TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost(equipment.starRank))
            {
                //缺乏轉職材料
                GetEquipMaterialHintWindow.OpenByResources(t_equipData.evolveId, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, UpdateEvolveMaterial);
                // When material is short, the hint window is opened with UpdateEvolveMaterial
                // passed to it, and no packet is sent.
                return;
            }

            //2. 檢查金錢是否足夠，否則開啟快速獲得金錢視窗
            if (TeldatiaModuleManager.dataModule.playerService.Money < TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMoneyCost(equipment.starRank))
            {
                // When money is short, a guide window offers the money window, daily missions and
                // the angel eye system, and no packet is sent.
                GuideWindow.OpenByResources(string.Empty, TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_NOT_ENOUGH_MONEY_CONTENT"), new List<SystemIdEnum> { SystemIdEnum.MONEY_WINDOW, SystemIdEnum.DAILY_MISSION,SystemIdEnum.ANGEL_EYE });
                return;
            }
        }

        //3.確認，正式升級
        View.SendPacketToServer<Packet.EquipmentEvolvePacketRes>(new Packet.EquipmentEvolvePacket
        {
            equipmentSid = this.equipment.sid
        },   (Packet.EquipmentEvolvePacketRes packetRes_) => { this.ReceiveEvolveEquipPacketResToDo(packetRes_); },true);
    }

    /// <summary>
    /// 接收轉職封包
    /// </summary>
    /// <param name="packetRes_"></param>
    private void ReceiveEvolveEquipPacketResToDo(Packet.EquipmentEvolvePacketRes packetRes_)
    {
        // Error code 0 applies the evolve locally; the four listed codes show an error window; any
        // other code is ignored without feedback.
        switch (packetRes_.errorCode)
        {
            case 0:
                {

                    //1 播放提升音效
                    TeldatiaModuleManager.audioMoule.PlaySE("se_equip_03");


                    //2 更新轉職材料與金錢
                    ItemData t_equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
                    // Material and money are deducted with costs looked up by the current
                    // starRank, so this must happen before starRank is incremented; otherwise the
                    // next rank's costs would be deducted.
                    if (t_equipData.evolveId != null)
                    {
                        if (t_equipData.evolveId != null)
                        {
                            Packet.Pack t_evolveMaterial = TeldatiaModuleManager.dataModule.bagService.FindByItemId(t_equipData.evolveId.id);
                            TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(t_evolveMaterial.id, TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost(equipment.starRank));
                        }
                        TeldatiaModuleManager.dataModule.playerService.Money -= TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMoneyCost(equipment.starRank);
                    }
                    // The local rank is raised to match the successful server evolve, so the later
                    // updates show the new rank.
                    equipment.starRank++;


                    // UI refresh is deferred until the evolve animation has finished.
                    StartCoroutine(WaitStarAnimation());

                    break;
                }
            case -200304:
            case -200303:
            case -200302:
            case -200301:
                {
                    // Shows the game's error window with the returned code under a localised
                    // title.
                    NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
                    break;
                }
            default: { break; }
        }
    }

    /// <summary>
    /// 等待進化動畫
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitStarAnimation()
    {
        ItemData equipData_ = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);

        // The animator object is shown only for the animation and hidden again afterwards.
        evolveAnimator.gameObject.SetActive(true);

        evolveAnimator.Play(0);

        // Waits for the length of the first clip in the controller; Play(0) starts the state
        // hashed to 0 on the base layer.
        yield return new WaitForSeconds(this.evolveAnimator.runtimeAnimatorController.animationClips[0].length);

        this.evolveAnimator.gameObject.SetActive(false);
        // equipFunctionInfoBase is called here without a null check, unlike in
        // OnCloseButtonClickedToDo.
        equipFunctionInfoBase.CheckShowAbilityUpgradeAnimation();

        // Reruns the updates for the new starRank; when that rank reaches rankMax,
        // UpdateEvolveInfo closes the window before the rest run.
        UpdateEvolveInfo();
        UpdateAbility();
        UpdateEvolveMaterial();
        UpdateEvolveCost();

    }

    /// <summary>
    /// 按下關閉按鈕
    /// </summary>
    private void OnCloseButtonClickedToDo()
    {
        ClearContent();
        // The partner wearing this equipment, if any, is marked for sync so the new stats reach
        // that partner.
        var partner = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment.sid);
        if (partner != null)
        {
            TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(partner.id);
        }
        if (equipFunctionInfoBase != null)
            equipFunctionInfoBase.UpdateContent();

        // The view parameters are rebuilt to point back at this equipment: partner id, 5 and sid
        // in the partner system, otherwise 1 and sid.
        if (ViewManager.IsPartnerSystemNow())
            ViewManager.ChangeCurrentParameter(new List<long>() { partner.id, 5L, equipment.sid });
        else
            ViewManager.ChangeCurrentParameter(new List<int>() { 1, equipment.sid });
        this.OnClose();
    }
    #endregion

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the static handle so the next OpenByResources fetches a fresh window.
        inst = null;
    }
}
