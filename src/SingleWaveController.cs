/*
 * Moves one wave toward a target and turns a hit on the ship into a weight. OnGenerate must run
 * first: it stores the generator and target, faces the target with a 90 degree roll and sets a
 * level direction. Update then slides the wave along that direction at speedOfMovement while
 * bobbing it. The first Ship trigger contact sets forceFlag and asks the ship for a weight at the
 * raycast hit point. After timeAfterHitToDisable, the wave is handed back to the generator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(CapsuleCollider))]
public class SingleWaveController : MonoBehaviour
{
	[SerializeField]
	private LayerMask ShipCollider;

	public Transform target;

	private Vector3 dirOfMovement;
	private WaveGenerator waveGenerator;
	private CapsuleCollider myCollider;
	public bool forceFlag = false;

	[SerializeField]
	private float timeAfterHitToDisable = 1f;
	[SerializeField]
	private float speedOfMovement = 3f;
	[SerializeField]
	private float sinLean = 0.1f;
	[SerializeField]
	private float sinFrequency = 4f;
	
	private void Awake()
	{
		myCollider = GetComponent<CapsuleCollider>();
	}

	void Update()
	{
		transform.Translate(dirOfMovement * speedOfMovement * Time.deltaTime, Space.World);
		// The vertical step follows -sin(time × sinFrequency) × sinLean, scaled by frame time, so
		// the height rises and falls around a steady level.
		transform.Translate(Vector3.up * - Mathf.Sin(Time.time * sinFrequency) * sinLean * Time.deltaTime, Space.World);
	}

	public void OnGenerate(Transform _target, float startForce, WaveGenerator wg)
	{
		waveGenerator = wg;
		target = _target;
		transform.LookAt(target);

		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 90);

		// Y is zeroed so the wave moves level even when the target is higher or lower.
		dirOfMovement =
			new Vector3(target.position.x - transform.position.x, 0, target.position.z - transform.position.z)
				.normalized;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Ship" && !forceFlag)
		{
			forceFlag = true;
			StartCoroutine(DisableAfterTime(timeAfterHitToDisable));
			
			RaycastHit ray;
			Vector3 dir = (other.transform.position - transform.position).normalized;
			// Collide lets the ray also hit trigger colliders on the ShipCollider layers.
			if (Physics.Raycast(transform.position, dir, out ray, 100, ShipCollider, QueryTriggerInteraction.Collide))
			{
				other.GetComponentInParent<ShipController>().SpawnWeight(ray.point - transform.position);
			}
		}
	}
	
	private IEnumerator DisableAfterTime(float time)
	{
		yield return new WaitForSeconds(time);
		
		myCollider.enabled = true;
		waveGenerator.DisableWave(this);
	}
}
