/*
 * Drives the remove-ads button. The button is visible only when the game is not ads free and the
 * device is online, and clicking it starts the RemoveAds store purchase. Static events bracket the
 * purchase: OnRemoveAdsStarted fires before it and OnRemoveAdsPurchased fires with the result. On
 * success, Cockpit records the ads-free state and the visibility check runs again.
 */
using System;
using Prime31;
using QUADETRA.QUADETRACockpit;
using UnityEngine;

public class RemoveAdsDialogButton : BaseInternetButtonScript
{

    #region EventHandlers
    public static event Action<bool> OnRemoveAdsPurchased;
    public static event Action OnRemoveAdsStarted;
    #endregion

    public void SetRemoveAdsXButton()
    {
        if (!Cockpit.AdsFree && QUADETRA.QUADETRAUtils.Utils.IsOnline)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    protected override void ButtonClickAction()
    {
        Cockpit.WillLeaveForActions();
        PurchaseRemoveAds();
    }

    void PurchaseRemoveAds()
    {
        if (QUADETRA.QUADETRAUtils.Utils.IsOnline)
        {
            if (OnRemoveAdsStarted != null)
            {
                OnRemoveAdsStarted();
            }

            QUADETRA.POAIAP.IAP.Purchase(IAPProductEnum.RemoveAds, 
                (bool success) => 
                {
                    if (success)
                    {
                        Cockpit.AdsFreeAcquired();
                        SetRemoveAdsXButton();
                    }
                    if (OnRemoveAdsPurchased != null)
                    {
                        OnRemoveAdsPurchased(success);
                    }
                });
        }
        else
        {
            // Offline clicks show Cockpit's no-connectivity dialog and raise neither event.
            Cockpit.ShowNoConnectivityDialog(null);
        }
    }
}
