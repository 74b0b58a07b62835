using System;
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

/// <summary>
/// Loads the bottom banner and the rewarded video at start; the video reloads when it is closed and
/// retries after a failed load.
/// </summary>
public class Admob : MonoBehaviour
{
		private RewardBasedVideoAd rewardBasedVideo;
		private bool rewardBasedEventHandlersSet = false;

		[SerializeField]
		private RectTransform thisObj;
		private BannerView bannerView;
		public int chkenum;
		static float interval = 0.1f;

		// Use this for initialization
		void Start ()
		{
				Debug.Log ("startAd");
				RequestBanner ();
				RequestRew ();

		}

		/////リワード広告
		private void RequestRew ()
		{
				string adUnitId = string.Empty;
		  		rewardBasedVideo = RewardBasedVideoAd.Instance;

				AdRequest request = new AdRequest.Builder ().Build ();
				rewardBasedVideo.LoadAd (request, adUnitId);

				// Handlers are attached once only, because RequestRew runs again after every close
				// and retry.
				if (!rewardBasedEventHandlersSet) {
						rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
						rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoRewardedClosed;
						rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoRewardedFailed;
				
						rewardBasedEventHandlersSet = true;
				}

		}

		public void ShowRewardedAd ()
		{
				if (rewardBasedVideo.IsLoaded ()) {
						rewardBasedVideo.Show ();
				}
		}

		public void HandleRewardBasedVideoRewarded (object sender, Reward args)
		{
				
		}

		public void HandleRewardBasedVideoRewardedClosed (object sender, EventArgs args)
		{
				RequestRew ();
		}

	public void HandleRewardBasedVideoRewardedFailed (object sender, AdFailedToLoadEventArgs args) {
	    StartCoroutine(_waitConnectReward());
	}


		/// <summary>
		/// Checks every 30 seconds; only the first check after a failure can retry, and a retry
		/// resets chkenum for the next failure.
		/// </summary>
		private IEnumerator _waitConnectReward ()
		{
		    while(true) {
		        yield return new WaitForSeconds(30.0f);
	             chkenum++;

		        if (Application.internetReachability != NetworkReachability.NotReachable && chkenum < 2) {
		            //リトライ処理
		            chkenum = 0;
		            RequestRew ();
		            break;
		        }
		    }
		}
		//////////////////////////////////////////////////////////////////////////////////////////
		///            Banner 処理
		///                    
		//////////////////////////////////////////////////////////////////////////////////////////
		/// 
		/// 
		public void BannerHide ()
		{
				if (bannerView != null) {
						bannerView.Hide ();
				}
		}

		public void BannerShow ()
		{
        
				
				if (bannerView != null) {
						bannerView.Show ();
				}
		}



		private void RequestBanner ()
		{

				string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

        
				bannerView = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
				AdRequest request = new AdRequest.Builder ().Build ();
				bannerView.LoadAd (request);

		}


}
