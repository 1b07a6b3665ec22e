/*
 * Animates a popup in and out with DOTween. ShowPopup activates the object, fades the background
 * to half opacity over 0.37 s, then bounces the message to scale 2 over 1 s. ClosePopup shrinks
 * the message to scale 0 while fading the background out over 0.37 s, then deactivates the object.
 * After a close, the next show therefore grows the message from 0 to 2.
 */
using System.Linq;
using DG.Tweening;
using Prime31;
using UnityEngine;
using UnityEngine.UI;

public class NewVersionPopup : MonoBehaviour
{
    public RectTransform popupMessageTransform;
    public Image background;

    Sequence fadeInSeq;
    Sequence fadeOutSeq;
    
    public void ShowPopup()
    {
        gameObject.SetActive(true);
        FadePopupIn();
    }

    public void ClosePopup()
    {
        FadePopupOut();
    }

    void FadePopupIn()
    {
        fadeInSeq = DOTween.Sequence();
        fadeInSeq.
            Append(background.DOFade(0.5f, 0.37f)).
            Append(popupMessageTransform.DOScale(2f, 1f).SetEase(Ease.OutBounce));
    }

    void FadePopupOut()
    {
        fadeOutSeq = DOTween.Sequence();
        fadeOutSeq.
            Append(popupMessageTransform.DOScale(0f, 0.37f).SetEase(Ease.Linear)).
            Join(background.DOFade(0f, 0.37f)).
            OnComplete(() => 
                {
                    gameObject.SetActive(false);
                });
    }
}
