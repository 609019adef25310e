/*
 * Declares nine serializable effector values, from body through both feet, numbered in order.
 */
using System;

namespace RootMotion.FinalIK
{
	[Serializable]
	public enum FullBodyBipedEffector
	{
		Body,
		LeftShoulder,
		RightShoulder,
		LeftThigh,
		RightThigh,
		LeftHand,
		RightHand,
		LeftFoot,
		RightFoot
	}
}
