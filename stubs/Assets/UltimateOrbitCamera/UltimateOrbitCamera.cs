// Stand-in for the Ultimate Orbit Camera: it keeps its own rotation and stays distance behind its target.
using UnityEngine;

public class UltimateOrbitCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;

    void LateUpdate()
    {
        if (target) transform.position = target.position - transform.forward * distance;
    }
}
