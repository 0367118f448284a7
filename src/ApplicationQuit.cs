/*
 * Checks the Escape key each frame and, on a press, opens a two-button message about leaving the
 * game. Only the OnOKPressed action calls Application.Quit; the other callback passed is null.
 */
using System;
using UnityEngine;

public class ApplicationQuit : MonoBehaviour {
    void Start() {

    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            DataModule dataModule = TeldatiaModuleManager.dataModule;
            String win_msg = dataModule.GetGameText("LEAVE_GAME_MESSAGE");
            System.Action OnOKPressed = () => {
                Application.Quit();
            };

            NewMessageWindow.TwoButton(dataModule.GetGameText("LEAVE_GAME_TITLE"), win_msg, false, null, OnOKPressed, dataModule.GetGameText("LEAVE_GAME_CONTINUE"), dataModule.GetGameText("LEAVE_GAME_LEAVE"));
        }
    }
}
