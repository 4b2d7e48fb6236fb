/*
 * Exposes the linked Rigidbody's mass as a read-write property, so setting it changes the physics
 * mass directly.
 */
using UnityEngine;

public class Sphere : MonoBehaviour
{
    [SerializeField] Rigidbody _myRb;

    public float MyMass
    {
        get
        {
            return _myRb.mass;
        }

        set
        {
            _myRb.mass = value;
        }
    }

}
