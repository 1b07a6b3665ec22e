/*
 * Runs the diamond shop screen. Start fixes which buttons are visible and sets the analytics
 * prefix. BuyDiamonds turns a diamond amount into a product and starts a store purchase, and the
 * purchase callback credits the diamonds, logs an analytics event and calls the prefs backup. A
 * finished rewarded video also credits diamonds while the shop is enabled. Static events announce
 * purchase start, purchase end and shop close, and crediting goes through the DBarScript on the
 * object tagged DBar, which must exist in the scene.
 */
using System;
using Prime31;
using UnityEngine;
using UnityEngine.UI;

public class ShopScript : MonoBehaviour
{
    public GameObject shop1Button1;
    public GameObject shop1Button2;
    public GameObject shop1Button3;
    public GameObject shop1Button4;

    public GameObject shop2Button2;

    public GameObject shop3Button1;
    public GameObject shop3Button2;
    public GameObject shop3Button3;

    /// <summary>
    /// Prefix for analytics event names; it is empty until Start runs SetABTestGroup and Shop1
    /// afterwards.
    /// </summary>
    string shopName = string.Empty;

    /// <summary>
    /// These static events are shared by every ShopScript instance. Each is null-checked before
    /// raising, because invoking an event with no handlers throws.
    /// </summary>
    public static event System.Action BuyDiamondsClickedEvent;
    public static event System.Action BuyDiamondsFinishedEvent;
    public static event System.Action ShopClosedEvent;

    void Start()
    {
        SetABTestGroup();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps exactly one handler while enabled. A
    /// disabled shop grants nothing, and re-enabling does not double the reward.
    /// </summary>
    void OnEnable()
    {
        RewardedVideoScript.RewardedVideoFinishedEvent += HandleRewardedVideoFinishedEvent;
    }

    void OnDisable()
    {
        RewardedVideoScript.RewardedVideoFinishedEvent -= HandleRewardedVideoFinishedEvent;
    }

    /// <summary>
    /// Grants a flat 50 diamonds whatever the bool argument carries.
    /// </summary>
    void HandleRewardedVideoFinishedEvent(bool obj)
    {
        GameObject.FindGameObjectWithTag("DBar").GetComponent<DBarScript>().AddDiamonds(50);
    }

    /// <summary>
    /// Always shows the four first-group buttons and hides the other four, so only the Shop1 layout
    /// is reachable.
    /// </summary>
    void SetABTestGroup()
    {
        shop1Button1.SetActive(true);
        shop1Button2.SetActive(true);
        shop1Button3.SetActive(true);
        shop1Button4.SetActive(true);

        shop2Button2.SetActive(false);

        shop3Button1.SetActive(false);
        shop3Button2.SetActive(false);
        shop3Button3.SetActive(false);

        shopName = "Shop1";

    }

    /// <summary>
    /// The amount must be one DiamondToIAP maps. Any other amount comes back as RemoveAds, which
    /// acts as the not-found result, so the method returns before any leave notice or purchase.
    /// </summary>
    public void BuyDiamonds(int amount)
    {
        IAPProductEnum productType = DiamondToIAP(amount);
        if (productType == IAPProductEnum.RemoveAds)
        {
            return;
        }

        // Runs before the connectivity check, so offline attempts send it too.
        QUADETRA.QUADETRACockpit.Cockpit.WillLeaveForActions();
        if (QUADETRA.QUADETRAUtils.Utils.IsOnline)
        {
            if (BuyDiamondsClickedEvent != null)
            {
                BuyDiamondsClickedEvent();
            }
            // productType is captured by the lambda, so the credited pack matches the one
            // purchased even if BuyDiamonds runs again before this callback.
            QUADETRA.POAIAP.IAP.Purchase(productType, (bool success) => 
                {
                    if (success)
                    {
                        AddDiamondsForIAP(productType);
                        SBDXPrefsBackup.Backup();
                    }
                    // Raised after both success and failure, so each Clicked event gets a matching
                    // Finished event once the callback runs.
                    if (BuyDiamondsFinishedEvent != null)
                    {
                        BuyDiamondsFinishedEvent();
                    }
                });
        }
        else
        {
            QUADETRA.QUADETRACockpit.Cockpit.ShowNoConnectivityDialog(null);
        }
    }

    /// <summary>
    /// For example, 3000 gives Diamonds3000, while 2500 falls to default and gives RemoveAds; the
    /// 100002 case yields Diamonds10000More.
    /// </summary>
    IAPProductEnum DiamondToIAP(int type)
    {
        switch (type)
        {
            case 1000:
                return IAPProductEnum.Diamonds1000;

            case 1500:
                return IAPProductEnum.Diamonds1500;

            case 4000:
                return IAPProductEnum.Diamonds4000;

            case 100002:
                return IAPProductEnum.Diamonds10000More;

            case 3000:
                return IAPProductEnum.Diamonds3000;

            case 5000:
                return IAPProductEnum.Diamonds5000;

            case 10000:
                return IAPProductEnum.Diamonds10000;

            case 20000:
                return IAPProductEnum.Diamonds20000;

            default:
                return IAPProductEnum.RemoveAds;
        }
    }

    /// <summary>
    /// Each pack adds its amount and logs shopName plus an item index; for example, Diamonds5000
    /// adds 5000 and logs Shop1_Item3_Purchased. Diamonds10000More adds 10000 like Diamonds10000
    /// but logs Item7, and products without a case do nothing.
    /// </summary>
    void AddDiamondsForIAP(IAPProductEnum type)
    {
        switch (type)
        {
            case IAPProductEnum.Diamonds1000:
                GameObject.FindGameObjectWithTag("DBar").
                    GetComponent<DBarScript>().AddDiamonds(1000);
                FlurryAnalytics.logEvent(shopName + "_Item1_Purchased");
                break;

            case IAPProductEnum.Diamonds3000:
                GameObject.FindGameObjectWithTag("DBar").
                    GetComponent<DBarScript>().AddDiamonds(3000);
                FlurryAnalytics.logEvent(shopName + "_Item2_Purchased");
                break;

            case IAPProductEnum.Diamonds5000:
                GameObject.FindGameObjectWithTag("DBar").
                    GetComponent<DBarScript>().AddDiamonds(5000);
                FlurryAnalytics.logEvent(shopName + "_Item3_Purchased");
                break;

            case IAPProductEnum.Diamonds10000:
                GameObject.FindGameObjectWithTag("DBar").
                    GetComponent<DBarScript>().AddDiamonds(10000);
                FlurryAnalytics.logEvent(shopName + "_Item4_Purchased");
                break;

            case IAPProductEnum.Diamonds1500:
                GameObject.FindGameObjectWithTag("DBar").
                    GetComponent<DBarScript>().AddDiamonds(1500);
                FlurryAnalytics.logEvent(shopName + "_Item5_Purchased");
                break;

            case IAPProductEnum.Diamonds4000:
                GameObject.FindGameObjectWithTag("DBar").
                    GetComponent<DBarScript>().AddDiamonds(4000);
                FlurryAnalytics.logEvent(shopName + "_Item6_Purchased");
                break;

            case IAPProductEnum.Diamonds10000More:
                GameObject.FindGameObjectWithTag("DBar").
                    GetComponent<DBarScript>().AddDiamonds(10000);
                FlurryAnalytics.logEvent(shopName + "_Item7_Purchased");
                break;

            case IAPProductEnum.Diamonds20000:
                GameObject.FindGameObjectWithTag("DBar").
                    GetComponent<DBarScript>().AddDiamonds(20000);
                FlurryAnalytics.logEvent(shopName + "_Item8_Purchased");
                break;
        }
    }

    /// <summary>
    /// ShopClosedEvent is raised while the object is still active. Deactivation then runs
    /// OnDisable, which drops the rewarded-video subscription.
    /// </summary>
    public void CloseShop()
    {
        if (ShopClosedEvent != null)
        {
            ShopClosedEvent();
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs an Image on this object; true sets it black and false sets it white.
    /// </summary>
    public void SetBackGroundToBlack(bool state)
    {
        GetComponent<Image>().color = state ? Color.black : Color.white;
    }

}
