/*
 * Sends a room invitation as chat messages and shows the cooldown on the send button. OpenByScene
 * builds the message from the room id, mission level and name, and presets the league and friend
 * toggles from membership and friend count. It also caches the time module and co-battle service
 * that Update reads every frame, so it has to run before the window is active. Sending always
 * posts to the global channel, and, as the toggles allow, to the league channel and privately to
 * each friend. Each successful reply pushes the service's next allowed send time to 10000 past the
 * current server time.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Packet;

public class CobattleSendInvitationWindow : FrontView
{
  private string invitationMessage;
  private bool isSendToLeague;
  private bool isSendToOnlineFriend;

  private ITimeModule timeModule;
  private ICobattleService cobattleService;

  [SerializeField]
  private UIToggle toggleSendToLeague;
  [SerializeField]
  private UIToggle toggleSendToOnlineFriend;
  [SerializeField]
  private UILabel buttonText;
  [SerializeField]
  private UIButton sendInvitationButton;
  // Use this for initialization
  void Start()
  {
    EventDelegate.Set(toggleSendToLeague.onChange, OnToggle);
    EventDelegate.Set(toggleSendToOnlineFriend.onChange, OnToggle);
    EventDelegate.Set(sendInvitationButton.onClick, OnSendInvitationButtonClick);
  }

  void Update()
  {
    // A value of 0 or below means no cooldown, and the button's enabled state is left unchanged.
    if (cobattleService.nextCanSendInvitationTime <= 0)
    {
      buttonText.text = "發送邀請";
    }
    else
    {
      // Converts the server-time deadline to local time and subtracts now; only the span's Seconds
      // component is read below.
      TimeSpan timeSpan = timeModule.ConvertToLocalTime(cobattleService.nextCanSendInvitationTime) - timeModule.Now;
      if (timeSpan.Seconds > 0)
      {
        buttonText.text = string.Format("發送邀請({0})", timeSpan.Seconds);
      }
      else
      {
        buttonText.text = "發送邀請";
      }
      // Example: 7 seconds remaining shows the caption with 7 and keeps the button disabled; at
      // zero or below, the plain caption returns and the button is enabled.
      sendInvitationButton.isEnabled = timeSpan.Seconds <= 0;
    }
  }

  public void OpenByScene(int roomId, int missionLv, string missionName)
  {
    // The league toggle starts on only if the player has joined a league; the friend toggle starts
    // on only if any friends exist.
    isSendToLeague = TeldatiaModuleManager.dataModule.leagueService.IsAlreadyJoin() ? true : false;
    toggleSendToLeague.value = isSendToLeague;
    isSendToOnlineFriend = TeldatiaModuleManager.dataModule.friendService.Friends.Count > 0 ? true : false;
    toggleSendToOnlineFriend.value = isSendToOnlineFriend;
    invitationMessage = string.Format("隊伍[{0}]，LV{1}{2}已開啟，徵求騎士團長一起參與討伐！", roomId, missionLv, missionName);
    timeModule = TeldatiaModuleManager.timeModule;
    cobattleService = TeldatiaModuleManager.dataModule.cobattleService;
    Open();
  }

  private void OnToggle()
  {
    // A toggle cannot be turned on when its target is unavailable; it is forced back off and its
    // flag is cleared.
    if (UIToggle.current == toggleSendToLeague)
    {

      if (!TeldatiaModuleManager.dataModule.leagueService.IsAlreadyJoin())
      {
        isSendToLeague = false;
        toggleSendToLeague.value = false;
        return;
      }

      isSendToLeague = toggleSendToLeague.value;
    }
    else if (UIToggle.current == toggleSendToOnlineFriend)
    {

      if (TeldatiaModuleManager.dataModule.friendService.Friends.Count <= 0)
      {
        isSendToOnlineFriend = false;
        toggleSendToOnlineFriend.value = false;
        return;
      }

      isSendToOnlineFriend = toggleSendToOnlineFriend.value;
    }
  }

  private void OnSendInvitationButtonClick()
  {

    View.SendPacketToServer<ChatSendMessagePacketRes>(new ChatSendMessagePacket()
    {
      chatChannelType = ChatChannelType.GLOBAL,
      message = invitationMessage
    },
    packetRes =>
    {
      if (packetRes.errorCode == 0)
      {
        // Cooldown is set only on a zero error code, measured from the current time converted to
        // server time.
        cobattleService.nextCanSendInvitationTime = timeModule.ConvertToServerTime(timeModule.Now) + 10000;
      }
    });

    if (isSendToLeague)
    {
      View.SendPacketToServer<ChatSendMessagePacketRes>(new ChatSendMessagePacket()
      {
        chatChannelType = ChatChannelType.LEAGUE,
        message = invitationMessage
      },
      packetRes =>
      {
        if (packetRes.errorCode == 0)
        {
          cobattleService.nextCanSendInvitationTime = timeModule.ConvertToServerTime(timeModule.Now) + 10000;
        }
      });
    }

    // Sends one private message per entry in friendService.Friends; every successful reply resets
    // the same cooldown.
    if (isSendToOnlineFriend)
    {
      List<Friend> friends = TeldatiaModuleManager.dataModule.friendService.Friends;
      foreach (var friend in friends)
      {
        View.SendPacketToServer<ChatSendMessagePacketRes>(new ChatSendMessagePacket()
        {
          chatChannelType = ChatChannelType.PRIVATE,
          targetId = friend.id,
          message = invitationMessage
        },
        packetRes =>
        {
          if (packetRes.errorCode == 0)
          {
            cobattleService.nextCanSendInvitationTime = timeModule.ConvertToServerTime(timeModule.Now) + 10000;
          }
        });
      }
    }
  }
}
