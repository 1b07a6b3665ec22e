/*
 * Shows one of two unlock-all buttons, with or without a price, according to the GameDataScript on
 * the object tagged GameData, and runs the UnlockAll purchase when clicked. A wait indicator stays
 * up from the click until the purchase callback. Success stores the AllUnlocked flag, logs
 * analytics and raises AllUnlockedEvent. ShowButton should run before a click, since it sets the
 * analytics prefix.
 */
using System;
using UnityEngine;

using Prime31;
using QUADETRA.QUADETRACockpit;
using QUADETRA.QUADETRAExtendedPlayerPrefs;

public class UnlockAllButtonScript : MonoBehaviour {

    public GameObject ButtonPrice;
    public GameObject ButtonNoPrice;

    public GameObject pleaseWait;

    bool withPrice = false;

    #region Event Handlers
    public static event Action AllUnlockedEvent;
    #endregion

    /// <summary>
    /// Null until ShowButton runs; concatenating null then logs just "Clicked".
    /// </summary>
    string buttonType;

    public void ShowButton()
    {
        withPrice = GameObject.FindGameObjectWithTag("GameData").
            GetComponent<GameDataScript>().unlockAllWithPrice;
        buttonType = withPrice ? "UnlockAll_Price_" : "UnlockAll_No_Price_";
        ButtonPrice.SetActive(withPrice);
        ButtonNoPrice.SetActive(!withPrice);
    }

    public void HideButton()
    {
        ButtonPrice.SetActive(false);
        ButtonNoPrice.SetActive(false);
    }

    public void ButtonClicked()
    {
        Cockpit.WillLeaveForActions();
        if (QUADETRA.QUADETRAUtils.Utils.IsOnline)
        {
            pleaseWait.SetActive(true);
            FlurryAnalytics.logEvent(buttonType + "Clicked");

            QUADETRA.POAIAP.IAP.Purchase(IAPProductEnum.UnlockAll,
                (bool success) =>
                {
                    if (success)
                    {
                        AllUnlocked();
                    }
                    // Hidden after failure as well as success.
                    pleaseWait.SetActive(false);
                });
        }
        else
        {
            Cockpit.ShowNoConnectivityDialog(null);
        }
    }

    void AllUnlocked()
    {
        ExtendedPlayerPrefs.SetBool("AllUnlocked", true);
        // Flush runs before AllUnlockedEvent is raised.
        ExtendedPlayerPrefs.Flush();
        FlurryAnalytics.logEvent(buttonType + "IAP_Successful");
        if (AllUnlockedEvent != null)
        {
            AllUnlockedEvent();
        }
    }
}
