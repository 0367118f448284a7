/*
 * Shows the star collection window: a horizontal list of milestones, the totals granted by the
 * current star rank sum, and the abilities of one chosen milestone. Opening builds the list by
 * cloning two templates in turn, scrolls so the last reached milestone is in view, selects either
 * that milestone or the next one, and stores the current sum in player prefs. Clicking a milestone
 * calls UpdateSpecificStarCollectionInfo, which refreshes the ability labels and every entry's
 * selection hint. Closing destroys the clones and empties the list, which the next open needs
 * because it adds the first entry again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class StarCollectionInfoWindow : FrontView
{
    [SerializeField]
    private UIButton closeButton;

    /// <summary>
    /// Template for entries in odd positions counting from one, cloned for list indexes 2, 4 and so
    /// on.
    /// </summary>
    [SerializeField]
    private GameObject preSetOddNumberStarCollectionObject;

    /// <summary>
    /// Template for entries in even positions counting from one, cloned for list indexes 1, 3 and
    /// so on.
    /// </summary>
    [SerializeField]
    private GameObject preSetEvenNumberStarCollectionObject;

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private SingleStarCollectionUI firstStarCollectionUI;

    [SerializeField]
    private UILabel nextStarCollectionReq;

    [SerializeField]
    private GameObject abilityParentObject;

    [SerializeField]
    private UIGrid abilityGrid;

    [SerializeField]
    private GameObject topHint;

    [SerializeField]
    private UILabel physicalAtk;

    [SerializeField]
    private UILabel magicAtk;

    [SerializeField]
    private UILabel physicalDef;

    [SerializeField]
    private UILabel magicDef;

    [SerializeField]
    private UILabel cri;

    [SerializeField]
    private UILabel atkSpeed;

    [SerializeField]
    private UILabel hit;

    [SerializeField]
    private UILabel dodge;

    [SerializeField]
    private UILabel hp;

    [SerializeField]
    private UILabel spMax;

    [SerializeField]
    private UILabel moveSpeed;

    [SerializeField]
    private UILabel resistant;

    [SerializeField]
    private List<UILabel> nextAbilityNames = new List<UILabel>();

    [SerializeField]
    private List<UILabel> nextAbilityValues = new List<UILabel>();

    [SerializeField]
    private PartnerListUIControl partnerListUI;

    /// <summary>
    /// Entries in list order; index 0 is firstStarCollectionUI, added at the start of each open,
    /// and the rest are clones that ClearContent destroys.
    /// </summary>
    private List<SingleStarCollectionUI> starCollectionUIs = new List<SingleStarCollectionUI>();

    public void OpenStarCollectionInfoWindow()
    {
        base.Open(null, null);
        UpdateStarCollectionProgress();
        UpdateTotalStarCollectionAbilityInfo();
        EventDelegate.Set(closeButton.onClick, OnCloseButtonClickedToDo);
    }

    private void UpdateStarCollectionProgress()
    {
        // The scene's first entry is reused for milestone 0; ClearContent empties this list on
        // close so it is not added twice.
        starCollectionUIs.Add(firstStarCollectionUI);
        // Templates are switched on while cloning so the clones start active, and switched off
        // again after the loop.
        preSetOddNumberStarCollectionObject.SetActive(true);
        preSetEvenNumberStarCollectionObject.SetActive(true);

        List<StarsData> starCollectionDatas = TeldatiaModuleManager.dataModule.partnerService.GetStarCollectionDatas();
        for (int i = 0; i < starCollectionDatas.Count; i++)
        {
            if (i == 0)
            {
                starCollectionUIs[0].SetSingleStarCollentionUI(starCollectionDatas[i]);
            }
            else
            {
                GameObject starCollectionObj = null;
                if (i % 2 == 1)
                {
                    starCollectionObj = Instantiate(preSetEvenNumberStarCollectionObject);
                }
                else
                {
                    starCollectionObj = Instantiate(preSetOddNumberStarCollectionObject);
                }

                SingleStarCollectionUI starCollectionUI = starCollectionObj.GetComponent<SingleStarCollectionUI>();
                starCollectionUI.SetSingleStarCollentionUI(starCollectionDatas[i]);
                starCollectionUIs.Add(starCollectionUI);
                // Setting parent keeps world scale, so the local scale is reset to one under the
                // grid.
                starCollectionObj.transform.parent = grid.transform;
                starCollectionObj.transform.localScale = Vector3.one;
            }
        }

        preSetOddNumberStarCollectionObject.SetActive(false);
        preSetEvenNumberStarCollectionObject.SetActive(false);
        // Reposition lays out the new children before the scroll position is worked out.
        grid.Reposition();
        int starRankSum = TeldatiaModuleManager.dataModule.partnerService.GetPartnerStarRankSum();
        // An empty list gives 0 here instead of −1.
        int reachedIndex = Math.Max(0, starCollectionDatas.Count - 1);
        // reachedIndex becomes the index of the last reached milestone, one before the first unreached one.
        // It stays at the final milestone when every milestone is reached.
        for (int j = 0; j < starCollectionDatas.Count; j++)
        {
            // If the first milestone is not reached, j is 0 and reachedIndex becomes −1.
            if (starRankSum < starCollectionDatas[j].allStars)
            {
                reachedIndex = j - 1;
                break;
            }
        }

        // Entries are 150 units apart with a 15 unit margin. clipOffset and localPosition move in
        // opposite directions so the content stays in view. For example, reachedIndex 9 gives an offset of
        // 15 + 150 × 4 = 615 and a position of −615, which puts the reached entry fifth from the
        // left.
        if (reachedIndex < 7)
        {
            // Indexes below 7 keep the list at its start with no offset.
            scrollView.panel.clipOffset = Vector2.zero;
            scrollView.transform.localPosition = Vector3.zero;
        }
        else if (reachedIndex > starCollectionDatas.Count - 1)
        {
            scrollView.panel.clipOffset = new Vector2(15 + 150 * (starCollectionDatas.Count - 1), 0f);
            scrollView.transform.localPosition = new Vector3(-15 + -150 * (starCollectionDatas.Count - 1), 0f, 0f);
        }
        else
        {
            scrollView.panel.clipOffset = new Vector2(15 + 150 * (reachedIndex - 5), 0f);
            scrollView.transform.localPosition = new Vector3(-15 + -150 * (reachedIndex - 5), 0f, 0f);
        }

        // The scroll panel is drawn one depth above the window's panel so the list renders over
        // it.
        scrollView.panel.depth = this.panel.depth + 1;
        // When the partner service reports the next milestone as achieved, the reached milestone
        // is selected; otherwise the service's next milestone is shown.
        if (TeldatiaModuleManager.dataModule.partnerService.IsAchieveNextStarCollection())
        {
            UpdateSpecificStarCollectionInfo(starCollectionUIs[reachedIndex].STAR_COLLECTION_DATA);
        }
        else
        {
            UpdateNextStarCollectionInfo();
        }

        // Stores the current sum under the LastAchieveStarCollectionSum key after the selection is
        // made.
        TeldatiaModuleManager.playerPrefsModule.SetInt("LastAchieveStarCollectionSum", starRankSum, true);
    }

    private IEnumerator PerformStarCollectionFoward()
    {
        yield break;
    }

    public void UpdateSpecificStarCollectionInfo(StarsData starCollectionData_)
    {
        // A null milestone shows the top hint and hides the ability panel; the entries' hints are
        // left as they were.
        if (starCollectionData_ == null)
        {
            topHint.SetActive(true);
            abilityParentObject.SetActive(false);
        }
        else
        {
            topHint.SetActive(false);
            abilityParentObject.SetActive(true);
            nextStarCollectionReq.text = starCollectionData_.allStars.ToString();
            Dictionary<int, float> abilities = new Dictionary<int, float>();
            if (starCollectionData_.physicalAtk > 0)
            {
                abilities.Add(PartnerData.PHYSICAL_ATK, starCollectionData_.physicalAtk);
            }

            if (starCollectionData_.magicAtk > 0)
            {
                abilities.Add(PartnerData.MAGIC_ATK, starCollectionData_.magicAtk);
            }

            if (starCollectionData_.physicalDef > 0)
            {
                abilities.Add(PartnerData.PHYSICAL_DEF, starCollectionData_.physicalDef);
            }

            if (starCollectionData_.magicDef > 0)
            {
                abilities.Add(PartnerData.MAGIC_DEF, starCollectionData_.magicDef);
            }

            if (starCollectionData_.cri > 0)
            {
                abilities.Add(PartnerData.CRI, starCollectionData_.cri);
            }

            if (starCollectionData_.atkSpeed > 0)
            {
                abilities.Add(PartnerData.ATK_SPEED, starCollectionData_.atkSpeed);
            }

            if (starCollectionData_.hit > 0)
            {
                abilities.Add(PartnerData.HIT, starCollectionData_.hit);
            }

            if (starCollectionData_.dodge > 0)
            {
                abilities.Add(PartnerData.DODGE, starCollectionData_.dodge);
            }

            if (starCollectionData_.hp > 0)
            {
                abilities.Add(PartnerData.HP, starCollectionData_.hp);
            }

            if (starCollectionData_.sp > 0)
            {
                abilities.Add(PartnerData.SP_MAX, starCollectionData_.sp);
            }

            if (starCollectionData_.moveSpeed > 0)
            {
                abilities.Add(PartnerData.MOVE_SPEED, starCollectionData_.moveSpeed);
            }

            if (starCollectionData_.resistant > 0)
            {
                abilities.Add(PartnerData.RESISTANT, starCollectionData_.resistant);
            }

            // Milestones are checked for at most two ability kinds; a breach is only logged and
            // all kinds are still listed.
            if (abilities.Count > 2)
            {
                TeldatiaDebug.Log(string.Format("檢查到集星數量 {0} 不符至多2個能力種類規範，該資料能力種類數量為 {1}", starCollectionData_.allStars, abilities.Count));
            }

            // All name labels are hidden first so only those filled below stay visible;
            // nextAbilityNames and nextAbilityValues need at least as many entries as listed
            // stats.
            for (int i = 0; i < nextAbilityNames.Count; i++)
            {
                nextAbilityNames[i].gameObject.SetActive(false);
            }

            int labelIndex = 0;
            foreach (int key in abilities.Keys)
            {
                nextAbilityNames[labelIndex].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(key);
                nextAbilityValues[labelIndex].text = abilities[key].ToString();
                nextAbilityNames[labelIndex].gameObject.SetActive(true);
                labelIndex++;
            }

            grid.Reposition();
            // Every entry refreshes its hint and icon against the chosen count.
            for (int j = 0; j < starCollectionUIs.Count; j++)
            {
                starCollectionUIs[j].SwitchSelectHint(starCollectionData_.allStars);
            }
        }
    }

    private void UpdateNextStarCollectionInfo()
    {
        StarsData nextStarCollectionData = TeldatiaModuleManager.dataModule.partnerService.GetNextStarCollectionData();
        UpdateSpecificStarCollectionInfo(nextStarCollectionData);
    }

    /// <summary>
    /// Each of the twelve stat labels reads its key directly, so the dictionary from
    /// GetTotalStarCollectionAbilities must hold all twelve keys or the lookup throws.
    /// </summary>
    private void UpdateTotalStarCollectionAbilityInfo()
    {
        int starRankSum = TeldatiaModuleManager.dataModule.partnerService.GetPartnerStarRankSum();
        Dictionary<int, float> totalStarCollectionAbilities = TeldatiaModuleManager.dataModule.partnerService.GetTotalStarCollectionAbilities(starRankSum);
        physicalAtk.text = totalStarCollectionAbilities[PartnerData.PHYSICAL_ATK].ToString();
        magicAtk.text = totalStarCollectionAbilities[PartnerData.MAGIC_ATK].ToString();
        physicalDef.text = totalStarCollectionAbilities[PartnerData.PHYSICAL_DEF].ToString();
        magicDef.text = totalStarCollectionAbilities[PartnerData.MAGIC_DEF].ToString();
        cri.text = totalStarCollectionAbilities[PartnerData.CRI].ToString();
        atkSpeed.text = totalStarCollectionAbilities[PartnerData.ATK_SPEED].ToString();
        hit.text = totalStarCollectionAbilities[PartnerData.HIT].ToString();
        dodge.text = totalStarCollectionAbilities[PartnerData.DODGE].ToString();
        hp.text = totalStarCollectionAbilities[PartnerData.HP].ToString();
        spMax.text = totalStarCollectionAbilities[PartnerData.SP_MAX].ToString();
        moveSpeed.text = totalStarCollectionAbilities[PartnerData.MOVE_SPEED].ToString();
        resistant.text = totalStarCollectionAbilities[PartnerData.RESISTANT].ToString();
    }

    private void ClearContent()
    {
        // Index 0 is skipped because it is the scene's own entry; only the clones are destroyed
        // before the list is emptied.
        for (int i = 1; i < starCollectionUIs.Count; i++)
        {
            DestroyImmediate(starCollectionUIs[i].gameObject);
        }

        starCollectionUIs.Clear();
    }

    private void OnCloseButtonClickedToDo()
    {
        // Content is cleared before OnClose so the next open starts from an empty list.
        ClearContent();
        this.OnClose();
    }
}
