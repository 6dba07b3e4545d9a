// Stand-in for the ad and analytics services (IntegrationManager, AdColonyConFig): no network, and
// each call prints one line. A rewarded video is always ready and finishes at once; its reward for
// the gun store goes to the store screen.
using UnityEngine;

public class IntegrationManager
{
	public static readonly IntegrationManager Instance = new IntegrationManager ();

	static void Say (string call)
	{
		Debug.Log ("IntegrationManager." + call);
	}

	public void SetCanvas (GameObject canvas)
	{
		Say ("SetCanvas " + canvas.name);
	}

	public void EveryLoadingScreen ()
	{
		Say ("EveryLoadingScreen");
	}

	public void UpdateAnalytics (string screen)
	{
		Say ("UpdateAnalytics " + screen);
	}

	public void UpdateAnalytics (string category, string action, string label, int value)
	{
		Say ("UpdateAnalytics " + category + ", " + action + ", " + label + ", " + value);
	}

	public void SettingsGamePanel ()
	{
		Say ("SettingsGamePanel");
	}

	public void HideBanner ()
	{
		Say ("HideBanner");
	}

	public void ReplayButton ()
	{
		Say ("ReplayButton");
	}

	public void HomeButton ()
	{
		Say ("HomeButton");
	}

	public void GamePausePanel ()
	{
		Say ("GamePausePanel");
	}

	public bool hasUnityAds_RewardedVideo ()
	{
		return true;
	}

	public void ShowUnityAds_RewardedVideo (string placement, int amount)
	{
		Say ("ShowUnityAds_RewardedVideo " + placement + ", " + amount);
		if (placement == "Cash_GunStore") {
			Object.FindObjectOfType<GunStoreUICnotroller> ().OpenEarnedCash ();
		}
	}

	public bool hasChartBoostAds_RewardedVideo ()
	{
		return false;
	}

	public void ShowChartBoost_RewardedVideo (string placement, int amount)
	{
		Say ("ShowChartBoost_RewardedVideo " + placement + ", " + amount);
	}
}

public class AdColonyConFig
{
	public static readonly AdColonyConFig instance = new AdColonyConFig ();

	public void PlayAdColonyVideo ()
	{
		Debug.Log ("AdColonyConFig.PlayAdColonyVideo");
	}
}
