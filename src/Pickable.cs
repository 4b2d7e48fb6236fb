/*
 * Switches an object between carried and free: picking it up turns off gravity and makes its
 * collider a trigger, and dropping it restores both.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class Pickable : MonoBehaviour
{
	[SerializeField]
	private Rigidbody _myRb;

	[SerializeField]
	private Collider _myCollider;

	public Rigidbody MyRb
	{
		get { return _myRb; }
	}

	public void OnPickUp()
	{
		_myRb.useGravity = false;
		_myCollider.isTrigger = true;
	}

	public void OnDrop()
	{
		_myRb.useGravity = true;
		_myCollider.isTrigger = false;
	}
}
