/*
 * Fades a tutorial overlay through Animator triggers. FadeOutTut fires its trigger only after
 * FadeInTut has run, since that call sets both hashes. Otherwise it makes the Image fully
 * transparent directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutScript : MonoBehaviour
{

    int fadeInHash;
    int fadeOutHash;

    bool activated = false;

    public void FadeInTut()
    {
        activated = true;
        fadeInHash = Animator.StringToHash("FadeIn");
        fadeOutHash = Animator.StringToHash("FadeOut");
        GetComponent<Animator>().SetTrigger(fadeInHash);
    }

    public void FadeOutTut()
    {
        if (activated)
        {
            GetComponent<Animator>().SetTrigger(fadeOutHash);
        }
        else
        {
            GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
    }

}
