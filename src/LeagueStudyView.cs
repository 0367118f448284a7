/*
 * Shows the league research screen: a scrolling grid of research rows, plus pop-up windows that
 * show or act on one research item. setLeagueStudyStatic builds the rows from a research list by
 * cloning the StudyList template into StudyCountGrid, and it records them in StudyListGroup.
 * setDeleteGameObject destroys the recorded rows, waits, and then rebuilds them. OnStart,
 * investments and purchases all rebuild through it. ShowLeagueStudyWindowsStatic fills and opens
 * one window and toggles the main window and the scroll view; each close button toggles them back,
 * so every open must be paired with exactly one close.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Packet;

/// <summary>
/// Derives from View; the OnStart override near the end starts the screen by requesting the
/// research list.
/// </summary>
public class LeagueStudyView : View
{
    #region Components
    /// <summary>
    /// Flipped, together with StudyCountScrollView, by setStudyScrollViewAndWindowOpenOrClose each
    /// time a research window opens or closes.
    /// </summary>
    [SerializeField]
    private GameObject WindowGameObject;

    /// <summary>
    /// Window for a selected research item, with three investment tiers wired in
    /// setStudyCoinDetail.
    /// </summary>
    [SerializeField]
    private GameObject Window01_GameObject;

    /// <summary>
    /// Window that shows the finished-research information filled by setLeaStudyOverInfo.
    /// </summary>
    [SerializeField]
    private GameObject Window02_GameObject;

    /// <summary>
    /// Window for buying a new research item, filled by setStudyLeaderBuyInfo.
    /// </summary>
    [SerializeField]
    private GameObject Window03_GameObject;

    [SerializeField]
    private GameObject Window04_GameObject;

    /// <summary>
    /// Read-only detail window filled by setLeaStudyDetailInfo; it has no exp bar.
    /// </summary>
    [SerializeField]
    private GameObject Window05_GameObject;

    [SerializeField]
    private UIButton Window01_BtnClose;

    [SerializeField]
    private UILabel Window01_StudyTitleText;

    [SerializeField]
    private UILabel Window01_StudyLvText;

    /// <summary>
    /// Shown only while the upgrade condition is unmet; Window01_StudyBarExTopNumberText is shown
    /// in the opposite case, so exactly one of the two is visible.
    /// </summary>
    [SerializeField]
    private UILabel Window01_StudyBarExNumberText;

    [SerializeField]
    private UILabel Window01_StudyBarExTopNumberText;

    [SerializeField]
    private UISprite Window01_StudyBarLine;

    [SerializeField]
    private UISprite Window01_StudyIcon;

    [SerializeField]
    private UILabel Window01_StudyDetailText;

    /// <summary>
    /// Labels, icon and button for investment tier (2, 1); the _02 and _03 groups below map to
    /// tiers (2, 2) and (2, 3).
    /// </summary>
    [SerializeField]
    private UILabel Window01_01_LeagueCoinText;

    [SerializeField]
    private UISprite Window01_01_CoinIcon;

    [SerializeField]
    private UILabel Window01_01_CoinNumberText;

    [SerializeField]
    private UIButton Window01_01_BtnChat;

    [SerializeField]
    private UILabel Window01_02_LeagueCoinText;

    [SerializeField]
    private UISprite Window01_02_CoinIcon;

    [SerializeField]
    private UILabel Window01_02_CoinNumberText;

    [SerializeField]
    private UIButton Window01_02_BtnChat;

    [SerializeField]
    private UILabel Window01_03_LeagueCoinText;

    [SerializeField]
    private UISprite Window01_03_CoinIcon;

    [SerializeField]
    private UILabel Window01_03_CoinNumberText;

    [SerializeField]
    private UIButton Window01_03_BtnChat;

    [SerializeField]
    private UIButton Window02_BtnClose;

    [SerializeField]
    private UILabel Window02_StudyTitleText;

    [SerializeField]
    private UILabel Window02_StudyLvText;

    [SerializeField]
    private UILabel Window02_StudyBarExNumberText;

    [SerializeField]
    private UILabel Window02_StudyBarExTopNumberText;

    [SerializeField]
    private UISprite Window02_StudyBarLine;

    [SerializeField]
    private UILabel Window02_StudyDetailText;

    [SerializeField]
    private UILabel Window02_TodayStudyOverText;

    [SerializeField]
    private UISprite Window02_Icon;

    [SerializeField]
    private UIButton Window03_BtnClose;

    [SerializeField]
    private UILabel Window03_StudyTitleText;

    [SerializeField]
    private UILabel Window03_StudyLvText;

    [SerializeField]
    private UILabel Window03_StudyBarExNumberText;

    [SerializeField]
    private UILabel Window03_StudyBarExTopNumberText;

    [SerializeField]
    private UISprite Window03_StudyBarLine;

    [SerializeField]
    private UISprite Window03_StudyBuyIcon;

    [SerializeField]
    private UILabel Window03_StudyBuyInfoNumberText;

    [SerializeField]
    private UILabel Window03_StudyBuyUseNumberText;

    [SerializeField]
    private UISprite Window03_StudyBuyUseIcon;

    [SerializeField]
    private UILabel Window03_StudyBuyUseMoneyText;

    [SerializeField]
    private UILabel Window03_StudyBuyUseCountText;

    [SerializeField]
    private UIButton Window03_BtnNo;

    [SerializeField]
    private UIButton Window03_BtnYes;

    [SerializeField]
    private UIButton Window04_BtnClose;

    [SerializeField]
    private UIScrollView Window04_StudyScrollView;

    [SerializeField]
    private UIGrid Window04_StudyGrid;

    [SerializeField]
    private GameObject Window04_StudyInfo;

    [SerializeField]
    private UIButton Window04_BtnYes;

    [SerializeField]
    private UIButton Window05_BtnClose;

    [SerializeField]
    private UILabel Window05_StudyTitleText;

    [SerializeField]
    private UILabel Window05_StudyLvText;

    [SerializeField]
    private UILabel Window05_StudyBarExNumberText;

    [SerializeField]
    private UILabel Window05_StudyBarExTopNumberText;

    [SerializeField]
    private UISprite Window05_StudyBarLine;

    [SerializeField]
    private UILabel Window05_StudyDetailText;

    [SerializeField]
    private UIButton Window05_BtnYes;

    [SerializeField]
    private UISprite Window05_Icon;

    /// <summary>
    /// Flipped together with WindowGameObject, so the list and the pop-up windows change visibility
    /// at the same moment.
    /// </summary>
    [SerializeField]
    private UIScrollView StudyCountScrollView;

    /// <summary>
    /// Parent of every cloned row; setLeagueStudyStatic calls Reposition on it after each build.
    /// </summary>
    [SerializeField]
    private UIGrid StudyCountGrid;

    /// <summary>
    /// Template row cloned for each research entry; it is active only while a rebuild is cloning
    /// from it.
    /// </summary>
    [SerializeField]
    private GameObject StudyList;

    /// <summary>
    /// Shown when the foundation is below the open cost; FoundationNotEnoughClose hides it again.
    /// </summary>
    [Tooltip("基金不足視窗")]
    public GameObject LeagueFoundationNotEnough_Window;
    #endregion

    /// <summary>
    /// Rows that setDeleteGameObject destroys on the next rebuild.
    /// </summary>
    private List<LeagueStudyDetail> StudyListGroup = new List<LeagueStudyDetail>();

    #region Func
    /// <summary>
    /// 設定聯盟研究靜態資訊
    /// </summary>
    /// <param name="i_LeagueResearch"></param>
    private void setLeagueStudyStatic(List<LeagueResearch> i_LeagueResearch)
    {
        //  局部全域化
        var m_dataModule = TeldatiaModuleManager.dataModule;

        //  取得聯盟研究資料表
        var m_LeagueResearchData = m_dataModule.LoadSourceData<LeagueResearchData>();

        //  拿出聯盟研究資料
        m_dataModule.leagueService.setLeagueResearchList(i_LeagueResearch.ToArray());

        // The open and closed lists read below are queried from leagueService after these two
        // calls, so both calls must come first.
        m_dataModule.leagueService.setLeagueResearchStatic(m_LeagueResearchData, i_LeagueResearch);

        //  取得屬於曾經購買過的研究項目
        if (m_dataModule.leagueService.getOpenLeagueResearchList() != null)
        {
            // Each open entry gets a row, filled from the bought research of the same type.
            setLeagueResearchOpenCount(m_dataModule.leagueService.getOpenLeagueResearchList().ToArray(), m_dataModule.leagueService.getLeagueResearchList());
        }

        //  關閉項目
        if (m_dataModule.leagueService.getCloseLeagueResearchList().ToArray().Length != 0)
        {
            // Each closed entry gets a row, created after the open rows.
            setLeagueResearchCloseCount(m_dataModule.leagueService.getCloseLeagueResearchList().ToArray());
        }

        //  重新排列
        StudyCountGrid.Reposition();
        // The template is hidden once all clones exist; setDeleteGameObject turns it back on
        // before the next build.
        StudyList.SetActive(false);

        //  Loading 結束
        LoadingAnimation.Close();
    } // End void setLeagueStudyStatic

    /// <summary>
    /// 曾經購買過的研究項目
    /// </summary>
    /// <param name="i_OpenLeagueResearchData">開啟的研究訊息</param>
    /// <param name="m_LeagueResearch">已經購買的研究訊息</param>
    private void setLeagueResearchOpenCount(LeagueResearchData[] i_OpenLeagueResearchData, LeagueResearch[] m_LeagueResearch)
    {
        // Walks the open table entries; i indexes i_OpenLeagueResearchData, not the bought list.
        for (int i = 0; i < i_OpenLeagueResearchData.Length; i++)
        {
            // A row is cloned under the grid for this open entry before its bought match is looked
            // up.
            var m_StudyDetail = CreateUtils.CreateByPrefab<LeagueStudyDetail>(StudyList, StudyCountGrid.transform, true);

            foreach (var m_BoughtResearch in m_LeagueResearch)
            {
                // Matching is by researchType. Each matching bought entry fills this row with the
                // flag true and adds it to StudyListGroup.
                if (m_BoughtResearch.researchType == i_OpenLeagueResearchData[i].researchType)
                {
                    m_StudyDetail.setStudyDetailList(m_BoughtResearch, i_OpenLeagueResearchData[i], true);

                    StudyListGroup.Add(m_StudyDetail);
                } // End if (m_BoughtResearch.researchType == i_OpenLeagueResearchData[i].researchType)
            } // foreach (var m_BoughtResearch in m_LeagueResearch) 
        } // End for (int i = 0; i < i_OpenLeagueResearchData.Length; i++)
    } // End void setLeagueResearchOpenCount

    /// <summary>
    /// 尚未購買過得研究項目
    /// </summary>
    /// <param name="i_OpenLeagueResearchData">關閉的研究訊息</param>
    private void setLeagueResearchCloseCount(LeagueResearchData[] i_OpenLeagueResearchData)
    {
        // One pass per entry in the array, which holds the closed entries despite its parameter
        // name.
        for (int i = 0; i < i_OpenLeagueResearchData.Length; i++)
        {
            var m_StudyDetail = CreateUtils.CreateByPrefab<LeagueStudyDetail>(StudyList, StudyCountGrid.transform, true);

            // Closed rows are filled from table data alone, with the flag false, since there is no
            // bought entry to pair them with.
            m_StudyDetail.setCloseStudyDetailList(i_OpenLeagueResearchData[i], false);

            // Recording the row lets the next setDeleteGameObject destroy it.
            StudyListGroup.Add(m_StudyDetail);
        } // End for (int i = 0; i < i_OpenLeagueResearchData.Length; i++)
    } // End void setLeagueResearchCloseCount

    /// <summary>
    /// Delete Prefab
    /// </summary>
    /// <returns></returns>
    private IEnumerator setDeleteGameObject(List<LeagueResearch> m_LeagueResearchList)
    {
        // Every row recorded in StudyListGroup is destroyed before the list is cleared.
        if (StudyListGroup.ToArray().Length != 0)
        {
            foreach (var studyDetail in StudyListGroup)
            {
                Destroy(studyDetail.gameObject);
            }
        }

        // Clearing here keeps the record from holding rows that have already been destroyed once
        // the rebuild adds new ones.
        StudyListGroup.Clear();

        // Unity defers Destroy until the end of the frame, so this wait lets the old rows leave
        // the grid before new ones are cloned and repositioned.
        yield return new WaitForSeconds(0.2f);

        // Re-enables the template before cloning; setLeagueStudyStatic hides it again at its end.
        StudyList.SetActive(true);

        // Rebuilds from the list passed in; this also closes the loading animation.
        setLeagueStudyStatic(m_LeagueResearchList);
    } // End IEnumerator setDeleteGameObject

    /// <summary>
    /// 聯盟研究靜態 - 打開視窗
    /// </summary>
    public void ShowLeagueStudyWindowsStatic(LeagueEnum.eLeagueStudyStatic i_StudyStatic, LeagueResearch i_LeagueResearch, LeagueResearchData i_LeagueResearchData)
    {
        // Toggles the main window and the scroll view before any case runs; the chosen window's
        // close button toggles them back.
        setStudyScrollViewAndWindowOpenOrClose();

        // Any other value of i_StudyStatic opens no window, so only the toggle above takes effect.
        switch (i_StudyStatic)
        {
            /// <summary>
            /// 聯盟研究 - 選擇項目
            /// </summary>
            case LeagueEnum.eLeagueStudyStatic.LeagueStudySelect:
                // Needs both the bought research (level, exp) and its table data; it also wires
                // the three investment buttons.
                setLeaStudySelectInfo(i_LeagueResearch, i_LeagueResearchData);

                Window01_GameObject.SetActive(true);
                break;


            /// <summary>
            /// 聯盟研究 - 研究結束訊息
            /// </summary>
            case LeagueEnum.eLeagueStudyStatic.LeagueStudyOver:

                // Same bar and exp display as the select window, but with no investment buttons.
                setLeaStudyOverInfo(i_LeagueResearch, i_LeagueResearchData);


                Window02_GameObject.SetActive(true);
                break;


            /// <summary>
            /// 聯盟研究 - 購買項目
            /// </summary>
            case LeagueEnum.eLeagueStudyStatic.LeagueStudyleaderInfo:
                // Uses only table data, since the item has not been bought yet.
                setStudyLeaderBuyInfo(i_LeagueResearchData);
         

                Window03_GameObject.SetActive(true);
                break;

            /// <summary>
            /// 聯盟研究 - 研究項目訊息
            /// </summary>
            case LeagueEnum.eLeagueStudyStatic.LeagueStudyInfo:
                // Uses only table data; the exp labels and the bar are hidden.
                setLeaStudyDetailInfo(i_LeagueResearchData);

                Window05_GameObject.SetActive(true);
                break;
        } // End switch
    } // End void ShowLeagueStudyWindowsStatic

    /// <summary>
    /// 聯盟研究 - 設定選擇項目資訊
    /// </summary>
    /// <param name="i_LeagueResearch">項目訊息</param>
    private void setLeaStudySelectInfo(LeagueResearch i_LeagueResearch, LeagueResearchData i_LeagueResearchData)
    {
        var m_datamodule = TeldatiaModuleManager.dataModule;

        // Clears onClick before adding, so each reopening replaces the handler instead of stacking
        // another one; a missing button is skipped.
        Action<UIButton, EventDelegate.Callback> withClickEvent = (btn, clickEvent) =>
        {
            if (btn == null)
                return;

            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        // Hiding the window and toggling again undoes the toggle made in
        // ShowLeagueStudyWindowsStatic.
        withClickEvent(Window01_BtnClose, delegate
        {
            Window01_GameObject.SetActive(false);
            setStudyScrollViewAndWindowOpenOrClose();
        });

        Window01_StudyTitleText.text = i_LeagueResearchData.projectName;

        // The level goes through the LEAGUE_LEVEL_FORMAT text; the finished-research window shows
        // the bare number instead.
        Window01_StudyLvText.text = string.Format(m_datamodule.GetGameText("LEAGUE_LEVEL_FORMAT"), i_LeagueResearch.lv.ToString());

        //  先假設升級資訊是否符合條件
        Window01_StudyBarExNumberText.text = string.Format(m_datamodule.GetGameText("LEAGUE_MEMBER_COUNT"), i_LeagueResearch.exp, i_LeagueResearchData.requireInvestment);

        // The top label shows only when exp has reached requireInvestment and lv is at least
        // projectLevel. For example, exp 120, require 120, lv 3, projectLevel 3 shows it; exp 119
        // shows the number label instead.
        Window01_StudyBarExTopNumberText.gameObject.SetActive(i_LeagueResearch.exp >= i_LeagueResearchData.requireInvestment && i_LeagueResearch.lv >= i_LeagueResearchData.projectLevel ? true : false);

        Window01_StudyBarExNumberText.gameObject.SetActive( i_LeagueResearch.exp >= i_LeagueResearchData.requireInvestment && i_LeagueResearch.lv >= i_LeagueResearchData.projectLevel ? false : true);

        // The float cast keeps the ratio from being integer division. For example, exp 30 and
        // require 120 give 0.25. With require 0, float division gives Infinity, or NaN when exp is
        // also 0, and does not throw.
        Window01_StudyBarLine.fillAmount = i_LeagueResearch.exp / (float)i_LeagueResearchData.requireInvestment;

        Window01_StudyIcon.spriteName = i_LeagueResearchData.iconsprite;

        Window01_StudyDetailText.text = i_LeagueResearchData.description;

        //  研究按鈕資訊
        setStudyCoinDetail(i_LeagueResearch, i_LeagueResearchData);
    } // End void setLeaStudySelectInfo

    /// <summary>
    /// 聯盟研究 - 金幣設定
    /// </summary>
    private void setStudyCoinDetail(LeagueResearch i_LeagueResearch, LeagueResearchData i_LeagueResearchData)
    {
        var m_datamodule = TeldatiaModuleManager.dataModule;

        Action<UIButton, EventDelegate.Callback> withClickEvent = (btn, clickEvent) =>
        {
            if (btn == null)
                return;

            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        //  金幣 lv1
        withClickEvent(Window01_01_BtnChat, delegate
        {
            // Tier (2, 1) is paid from the MONEY item; its cost is read again at click time.
            if (m_datamodule.bagService.FindByItemId(Constants.ItemId.MONEY).amount >= m_datamodule.leagueService.getLeagueInvestmentData(2, 1).cost)
            {
                LoadingAnimation.Open(LoadingAnimationType.NoMask);

                var m_leagueStudy = m_datamodule.leagueService.getLeagueInvestmentData(2, 1);

                // The loading animation stays open until a rebuild reached from the callback
                // closes it.
                m_datamodule.leagueService.SendLeagueStudyResearchPacket(i_LeagueResearch.researchType, LeagueStudyResearchPacket.StudyType.TYPE_1, m_leagueStudy, delegate(int errorCode, Pack Pack_Money)
                {
                    if (errorCode == 0)
                    {

                        // On success the cost is subtracted from the local MONEY amount as well,
                        // so the bag shows the spend before any refresh.
                        m_datamodule.bagService.FindByItemId(Constants.ItemId.MONEY).amount -= m_datamodule.leagueService.getLeagueInvestmentData(2, 1).cost;

                        int m_exp = m_leagueStudy.gainResearchInvestment;

                        // Hands the tier's investment gain to reSetLeagueResearchList, which
                        // applies it to the research's exp and refreshes the list.
                        reSetLeagueResearchList(m_datamodule, Pack_Money, i_LeagueResearch, m_exp, i_LeagueResearchData.requireInvestment);
                    } // if (errorCode == 0)
                });
            } // if (m_datamodule.bagService.FindByItemId(Constants.ItemId.MONEY).amount >= m_datamodule.leagueService.getLeagueInvestmentData(2, 1).cost)
            else
            {
                // When MONEY is short, only a message is shown and nothing is sent.
                NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), m_datamodule.GetGameText("MESSAGE_NOT_ENOUGH_MONEY_TITLE"), true, null, string.Empty, false);
            } // else
        });

        //  金幣 lv2 投資資金
        withClickEvent(Window01_02_BtnChat, delegate
        {
            // Tiers (2, 2) and (2, 3) are checked against itemEcoin rather than MONEY.
            var m_leagueStudy = m_datamodule.leagueService.getLeagueInvestmentData(2, 2);

            if (m_datamodule.bagService.itemEcoin.amount >= m_leagueStudy.cost)
            {
                LoadingAnimation.Open(LoadingAnimationType.NoMask);

                m_datamodule.leagueService.SendLeagueStudyResearchPacket(i_LeagueResearch.researchType, LeagueStudyResearchPacket.StudyType.TYPE_2, m_leagueStudy, delegate (int errorCode, Pack Pack_Money)
                {
                    if (errorCode == 0)
                    {

                        // Tier 2 removes its cost from the bag by the SHOP_COIN item id.
                        m_datamodule.bagService.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, m_leagueStudy.cost);

                        int m_exp = m_leagueStudy.gainResearchInvestment;

                        reSetLeagueResearchList(m_datamodule, Pack_Money, i_LeagueResearch, m_exp, i_LeagueResearchData.requireInvestment);
                    } // if (errorCode == 0)
                });
            } // if (m_datamodule.bagService.itemEcoin.amount >= m_leagueStudy.cost)
            else
            {
                // When the balance is short, the purchase window is opened with this tier's cost
                // and nothing is sent.
                BuyDiamondWindow.OpenByResources(m_leagueStudy.cost, null, null, null);
            }
        });

        //  金幣 lv3 投資資金
        withClickEvent(Window01_03_BtnChat, delegate
        {
            // Same flow as tier 2, using tier (2, 3) data and TYPE_3.
            var m_leagueStudy = m_datamodule.leagueService.getLeagueInvestmentData(2, 3);

            if (m_datamodule.bagService.itemEcoin.amount >= m_leagueStudy.cost)
            {
                LoadingAnimation.Open(LoadingAnimationType.NoMask);

                m_datamodule.leagueService.SendLeagueStudyResearchPacket(i_LeagueResearch.researchType, LeagueStudyResearchPacket.StudyType.TYPE_3, m_leagueStudy, delegate(int errorCode, Pack Pack_Money)
                {
                    if (errorCode == 0)
                    {
                        // Tier 3 subtracts its cost directly from itemEcoin.amount.
                        m_datamodule.bagService.itemEcoin.amount -= m_leagueStudy.cost;

                        int m_exp = m_leagueStudy.gainResearchInvestment;

                        reSetLeagueResearchList(m_datamodule, Pack_Money, i_LeagueResearch, m_exp, i_LeagueResearchData.requireInvestment);
                    } // if (errorCode == 0)
                });
            } // if (m_datamodule.bagService.itemEcoin.amount >= m_leagueStudy.cost)
            else
            {
                // Same shortfall handling as tier 2, with tier 3's cost.
                BuyDiamondWindow.OpenByResources(m_leagueStudy.cost, null, null, null);
            }
        });

        //  Text display
        Window01_01_LeagueCoinText.text = string.Format("+{0}\n+{1}", m_datamodule.leagueService.getLeagueInvestmentData(2, 1).gainResearchInvestment, m_datamodule.leagueService.getLeagueInvestmentData(2, 1).gainLeagueCoin);

        // Each tier's gain label reads "+gainResearchInvestment" above "+gainLeagueCoin" (for
        // example "+10" over "+5"), and its cost label shows the plain price.
        Window01_01_CoinNumberText.text = m_datamodule.leagueService.getLeagueInvestmentData(2, 1).cost.ToString();

        Window01_02_LeagueCoinText.text = string.Format("+{0}\n+{1}", m_datamodule.leagueService.getLeagueInvestmentData(2, 2).gainResearchInvestment, m_datamodule.leagueService.getLeagueInvestmentData(2, 2).gainLeagueCoin);

        Window01_02_CoinNumberText.text = m_datamodule.leagueService.getLeagueInvestmentData(2, 2).cost.ToString();

        Window01_03_LeagueCoinText.text = string.Format("+{0}\n+{1}", m_datamodule.leagueService.getLeagueInvestmentData(2, 3).gainResearchInvestment, m_datamodule.leagueService.getLeagueInvestmentData(2, 3).gainLeagueCoin);

        Window01_03_CoinNumberText.text = m_datamodule.leagueService.getLeagueInvestmentData(2, 3).cost.ToString();
    } // End void setStudyCoinDetail

    /// <summary>
    /// 重新場景的聯盟研究列表
    /// </summary>
    /// <param name="i_datamodule"></param>
    /// <param name="i_Pack_Money"></param>
    /// <param name="i_LeagueResearch"></param>
    /// <param name="i_InvestmentExp"></param>
    /// <param name="i_requireInvestment"></param>
    private void reSetLeagueResearchList(DataModule i_datamodule, Pack i_Pack_Money, LeagueResearch i_LeagueResearch, int i_InvestmentExp, int i_requireInvestment)
    {
        //  經驗值
        i_LeagueResearch.exp += i_InvestmentExp;

        // Levels up at most once per call, and only while lv differs from the league level. For
        // example, exp 100 + 30 with require 120 and lv 2 under league level 5 gives lv 3 and exp
        // 10. At the league level, exp stays at 130.
        if (i_LeagueResearch.exp >= i_requireInvestment && i_LeagueResearch.lv != i_datamodule.leagueService.LeagueLevel)// 經驗條已到
        {
            //  等級
            i_LeagueResearch.lv++;

            // Carries the overflow into the new level; a gain above twice the requirement still
            // adds only one level.
            i_LeagueResearch.exp -= i_requireInvestment;
        }

        // Adds the items returned in the reply packet to the bag.
        i_datamodule.bagService.AddItem(i_Pack_Money, true);

        //  重新清除列表
        dataModule.leagueService.SendLeagueGetResearchListPacket(delegate (int i, List<LeagueResearch> ResearchList)
        {
            // Building first stores the server's list in leagueService, so the copy below reads
            // fresh data.
            setLeagueStudyStatic(ResearchList);

            List<LeagueResearch> m_LeagueResearchList = new List<LeagueResearch>();
            // Copies the list so the coroutine holds its own list while it waits.
            m_LeagueResearchList.AddRange(i_datamodule.leagueService.getLeagueResearchList());

            // Closes the select window and undoes the toggle made when it opened.
            Window01_GameObject.SetActive(false);
            setStudyScrollViewAndWindowOpenOrClose();

            // Destroys every recorded row, including the ones just built, and rebuilds them from
            // the copy after the wait.
            StartCoroutine(setDeleteGameObject(m_LeagueResearchList));
        });
    } // End reSetLeagueResearchList

    /// <summary>
    /// 聯盟研究 - 聯盟研究完成資訊
    /// </summary>
    /// <param name="i_LeagueResearch"></param>
    /// <param name="i_LeagueResearchData"></param>
    private void setLeaStudyOverInfo(LeagueResearch i_LeagueResearch, LeagueResearchData i_LeagueResearchData)
    {
        var m_datamodule = TeldatiaModuleManager.dataModule;

        Action<UIButton, EventDelegate.Callback> withClickEvent = (btn, clickEvent) =>
        {
            if (btn == null)
                return;

            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        withClickEvent(Window02_BtnClose, delegate
        {
            Window02_GameObject.SetActive(false);
            setStudyScrollViewAndWindowOpenOrClose();
        });

        Window02_StudyTitleText.text = i_LeagueResearchData.projectName;

        // Shows the bare level number, unlike the formatted level in the select window.
        Window02_StudyLvText.text = i_LeagueResearch.lv.ToString();

        //  先假設升級資訊是否符合條件
        Window02_StudyBarExNumberText.text = string.Format(m_datamodule.GetGameText("LEAGUE_MEMBER_COUNT"), i_LeagueResearch.exp, i_LeagueResearchData.requireInvestment);

        // Same rule as the select window: the top label shows only when exp has reached the
        // requirement and lv is at least projectLevel.
        Window02_StudyBarExTopNumberText.gameObject.SetActive(i_LeagueResearch.exp >= i_LeagueResearchData.requireInvestment && i_LeagueResearch.lv >= i_LeagueResearchData.projectLevel ? true : false);

        // The exact opposite of the line above, so only one exp label is visible.
        Window02_StudyBarExNumberText.gameObject.SetActive(i_LeagueResearch.exp >= i_LeagueResearchData.requireInvestment && i_LeagueResearch.lv >= i_LeagueResearchData.projectLevel ? false : true);

        // Bar fill is exp over requireInvestment as a float; for example, 60 of 120 gives 0.5.
        Window02_StudyBarLine.fillAmount = i_LeagueResearch.exp / (float)i_LeagueResearchData.requireInvestment;

        Window02_StudyDetailText.text = i_LeagueResearchData.description;

        Window02_Icon.spriteName = i_LeagueResearchData.iconsprite;
    }// End void setLeaStudyOverInfo

    /// <summary>
    /// 聯盟研究 - 設定領導者購買聯盟研究訊息
    /// </summary>
    /// <param name="i_LeagueResearchData">項目訊息</param>
    private void setStudyLeaderBuyInfo(LeagueResearchData i_LeagueResearchData)
    {
        var m_dataModule = TeldatiaModuleManager.dataModule;

        Action<UIButton, EventDelegate.Callback> withClickEvent = (btn, clickEvent) =>
        {
            if (btn == null)
                return;

            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        // Close and No behave the same: each hides the window and undoes the opening toggle.
        withClickEvent(Window03_BtnClose, delegate
        {
            Window03_GameObject.SetActive(false);
            setStudyScrollViewAndWindowOpenOrClose();
        });

        withClickEvent(Window03_BtnNo, delegate
        {
            Window03_GameObject.SetActive(false);
            setStudyScrollViewAndWindowOpenOrClose();
        });

        withClickEvent(Window03_BtnYes, delegate
        {
            // Buying is refused when the research count equals investmentMax. For example, 4 of 4
            // is refused and 3 of 4 goes ahead. The window stays open after the message.
            if (m_dataModule.leagueService.getLeagueResearchList().Length == m_dataModule.leagueService.GetLevelDataNow().investmentMax)
            {
                NewMessageWindow.Basic(m_dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), m_dataModule.GetGameText("LEAGUE_BUY_NEMBER_INSUFFICIENT"), true, null, string.Empty, false);
                return;
            } 
            else if(m_dataModule.leagueService.Foundation < ParameterData.Find(ParameterEnum.LEAGUE_RESEARCH_OPEN_COST))
            {
                // When the foundation is below the open cost, the not-enough window is shown if it
                // is assigned, and nothing is sent.
                if (LeagueFoundationNotEnough_Window != null)
                {
                    LeagueFoundationNotEnough_Window.SetActive(true);
                }
                return;
            }
            // The loading animation runs until the reply arrives.
            LoadingAnimation.Open(LoadingAnimationType.NoMask);

            // Only the research type is sent; the new entry is built locally in the reply callback
            // below.
            m_dataModule.leagueService.SendLeagueBuyResearchPacket(i_LeagueResearchData.researchType, (errorCode) =>
            {
                if (errorCode == 0)
                {
                    List<LeagueResearch> m_LeagueResearchList = new List<LeagueResearch>();
                    m_LeagueResearchList.AddRange(m_dataModule.leagueService.getLeagueResearchList());
                    // The new research starts at lv 1 and exp 0 and is appended to a copy of the
                    // current list, so the rebuild shows it before the list is fetched again.
                    var m_NewResearch = new LeagueResearch();
                    m_NewResearch.researchType = i_LeagueResearchData.researchType;
                    m_NewResearch.lv = 1;
                    m_NewResearch.exp = 0;

                    m_LeagueResearchList.Add(m_NewResearch);

                    // Rebuilding destroys the recorded rows and redraws them, including the new
                    // one, after the wait.
                    StartCoroutine(setDeleteGameObject(m_LeagueResearchList));
                }

                // Runs whatever errorCode the reply carries; a successful rebuild closes the
                // animation again later.
                LoadingAnimation.Close();
            });//end 研究項目購買封包

            //  Close
            Window03_GameObject.SetActive(false);
            // The window closes as soon as the request is sent, without waiting for the reply.
            setStudyScrollViewAndWindowOpenOrClose();
        });

        Window03_StudyTitleText.text = i_LeagueResearchData.projectName;

        // Shows the item's projectLevel from the table, since there is no bought level yet.
        Window03_StudyLvText.text = i_LeagueResearchData.projectLevel.ToString();

        //  這裡在需求上是被決定為不顯示的
        Window03_StudyBarExNumberText.gameObject.SetActive(false);

        // Both exp labels stay hidden in the buy window.
        Window03_StudyBarExTopNumberText.gameObject.SetActive(false);

        Window03_StudyBuyIcon.spriteName = i_LeagueResearchData.iconsprite;

        Window03_StudyBuyInfoNumberText.text = i_LeagueResearchData.description;

        // The open cost comes from the LEAGUE_RESEARCH_OPEN_COST parameter, the same value checked
        // against the foundation above.
        Window03_StudyBuyUseMoneyText.text = ParameterData.Find(ParameterEnum.LEAGUE_RESEARCH_OPEN_COST).ToString();

        // Remaining slots are investmentMax minus the current research count; for example, 4 - 3
        // shows 1.
        Window03_StudyBuyUseCountText.text = (m_dataModule.leagueService.GetLevelDataNow().investmentMax - m_dataModule.leagueService.getLeagueResearchList().Length).ToString();
    } // End void setStudyBuyInfo

    /// <summary>
    /// 聯盟研究 - 研究項目訊息
    /// </summary>
    /// <param name="i_LeagueResearchData"></param>
    private void setLeaStudyDetailInfo(LeagueResearchData i_LeagueResearchData)
    {
        // Same replace-the-handler helper as in the other windows.
        Action<UIButton, EventDelegate.Callback> withClickEvent = (btn, clickEvent) =>
        {
            if (btn == null)
                return;

            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        // Close and Yes both just hide the window and undo the opening toggle.
        withClickEvent(Window05_BtnClose, delegate
        {
            Window05_GameObject.SetActive(false);
            setStudyScrollViewAndWindowOpenOrClose();
        });

        withClickEvent(Window05_BtnYes, delegate
        {
            Window05_GameObject.SetActive(false);
            setStudyScrollViewAndWindowOpenOrClose();
        });

        Window05_StudyTitleText.text = i_LeagueResearchData.projectName;

        Window05_StudyLvText.text = i_LeagueResearchData.projectLevel.ToString();

        // The detail window hides both exp labels and the bar, since it shows table data only.
        Window05_StudyBarExNumberText.gameObject.SetActive(false);

        Window05_StudyBarExTopNumberText.gameObject.SetActive(false);

        Window05_StudyBarLine.gameObject.SetActive(false);

        Window05_StudyDetailText.text = i_LeagueResearchData.description;

        Window05_Icon.spriteName = i_LeagueResearchData.iconsprite;
    } // End void setLeaStudyDetailInfo

    /// <summary>
    /// 聯盟研究_主介面開關
    /// </summary>
    private void setStudyScrollViewAndWindowOpenOrClose()
    {
        // Inverts the current state rather than setting one, so calling it twice restores the
        // screen and unpaired calls leave it flipped.
        WindowGameObject.SetActive(WindowGameObject.activeSelf ? false : true);
        // The scroll view flips independently of WindowGameObject; each keeps its own state
        // relative to the other.
        StudyCountScrollView.gameObject.SetActive(StudyCountScrollView.gameObject.activeSelf ? false : true);
    }
    #endregion

    // Use this for initialization
    protected override IEnumerator OnStart(object param)
    {
        //  設定外框
        ViewManager.ChangeCurrentChildId("Buff");

        //  Loading 開始
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        //  資料模組
        var dataModule = TeldatiaModuleManager.dataModule;

        // The loading animation stays up until setLeagueStudyStatic closes it after the first
        // build, which runs in the callback below after the 0.2-second wait.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        //  取得聯盟研究列表
        dataModule.leagueService.SendLeagueGetResearchListPacket(delegate(int i, List<LeagueResearch> ResearchList)
        {
            // Rebuilds as a study does, so that a second opening drops the rows of the first.
            StartCoroutine(setDeleteGameObject(ResearchList));
        });
        // Returns at once without waiting for the list; the rows appear when the packet callback
        // runs.
        yield break;
    } // End IEnumerator OnStart

    /// <summary>
    /// 計數已關閉,關閉基金不足視窗
    /// </summary>
    public void FoundationNotEnoughClose()
    {
        // Hides the window shown by Window03's Yes handler when the foundation is short; an
        // unassigned window is skipped.
        if (LeagueFoundationNotEnough_Window != null)
        {
            LeagueFoundationNotEnough_Window.SetActive(false);
        }
    }
} // End Public class LeagueStudyView
