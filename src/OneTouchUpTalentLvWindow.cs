/*
 * Shows a window that raises, in one action, every talent of a partner that talentService reports
 * as upgradable. UpdateContent rebuilds the list: it fetches the upgradable talents and sorts them
 * by sequence. Each row shows its current and next level, and the method collects the sequences,
 * sums each next-step cost and compares the total with exclusive plus generic crystals. The click
 * handler applies the same crystal rules as the open-talent window. When the reply callback runs,
 * an animation plays and UpdateContent refreshes, so the window stays open until no talent
 * qualifies. Closing runs the caller's closeFunc once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class OneTouchUpTalentLvWindow : FrontView
{
    //Serialized Variables
    [SerializeField]
    GameObject tempTalentTitleUIObject;

    [SerializeField]
    UIScrollView scrollView;

    [SerializeField]
    UIGrid grid;

    Packet.Pack partnerCrystalItem;
    Packet.Pack commonCrystalItem;

    int totalCrystalCost;
    [SerializeField]
    UILabel totalCrystalCostText;

    [SerializeField]
    UILabel exclusivePartnerCrystalName;

    [SerializeField]
    UILabel exclusiveCrystalCount;

    [SerializeField]
    UIButton oneTouchUpLvButton;

    [SerializeField]
    UILabel commonCrystalCountText;

    [SerializeField]
    TalentTreeSystem talentTreeSystem;

    [SerializeField]
    Animator animator;
    
    //Referred Variables
    Partner partner;
    List<SingleTalentTitleUI> talentTitleUIs = new List<SingleTalentTitleUI>();
    /// <summary>
    /// Supplied by the caller and run from OnClose, then cleared so that a second close does not
    /// run it again.
    /// </summary>
    System.Action closeFunc;
    /// <summary>
    /// Sequences of the talents now listed; rebuilt on every UpdateContent and sent with the
    /// upgrade request.
    /// </summary>
    List<int> sequences = new List<int>();

    //Function

    void Start()
    {
        EventDelegate.Set(oneTouchUpLvButton.onClick, OnOneTouchUpLvButtonClicked);
    }

    public void OpenByScene(Partner partner, System.Action closeFunc)
    {
        this.partner = partner;
        this.closeFunc = closeFunc;
        // Open runs before UpdateContent, so when nothing is upgradable the window opens and is
        // then closed at once by UpdateContent.
        Open();
        UpdateContent();
    }

    void UpdateContent()
    {
        // All existing rows are destroyed and the list emptied first, so the count-matching step
        // below creates one row per talent.
        for (int i = 0; i < talentTitleUIs.Count; ++i)
        {
            DestroyImmediate(talentTitleUIs[i].gameObject);
        }

        talentTitleUIs.Clear();
        scrollView.ResetPosition();
        sequences.Clear();

        // Reset so that a refresh after an upgrade does not add onto the old total.
        totalCrystalCost = 0;

        var talentService = TeldatiaModuleManager.dataModule.talentService;
        List<TalentTree> showTalents = talentService.GetCanOneTouchUpLvTalents(partner);
        // With no upgradable talent left, e.g. after the last possible upgrade, the window closes
        // itself, which also runs closeFunc.
        if (showTalents.Count <= 0)
        {
            OnClose();
            return;
        }

        // Sorting by sequence keeps the rows, the sequences list and the cost sum in one shared
        // order.
        showTalents = showTalents.OrderBy(x => x.sequence).ToList();

        //TitleUI數量異動
        if (showTalents.Count != talentTitleUIs.Count)
        {
            // Gap between the rows needed and the rows present; after the clearing above, it
            // equals the number of talents.
            int differenceCount = Mathf.Abs(showTalents.Count - talentTitleUIs.Count);
            //數量較多，新增UI
            if (showTalents.Count > talentTitleUIs.Count)
            {
                for (int i = 0; i < differenceCount; ++i)
                {
                    GameObject instTalentTitleUI = Instantiate(tempTalentTitleUIObject);
                    instTalentTitleUI.transform.parent = grid.transform;
                    instTalentTitleUI.transform.localScale = Vector3.one;
                    SingleTalentTitleUI singleTalentTitleUI = instTalentTitleUI.GetComponent<SingleTalentTitleUI>();
                    talentTitleUIs.Add(singleTalentTitleUI);
                }
            }
            //數量較少，移除UI
            else
            {
                for (int i = 0; i < differenceCount; ++i)
                {
                    DestroyImmediate(talentTitleUIs[0].gameObject);
                    talentTitleUIs.Remove(talentTitleUIs[0]);
                }
            }
        }

        for (int i = 0; i < showTalents.Count; ++i)
        {
            SingleTalentTitleUI singleTalentTitleUI = talentTitleUIs[i];
            TalentTree talentTree = showTalents[i];

            string bgSpriteName = talentService.GetTalentTypeBGSpriteName(partner.id, talentTree.sequence);
            string talentTypeName = talentService.GetTalentTypeName(partner.id, talentTree.sequence);
            TalentData talentData = talentService.GetTalentDataByPartnerIDAndSequence(partner.id, talentTree.sequence);

            // The row shows the step from the current level to the next, e.g. level 3 to 4.
            int preTalentLv = talentTree.lv;
            int nextTalentLv = talentTree.lv;
            nextTalentLv += 1;
            singleTalentTitleUI.SetTalentTitle(bgSpriteName, talentTypeName, talentData.name, true, preTalentLv, nextTalentLv);

            sequences.Add(talentTree.sequence);
            // Cost is looked up at the current level, so each talent adds the price of its next
            // step; e.g. costs of 12 and 8 give 20.
            totalCrystalCost += talentService.GetUpTalentLvCostData(partner.id, talentTree.sequence, talentTree.lv).costPoint;
        }

        partnerCrystalItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partner.detail.partnerCrystal.id);
        commonCrystalItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.TICKET_ID_GENERIC_CRYSTAL));

        exclusivePartnerCrystalName.text = partnerCrystalItem.detail.name;
        exclusiveCrystalCount.text = partnerCrystalItem.amount.ToString();

        int totalExistCrystalCount = partnerCrystalItem.amount + commonCrystalItem.amount;
        // Red marks that exclusive plus generic crystals together are below the total, e.g. 10 + 5
        // against 20.
        totalCrystalCostText.color = totalExistCrystalCount < totalCrystalCost ? Color.red : Color.white;
        totalCrystalCostText.text = totalCrystalCost.ToString();

        commonCrystalCountText.text = commonCrystalItem.amount.ToString();

        grid.Reposition();
        scrollView.panel.depth = panel.depth + 1;
        scrollView.ResetPosition();
    }

    void OnOneTouchUpLvButtonClicked()
    {

        // Not enough of both kinds together: the hint window gets the partner's exclusive crystal
        // and nothing is sent.
        if (partnerCrystalItem.amount + commonCrystalItem.amount < totalCrystalCost)
        {
            //缺少水晶導引
            GetEquipMaterialHintWindow.OpenByResources(partner.detail.partnerCrystal);
            return;
        }


        System.Action sentPacketFunc = delegate ()
        {
            System.Action closeFunc = delegate ()
            {
                // Here the reply callback leads to PlayAnimation, which refreshes the list instead
                // of closing the window.
                StartCoroutine("PlayAnimation");
            };
            talentTreeSystem.SendOneTouchUpgradeTalentNodePacket(sequences, closeFunc);
        };

        if (partnerCrystalItem.amount < totalCrystalCost)
        {
            //專屬水晶不足時，詢問是否使用通用水晶

            int deficiencyAmount = totalCrystalCost - partnerCrystalItem.amount;

            string title = TeldatiaModuleManager.dataModule.GetGameText("TALENT_USE_COMMON_CRYSTAL_TITLE");
            string message = TeldatiaModuleManager.dataModule.GetGameText("TALENT_USE_COMMON_CRYSTAL_MESSAGE");
            // Confirming in the cost window runs sentPacketFunc. The generic amount passed is the
            // shortfall, e.g. a cost of 20 with 15 exclusive gives 5.
            CostWindow.OpenConsumeWinByResources(title, message, partner.detail, commonCrystalItem.detail, deficiencyAmount, sentPacketFunc);
        }
        else
        {
            sentPacketFunc();
        }
    }

    IEnumerator PlayAnimation()
    {
        animator.gameObject.SetActive(true);
        animator.Play(0);

        yield return new WaitForSeconds(animator.runtimeAnimatorController.animationClips[0].length);
        animator.gameObject.SetActive(false);

        // UpdateContent fetches the upgradable talents and crystal counts again, and may close the
        // window if none remain; then talentTreeSystem checks for its ability-upgrade animation.
        UpdateContent();
        talentTreeSystem.CheckShowAbilityUpgradeAnimation();

    }

    public override void OnClose()
    {
        for (int i = 0; i < talentTitleUIs.Count; ++i)
        {
            DestroyImmediate(talentTitleUIs[i].gameObject);
        }

        talentTitleUIs.Clear();

        // closeFunc is run once and then set to null, so repeated closes do not call it again.
        if (closeFunc != null)
        {
            closeFunc();
            closeFunc = null;
        }

        base.OnClose();
    }
    
}
