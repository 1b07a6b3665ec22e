/*
 * Pops the object to full scale in 0.2 s and back to zero in 0.3 s, then reschedules itself after
 * a random 1 to 5 s, so pulses never overlap.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class SparkleScript : MonoBehaviour
{
    void Start()
    {
        float timer = UnityEngine.Random.Range(1f, 5f);
        Invoke("Sparkle", timer);
    }

    void Sparkle()
    {
        float timer = UnityEngine.Random.Range(1f, 5f);
        transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f).OnComplete(
            () => transform.DOScale(new Vector3(0f, 0f, 0f), 0.3f));
        Invoke("Sparkle", timer);
    }
}
