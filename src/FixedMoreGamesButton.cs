/*
 * More-games button. Awake shows the Android banner sprite, and a click runs the base handling,
 * notifies Cockpit of leaving, then opens Android_Link.
 */
using UnityEngine;
using UnityEngine.UI;

using Prime31;
using QUADETRA.QUADETRACockpit;

public class FixedMoreGamesButton : BaseInternetButtonScript
{
    [SerializeField]
    private Image _fixedMGImage;
    public Sprite AndroidMGBanner;
    public Sprite iOSMGBanner;

    public string Android_Link;
    public string iOS_Link;

    void Awake()
    {
        _fixedMGImage.sprite = AndroidMGBanner;
    }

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
