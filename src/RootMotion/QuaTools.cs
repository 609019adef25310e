using UnityEngine;

namespace RootMotion {
	/// <summary>
	/// Useful methods for Quaternion calculus.
	/// </summary>
	public static class QuaTools {
		
		/// <summary>
		/// The angle that is needed to rotate from 'fromDirection' to 'toDirection' around 'axis'.
		/// </summary>
		public static Quaternion FromToAroundAxis (Vector3 fromDirection, Vector3 toDirection, Vector3 axis) {
			// ToAngleAxis always yields a non-negative angle, so the sign is taken from whether
			// its axis points with or against 'axis'. Only the angle is kept; any part of the turn
			// off 'axis' is dropped.
			Quaternion fromTo = Quaternion.FromToRotation (fromDirection, toDirection);
			float angle = 0f;
			Vector3 ax = Vector3.zero;
			fromTo.ToAngleAxis (out angle, out ax);
			
			float dot = Vector3.Dot(ax, axis);
			if (dot < 0f) angle = -angle;
			
			return Quaternion.AngleAxis (angle, axis);
		}
		
		/// <summary>
		/// Converts rotation 'rotation' to 'space'. 
		/// Usefull for converting world space rotations to local bone space rotations and the like.
		/// </summary>
		public static Quaternion RotationToLocalSpace (Quaternion space, Quaternion rotation) {
			return Quaternion.Inverse (Quaternion.Inverse (space) * rotation);
		}
		
		/// <summary>
		/// Calculates the rotation that rotates from 'from' to 'to'.
		/// </summary>
		public static Quaternion FromToRotation (Quaternion from, Quaternion to) {
			// For unequal rotations the result satisfies result * from == to, a delta applied in
			// world space.
			if (to == from) return Quaternion.identity;
			
			return to * Quaternion.Inverse (from);
		}
		
		/// <summary>
		/// Gets which axis does 'v' most align with.
		/// </summary>
		public static Vector3 GetAxis (Vector3 v) {
			// Comparisons are strict, so ties keep the earlier axis (X, then Y, then Z), and a
			// zero vector returns right. Example: (-0.2, 0.9, 0) gives up, and (-1, 0, 0) gives
			// -right.
			Vector3 axis = Vector3.right;
			bool flipped = false;

			float dotX = Vector3.Dot (v, Vector3.right);
			float dotXabs = Mathf.Abs (dotX);
			if (dotX < 0f) flipped = true;

			float dotY = Vector3.Dot (v, Vector3.up);
			float dotYabs = Mathf.Abs(dotY);

			if (dotYabs > dotXabs) {
				dotXabs = dotYabs;
				axis = Vector3.up;
				flipped = dotY < 0f;
			}

			float dotZ = Vector3.Dot(v, Vector3.forward);
			float dotZabs = Mathf.Abs(dotZ);

			if (dotZabs > dotXabs) {
				axis = Vector3.forward;
				flipped = dotZ < 0f;
			}

			if (flipped) axis = -axis;

			return axis;
		}
	}
}
