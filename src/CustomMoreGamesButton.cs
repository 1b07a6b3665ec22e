/*
 * More-games button: after the base click handling, it notifies Cockpit that the app is leaving
 * and then opens Android_Link.
 */
using Prime31;
using QUADETRA.QUADETRACockpit;
using UnityEngine;

public class CustomMoreGamesButton : BaseInternetButtonScript
{
    public string Android_Link;
    public string iOS_Link;

    public override void ButtonClicked()
    {
        base.ButtonClicked();
        DoMoreGames();
    }

    void DoMoreGames()
    {
        Cockpit.WillLeaveForActions();
        Application.OpenURL(Android_Link);
    }

}
