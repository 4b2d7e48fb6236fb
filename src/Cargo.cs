/*
 * Gives each cargo piece its sound and particle reactions and keeps its spawner's list current:
 * enabling registers it, and disabling or destroying unregisters it, which can make the spawner
 * create new cargo. Drowning, deck hits, pickup and throw each play a clip at a random volume, and
 * deck hits from ship collisions are throttled by minTimeBetweenDropSounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cargo : MonoBehaviour
{
	private CargoSpawner cargoSpawner;
	private AudioSource mySource;
	private float timeHelper = 0f;

	[SerializeField]
	private GameObject drownParticle;

	[SerializeField]
	private GameObject _dropDownParticle;
	

	[SerializeField]
	private List<AudioClip> drownClips;

	[SerializeField]
	private AudioClip dropOnDeckClip;

	[SerializeField]
	private AudioClip onPickedUpSound;
	
	[SerializeField]
	private AudioClip onThrownAwayClip;

	[SerializeField]
	private float minTimeBetweenDropSounds =1f;
	
	private void Awake()
	{
		mySource = GetComponent<AudioSource>();
		// Looked up in the parents, so the cargo has to sit under a CargoSpawner for OnEnable and
		// OnDisable to work.
		cargoSpawner = GetComponentInParent<CargoSpawner>();
	}

	private void OnEnable()
	{
		cargoSpawner.AddCargoToList(this);
	}

	private void OnDisable()
	{
		cargoSpawner.RemoveCargoFromList(this);
	}

	public void OnDrowning()
	{
		mySource.PlayOneShot(drownClips[Random.Range(0, drownClips.Count)],Random.Range(0.8f, 1.2f));
		GameObject particleSys =Instantiate(drownParticle);
		particleSys.transform.position = transform.position;
		Destroy(particleSys, 1f);
		// Destroying the object two seconds later, not at once, keeps its AudioSource alive while
		// the drown clip plays.
		Destroy(gameObject, 2f);
	}
	
	public void OnDeckHit(Vector3 position)
	{
		mySource.PlayOneShot(dropOnDeckClip, Random.Range(0.2f, 0.4f));
			
		GameObject particleSys =Instantiate(_dropDownParticle, position, _dropDownParticle.transform.rotation);
		Destroy(particleSys, 1f);
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.tag == "Ship")
		{
			DoHitDeckEffects(collision.contacts[0].point);
		}
	}

	void DoHitDeckEffects(Vector3 point)
	{
		// Example: with the default 1 s, hits at 10.0 s and 10.5 s give one effect; the next can
		// come after 11.0 s.
		if (timeHelper < Time.time)
		{
			timeHelper = Time.time + minTimeBetweenDropSounds;
			OnDeckHit(point);
		}
	}

	public void PlayPickedUpSound()
	{
		if (onPickedUpSound != null)
		{
			mySource.PlayOneShot(onPickedUpSound,Random.Range(0.8f, 1.2f));
		}
	}

	public void PlayThrownAwaySound()
	{
		if (onThrownAwayClip != null)
		{
			mySource.PlayOneShot(onThrownAwayClip,Random.Range(2.8f, 3.2f));
		}
	}
}
