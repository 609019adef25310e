using UnityEngine;
using RootMotion.FinalIK;

namespace RootMotion.FinalIK.Demos {
	// Just a little visual effect for the mech spider
	public class MechSpiderParticles : MonoBehaviour {
		public MechSpiderController mechSpiderController; // Reference to the controller script.
		
		private ParticleSystem particles;

		void Start () {
			particles = GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		}

		void Update () {
			float inputMag = mechSpiderController.inputVector.magnitude;

			// Idle input still emits 30 per second; 0.8 gives 40; 1 or more caps at 50.
			particles.emissionRate = Mathf.Clamp(inputMag * 50f, 30f, 50f);
			// Alpha follows input but never drops below 0.4.
			particles.startColor = new Color(particles.startColor.r, particles.startColor.g, particles.startColor.b, Mathf.Clamp(inputMag, 0.4f, 1f));
		}
	}
}
