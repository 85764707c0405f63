using UnityEngine;
using UnityEngine.SceneManagement;
public class CanvasPriority : MonoBehaviour
{
	
	// Use this for initialization
	void Awake()
    {
        // Moves the object 10 units along world z, once per instance at load.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 10);
    }
	
	// Update is called once per frame
	void Update()
    {
		
	}
}
