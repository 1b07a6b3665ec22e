/*
 * Chooses the picture and target of a more-games button. It features the first listed app that is
 * not already installed, or falls back to a default sprite that opens a store listing. Awake sets
 * the default state, Generate picks a feature starting from index 0, and ButtonClicked acts on
 * whatever _selected holds, but only when the device is online.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using QUADETRA.QUADETRACockpit;
using QUADETRA.QUADETRAUtils;
using QUADETRA.QUADETRAProductUtils;



public class MoreGamesFeaturing : MonoBehaviour {

    public Image TargetImage;

    [Range(0, 1)]
    public float ChanceForGameFeature;

    public GameFeature[] iOSGameFeatures,
                AndroidGameFeatures;

    public Sprite DefaultMoreGamesSprite;

    /// <summary>
    /// Index into the feature array, or -1 while the default sprite is shown.
    /// </summary>
    private int _selected;

    private void Awake()
    {
        MakeDefault();
    }

    public void ButtonClicked()
    {
        if (Utils.IsOnline)
        {
            ClickAndroid();
        }
    }

    public void Generate(bool makeDefault = false)
    {
        // Selection starts again at the first feature before the installed apps are checked.
        _selected = 0;
        MakeAndroid();
    }


    private void MakeIOS()
    {
        if (isAppExistsOnDevice(iOSGameFeatures[_selected].AppAddress))
        {
            bool nextAppFound = false;
            for (int i = 0; i < iOSGameFeatures.Length; ++i)
            {
                if (!isAppExistsOnDevice(iOSGameFeatures[i].AppAddress))
                {
                    nextAppFound = true;
                    _selected = i;
                    break;
                }
            }

            if (!nextAppFound)
            {
                MakeDefault();
            }
        }

        if (_selected >= 0)
        {
            TargetImage.sprite = iOSGameFeatures[_selected].GameFeatureSprite;
        }
    }

    private void MakeAndroid()
    {
        // If the current feature's app is installed, the loop scans from index 0 for the first app
        // that is not. If every app is installed, MakeDefault sets _selected to -1. Example: with
        // three features where only the first app is installed, _selected becomes 1.
        if (isAppExistsOnDevice(AndroidGameFeatures[_selected].AppAddress))
        {
            bool nextAppFound = false;
            for (int i = 0; i < AndroidGameFeatures.Length; ++i)
            {
                if (!isAppExistsOnDevice(AndroidGameFeatures[i].AppAddress))
                {
                    nextAppFound = true;
                    _selected = i;
                    break;
                }
            }

            if (!nextAppFound)
            {
                MakeDefault();
            }
        }

        // Skipped after MakeDefault, because -1 would be out of range for the array.
        if (_selected >= 0)
        {
            TargetImage.sprite = AndroidGameFeatures[_selected].GameFeatureSprite;
        }
    }

    private void MakeDefault()
    {
        _selected = -1;
        TargetImage.sprite = DefaultMoreGamesSprite;
    }


    private void ClickIOS()
    {
        if (_selected == -1)
        {
            ShowMoreGames();
        }
        else if(_selected >= 0 && _selected < iOSGameFeatures.Length)
        {
            ProductUtils.ShowProductView(iOSGameFeatures[_selected].Link);
        }
    }

    /// <summary>
    /// A value of -1 opens the store listing, and a valid index opens that feature's link.
    /// WillLeaveForActions is called before the app is left.
    /// </summary>
    private void ClickAndroid()
    {
        if (_selected == -1)
        {
            Cockpit.WillLeaveForActions();
            ShowMoreGames();
        }
        else if (_selected >= 0 && _selected < AndroidGameFeatures.Length)
        {
            Cockpit.WillLeaveForActions();
            Application.OpenURL(AndroidGameFeatures[_selected].Link);
        }
    }


    private bool isAppExistsOnDevice(string appAddress)
    {
        bool appExists = ProductUtils.IsProductExist(appAddress);
        return appExists;
    }


    private void ShowMoreGames()
    {
        if (Utils.IsOnline)
        {
            Cockpit.WillLeaveForActions();
            Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
        }
    }
}
