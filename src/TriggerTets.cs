/*
 * Logs a message each time any collider enters this object's trigger.
 */
using UnityEngine;

public class TriggerTets : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("enter");
    }

}
