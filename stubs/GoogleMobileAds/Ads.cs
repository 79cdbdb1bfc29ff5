// Stand-in for the mobile ads service: an interstitial that never loads an ad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}

	public class AdRequest
	{
		internal List<string> testDevices = new List<string>();

		public class Builder
		{
			AdRequest request = new AdRequest();

			public Builder AddTestDevice (string deviceId)
			{
				request.testDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build ()
			{
				return request;
			}
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;

		string adUnitId;

		public InterstitialAd (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public bool IsLoaded ()
		{
			return false;
		}

		public void LoadAd (AdRequest request)
		{
			Debug.Log("No ad for " + adUnitId + ", test devices: " + string.Join(", ", request.testDevices));
		}

		public void Show ()
		{
			Debug.Log("No ad loaded for " + adUnitId);
		}

		public void Destroy ()
		{
			AdOpened = null;
			AdClosing = null;
		}
	}
}
