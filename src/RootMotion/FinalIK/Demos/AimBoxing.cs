/*
 * After animation each frame, aims the solver's transform at the pin and targets this object's
 * position.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace RootMotion.FinalIK.Demos {
	public class AimBoxing : MonoBehaviour {
		public AimIK aimIK;
		public Transform pin;
		
		void LateUpdate() {
			aimIK.solver.transform.LookAt(pin.position);
			aimIK.solver.IKPosition = transform.position;
		}
	}
}
