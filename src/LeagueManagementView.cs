/*
 * Drives the league management panel and its pop-up edit window. On enable it binds the panel
 * buttons and fills the description, announcement and experience display from
 * dataModule.leagueService. The two modify buttons open the shared edit window with a title, the
 * current text and a character limit. They record which kind of text is being edited in
 * ManagementBtnType, which OnBtnYesClick reads to validate the input through
 * LeagueManager.CheckLeagueTextRule and send the matching packet. The upgrade button sends an
 * upgrade request and, after a successful level-up animation, refreshes the same display.
 */
using System;
using UnityEngine;

/// <summary>
/// 聯盟管理的 View
/// </summary>
public class LeagueManagementView : MonoBehaviour
{
    #region
    /// <summary>
    /// 修改介面
    /// </summary>
    [SerializeField]
    private GameObject WindowGameObject;
    /// <summary>
    /// 管理介面
    /// </summary>
    [SerializeField]
    private GameObject ManagementLiveUpGameObject;

    /// <summary>
    /// 關閉
    /// </summary>
    [SerializeField]
    private UIButton Window_BtnCloseGameObject;
    /// <summary>
    /// 標題
    /// </summary>
    [SerializeField]
    private UILabel Window_TitleTextGameObject;
    /// <summary>
    /// 名稱
    /// </summary>
    [SerializeField]
    private UILabel Window_NameTextGameObject;
    /// <summary>
    /// 刪除
    /// </summary>
    [SerializeField]
    private UIButton Window_BtnDeleteGameObject;
    /// <summary>
    /// 確定
    /// </summary>
    [SerializeField]
    private UIButton Window_BtnYesGameObject;
    /// <summary>
    /// 輸入
    /// </summary>
    [SerializeField]
    private UIInput Window_UIInputName;

    /// <summary>
    /// 關閉
    /// </summary>
    [SerializeField]
    private UIButton Management_BtnCloseGameObject;
    /// <summary>
    /// 聯盟簡介標題
    /// </summary>
    [SerializeField]
    private UILabel MS_TitleTextGameObject;
    /// <summary>
    /// 聯盟簡介內容
    /// </summary>
    [SerializeField]
    private UILabel MS_TextGameObject;
    /// <summary>
    /// 修改
    /// </summary>
    [SerializeField]
    private UIButton MS_BtnModifyGameObject;
    /// <summary>
    /// 聯盟告示標題
    /// </summary>
    [SerializeField]
    private UILabel MA_TitleTextGameObject;
    /// <summary>
    /// 聯盟告示內容
    /// </summary>
    [SerializeField]
    private UILabel MA_TextGameObject;
    /// <summary>
    /// 修改
    /// </summary>
    [SerializeField]
    private UIButton MA_BtnModifyGameObject;
    /// <summary>
    /// 聯盟基金數量
    /// </summary>
    [SerializeField]
    private UILabel MU_FundNumberGameObject;
    /// <summary>
    /// 聯盟貢獻度
    /// </summary>
    [SerializeField]
    private UILabel MU_ContributionNumberGameObject;
    /// <summary>
    /// 聯盟升級標題
    /// </summary>
    [SerializeField]
    private UILabel MU_TitleTextGameObject;
    /// <summary>
    /// 聯盟升級內容
    /// </summary>
    [SerializeField]
    private UILabel MU_TextGameObject;
    /// <summary>
    /// 升級
    /// </summary>
    [SerializeField]
    private UIButton MU_BtnUpGameObject;

    /// <summary>
    /// 經驗值
    /// </summary>
    [Tooltip("經驗值")]
    public UILabel ExpString;
    /// <summary>
    /// 經驗值累積條
    /// </summary>
    [Tooltip("經驗值累積條")]
    public UISprite ExpBar;
    /// <summary>
    /// 不可升級按鈕
    /// </summary>
    [Tooltip("不可升級按鈕")]
    public GameObject NoLevelUpButton;

    #endregion

    /// <summary>
    /// 點選按鈕種類
    /// </summary>
    private eManagementBtnType ManagementBtnType;

    #region

    /// <summary>
    /// Runs on every enable, so handlers are rebound and the texts and experience bar are reread
    /// from leagueService each time the panel is shown.
    /// </summary>
    public void OnEnable()
    {
        // 設定按鈕事件
        SetupButtonEvent();

        //設定初始化資訊
        setLeagueManagementInfo();
    }

    /// <summary>
    /// Wires the edit window's close and delete buttons and the panel's close, two modify and
    /// upgrade buttons. The edit window's confirm button is not bound here; setChangeWindowsInfo
    /// binds it each time the window is opened.
    /// </summary>
    [ContextMenu("設定按鈕事件")]
    public void SetupButtonEvent()
    {
        // 設定按鈕
        Action<UIButton, EventDelegate.Callback> setBtn = (btn, clickEvent) =>
        {
            // A button left unassigned in the inspector is skipped instead of throwing.
            if (btn == null) return;

            // Clearing before adding keeps repeated OnEnable calls from stacking several copies of
            // the same handler on one button.
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        setBtn(Window_BtnCloseGameObject, this.OnBtnCloseClick);
        setBtn(Window_BtnDeleteGameObject, this.OnBtnDeleteClick);

        setBtn(Management_BtnCloseGameObject, this.OnManagement_BtnCloseClick);
        setBtn(MS_BtnModifyGameObject, this.OnMS_BtnModifyClick);
        setBtn(MA_BtnModifyGameObject, this.OnMA_BtnModifyClick);
        setBtn(MU_BtnUpGameObject, this.OnMU_BtnUpGameObjectClick);

    }
    #endregion

    ///點選叉叉
    private void OnBtnCloseClick()
    {
        // Only hides the edit window; nothing is validated or sent.
        this.WindowGameObject.SetActive(false);
    }
    /// <summary>
    /// 刪除
    /// </summary>
    private void OnBtnDeleteClick()
    {
        // Empties the name label shown in the edit window.
        this.Window_NameTextGameObject.text = string.Empty;
    }

    /// <summary>
    /// 點選確認
    /// </summary>
    private void OnBtnYesClick()
    {
        // ManagementBtnType was stored by setChangeWindowsInfo when the window opened, so it
        // decides whether the description or the announcement packet is sent.
        var dataModule = TeldatiaModuleManager.dataModule;

        string detail = this.Window_UIInputName.value;

        switch (this.ManagementBtnType)
        {
            case eManagementBtnType.Summary:

                // The check returns 1 for an empty string or for text with no space that fits the
                // limit, so confirming empty text sends an empty description.
                int descriptionCheck = LeagueManager.CheckLeagueTextRule(detail, ParameterData.Find(ParameterEnum.LEAGUE_DESCRIPTION_MAX_CHARACTER));
                // -220201 is the code for text containing a space or an ideographic space. It is
                // not reported here; the text is replaced by an empty string and the case
                // continues as if the check had passed.
                if (descriptionCheck == -220201)
                {
                    detail = string.Empty;
                    descriptionCheck = 1;
                }

                if (descriptionCheck == 1)
                {
                    // The loading animation opens before the request and closes inside the
                    // callback whatever the result, so it stays up until the server replies.
                    LoadingAnimation.Open(LoadingAnimationType.NoMask);

                    dataModule.leagueService.SendEditDescriptionPacket(detail, i_errorCode =>
                                 {

                                     if (i_errorCode == 0)
                                     {
                                         // On error code 0 the label is refilled from the
                                         // service's stored description rather than from the local
                                         // detail string.
                                         this.MS_TextGameObject.text = dataModule.leagueService.EditDescription;
                                     }

                                     LoadingAnimation.Close();
                                 });
                }
                else
                {
                    // Any other code, such as -220202 for text longer than the limit, is turned
                    // into a message dialog; the same parameter is passed so the dialog can show
                    // the limit.
                    this.CheckLeagueTextRule(descriptionCheck, ParameterData.Find(ParameterEnum.LEAGUE_DESCRIPTION_MAX_CHARACTER));
                }
                break;
            case eManagementBtnType.Announcement:
                int announcementCheck = LeagueManager.CheckLeagueTextRule(detail, ParameterData.Find(ParameterEnum.LEAGUE_ANNOUNCEMENT_MAX_CHARACTER));
                if (announcementCheck == -220201)
                {
                    detail = string.Empty;
                    announcementCheck = 1;
                }


                if (announcementCheck == 1)
                {
                    LoadingAnimation.Open(LoadingAnimationType.NoMask);
                    dataModule.leagueService.SendEditAnnouncementPacket(detail, i_ErrorCode =>
                    {
                        if (i_ErrorCode)
                        {
                            this.MA_TextGameObject.text = dataModule.leagueService.Announcement;
                        }

                        LoadingAnimation.Close();
                    });
                }
                else
                {
                    // Announcement rejections go through the same dialog mapping, using the
                    // announcement length limit.
                    this.CheckLeagueTextRule(announcementCheck, ParameterData.Find(ParameterEnum.LEAGUE_ANNOUNCEMENT_MAX_CHARACTER));
                }
                break;
        }


        // The edit window is hidden at once for both cases, before any server reply and also when
        // the text was rejected.
        this.WindowGameObject.SetActive(false);
    }

    // 確認修改規則
    private void CheckLeagueTextRule(int i_TextRule, long i_TextCount)
    {
        // Maps a rule code to a dialog: -220203 and -220201 show the banned-word text, and -220202
        // shows the length message with i_TextCount. Any other code is shown through
        // NewMessageWindow.ErrorCode.
        var dataModule = TeldatiaModuleManager.dataModule;

        switch (i_TextRule)
        {
            case -220203://有敏感字
                NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
                    dataModule.GetGameText("NICKNAME_HAS_BAN_WORD"));
                break;
            case -220202://字元長度過長
                NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
                    dataModule.GetGameText("LEAGUE_TEXT_RIDE", i_TextCount));
                break;
            case -220201://有特殊符號
                NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),
                    dataModule.GetGameText("NICKNAME_HAS_BAN_WORD"));
                break;
            default:
                NewMessageWindow.ErrorCode(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), i_TextRule);
                break;
        }
    }


    /// <summary>
    /// 點選關閉
    /// </summary>
    private void OnManagement_BtnCloseClick()
    {
        // 更新粒子狀態
        LeagueView.Inst.UpdateParticleState(true);

        // Particles on LeagueView are re-enabled first, then this whole panel is hidden; the next
        // enable rebinds and refreshes it.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 點選聯盟簡介修改
    /// </summary>
    private void OnMS_BtnModifyClick()
    {
        var dataModule = TeldatiaModuleManager.dataModule;

        // Records Summary so confirm sends a description edit, and prefills the window with the
        // service's current description.
        this.setChangeWindowsInfo(eManagementBtnType.Summary,
            dataModule.GetGameText("LEAGUE_INTRODUCTION_CHANGE"),//聯盟簡介更改
            dataModule.leagueService.EditDescription);

        // The long parameter is cast to int for the input limit. This is the same parameter the
        // confirm check uses, so typed text normally stays within the length rule.
        this.Window_UIInputName.characterLimit = (int)ParameterData.Find(ParameterEnum.LEAGUE_DESCRIPTION_MAX_CHARACTER);

        this.WindowGameObject.SetActive(true);
    }

    /// <summary>
    /// 點選聯盟告示修改
    /// </summary>
    private void OnMA_BtnModifyClick()
    {
        var dataModule = TeldatiaModuleManager.dataModule;

        // Records Announcement so confirm sends an announcement edit, and prefills the current
        // announcement.
        this.setChangeWindowsInfo(eManagementBtnType.Announcement,
            dataModule.GetGameText("LEAGUE_ANNOUNCEMENT_CHANGE"),//聯盟告示更改
            dataModule.leagueService.Announcement);

        this.Window_UIInputName.characterLimit = (int)ParameterData.Find(ParameterEnum.LEAGUE_ANNOUNCEMENT_MAX_CHARACTER);

        this.WindowGameObject.SetActive(true);
    }

    /// <summary>
    /// 點選聯盟升級
    /// </summary>
    private void OnMU_BtnUpGameObjectClick()
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        // On error code 0 the level-up animation plays. Only after it finishes is the panel
        // reactivated and refreshed, so the new level's experience data is shown.
        dataModule.leagueService.SendLeagueUpgradeLvPacket((errorCode) =>
        {
            if (errorCode == 0)
            {
                //升級畫面
                LeagueLevelUPAnim.OpenByResources(this.gameObject, () =>
                {
                    this.ManagementLiveUpGameObject.SetActive(true);
                    this.setLeagueManagementInfo();
                });
            }

            // Runs for every result, after the animation has been started but before its callback.
            this.WindowGameObject.SetActive(false);

            LoadingAnimation.Close();
        });
    }

    /// <summary>
    /// 設定聯盟管理顯示
    /// </summary>
    public void setLeagueManagementInfo()
    {
        // Rebuilds the texts and the experience bar and button from leagueService; it is called on
        // enable and after an upgrade.
        var dataModule = TeldatiaModuleManager.dataModule;

        this.MS_TextGameObject.text = dataModule.leagueService.EditDescription;
        this.MA_TextGameObject.text = dataModule.leagueService.Announcement;

        long exp = dataModule.leagueService.Experience;
        // requireExp is looked up for the current LeagueLevel; -1 marks the top level.
        var needExp = dataModule.leagueService.getLeagueLevelData(dataModule.leagueService.LeagueLevel).requireExp;

        //等級上限
        if (needExp == -1)
        {
            this.ExpString.text = string.Format("{0}/{1}", exp,
                dataModule.GetGameText("LEAGUE_LEVEL_MAX_VALUE"));
            this.ExpBar.fillAmount = 1;

            this.MU_BtnUpGameObject.gameObject.SetActive(false);
            this.NoLevelUpButton.SetActive(true);
        }
        else
        {
            this.ExpString.text = string.Format("{0}/{1}", exp, needExp);

            // Reaching the requirement fills the bar and swaps the disabled button for the real
            // upgrade button.
            if (exp >= needExp)
            {
                this.ExpBar.fillAmount = 1;

                this.MU_BtnUpGameObject.gameObject.SetActive(true);
                this.NoLevelUpButton.SetActive(false);
            }
            else
            {
                // The division is done in float. For example, exp 300 and needExp 1200 give a fill
                // of 0.25 and the text "300/1200".
                this.ExpBar.fillAmount = (float)exp / needExp;
                this.MU_BtnUpGameObject.gameObject.SetActive(false);
                this.NoLevelUpButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 設定修改介面
    /// </summary>
    /// <param name="i_ManagementType"></param>
    /// <param name="i_titleText"></param>
    /// <param name="i_detailText"></param>
    private void setChangeWindowsInfo(eManagementBtnType i_ManagementType, string i_titleText, string i_detailText)
    {
        // Stored for OnBtnYesClick, which branches on it.
        this.ManagementBtnType = i_ManagementType;

        this.Window_TitleTextGameObject.text = i_titleText;
        this.Window_NameTextGameObject.text = i_detailText;

        // 設定按鈕
        Action<UIButton, EventDelegate.Callback> setBtn = (btn, clickEvent) =>
        {
            if (btn == null) return;

            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        // Rebinding with a clear first means each opening leaves exactly one confirm handler on
        // the button.
        setBtn(Window_BtnYesGameObject, this.OnBtnYesClick);
    }

    /// <summary>
    /// 管理按鈕種類
    /// </summary>
    private enum eManagementBtnType
    {
        /// <summary>
        /// Only Summary and Announcement are handled in OnBtnYesClick. For any other stored value
        /// nothing is sent, but the window is still hidden.
        /// </summary>
        None = -1,
        Summary = 0,
        Announcement = 1,
        LeagueUpdate = 2,
        MAX = 3,
    }
}
