/*
 * Runs a tutorial step that asks the player to pick a nickname. Launch checks the tutorial service
 * flag, shows a transparent loading mask and gets the window asynchronously. The window's
 * OpenByScene closes the mask, seeds the label with the current nickname, and shows the rename
 * panel either at once or after a dialogue group plays. The random-name and input handlers keep
 * newNickname current. The confirm handler validates it and, when it is accepted, sends the change
 * request; the result callback completes the tutorial, refreshes the homepage nickname, reports
 * tracking and destroys the window.
 */
using Packet;
using UnityEngine;

public class ChangeNameTutorialWindow : FrontView
{
    public UILabel ChangeNickname;

    public UIInput ChangeNicknameInput;

    public GameObject changeNameWindow;

    /// <summary>
    /// Nickname the confirm button submits; both the random-name button and input edits overwrite
    /// it.
    /// </summary>
    private string newNickname = string.Empty;

    /// <summary>
    /// A value of zero or below skips the dialogue and shows the rename panel at once.
    /// </summary>
    [Tooltip("劇情對白")]
    public int actGroup;

    ITutorialService tutorialService;

    #region 實作 FrontView 事件

    // Use this for initialization
    void Start()
    {
    }
    #endregion 實作 FrontView 事件

    public static bool Launch()
    {
        ITutorialService tutorialService = TeldatiaModuleManager.dataModule.tutorialService;
        if (tutorialService.isChangeNameTutorial)
        {
            LoadingAnimation.Open(LoadingAnimationType.TransparentMask);
            GetFrontView<ChangeNameTutorialWindow>(delegate (ChangeNameTutorialWindow window)
            {
               window.OpenByScene();
            });
            // True tells the caller that the tutorial took over; false means nothing was opened.
            return true;
        }

        return false;
    }

    void OpenByScene()
    {
        LoadingAnimation.Close();
        IPlayerService playerService = TeldatiaModuleManager.dataModule.playerService;
        ChangeNickname.text = playerService.Nickname;
        newNickname = ChangeNickname.text;
        // Hidden first so that it appears only after any dialogue has finished.
        changeNameWindow.SetActive(false);
        if(actGroup>0)
        {
            TutorialTeacher.OpenByResources(actGroup, () =>
            {
                changeNameWindow.SetActive(true);
            });  
        }
        else
        {
            changeNameWindow.SetActive(true);    
        }
       
    }

    public void OnRandomNicknameClick()
    {
        var newChangeNickname = AccountInfoManager.GetRandomName();
        newNickname = newChangeNickname;
        if (ChangeNickname != null)
        {
            GUIModule.SetupText(ChangeNickname, newChangeNickname);
        }

        if (ChangeNicknameInput != null)
        {
            ChangeNicknameInput.value = newChangeNickname;
        }
    }

    public void OnNicknameInputChange()
    {
        if (ChangeNicknameInput != null)
        {
            newNickname = ChangeNicknameInput.value;
        }
    }

    public void OnChangeNicknameClick()
    {
        var resultCode = AccountInfoManager.CheckNicknameRule(newNickname);
        // Result 0 and any code not listed below do nothing: no message is shown and no request is
        // sent.
        switch (resultCode)
        {
            case 0:
                //不可改成原本的暱稱
                break;
            case 1:
                LoadingAnimation.Open(LoadingAnimationType.NoMask);
                AccountInfoManager.SendChangeNicknamePacket(newNickname, ChangeNicknameResult);
                break;
            case -1:
                //禁名
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null,
                    TeldatiaModuleManager.dataModule.GetGameText("NICKNAME_HAS_BAN_WORD"));
                break;
            case -2:
                //暱稱過長
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null,
                    TeldatiaModuleManager.dataModule.GetGameText("NICKNAME_TOO_LONG"));
                break;
        }
    }

    public void ChangeNicknameResult(bool bSuccess)
    {
        // bSuccess is not read; the tutorial is completed and the window destroyed either way.
        LoadingAnimation.Close();
        TeldatiaModuleManager.dataModule.tutorialService.CompleteChangeNameTutorial();
        HomepageManager.manager.homepageView.HomepagePlayerInfoPane.UpdateNickname();
        //新增修改暱稱後追蹤
        TrackingSdkManager.Inst.TrackingSetupNickname();
        Destroy(gameObject);
    }
}
