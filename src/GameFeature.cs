using UnityEngine;

public class GameFeature : MonoBehaviour {

    /// <summary>
    /// Data holder for a cross-promoted game; the fields' meaning depends on the platform.
    /// </summary>
    public Sprite GameFeatureSprite;

    [Header("url for Android / appid for iOS")]
    public string Link; // url for Android OR appid for iOS
    [Header("packagename for Android / appscheme for iOS")]
    public string AppAddress; // packagename for Android OR  appscheme for iOS
}
