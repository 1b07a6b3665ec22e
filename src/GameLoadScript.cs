/*
 * Runs the loading scene. Awake caps the frame rate, migrates and counts saved settings, restores
 * the volume, hooks Cockpit's progress and initialized events and starts Cockpit's init. Progress
 * updates retarget the loading bar width, which Update eases toward. Initialization shows an
 * interstitial and loads MainMenuScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using QUADETRA.QUADETRAExtendedPlayerPrefs;
using QUADETRA.QUADETRACockpit;
using QUADETRA.QUADETRAUtils;
using UnityEngine.UI;

public class GameLoadScript : MonoBehaviour {
	
    private const float LOADING_BAR_SIZE = 797f;

    [SerializeField]
    private RectTransform loadingBar;

    private Vector2 startSize;
    private Vector2 endSize;
    /// <summary>
    /// Starts at 1 so Update leaves the bar alone until the first progress report.
    /// </summary>
    private float lerpTime = 1.0f;
	
	void Awake () {
		Application.targetFrameRate = 60;

		TransferPlayerPrefs();
		
		AudioListener.volume = ExtendedPlayerPrefs.GetFloat("SoundOn", AudioListener.volume);

        // Handlers are attached before the first Cockpit.Instance access so they are in place when
        // init begins.
        Cockpit.OnInitialized += Cockpit_OnInitialized;
        Cockpit.OnProgress += Cockpit_OnProgress;

        Cockpit cockpit = Cockpit.Instance; // Start the game init

        startSize = new Vector3(0, loadingBar.sizeDelta.y);
        endSize = new Vector3(0, loadingBar.sizeDelta.y);
	}

    void Start() {
            
    }

    void Cockpit_OnProgress(int arg1, string arg2) {
        lerpTime = 0f;
        startSize = loadingBar.sizeDelta;
        // Progress is read as a percentage of the full 797 width, so 50 gives 398.5, eased in from
        // the current width.
        endSize = new Vector3(((float)arg1 / 100) * LOADING_BAR_SIZE, loadingBar.sizeDelta.y);
    }

    void Cockpit_OnInitialized() {
        AdsManager.Instance.ShowInterstitial(QUADETRAScreenType.Loading);
        SceneManager.LoadScene("MainMenuScene");
    }

    void TransferPlayerPrefs() {
        // SessionNumber stops at 2: the first launch stores 1, the second stores 2, and later ones
        // leave it.
        if (ExtendedPlayerPrefs.GetInt("SessionNumber", 0) < 2) {
            int tempInt = ExtendedPlayerPrefs.GetInt("SessionNumber", 0);
            tempInt++;
            ExtendedPlayerPrefs.SetInt("SessionNumber", tempInt);
            ExtendedPlayerPrefs.Flush();
        }
        // Copies values from SecurePlayerPrefs once; the flag is set last and flushed with the
        // copies so later launches skip this.
        if (!ExtendedPlayerPrefs.GetBool("TransferedPrefs", false)) {
            ExtendedPlayerPrefs.SetInt("HighScore", SecurePlayerPrefs.GetInt("HighScore", 0, "SECURE_PREFS_PASSWORD"));
            
            if (SecurePlayerPrefs.GetInt("AdsFree", 0, "SECURE_PREFS_PASSWORD") == 1) {
                Cockpit.AdsFreeAcquired();
            }
            ExtendedPlayerPrefs.SetInt("FacebookGameCounter", SecurePlayerPrefs.GetInt("FacebookGameCounter", 0, "SECURE_PREFS_PASSWORD"));
            ExtendedPlayerPrefs.SetInt("LastFacebookHighScore", SecurePlayerPrefs.GetInt("LastFacebookHighScore", 0, "SECURE_PREFS_PASSWORD"));
            ExtendedPlayerPrefs.SetInt("CoinDoubler", SecurePlayerPrefs.GetInt("CoinnDoubler", 0, "SECURE_PREFS_PASSWORD"));

            ExtendedPlayerPrefs.SetBool("TransferedPrefs", true);
            ExtendedPlayerPrefs.Flush();
        }

        if (!ExtendedPlayerPrefs.GetBool("TransferedPrefs2", false)) {
            ExtendedPlayerPrefs.SetInt("SkrillexRules", PlayerPrefs.GetInt("SkrillexRules", 0));
            ExtendedPlayerPrefs.SetInt("BringMeTheBarizon", PlayerPrefs.GetInt("BringMeTheBarizon", 1));

            ExtendedPlayerPrefs.SetBool("TransferedPrefs2", true);
            ExtendedPlayerPrefs.Flush();
        }
    }
	
	void Update () {
        if (lerpTime < 1.0f) {
            // Unscaled time keeps the bar moving at any time scale, and the factor of 8 finishes
            // an ease in 0.125 s.
            lerpTime += Time.unscaledDeltaTime * 8.0f;
            loadingBar.sizeDelta = Vector2.Lerp(startSize, endSize, lerpTime);
        }
	}
}
