/*
 * Renders one league as a scroll-list row and lets the player send or withdraw a request to join
 * it. Show casts its argument to LeagueInfo, keeps it in infoData and fills the labels; both click
 * handlers and both reply handlers read infoData, so Show must run before any button is pressed.
 * Joining first checks locally whether the league is full, then asks leagueService. A successful
 * reply calls Show again, which rereads the pending state from leagueService and swaps the apply
 * and cancel buttons. Each request opens a loading animation that its reply handler closes.
 */
using UnityEngine;
using System;
using Packet;


public class LeagueInfoScrollItem : ScrollItem
{
    #region Inspector 
    [Tooltip( "聯盟等級" )]
    public UILabel Level;
    
    [Tooltip( "名稱" )]
    public UILabel Name;
    
    [Tooltip( "ID" )]
    public UILabel ID;
    
    [Tooltip( "人數" )]
    public UILabel Amount;
    
    [Tooltip( "盟主名" )]
    public UILabel PresidentName;
    
    [Tooltip( "盟主等級" )]
    public UILabel PresidentLevel;
    
    [Tooltip( "簡介" )]
    public UILabel Description;

    [Tooltip( "申請按鈕" )]
    public UIButton AskJoin;
    
    [Tooltip( "取消按鈕" )]
    public UIButton CancelJoin;
    
    [Tooltip( "申請中特效" )]
    public GameObject Asking;

    GameObject title;
    GameObject info;

    [ContextMenu("建立連結")]
    public void SetupInspector()
    {
        // Editor menu command that finds children by fixed names under "Title" and "Info". A
        // renamed child makes FindChild return null, and the chained call then throws.
        title = base.transform.FindChild( "Title" ).gameObject;
        Level = title.transform.FindChild( "LvText" ).GetComponent<UILabel>();
        Name = title.transform.FindChild( "NameText" ).GetComponent<UILabel>();
        ID = title.transform.FindChild( "IDText" ).GetComponent<UILabel>();
        Amount = title.transform.FindChild( "NumberText" ).GetComponent<UILabel>();

        info = base.transform.FindChild( "Info" ).gameObject;
        PresidentName = info.transform.FindChild( "NameText" ).GetComponent<UILabel>();
        PresidentLevel = info.transform.FindChild( "LvText" ).GetComponent<UILabel>();
        Description = info.transform.FindChild( "InfoText" ).GetComponent<UILabel>();
        AskJoin = info.transform.FindChild("BtnApply").GetComponent<UIButton>();
        CancelJoin = info.transform.FindChild("BtnNo").GetComponent<UIButton>();
        Asking = info.transform.FindChild( "ApplyImg" ).gameObject;

        // Clearing onClick before adding keeps repeated runs of the menu command from stacking
        // duplicate handlers. A missing button is logged and skipped.
        Action<UIButton, EventDelegate.Callback> setButtonClick = ( btn, clickEvent ) =>
        {
            if( btn == null )
            {
                TeldatiaDebug.LogError( "Button miss " );
                return;
            }
            btn.onClick.Clear();
            EventDelegate.Add( btn.onClick, clickEvent );
        };

        setButtonClick( AskJoin, OnApplyClick );
        setButtonClick( CancelJoin, OnCancelClick );
    }

    #endregion


    /// <summary>
    /// 顯示的資訊
    /// </summary>
    LeagueInfo infoData;


    /// <summary>
    /// 開啟
    /// </summary>
    /// <param name="obj"></param>
    override protected void Show( object obj )
    {
        var service = TeldatiaModuleManager.dataModule;
        // The cast throws if the list passes anything other than LeagueInfo.
        infoData = (LeagueInfo)obj;
        GUIModule.SetupText( Level, service.GetGameText( "LEAGUE_LEVEL_FORMAT", infoData.lv ) );
        GUIModule.SetupText( Name, infoData.name );
        GUIModule.SetupText( ID, service.GetGameText( "LEAGUE_ID_FORMAT", infoData.id ) );
        // The member cap comes from the level table. For example, 18 members in a league whose
        // level allows 20 fills LEAGUE_MEMBER_COUNT with 18 and 20.
        LeagueLevelData leagueLevly = service.leagueService.GetLevelData( infoData.lv );
        GUIModule.SetupText( Amount, service.GetGameText( "LEAGUE_MEMBER_COUNT", infoData.memberCount, leagueLevly.members ) );
        GUIModule.SetupText( PresidentName, infoData.presidentName );
        GUIModule.SetupText( PresidentLevel, service.GetGameText( "LEAGUE_MEMBER_RANK", infoData.presidentLv ) );
        GUIModule.SetupText( Description, infoData.description );

        // The pending state comes from leagueService rather than infoData, so calling Show after a
        // reply shows the service's current state. Only one of apply and cancel is visible, and
        // the asking effect appears together with cancel.
        bool isAskJoin = TeldatiaModuleManager.dataModule.leagueService.IsAlreadyAskJoin( infoData.id );
        AskJoin.gameObject.SetActive(!isAskJoin);
        CancelJoin.gameObject.SetActive( isAskJoin );
        Asking.SetActive( isAskJoin );
    }

    /// <summary>
    /// 申請點擊
    /// </summary>
    public void OnApplyClick()
    {
        LeagueLevelData leagueLevly = TeldatiaModuleManager.dataModule.leagueService.GetLevelData( infoData.lv );

        // The league counts as full only when the count equals the cap. At 20 of 20 no request is
        // sent, and JoinMemberMax goes through the same handler as a server reply.
        if( infoData.memberCount == leagueLevly.members )
        {
            OnApplyReturn( (int)LeagueService.ErrorCodeNumber.JoinMemberMax );
            return;
        }

        // OnApplyReturn closes this animation on every path.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        TeldatiaModuleManager.dataModule.leagueService.AskForJoin( infoData.id, OnApplyReturn );
    }

    /// <summary>
    /// 向聯盟申請加入傳回
    /// </summary>
    /// <param name="errorCode">錯誤碼</param>
    void OnApplyReturn( int errorCode )
    {

        if( errorCode == 0 )
        {
            // Redrawing switches the row to its cancel state.
            Show( infoData );
            LoadingAnimation.Close();
            return;
        }

        var service = TeldatiaModuleManager.dataModule;
        switch( errorCode )
        {
            case (int)LeagueService.ErrorCodeNumber.JoinAskMax:
                FloatingMessage.OpenByResources( service.GetGameText( "LEAGUE_ASK_JOIN_MAX" ) );
                break;
            case (int)LeagueService.ErrorCodeNumber.JoinAlreadyHave:
                NewMessageWindow.Basic( service.GetGameText( "LEAGUE_TITLE_MESSAGE" ), service.GetGameText( "LEAGUE_ALREADY_JOIN" ), false, ()=>{
					TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
				});
                break;
            case (int)LeagueService.ErrorCodeNumber.JoinMemberMax:
                NewMessageWindow.Basic( service.GetGameText( "LEAGUE_TITLE_MESSAGE" ), service.GetGameText( "LEAGUE_JOIN_MEMBER_MAX" ), false, ()=>{
                    // Runs after the player dismisses the message. It sets the shown count to the
                    // cap, so the row reads 20 of 20 without fetching the league again.
                    LeagueLevelData leagueLevly = TeldatiaModuleManager.dataModule.leagueService.GetLevelData( infoData.lv );
                    infoData.memberCount = leagueLevly.members;
                    GUIModule.SetupText( Amount, TeldatiaModuleManager.dataModule.GetGameText( "LEAGUE_MEMBER_COUNT", infoData.memberCount, leagueLevly.members ) );
                });
                break;
            case (int)LeagueService.ErrorCodeNumber.JoinNotFound:
                NewMessageWindow.Basic(service.GetGameText("LEAGUE_TITLE_MESSAGE"), service.GetGameText("LEAGUE_NOT_EXIST"),false, ()=>{
                    // The league is gone, so the whole join window is closed through its Inst.
                    LeagueJoinWindow.Inst.OnCloseClick();
                });
                break;
            default:
                // Codes without their own case show the number and then return to the homepage.
                NewMessageWindow.ErrorCode(service.GetGameText("LEAGUE_TITLE_MESSAGE"), errorCode, false, ()=>{
                    TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
                });
                break;
               
        }
        // Every failure case ends here. The message-window callbacks run later, after the player
        // dismisses them.
        LoadingAnimation.Close();
    }

    /// <summary>
    /// 取消按鈕點擊
    /// </summary>
    public void OnCancelClick()
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        // OnCancelReturn closes the loading animation on every path.
        TeldatiaModuleManager.dataModule.leagueService.CancelForJoin(infoData.id, OnCancelReturn);
    }

    /// <summary>
    /// 傳回
    /// </summary>
    /// <param name="errorCode"></param>
    void OnCancelReturn(int errorCode)
    {
        if (errorCode == 0)
        {
            Show(infoData);
            LoadingAnimation.Close();
            return;
        }

        // Only CancelJoinNotFound shows a message. Any other nonzero code just closes the loading
        // animation and leaves the row as it was.
        if (errorCode == (int)LeagueService.ErrorCodeNumber.CancelJoinNotFound)
        {
            var service = TeldatiaModuleManager.dataModule;
            NewMessageWindow.Basic( service.GetGameText( "LEAGUE_TITLE_MESSAGE" ), service.GetGameText( "LEAGUE_NOT_EXIST" ), false, () =>
            {
                LeagueJoinWindow.Inst.OnCloseClick();
            } );
        }

        LoadingAnimation.Close();
    }
}
