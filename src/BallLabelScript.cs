/*
 * Writes either an unlocked-of-total count, such as "3/10", or a fixed swipe prompt into the Text
 * on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class BallLabelScript : MonoBehaviour 
{
    public void SetLabelToBallsUnlocked(int ballsTotal, int ballsUnlocked){
        GetComponent<Text>().text = ballsUnlocked + "/" + ballsTotal;
    }

    public void SetLabelToSwipe(){
        GetComponent<Text>().text = "SWIPE TO SELECT";
    }
}
