using System;
using System.Collections.Generic;
using UnityEngine;
using Packet;

/// <summary>
/// The member list of the league view: fetched each time the page opens and shown in a loop
/// scroll of LeagueMemberScrollItem rows. The rows' leave and disband buttons come here for the
/// confirmation; after leaving or disbanding the player goes back to the homepage.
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
