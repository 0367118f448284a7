/*
 * Shows the read-only state of one equipment hole: not punched, punched but empty, or holding a
 * gem with its stats listed. OpenHoleInfo redraws everything from the hole passed in, with null
 * standing for an unpunched hole, and CloseHoleInfo hides and blanks the slot. The placeholder
 * texture for empty holes is loaded once and cached on the instance for later calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Packet;

/// <summary>
/// 顯示裝備孔洞狀態
/// </summary>
public class SingleEquipHoleInfo : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector and exposed through HOLE_INDEX, so callers can match this slot to a
    /// hole index.
    /// </summary>
    [SerializeField]
    private int holeIindex = -1;
    /// <summary>
    /// Cache for the placeholder icon. It stays null until the first asynchronous load finishes,
    /// and until then every call that needs it starts another load.
    /// </summary>
    Texture2D emptyItemTexture;

    [SerializeField]
    private UITexture gemIcon;
    [SerializeField]
    private UIGrid abilityGrid;
    [SerializeField]
    private UILabel holeStatus;
    [SerializeField]
    private UILabel abilityValue;
    [SerializeField]
    private UILabel holeStatus_2;
    [SerializeField]
    private UILabel abilityValue_2;
    [SerializeField]
    private UISprite notPunchHint;

    public int HOLE_INDEX { get { return holeIindex; } }

    public void OpenHoleInfo(EquipmentHole equipmentHole_)
    {
        gameObject.SetActive(true);
        // Null hole: the not-punched text and hint are shown, the value is cleared and the second
        // ability row is hidden.
        if (equipmentHole_ == null)
        {
            holeStatus.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIPMENT_NOT_PUNCH");
            abilityValue.text = String.Empty;
            holeStatus_2.gameObject.SetActive(false);
            abilityGrid.Reposition();

            // The cached placeholder is used if it has loaded. Otherwise it is loaded on
            // ViewManager, and the callback both fills the cache and sets the icon.
            if (emptyItemTexture == null)
            {
                ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>("ImgIcon_000", (tex_) =>
                {
                    emptyItemTexture = tex_;
                    gemIcon.mainTexture = emptyItemTexture;
                }));
            }
            else
            {
                gemIcon.mainTexture = emptyItemTexture;
            }

            notPunchHint.gameObject.SetActive(true);
        }
        else
        {
            // Punched but with no gem: the same placeholder icon as the unpunched case is used,
            // but the not-punched hint is hidden.
            if (equipmentHole_.gemAbilityId <= 0)
            {
                //什麼都沒有鑲嵌
                holeStatus.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIPMENT_INLAID_NOTHING");
                abilityValue.text = String.Empty;
                holeStatus_2.gameObject.SetActive(false);
                abilityGrid.Reposition();

                if (emptyItemTexture == null)
                {
                    ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>("ImgIcon_000", (tex_) =>
                    {
                        emptyItemTexture = tex_;
                        gemIcon.mainTexture = emptyItemTexture;
                    }));
                }
                else
                {
                    gemIcon.mainTexture = emptyItemTexture;
                }
                notPunchHint.gameObject.SetActive(false);
            }
            else//這一個有鑲嵌
            {
                GemAbilityData gemAbility = TeldatiaModuleManager.dataModule.equipService.GetGemAbilityData(equipmentHole_.gemAbilityId);
                // When the ability id has no table entry, the hole falls back to showing the hint
                // with blank labels.
                if (gemAbility == null)
                {
                    notPunchHint.gameObject.SetActive(true);
                    holeStatus.text = string.Empty;
                    abilityValue.text = string.Empty;
                    holeStatus_2.gameObject.SetActive(false);
                }
                else
                {
                    //顯示裝備能力
                    Dictionary<int, int> showAbilityDic = new Dictionary<int, int>();

                    // Each stat above zero becomes one entry keyed by ability type 1 to 12, using
                    // the same mapping as SingleEquipHoleController.
                    if (gemAbility.physicalAtk > 0)
                    {
                        showAbilityDic.Add(1, gemAbility.physicalAtk);
                    }

                    if (gemAbility.magicAtk > 0)
                    {
                        showAbilityDic.Add(2, gemAbility.magicAtk);
                    }

                    if (gemAbility.physicalDef > 0)
                    {
                        showAbilityDic.Add(3, gemAbility.physicalDef);
                    }

                    if (gemAbility.magicDef > 0)
                    {
                        showAbilityDic.Add(4, gemAbility.magicDef);
                    }

                    if (gemAbility.cri > 0)
                    {
                        showAbilityDic.Add(5, gemAbility.cri);
                    }

                    if (gemAbility.atkSpeed > 0)
                    {
                        showAbilityDic.Add(6, gemAbility.atkSpeed);
                    }

                    if (gemAbility.hit > 0)
                    {
                        showAbilityDic.Add(7, gemAbility.hit);
                    }

                    if (gemAbility.dodge > 0)
                    {
                        showAbilityDic.Add(8, gemAbility.dodge);
                    }

                    if (gemAbility.hp > 0)
                    {
                        showAbilityDic.Add(9, gemAbility.hp);
                    }

                    if (gemAbility.sp > 0)
                    {
                        showAbilityDic.Add(10, gemAbility.sp);
                    }

                    if (gemAbility.moveSpeed > 0)
                    {
                        showAbilityDic.Add(11, gemAbility.moveSpeed);
                    }

                    if (gemAbility.resistant > 0)
                    {
                        showAbilityDic.Add(12, gemAbility.resistant);
                    }

                    if (showAbilityDic.Count > 2)
                    {
                        TeldatiaDebug.Log("檢查到寶石能力超過兩種，請檢查表格。 寶石ID : " + equipmentHole_.gemAbilityId);
                    }
                    // The second row appears only with two or more stats, and any later stats
                    // overwrite it. Name and value go to separate labels: with magicDef 15 alone,
                    // holeStatus shows name(4), abilityValue shows +15, and the second row stays
                    // hidden.
                    holeStatus_2.gameObject.SetActive(showAbilityDic.Count > 1);
                    int checkIndex = 1;
                    foreach (int abilityType in showAbilityDic.Keys)
                    {
                        if (checkIndex == 1)
                        {
                            holeStatus.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(abilityType);
                            abilityValue.text = "+" + showAbilityDic[abilityType];
                        }
                        else
                        {
                            holeStatus_2.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(abilityType);
                            abilityValue_2.text = "+" + showAbilityDic[abilityType];
                        }
                        checkIndex++;
                    }

                    abilityGrid.Reposition();
                    notPunchHint.gameObject.SetActive(false);

                    // The gem icon is loaded on every call and is not cached.
                    ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(gemAbility.gemIcon, (tex_) =>
                    {
                        gemIcon.mainTexture = tex_;
                    }));
                }
            }
        }
    }

    /// <summary>
    /// Hides the slot, clears both rows and the icon, and restores the not-punched hint. That hint
    /// is the only reference null-checked here.
    /// </summary>
    public void CloseHoleInfo()
    {
        gameObject.SetActive(false);
        gemIcon.mainTexture = null;
        holeStatus.text = String.Empty;
        abilityValue.text = String.Empty;
        holeStatus_2.text = String.Empty;
        abilityValue_2.text = String.Empty;
        holeStatus_2.gameObject.SetActive(false);
        if (notPunchHint != null)
        {
            if (notPunchHint.gameObject != null)
            {
                notPunchHint.gameObject.SetActive(true);
            }
        }
    }
}
