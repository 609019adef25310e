/*
 * Each frame, turns this object so its forward axis points directly away from the ragdoll hip,
 * which is found once in Start.
 */
using UnityEngine;
using DG.Tweening;

public class AutoRotateToPlayer : MonoBehaviour 
{

	public Vector3 Direction;
	public RagdollHelper Hip;

	public void Start () 
	{
		Hip = RagdollHelper.GetHelper(ERagdollPart.HIP);
	}

	void Update () 
	{
		if (Hip == null)
			return;

		Direction = Hip.transform.position - transform.position;

		Direction.Normalize();
		transform.forward = -Direction;
	}
}
