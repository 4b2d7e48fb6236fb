/*
 * Shows the splash particles when a WaterTrigger touches this object and hides them one second
 * after the latest touch.
 */
using UnityEngine;

public class SplashShipTrigger:MonoBehaviour
{
    [SerializeField] private GameObject _myParticles;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("WaterTrigger"))
        {
            _myParticles.SetActive(true);
            // Cancelling the pending call restarts the one-second timer on each new touch.
            CancelInvoke("DisableObj");
            Invoke("DisableObj",1);
        }
    }

    private void DisableObj()
    {
        _myParticles.SetActive(false);
    }
}
