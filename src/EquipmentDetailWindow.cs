/*
 * Shows a read-only detail popup for an equipment item definition, filling icon, name, power,
 * ability rows, owned count, job icon and suit bonuses. A static inst holds the live window: Awake
 * sets it, OnDestroy clears it, and the static OpenByResources and Close go through it.
 * OpenByResources checks the item and gets the window either from inst or through GetFrontView,
 * then calls OpenByScene. OpenByScene resets the labels with Init, fills them with SetEquip and
 * SetJobIcon, and only then calls LongPressRevisionOpen with the requested parent and position.
 * The caller's resFunc runs after all of that, so it sees a filled window.
 */
using UnityEngine;
using Packet;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 裝備道具 - 詳細 彈窗
/// </summary>
public class EquipmentDetailWindow : FrontView
{
    /// <summary>
    /// Points at the last window to run Awake and is null after OnDestroy, which makes
    /// OpenByResources fetch a new view through GetFrontView.
    /// </summary>
    static EquipmentDetailWindow inst;

    [SerializeField, Header("職業圖示")]
    UISprite jobIcon;
    [SerializeField, Header("角色姓名")]
    UILabel equipName;
    [SerializeField, Header("道具icon")]
    UITexture equipIcon;
    [SerializeField, Header("戰力數值")]
    UILabel powerValue;
    [SerializeField, Header("稱號欄位")]
    UILabel suffixValue;
    /// <summary>
    /// Paired index by index with equipAbilityValue, so that array must be at least as long as this
    /// one.
    /// </summary>
    [SerializeField, Header("裝備能力名稱"), Tooltip("裝備的兩項能力名稱")]
    UILabel[] equipAbilityName;
    [SerializeField, Header("裝備能力数值"), Tooltip("裝備的兩項能力數值")]
    UILabel[] equipAbilityValue;
    [SerializeField, Header("道具持有數"), Tooltip("道具的持有數")]
    UILabel itemAmount;
    [SerializeField, Tooltip("彈窗背景")]
    UISprite windowBG;
    [SerializeField, Header("套裝物件")]
    GameObject suitInfoObject;
    [SerializeField, Header("三件套效果文字")]
    UILabel suitEffect_3parts;
    [SerializeField, Header("四件套效果文字")]
    UILabel suitEffect_4parts;
    [SerializeField, Header("五件套效果文字")]
    UILabel suitEffect_5parts;
    [SerializeField, Header("六件套效果文字")]
    UILabel suitEffect_6parts;

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// 開啟裝備詳細窗(重load prefab版)
    /// </summary>
    /// <param name="_equipment"></param>
    /// <param name="parent"></param>
    /// <param name="localPosition"></param>
    /// <param name="resFunc"></param>
    public static void OpenByResources(Equipment _equipment, Transform parent = null, Vector3? localPosition = null, Action<EquipmentDetailWindow> resFunc = null)
    {
        if (_equipment == null)
        {
            return;
        }

        // Only the definition is passed on, so per-instance data on the Equipment, such as forge
        // level, plays no part in what this window shows.
        ItemData data = TeldatiaModuleManager.dataModule.equipService.GetEquipData(_equipment.equipId);
        OpenByResources(data, parent, localPosition, resFunc);
    }

    public static void OpenByResources(ItemData itemData, Transform parent = null, Vector3? localPosition = null, Action<EquipmentDetailWindow> resFunc = null)
    {
        if (itemData == null)
        {
            return;
        }

        // Only items whose type is EQUIP are accepted; anything else is logged and ignored, and an
        // already open window stays as it was.
        if (itemData.type != (int)ItemData.ItemType.EQUIP)
        {
            TeldatiaDebug.LogWarning("EquipmentDetailWindow.OpenByResources()：傳入的道具 itemData 非裝備！");
            return;
        }

        // With no live instance the window is obtained through GetFrontView and filled inside its
        // callback; otherwise the existing instance is refilled in place. In both branches resFunc
        // runs only after OpenByScene.
        if (inst == null)
        {
            GetFrontView<EquipmentDetailWindow>((equipmentDetailWin) =>
            {
                equipmentDetailWin.OpenByScene(itemData, parent, localPosition);
                if (resFunc != null)
                {
                    resFunc(equipmentDetailWin);
                }
            });
        }
        else
        {
            inst.OpenByScene(itemData, parent, localPosition);
            if (resFunc != null)
            {
                resFunc(inst);
            }
        }
    }

    /// <summary>
    /// 開啟裝備詳細窗(場景上已有prefab版)
    /// </summary>
    /// <param name="itemData"></param>
    /// <param name="parent"></param>
    /// <param name="localPosition"></param>
    void OpenByScene(ItemData itemData, Transform parent = null, Vector3? localPosition = null)
    {
        // Init must come first: SetEquip writes only as many ability rows as the dictionary has
        // entries, and SetJobIcon enables jobIcon only for job-locked items, so the cleared text
        // and disabled icons from Init are what remain elsewhere.
        Init();
        SetEquip(itemData);
        SetJobIcon(itemData);
        LongPressRevisionOpen(parent, localPosition);
    }

    #region open相關
    /// <summary>
    /// 初始化彈窗
    /// </summary>
    void Init()
    {
        // Clears icon, name, power and ability texts and disables both icons; itemAmount is not
        // reset here because SetEquip rewrites it on every call.
        equipIcon.mainTexture = null;
        equipIcon.enabled = jobIcon.enabled = false;
        equipName.text = string.Empty;
        powerValue.text = string.Empty;

        foreach (var item in equipAbilityName)
        {
            item.text = string.Empty;
        }

        foreach (var item in equipAbilityValue)
        {
            item.text = string.Empty;
        }
    }

    /// <summary>
    /// 設定人物大頭貼與資料
    /// </summary>
    /// <param name="data"></param>
    void SetEquip(ItemData itemData)
    {
        GUIModule.SetTexture(equipIcon, itemData.spriteName);
        equipIcon.enabled = true;
        equipName.text = itemData.name;
        powerValue.text = itemData.powerLevel.ToString();
        // Passes 0 and 1 where EquipmentSystemDetilWindow passes an instance's forgeLv and
        // starRank, so the values depend on the item definition alone.
        Dictionary<string, int> abilityDic = TeldatiaModuleManager.dataModule.equipService.GetEquipAbilityNameAndValueDic(itemData, 0, 1);
        int cnt = 0;

        // Fills rows in dictionary enumeration order until the labels run out; with three entries
        // and two labels, rows 0 and 1 are filled and the third is only logged.
        foreach (var item in abilityDic)
        {
            if (cnt < equipAbilityName.Length)
            {
                equipAbilityName[cnt].text = item.Key;
                equipAbilityValue[cnt].text = item.Value.ToString();
                cnt++;
            }
            else
            {
                TeldatiaDebug.LogWarning("EquipmentDetailWindow.SetEquip()：裝備能力超出容許顯示數量！能力type = " + item.Key + " ,能力值 = " + item.Value + "！");
            }
        }

        // Counts owned equipment entries whose definition id matches this item, so three owned
        // copies show 3 and none show 0.
        int itemAmountCnt = TeldatiaModuleManager.dataModule.equipService.Equipments
            .Where(x => { return x.detail.id == itemData.id; }).Count();

        itemAmount.text = itemAmountCnt.ToString();

        //套裝相關
        if (itemData.suit != null && itemData.suit.Length > 0)
        {
            // Only the first suit entry's group is used, both for the group's equipment and for
            // its bonus tiers.
            ItemData[] datas = TeldatiaModuleManager.dataModule.equipService.GetSuitEquipDatas(itemData.suit[0].group);
            // An empty or missing group ends SetEquip here, before suitInfoObject or the tier
            // labels are touched.
            if (datas == null || datas.Length <= 0)
            {
                return;
            }

            suitInfoObject.gameObject.SetActive(true);
            // Every tier label starts with the no-effect message, so tiers that have no SuitData
            // in the group still read as empty.
            string emptystr = "[280000]" + TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_SUIT_EFFECT_MESSAGE");
            suitEffect_3parts.text = emptystr;
            suitEffect_4parts.text = emptystr;
            suitEffect_5parts.text = emptystr;
            suitEffect_6parts.text = emptystr;

            SuitData[] ItemsuitDatas = TeldatiaModuleManager.dataModule.equipService.GetSuitDatasByGroupID(itemData.suit[0].group);  //讀取此Group內所有SuitData

            // Each SuitData goes to the label for its equipCount of 3 to 6; other counts are
            // skipped, and if two entries share a count the later one wins.
            for (int i = 0; i < ItemsuitDatas.Length; i++)
            {
                switch (ItemsuitDatas[i].equipCount)
                {
                    case 3:
                        SetSuitEffect(suitEffect_3parts, ItemsuitDatas[i]);
                        break;
                    case 4:
                        SetSuitEffect(suitEffect_4parts, ItemsuitDatas[i]);
                        break;
                    case 5:
                        SetSuitEffect(suitEffect_5parts, ItemsuitDatas[i]);
                        break;
                    case 6:
                        SetSuitEffect(suitEffect_6parts, ItemsuitDatas[i]);
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            suitInfoObject.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 讀取裝備是否為套裝物件，並設定文字提示說明
    /// </summary>
    /// <param name="label_">用來設定三、四或五件辦的物件</param>
    /// <param name="suitData_"></param>
    void SetSuitEffect(UILabel label_, SuitData suitData_)
    {
        // Shows one bonus per tier: a linked buff first, without the bracketed prefix the stat
        // lines carry, otherwise the first positive stat in the fixed order below. With
        // physicalAtk 0, magicAtk 5 and hit 3, only the magicAtk line ending in +5 appears. If
        // nothing matches, the label keeps the text SetEquip preset.
        if (suitData_.suitBuff1 != null)
        {
            label_.text = suitData_.buffDescription + suitData_.suitBuff1.description;
        }
        else if (suitData_.physicalAtk > 0)
        {
            string desc_physicalAtk = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.PHYSICAL_ATK);
            label_.text = "[280000]" + desc_physicalAtk + " +" + suitData_.physicalAtk;
        }
        else if (suitData_.magicAtk > 0)
        {
            string desc_magicAtk = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.MAGIC_ATK);
            label_.text = "[280000]" + desc_magicAtk + " +" + suitData_.magicAtk;
        }
        else if (suitData_.physicalDef > 0)
        {
            string desc_physicalDef = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.PHYSICAL_DEF);
            label_.text = "[280000]" + desc_physicalDef + " +" + suitData_.physicalDef;
        }
        else if (suitData_.magicDef > 0)
        {
            string desc_magicDef = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.MAGIC_DEF);
            label_.text = "[280000]" + desc_magicDef + " +" + suitData_.magicDef;
        }
        else if (suitData_.cri > 0)
        {
            string desc_cri = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.CRI);
            label_.text = "[280000]" + desc_cri + " +" + suitData_.cri;
        }
        else if (suitData_.atkSpeed > 0)
        {
            string desc_atkSpeed = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.ATK_SPEED);
            label_.text = "[280000]" + desc_atkSpeed + " +" + suitData_.atkSpeed;
        }
        else if (suitData_.hit > 0)
        {
            string desc_Hit = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.HIT);
            label_.text = "[280000]" + desc_Hit + " +" + suitData_.hit;
        }
        else if (suitData_.dodge > 0)
        {
            string desc_Dodge = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.DODGE);
            label_.text = "[280000]" + desc_Dodge + " +" + suitData_.dodge;
        }
        else if (suitData_.hp > 0)
        {
            string desc_Hp = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.HP);
            label_.text = "[280000]" + desc_Hp + " +" + suitData_.hp;
        }
        else if (suitData_.spMax > 0)
        {
            string desc_SpMax = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.SP_MAX);
            label_.text = "[280000]" + desc_SpMax + " +" + suitData_.spMax;
        }
        else if (suitData_.moveSpeed > 0)
        {
            string desc_MoveSpeed = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.MOVE_SPEED);
            label_.text = "[280000]" + desc_MoveSpeed + " +" + suitData_.moveSpeed;
        }
        else if (suitData_.resistant > 0)
        {
            string desc_Resistant = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(PartnerData.RESISTANT);
            label_.text = "[280000]" + desc_Resistant + " +" + suitData_.resistant;
        }
    }

    /// <summary>
    /// 設定職業icon
    /// </summary>
    /// <param name="data"></param>
    void SetJobIcon(ItemData itemData)
    {
        // lockType serves both as the lock flag and as the job id passed to GetJobDataByID; for
        // NONE nothing runs and jobIcon stays disabled as Init left it.
        var islocked = itemData.lockType != (int)ED_EQUIP_LOCK_TYPE.NONE;
        if (islocked)
        {
            JobData jobData = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(itemData.lockType);

            // A missing JobData is logged and the icon stays hidden.
            if (jobData == null)
            {
                TeldatiaDebug.LogWarning("EquipmentDetailWindow.SetJobIcon()：裝備道具「" + itemData.id + "」找不到對應的JobData！");
                return;
            }

            jobIcon.spriteName = jobData.icon;
            jobIcon.enabled = true;
        }
    }

    #endregion

    #region 外部呼叫用

    /// <summary>
    /// 關掉EquipmentDetailWindow
    /// </summary>
    public static void Close()
    {
        // With no live window this does nothing; otherwise it defers to the instance's OnClose.
        if (inst == null)
        {
            return;
        }

        inst.OnClose();
    }

    #endregion

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing inst after base cleanup keeps the static entry points from reaching a destroyed
        // window.
        inst = null;
    }
}
