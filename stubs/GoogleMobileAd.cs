// Stand-in for the ad plug-in (GoogleAdsWP8, UnionAssets.FLE): reaches no ad network. Loading an
// interstitial reports it loaded at once; showing it or the banner prints what is shown.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

namespace UnionAssets.FLE
{
	public delegate void AdEventHandler ();
}

namespace GoogleAdsWP8
{
	public enum GADBannerSize { BANNER }

	public static class GoogleMobileAd
	{
		static List<(string name, AdEventHandler handler)> listeners = new List<(string, AdEventHandler)> ();
		public static event Action OnInterstitialLoaded;

		public static void Init () { }

		public static void addEventListener (string name, AdEventHandler handler) => listeners.Add ((name, handler));

		public static void LoadInterstitialAd ()
		{
			foreach (var listener in listeners.ToArray ())
				if (listener.name == "on_interstitial_ad_loaded")
					listener.handler ();
			OnInterstitialLoaded?.Invoke ();
		}

		public static void CreateAdBanner (TextAnchor anchor, GADBannerSize size) => Console.WriteLine ($"[ad] {size} banner shown at {anchor}");

		public static void ShowInterstitialAd () => Console.WriteLine ("[ad] interstitial shown");
	}
}
