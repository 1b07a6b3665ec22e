/*
 * Shows a diamond and a "+ amount" label, or hides both.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusLabelScript : MonoBehaviour {
	
    public GameObject diamond;
	
	public void ActivateLabel(int bonusAmount, bool special) {
		diamond.SetActive(true);
        GetComponent<Text>().enabled = true;
        GetComponent<Text>().text = "+ " + bonusAmount.ToString();
        // Example: 2500 normal lands at (-270, -28); 12000 special lands at (-260, -155).
        GetComponent<RectTransform>().anchoredPosition = new Vector3((bonusAmount < 10000) ? -270 : -260, (special) ? -155 : -28, 0.0F);
	}
	
	public void DisableLabel() {
		diamond.SetActive(false);
        GetComponent<Text>().enabled = false;
	}
}
