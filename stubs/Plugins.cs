// Plain stand-ins of the ad SDKs (the game's AdsManager and StartApp's back-key plugin) and of the
// car-physics asset's controller. No ad network is called: each ad the scripts ask for prints one line.
using UnityEngine;

public class AdsManager
{
	public static readonly AdsManager Instance = new AdsManager();

	public void nativeaddLarge() { Ad("large native ad shown"); }
	public void Nativealargedestroy() { Ad("large native ad removed"); }
	public void nativeadd() { Ad("native ad shown"); }
	public void nativeadddestroy() { Ad("native ad removed"); }
	public void ShowInterstitial() { Ad("interstitial shown"); }
	public void FailAd_Heyzapp_Admob_Unity_Applovin_Startapp() { Ad("end-of-level ad shown"); }

	static void Ad(string what) { Debug.Log("[ad] " + what); }
}

namespace StartApp
{
	public static class StartAppWrapper
	{
		static bool adReady;

		public static void loadAd() { adReady = true; }

		// Shows the loaded exit ad, which uses it up; answers whether one was shown.
		public static bool onBackPressed(string gameObjectName)
		{
			if (!adReady)
				return false;
			adReady = false;
			Debug.Log("[ad] exit ad shown for " + gameObjectName);
			return true;
		}
	}
}

// The car-physics asset's controller. The scripts only switch it off and on; the start's contact
// commands stand for the driving.
public class RCC_CarControllerV3 : MonoBehaviour { }
