/*
 * Builds one row per sender in the friend service's gift list who is still found among the
 * player's friends, and shows the empty hint when no row was built. Tapping a row calls
 * SendReceiveFriendGiftPacket, which lets only one request be pending at a time. Its reply adds
 * friend points on success, removes the friend from the gift list on success or error, and
 * rebuilds every row through UpdateGiftList. giftUIs holds the rows of the latest build so the
 * next build can destroy them.
 */
using System.Collections.Generic;
using UnityEngine;
using Packet;

/// <summary>
/// The gifts page of the friend system: one row per friend who sent a gift; tapping a row takes
/// the gift (friend points, ADD_FRIEND_POINT_GIFT each) and removes the row.
/// </summary>
public class ReceiveFriendGiftController : MonoBehaviour
{
    [SerializeField] private UIGrid giftGrid;
    [SerializeField] private SingleFriendGiftUIControl giftItemPrefab;
    [SerializeField] private GameObject nothingHint;

    /// <summary>
    /// Rows made by the latest UpdateGiftList; each call destroys and replaces them all.
    /// </summary>
    private readonly List<SingleFriendGiftUIControl> giftUIs = new List<SingleFriendGiftUIControl>();
    /// <summary>
    /// Set before a request is sent and cleared only in its reply callback, so taps made while a
    /// reply is pending are ignored.
    /// </summary>
    private bool isSending;

    public void OpenReceiveFriendGift()
    {
        gameObject.SetActive(true);
        UpdateGiftList();
    }

    public void CloseReceiveFriendGift()
    {
        gameObject.SetActive(false);
    }

    public void UpdateGiftList()
    {
        foreach (SingleFriendGiftUIControl ui in giftUIs)
        {
            if (ui != null)
            {
                // Rows already destroyed elsewhere compare equal to null in Unity, so they are
                // skipped rather than destroyed twice.
                ui.DestroyMe();
            }
        }
        giftUIs.Clear();

        List<int> giftFriendIdxs = TeldatiaModuleManager.dataModule.friendService.GiftFriendIDXs;
        if (giftItemPrefab != null)
        {
            // The template is hidden so it never shows as a row of its own; each clone is switched
            // on below.
            giftItemPrefab.gameObject.SetActive(false);
            foreach (int friendIdx in giftFriendIdxs)
            {
                // Gift senders who are not found among the player's friends get no row and do not
                // count against the empty hint.
                if (TeldatiaModuleManager.dataModule.friendService.GetMyFriendDataByIDX(friendIdx) == null)
                {
                    continue;
                }
                GameObject go = NGUITools.AddChild(giftGrid.gameObject, giftItemPrefab.gameObject);
                go.SetActive(true);
                SingleFriendGiftUIControl ui = go.GetComponent<SingleFriendGiftUIControl>();
                ui.SetFriendIDX(friendIdx, this);
                giftUIs.Add(ui);
            }
        }

        if (nothingHint != null)
        {
            // When giftItemPrefab is missing, no rows are built, so the hint shows.
            nothingHint.SetActive(giftUIs.Count == 0);
        }
        if (giftGrid != null)
        {
            giftGrid.Reposition();
        }
    }

    /// <summary>
    /// Takes the gift of this friend.
    /// </summary>
    public void SendReceiveFriendGiftPacket(int friendIdx)
    {
        if (isSending)
        {
            return;
        }
        isSending = true;

        ReceiveFriendGiftPacket packet = new ReceiveFriendGiftPacket();
        packet.id = friendIdx;
        View.SendPacketToServer<ReceiveFriendGiftPacketRes>(packet, (resPacket) =>
        {
            isSending = false;
            IFriendService friendService = TeldatiaModuleManager.dataModule.friendService;
            if (resPacket.errorCode == 0)
            {
                // The parameter is cast to int, so a value of 5.0 adds 5 points.
                TeldatiaModuleManager.dataModule.playerService.FriendPoint += (int)ParameterData.Find(ParameterEnum.ADD_FRIEND_POINT_GIFT);
                friendService.RemoveFriendFromGiftList(friendIdx);
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_RECEIVE_GIFT"));
            }
            else
            {
                // The gift is gone on the server (taken, or the friend left): drop the row.
                friendService.RemoveFriendFromGiftList(friendIdx);
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_UNKNOWN_ERROR"));
            }
            // Runs after either outcome, so the removed friend's row disappears.
            UpdateGiftList();
        });
    }
}
