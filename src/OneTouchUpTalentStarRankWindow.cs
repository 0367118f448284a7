/*
 * Lists every talent of the partner that can be raised one star in a single action, adds up the
 * coin cost, and sends one upgrade request for all of them. OpenByScene stores the partner and
 * close callback, opens the view, shows the exclusive crystal count and calls UpdateContent, which
 * rebuilds the rows, the sequence list and the total. The button handler compares money with that
 * total, then hands the sequences to the talent tree system. After its confirmation an animation
 * plays and UpdateContent runs again, closing the window once no talent is left to raise.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;

// 整點升星視窗。
public class OneTouchUpTalentStarRankWindow : FrontView
{
    private Partner partner = null;                                         // 當前天賦使用的夥伴。
    private Action closeFunc = null;                                        // 關閉用路口函數。

    [SerializeField]
    private GameObject tempTalentTitleUIObject = null;                      // 暫時天賦標題物件。
    [SerializeField]
    private UIScrollView scrollView = null;                                 // 滾動區塊物件。
    [SerializeField]
    private UIGrid grid = null;                                             // 排版物件。
    [SerializeField]
    private UILabel exclusivePartnerCrystalName = null;                     // 專屬結晶名稱文字。
    [SerializeField]
    private UILabel exclusiveCrystalCount = null;                           // 專屬結晶數量文字。
    /// <summary>
    /// Sequence numbers in the same ascending order as the rows; cleared and refilled by every
    /// UpdateContent and sent as one batch by the button handler.
    /// </summary>
    private List<int> sequences = new List<int>();                          // 天賦流水號陣列。
    /// <summary>
    /// Sum of each listed talent's next-star coin cost; both the label colour and the click handler
    /// compare player money with it.
    /// </summary>
    private int totalCoinCost = 0;                                          // 總金錢消耗。
    [SerializeField]
    private UILabel totalCoinCostText = null;                               // 總金錢消耗文字。
    [SerializeField]
    private UIButton oneTouchUpStarRankButton = null;                       // 升星用按鈕。
    /// <summary>
    /// Row instances reused across refreshes; UpdateContent adds or destroys rows so their count
    /// equals the number of upgradable talents.
    /// </summary>
    private List<SingleTalentTitleUI> talentTitleUIs = new List<SingleTalentTitleUI>(); // 天賦標題UI陣列。

    #region 天賦系統
    [SerializeField]
    private TalentTreeSystem talentTreeSystem = null;                       // 天賦系統物件。

    [SerializeField]
    private Animator animator = null;                                       // 動畫物件。
    #endregion
    
    #region Event
    void Start()
    {
        EventDelegate.Set(oneTouchUpStarRankButton.onClick, OnOneTouchUpStarRankButtonClicked);
    }
    #endregion

    #region methods
    public void OpenByScene(Partner partner, Action closeFunc)
    {
        this.partner = partner;
        this.closeFunc = closeFunc;
        Open();

        // The count shown is the bag entry for this partner's own crystal, looked up by its item
        // id.
        var item = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partner.detail.partnerCrystal.id);
        exclusivePartnerCrystalName.text = item.detail.name;
        exclusiveCrystalCount.text = item.amount.ToString();

        UpdateContent();
    }

    // 更新內容。
    private void UpdateContent()
    {
        sequences.Clear();
        totalCoinCost = 0;

        var tsd = TeldatiaModuleManager.dataModule.talentService;
        var talents = tsd.GetCanOneTouchUpStarRankTalents(partner);

        // With nothing left to raise, for example after the last batch upgrade, the window closes
        // itself through OnClose, which also runs the close callback.
        if (talents.Count <= 0)
        {
            OnClose();
            return;
        }

        // Sorting by sequence makes row i, sequences[i] and the cost sum follow the same order on
        // every refresh.
        talents = talents.OrderBy(x => x.sequence).ToList();

        // 當顯示天賦與現有物件不符時新增、刪除。
        if (talents.Count != talentTitleUIs.Count)
        {
            // Example: 5 talents and 3 rows gives a difference of 2, so two rows are added; 2
            // talents and 3 rows removes one row from the front of the list.
            var differenceInQuantity = Mathf.Abs(talents.Count - talentTitleUIs.Count);

            // 新增。
            if (talents.Count > talentTitleUIs.Count)
            {
                for (int i = 0; i < differenceInQuantity; i++)
                {
                    GameObject go = Instantiate(tempTalentTitleUIObject);
                    // Assigning parent keeps the world transform, so the local scale is reset to
                    // one to keep the template's size under the grid.
                    go.transform.parent = grid.transform;
                    go.transform.localScale = Vector3.one;

                    SingleTalentTitleUI talentTitle = go.GetComponent<SingleTalentTitleUI>();
                    talentTitleUIs.Add(talentTitle);
                }
            }
            // 刪除。
            else
            {
                for (int i = 0; i < differenceInQuantity; i++)
                {
                    // DestroyImmediate removes the row at once, so grid.Reposition later in this
                    // call lays out only the rows that remain.
                    DestroyImmediate(talentTitleUIs[0].gameObject);
                    talentTitleUIs.Remove(talentTitleUIs[0]);
                }
            }
        }

        for (int i = 0; i < talents.Count; i++)
        {
            var talentTitle = talentTitleUIs[i];
            var talent = talents[i];

            var typeBG = tsd.GetTalentTypeBGSpriteName(partner.id, talent.sequence);
            var typeText = tsd.GetTalentTypeName(partner.id, talent.sequence);
            TalentData talentData = tsd.GetTalentDataByPartnerIDAndSequence(partner.id, talent.sequence);
            var tlaentName  = talentData.name;

            // The row shows the current star and the next one, e.g. 3 and 4, while the cost below
            // is looked up by the current star rank.
            var currentStarRank = talent.starRank;
            var upToStarRank = currentStarRank;
            upToStarRank++;

            talentTitle.SetTalentTitle(typeBG, typeText, tlaentName, false, talent.starRank, upToStarRank);

            sequences.Add(talent.sequence);

            var nextstarRankCost = tsd.GetUpTalentStarRankCostData(partner.id, talent.sequence, talent.starRank);
            totalCoinCost += nextstarRankCost.coinCost;
        }

        // Red marks a shortfall; the button stays enabled and the click handler sends the player
        // to the coin purchase window instead.
        totalCoinCostText.color = TeldatiaModuleManager.dataModule.playerService.Money < totalCoinCost 
                                  ? Color.red : Color.white;
        totalCoinCostText.text = totalCoinCost.ToString();

        grid.Reposition();
        // Puts the scroll panel one depth above this window's panel so the rows draw over it.
        scrollView.panel.depth = this.panel.depth + 1;
        scrollView.ResetPosition();
    }
   
    // 點一鍵升到滿階被按下。
    private void OnOneTouchUpStarRankButtonClicked()
    {
        if(TeldatiaModuleManager.dataModule.playerService.Money < totalCoinCost)
        {
            BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.Money);
            return;
        }
        
        // Passed to the talent tree system rather than run here; the string given to
        // StartCoroutine must match the coroutine's method name.
        Action AfterSureAction = () =>
        {
            StartCoroutine("PlayAnimation");
        };

        talentTreeSystem.SendOneTouchUpgradeTalentStarRankPacket(sequences, AfterSureAction);
    }

    // 播放動畫，並於播放完後顯示能力說明。
    private IEnumerator PlayAnimation()
    {
        animator.gameObject.SetActive(true);
        animator.Play(0);
        // Waits for the length of the first clip in the controller before hiding the animation
        // object.
        yield return new WaitForSeconds(animator.runtimeAnimatorController.animationClips[0].length);
        animator.gameObject.SetActive(false);

        // Rebuilds the rows with the new star ranks, or closes the window if no talent can be
        // raised further.
        this.UpdateContent();
        this.talentTreeSystem.CheckShowAbilityUpgradeAnimation();
    }

    public override void OnClose()
    {
        // Rows are destroyed and the list cleared so the next OpenByScene builds a fresh set.
        for (int i = 0; i < talentTitleUIs.Count; i++)
        {
            DestroyImmediate(talentTitleUIs[i].gameObject);
        }
        talentTitleUIs.Clear();

        // The callback runs once and is then cleared, so a second close does not call it again.
        if (closeFunc != null)
        {
            closeFunc();
            closeFunc = null;
        }
        base.OnClose();
    }
    #endregion
}
