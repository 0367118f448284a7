/*
 * Shows the detail popup for one owned Equipment instance, including values that depend on its
 * forge level and star rank, its identification state and its gem holes. A static inst points at
 * the live window; Awake sets it, OnDestroy clears it, and the static OpenByResources and Close
 * use it. OpenByScene resets the view and opens it, then fills the upper half at once with
 * SetEquip. It then starts the SetDownInfo coroutine, which loads one gem texture per slot in
 * turn, and last sets the job icon. GetHolyCount maps the item's rarity to how many gem slots are
 * shown.
 */
using UnityEngine;
using System.Collections;
using Packet;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 裝備強化系統 彈窗
/// </summary>
public class EquipmentSystemDetilWindow : FrontView
{
    /// <summary>
    /// Points at the last window to run Awake; OnDestroy nulls it so the next open goes through
    /// GetFrontView.
    /// </summary>
    static EquipmentSystemDetilWindow inst;

    [SerializeField, Header("職業圖示")]
    UISprite jobIcon;
    [SerializeField, Header("角色姓名")]
    UILabel equipName;
    [SerializeField, Header("道具icon")]
    UITexture equipIcon;
    [SerializeField, Header("戰力數值")]
    UILabel powerValue;
    [SerializeField, Header("裝備能力名稱"), Tooltip("裝備的兩項能力名稱")]
    UILabel[] equipAbilityName;
    [SerializeField, Header("裝備能力数值"), Tooltip("裝備的兩項能力數值")]
    UILabel[] equipAbilityValue;
    [SerializeField, Header("未鑑定")]
    GameObject unidentifiedObject;
    [SerializeField, Header("已鑑定")]
    GameObject holyObject;
    /// <summary>
    /// holeNotPunchHint is indexed with the same slot numbers, so it must have at least as many
    /// entries as this array.
    /// </summary>
    [SerializeField, Header("寶石Icon(3個)")]
    UITexture[] holyIcon;
    [SerializeField, Header("未開孔")]
    GameObject[] holeNotPunchHint;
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
    public static void OpenByResources(Equipment _equipment, Transform parent = null, Vector3? localPosition = null, Action<EquipmentSystemDetilWindow> resFunc = null)
    {
        if (_equipment == null)
        {
            return;
        }

        // The identification state is read from the equipment itself before delegating.
        OpenByResources(_equipment, _equipment.IsIdentify(), parent, localPosition, resFunc);
    }

    public static void OpenByResources(Equipment equipmentData, bool isIdentify, Transform parent = null, Vector3? localPosition = null, Action<EquipmentSystemDetilWindow> resFunc = null)
    {
        if (equipmentData == null)
        {
            return;
        }

        // Either refills the live instance or obtains one through GetFrontView's callback; resFunc
        // is invoked only after OpenByScene has run.
        if (inst == null)
        {
            GetFrontView<EquipmentSystemDetilWindow>((equipmentDetailWin) =>
            {
                equipmentDetailWin.OpenByScene(equipmentData, isIdentify, parent, localPosition);
                if (resFunc != null)
                {
                    resFunc(equipmentDetailWin);
                }
            });
        }
        else
        {
            inst.OpenByScene(equipmentData, isIdentify, parent, localPosition);
            if (resFunc != null)
            {
                resFunc(inst);
            }
        }
    }

    /// <summary>
    /// 開啟裝備詳細窗(場景上已有prefab版)
    /// </summary>
    /// <param name="equipmentData"></param>
    /// <param name="isIdentify"></param>
    /// <param name="parent"></param>
    /// <param name="localPosition"></param>
    void OpenByScene(Equipment equipmentData, bool isIdentify, Transform parent = null, Vector3? localPosition = null)
    {
        Init();
        // Open is called before the content is filled, so the window can be open while the gem
        // textures are still loading.
        Open(parent, localPosition);
        SetEquip(equipmentData);
        // The coroutine runs on ViewManager.Inst rather than on this component, so its lifetime
        // follows that object instead of this window.
        ViewManager.Inst.StartCoroutine(SetDownInfo(equipmentData));
        SetJobIcon(equipmentData.detail);
    }

    #region open相關
    /// <summary>
    /// 初始化彈窗
    /// </summary>
    void Init()
    {
        // Clears name, icon, power and ability texts, hides both lower-half groups and drops the
        // gem textures; jobIcon gets a blank sprite name instead of being disabled.
        jobIcon.spriteName = string.Empty;
        equipName.text = string.Empty;
        equipIcon.mainTexture = null;
        powerValue.text = string.Empty;

        foreach (var item in equipAbilityName)
        {
            item.text = string.Empty;
        }

        foreach (var item in equipAbilityValue)
        {
            item.text = string.Empty;
        }

        unidentifiedObject.SetActive(false);
        holyObject.SetActive(false);

        for (int i = 0; i < holyIcon.Length; i++)
        {
            holyIcon[i].mainTexture = null;
        }
    }

    /// <summary>
    /// 設定人物大頭貼與資料
    /// </summary>
    /// <param name="data"></param>
    void SetEquip(Equipment data)
    {        
        equipName.text = data.detail.name;
        GUIModule.SetTexture(equipIcon, data.detail.spriteName);

        // Power is computed from the definition and this instance's forgeLv instead of being read
        // from the definition.
        powerValue.text = TeldatiaModuleManager.dataModule.equipService.GetEquipPowerLevel(data.detail, data.forgeLv).ToString();
        // Forge level and star rank both feed the ability values; entries past the label count are
        // logged and skipped, so three abilities with two labels fill rows 0 and 1 only.
        Dictionary<string, int> abilityDic = TeldatiaModuleManager.dataModule.equipService.GetEquipAbilityNameAndValueDic(data.detail, data.forgeLv, data.starRank);
        int cnt = 0;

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

        itemAmount.text = TeldatiaModuleManager.dataModule.equipService.Equipments
        .Where(x => { return x.detail.id == data.detail.id; })
        .Count().ToString();

        if (data.detail.suit != null && data.detail.suit.Length > 0)
        {
            // Only the first suit entry's group drives the suit display; an empty group returns
            // before suitInfoObject is changed.
            ItemData[] datas = TeldatiaModuleManager.dataModule.equipService.GetSuitEquipDatas(data.detail.suit[0].group);
            if (datas == null || datas.Length <= 0)
            {
                return;
            }

            suitInfoObject.gameObject.SetActive(true);
            // Preset so any tier without a matching SuitData reads as having no effect; each
            // SuitData then overwrites the 3-, 4-, 5- or 6-piece label chosen by its equipCount,
            // and other counts are ignored.
            string emptystr = "[280000]" + TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_SUIT_EFFECT_MESSAGE");
            suitEffect_3parts.text = emptystr;
            suitEffect_4parts.text = emptystr;
            suitEffect_5parts.text = emptystr;
            suitEffect_6parts.text = emptystr;

            SuitData[] ItemsuitDatas = TeldatiaModuleManager.dataModule.equipService.GetSuitDatasByGroupID(data.detail.suit[0].group);  //讀取此Group內所有SuitData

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
        // The first match wins: a linked buff, shown without the bracketed prefix, otherwise the
        // first positive stat in this order. With cri 4 and hp 100 only the cri line ending in +4
        // appears. If nothing matches, the preset text stays.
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
        // lockType is both the lock flag and the job id; for unlocked items nothing here runs, and
        // jobIcon keeps the blank sprite from Init.
        var islocked = itemData.lockType != (int)ED_EQUIP_LOCK_TYPE.NONE;
        if (islocked)
        {
            JobData jobData = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(itemData.lockType);

            if (jobData == null)
            {
                TeldatiaDebug.LogWarning("EquipmentDetailWindow.SetJobIcon()：裝備道具「" + itemData.id + "」找不到對應的JobData！");
                return;
            }

            jobIcon.spriteName = jobData.icon;
            jobIcon.enabled = true;
        }
    }


    /// <summary>
    /// 設定下半部的鑑定、寶石資料(coroutine)
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    IEnumerator SetDownInfo(Equipment data)
    {
        // Identified equipment shows the gem area and unidentified equipment shows the
        // placeholder, so exactly one of the two is active.
        unidentifiedObject.SetActive(!data.IsIdentify());
        holyObject.SetActive(data.IsIdentify());

        int cnt = 0;

        // Slots are handled one at a time; each iteration waits for its texture load before
        // advancing cnt, so the load callback writes into the slot being loaded, provided it fires
        // before that load coroutine ends.
        while (cnt < holyIcon.Length)
        {
            // Slot visibility comes from rarity, not from holes: with a count of 2, slots 0 and 1
            // show and slot 2 is hidden.
            holyIcon[cnt].gameObject.SetActive(GetHolyCount(data) > cnt);
            holeNotPunchHint[cnt].SetActive(true);
            // Fallback texture name for slots with no hole entry or no gem data.
            string textName = "ImgIcon_000";
            // holeIndex is 1-based, so slot 0 looks up holeIndex 1; a slot that gets this far
            // loses its not-punched hint even when no gem data is found.
            if (data.holes.Count > cnt)
            {
                EquipmentHole equipmentHole = data.holes.FirstOrDefault(x => x.holeIndex == cnt + 1);
                GemAbilityData gem = TeldatiaModuleManager.dataModule.equipService.GetGemAbilityData(equipmentHole.gemAbilityId);
                holeNotPunchHint[cnt].SetActive(false);
                if (gem != null)
                {
                    textName = gem.gemIcon;
                }

            }

            yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(textName, (tex_) =>
            {

                holyIcon[cnt].mainTexture = tex_;
            }));

            cnt++;
        }
    }


    /// <summary>
    /// 取得根據稀有度而定的孔位數
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    int GetHolyCount(Equipment data)
    {
        // Rarities 1 to 6 each read their own EMBEDDED_AMOUNT parameter and convert it to int; any
        // other rarity gives 0, which hides every gem icon.
        int count = 0;
        switch (data.detail.rare)
        {
            case 1:
                count = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE1));
                break;
            case 2:
                count = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE2));
                break;
            case 3:
                count = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE3));
                break;
            case 4:
                count = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE4));
                break;
            case 5:
                count = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE5));
                break;
            case 6:
                count = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE6));
                break;
            default:
                count = 0;
                break;
        }

        return count;
    }
    #endregion

    #region 外部呼叫用

    /// <summary>
    /// 關掉EquipmentSystemDetilWindow
    /// </summary>
    public static void Close()
    {
        // With no live window there is nothing to close.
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
        // Cleared after base cleanup so that OpenByResources loads a fresh view next time.
        inst = null;
    }
}
