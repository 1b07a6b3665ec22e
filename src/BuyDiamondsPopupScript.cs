/*
 * Offers 1000 diamonds when a continue can't be afforded. The dialog pauses the game, a refusal
 * ends the scene, and acceptance runs the store purchase. On success the purchase credits the
 * diamonds, takes the continue price from the balance and resumes play through releaseManager. A
 * failed purchase or a missing connection also ends the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31;
using QUADETRA.QUADETRACockpit;
using QUADETRA.POAIAP;
using QUADETRA.QUADETRANative;
using QUADETRA.QUADETRAUtils;

public class BuyDiamondsPopupScript : MonoBehaviour {

    public GameObject pleaseWait;
    public ContinueStripScript continueStripScript;
    public LineMovementScript releaseManager;

    public void ShowPopup() {
        Cockpit.WillLeaveForActions();
        // Game time is frozen while the dialog is open, and the callback restores it before acting
        // on the answer.
        Time.timeScale = 0.0f;
        DialogManager.Instance.Dialog("Not Enough Diamonds!", "Get 1000 for just US $1.99 ?", "No thanks", "Sure!", (clickedBtnId) => {
            Time.timeScale = 1.0f;
            switch (clickedBtnId) {
                // Button ids arrive as strings, and any other id only restores the time scale.
                case "0":
                    releaseManager.EndScene();
                    break;
                case "1":
                    BuyDiamonds();
                    break;
            }
        });
    }

    public void BuyDiamonds() {
        Time.timeScale = 1.0f;
        Cockpit.WillLeaveForActions();
        if (Utils.IsOnline) {
            pleaseWait.SetActive(true);
            IAP.Purchase(IAPProductEnum.Diamonds1000, (success) => {
                if (success) {
                    DoContinue();
                    SBDXPrefsBackup.Backup();
                } else {
                    pleaseWait.SetActive(false);
                    releaseManager.EndScene();
                }
            });
        } else {
            Cockpit.ShowNoConnectivityDialog(releaseManager.EndScene);
        }
    }

    private void DoContinue() {
        Time.timeScale = 1.0f;
        // AddDiamonds saves the +1000 first, so the read below already includes it: a balance of
        // 20 with a price of 145 ends at 875.
        GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().AddDiamonds(1000);

        int skrillexRulesValue = QUADETRA.QUADETRAExtendedPlayerPrefs.ExtendedPlayerPrefs.GetInt("SkrillexRules", 0);
        int price = continueStripScript.GetCurrContinuePrice();
        skrillexRulesValue -= price;
        QUADETRA.QUADETRAExtendedPlayerPrefs.ExtendedPlayerPrefs.SetInt("SkrillexRules", skrillexRulesValue);


        GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().UpdateDiamondAmount();
        FlurryAnalytics.logEvent("Not_Enough_Diamonds_Purchased", false);
        releaseManager.Continue();
    }
}
