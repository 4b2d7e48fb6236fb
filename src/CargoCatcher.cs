/*
 * Trigger volume that tells each collider tagged Cargo entering it to drown, which plays its
 * effects and destroys it.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class CargoCatcher : MonoBehaviour {

	private BoxCollider myCollider;
	
	void Awake () {
		myCollider = GetComponent<BoxCollider>();
	}
		
	void Start () {
		
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Cargo")
		{
			other.GetComponent<Cargo>().OnDrowning();
		}
	}
}
