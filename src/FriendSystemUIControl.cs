/*
 * One View holds a controller for each page. Every switch first closes all pages, then records the
 * tag, opens that page and lights the matching tab mark, so only one page is open at a time. The
 * Facebook reward windows open over the invite page and, when they finish, refresh it only if it
 * is still the page shown.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The friend system view (FriendSystemUI): one page at a time of the friend list, the search,
/// the invitations received, the gifts received and the Facebook invite page; plus the Facebook
/// reward windows. The page shown first may be given as the view's parameter.
/// </summary>
public class FriendSystemUIControl : View
{
    /// <summary>
    /// These values also index tagSelectedMarks, so their order must match the marks set on the
    /// component.
    /// </summary>
    public enum FriendFunctionTagEnum
    {
        friendList = 0,
        searchFriend = 1,
        invitation = 2,
        receiveGift = 3,
        fbInvite = 4,
    }

    [SerializeField] private FriendListController friendListController;
    [SerializeField] private SearchFriendController searchFriendController;
    [SerializeField] private FriendInvitationController friendInvitationController;
    [SerializeField] private ReceiveFriendGiftController receiveFriendGiftController;
    [SerializeField] private FBInviteController fbInviteController;
    [SerializeField] private FBInviteRewardController fbInviteRewardController;

    [Tooltip("頁籤按鈕的選取標記，依 FriendFunctionTagEnum 排列")]
    [SerializeField] private GameObject[] tagSelectedMarks;

    public FriendFunctionTagEnum CurrentFunction { get; private set; }

    protected override IEnumerator OnStart(object param)
    {
        FriendFunctionTagEnum tag = FriendFunctionTagEnum.friendList;
        // The parameter may arrive as the enum or as a plain int; anything else, including null,
        // opens the friend list.
        if (param is FriendFunctionTagEnum)
        {
            tag = (FriendFunctionTagEnum)param;
        }
        else if (param is int)
        {
            // An int outside the enum is cast without a check, so it opens no page and lights no
            // mark.
            tag = (FriendFunctionTagEnum)(int)param;
        }

        SwitchFriendFunction(tag);
        // The loading animation is closed after the first page is opened.
        LoadingAnimation.Close();
        yield break;
    }

    /// <summary>
    /// Closes the page shown and opens the page of the tag.
    /// </summary>
    public void SwitchFriendFunction(FriendFunctionTagEnum tag)
    {
        // Every page controller is optional, and a missing one is skipped both when closing and
        // when opening.
        if (friendListController != null) friendListController.CloseFriendList();
        if (searchFriendController != null) searchFriendController.CloseSearchFriend();
        if (friendInvitationController != null) friendInvitationController.CloseFriendInvitation();
        if (receiveFriendGiftController != null) receiveFriendGiftController.CloseReceiveFriendGift();
        if (fbInviteController != null) fbInviteController.Close();

        // Recorded for UpdateFBInviteState, which refreshes the invite page only while it is the
        // current page.
        CurrentFunction = tag;
        switch (tag)
        {
            case FriendFunctionTagEnum.friendList:
                if (friendListController != null) friendListController.OpenFriendList();
                break;
            case FriendFunctionTagEnum.searchFriend:
                if (searchFriendController != null) searchFriendController.OpenSearchFriend();
                break;
            case FriendFunctionTagEnum.invitation:
                if (friendInvitationController != null) friendInvitationController.OpenFriendInvitation();
                break;
            case FriendFunctionTagEnum.receiveGift:
                if (receiveFriendGiftController != null) receiveFriendGiftController.OpenReceiveFriendGift();
                break;
            case FriendFunctionTagEnum.fbInvite:
                // Only the invite page is given the view itself.
                if (fbInviteController != null) fbInviteController.Open(this);
                break;
        }

        if (tagSelectedMarks != null)
        {
            for (int i = 0; i < tagSelectedMarks.Length; i++)
            {
                if (tagSelectedMarks[i] != null)
                {
                    // Marks are lit by position, so the mark at the tag's number is lit, such as
                    // index 3 for receiveGift.
                    tagSelectedMarks[i].SetActive(i == (int)tag);
                }
            }
        }
    }

    /// <summary>Reference by UI.</summary>
    public void OnFriendListClick() { SwitchFriendFunction(FriendFunctionTagEnum.friendList); }

    /// <summary>Reference by UI.</summary>
    public void OnSearchFriendClick() { SwitchFriendFunction(FriendFunctionTagEnum.searchFriend); }

    /// <summary>Reference by UI.</summary>
    public void OnInvitationClick() { SwitchFriendFunction(FriendFunctionTagEnum.invitation); }

    /// <summary>Reference by UI.</summary>
    public void OnReceiveGiftClick() { SwitchFriendFunction(FriendFunctionTagEnum.receiveGift); }

    /// <summary>
    /// The Facebook button: the invite page.
    /// </summary>
    public void OnFBInviteClick()
    {
        SwitchFriendFunction(FriendFunctionTagEnum.fbInvite);
    }

    public void OnFbInviteRewardClick()
    {
        if (fbInviteRewardController != null)
        {
            // Each reward window gets UpdateFBInviteState as its callback.
            fbInviteRewardController.OpenInviteReward(UpdateFBInviteState);
        }
    }

    public void OnFbInviteLevelRewardClick()
    {
        if (fbInviteRewardController != null)
        {
            fbInviteRewardController.OpenLevelReward(UpdateFBInviteState);
        }
    }

    public void OnFbInviteNewRewardClick()
    {
        if (fbInviteRewardController != null)
        {
            fbInviteRewardController.OpenNewReward(UpdateFBInviteState);
        }
    }

    private void UpdateFBInviteState()
    {
        // A reward window that closes after the player has moved to another page changes nothing.
        if (fbInviteController != null && CurrentFunction == FriendFunctionTagEnum.fbInvite)
        {
            fbInviteController.UpdateState();
        }
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnHomeClick()
    {
        // Leaves the friend view through the GUI module's change to the homepage.
        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
    }
}
