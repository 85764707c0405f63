using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At CS")]
public class SmoothLookAt : MonoBehaviour {

	public Transform target;
	public float damping = 6.0f;
	public bool smooth = true;
	private Color color;
	public float minDistance = 10f;
	public string property = string.Empty;

	private  float alpha = 1f; 
	Transform _myTransform;
	void Awake () 
    {

	}

	// Use this for initialization
	void Start () 
	{
		
	}

	void OnEnable () 
	{
		// Cached here because LateUpdate reads it, and OnEnable always runs before LateUpdate.
		_myTransform = transform;
	    // Each enable snaps the object to (4, 1, 4) from the target, so target must already be
	    // assigned.
	    transform.position = new Vector3(target.position.x + 4f, target.position.y + 1f, target.position.z + 4f);
	}

	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Runs after all Update calls, so it aims at the target's position for this frame.
	/// </summary>
	void LateUpdate() 
	{
		if(target)
		{
			if (smooth)
			{
				// Look at and dampen the rotation
				Quaternion rotation = Quaternion.LookRotation(target.position - _myTransform.position);
				// With damping 6 at 60 fps, t = 0.1, turning 10% of the remaining angle each
				// frame.
				_myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rotation, Time.deltaTime * damping);
		    }
			
			else 
			{
				// Just lookat
				_myTransform.rotation = Quaternion.LookRotation((new Vector3(target.position.x,target.position.y,target.position.z)-_myTransform.position).normalized);  // rotation margin on the camera that looks to the CENTER
				
				float targetDist = Vector3.Distance(target.position, _myTransform.position);

				if(targetDist < minDistance)
				{
					alpha = Mathf.Lerp(alpha, 0f, Time.deltaTime * 2f);
				}
				else
				{	
					alpha = Mathf.Lerp(alpha, 1f, Time.deltaTime * 2f);
				}
			}
		}
	}
}
