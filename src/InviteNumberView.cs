/*
 * Drives the invite-code panel, in which the player enters someone else's code, sees their own
 * code and invite counts, and views rewards earned by invite count. On start it loads a random
 * Live2D character and a message, then draws from cached service data or first requests invite
 * info from the server and draws in the reply callback. Drawing fills the labels, locks or unlocks
 * the code-entry area, and clones one reward item per count-achievement entry. A shared canClick
 * flag, reset by a 0.5-second coroutine, throttles the send button, back, home and every spawned
 * reward item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InviteNumberView : View
{
    #region 綁線欄位-需要從這邊拉工具連結的資源

    [Tooltip("輸入的別人邀請碼")]
    public UILabel InviteCodeOthers;

    [Tooltip("邀請碼輸入處")]
    public UIInput InviteEnter;

    [Tooltip("輸入邀請碼按鈕")]
    public UIButton InviteButton;

    [Tooltip("輸入按鈕上方文字")]
    public UILabel InviteButtonText;

    [Tooltip("輸入邀請碼獎勵")]
    public UISaveData InviteGift;

    [Tooltip("自己的邀請碼")]
    public UILabel InviteCodeSelf;

    [Tooltip("已發送邀請碼人數")]
    public UILabel InviteNumbers;

    [Tooltip("已達成邀請碼獎勵人數")]
    public UILabel InviteSuccessNumbers;

    [Tooltip("人數獎勵列表用的Grid")]
    public UIGrid InviteAchievedGrid;

    [Tooltip("人數獎勵列表用的預載入物件")]
    public GameObject InviteAchievedGiftPrefab;

    [Tooltip("Live2D位置")]
    public GameObject Live2dPosition;

    [Tooltip("Live2D用的AssetId，輸入多組時隨機一位")]
    public string[] Live2DAssetId = { "CharCGLive2D_001" };

    [Tooltip("說話文字")]
    public GameObject[] TipTexts;

    [Tooltip("邀請碼達成說明")]
    public UILabel InviteMessage;


    [Tooltip("邀請碼區域的對位工具：Norvale 版本用")]
    public UITable InviteTable;

    [Tooltip("邀請碼區域的被邀請獎勵區域：Norvale 版本用")]
    public GameObject GiftArea;

    #endregion

    #region private
    /// <summary>
    /// Stays empty in this class; the code actually sent is read straight from InviteEnter.value.
    /// </summary>
    private string enterInviteCode = string.Empty;
    /// <summary>
    /// Shared throttle flag: true means a click may be accepted, and it is managed only through
    /// CanClick and ReleaseClickState.
    /// </summary>
    private bool canClick = true;
    #endregion

    #region override
    protected override IEnumerator OnStart(object param)
    {
        UpdateLive2d();

        GUIModule.SetupText(InviteMessage, dataModule.GetGameText("INVITE_QUESST_MESSAGE"));

        // A null reward list means invite info has not been fetched yet, so the server is asked
        // and drawing waits for OnGetInviteInfoRes; otherwise the cached lists are drawn at once.
        if (dataModule.homepageService.InviteCountAchievedRewardList == null || dataModule.homepageService.InviteCountAchievedRewardList.Count < 0)
        {
            dataModule.homepageService.GetInviteInfo(OnGetInviteInfoRes);
        }
        else
        {
            UpdateInviteInfoData();
            UpdateTip();

            // No request is pending on this path, so the loading overlay is closed here rather
            // than in the callback.
            LoadingAnimation.Close();
        }

        yield break;
    }

    private void OnGetInviteInfoRes(Packet.GetInviteInfoPacketRes resPacket)
    {
        // The overlay is closed whatever the result; on an error code nothing is drawn and the
        // panel keeps its prefab defaults.
        LoadingAnimation.Close();

        if (resPacket.errorCode == NetworkErrorCode.OK)
        {
            UpdateInviteInfoData();
            UpdateTip();
        }
    }

    /// <summary>
    /// 更新所有畫面範圍邀請碼相關的區域
    /// </summary>
    private void UpdateInviteInfoData()
    {
        var homepageService = TeldatiaModuleManager.dataModule.homepageService;

        if (InviteGift != null)
        {
            InviteGift.SetData(homepageService.SetupInvitedRewardList);
        }

        UpdateSomeoneInviteCode();

        GUIModule.SetupText(InviteCodeSelf, dataModule.playerService.inviteCode);

        UpdateInvitedNumber();
        UpdateInvitedSuccessNumber();
        // Each call clones new children under the grid without removing earlier ones, so this runs
        // once per view start.
        UpdateInviteAchievedItems();
    }

    /// <summary>
    /// 更新畫面上方別人邀請碼區域
    /// </summary>
    private void UpdateSomeoneInviteCode()
    {
        var homepageService = TeldatiaModuleManager.dataModule.homepageService;

        // Once a code is on record, the send handler is unsubscribed and the button and input lose
        // their colliders, so no second code can be submitted from this panel; the stored code is
        // shown in both the label and the input.
        if (homepageService.IsAlreadyInputSomeoneInvitedCode())
        {
            if (InviteButton != null)
            {
                EventDelegate.Remove(InviteButton.onClick, OnSendInviteCodeClick);
                InviteButton.SetState(UIButtonColor.State.Disabled, true);
                InviteButton.GetComponent<Collider>().enabled = false;
            }

            if (InviteEnter != null)
            {
                InviteEnter.enabled = false;

                InviteEnter.GetComponent<Collider>().enabled = false;
            }

            GUIModule.SetupText(InviteCodeOthers, homepageService.InvitedSomeoneCode);
            InviteEnter.value = homepageService.InvitedSomeoneCode;
        }
        else
        {
            GUIModule.SetupText(InviteCodeOthers, dataModule.GetGameText("PLEASE_INPUT_INVITE_CODE"));

            if (InviteEnter != null)
            {
                InviteEnter.enabled = true;
            }

            if (InviteButton != null)
            {
                // Re-subscribes the send handler that the locked branch removes, so a later
                // refresh can restore a usable button.
                EventDelegate.Add(InviteButton.onClick, OnSendInviteCodeClick);
                InviteButton.SetState(UIButtonColor.State.Normal, true);
            }
        }
    }

    /// <summary>
    /// 更新畫面上已發送邀請碼次數
    /// </summary>
    private void UpdateInvitedNumber()
    {
        GUIModule.SetupText(InviteNumbers, dataModule.homepageService.InvitedCount.ToString());
    }

    /// <summary>
    /// 更新畫面上已達成邀請碼成功次數
    /// </summary>
    private void UpdateInvitedSuccessNumber()
    {
        GUIModule.SetupText(InviteSuccessNumbers, dataModule.homepageService.InvitedAchievedCount.ToString());
    }

    /// <summary>
    /// 更新畫面上邀請碼已達成列表
    /// </summary>
    private void UpdateInviteAchievedItems()
    {
        // 檢查必要的變數
        if (InviteAchievedGrid == null || InviteAchievedGiftPrefab == null)
        {
            return;
        }

        var homepageService = TeldatiaModuleManager.dataModule.homepageService;

        List<Packet.InviteAchievedReward> achievedRewardList = homepageService.InviteCountAchievedRewardList;

        // Each item is named by its required count zero-padded to two digits, for example 5
        // becomes "05" and 12 stays "12", so name order matches numeric order for counts below
        // 100.
        for (int index = 0; index < achievedRewardList.Count; index++)
        {
            GameObject itemObj = NGUITools.AddChild(InviteAchievedGrid.gameObject, InviteAchievedGiftPrefab);
            itemObj.name = string.Format("{0:00}", achievedRewardList[index].requiredAchievedCount);

            UISaveData sd = itemObj.GetComponent<UISaveData>();
            if (sd != null)
            {
                sd.SetData(achievedRewardList[index]);
            }

            InviteGifts useGift = itemObj.GetComponent<InviteGifts>();

            if (useGift != null)
            {
                // Reward items reuse this view's throttle, so claiming a reward and pressing other
                // buttons share one 0.5-second window.
                useGift.CanClickFunc = CanClick;
            }

            // Clones take the template's active state, so each one is activated explicitly before
            // the template is hidden below.
            itemObj.SetActive(true);
        }

        InviteAchievedGiftPrefab.SetActive(false);
    }

    /// <summary>
    /// 更新說話文字
    /// </summary>
    private void UpdateTip()
    {
        if (TipTexts.Length == 0)
        {
            return;
        }

        // Integer Random.Range excludes the upper bound; with 3 texts the pick is 0, 1 or 2, and
        // only that one stays visible.
        int GetTailsNumber = Random.Range(0, TipTexts.Length);

        for (int index = 0; index < TipTexts.Length; index++)
        {
            TipTexts[index].SetActive(index == GetTailsNumber);
        }
    }

    /// <summary>
    /// 更新Live2D
    /// </summary>
    private void UpdateLive2d()
    {
        if (Live2dPosition == null || Live2DAssetId.Length == 0)
        {
            return;
        }

        // Picks one asset id at random; with the single default entry it is always index 0.
        int randomIndex = Random.Range(0, Live2DAssetId.Length);

        // Loading is asynchronous; if the prefab or the created component is null, the callback
        // returns and no character is shown.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(Live2DAssetId[randomIndex], (GameObject prefab) =>
        {
            if (prefab == null)
            {
                return;
            }

            var live2D = CreateUtils.CreateByPrefab<StoryCharLive2D>(prefab, Live2dPosition.transform, true);
            if (live2D == null)
            {
                return;
            }

            live2D.ShowLive2D(CameraBack.Inst.GetComponent<Camera>());
            live2D.ShowLive2DExpression(StoryEnum.Expression.Default);
        }));
    }

    #endregion

    #region event
    public void OnSendInviteCodeClick()
    {
        if (!CanClick())
        {
            return;
        }

        // 未輸入邀請碼時顯視錯誤訊息
        if (InviteEnter.value == string.Empty || InviteEnter.value.Contains(" ") || InviteEnter.value.Contains("　"))
        {
            NewMessageWindow.Basic(
                  TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                  TeldatiaModuleManager.dataModule.GetGameText("INVITE_NUMBER_NOT_EMPTY"),
                  true
                  );
            return;
        }

        // On success the entry area is refreshed and locked through UpdateSomeoneInviteCode;
        // unknown codes and the player's own code get dedicated messages, and any other error code
        // goes to the generic error window.
        dataModule.homepageService.SendInviteCodeToServer(InviteEnter.value, (Packet.GetInviteRewardPacketRes resPacket) =>
        {
            if (resPacket.errorCode == NetworkErrorCode.OK)
            {
                NewMessageWindow.Basic(
                    string.Empty,
                    dataModule.GetGameText("INPUT_INVITE_SUCCESS_MESSAGE"));

                UpdateSomeoneInviteCode();
            }
            else if (resPacket.errorCode == NetworkErrorCode.REFERRER_CODE_NOT_EXIST)
            {
                NewMessageWindow.Basic(
                  TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                  TeldatiaModuleManager.dataModule.GetGameText("INVITE_ERROR"));
            }
            else if (resPacket.errorCode == NetworkErrorCode.INVITED_MYSELF_MY_OWN)
            {
                NewMessageWindow.Basic(
                  TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                  TeldatiaModuleManager.dataModule.GetGameText("INVITE_IS_MYSELF"));
            }
            else
            {
                NewMessageWindow.ErrorCode(
                  TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                  resPacket.errorCode);
            }
        });
    }

    /// <summary>
    /// The first call in a window returns true and starts the release timer; calls during the next
    /// 0.5 seconds return false. Example: a press at 0 s passes, at 0.3 s is rejected, and at 0.6 s
    /// passes again.
    /// </summary>
    private bool CanClick()
    {
        if (canClick)
        {
            canClick = false;
            StartCoroutine(ReleaseClickState());
            return true;
        }

        return false;
    }

    private IEnumerator ReleaseClickState()
    {
        yield return new WaitForSeconds(0.5f);
        canClick = true;
    }

    /// <summary>
    /// Back is throttled too, so it cannot fire within 0.5 seconds of a send or reward click.
    /// </summary>
    public override void OnBack()
    {
        if (CanClick())
        {
            base.OnBack();
        }
    }

    /// <summary>
    /// Home navigation goes through the same throttle before switching to the homepage view.
    /// </summary>
    public void OnHOmeClick()
    {
        if (CanClick())
        {
            TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
        }
    }
    #endregion
}
