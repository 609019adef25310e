/*
 * After animation each frame, copies the target's position into the aiming system's target.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace RootMotion.FinalIK.Demos {
	public class CharacterControllerSimpleAim : MonoBehaviour {
		public SimpleAimingSystem aimingSystem;
		public Transform target;
		
		void LateUpdate() {
			aimingSystem.targetPosition = target.position;
		}
	}
}
