/*
 * Drives the account information screen: after one frame it plays the home music, fills labels
 * from the player, bag and league services, and sets the settings toggles from audio and battle
 * state. Click handlers are bound through SetupButtonEvent. They open and close pop-ups under the
 * shared BounceWindow or WindowTop layers, and send nickname, exchange-code and leader-icon
 * requests through AccountInfoManager, refreshing labels from the callbacks. The nickname and
 * exchange code are buffered in fields by input change events and read when the send buttons are
 * pressed. Update refreshes three recovery countdowns every frame, and destroying the view
 * releases AccountInfoManager's data.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

/// <summary> 帳號資訊</summary>
public class AccountInfoView : View
{
	/// <summary>
	/// Names the account screen's button kinds; as a plain enum its values run from 0 for nickName
	/// up to 6 for systemSetting.
	/// </summary>
	public enum BTN_TYPE
    {
        nickName,
        inviteCode,
        giftCode,
        accountLock,
        gameTutorial,
        contentGM,
        systemSetting,
    }

    #region [面板]
    public UILabel Label_NickName;//暱稱
    public UILabel Label_Rank;//等級
    public UILabel Label_InviteCode;//邀請碼
    public UILabel Label_VIPLevel;//VIP等級

    public UITexture Sprite_PlayerIcon;//圖
    public UISprite Sprite_PlayerJob;//職業圖

    public UILabel Label_PlayerLv;//等級
    public UISprite Bar_Exp;
    public UILabel Label_PlayerExp;//經驗值

    /// <summary>
    /// Shared backdrop for the nickname and exchange code pop-ups; each of their open and close
    /// handlers toggles it together with its own window.
    /// </summary>
    public GameObject BounceWindow;//彈框窗口
    public GameObject NickNameWindow;//名字窗口
    public GameObject PlayInfoWindow;//玩家資訊
    public UIScrollView SystemWindow;//系統選項
    public UILabel ChangeNickname;
    public UIInput ChangeNicknameInput;
    /// <summary>
    /// Candidate nickname, written by the input's change event or the random-name button and read
    /// by OnChangeNicknameClick; it starts empty.
    /// </summary>
    string newNickname = string.Empty;
    [Tooltip("視窗最上層")]
    public GameObject WindowTop;
    [Tooltip("兌換碼視窗")]
    public GameObject ExchangeCodeWindow;
    [Tooltip("兌換碼輸入區")]
    public UIInput ExchangeCodeInput;
    [Tooltip("兌換碼按鈕")]
    public UIButton Btn_SendExchangeCode;
    [Tooltip("兌換碼關閉按鈕")]
    public UIButton Btn_ExchangeClose;
    /// <summary>
    /// Buffered exchange code, copied from ExchangeCodeInput by OnExchangeCodeInputChange;
    /// OnExchangeCodeClick returns early while it is empty.
    /// </summary>
    string ExchangeCode = string.Empty;

    public UIButton Btn_Back;
    [Tooltip("更換頭像")]
    public UIButton Btn_ChangeLeaderIcon;
    public UIButton Btn_ChangeLeaderIconClose;
    public GameObject HeroIconWindow;


    public UIButton Btn_Home;
    public UIButton Btn_ChangeNickname;
    public UIButton Btn_InviteCode;
    public UIButton Btn_AccountLock;
    public UIButton Btn_TutorialClose;

    public GameObject InfoWindow;//遊戲教學
    public UIButton Btn_PlayerInfo;
    public GameObject PlayerInfoPress;

    public UIButton Btn_System;
    public GameObject SystemPress;

    public GameObject SystemSettingWindow;
    public UIButton Btn_SystemSettingClose;
    public UIToggle Btn_Music;
    public UIToggle Btn_Sound;
    public UIToggle Btn_CharacterBlood;//角色血條
    public UIToggle Btn_MonsterBlood;//怪物血條
    public UIButton Btn_RandomNickname;
    public UIButton Btn_SendChangeNickname;

    [SerializeField]
    List<UISprite> starIcons;

    public UILabel Label_MallMoney;
    public UILabel Label_GameMoney;
    public UILabel Label_FriendPoint;
    public UILabel Label_Honor;
    public UILabel Label_Trial;
    public UILabel Label_Purify;

    public UILabel Label_AP;//行動力
    public UILabel Label_APTime;//行動力回復時間

    public UILabel Label_ArenaPoint;
    public UILabel Label_ArenaPointTime;
    public UILabel Label_InfiniteTicket;
    public UILabel Label_InfiniteTicketTime;
	public UIButton Btn_CloseBounceWindow;

    [Tooltip("邀請碼驚嘆號")]
    public GameObject InviteHintCode;

    [Tooltip("戰鬥教學視窗")]
    public GameObject BattleTutorialWindow;
    [Tooltip("戰鬥教學視窗關閉按鈕")]
    public UIButton Btn_BattleTutorialClose;
    [Tooltip("戰鬥教學開始")]
    public UIButton Btn_Battle_Start;

    public UILabel Label_LeagueName;

    [Tooltip("邀請碼上層送審關閉用")]
    public GameObject InviteHideTop;

    [Tooltip("語言選擇列")]
    [SerializeField]
    private GameObject languageRoot;
    [SerializeField, Tooltip("語言選擇元件")]
    private UIPopupList languagePopupList;

    /// <summary>
    /// Repositioned at the end of the frame in which the system list opens.
    /// </summary>
    public UIGrid ButtonGrid;
    #endregion

    #region [按鈕事件定義]
    [Tooltip("公告系統")]
    public UIButton Btn_Bulletin;
    [Tooltip("戰鬥教學")]
    public UIButton Btn_BattleTutorial;
    [Tooltip("遊戲說明")]
    public UIButton Btn_Tutorial;
    [Tooltip("系統設定")]
    public UIButton Btn_SystemSetting;
    [Tooltip("連絡客服")]
    public UIButton Btn_ContentGM;
    [Tooltip("離開遊戲")]
    public UIButton Btn_QuitGame;
    [Tooltip("兌換碼")]
    public UIButton Btn_ExchangeCode;
    [Tooltip("巴哈討論區")]
    public UIButton Btn_Bahamut;
    #endregion

    #region [生命週期]
    /// <summary>
    /// Defers the rest by one frame, then plays the home BGM with its second argument false, fills
    /// every label and sets the toggles' starting states.
    /// </summary>
    protected override IEnumerator OnStart(object param)
    {
        yield return null;
        TeldatiaModuleManager.audioMoule.PlayBGM("bgm_home", false);
        if (InviteHideTop != null)
        {
            InviteHideTop.SetActive(BackendButtons.GetOption(10));
        }
        UpdateData();
        UpdateDefaultCheckBox();
    }

    /// <summary>
    /// Rebinds each button to exactly one handler: onClick is cleared before adding, so running
    /// this again from the context menu leaves no duplicate callbacks, and null buttons are
    /// skipped.
    /// </summary>
    [ContextMenu("設定按鈕事件")]
    public void SetupButtonEvent()
    {
        Action<UIButton, EventDelegate.Callback> SetupButtonCallback = (button, action) =>
        {
                if (button != null)
            {
                button.onClick.Clear();
                EventDelegate.Add(button.onClick, action);
            }
        };

        SetupButtonCallback(Btn_Back, OnBack);
        SetupButtonCallback(Btn_ChangeNickname, OnChangeNicknameWindowClick);
        SetupButtonCallback(Btn_InviteCode, OnInviteCode);
        SetupButtonCallback(Btn_RandomNickname, OnRandomNicknameClick);
        SetupButtonCallback(Btn_SendChangeNickname, OnChangeNicknameClick);
        SetupButtonCallback(Btn_CloseBounceWindow, OnCloseBounceWindow);
        SetupButtonCallback(Btn_ExchangeCode, OnExchangeCodeWindowClick);
        SetupButtonCallback(Btn_SendExchangeCode, OnExchangeCodeClick);
        SetupButtonCallback(Btn_ExchangeClose, OnCloseExchangeCodeWindowClick);
        SetupButtonCallback(Btn_Home, OnHomeClick);

        SetupButtonCallback(Btn_BattleTutorial, OnBattleTutorialClick);
        SetupButtonCallback(Btn_BattleTutorialClose, OnBattleTutorialCloseClick);
        SetupButtonCallback(Btn_Battle_Start, OnBattleTutorialPhysicClick);

        SetupButtonCallback(Btn_Bulletin, OnBulletinClick);

        SetupButtonCallback(Btn_Tutorial, OnTutorialClick);

        SetupButtonCallback(Btn_ContentGM, OnContactServiceClick);

        SetupButtonCallback(Btn_SystemSetting, OnSystemSettingClick);
        SetupButtonCallback(Btn_SystemSettingClose, OnSystemSettingCloseClick);

        SetupButtonCallback(Btn_QuitGame, OnQuitClick);
        SetupButtonCallback(Btn_ChangeLeaderIcon, OnChangeLeaderIconClick);
        SetupButtonCallback(Btn_Bahamut, OnBahamutClick);

        // 事件
        if (ChangeNickname != null)
        {
            // Typing copies the input text into newNickname, which the send button then checks and
            // sends.
            ChangeNicknameInput.onChange.Clear();
            ChangeNicknameInput.onChange.Add(new EventDelegate(OnNicknameInputChange));
        }
    }

    /// <summary>
    /// Each frame rewrites the AP, arena point and infinite ticket countdowns from the player
    /// service's remaining recovery times.
    /// </summary>
    void Update()
    {
        UpdateTime(TeldatiaModuleManager.dataModule.playerService.RecoverAllAp, Label_APTime);
        UpdateTime(TeldatiaModuleManager.dataModule.playerService.RecoverAllBp, Label_ArenaPointTime);
        UpdateTime(TeldatiaModuleManager.dataModule.playerService.RecoverAllIp, Label_InfiniteTicketTime);
    }

    /// <summary>
    /// startsActive sets the initial checked states: music and sound are checked when not muted,
    /// and the blood bar toggles follow the battle service flags.
    /// </summary>
    void UpdateDefaultCheckBox()
    {
        Btn_Music.startsActive = !TeldatiaModuleManager.audioMoule.IsBGMMute();
        Btn_Sound.startsActive = !TeldatiaModuleManager.audioMoule.IsSEMute();
        Btn_CharacterBlood.startsActive = dataModule.battleService.BattleHeroHpSpShow;
        Btn_MonsterBlood.startsActive = dataModule.battleService.BattleMonsterHpShow;
    }

    void OnDestroy()
    {
        AccountInfoManager.ReleaseData();
    }
    #endregion

    #region [顯示相關]
    /// <summary>
    /// Calls ClearData and returns if the data module, player service or bag service is missing;
    /// otherwise redraws the icon, switches to the player tab and fills the labels.
    /// </summary>
    public void UpdateData()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        if (dataModule == null)
        {
            ClearData();
            return;
        }

        IPlayerService playerService = dataModule.playerService;
        if (playerService == null)
        {
            ClearData();
            return;
        }

        IBagService bagService = dataModule.bagService;
        if (bagService == null)
        {
            ClearData();
            return;
        }

        HoreIconInfo();
        // Every refresh, including the one after a nickname change, returns the screen to the
        // player info tab.
        OnPlayerInfoWindowClick();

        SetText(Label_NickName, playerService.Nickname);
        SetText(ChangeNickname, playerService.Nickname);
        SetText(Label_Rank, playerService.Level.ToString());
        SetText(Label_VIPLevel, playerService.vipData.className);
        SetText(Label_InviteCode, playerService.inviteCode);
        // Each currency is capped at its bag item's limit through InfoNumber before display.
        SetText(Label_MallMoney, InfoNumber(playerService.ECoin, bagService.itemEcoin.detail.limit));
        SetText(Label_GameMoney, InfoNumber(playerService.Money, bagService.itemMoney.detail.limit));
        SetText(Label_FriendPoint, InfoNumber(playerService.FriendPoint, bagService.itemFriendPoint.detail.limit));
        SetText(Label_Honor, InfoNumber(playerService.Honor, bagService.itemHonor.detail.limit));
        SetText(Label_Trial, InfoNumber(playerService.Trial, bagService.itemTrial.detail.limit));
        SetText(Label_Purify, InfoNumber(playerService.Purify, bagService.itemPurify.detail.limit));

        // Exp is capped at MaxExp for the current part of the label, so Exp 1200 with MaxExp 1000
        // shows 1000 against 1000.
        Label_PlayerExp.text = TeldatiaModuleManager.dataModule.GetGameText(STORE.TITLE_ACTION_DIVIDE, InfoNumber(playerService.Exp, playerService.MaxExp), playerService.MaxExp);
        Label_AP.text = TeldatiaModuleManager.dataModule.GetGameText(STORE.TITLE_ACTION_DIVIDE, playerService.AP, playerService.ApMax);
        Label_ArenaPoint.text = TeldatiaModuleManager.dataModule.GetGameText(STORE.TITLE_ACTION_DIVIDE, playerService.ArenaPoint, playerService.ArenaPointMax);
        Label_InfiniteTicket.text = TeldatiaModuleManager.dataModule.GetGameText(STORE.TITLE_ACTION_DIVIDE, playerService.InfiniteTicket, playerService.vipData.maxInfiniteTicket);
        // The league label is only written when a league is joined; otherwise it keeps its
        // existing text.
        if (TeldatiaModuleManager.dataModule.leagueService.IsAlreadyJoin())
        {
            SetText(Label_LeagueName, TeldatiaModuleManager.dataModule.leagueService.LeagueName);
        }

        if (Bar_Exp != null)
        {
            // Float division gives the fill, e.g. Exp 250 with MaxExp 1000 fills 0.25.
            Bar_Exp.fillAmount = playerService.Exp / (float)playerService.MaxExp;
        }

        if (InviteHintCode != null)
        {
            InviteHintCode.SetActive(dataModule.homepageService.IsInviteCodeRewardCanReceive());
        }

        languageRoot.gameObject.SetActive(true);
        languagePopupList.items.Clear();
        // Builds the language list from Config.I18n_Text, keeping entries whose LoginData.i18nBtns
        // flag is true and stopping where the flag array ends.
        for (int i = 0; i < Config.I18n_Text.Length; i++)
        {
            if (i >= LoginData.i18nBtns.Length)
            {
                break;
            }
            if (LoginData.i18nBtns[i])
            {
                languagePopupList.items.Add(Config.I18n_Text[i]);
            }
        }
        // PlayerPrefs.GetInt returns 0 for a missing key; a stored index outside the filtered list
        // falls back to 0, so a stored 3 with two visible languages selects the first. The index
        // is applied to the filtered list, not to Config.I18n_Text.
        int currentI18n = PlayerPrefs.GetInt("i18n");
        currentI18n = currentI18n < 0 || currentI18n >= languagePopupList.items.Count ? 0 : currentI18n;
        languagePopupList.value = languagePopupList.items[currentI18n];

        // The bulletin button is shown only while backend option 6 is on.
        Btn_Bulletin.gameObject.SetActive(BackendButtons.GetOption(6));
    }

    /// <summary>
    /// Blanks the name, rank and VIP labels and the player icon, and hides the Bahamut button and
    /// invite hint; the other labels keep their text.
    /// </summary>
    public void ClearData()
    {
        Btn_Bahamut.gameObject.SetActive(false);
        SetText(Label_NickName, string.Empty);
        SetText(Label_Rank, string.Empty);
        SetText(Label_VIPLevel, string.Empty);
        GUIModule.SetTexture(Sprite_PlayerIcon, string.Empty);

        if (InviteHintCode != null)
        {
            InviteHintCode.SetActive(false);
        }
    }
    #endregion

    #region [修改暱稱]
    /// <summary>
    /// Only result 1 sends the request, under a no-mask loading animation that ChangeNicknameResult
    /// closes. Result 0 does nothing, the two ban-word codes and the too-long code show text
    /// messages, and any other value is shown as an error code.
    /// </summary>
    public void OnChangeNicknameClick()
    {
        int checkResult = AccountInfoManager.CheckNicknameRule(newNickname);
        switch (checkResult)
        {
            case 0:
                break;
            case 1:
                LoadingAnimation.Open(LoadingAnimationType.NoMask);
                AccountInfoManager.SendChangeNicknamePacket(newNickname, ChangeNicknameResult);
                break;
            case -220203:
            case -220201:
                NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText(STORE.ERROR_MESSAGE_TITLE), TeldatiaModuleManager.dataModule.GetGameText(STORE.NICKNAME_HAS_BAN_WORD));
                break;
            case -220202:
                NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText(STORE.ERROR_MESSAGE_TITLE), TeldatiaModuleManager.dataModule.GetGameText(STORE.NICKNAME_TOO_LONG));
                break;
            default:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText(STORE.ERROR_MESSAGE_TITLE), checkResult);
                break;
        }
    }

    /// <summary>
    /// Closes the loading animation in every case; only on success does it refresh all labels and
    /// close the pop-up, so after a failure the pop-up stays open.
    /// </summary>
    public void ChangeNicknameResult(bool bSuccess)
    {
        LoadingAnimation.Close();
        if (bSuccess)
        {
            UpdateData();
            OnCloseBounceWindow();
        }
    }

    public void OnInviteCode()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToInviteCode();
    }

    /// <summary>
    /// Copies the player's invite code to the system clipboard.
    /// </summary>
    public void OnCopyInviteCode()
    {
        UniClipboard.value = TeldatiaModuleManager.dataModule.playerService.inviteCode;
    }
    #endregion

    #region [提示文字括號處理]
    private void SetText(UILabel iLabel, string iText)
    {
        if (iLabel != null)
        {
            iLabel.text = iText;
        }
    }

    /// <summary>
    /// Caps a value at its limit for display: 1500 with limit 999 gives "999", while 500 gives
    /// "500".
    /// </summary>
    private string InfoNumber(int infoValue, int numberLimit)
    {
        return infoValue >= numberLimit ? numberLimit.ToString() : infoValue.ToString();
    }

    /// <summary>
    /// TimeSpan.Zero shows --:--:--; otherwise each part is padded to two digits, so 1 h 5 m 9 s
    /// gives 01:05:09. Only the Hours component is used, so 1 day 2 hours shows 02.
    /// </summary>
    private void UpdateTime(TimeSpan recoverAllTicketType, UILabel iLabel)
    {
        if (recoverAllTicketType == TimeSpan.Zero)
        {
            iLabel.text = "--:--:--";
        }
        else
        {
            iLabel.text = string.Format("{0}:{1}:{2}",
                recoverAllTicketType.Hours.ToString().PadLeft(2, '0'),
                recoverAllTicketType.Minutes.ToString().PadLeft(2, '0'),
                recoverAllTicketType.Seconds.ToString().PadLeft(2, '0'));
        }
    }
    #endregion

    #region [按鈕事件]
    /// <summary>
    /// Does the same as the back button's callback, which calls OnBack directly.
    /// </summary>
    public void OnBackClick()
    {
        OnBack();
    }

    //更改暱稱窗口
    public void OnChangeNicknameWindowClick()
    {
        // Opens nothing unless both the backdrop and the nickname window exist.
        if (BounceWindow == null || NickNameWindow == null)
            return;

        BounceWindow.SetActive(true);
        NickNameWindow.SetActive(true);
    }

    //更改暱稱窗口關閉
    public void OnCloseBounceWindow()
    {
        if (BounceWindow == null || NickNameWindow == null)
            return;

        BounceWindow.SetActive(false);
        NickNameWindow.SetActive(false);
    }

    //隨機名稱
    public void OnRandomNicknameClick()
    {
        // The random name goes into the buffer, the label and the input, so a later send uses it.
        string iRandomName = AccountInfoManager.GetRandomName();
        newNickname = iRandomName;
        if (ChangeNickname != null)
        {
            GUIModule.SetupText(ChangeNickname, iRandomName);
        }
        if (ChangeNicknameInput != null)
        {
            ChangeNicknameInput.value = iRandomName;
        }
    }

    /// <summary> 修改暱稱輸入欄位 </summary>
    public void OnNicknameInputChange()
    {
        if (ChangeNicknameInput != null)
        {
            newNickname = ChangeNicknameInput.value;
        }
    }

    //兌換碼窗口
    public void OnExchangeCodeWindowClick()
    {
        if (BounceWindow == null || ExchangeCodeWindow == null)
            return;

        BounceWindow.SetActive(true);
        ExchangeCodeWindow.SetActive(true);
    }

    //關閉兌換碼窗口
    public void OnCloseExchangeCodeWindowClick()
    {
        if (BounceWindow == null || ExchangeCodeWindow == null)
            return;

        BounceWindow.SetActive(false);
        ExchangeCodeWindow.SetActive(false);
    }

    /// <summary> 兌換碼寬入欄位 </summary>
    public void OnExchangeCodeInputChange()
    {
        // Without an input the buffered code is left as it was.
        if (ExchangeCodeInput == null)
            return;

        ExchangeCode = ExchangeCodeInput.value;
    }

    //發送兌換碼
    public void OnExchangeCodeClick()
    {
        // An empty code sends nothing.
        if (ExchangeCode == string.Empty || ExchangeCode == string.Empty)
            return;

        #region
        // Codes starting with "hami" in any letter case skip the game server: the account name,
        // server id and code are put into a query string, the address is logged and opened in the
        // browser, and the method returns.
        if (ExchangeCode.ToLower().StartsWith("hami"))
        {
            string account = WebLoginService.Inst.accounts.CurrentAccount.Account;
            int serverID = TeldatiaModuleManager.dataModule.playerService.serverId;
            string code = ExchangeCode;
            string hamiUrl = string.Format("https://redeem-portal.example/response_logon.jsp?account={0}&gs_id={1}&redeem_code={2}", account, serverID, code);

            TeldatiaDebug.Log("Hami:" + hamiUrl);
            Application.OpenURL(hamiUrl);
            return;
        }
        #endregion
        // Other codes go to the server. 0 shows a success message and closes the window; each
        // known negative code shows its own message with the window left open; any other code is
        // shown as a raw error code.
        AccountInfoManager.SendExchangeCodePacket(ExchangeCode, (errorCode) =>
            {
                if (errorCode == 0)
                {
                    //兌換成功
                    NewMessageWindow.Basic(string.Empty, dataModule.GetGameText(StoreText.ACCOUNT_EXCHANGE_CODE_SUCCESS));
                    OnCloseExchangeCodeWindowClick();
                }
                else
                {
                    switch (errorCode)
                    {
                        case -221301:
                            // 兌換碼失效
                            NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText(STORE.ERROR_MESSAGE_TITLE), dataModule.GetGameText(StoreText.ACCOUNT_EXCHANGE_CODE_FAIL));
                            break;
                        case -221305:
                            // 非公用兌換碼 && (玩家已兌換過 || 相同ID已兌換過)
                            NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText(STORE.ERROR_MESSAGE_TITLE), dataModule.GetGameText(StoreText.ACCOUNT_EXCHANGE_SELF_ALREADY_USED));
                            break;
                        case -221302:
                            // 兌換碼不存在
                            NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText(STORE.ERROR_MESSAGE_TITLE), dataModule.GetGameText(StoreText.ACCOUNT_EXCHANGE_NOT_FOUND));
                            break;
                        case -221303:
                            // 在開放時間之前 || 過期的開始與結束時間
                            NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText(STORE.ERROR_MESSAGE_TITLE), dataModule.GetGameText(StoreText.ACCOUNT_EXCHANGE_NOT_OPENING));
                            break;
                        case -221304:
                            // 非個人兌換碼 && (使用次數 >= 兌換碼次數)
                            NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText(STORE.ERROR_MESSAGE_TITLE), dataModule.GetGameText(StoreText.ACCOUNT_EXCHANGE_NO_COUNTS));
                            break;
                        case -221307:
                            // 須持有10隻嘉年華活動的英雄(OB限定)
                            NewMessageWindow.Basic(dataModule.GetGameText(StoreText.EXCHANGECODE_ERROR_TITLE), dataModule.GetGameText(StoreText.EXCHANGECODE_ERROR_BEFORE_OB_REWARED));
                            break;
                        default:
                            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText(STORE.ERROR_MESSAGE_TITLE), errorCode, false);
                            break;
                    }
                }
            });
    }

    //大廳
    public void OnHomeClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
    }

    //登入
    public void OnLoginClick()
    {
        // Runs the logo scene transition as a coroutine on TeldatiaThread; the quit confirmation
        // and the language change both end here.
        TeldatiaThread.Start(GUIModule.GotoLogoScene());
    }

    /// <summary> 開啟戰鬥教學視窗 </summary>
    public void OnBattleTutorialClick()
    {
        if (WindowTop != null && BattleTutorialWindow != null)
        {
            WindowTop.SetActive(true);
            BattleTutorialWindow.SetActive(true);
        }
    }

    // 戰鬥教學結束
    public void OnBattleTutorialCloseClick()
    {
        if (WindowTop != null && BattleTutorialWindow != null)
        {
            WindowTop.SetActive(false);
            BattleTutorialWindow.SetActive(false);
        }
    }

    // 進入實戰戰鬥教學
    public void OnBattleTutorialPhysicClick()
    {
        // 防止多次點擊
        var boxCollider = Btn_Battle_Start.GetComponent<BoxCollider>();
        // Disabling the collider stops further clicks while the view changes; no code in this
        // class enables it again.
        boxCollider.enabled = false;

        TeldatiaModuleManager.guiModule.ChangeViewToBattleTutorialFromAccountView();
    }
    
    /// <summary>
    /// Disables the same Btn_Battle_Start collider as the tutorial start, then switches to the
    /// advanced battle view with argument true.
    /// </summary>
    public void OnBattleAdvancedClick()
    {
        // 防止多次點擊
        var boxCollider = Btn_Battle_Start.GetComponent<BoxCollider>();
        boxCollider.enabled = false;

        TeldatiaModuleManager.guiModule.ChangeViewToBattleAdvanced(true);
    }


    //公告系統
    public void OnBulletinClick()
    {
        // The bulletin url arrives through a callback; an empty url opens nothing.
        TeldatiaModuleManager.dataModule.homepageService.GetBulletinUrl(url =>
        {
            if (url != string.Empty && url != string.Empty)
            {
                placard.OpenByResources(url);
            }
        });
    }

    //遊戲說明表按下
    public void OnTutorialClick()
    {
        if (WindowTop != null && InfoWindow != null)
        {
            WindowTop.SetActive(true);
            InfoWindow.SetActive(true);
        }
    }

    //遊戲教學結束
    public void OnTutorialCloseClick()
    {
        if (WindowTop != null && InfoWindow != null)
        {
            WindowTop.SetActive(false);
            InfoWindow.SetActive(false);
        }
    }

    //聯絡客服
    public void OnContactServiceClick()
    {
        // The customer service address is read from a game text entry and opened through placard.
        placard.OpenByResources(dataModule.GetGameText(STORE.CONTACT_CUSTOMER_SERVICE_URL));
    }

    //系統設定表按下
    public void OnSystemSettingClick()
    {
        if (WindowTop != null && SystemSettingWindow != null)
        {
            WindowTop.SetActive(true);
            SystemSettingWindow.SetActive(true);
        }
    }

    //系統設定表結束
    public void OnSystemSettingCloseClick()
    {
        if (WindowTop != null && SystemSettingWindow != null)
        {
            WindowTop.SetActive(false);
            SystemSettingWindow.SetActive(false);
        }
    }

    //系統設定 背景音樂
    public void OnSystemSettingMusicClick()
    {
        if (WindowTop != null && SystemSettingWindow != null)
        {
            // The toggle is checked when music should play, so a value equal to IsBGMMute means
            // the two disagree: checked (true) while muted (true) switches mute off. Nothing
            // changes unless both windows exist.
            if (Btn_Music.value == TeldatiaModuleManager.audioMoule.IsBGMMute())
            {
                TeldatiaModuleManager.audioMoule.SwitchBGMMute();
            }
        }
    }

    //系統設定 音效
    public void OnSystemSettingSoundClick()
    {
        if (WindowTop != null && SystemSettingWindow != null)
        {
            // Same rule as music: a sound toggle value equal to IsSEMute flips the sound effect
            // mute.
            if (Btn_Sound.value == TeldatiaModuleManager.audioMoule.IsSEMute())
            {
                TeldatiaModuleManager.audioMoule.SwitchSEMute();
            }
        }
    }

    // 系統設定 角色血條
    public void OnCharacterBloodClick()
    {
        if (WindowTop != null && SystemSettingWindow != null)
        {
            // Here the toggle value matches the flag directly, so the flag is flipped only when
            // they differ.
            if (Btn_CharacterBlood.value != dataModule.battleService.BattleHeroHpSpShow)
            {
                dataModule.battleService.BattleHeroHpSpShow = !dataModule.battleService.BattleHeroHpSpShow;
            }
        }
    }
    
    // 系統設定 怪物血條
    public void OnMonsterBloodClick()
    {
        if (WindowTop != null && SystemSettingWindow != null)
        {
            // Same rule for the monster bar flag.
            if (Btn_MonsterBlood.value != dataModule.battleService.BattleMonsterHpShow)
            {
                dataModule.battleService.BattleMonsterHpShow = !dataModule.battleService.BattleMonsterHpShow;
            }
        }
    }

    public void OnQuitClick()
    {
        // Asks for confirmation with a two-button window; confirming returns to the logo scene
        // rather than closing the application.
        NewMessageWindow.TwoButton(dataModule.GetGameText(STORE.BATTLE_VIEW_QUIT_GAME)
            , dataModule.GetGameText(STORE.EXIT_GAME_MESSAGE)
            , true, () =>
            {
                OnLoginClick();
            });
    }

    /// <summary>
    /// 更換頭像
    /// </summary>
    public void OnChangeLeaderIconClick()
    {
        if (WindowTop != null && HeroIconWindow != null)
        {
            WindowTop.SetActive(true);
            HeroIconWindow.SetActive(true);
        }
    }

    public void OnChangeLeaderIconCloseClick()
    {
        if (WindowTop != null && HeroIconWindow != null)
        {
            WindowTop.SetActive(false);
            HeroIconWindow.SetActive(false);
        }
    }

    public void OnBahamutClick()
    {
        Application.OpenURL("https://forum.gamer.com.tw/A.php?bsn=29156");
    }

    public void OnVIPClick()
    {
        // Passes updateVIP as the callback, so the VIP label is rewritten when that view calls it.
        TeldatiaModuleManager.guiModule.ChangeViewToVIP(updateVIP);
    }

    private void updateVIP()
    {
        SetText(Label_VIPLevel, TeldatiaModuleManager.dataModule.playerService.vipData.className);
    }
    #endregion

    #region [其他行為]
    /// <summary>
    /// 帳號資訊
    /// </summary>
    private void HoreIconInfo()
    {
        // Reads the icon name, job pair, level and star count from the player service;
        // playerIconJob needs at least two entries, passed to SetSprite as its two strings.
        string heroIcon = dataModule.playerService.playerIconName;
        GUIModule.SetTexture(Sprite_PlayerIcon, heroIcon);
        string[] job = dataModule.playerService.playerIconJob;
        GUIModule.SetSprite(Sprite_PlayerJob, job[0], job[1]);
        Label_PlayerLv.text = TeldatiaModuleManager.dataModule.GetGameText(STORE.ARENA_PARTNER_LV, dataModule.playerService.playerIconLevel.ToString());
        for (int i = 0; i < starIcons.Count; i++)
        {
            // Star i shows when i + 1 <= star count: with 3 stars and 5 icons, icons 0 to 2 show
            // and 3 to 4 hide.
            if (i + 1 <= dataModule.playerService.playerIconStar)
            {
                starIcons[i].gameObject.SetActive(true);
            }
            else
            {
                starIcons[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 修改頭像
    /// </summary>
    private void ChengeHoreIcon(long heroID)
    {
        // Sends the new leader hero id. On success it stores the id, redraws the icon info and
        // shows a message whose confirm closes the icon window; every error code shows the same
        // failure message.
        DataModule dataModule = TeldatiaModuleManager.dataModule;

        AccountInfoManager.SendChangeLeaderPartnerPacket(heroID, (errorCode) =>
        {
            if (errorCode == 0)
            {
                NewMessageWindow.Basic(dataModule.GetGameText(StoreText.LEADER_INFO), dataModule.GetGameText(StoreText.CHANGE_PASSWORD_RES_SUCCESS_WINDOW_TITLE), true, () =>
                {
                    OnChangeLeaderIconCloseClick();
                });
                // Stored and redrawn right after the server accepts, before the message is
                // confirmed.
                dataModule.playerService.playerIconID = heroID;
                HoreIconInfo();
            }
            else
            {
                switch (errorCode)
                {
                    case -221801:
                        NewMessageWindow.Basic(dataModule.GetGameText(StoreText.LEADER_INFO), dataModule.GetGameText(StoreText.CHANGE_PASSWORD_RES_ERROR_WINDOW_TITLE));
                        break;
                    default:
                        NewMessageWindow.Basic(dataModule.GetGameText(StoreText.LEADER_INFO), dataModule.GetGameText(StoreText.CHANGE_PASSWORD_RES_ERROR_WINDOW_TITLE));
                        break;
                }
            }
        });
    }

    /// <summary>
    /// Shows the player tab and its pressed marker and hides the system list; PlayerInfoPress and
    /// SystemPress are used without null checks.
    /// </summary>
    public void OnPlayerInfoWindowClick()
    {
        if (PlayInfoWindow != null && SystemWindow != null)
        {
            PlayInfoWindow.SetActive(true);
            PlayerInfoPress.SetActive(true);
            SystemWindow.gameObject.SetActive(false);
            SystemPress.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the system list and its pressed marker, hides the player tab, then lays the list out
    /// again.
    /// </summary>
    public void OnSystemWindowClick()
    {
        if (PlayInfoWindow != null && SystemWindow != null)
        {
            PlayInfoWindow.SetActive(false);
            PlayerInfoPress.SetActive(false);
            SystemWindow.gameObject.SetActive(true);
            SystemPress.SetActive(true);
            StartCoroutine(DelayResetPosition());
        }
    }

    /// <summary>
    /// Waits for the end of the frame in which the list was activated, then resets the scroll
    /// position and repositions the button grid.
    /// </summary>
    private IEnumerator DelayResetPosition()
    {
        yield return new WaitForEndOfFrame();
        SystemWindow.ResetPosition();
        ButtonGrid.Reposition();
    }

    /// <summary>
    /// Asks for confirmation before sending the clicked cell's hero id.
    /// </summary>
    public void OnClick_HeroIconCell(HeroIcon_ListCell cell)
    {
        NewMessageWindow.Basic(dataModule.GetGameText(StoreText.CHANGE_HERO_ICON), dataModule.GetGameText(StoreText.CHANGE_HERO_ICON_MESSAGE), true, () =>
        {
            ChengeHoreIcon(cell.heroID);
        });
    }

    /// <summary>
    /// Matches the selected text against the full Config.I18n_Text table, not the filtered list,
    /// sets that language and reloads from the logo scene; an unmatched value does nothing.
    /// </summary>
    public void OnClick_ChangeLanguage()
    {
        for (int i = 0; i < Config.I18n_Text.Length; i++)
        {
            if (languagePopupList.value.Equals(Config.I18n_Text[i]))
            {
                LogoLocalization.SetI18n((Config.I18n)i);
                TeldatiaThread.Start(GUIModule.GotoLogoScene());
                break;
            }
        }
    }
    #endregion

}
