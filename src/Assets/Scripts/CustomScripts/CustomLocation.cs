/*
 * The city, ice land and desert highway buttons each show an interstitial ad through AdManager and
 * do nothing else.
 */
using UnityEngine;

public class CustomLocation : MonoBehaviour {
	public GameObject cityButton;
	public GameObject iceLandButton;
	public GameObject desertButton;
	
	public float scaleSpeed = 0.3f;

	void ShowAd()
	{
		AdManager.instance.ShowInterstitial (false);
	}
	public void CityHighWay()
	{
		ShowAd ();
	}

	public void IceLandHighWay()
	{
		ShowAd ();
	}

	public void DesertHighWay()
	{
		ShowAd ();
	}
}
