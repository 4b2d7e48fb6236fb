/*
 * Handles the ship's wave hits and sinking. SpawnWeight places a sphere with the difficulty
 * manager's current mass on the ship, six units from the weight center toward the hit direction,
 * and destroys it after weightExistingTime. BreakTheJointsAndPlayDeathMarch runs only once: it
 * marks the ship dead, plays the sink clip and removes both hinge joints, and other scripts read
 * Died.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ShipController : MonoBehaviour
{
	[SerializeField]
	private DificultManager dificultManager;
	[SerializeField] private LayerMask shipLayer;
	[SerializeField] private AudioClip shipSinkClip;
	private AudioSource mySource;

	private bool died = false;

	public bool Died
	{
		get { return died; }
	}

	[SerializeField] private GameObject Weight;
	[SerializeField] private Transform WeightSpawnCenter;
	private bool fellOver = false;
	private Rigidbody myRigid;
	private HingeJoint myHingeJoint;

	[SerializeField] private HingeJoint secondHingeJoint;
	[SerializeField] private Vector3 torqueToAdd;

	[SerializeField] private float weightExistingTime = 3f;

	[SerializeField]
	private float gizmosRadius = 50f;

	private void Awake()
	{
		myRigid = GetComponent<Rigidbody>();
		myHingeJoint = GetComponent<HingeJoint>();
		mySource = GetComponent<AudioSource>();
	}

	public void SpawnWeight(Vector3 dir)
	{
		GameObject weight = Instantiate(Weight);
		weight.GetComponent<Rigidbody>().mass = dificultManager.sphereCurrentMass;
		Vector3 center = WeightSpawnCenter.transform.position +
		                 (new Vector3(dir.x, 0, dir.z).normalized * 6f);
		// The point is raised five units and a ray is cast down onto the ship layer to place the
		// sphere on the surface below; with no hit it stays at that height.
		center += Vector3.up * 5f;
		
		RaycastHit hit;
		if (Physics.Raycast(center, Vector3.down, out hit, Mathf.Infinity, shipLayer))
		{
			// Sets the center above the hit point by the collider radius divided by 1.8; for
			// example, a radius of 0.9 puts it 0.5 up.
			center = hit.point + weight.GetComponent<SphereCollider>().radius / 1.8f * Vector3.up;
		}
		weight.transform.position = center;

		Debug.Log(weight.GetComponent<Rigidbody>().mass);
		
		Destroy(weight, weightExistingTime);
	}

	public void BreakTheJointsAndPlayDeathMarch()
	{
		if (!died)
		{
			died = true;
			mySource.PlayOneShot(shipSinkClip);
			
			Destroy(secondHingeJoint);
			Destroy(myHingeJoint);
		}
	}
}
