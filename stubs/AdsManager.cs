// Stand-in for the ad services (banner, interstitial and video adverts): each request prints one
// line naming it, and shows nothing.
using System;

public class AdsManager
{
	public static readonly AdsManager Instance = new AdsManager();

	public void HideBannner()
	{
		Console.WriteLine("Ads: hide banner");
	}

	public void ShowBannnerAtTop()
	{
		Console.WriteLine("Ads: show banner at top");
	}

	public void ShowStartApp()
	{
		Console.WriteLine("Ads: show StartApp advert");
	}

	public void ShowInterstitial()
	{
		Console.WriteLine("Ads: show interstitial");
	}

	public void ShowHeyzapp()
	{
		Console.WriteLine("Ads: show Heyzap advert");
	}

	public void ShowUnityaddAndHeyzapp()
	{
		Console.WriteLine("Ads: show Unity and Heyzap adverts");
	}
}
