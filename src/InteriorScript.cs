/*
 * Poses a driver rig in a car through FinalIK effectors and seats other rigs in a table of
 * passenger seats. For the player's own car, Update copies the pose of hand, foot, thigh and
 * shoulder transforms into the effectors of IK each frame; ReSet drops all those weights to zero.
 * SetPlayerDown places a passed rig in the first free seat of a DetaSerializ and keeps the table
 * and the seat index in x. SetPlayerUp uses both to free that seat and release the rig.
 */
using UnityEngine;
using RootMotion.FinalIK;
public class InteriorScript : MonoBehaviour {

	public GameObject CameraPos;
	public GameObject RPM;
	public GameObject Speed;
	public GameObject Steer;
	public GameObject CameraTarget;
	public GameObject Driver;


	public FullBodyBipedIK IK;



	public Transform LeftHand;
	public Transform RightHand;
	public Transform Leftleg;
	public Transform rightLeg;
	public Transform LeftThigh;
	public Transform RightThigh;
	public Transform LeftShoulder;
	public Transform RightShoulder;

	public Transform DriverPos;

	public bool IsMyCar;

	/// <summary>
	/// Seat index shared by SetPlayerDown and SetPlayerUp, where -1 means none. SetPlayerDown
	/// counts up from its current value, so x must be -1 when it is called.
	/// </summary>
	public int x = -1;

	public DetaSerializ DetaCh;

	/// <summary>
	/// Seat table from the last SetPlayerDown, read by SetPlayerUp.
	/// </summary>
	private DetaSerializ seatedSlots;

	// Update is called once per frame
	void Update () {

		// Without an IK rig, nothing is posed.
		if ( IK  == null) {

			return;
		}


		if (IsMyCar) {



			// Hands, feet and thighs follow their transforms at full weight. The shoulders below
			// use 0.5, so the solver pulls them only half way.
			IK.solver.leftHandEffector.position = LeftHand.position;
			IK.solver.leftHandEffector.rotation = LeftHand.rotation;
			IK.solver.leftHandEffector.positionWeight = 1;
			IK.solver.leftHandEffector.rotationWeight = 1;

            
            IK.solver.rightHandEffector.position = RightHand.position;
            IK.solver.rightHandEffector.rotation = RightHand.rotation;
            IK.solver.rightHandEffector.positionWeight = 1;
            IK.solver.rightHandEffector.rotationWeight = 1;

            

            
            IK.solver.leftFootEffector.position = Leftleg.position;
            IK.solver.leftFootEffector.rotation = Leftleg.rotation;
            IK.solver.leftFootEffector.positionWeight = 1;
            IK.solver.leftFootEffector.rotationWeight = 1;

            

            
            IK.solver.rightFootEffector.position = rightLeg.position;
            IK.solver.rightFootEffector.rotation = rightLeg.rotation;
            IK.solver.rightFootEffector.positionWeight = 1;
            IK.solver.rightFootEffector.rotationWeight = 1;

            

            
            IK.solver.leftThighEffector.position = LeftThigh.position;
            IK.solver.leftThighEffector.rotation = LeftThigh.rotation;
            IK.solver.leftThighEffector.positionWeight = 1;
            IK.solver.leftThighEffector.rotationWeight = 1;

            

            
            IK.solver.rightThighEffector.position = RightThigh.position;
            IK.solver.rightThighEffector.rotation = RightThigh.rotation;
            IK.solver.rightThighEffector.positionWeight = 1;
            IK.solver.rightThighEffector.rotationWeight = 1;

            

            
            IK.solver.leftShoulderEffector.position = LeftShoulder.position;
            IK.solver.leftShoulderEffector.rotation = LeftShoulder.rotation;
            IK.solver.leftShoulderEffector.positionWeight = 0.5F;
            IK.solver.leftShoulderEffector.rotationWeight = 0.5F;

            

            
            IK.solver.rightShoulderEffector.position = RightShoulder.position;
            IK.solver.rightShoulderEffector.rotation = RightShoulder.rotation;
            IK.solver.rightShoulderEffector.positionWeight = 0.5F;
            IK.solver.rightShoulderEffector.rotationWeight = 0.5F;


			x = -1;


		}






	}

	/// <summary>
	/// Zeroes the position and rotation weights of all eight effectors, so the solver stops pulling
	/// toward the driver targets. Effector positions are left as they were.
	/// </summary>
	public void ReSet()
	{

			IK.solver.leftHandEffector.positionWeight = 0;
			IK.solver.leftHandEffector.rotationWeight = 0;
			IK.solver.rightHandEffector.positionWeight = 0;
			IK.solver.rightHandEffector.rotationWeight = 0;
			IK.solver.leftFootEffector.positionWeight = 0;
			IK.solver.leftFootEffector.rotationWeight = 0;
			IK.solver.rightFootEffector.positionWeight = 0;
			IK.solver.rightFootEffector.rotationWeight = 0;
			IK.solver.leftThighEffector.positionWeight = 0;
			IK.solver.leftThighEffector.rotationWeight = 0;
			IK.solver.rightThighEffector.positionWeight = 0;
			IK.solver.rightThighEffector.rotationWeight = 0;
			IK.solver.leftShoulderEffector.positionWeight = 0;
			IK.solver.leftShoulderEffector.rotationWeight = 0;
			IK.solver.rightShoulderEffector.positionWeight = 0;
			IK.solver.rightShoulderEffector.rotationWeight = 0;

	}




	/// <summary>
	/// The IK parameter hides the IK field, so every change here goes to the passed rig. Example:
	/// with seats 0 and 1 taken and seat 2 free, x goes from -1 to 0, 1 and 2, the rig takes seat 2
	/// and the loop stops. If no seat is free, nothing is attached and x ends at the last index.
	/// </summary>
	public void SetPlayerDown(FullBodyBipedIK IK,DetaSerializ DetaChx)
	{
		seatedSlots = DetaChx;
		

		foreach ( DetaSerializ.DataRaw raw in DetaChx.raw ) {

			x++;
			if (raw.IsEmpty) {

				Debug.Log( raw.PlayerPos.gameObject.name + "    xmxmxmxmxmxmxmxm");

				// The rig's parent object moves under the seat anchor, and its CharacterInput
				// stops syncing position.
				IK.gameObject.transform.parent.gameObject.transform.parent = raw.PlayerPos;
				IK.gameObject.transform.parent.gameObject.GetComponent<CharacterInput> ().SyncPos = false;

				IK.solver.leftFootEffector.target = raw.Leftleg;
				IK.solver.leftFootEffector.position = Leftleg.position;
				IK.solver.leftFootEffector.rotation = Leftleg.rotation;
				IK.solver.leftFootEffector.positionWeight = 1;
				IK.solver.leftFootEffector.rotationWeight = 1;

				IK.solver.rightFootEffector.target = raw.rightLeg;
				IK.solver.rightFootEffector.position = raw.rightLeg.position;
				IK.solver.rightFootEffector.rotation = raw.rightLeg.rotation;
				IK.solver.rightFootEffector.positionWeight = 1;
				IK.solver.rightFootEffector.rotationWeight = 1;


				IK.solver.leftThighEffector.target = raw.LeftThigh;
				IK.solver.leftThighEffector.position = raw.LeftThigh.position;
				IK.solver.leftThighEffector.rotation = raw.LeftThigh.rotation;
				IK.solver.leftThighEffector.positionWeight = 1;
				IK.solver.leftThighEffector.rotationWeight = 1;



				IK.solver.rightThighEffector.target = raw.RightThigh;
				IK.solver.rightThighEffector.position = raw.RightThigh.position;
				IK.solver.rightThighEffector.rotation = raw.RightThigh.rotation;
				IK.solver.rightThighEffector.positionWeight = 1;
				IK.solver.rightThighEffector.rotationWeight = 1;



				// With arm mapping weight 0, solver results are not applied to the arms.
				IK.solver.leftArmMapping.weight = 0 ;
				IK.solver.rightArmMapping.weight = 0 ;

				// DataRaw is a struct and the foreach variable is a read-only copy, so the taken
				// flag is written through the array element.
				DetaChx.raw [x].IsEmpty = false;

				break;

			}





		}
		


	}

	/// <summary>
	/// Needs an earlier SetPlayerDown on this component, with x still holding that seat. It frees
	/// the seat, resets x and clears the foot and thigh targets and weights.
	/// </summary>
	public void SetPlayerUp(FullBodyBipedIK IK)
	{
		IK.gameObject.transform.parent.gameObject.GetComponent<CharacterInput> ().SyncPos = true;

		seatedSlots.raw [x].IsEmpty = true;
		x = -1;


		IK.solver.leftFootEffector.target =null;
		IK.solver.leftFootEffector.positionWeight =0;
		IK.solver.leftFootEffector.rotationWeight = 0;

		IK.solver.rightFootEffector.target = null;
		IK.solver.rightFootEffector.positionWeight = 0;
		IK.solver.rightFootEffector.rotationWeight = 0;


		IK.solver.leftThighEffector.target = null;
		IK.solver.leftThighEffector.positionWeight = 0;
		IK.solver.leftThighEffector.rotationWeight = 0;



		IK.solver.rightThighEffector.target = null;
		IK.solver.rightThighEffector.positionWeight = 0;
		IK.solver.rightThighEffector.rotationWeight = 0;

	}

}


/// <summary>
/// Serializable, so the seats can be filled in the Inspector.
/// </summary>
[System.Serializable]
public class DetaSerializ
{

	[System.Serializable]
	public   struct DataRaw
	{

		public Transform PlayerPos;

		public Transform Leftleg;

		public Transform rightLeg;
		public Transform LeftThigh;
		public Transform RightThigh;
		/// <summary>
		/// A default DataRaw has IsEmpty false, so SetPlayerDown offers a seat only once this flag
		/// is set to true.
		/// </summary>
		public bool  IsEmpty;
		public int PlayerNumber;

	}

	/// <summary>
	/// Four seats unless the serialized data sets another size.
	/// </summary>
	public DataRaw[]  raw = new DataRaw[4];


}
