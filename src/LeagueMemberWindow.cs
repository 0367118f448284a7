using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// The member list of the league view: fetched each time the page opens and shown in a loop
/// scroll of LeagueMemberScrollItem rows. The rows' leave and disband buttons come here for the
/// confirmation; after leaving or disbanding the player goes back to the homepage. A row's manage
/// button opens the member's window (LeagueInfoWindow), whose buttons act on that member.
/// </summary>
public class LeagueMemberWindow : MonoBehaviour
{
    public static LeagueMemberWindow Inst { get; private set; }

    #region Inspector
    [Tooltip("關閉按鈕")]
    public UIButton BtnClose;

    [Tooltip("列表的LoopScrollView")]
    public LoopScrollView loopScrollView;

    [Tooltip("列表項目")]
    public GameObject DefaultObject;

    [Tooltip("成員資訊視窗")]
    public LeagueInfoWindow InfoWindow;
    #endregion

    private void Awake()
    {
        Inst = this;
    }

    private void OnDestroy()
    {
        if (Inst == this)
        {
            Inst = null;
        }
    }

    private void OnEnable()
    {
        Inst = this;
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        TeldatiaModuleManager.dataModule.leagueService.GetMemberList(OnGetMemberListReturn);
    }

    private void OnGetMemberListReturn(int errorCode, List<LeagueMemberInfo> memberList)
    {
        LoadingAnimation.Close();
        if (errorCode == 0)
        {
            if (loopScrollView != null)
            {
                loopScrollView.Show(DefaultObject, 4, memberList);
                foreach (LeagueMemberScrollItem item in loopScrollView.GetItemList())
                {
                    EventDelegate.Add(item.OnInfoClickEvent, () => ShowInfoWindow(item, memberList.FirstOrDefault(x => x.playerId == item.playerId)));
                }
            }
        }
        else
        {
            DataModule dataModule = TeldatiaModuleManager.dataModule;
            NewMessageWindow.ErrorCode(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), errorCode, false, () =>
            {
                TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
            });
        }
    }

    /// <summary>
    /// Asks whether to leave the league, and leaves on confirm.
    /// </summary>
    public void ShowExitWindow()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        NewMessageWindow.TwoButton(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), dataModule.GetGameText("LEAGUE_EXIT_MESSAGE"), true, () =>
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            dataModule.leagueService.ExitLeague(OnLeaveResult);
        });
    }

    /// <summary>
    /// Asks whether to disband the league, and disbands it on confirm.
    /// </summary>
    public void ShowDisbandWindow()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        NewMessageWindow.TwoButton(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), dataModule.GetGameText("LEAGUE_DISBAND_MESSAGE"), true, () =>
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            dataModule.leagueService.DisbandLeague(OnLeaveResult);
        });
    }

    /// <summary>
    /// Opens the member's window for a row's manage button: appoint or dismiss as vice president,
    /// hand the office over, remove him or chat with him.
    /// </summary>
    private void ShowInfoWindow(LeagueMemberScrollItem item, LeagueMemberInfo member)
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        ILeagueService leagueService = dataModule.leagueService;
        GUIModule.SetupText(InfoWindow.NameText, member.nickname);
        GUIModule.SetupText(InfoWindow.PlayerLevel, dataModule.GetGameText("LEAGUE_MEMBER_RANK", member.lv));
        GUIModule.SetTexture(InfoWindow.PlayerIcon, dataModule.partnerService.GetPartnerDataByID(member.partnerId).icon);
        InfoWindow.IsVicePresident = member.leagueMemberClass == LeagueMemberInfo.LeagueMemberClass.VICE_PRESIDENT;

        EventDelegate.Set(InfoWindow.onAppointViceEvent, new EventDelegate(() => Manage(leagueService.AppointVicePresident, member.playerId)));
        EventDelegate.Set(InfoWindow.onDismissViceEvent, new EventDelegate(() => Manage(leagueService.DismissVicePresident, member.playerId)));
        EventDelegate.Set(InfoWindow.onRemoveMemberEvent, new EventDelegate(() => Manage(leagueService.RemoveMember, member.playerId)));
        EventDelegate.Set(InfoWindow.onTransferPresidentEvent, new EventDelegate(() =>
        {
            LeagueService.CanNotDoReasonInLeagueBattle leagueState = leagueService.CanTransgerPresident();
            if (leagueState == LeagueService.CanNotDoReasonInLeagueBattle.NOT_IN_BATTLE)
            {
                Manage(leagueService.TransferPresident, member.playerId);
            }
            else if (LeagueView.Inst != null)
            {
                LeagueView.Inst.ShowCannotDoMessageWhenBattle(leagueState);
            }
        }));
        EventDelegate.Set(InfoWindow.onChatEvent, new EventDelegate(item.OnChatClick));
        InfoWindow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sends the member's change and shows the list again, or the reason it was refused.
    /// </summary>
    private void Manage(Action<int, Action<int>> send, int playerId)
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        send(playerId, errorCode =>
        {
            if (errorCode == 0)
            {
                TeldatiaModuleManager.dataModule.leagueService.GetMemberList(OnGetMemberListReturn);
            }
            else
            {
                LoadingAnimation.Close();
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), errorCode);
                // A refusal may empty the service's cached list, which the rows' manage buttons read: it is fetched again.
                TeldatiaModuleManager.dataModule.leagueService.GetMemberList(OnGetMemberListReturn);
            }
        });
    }

    private void OnLeaveResult(int errorCode)
    {
        LoadingAnimation.Close();
        if (errorCode == 0)
        {
            TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
        }
        else
        {
            MessageWindow.OpenServerError(errorCode);
        }
    }

    public void OnCloseClick()
    {
        // Particles are turned back on when leaving this window.
        LeagueView.Inst.UpdateParticleState(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Editor helper that finds the children by name, as the other league pages do.
    /// </summary>
    [ContextMenu("設定按鈕事件")]
    public void SetupInspector()
    {
        Transform closeTransform = transform.FindChild("BtnClose");
        BtnClose = (closeTransform == null) ? null : closeTransform.GetComponent<UIButton>();
        Transform scrollTransform = transform.FindChild("Scroll View");
        loopScrollView = (scrollTransform == null) ? null : scrollTransform.GetComponent<LoopScrollView>();
        Transform listTransform = transform.FindChild("List");
        DefaultObject = (listTransform == null) ? null : listTransform.gameObject;

        if (BtnClose != null)
        {
            BtnClose.onClick.Clear();
            EventDelegate.Add(BtnClose.onClick, OnCloseClick);
        }

        if (DefaultObject != null)
        {
            DefaultObject.SetActive(false);
            LeagueMemberScrollItem scroll = DefaultObject.GetComponent<LeagueMemberScrollItem>();
            if (scroll == null)
            {
                scroll = DefaultObject.AddComponent<LeagueMemberScrollItem>();
            }
            scroll.SetupInspector();
        }
    }
}
