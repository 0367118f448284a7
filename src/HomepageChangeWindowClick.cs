/*
 * Maps a home-page button to the window or view it opens. The inspector picks an
 * enumHomepageButton value, and on each NGUI OnClick, SetupEnumClick turns that value into one
 * Action. That Action runs first, followed by any EventDelegates wired in the inspector. Each
 * Action calls a static window opener or a guiModule view switch; the travel-store Action first
 * asks the store service whether that store is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HomepageChangeWindowClick : MonoBehaviour
{
    enum enumHomepageButton
    {
        None = 0,
        Mail,
        DailyGift,
        NormalMission,
        DailyMission,
        ActivityMission,
        PartnerSystem,
        BagSystem,
        Cobattle,
        Friend,
        TeamUp,
        Kacha,
        TravelStore,
    }
    [SerializeField]
    [Tooltip("選擇點擊後顯示的內容")]
    private enumHomepageButton homepageSelect;

    /// <summary>
    /// Set by whoever uses this button. ReleaseClickState passes false to it and does nothing when
    /// it is unset.
    /// </summary>
    public Func<bool, bool> SetClickState;

    [Tooltip("透過介面拖曳的方式設定點擊後顯示的內容")]
    public List<EventDelegate> onButtonClick = new List<EventDelegate>();
    /// <summary>
    /// Rebuilt from homepageSelect on every click and left null when no mapping applies.
    /// </summary>
    private Action onEnumEvent;

    void SetupEnumClick()
    {
        // None, and any value not listed, leave no enum action, so only the onButtonClick
        // delegates run.
        switch (homepageSelect)
        {
            case enumHomepageButton.None:
                onEnumEvent = null;
                break;
            case enumHomepageButton.Mail:
                onEnumEvent = OnMailClick;
                break;
            case enumHomepageButton.DailyGift:
                onEnumEvent = OnDailyRewardClick;
                break;
            case enumHomepageButton.NormalMission:
                onEnumEvent = OnNormalMissionClick;
                break;
            case enumHomepageButton.DailyMission:
                onEnumEvent = OnDailyMissionClick;
                break;
            case enumHomepageButton.ActivityMission:
                onEnumEvent = OnActivityMissionClick;
                break;
            case enumHomepageButton.PartnerSystem:
                onEnumEvent = OnPartnerSystemClick;
                break;
            case enumHomepageButton.BagSystem:
                onEnumEvent = OnBagSystemClick;
                break;
            case enumHomepageButton.Friend:
                onEnumEvent = OnFriendSystemClick;
                break;
            case enumHomepageButton.TeamUp:
                onEnumEvent = OnTeamUpClick;
                break;
            case enumHomepageButton.Cobattle:
                onEnumEvent = OnCobattleClick;
                break;
            case enumHomepageButton.Kacha:
                onEnumEvent = OnKachaClick;
                break;
            case enumHomepageButton.TravelStore:
                onEnumEvent = OnTravelStoreClick;
                break;
            default:
                onEnumEvent = null;
                break;
        }
    } 

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// 當button被按下的時候，依照選擇的類型動作
    /// </summary>
    void OnClick()
    {
        // The mapping is redone on every click, so a homepageSelect changed at runtime takes
        // effect on the next press.
        SetupEnumClick();
        if (onEnumEvent != null)
        {
            onEnumEvent();
        }
        
        // These run after the enum action, whether or not one existed.
        if (onButtonClick.Count > 0)
        {
            EventDelegate.Execute(onButtonClick);
        }
    }
    /// <summary>
    /// 當關閉視窗的時候將Detault Setting將flag取消掉。
    /// </summary>
    void ReleaseClickState()
    {
        if (SetClickState == null)
            return;

        SetClickState(false);
    }

    #region Action
    void OnMailClick()
    {
        MailWindow.OpenByResources();
    }

    void OnDailyRewardClick()
    {
        DailyRewardWindow.OpenByResources();
    }

    void OnNormalMissionClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem(null);
    }

    void OnDailyMissionClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToDailyMission();
    }

    void OnActivityMissionClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToActivityMission();
    }

    void OnPartnerSystemClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystem();
    }

    void OnBagSystemClick()
    {
        BagWindow.OpenByResources(null);
    }

    void OnFriendSystemClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToFriendSystem();
    }

    void OnTeamUpClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToTeamUpSystem();
    }

    void OnCobattleClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToCobattleUIView();
    }

    void OnKachaClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToKachaSystem();
    }

    void OnTravelStoreClick()
    {
        // 確認是否開放旅商
        bool isOpened = TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen();
        // When the store is closed, the click does nothing and gives no feedback.
        if (isOpened)
        {
            TeldatiaModuleManager.guiModule.ChangeViewToStorePane(Packet.Store.StoreType.Travel);
        }
    }

    #endregion
}
