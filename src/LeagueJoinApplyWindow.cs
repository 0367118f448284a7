/*
 * Lists the pending applications to join the player's league and handles the results of accepting
 * or rejecting them. Awake shows a loading animation, hides the row template, subscribes to the
 * accept/reject result event and requests the list; OnDestroy unsubscribes. The list reply clears
 * HasNewAskJoin and hands the list to loopScrollView, which builds rows from DefaultObject. A
 * successful accept or reject requests the list again, so the rows refresh through the same reply.
 * Errors open message windows, and a full league opens an in-window panel that leads to member
 * management or to the league upgrade screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Packet;

public class LeagueJoinApplyWindow : MonoBehaviour
{
    #region Inspector
    [Tooltip("關閉按鈕")]
    public UIButton BtnClose;

    [Tooltip("列表的ScrollView")]
    public UIScrollView scrollView;

    [Tooltip("列表的LoopScrollView")]
    public LoopScrollView loopScrollView;

    [Tooltip("列表項目")]
    public GameObject DefaultObject;

    [Tooltip("列表的Grid")]
    public UIGrid uiGrid;

    [Tooltip("成員已滿視窗")]
    public GameObject MemberMaxWindow;

    [Tooltip("跳轉管理成員按鈕")]
    public UIButton GotoMemberBtn;

    [Tooltip("跳轉升級聯盟按鈕")]
    public UIButton GotoInfoBtn;

    [Tooltip("成員已滿關閉按鈕")]
    public UIButton MemberMaxClose;

    #endregion

    private void Awake()
    {
        // Awake runs once for each object, so this first fetch happens only when the window is
        // created. OnGetJoinMemberListReturn closes this animation.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        // The template stays hidden so that only the scroll view's copies of it are shown.
        DefaultObject.SetActive(false);
        // The subscription is removed in OnDestroy, so the service does not keep calling into a
        // destroyed window.
        TeldatiaModuleManager.dataModule.leagueService.RegisterJoinAcceptRejectEvent(OnJoinAcceptRejectCallback);
        TeldatiaModuleManager.dataModule.leagueService.GetJoinMemberList(OnGetJoinMemberListReturn);
    }

    public void OnDestroy()
    {
        TeldatiaModuleManager.dataModule.leagueService.RemoveJoinAcceptRejectEvent(OnJoinAcceptRejectCallback);
    }

    private void OnGetJoinMemberListReturn(int errorCode, List<LeagueApplicantInfo> memberList)
    {
        // The new-applicant flag is cleared whether the request succeeded or failed.
        TeldatiaModuleManager.dataModule.leagueService.HasNewAskJoin = false;
        if (errorCode == 0)
        {
            loopScrollView.Show(DefaultObject, 4, memberList);
        }
        else
        {
            var service = TeldatiaModuleManager.dataModule;
            switch (errorCode)
            {
                case (int)LeagueService.ErrorCodeNumber.JoinListNoPower:
                    NewMessageWindow.Basic(service.GetGameText("LEAGUE_TITLE_MESSAGE"), service.GetGameText("LEAGUE_DISMISS_VICE_NO_POWER"),false, ()=>{
						TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
					});
                    break;
                case (int)LeagueService.ErrorCodeNumber.JoinListNotJoin:
                    NewMessageWindow.Basic(service.GetGameText("LEAGUE_TITLE_MESSAGE"), service.GetGameText("LEAGUE_ALREADY_NOT_JOIN"),false, ()=>{
						TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
					});
                    break;
                default:
                    NewMessageWindow.ErrorCode(service.GetGameText("LEAGUE_TITLE_MESSAGE"), errorCode,false, ()=>{
						// Permission and membership errors return to the homepage, but any
						// unlisted code sends the player to the login view.
						TeldatiaModuleManager.guiModule.ChangeViewToLogin();
					});
                    break;
            }
        }

        // Reached on both branches. It also ends the animation reopened by the JoinAnswerNoAsk
        // case below.
        LoadingAnimation.Close();
    }

    public void OnJoinAcceptRejectCallback(int errorCode)
    {

        if (errorCode == 0)
        {
            // No loading animation is opened here, and the list reply closes it either way.
            TeldatiaModuleManager.dataModule.leagueService.GetJoinMemberList(OnGetJoinMemberListReturn);
        }
        else
        {
            var service = TeldatiaModuleManager.dataModule;
            switch (errorCode)
            {
                case (int)LeagueService.ErrorCodeNumber.JoinAnswerNotJoin:
                    NewMessageWindow.Basic(service.GetGameText("LEAGUE_TITLE_MESSAGE"), service.GetGameText("LEAGUE_ALREADY_NOT_JOIN"),false, ()=>{
						TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
					});
                    break;
                case (int)LeagueService.ErrorCodeNumber.JoinAnswerNoPower:
                    NewMessageWindow.Basic(service.GetGameText("LEAGUE_TITLE_MESSAGE"), service.GetGameText("LEAGUE_DISMISS_VICE_NO_POWER"),false, ()=>{
						TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
					});
                    break;
                case (int)LeagueService.ErrorCodeNumber.JoinAnswerNoAsk:
                    NewMessageWindow.Basic(service.GetGameText("LEAGUE_TITLE_MESSAGE"), service.GetGameText("LEAGUE_MEMBER_NOT_EXIST"),false, ()=>{
						// The applicant no longer exists. After the player dismisses the message,
						// the list is fetched again so the stale row is replaced.
						LoadingAnimation.Open(LoadingAnimationType.NoMask);
                        TeldatiaModuleManager.dataModule.leagueService.GetJoinMemberList(OnGetJoinMemberListReturn);
					});
                    break;
                case (int)LeagueService.ErrorCodeNumber.JoinAnswerTypeNoDefine:
                    NewMessageWindow.ErrorCode(service.GetGameText("LEAGUE_TITLE_MESSAGE"), errorCode,false, ()=>{
						TeldatiaModuleManager.guiModule.ChangeViewToLogin();
					});
                    break;
                case (int)LeagueService.ErrorCodeNumber.JoinAnswerJoinMax:
                    // The member-full panel is optional. Without it, a generic message is shown
                    // instead.
                    if (MemberMaxWindow != null)
                    {
                        MemberMaxWindow.SetActive( true );
                    }
                    else
                    {
                        NewMessageWindow.Basic( service.GetGameText( "LEAGUE_TITLE_MESSAGE" ), service.GetGameText( "LEAGUE_MEMBER_MAX" ), true );
                    }

                    break;
                default:
                    NewMessageWindow.ErrorCode(service.GetGameText("LEAGUE_TITLE_MESSAGE"), errorCode,false, ()=>{
						TeldatiaModuleManager.guiModule.ChangeViewToLogin();
					});
                    break;
            }

            // Only the error branch closes the animation here. On success the list reply does it.
            LoadingAnimation.Close();
        }
    }


    #region Click Event

    public void OnCloseClick()
    {
        // Particle effects on LeagueView are turned back on before this window hides.
        LeagueView.Inst.UpdateParticleState(true);
        gameObject.SetActive(false);
    }




    public void OnGotoMemberClick()
    {
        // Hiding comes first, and then LeagueView switches to its member management page.
        gameObject.SetActive( false );
        LeagueView.Inst.OnMemberClick();
    }

    public void OnGotoInfoClick()
    {
        gameObject.SetActive( false );
        LeagueView.Inst.OnLeagueManagerClick();
    }

    public void OnMemberMaxCloseClick()
    {
        // The panel may not be linked, since only SetupInspector assigns it.
        if ( MemberMaxWindow == null )
            return;

        MemberMaxWindow.SetActive( false );
    }
    #endregion


    [ContextMenu("設定按鈕事件")]
    public void SetupInspector()
    {
        // Editor menu command that links children by fixed names. scrollView and loopScrollView
        // both come from the same "Scroll View" child.
        BtnClose = transform.FindChild("BtnClose").GetComponent<UIButton>();
        scrollView = transform.FindChild("Scroll View").GetComponent<UIScrollView>();
        loopScrollView = transform.FindChild("Scroll View").GetComponent<LoopScrollView>();
        DefaultObject = transform.FindChild("List").gameObject;
        DefaultObject.SetActive(false);
        uiGrid = scrollView.transform.FindChild("UIGrid").GetComponent<UIGrid>();

        // The member-full panel and its three buttons are found under "Window".
        MemberMaxWindow = transform.FindChild( "Window" ).gameObject;
        MemberMaxClose = MemberMaxWindow.transform.FindChild( "BtnClose" ).GetComponent<UIButton>();
        GotoMemberBtn = MemberMaxWindow.transform.FindChild( "BtnManagement" ).GetComponent<UIButton>();
        GotoInfoBtn = MemberMaxWindow.transform.FindChild( "BtnUp" ).GetComponent<UIButton>();

        Action<UIButton, EventDelegate.Callback> setButtonClick = ( btn, clickEvent ) =>
        {
            if ( btn == null )
            {
                return;
            }

            btn.onClick.Clear();
            EventDelegate.Add( btn.onClick, clickEvent );
        };

        setButtonClick(BtnClose, OnCloseClick);

        setButtonClick(MemberMaxClose, OnMemberMaxCloseClick);

        setButtonClick(GotoMemberBtn, OnGotoMemberClick);

        setButtonClick(GotoInfoBtn, OnGotoInfoClick);


        // Makes sure the row template carries LeagueAskJoinScrollItem, adding it if missing, then
        // runs that item's own linking so the row is wired at edit time.
        LeagueAskJoinScrollItem scroll = DefaultObject.gameObject.GetComponent<LeagueAskJoinScrollItem>();
        if (scroll == null)
        {
            scroll = DefaultObject.AddComponent<LeagueAskJoinScrollItem>();
        }

        scroll.SetupInspector();
    }
}
