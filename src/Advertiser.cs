using UnityEngine;
using System.Collections;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Wraps Appodeal video ads. It caches a video, waits until one is loaded, shows it, and grants a
/// crystal for a finished rewarded video.
/// </summary>
public class Advertiser : MonoBehaviour, IRewardedVideoAdListener, INonSkippableVideoAdListener
{
    private const int SkippableVideo = 2;
    private const int NonSkippableVideo = 128;

    public bool needToShow = false;
    public string appKey = "YOUR_APPODEAL_APP_KEY";
    public bool ADSShown = false;
    public bool ADSinProgress = false;
    public bool RewardForWideo = false;

	/// <summary>
	/// Initialisation
	/// </summary>
	public static Advertiser Instance { get; private set; }
    void Start()
    {
        // Instance is assigned in Start, so a script that reads it earlier, for example in its own
        // Awake, gets null.
        Instance=this;
		Appodeal.disableLocationPermissionCheck ();
		Appodeal.confirm(SkippableVideo);
        Appodeal.initialize(appKey, SkippableVideo | NonSkippableVideo);

        Appodeal.setRewardedVideoCallbacks(this);
		print ("Advertiser init");
    }

	/// <summary>
	/// A download is requested only when no video is loaded, so repeated calls don't queue extra
	/// loads. The progress flags are reset either way.
	/// </summary>
	public void CasheSkipableADS()
	{
		Debug.Log ("CasheAds");
		if (!Appodeal.isLoaded (SkippableVideo))
			Appodeal.cache (SkippableVideo);
		ADSShown = false;
		ADSinProgress = true;
	}
	public void CasheNonSkipableADS()
	{
		Debug.Log ("CasheAds");
		if (!Appodeal.isLoaded (NonSkippableVideo))
			Appodeal.cache (NonSkippableVideo);
		ADSShown = false;
		ADSinProgress = true;
	}
	//NON_SKIPABLE for video && Isntert ADS
	public void CasheRewardedADS()
	{
		Debug.Log ("CasheAds");
		if (!Appodeal.isLoaded (NonSkippableVideo))
			Appodeal.cache (NonSkippableVideo);
		ADSShown = false;
		ADSinProgress = true;
	}
	public void ShowRewardedVideo()
	{
		RewardForWideo = true;
		StartCoroutine (ShowAdsAwait ());
	}

    public IEnumerator ShowAdsNonSkipableAwait()
	{
		// needToShow is set true only by the Shown callbacks. When it is false, this returns at
		// once and reports the ad as already shown without displaying anything.
		if (!needToShow)
		{
			ADSinProgress=false;
			ADSShown=true;
			yield break;
		}
		ADSinProgress = true;
		ADSShown = false;
		Debug.Log("Try ShowAds");
		// Polls every 0.3 s with no time limit, so the coroutine stays suspended until a video
		// finishes loading.
		while(!Appodeal.isLoaded (NonSkippableVideo))
		{
			
			yield return new WaitForSeconds(0.3f);
		}
		Debug.Log("ShowAds");
		Appodeal.show (NonSkippableVideo);
		needToShow=false;
	    yield return null;
	}

    public IEnumerator ShowAdsSkipableAwait()
	{
		ADSinProgress = true;
		ADSShown = false;
		Debug.Log("Try ShowAds");
		while(!Appodeal.isLoaded (SkippableVideo))
		{
			
			yield return new WaitForSeconds(0.3f);
		}
		Debug.Log("ShowAds");
		Appodeal.show (SkippableVideo);
		needToShow=false;
		yield return null;
	}

	/// <summary>
	/// Reward AND NON SKIPABLE in 1 call
	/// </summary>
	/// <returns>The rewarded ads await.</returns>
	public IEnumerator ShowAdsAwait()
	{
		Debug.Log("Try ShowAds");
		while(!Appodeal.isLoaded (NonSkippableVideo))
		{
			
			yield return new WaitForSeconds(0.3f);
		}
		Debug.Log("ShowAds");
		RewardForWideo = true;
		// The progress flags are set before the video, so VideoEnd's ADSShown stays set.
		ADSinProgress = true;
		needToShow=false;
		ADSShown = false;
		// Only scene 0 actually shows the video. In any other scene VideoEnd runs at once and the
		// reward flag is cleared, so no crystal is given.
		if (Application.loadedLevel == 0) 
		{
			Appodeal.show (NonSkippableVideo);
		} else 
		{
			VideoEnd();
			RewardForWideo=false;
		}
		yield return null;
	}
	public void VideoEnd ()
	{
		// Every show, close, finish and failure callback calls this, so it can run several times
		// for one video. Everything it does must stay harmless when repeated.
		ADSShown = true;
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		// The room list is refreshed only while Photon is connected.
		if (PhotonNetwork.connected) 
		{
			PhotonNetwork.GetRoomList ();			
		}
	}
    // Called when banner is loaded.
    public void onBannerLoaded()
    {
        print("Banner loaded");
    }

    // Called when banner can't be loaded.
    public void onBannerFailedToLoad()
    {
        needToShow=false;
        print("Banner failed");
    }

    // Called when banner is opened.
    public void onBannerShown()
    {
        needToShow=true;
        print("Banner opened");
    }

    // Called when banner is clicked.
    public void onBannerClicked()
    {
        needToShow=false;
        print("banner clicked");
    }

    // Called when interstitial is loaded.
    public void onInterstitialLoaded()
    {
        print("Interstitial loaded");
    }

    // Called when interstitial can't be loaded.
    public void onInterstitialFailedToLoad()
    {
        needToShow=false;
        print("Interstitial failed");
    }

    // Called when interstitial is opened.
    public void onInterstitialShown()
    {
        needToShow=true;
        print("Interstitial opened");
    }

    // Called when interstitial is closed.
    public void onInterstitialClosed()
    {
        needToShow=false;
        print("Interstitial closed");
    }

    // Called when interstitial is clicked.
    public void onInterstitialClicked()
    {
        needToShow=false;
        print("Interstitial clicked");
    }



    // Called when skippable video is loaded.
    public void onSkippableVideoLoaded()
    {
        Debug.Log("Skippable Video loaded");
    }

    // Called when skippable video can't be loaded.
    public void onSkippableVideoFailedToLoad()
    {
		Debug.Log("Skippable Video failed");
        this.VideoEnd();
    }

    // Called when skippable video is opened.
    public void onSkippableVideoShown()
    {
		Debug.Log("Skippable Video opened");
        this.VideoEnd();
    }

    // Called when skippable video is closed.
    public void onSkippableVideoClosed()
    {
		Debug.Log("Skippable Video closed");
        this.VideoEnd();
    }

    // Called when skippable video is finished.
    public void onSkippableVideoFinished()
    {
		Debug.Log("Skippable Video finished");
        this.VideoEnd();
    }
    // nonSkippable
    // Called when non-skippable video is loaded.
    public void onNonSkippableVideoLoaded()
    {
        print("NonSkippable Video loaded");
    }

    // Called when non-skippable video can't be loaded.
    public void onNonSkippableVideoFailedToLoad()
    {
        needToShow=false;
        print("NonSkippable Video failed");
        this.VideoEnd();
    }

    // Called when non-skippable video is opened.
    public void onNonSkippableVideoShown()
    {
        needToShow=true;
        print("NonSkippable Video opened");
        this.VideoEnd();
    }

    // Called when non-skippable video is closed.
    public void onNonSkippableVideoClosed()
    {
        needToShow=false;
		Debug.LogError ("NONSkipable video finished");
        this.VideoEnd();
    }

    // Called when non-skippable video is finished.
    public void onNonSkippableVideoFinished()
    {
        needToShow=false;
        print("NonSkippable Video finished");
        this.VideoEnd();
    }
    // Rewarded Video Listener
    // Called when rewarded video is loaded
    public void onRewardedVideoLoaded()
    {
		Debug.LogError ("Rewarded Video loaded");
    }

    // Called when rewarded video can't be loaded
    public void onRewardedVideoFailedToLoad()
    {
        needToShow=false;
		Debug.LogError ("Rewarded Video failed");
        this.VideoEnd();
		RewardForWideo = false;
    }

    // Called when rewarded video is opened
    public void onRewardedVideoShown()
    {
        needToShow=true;
		Debug.LogError ("Rewarded Video opened");
		this.VideoEnd();
    }

    // Called when rewarded video is closed
    public void onRewardedVideoClosed()
    {
        // Clears the reward flag. If this callback arrives before onRewardedVideoFinished, no
        // crystal is given for that video.
        needToShow=false;
		Debug.LogError ("Rewarded Video closed");
        this.VideoEnd();
		RewardForWideo = false;
    }


	/// <summary>
	/// Call when user watch video. не только в простом режиме РЕКЛАМУ
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="name">Name.</param>
    public void onRewardedVideoFinished(int amount, string name)
    {
		// Grants one crystal only while RewardForWideo is set by ShowRewardedVideo or
		// ShowAdsAwait. The flag is cleared afterwards, so a repeated finish callback grants
		// nothing more.
		if (RewardForWideo) 
		{
			Debug.LogError("Add reward for video");
			DayAward.Instance.GiveCrystals(MainPanel.Instance.Crystals.transform,1);
		}
		else 	Debug.LogError("No rewarded video");
		this.VideoEnd();
		RewardForWideo = false;
    }
}
