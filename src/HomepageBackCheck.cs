/*
 * Handles the back button on the homepage by opening a two-button logout confirmation window, and
 * only the second button's action, returning to the login view, is set.
 */
using UnityEngine;
using System;

public class HomepageBackCheck : BackButtonCheck
{
    protected override void ExecuteClickEvent()
    {
        var data = TeldatiaModuleManager.dataModule;
        string exitMessage = data.GetGameText("EXIT_GAME_MESSAGE");
        Action exitAction = () =>
        {
            TeldatiaModuleManager.guiModule.ChangeViewToLogin();
        };
        // Only the second action is given. It switches to the login view. The first button has a
        // null action.
        NewMessageWindow.TwoButton(data.GetGameText("HOMEPAGE_LOGOUT"), exitMessage, false, null, exitAction, data.GetGameText("HOMEPAGE_CONTINUE"), data.GetGameText("HOMEPAGE_BACK_LOGIN"), false);
    }
}
