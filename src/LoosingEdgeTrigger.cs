/*
 * Sinks the ship by breaking its joints when this trigger touches a WaterTrigger collider.
 */
using UnityEngine;

public class LoosingEdgeTrigger : MonoBehaviour
{
	[SerializeField]
	private ShipController shipController;

	void OnTriggerEnter(Collider other)
	{
		if(other.transform.tag == "WaterTrigger"){
			shipController.BreakTheJointsAndPlayDeathMarch();
		}
	}
}
