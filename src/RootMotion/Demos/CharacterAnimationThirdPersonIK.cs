/*
 * Leans the upper body back toward world up when the character is tilted on a slope, by adding
 * weighted offsets to FullBodyBipedIK effectors after the base animation update.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace RootMotion.Demos {
	[RequireComponent(typeof(FullBodyBipedIK))]
	public class CharacterAnimationThirdPersonIK: CharacterAnimationThirdPerson {

		private FullBodyBipedIK ik;

		protected override void Start() {
			base.Start();
			ik = GetComponent<FullBodyBipedIK>();
		}

		protected override void LateUpdate() {
			base.LateUpdate();
			
			// Skip the math if slope is 0
			if (Vector3.Angle(transform.up, Vector3.up) <= 0.01f) return;

			// The rotation that would realign the character's up with world up; each effector
			// receives a fraction of the resulting displacement.
			Quaternion r = Quaternion.FromToRotation(transform.up, Vector3.up);

			RotateEffector(ik.solver.bodyEffector, r, 0.1f);
			RotateEffector(ik.solver.leftShoulderEffector, r, 0.2f);
			RotateEffector(ik.solver.rightShoulderEffector, r, 0.2f);
			RotateEffector(ik.solver.leftHandEffector, r, 0.1f);
			RotateEffector(ik.solver.rightHandEffector, r, 0.1f);
		}

		/// <summary>
		/// Offsets the effector by how far its bone would move if rotated about the character root,
		/// scaled by mlp; for example, 0.2 applies a fifth of it.
		/// </summary>
		private void RotateEffector(IKEffector effector, Quaternion rotation, float mlp) {
			Vector3 v = effector.bone.position - transform.position;
			Vector3 rV = rotation * v;
			Vector3 offset = rV - v;

			effector.positionOffset += offset * mlp;
		}

	}
}
