using UnityEngine;


[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]


public class SmoothFollowCSharp : MonoBehaviour {

	// The target we are following
	public Transform target;
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
    /// <summary>
    /// Forces normal time so the deltaTime-based damping below runs. With timeScale 0, deltaTime is
    /// 0 and the camera would freeze.
    /// </summary>
    void Awake()
    {
        Time.timeScale = 1;
        // An object tagged CameraTarget must exist at load. Otherwise FindGameObjectWithTag
        // returns null and .transform throws.
        target = GameObject.FindGameObjectWithTag("CameraTarget").transform;
    }
    void Update () {

        if (!target)
		return;
	
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
	
		float currentRotationAngle = transform.eulerAngles.y;
		// Starts from the camera's own height, so damping carries over frame to frame. With
		// heightDamping 2 at 60 fps, t ≈ 0.033, closing about 3% of the gap per frame.
		float currentHeight = transform.position.y;
	
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
	
		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
	
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// The rotation holds only yaw, so the offset stays horizontal and the car's pitch and roll
		// never swing the camera.
		transform.position -= currentRotation * Vector3.forward * distance;
	
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
	
		// Always look at the target
		transform.LookAt (target);

	}
}
