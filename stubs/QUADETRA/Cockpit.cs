// Stand-in for the vendor SDK's core (QUADETRA.QUADETRACockpit): Cockpit starts the SDK over a
// few frames (progress through OnProgress, then OnInitialized) and keeps the ads-free state;
// AdsManager is the ad service (interstitials, banner, rewarded video), which shows nothing
// once ads are removed and records each ad it shows as a log line.
using System;
using UnityEngine;
using QUADETRA.QUADETRAExtendedPlayerPrefs;
using QUADETRA.QUADETRANative;
using QUADETRA.QUADETRAUtils;

namespace QUADETRA.QUADETRACockpit
{
	public enum QUADETRAScreenType
	{
		Loading
	}

	public class Cockpit : MonoBehaviour
	{
		private const string ADS_FREE_KEY = "AdsFree";
		private const int FRAMES_PER_STEP = 6;
		private static readonly string[] initSteps = { "Settings", "Ads", "Billing", "Services" };

		private static Cockpit instance;

		public static event Action<int, string> OnProgress;
		public static event Action OnInitialized;

		private int frames;
		private int step;

		static Cockpit()
		{
			Engine.Resetting += () => {
				instance = null;
				OnProgress = null;
				OnInitialized = null;
			};
		}

		/// <summary>
		/// Touching it the first time creates the Cockpit, which starts the SDK's init.
		/// </summary>
		public static Cockpit Instance {
			get {
				if (instance == null) {
					GameObject go = new GameObject("Cockpit");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<Cockpit>();
					Debug.Log("Cockpit: init started");
				}
				return instance;
			}
		}

		public static bool AdsFree {
			get { return ExtendedPlayerPrefs.GetBool(ADS_FREE_KEY, false); }
		}

		public static void AdsFreeAcquired()
		{
			ExtendedPlayerPrefs.SetBool(ADS_FREE_KEY, true);
			ExtendedPlayerPrefs.Flush();
			AdsManager.Instance.HideBanner();
			Debug.Log("Cockpit: ads free acquired");
		}

		public static void WillLeaveForActions()
		{
			Debug.Log("Cockpit: will leave for actions");
		}

		public static void ShowNoConnectivityDialog(Action onClose)
		{
			DialogManager.Instance.Dialog("No Internet Connection", "Please check your internet connection and try again.", "OK", null, (result) => {
				if (onClose != null) {
					onClose();
				}
			});
		}

		// One init step every few frames: 25, 50, 75, 100 percent, then initialized.
		void Update()
		{
			if (step > initSteps.Length) {
				return;
			}
			frames++;
			if (frames % FRAMES_PER_STEP != 0) {
				return;
			}
			if (step < initSteps.Length) {
				if (OnProgress != null) {
					OnProgress((step + 1) * 100 / initSteps.Length, initSteps[step]);
				}
			} else {
				Debug.Log("Cockpit: initialized");
				if (OnInitialized != null) {
					OnInitialized();
				}
			}
			step++;
		}
	}

	public class AdsManager : SyncObject<AdsManager>, IAdsProvider
	{
		private bool bannerShowing;

		public void ShowInterstitial(POPs pop)
		{
			if (Cockpit.AdsFree) {
				return;
			}
			Debug.Log("Ads: interstitial " + pop);
		}

		public void ShowInterstitial(QUADETRAScreenType screen)
		{
			if (Cockpit.AdsFree) {
				return;
			}
			Debug.Log("Ads: interstitial " + screen);
		}

		/// <summary>
		/// An interstitial is always loaded while ads are on.
		/// </summary>
		public bool HasInterstitial(POPs pop)
		{
			return !Cockpit.AdsFree;
		}

		/// <summary>
		/// The stand-in's interstitial closes as soon as it is shown.
		/// </summary>
		public bool AdIsShowing()
		{
			return false;
		}

		public void ShowBanner()
		{
			if (Cockpit.AdsFree || bannerShowing) {
				return;
			}
			bannerShowing = true;
			Debug.Log("Ads: banner shown");
		}

		public void HideBanner()
		{
			if (!bannerShowing) {
				return;
			}
			bannerShowing = false;
			Debug.Log("Ads: banner hidden");
		}

		public bool isBannerShowing()
		{
			return bannerShowing;
		}

		/// <summary>
		/// Plays a rewarded video (also when ads are removed) and reports it as watched.
		/// </summary>
		public void ShowRewardedVideo(Action<bool> onFinished)
		{
			Debug.Log("Ads: rewarded video");
			if (onFinished != null) {
				onFinished(true);
			}
		}
	}
}
