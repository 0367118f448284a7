/*
 * Runs the forge screen for one piece of equipment. Opening it stores the equipment and refreshes
 * base info, forge level, current and next abilities, materials, cost and clover state; each
 * refresh asks the equip service for the next forging data and treats null as no further forge.
 * Clover uses raise the success rate up to 100, summed from every cost-table row whose times is at
 * most curUseCloverTimes. Forging checks level, materials and money locally, then sends a packet.
 * The reply deducts clovers, materials and money, and then either reports failure or raises
 * forgeLv and refreshes after an animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Packet;

/// <summary>
/// 裝備鍛造頁面
/// </summary>
public class EquipForgeWindow : FrontView
{
    #region 裝備強化畫面

    /// <summary>
    /// Single shared instance. It is set inside the load callback of OpenByResource and cleared in
    /// OnDestroy.
    /// </summary>
    private static EquipForgeWindow m_instance;

    public static EquipForgeWindow inst
    {
        get { return m_instance; }
        private set { m_instance = value; }
    }

    /// <summary>
    /// Equipment being shown. OpenByScene assigns it before any refresh runs, and every refresh and
    /// button handler dereferences it without a null check.
    /// </summary>
    Equipment equipment;
    [SerializeField]
    UIButton closeButton;
    [SerializeField]
    UILabel equipName;

    [SerializeField]
    UISprite jobIcon;
    [SerializeField]
    UITexture equipIcon;
    [SerializeField]
    UILabel forgeLevel;
    [SerializeField]
    UILabel nextForgeLevel;
    [SerializeField]
    Animator forgeAnimator;

    [SerializeField]
    List<UILabel> currentAbilityName = new List<UILabel>();
    [SerializeField]
    List<UILabel> currentAbilityValue = new List<UILabel>();
    [SerializeField]
    List<UILabel> nextAbilityName = new List<UILabel>();
    [SerializeField]
    List<UILabel> nextAbilityValue = new List<UILabel>();
    [SerializeField]
    List<UISprite> nextAbilityChangeHint = new List<UISprite>();

    string starShineSpriteName = string.Empty;
    string starDarkSpriteName = string.Empty;
    string upHintSpriteName = string.Empty;
    string downHintSpriteName = string.Empty;

    [SerializeField]
    UILabel reqPlayerLv;

    [SerializeField]
    List<SingleEquipMaterial> materials = new List<SingleEquipMaterial>();
    /// <summary>
    /// Clover uses chosen for the next attempt. The use button keeps it below the VIP
    /// fourLeafCloverCount and the unuse button keeps it at 0 or above. It is reset to 0 after each
    /// forge reply, on clear, and when no next forge exists.
    /// </summary>
    int curUseCloverTimes = 0;
    /// <summary>
    /// Clover cost table, loaded lazily by UpdateClover. OpenByScene calls UpdateClover, so the
    /// table is present before the clover buttons can read it.
    /// </summary>
    CloverCostData[] cloverCostDatas;
    [SerializeField]
    UILabel curProbability;
    [SerializeField]
    UIButton increaseCloverButton;
    [SerializeField]
    UIButton decreaseCloverButton;
    [SerializeField]
    UILabel nextCloverAmount;
    [SerializeField]
    UISlider cloverTimesSlider;

    [SerializeField]
    UILabel forgeCost;

    /// <summary>
    /// Color tag used on the cost label when the player's money covers the cost.
    /// </summary>
    string colorCode = "FFFFFF";

    [SerializeField]
    UIButton forgeButton;

    [SerializeField]
    EquipFunctionInfoBase equipFunctionInfoBase;

    #endregion

    /// <summary>
    /// EventDelegate.Set replaces any handler already on the list, so each button has exactly this
    /// one callback.
    /// </summary>
    void Start()
    {
        EventDelegate.Set(closeButton.onClick, OnCloseButtonClickedToDo);
        EventDelegate.Set(increaseCloverButton.onClick, OnUseCloverButtonClickedToDo);
        EventDelegate.Set(decreaseCloverButton.onClick, OnUnuseCloverButtonClickedToDo);
        EventDelegate.Set(forgeButton.onClick, OnForgeButtonClickedToDo);
    }

    /// <summary>
    /// 顯示裝備強化內容
    /// </summary>
    /// <param name="parent_"></param>
    /// <param name="pos_"></param>
    /// <param name="equipment_"></param>
    public static void OpenByResource(Transform parent_, Vector3 pos_, Equipment equipment_)
    {
        // On the first call the window loads asynchronously, and inst is cached inside the
        // callback, so OpenByScene runs only after loading. Later calls reuse the cached window.
        if (inst == null)
        {
            GetFrontView<EquipForgeWindow>(delegate (EquipForgeWindow win)
            {
                inst = win;
                win.OpenByScene(parent_, pos_, equipment_);
            });
        }
        else
        {
            inst.OpenByScene(parent_, pos_, equipment_);
        }
    }

    public void OpenByScene(Transform parent_, Vector3 pos_, Equipment equipment_)
    {
        // The view parameter records this screen for the view manager. In the partner system it
        // also carries the id of the partner wearing the equipment.
        if (ViewManager.IsPartnerSystemNow())
        {
            Partner partner_ = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment_.sid);
            // 夥伴系統: ID , Type(6), Sid
            ViewManager.ChangeCurrentParameter(new List<long>() { partner_.id, 6, equipment_.sid });
        }
        else
        {
            // Type , Sid
            ViewManager.ChangeCurrentParameter(new List<int>() { 3, equipment_.sid});
        }
        
        // equipment must be assigned before the six refreshes below, since every one of them reads
        // it.
        Open(parent_, pos_);

        this.equipment = equipment_;

        UpdateBaseInfo();
        UpdateForgeInfo();
        UpdateAbility();
        UpdateForgeMaterial();
        UpdateForgeCost();
        UpdateClover();
    }

    /// <summary>
    /// Resets the widgets only. Unlike the close button, it changes no view parameter and queues no
    /// partner sync.
    /// </summary>
    public void CloseForgrUI()
    {
        ClearContent();
    }

    /// <summary>
    /// 更新裝備基本資訊
    /// </summary>
    void UpdateBaseInfo()
    {
        //裝備icon
        ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
        // The texture arrives asynchronously, and the callback assigns it whenever loading
        // finishes.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(equipData.spriteName,
                (tex_) => { equipIcon.mainTexture = tex_; }));

        //職業icon
        JobData jobData_ = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(equipData.lockType);
        // The job icon is left unchanged when lockType maps to no job data.
        if (jobData_ != null)
        {
            TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, jobData_.iconAtlas, jobData_.icon);
        }
    }

    /// <summary>
    /// 更新裝備強化資訊
    /// </summary>
    public void UpdateForgeInfo()
    {
        ItemData equipData = equipment.detail;

        equipName.text = equipData.name;
        
        // A forge level of 0 or below shows an empty label instead of +0.
        if (equipment.forgeLv <= 0)
        {
            forgeLevel.text = string.Empty;
        }
        else
        {
            forgeLevel.text = "+" + equipment.forgeLv;
        }

        ForgingData nextForgingData = TeldatiaModuleManager.dataModule.equipService
                .GetNextEquipForgeData(equipment);
        // No next forging data means the equipment is at its top forge level, so the window closes
        // itself.
        if (nextForgingData == null)
        {
            OnCloseButtonClickedToDo();
        }
        else
        {
            // equipLv is the player level required to forge from the current forge level.
            int equipLv = TeldatiaModuleManager.dataModule.equipService
                .GetEquipDataForgingLevel(equipment.detail, equipment.forgeLv);

            // A requirement above the MAX_KNIGHT_LEVEL parameter can never be met, so the window
            // closes instead of showing this step.
            if (equipLv > Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL)))
            {
                OnCloseButtonClickedToDo();
                return;
            }

            // The buttons are re-enabled here because SwitchButton or UpdateSlider may have left
            // them disabled.
            forgeButton.isEnabled = true;
            increaseCloverButton.isEnabled = true;
            decreaseCloverButton.isEnabled = true;

            // One of two color tags is put before the number, depending on whether the player
            // level reaches equipLv. For example, a level 30 player with equipLv 35 gets the
            // second tag followed by 35.
            if (TeldatiaModuleManager.dataModule.playerService.Level >= equipLv)
            {
                reqPlayerLv.text = "[075D00]";
            }
            else
            {
                reqPlayerLv.text = "[FF0000]";
            }
            reqPlayerLv.text += equipLv;

            //下階裝備
            int nextForgeLv_ = equipment.forgeLv;
            nextForgeLv_++;
            // The next level is the current level plus one; for example, forgeLv 4 shows +4 and
            // then +5.
            nextForgeLevel.text = "+" + nextForgeLv_;
        }
    }

    /// <summary>
    /// 更新裝備能力值
    /// </summary>
    void UpdateAbility()
    {
        // Fills at most two rows of current and next ability values. Each next value is marked
        // with a hint sprite chosen by comparing it with the current value for the same ability
        // id.
        ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);

        // Maps ability id to value for the current forge level and star rank.
        Dictionary<int, int> availableAbilityDic
            = TeldatiaModuleManager.dataModule.equipService.GetEquipAvailableAbilityDic(equipData, equipment.forgeLv, equipment.starRank);
        
        int abilityCount = 0;
        foreach (int abilityId in availableAbilityDic.Keys)
        {
            // Only two label slots exist, so a third ability is logged and dropped.
            if (abilityCount >= 2)
            {
                TeldatiaDebug.Log("裝備能力大於兩個，請檢查表格!!! 裝備ID : " + equipData.id);
                break;
            }

            currentAbilityName[abilityCount].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(abilityId);
            currentAbilityValue[abilityCount].text = availableAbilityDic[abilityId].ToString();

            abilityCount++;
        }

        ForgingData nextForgingData = TeldatiaModuleManager.dataModule.equipService
                .GetNextEquipForgeData(equipment);

        // Next values come from the same service call with forgeLv + 1 and the same star rank.
        if (nextForgingData != null)
        {
            int forgeLv = equipment.forgeLv;
            forgeLv++;

            Dictionary<int, int> nextAvailableAbilityDic
            = TeldatiaModuleManager.dataModule.equipService.GetEquipAvailableAbilityDic(equipData, forgeLv, equipment.starRank);

            int abilityCount_ = 0;
            foreach (int abilityId in nextAvailableAbilityDic.Keys)
            {
                if (abilityCount_ >= 2)
                {
                    TeldatiaDebug.Log("裝備能力大於兩個，請檢查表格!!! 裝備ID : " + equipData.id);
                    break;
                }

                nextAbilityName[abilityCount_].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(abilityId);
                nextAbilityValue[abilityCount_].text = nextAvailableAbilityDic[abilityId].ToString();

                // Hint rule: a higher value gets the up sprite, an equal value gets none, and a
                // lower value gets the down sprite. An ability absent at the current level also
                // gets the up sprite. For example, current 120 and next 135 gives up.
                if (availableAbilityDic.ContainsKey(abilityId))
                {
                    if (nextAvailableAbilityDic[abilityId] > availableAbilityDic[abilityId])
                    {
                        nextAbilityChangeHint[abilityCount_].spriteName = upHintSpriteName;
                    }
                    else if (nextAvailableAbilityDic[abilityId] == availableAbilityDic[abilityId])
                    {
                        nextAbilityChangeHint[abilityCount_].spriteName = string.Empty;
                    }
                    else
                    {
                        nextAbilityChangeHint[abilityCount_].spriteName = downHintSpriteName;
                    }
                }
                else
                {
                    nextAbilityChangeHint[abilityCount_].spriteName = upHintSpriteName;
                }
                
                abilityCount_++;
            }
        }
        else
        {
            // At the top level, every slot of the next column is blanked.
            for (int i = 0;i < nextAbilityName.Count;i++)
            {
                nextAbilityName[i].text = string.Empty;
            }

            for (int i = 0; i < nextAbilityValue.Count; i++)
            {
                nextAbilityValue[i].text = string.Empty;
            }

            for (int i = 0; i < nextAbilityChangeHint.Count; i++)
            {
                nextAbilityChangeHint[i].spriteName = string.Empty;
            }
        }
    }

    /// <summary>
    /// Adds each positive base stat of the item to dic_ under a fixed id from 1 to 12.
    /// Dictionary.Add throws on an existing key, so dic_ must not already hold any of those ids.
    /// </summary>
    void CheckAbility(ItemData equipData_,ref Dictionary<int,int> dic_)
    {
        //物理攻擊
        if (equipData_.physicalAtk > 0)
        {
            dic_.Add(1, equipData_.physicalAtk);
        }

        //魔法攻擊
        if (equipData_.magicAtk > 0)
        {
            dic_.Add(2, equipData_.magicAtk);
        }

        //物理防禦
        if (equipData_.physicalDef > 0)
        {
            dic_.Add(3, equipData_.physicalDef);
        }

        //魔法防禦
        if (equipData_.magicDef > 0)
        {
            dic_.Add(4, equipData_.magicDef);
        }

        //暴擊
        if (equipData_.cri > 0)
        {
            dic_.Add(5, equipData_.cri);
        }

        //攻速
        if (equipData_.atkSpeed > 0)
        {
            dic_.Add(6, equipData_.atkSpeed);
        }

        //命中
        if (equipData_.hit > 0)
        {
            dic_.Add(7, equipData_.hit);
        }

        //閃避
        if (equipData_.dodge > 0)
        {
            dic_.Add(8, equipData_.dodge);
        }

        //生命
        if (equipData_.hp > 0)
        {
            dic_.Add(9, equipData_.hp);
        }

        //戰意
        if (equipData_.spMax > 0)
        {
            dic_.Add(10, equipData_.spMax);
        }

        //移速
        if (equipData_.moveSpeed > 0)
        {
            dic_.Add(11, equipData_.moveSpeed);
        }

        //抵抗
        if (equipData_.resistant > 0)
        {
            dic_.Add(12, equipData_.resistant);
        }
    }

    /// <summary>
    /// Shows up to three material requirements in slots 0 to 2. A null material clears its slot,
    /// and when there is no next forge every slot is cleared. When a next forge exists, materials
    /// needs at least three entries.
    /// </summary>
    void UpdateForgeMaterial()
    {
        ForgingData nextForgingData = TeldatiaModuleManager.dataModule.equipService
            .GetNextEquipForgeData(equipment);

        if (nextForgingData == null)
        {
            for (int i = 0; i < materials.Count; i++)
            {
                materials[i].ClearItem();
            }
        }
        else
        {
            if (nextForgingData.forgingMaterials1 != null)
            {
                materials[0].SetItem(nextForgingData.forgingMaterials1, nextForgingData.forgingAmount1);
            }
            else
            {
                materials[0].ClearItem();
            }

            if (nextForgingData.forgingMaterials2 != null)
            {
                materials[1].SetItem(nextForgingData.forgingMaterials2, nextForgingData.forgingAmount2);
            }
            else
            {
                materials[1].ClearItem();
            }

            if (nextForgingData.forgingMaterials3 != null)
            {
                materials[2].SetItem(nextForgingData.forgingMaterials3, nextForgingData.forgingAmount3);
            }
            else
            {
                materials[2].ClearItem();
            }
        }
    }

    void UpdateForgeCost()
    {
        ForgingData nextForgingData = TeldatiaModuleManager.dataModule.equipService
            .GetNextEquipForgeData(equipment);

        if (nextForgingData != null)
        {
            // The cost label gets one of two color tags from comparing money with forgingCost,
            // followed by the cost. For example, money 500 and cost 800 takes the first tag.
            if (TeldatiaModuleManager.dataModule.playerService.Money
                < nextForgingData.forgingCost)
            {
                forgeCost.text = "[FF0000]";
            }
            else
            {
                forgeCost.text = "[" + colorCode + "]";
            }
            forgeCost.text += nextForgingData.forgingCost.ToString();
        }
        else
        {
            forgeCost.text = string.Empty;
        }
    }

    void UpdateClover()
    {
        // The table is loaded once and reused. A null or empty table is reloaded on the next call.
        if (cloverCostDatas == null || cloverCostDatas.Length <= 0)
        {
            cloverCostDatas = TeldatiaModuleManager.dataModule.LoadSourceData<CloverCostData>();
        }

        ForgingData nextForgingData_ = TeldatiaModuleManager.dataModule.equipService
            .GetNextEquipForgeData(equipment);

        // With no next forge, the clover state is reset and no slider animation starts.
        if (nextForgingData_ == null)
        {
            curProbability.text = string.Empty;
            nextCloverAmount.text = string.Empty;

            curUseCloverTimes = 0;
            cloverTimesSlider.value = 0.0f;

            return;
        }

        // Rate is the base rate plus every row up to the current use count, capped at 100. For
        // example, base 60, rows adding 10 and 15, and curUseCloverTimes 2 give 85%.
        int baseProbability = nextForgingData_.forgingSuccessRate;
        int totalAddedProbability = GetTotalAddProbability();
        int totalProbability = baseProbability + totalAddedProbability;

        if (totalProbability > 100)
        {
            totalProbability = 100;
        }

        curProbability.text = totalProbability + "%";

        // The amount shown is the cost of the next use, looked up by times = curUseCloverTimes +
        // 1.
        int tempCurUseCloverTimes = curUseCloverTimes;
        tempCurUseCloverTimes++;

        CloverCostData costData_ = cloverCostDatas.FirstOrDefault(x => x.times == tempCurUseCloverTimes);
        // If the table has no row for that count, the label shows - and the method returns before
        // the slider coroutine starts.
        if (costData_ == null)
        {
            nextCloverAmount.text = "-";
            return;
        }
        else
        {
            nextCloverAmount.text = costData_.cost.ToString();

            int canUseTimes_ = TeldatiaModuleManager.dataModule.playerService.vipData.fourLeafCloverCount;
            // The cost is replaced by - when the VIP use limit is reached or the rate is already
            // 100. The slider still updates in both cases.
            if (curUseCloverTimes >= canUseTimes_)
            {
                nextCloverAmount.text = "-";
            }

            if (totalProbability >= 100)
            {
                nextCloverAmount.text = "-";
            }
        }

        // The coroutine runs on ViewManager.Inst, not on this component, so deactivating this
        // window's object does not stop it.
        ViewManager.Inst.StartCoroutine(UpdateSlider());
    }

    /// <summary>
    /// Moves the slider toward curUseCloverTimes / fourLeafCloverCount in steps of one tenth of the
    /// starting gap, one step every 0.02 s, and then snaps to the target. The clover buttons stay
    /// disabled meanwhile. For example, going from 0 to 2 of 4 uses steps by 0.05 about nine times,
    /// then snaps to 0.5.
    /// </summary>
    IEnumerator UpdateSlider()
    {
        increaseCloverButton.isEnabled = false;
        decreaseCloverButton.isEnabled = false;

        float curSliderValue_ = cloverTimesSlider.value;
        int canUseTimes_ = TeldatiaModuleManager.dataModule.playerService.vipData.fourLeafCloverCount;
        float targetValue_ = Convert.ToSingle(curUseCloverTimes) / Convert.ToSingle(canUseTimes_);
        float addValue_ = (targetValue_ - curSliderValue_) / 10.0f;
        // The loop ends once the remaining gap is no larger than one step, which avoids
        // overshooting. When the start already equals the target, the step is zero and the loop
        // body never runs.
        while (Mathf.Abs(targetValue_ - cloverTimesSlider.value) > Mathf.Abs(addValue_))
        {
            cloverTimesSlider.value += addValue_;

            yield return new WaitForSeconds(0.02f);
        }

        cloverTimesSlider.value = targetValue_;

        increaseCloverButton.isEnabled = true;
        decreaseCloverButton.isEnabled = true;
    }

    /// <summary>
    /// Clovers committed at the current use count: the sum of cost over rows with times ≤
    /// curUseCloverTimes. For example, costs 1 and 2 at times 1 and 2 give 3 at count 2.
    /// </summary>
    int GetTotalUsedCloverAmount()
    {
        int total_ = 0;
        for (int i = 0; i < cloverCostDatas.Length; i++)
        {
            if (cloverCostDatas[i].times <= curUseCloverTimes)
            {
                total_ += cloverCostDatas[i].cost;
            }
        }

        return total_;
    }

    /// <summary>
    /// Same cumulative rule as the clover total, summing additionalPercent instead of cost.
    /// </summary>
    int GetTotalAddProbability()
    {
        int total_ = 0;
        for (int i = 0; i < cloverCostDatas.Length; i++)
        {
            if (cloverCostDatas[i].times <= curUseCloverTimes)
            {
                total_ += cloverCostDatas[i].additionalPercent;
            }
        }

        return total_;
    }

    /// <summary>
    /// Resets the next-ability column, the texts filled by the refreshes, and the clover count, and
    /// hides the animator object. The current ability labels, the level labels, the job icon and
    /// the material slots are left as they are.
    /// </summary>
    void ClearContent()
    {
        equipName.text = string.Empty;
        equipIcon.mainTexture = null;

        for (int i = 0; i < nextAbilityName.Count; i++ )
        {
            nextAbilityName[i].text = string.Empty;
        }

        for (int i = 0; i < nextAbilityValue.Count; i++)
        {
            nextAbilityValue[i].text = string.Empty;
        }

        for (int i = 0; i < nextAbilityChangeHint.Count; i++)
        {
            nextAbilityChangeHint[i].spriteName = string.Empty;
        }

        forgeAnimator.gameObject.SetActive(false);

        reqPlayerLv.text = string.Empty;

        forgeCost.text = string.Empty;

        curProbability.text = string.Empty;
        nextCloverAmount.text = string.Empty;

        curUseCloverTimes = 0;
        cloverTimesSlider.value = 0.0f;
    }

    /// <summary>
    /// Enables or disables every control at once, including each material slot's own button.
    /// </summary>
    void SwitchButton(bool isOpen_)
    {
        closeButton.isEnabled = isOpen_;

        for (int i = 0; i < materials.Count; i++)
        {
            materials[i].SwitchButton(isOpen_);
        }

        increaseCloverButton.isEnabled = isOpen_;
        decreaseCloverButton.isEnabled = isOpen_;
        forgeButton.isEnabled = isOpen_;
    }

    /// <summary>
    /// Local checks run in order: required level, then each material, then money. The first failure
    /// opens its hint window and returns without sending. The packet is sent only when all checks
    /// pass, carrying the chosen clover count.
    /// </summary>
    void OnForgeButtonClickedToDo()
    {
        
        ForgingData nextForgingData = TeldatiaModuleManager.dataModule.equipService
            .GetNextEquipForgeData(equipment);

        if (nextForgingData == null)
        {
            return;
        }

        ItemData equipData = equipment.detail;
        
        int equipLv = TeldatiaModuleManager.dataModule.equipService
            .GetEquipDataForgingLevel(equipment.detail, equipment.forgeLv);

        //注意提醒
        if (equipLv > TeldatiaModuleManager.dataModule.playerService.Level)
        {
            string title_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_FORGE_HINT_TITLE");
            string message_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_FORGE_TOP_HINT_MESSAGE");

            NewMessageWindow.SubtitleSingleButton(title_, message_,
                string.Format(TeldatiaModuleManager.dataModule.GetGameText("EQUIP_FORGE_TOP_HINT_SUBTITLE"),equipLv),
                false);
            
            return;
        }

        //材料
        if (nextForgingData != null)
        {
            if (nextForgingData.forgingMaterials1 != null)
            {
                Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(nextForgingData.forgingMaterials1.id);
                if (pack.amount < nextForgingData.forgingAmount1)
                {
                    GetEquipMaterialHintWindow.OpenByResources(nextForgingData.forgingMaterials1,
                        GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, UpdateForgeMaterial);
                    return;
                }
            }

            if (nextForgingData.forgingMaterials2 != null)
            {
                Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(nextForgingData.forgingMaterials2.id);
                if (pack.amount < nextForgingData.forgingAmount2)
                {
                    GetEquipMaterialHintWindow.OpenByResources(nextForgingData.forgingMaterials2,
                        GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, UpdateForgeMaterial);
                    return;
                }
            }

            if (nextForgingData.forgingMaterials3 != null)
            {
                Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(nextForgingData.forgingMaterials3.id);
                if (pack.amount < nextForgingData.forgingAmount3)
                {
                    GetEquipMaterialHintWindow.OpenByResources(nextForgingData.forgingMaterials3,
                        GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, UpdateForgeMaterial);
                    return;
                }
            }

            //金錢
            if (TeldatiaModuleManager.dataModule.playerService.Money
                < nextForgingData.forgingCost)
            {
                GuideWindow.OpenByResources(string.Empty, TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_NOT_ENOUGH_MONEY_CONTENT"),
                    new List<SystemIdEnum> { SystemIdEnum.MONEY_WINDOW, SystemIdEnum.DAILY_MISSION, SystemIdEnum.ANGEL_EYE });

                return;
            }
        }

        // Clovers are not deducted here. The server gets only the use count, and local deduction
        // waits for the reply.
        ForgeEquipmentPacket packet_ = new ForgeEquipmentPacket()
        {
            equipmentSid = equipment.sid,
            probabilityUpTimes = curUseCloverTimes,
        };

        View.SendPacketToServer<ForgeEquipmentPacketRes>(packet_, OnReceiveForgeEquipPacketResToDo, true);
    }

    /// <summary>
    /// Codes 0 and 1 both spend resources locally; the branch below treats 0 as a failed forge and
    /// 1 as a success. The listed negative codes only show an error window, and any other code is
    /// ignored.
    /// </summary>
    void OnReceiveForgeEquipPacketResToDo(ForgeEquipmentPacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            case 0:
            case 1:
                // The clover total is computed before curUseCloverTimes is reset further down, so
                // it matches the count that was sent.
                TeldatiaModuleManager.dataModule.playerService.Clover -= GetTotalUsedCloverAmount();
                
                // Forging data is read before forgeLv is raised, so the materials and money
                // deducted are those of the attempt just made.
                ForgingData nextForgingData = TeldatiaModuleManager.dataModule.equipService
                .GetNextEquipForgeData(equipment);
                if (nextForgingData != null)
                {
                    //材料
                    if (nextForgingData.forgingMaterials1 != null)
                    {
                        Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(nextForgingData.forgingMaterials1.id);
                        TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(pack.id, nextForgingData.forgingAmount1);
                    }

                    if (nextForgingData.forgingMaterials2 != null)
                    {
                        Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(nextForgingData.forgingMaterials2.id);
                        TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(pack.id, nextForgingData.forgingAmount2);
                    }

                    if (nextForgingData.forgingMaterials3 != null)
                    {
                        Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(nextForgingData.forgingMaterials3.id);
                        TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(pack.id, nextForgingData.forgingAmount3);
                    }

                    //金錢
                    TeldatiaModuleManager.dataModule.playerService.Money -= nextForgingData.forgingCost;
                }

                //鍛造失敗
                if (packetRes_.errorCode == 0)
                {
                    string title_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_FORGE_HINT_TITLE");
                    string message_ = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_FORGE_FAILD_MESSAGE");

                    NewMessageWindow.Basic(title_, message_, false);
                    // On failure forgeLv is unchanged, so the refresh shows the same target again
                    // with the clover count reset.
                    UpdateForgeInfo();
                    UpdateAbility();
                    UpdateForgeMaterial();
                    UpdateForgeCost();

                    curUseCloverTimes = 0;
                    UpdateClover();
                }
                else
                {
                    //裝備AudioSource
                    TeldatiaModuleManager.audioMoule.PlaySE("se_equip_02");

                    //強化亮燈
                    equipment.forgeLv++;
                    // forgeLv has already been raised, so the refreshes inside the coroutine read
                    // the new level.
                    StartCoroutine(WaitForgeAnimation());
                }
                break;

            case -200106: //裝備ID不存在
            case -200105: //機率不可為負值
            case -200104: //花費不足
            case -200103: //材料不足
            case -200102: //非武器
            case -200101: //出現錯誤裝備最大值的轉生資料
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.
                    GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Plays the animator, refreshes 0.2 s before the first clip ends, then hides the animator
    /// after the remaining 0.2 s. For example, a 1.5 s clip refreshes at 1.3 s and hides at 1.5 s.
    /// </summary>
    IEnumerator WaitForgeAnimation()
    {
        ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
        forgeAnimator.gameObject.SetActive(true);
        forgeAnimator.Play(0);

        yield return new WaitForSeconds(forgeAnimator.runtimeAnimatorController.animationClips[0].length - 0.2f);

        // The info panel's hook runs before the refresh; in EquipFunctionInfoBase it does nothing.
        equipFunctionInfoBase.CheckShowAbilityUpgradeAnimation();
        UpdateForgeInfo();
        UpdateAbility();
        UpdateForgeMaterial();
        UpdateForgeCost();

        curUseCloverTimes = 0;
        UpdateClover();

        yield return new WaitForSeconds(0.2f);

        forgeAnimator.gameObject.SetActive(false);
    }


    /// <summary>
    /// Adding a use is refused in this order: when the rate already reaches 100, when the table has
    /// no row for the next count, when owned clovers cannot cover the cost, or when the VIP use
    /// limit is reached.
    /// </summary>
    void OnUseCloverButtonClickedToDo()
    {
        ForgingData nextForgingdata = TeldatiaModuleManager.dataModule.equipService
            .GetNextEquipForgeData(equipment);
        if (nextForgingdata != null)
        {
            if (nextForgingdata.forgingSuccessRate + GetTotalAddProbability() >= 100)
            {
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("EQUIP_FULL_OF_FORGE_PROBABILITY"));
                return;
            }
        }

        int needCost = 0;

        int tempCurUseCloverTimes = curUseCloverTimes;
        tempCurUseCloverTimes++;

        CloverCostData costData_ = cloverCostDatas.FirstOrDefault(x => x.times == tempCurUseCloverTimes);
        if (costData_ == null)
        {
            return;
        }
        else
        {
            needCost = costData_.cost;
        }

        // Owned clovers must cover the whole cumulative cost plus the next row, since nothing is
        // deducted until the reply. For example, 5 owned, 3 committed and a next cost of 3 opens
        // the clover ticket hint.
        if (TeldatiaModuleManager.dataModule.playerService.Clover < (GetTotalUsedCloverAmount() + needCost))
        {
            ItemData ticketData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(ParameterData
                .Find(ParameterEnum.TICKET_ID_CLOVER));
            GetEquipMaterialHintWindow.OpenByResources(ticketData, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint);
            return;
        }

        int canUseTimes_ = TeldatiaModuleManager.dataModule.playerService.vipData.fourLeafCloverCount;
        if (curUseCloverTimes >= canUseTimes_)
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("EQUIP_FULLY_CLOVER_USE_TIMES"));
            return;
        }

        TeldatiaModuleManager.audioMoule.PlaySE("se_4clover_01");

        curUseCloverTimes++;
        UpdateClover();
    }

    void OnUnuseCloverButtonClickedToDo()
    {
        // Removing a use does nothing at 0, so the count never goes negative.
        if (curUseCloverTimes <= 0)
        {
            return;
        }

        TeldatiaModuleManager.audioMoule.PlaySE("se_4clover_02");

        curUseCloverTimes--;
        UpdateClover();
    }

    /// <summary>
    /// Clears the widgets, queues the wearing partner for sync if there is one, and refreshes the
    /// info panel. It then points the view parameter back to the info screen before closing.
    /// </summary>
    void OnCloseButtonClickedToDo()
    {
        ClearContent();

        Partner parner = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment.sid);
        if (parner != null)
        {
            TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(parner.id);
        }

        if (equipFunctionInfoBase != null)
        {
            equipFunctionInfoBase.UpdateContent();
        }

        if (ViewManager.IsPartnerSystemNow())
        {
            // 夥伴系統: ID , Type(4), Sid
            ViewManager.ChangeCurrentParameter(new List<long>() { parner.id, 4, equipment.sid });
        }
        else
        {
            // Type , Sid
            ViewManager.ChangeCurrentParameter(new List<int>() { 2, equipment.sid });
        }

        OnClose();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Clearing inst makes the next OpenByResource load a fresh window.
        inst = null;
    }
}
