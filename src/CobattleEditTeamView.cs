/*
 * Co-battle variant of team editing. On confirm it requires at least one slot holding a partner
 * the player owns, and shows an error message otherwise. It sends the first owned partner in slot
 * order to CobattleSystem and closes. OnHome leaves the team and opens the homepage once the exit
 * completes.
 */
using UnityEngine;
using Packet;
using System.Linq;

public class CobattleEditTeamView : EditTeamUI {

    [SerializeField]
    private CobattleSystem cobattleSystem;

    //Button Callback (For EditTeamUI)

    public override void OnConfirmEditButtonClickedToDo() {
        IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;

        //檢查是否組隊至少存在一名夥伴
        bool isMemberEmpty = true;
        // Stops at the first slot whose partner id the partner service owns.
        for (int i = 0; i < teamMemberUIs.Count; i++) {
            if (partnerService.GetMyPartnerByID(teamMemberUIs[i].PARTNER_ID) != null) {
                isMemberEmpty = false;
                break;
            }
        }

        if (isMemberEmpty) {
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, "", TeldatiaModuleManager.dataModule.GetGameText("EDITTRAMUI_CANNOT_EMPTY"), null, "", null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
            return;
        }

        //傳送更換package
        long partnerId = teamMemberUIs
                                .Where(x => partnerService.GetMyPartnerByID(x.PARTNER_ID) != null)
                                .Select(x => x.PARTNER_ID).ToList()[0];
        cobattleSystem.SendChangePartnerPacket(partnerId);
        CloseEditTeamUI();
    }

    public void OnBack() {
        CloseEditTeamUI();
    }

    public void OnHome() {
        System.Action changePartnerDoneCallback = () => {
            TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
        };
        // The homepage opens from the exit callback, after the exit request finishes.
        cobattleSystem.SendExitTeam(changePartnerDoneCallback);
    }
}
