using GoogleMobileAds.Api;
using UnityEngine;

public class Admob : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
