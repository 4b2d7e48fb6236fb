/*
 * Spins this object about its vertical axis, lowering its Y angle by speed degrees per second.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SharkController : MonoBehaviour
{
	[SerializeField]
	private float speed;

	private void Update()
	{
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - (speed * Time.deltaTime),
			transform.eulerAngles.z);
	}
}
