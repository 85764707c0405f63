/*
 * Trigger enter and exit handlers with empty bodies.
 */
using UnityEngine;

public class characterCarEnterExit : MonoBehaviour
{

    void OnTriggerExit(Collider other)
    {
    }

    void OnTriggerEnter(Collider other)
    {
    }
}
