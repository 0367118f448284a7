/*
 * Shows a confirmation window that opens several locked talent nodes of a partner in one action.
 * OpenByScene builds one title row per requested sequence, adds up the level-0 cost of each node,
 * and compares the total with the partner's exclusive crystals plus generic crystals. On click, if
 * both kinds together fall short, a material hint opens. If only exclusive crystals fall short,
 * CostWindow first asks to spend generic ones. Otherwise the request goes straight to
 * talentTreeSystem. When the reply callback runs, an animation plays and the window closes,
 * destroying the rows it created.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class OneTouchOpenTalentWindow : FrontView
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
    UIButton oneTouchOpenButton;

    [SerializeField]
    UILabel commonCrystalCountText;

    [SerializeField]
    TalentTreeSystem talentTreeSystem;

    [SerializeField]
    Animator animator;
    
    //Referred Variables
    Partner partner;
    /// <summary>
    /// Rows instantiated by OpenByScene; OnClose destroys them and empties the list, so the next
    /// opening starts from an empty grid.
    /// </summary>
    List<SingleTalentTitleUI> talentTitleUIs = new List<SingleTalentTitleUI>();

    /// <summary>
    /// Sorted copy of the requested sequences; this list is the one sent with the open request.
    /// </summary>
    List<int> sequences = new List<int>();
    
    //Function

    void Start()
    {
        EventDelegate.Set(oneTouchOpenButton.onClick, OnOneTouchOpenButtonClicked);
    }

    public void OpenByScene(Partner partner, List<int> sequences)
    {
        this.partner = partner;
        // Sorting gives an ascending list to send, e.g. {5, 2, 3} becomes {2, 3, 5}. The loop
        // below reads the caller's parameter, so rows follow the order the caller passed.
        this.sequences = sequences.OrderBy(x => x).ToList();

        var talentService = TeldatiaModuleManager.dataModule.talentService;

        // Reset so that reopening the window does not add onto the previous total.
        totalCrystalCost = 0;
        for(int i = 0; i < sequences.Count; ++i)
        {
            GameObject instTalentTitleUI = Instantiate(tempTalentTitleUIObject);
            instTalentTitleUI.transform.parent = grid.transform;
            instTalentTitleUI.transform.localScale = Vector3.one;
            SingleTalentTitleUI singleTalentTitleUI =instTalentTitleUI.GetComponent<SingleTalentTitleUI>();
            
            string bgSpriteName = talentService.GetTalentTypeBGSpriteName(partner.id, sequences[i]);
            string talentTypeName = talentService.GetTalentTypeName(partner.id, sequences[i]);
            TalentData talentData = talentService.GetTalentDataByPartnerIDAndSequence(partner.id, sequences[i]);
            // Each row shows a step from level 0 to 1, since the node is being opened rather than
            // raised.
            singleTalentTitleUI.SetTalentTitle(bgSpriteName, talentTypeName, talentData.name, true, 0, 1);

            talentTitleUIs.Add(singleTalentTitleUI);

            // The cost of raising a node from level 0 is the cost of opening it; e.g. node costs
            // 10, 20 and 15 give a total of 45.
            totalCrystalCost += talentService.GetUpTalentLvCostData(partner.id, sequences[i], 0).costPoint;
        }

        partnerCrystalItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partner.detail.partnerCrystal.id);
        commonCrystalItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.TICKET_ID_GENERIC_CRYSTAL));
   
        exclusivePartnerCrystalName.text = partnerCrystalItem.detail.name;
        exclusiveCrystalCount.text = partnerCrystalItem.amount.ToString();

        // The label turns red when both crystal kinds together cannot pay, e.g. 30 exclusive plus
        // 10 generic against a cost of 45.
        int totalExistCrystalCount = partnerCrystalItem.amount + commonCrystalItem.amount;
        totalCrystalCostText.color = totalExistCrystalCount < totalCrystalCost ? Color.red : Color.white;
        totalCrystalCostText.text = totalCrystalCost.ToString();

        commonCrystalCountText.text = commonCrystalItem.amount.ToString();

        Open();

        grid.Reposition();
        // The grid is laid out after Open, and the scroll panel is set one depth above the
        // window's panel so that the rows draw over it.
        scrollView.panel.depth = panel.depth+1;
        scrollView.ResetPosition();
    }

    void OnOneTouchOpenButtonClicked()
    {

        // This is the same check that colours the total label; the partner's exclusive crystal is
        // handed to the hint window.
        if (partnerCrystalItem.amount + commonCrystalItem.amount < totalCrystalCost)
        {
            //缺少水晶導引
            GetEquipMaterialHintWindow.OpenByResources(partner.detail.partnerCrystal);
            return;
        }


        // Wrapped in a delegate so it can run directly or as the confirm action of the cost
        // window.
        System.Action sentPacketFunc = delegate ()
        {
            System.Action closeFunc = delegate ()
            {
                // Passed as the completion callback, so the animation and the close start only
                // when talentTreeSystem calls it. The coroutine is started by name, which ties it
                // to the method name PlayAnimation.
                StartCoroutine("PlayAnimation");
            };
            talentTreeSystem.SendOneTouchOpenTalentNodePacket(sequences, closeFunc);
        };

        if (partnerCrystalItem.amount < totalCrystalCost)
        {

            // Generic crystals cover only what exclusive ones cannot, e.g. a cost of 45 with 30
            // exclusive gives 15.
            int deficiencyAmount = totalCrystalCost - partnerCrystalItem.amount;

            string title = TeldatiaModuleManager.dataModule.GetGameText("TALENT_USE_COMMON_CRYSTAL_TITLE");
            string message = TeldatiaModuleManager.dataModule.GetGameText("TALENT_USE_COMMON_CRYSTAL_MESSAGE");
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

        // Waits for the length of the controller's first clip, then hides the animator and closes
        // the window.
        yield return new WaitForSeconds(animator.runtimeAnimatorController.animationClips[0].length);
        animator.gameObject.SetActive(false);

        OnClose();

    }

    public override void OnClose()
    {
        for(int i = 0; i < talentTitleUIs.Count; ++i)
        {
            // DestroyImmediate removes each row in this frame rather than at its end, so the rows
            // are gone before the grid is used again.
            DestroyImmediate(talentTitleUIs[i].gameObject);
        }

        talentTitleUIs.Clear();

        base.OnClose();
    }
}
