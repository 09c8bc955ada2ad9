// Stands in for MobclixAgent and MobclixBanner, the outside plug-in of the Mobclix ad network.
// Nothing in the scene makes the agent: main is made the first time it is asked for. Banners are
// kept by slot id; a resumed banner is shown (printed, and ShownBanner says so) and answers its
// handler with MobclixEventAdLoaded, or MobclixEventAdLoadFailed while the device is offline.
using System.Collections.Generic;
using UnityEngine;

public class MobclixBanner
{
	public MobclixAdBannerSize Size;
	public string Place;
	public MobclixAgent.HandleMobclixEvent Handler;
	public bool Shown;
	
	public static MobclixBanner TopCenterBanner(MobclixAdBannerSize size, MobclixAgent.HandleMobclixEvent handler)
	{
		MobclixBanner banner = new MobclixBanner();
		banner.Size = size;
		banner.Place = "top center";
		banner.Handler = handler;
		return banner;
	}
}

public class MobclixAgent : MonoBehaviour
{
	public delegate void HandleMobclixEvent(MobclixBannerEvent ev);
	
	static MobclixAgent refrence;
	
	Dictionary<int, MobclixBanner> banners = new Dictionary<int, MobclixBanner>();
	
	public static MobclixAgent main {
		get {
			// Kept on an object of its own, as the plug-in does, so a new scene gets a new one.
			if(refrence == null)
				refrence = new GameObject("MobclixAgent").AddComponent(typeof(MobclixAgent)) as MobclixAgent;
			return refrence;
		}
	}
	
	public void CreateBanner(int slot, MobclixBanner banner)
	{
		DestroyBanner(slot);
		banners[slot] = banner;
	}
	
	public void ResumeBanner(int slot)
	{
		MobclixBanner banner;
		if(!banners.TryGetValue(slot, out banner))
			return;
		
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			if(banner.Handler != null)
				banner.Handler(MobclixBannerEvent.MobclixEventAdLoadFailed);
			return;
		}
		
		if(!banner.Shown) {
			banner.Shown = true;
			UnityPlayer.Print("Ad banner shown: " + banner.Place + ", " + banner.Size);
		}
		if(banner.Handler != null)
			banner.Handler(MobclixBannerEvent.MobclixEventAdLoaded);
	}
	
	public void DestroyBanner(int slot)
	{
		MobclixBanner banner;
		if(!banners.TryGetValue(slot, out banner))
			return;
		
		banners.Remove(slot);
		if(banner.Shown) {
			banner.Shown = false;
			UnityPlayer.Print("Ad banner removed: " + banner.Place);
		}
	}
	
	/// <summary>
	/// A banner on the screen (its Place and Size say where and how big), or null.
	/// </summary>
	public MobclixBanner ShownBanner {
		get {
			foreach(MobclixBanner banner in banners.Values) {
				if(banner.Shown)
					return banner;
			}
			return null;
		}
	}
}
