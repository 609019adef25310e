/*
 * Rotates the object a quarter turn about x and back in a loop, using iTween.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour
{
	
	void Start()
	{
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
