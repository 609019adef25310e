using ChartboostSDK;
using UnityEngine;

public class ChartboostProvider : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
