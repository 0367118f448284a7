/*
 * Panel where the player names and pays for a new league. Start shows the creation cost and
 * currency name and caps the name length from parameter data. OnYesClick compares the player's
 * ecoin amount with the cost. If there is enough, it sends the create request with the typed name;
 * otherwise it opens the diamond purchase window. The server reply reaches OnCreateLeagueCallback,
 * which on code 0 hides the panel and notifies LeagueView, and otherwise maps known error codes to
 * messages. Closing shows leagueYetWindow again and hides this panel.
 */
using UnityEngine;
using System;
using Packet;
/// <summary>
/// 創聯盟輸入名稱面板
/// </summary>
public class LeagueCreateWindow : MonoBehaviour
{
    [Tooltip("關閉按鈕")]
    public UIButton BtnClose;
    [Tooltip("取消")]
    public UIButton BtnNo;
    [Tooltip("確認")]
    public UIButton BtnYes;
    [Tooltip("輸入")]
    public UIInput InputName;
    [Tooltip("提示說明訊息")]
    public UILabel Message;
    [Tooltip("未加入聯盟時的提示訊息")]
    public GameObject leagueYetWindow;
    /// <summary>
    /// Holds the text of the name input.
    /// </summary>
    private string leagueName;

    void Start()
    {
        var cost = ParameterData.Find(ParameterEnum.LEAGUE_CREAT_COST);
        var ecoinName = TeldatiaModuleManager.dataModule.bagService.itemEcoin.detail.name;
        GUIModule.SetupText(Message, TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_CREATE_MESSAGE", cost, ecoinName));
        // The length cap comes from LEAGUE_NAME_MAX_CHARACTER, cast to int, and is skipped when no
        // input is assigned.
        if (InputName != null) InputName.characterLimit = (int)ParameterData.Find(ParameterEnum.LEAGUE_NAME_MAX_CHARACTER);
    }

    void Update()
    {

    }

    /// <summary>
    /// 確認花費金鑽輸入建立聯盟
    /// </summary>
    public void OnYesClick()
    {
        var cost = ParameterData.Find(ParameterEnum.LEAGUE_CREAT_COST); 
        // The cost is read again at click time rather than reused from Start; an amount equal to
        // the cost passes, e.g. cost 500 with 500 ecoin sends the request.
        if (TeldatiaModuleManager.dataModule.bagService.itemEcoin.amount >= cost)
        {
				LoadingAnimation.Open(LoadingAnimationType.NoMask);
                // The loading overlay opened just before this is closed at the end of
                // OnCreateLeagueCallback.
                TeldatiaModuleManager.dataModule.leagueService.CreateLeague(InputName.value, OnCreateLeagueCallback);
        }
        else
        {
            // Not enough ecoin sends nothing to the server and opens the purchase window with the
            // cost cast to int.
            BuyDiamondWindow.OpenByResources((int)cost);
        }
    }

    /// <summary>
    /// 點選創聯盟時伺服器返回時觸發
    /// </summary>
    /// <param name="errorCode"></param>
    private void OnCreateLeagueCallback(int errorCode)
    {
        if (errorCode == 0)
        {
            // The success text appends the name read from the input again when the reply arrives.
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_CREATE_SUCCESS") + InputName.value);
            this.gameObject.SetActive(false);
            // LeagueView is told only after this panel has been hidden.
            LeagueView.Inst.OnCreateSuccess();
        }
        else
        {
            var dataModule = TeldatiaModuleManager.dataModule;
            switch (errorCode)
            {
                case (int)LeagueService.ErrorCodeNumber.CreateEmpty:
                    NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_CREATE_TITLE_ERROR"), dataModule.GetGameText("LEAGUE_CREATE_EMPTY"), true);
                    break;
                case (int)LeagueService.ErrorCodeNumber.CreateTooLong:
                    NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_CREATE_TITLE_ERROR"), dataModule.GetGameText("LEAGUE_CREATE_TOO_LONG"), true);
                    break;
                case (int)LeagueService.ErrorCodeNumber.CreateCostNotEnough:
                    // A server-side shortfall leads to the shop coin guide instead of an error
                    // message.
                    GuideWindow.OpenShopCoinGuideWindow();
                    break;
                case (int)LeagueService.ErrorCodeNumber.CreateHasTheSameName:
                    NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_CREATE_TITLE_ERROR"), dataModule.GetGameText("LEAGUE_CREATE_EXIST"), true);
                    break;
                case (int)LeagueService.ErrorCodeNumber.CreateAlreadyHave:
                    // Already having a league passes false and a callback that returns to the
                    // homepage, unlike the other known codes, which pass true with no callback.
                    NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_CREATE_TITLE_ERROR"), dataModule.GetGameText("LEAGUE_CREATE_ALREADY"), false, delegate()
                    {
                        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
                    });
                    break;
                case (int)LeagueService.ErrorCodeNumber.CreateWithBanWord:
                    NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_CREATE_TITLE_ERROR"), dataModule.GetGameText("LEAGUE_CREATE_BANWORD"), true);
                    break;
                default:
                    // Unlisted codes show the raw error code and also return to the homepage when
                    // dismissed.
                    NewMessageWindow.ErrorCode(dataModule.GetGameText("LEAGUE_CREATE_TITLE_ERROR"), errorCode, false, delegate()
                    {
                        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
                    });
                    break;
            }
        }
		// Runs on both success and failure, after any message window has been opened.
		LoadingAnimation.Close();
    }

    /// <summary>
    /// 點選關閉時
    /// </summary>
    public void OnCloseClick()
    {
        leagueYetWindow.SetActive(true);
        this.gameObject.SetActive(false);
    }

    #region 自動生成面板設定
    [ContextMenu("建立連結")]
    public void SetupInspector()
    {
        Action<UIButton, EventDelegate.Callback> setEvent = (btn, clickEvent) =>
        {
            if (btn == null) return;
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        this.BtnClose = this.transform.FindChild("BtnClose").gameObject.GetComponent<UIButton>();
        setEvent(this.BtnClose, this.OnCloseClick);
        this.BtnNo = this.transform.FindChild("BtnNo").gameObject.GetComponent<UIButton>();
        // Cancel and close share OnCloseClick, so both bring back leagueYetWindow.
        setEvent(this.BtnNo, this.OnCloseClick);
        this.BtnYes = this.transform.FindChild("BtnYes").gameObject.GetComponent<UIButton>();
        setEvent(this.BtnYes, this.OnYesClick);
        this.InputName = this.transform.FindChild("NameFrameImg").gameObject.GetComponent<UIInput>();
        this.Message = this.transform.FindChild("Text").gameObject.GetComponent<UILabel>();
    }
    #endregion
}
