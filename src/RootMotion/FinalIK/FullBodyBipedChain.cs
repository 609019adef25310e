/*
 * Declares four serializable limb chain values, numbered zero to three in order.
 */
using System;

namespace RootMotion.FinalIK
{
	[Serializable]
	public enum FullBodyBipedChain
	{
		LeftArm,
		RightArm,
		LeftLeg,
		RightLeg
	}
}
