/*
 * Lobby panel for one co-battle room, driven by CobattleSystem's room state. OpenView registers
 * the system's broadcast listener, shows the panel, sets labels and buttons for host or guest, and
 * fills member slots. CloseView undoes these steps in reverse. The host is the member at index 0:
 * only the host sees the invite and battle buttons and can switch the room type, and guests get a
 * ready toggle. Broadcast updates arrive through the public Update, PlayerJoin and PlayerExit
 * methods, and each button only forwards to a CobattleSystem send method.
 */
using UnityEngine;
using System.Collections.Generic;
using Packet;
using System.Linq;

public class CobattleBattleAdjustView : MonoBehaviour {

    #region UI

    [SerializeField]
    private UILabel roomTypeText;
    [SerializeField]
    private UIButton changeRoomTypeButton;

    //Mission Title
    [SerializeField]
    private UILabel missionLvText;
    [SerializeField]
    private UITexture bossTexture;
    [SerializeField]
    private UILabel missionNameText;
    [SerializeField]
    private UILabel roomIdText;

    //Buttons
    [SerializeField]
    private UIButton changePartnerButton;
    [SerializeField]
    private UIButton inviteButton;
    [SerializeField]
    private UIButton changeReadyStateButton;
    [SerializeField]
    private UIButton battleButton;

    [SerializeField]
    private List<SingleCobattleRoomMember> roomMemberUIs = new List<SingleCobattleRoomMember>();

    //Windows
    [SerializeField]
    private CobattleEditTeamView cobattleEditTeamUI;
    [SerializeField]
    private CobattleSendInvitationWindow sendInvitationWindow;

    #endregion

    //System
    [SerializeField]
    private CobattleSystem cobattleSystem;

    /// <summary>
    /// EventDelegate.Set replaces any existing delegates, so each button holds exactly one click
    /// handler.
    /// </summary>
    void Start() {
        EventDelegate.Set(changePartnerButton.onClick, OnChangePartnerButtonClicked);
        EventDelegate.Set(inviteButton.onClick, OnInviteButtonClicked);
        EventDelegate.Set(changeReadyStateButton.onClick, OnChangeReadyStsteButtonClicked);
        EventDelegate.Set(battleButton.onClick, OnBattleButtonClicked);
    }

    /// <summary>
    /// Each member goes to the slot matching its own `index`, not its list position, so every index
    /// must be below `roomMemberUIs.Count`.
    /// </summary>
    public void OpenView(int roomId, CobattleSystem.RoomType roomType, CobattleMissionData cobattleMissionData, int myIndex, List<CobattleMember> members) {
        cobattleSystem.SetBroadcastPacketListener();
        gameObject.SetActive(true);
        // SetUI reads the room id, mission data and own index from `cobattleSystem`, so the system
        // must already hold this room's state.
        SetUI(roomType);
        for(int i = 0; i < members.Count; i++) {
            roomMemberUIs[members[i].index].SetMember(members[i]);
        }
    }

    /// <summary>
    /// Removes the listener before the slots are cleared, so no broadcast refills a slot while the
    /// panel is closing.
    /// </summary>
    public void CloseView() {
        cobattleSystem.RemoveBroadcastPacketListener();
        for(int i = 0; i < roomMemberUIs.Count; i++) {
            roomMemberUIs[i].ClearMember();
        }
        gameObject.SetActive(false);
    }

    private void SetUI(CobattleSystem.RoomType roomType) {
        UpdateRoomTypeUI(roomType);
        missionLvText.text = "Lv." + cobattleSystem.COBATTLE_MISSION_DATA.openingLevel;
        missionNameText.text = cobattleSystem.COBATTLE_MISSION_DATA.mission.name;
        roomIdText.text = cobattleSystem.ROOM_ID.ToString();
        bool isHost = (cobattleSystem.MY_INDEX == 0)? true : false;
        //set button show or not
        inviteButton.gameObject.SetActive(isHost);
        battleButton.gameObject.SetActive(isHost);
        // The room-type button stays visible for guests; its click handler is removed so a guest
        // who was host earlier can no longer trigger it.
        if (isHost) { EventDelegate.Set(changeRoomTypeButton.onClick, OnChangeRoomTypeButtonClicked); }
        else { EventDelegate.Remove(changeRoomTypeButton.onClick, OnChangeRoomTypeButtonClicked); }
        changeReadyStateButton.gameObject.SetActive(!isHost);

        //設定出戰隊員按綽可不可以按
        SetChangePartnerButton();
    }

    /// <summary>
    /// A guest who is ready cannot change partner: `isReady` true disables the button. The host can
    /// always change partner. The guest's own entry must be in MEMBERS, or reading `isReady`
    /// throws.
    /// </summary>
    private void SetChangePartnerButton() {
        bool isHost = (cobattleSystem.MY_INDEX == 0) ? true : false;

        if (!isHost) {
            CobattleMember myMemberdata = cobattleSystem.MEMBERS.FirstOrDefault(x => x.index == cobattleSystem.MY_INDEX);
            changePartnerButton.isEnabled = myMemberdata.isReady ? false : true;
        }
        else {
            changePartnerButton.isEnabled = true;
        }
    }

    /// <summary>
    /// Any RoomType other than public or private leaves the label unchanged.
    /// </summary>
    public void UpdateRoomTypeUI(CobattleSystem.RoomType roomType) {
        switch (roomType) {
            case CobattleSystem.RoomType.PublicRoom:
                roomTypeText.text = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_TEAM_TYPE_PUBLIC");
                break;
            case CobattleSystem.RoomType.PrivateRoom:
                roomTypeText.text = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_TEAM_TYPE_PRIVATE");
                break;
        }
    }

    public void UpdateSpecificMemberPartner(int index, long partnerId) {
        // Only the upper bound is checked; a negative index still throws.
        if (index >= roomMemberUIs.Count) { return; }
        roomMemberUIs[index].UpdatePartnerInfo(partnerId);
    }

    public void UpdateSpecificMemberReadyState(int index, bool isReady) {
        if (index >= roomMemberUIs.Count) { return; }
        roomMemberUIs[index].UpdateReadyState(isReady);
        // The partner button is refreshed only when the changed slot is this player's own.
        if (index == cobattleSystem.MY_INDEX) SetChangePartnerButton();
    }

    public void PlayerJoin(CobattleMember newMember) {
        // No bounds check here, unlike the Update methods.
        roomMemberUIs[newMember.index].SetMember(newMember);
    }

    public void PlayerExit(int index) {
        // Index 0 leaving means the host has gone: the slot is not cleared, and the player is
        // shown a notice whose callback returns to the mission list.
        if (index == 0) {
            System.Action closeHostCallback = () => { cobattleSystem.ChangeToCobattleMissionListView(); };
            string title = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_TITLE_TEAM_CLOSED");
            string message = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_TEAM_CLOSED");
            NewMessageWindow.Basic(title, message, false, closeHostCallback, string.Empty, false);
            return;
        }
        roomMemberUIs[index].ClearMember();
    }

    public void CloseCobattleEditTeamUI() { cobattleEditTeamUI.CloseEditTeamUI(); }

    #region Button

    private void OnChangeRoomTypeButtonClicked() {
        cobattleSystem.SendChangeRoomTypePacket();
    }

    private void OnChangePartnerButtonClicked() {
        // The open type is set before opening, so the edit view opens in co-battle mode for this
        // mission.
        cobattleEditTeamUI.SetupOpenType(BattleAdjustSystem.OpenBattleAdjustSystemType.Cobattle);
        cobattleEditTeamUI.OpenEditTeamUI(cobattleSystem.COBATTLE_MISSION_DATA.mission);
    }

    private void OnInviteButtonClicked() {
        sendInvitationWindow.OpenByScene(cobattleSystem.ROOM_ID,
                                         cobattleSystem.COBATTLE_MISSION_DATA.openingLevel,
                                         cobattleSystem.COBATTLE_MISSION_DATA.mission.name);
    }

    private void OnChangeReadyStsteButtonClicked() {
        cobattleSystem.SendChangeReadyStatePacket();
    }

    private void OnBattleButtonClicked() {
        cobattleSystem.SendBattlePacket();
    }

    #endregion
}
