/*
 * Shows and hides the settings panel and arranges its remove-ads, restore and sound nodes
 * according to whether the game is ads free. ActivateSettings applies the ads-free arrangement
 * instantly. DoRemoveAdsAnimation instead hides the remove-ads node and slides the other two
 * sideways with tweens, and only while the panel is active.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class SettingsScript : MonoBehaviour
{
    public RectTransform removeAdsTransform;
    public RectTransform restoreIAPTransform;
    public RectTransform soundNodeTransform;

    Sequence removeAdsAnimationSeq;

    /// <summary>
    /// Set only by ActivateSettings and DisableSettings, and checked before animating.
    /// </summary>
    bool isActive = false;

    public void ActivateSettings()
    {
        isActive = true;
        gameObject.SetActive(true);
        SetRemoveAds();
    }

    public void DisableSettings()
    {
        isActive = false;
        gameObject.SetActive(false);
    }


    public void DoRemoveAdsAnimation()
    {
        if (!isActive)
        {
            return;
        }
        // Takes 0.74 s: remove-ads shrinks over 0.37 s and is deactivated, then the other two
        // nodes slide together over another 0.37 s.
        removeAdsAnimationSeq = DOTween.Sequence();
        removeAdsAnimationSeq.
            Append(removeAdsTransform.DOScale(0, 0.37f)).
            AppendCallback(() => { removeAdsTransform.gameObject.SetActive(false); });
        removeAdsAnimationSeq.
            Append(restoreIAPTransform.DOLocalMoveX(-200f, 0.37f));
        removeAdsAnimationSeq.
            Join(soundNodeTransform.DOLocalMoveX(200f, 0.37f));
    }

    void SetRemoveAds()
    {
        if (QUADETRA.QUADETRACockpit.Cockpit.AdsFree)
        {
            removeAdsTransform.gameObject.SetActive(false);
            restoreIAPTransform.anchoredPosition = new Vector2(-200, 500);
            soundNodeTransform.anchoredPosition = new Vector2(200, 500);
        }
    }

}
