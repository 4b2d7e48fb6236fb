/*
 * Tells the assigned Cargo, passing this object's position, whenever a collider tagged Ship enters
 * this trigger.
 */
using UnityEngine;

public class DeckHit : MonoBehaviour
{
    [SerializeField] Cargo _myCargo;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Ship"))
        {
            _myCargo.OnDeckHit(transform.position);
        }
    }
}
