/*
 * Flies one diamond sprite from a random spot near the start to just below and left of the end,
 * growing then shrinking, and deactivates it when the flight ends.
 */
using UnityEngine;
using DG.Tweening;

public class DiamondCollectScript : MonoBehaviour {

    private Sequence collectSequence;

    public void StartTween(Vector3 startPosition, Vector3 endPosition) {
        collectSequence = DOTween.Sequence();
        collectSequence.OnComplete(KillObject);

        // Random horizontal spread between -100 and 100 so the burst fans out.
        int tempX = UnityEngine.Random.Range(100, -100);
        transform.position = new Vector3(startPosition.x + tempX, startPosition.y, startPosition.z);

        transform.localScale = Vector3.zero;

        float targetScale = UnityEngine.Random.Range(0.5f, 1.0f);

        collectSequence.Append(transform.DOMove(new Vector3(endPosition.x - 70, endPosition.y - 70, endPosition.z), 0.5f, false));
        // The 0.2 s grow is followed by a 0.3 s shrink outside the sequence, which ends together
        // with the 0.5 s move.
        collectSequence.Join(transform.DOScale(new Vector3(targetScale, targetScale, targetScale), 0.2f).OnComplete(() => {
                            transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.3f);
                        }));
    }

    void OnEnable() {

    }

    private void KillObject() {
        this.gameObject.SetActive(false);   
    }
}
