/*
 * Moves and turns the mech spider from axis input, relative to the camera's view: the heading is
 * the camera forward flattened against the spider's up, and the body turns toward it at a capped
 * rate.
 */
using UnityEngine;
using RootMotion.Demos;

namespace RootMotion.FinalIK.Demos {
    // Basic movement script for the mech spider
    public class MechSpiderController : MonoBehaviour {
        public MechSpider mechSpider;
        public Transform cameraTransform;
        public float speed = 6.0f;
        public float turnSpeed = 30f;
        
        public Vector3 inputVector {
            get {
                return new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
            }
        }
        
        void Update () {
            Vector3 forward = cameraTransform.forward;
            Vector3 up = transform.up;
            // Makes forward perpendicular to the spider's up, so movement stays in its plane when
            // the camera tilts.
            Vector3.OrthoNormalize(ref up, ref forward);
            
            Quaternion rotation = Quaternion.LookRotation(forward, transform.up);

			// Normalizing keeps diagonal input from moving faster; speed is in units per second.
			transform.Translate(rotation * inputVector.normalized * Time.deltaTime * speed, Space.World);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, Time.deltaTime * turnSpeed);
        }
    }
}
