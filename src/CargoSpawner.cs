/*
 * Keeps the list of cargo under this object and refills it: when a piece is removed, at most
 * countThenSpawn remain and the ship has not died, one random prefab is spawned at spawnPoint and
 * pushed forward and up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class CargoSpawner : MonoBehaviour
{
	[SerializeField] private ShipController shipController;
	[SerializeField] private Transform spawnPoint;
	[SerializeField] private List<Cargo> listOfPrefabs;
	[SerializeField] private List<Cargo> cargoCurrentlyOnShip;

	[SerializeField]
	private int countThenSpawn = 3;

	[SerializeField]
	private float spawnForce = 10f;
	
	public void AddCargoToList(Cargo cargo)
	{
		cargoCurrentlyOnShip.Add(cargo);
	}

	public void RemoveCargoFromList(Cargo cargo)
	{
		if (cargoCurrentlyOnShip.Contains(cargo))
		{
			cargoCurrentlyOnShip.Remove(cargo);
		}

		// Example with the default 3: dropping from 4 pieces to 3 spawns one, which registers
		// itself and brings the count back to 4.
		if (cargoCurrentlyOnShip.Count <= countThenSpawn && !shipController.Died)
		{
			SpawnCargo();
		}
	}

	public void SpawnCargo()
	{
		int index = UnityEngine.Random.Range(0, listOfPrefabs.Count);
		Cargo cargo = Instantiate(listOfPrefabs[index], transform);
		int multi = 1;
		// The last prefab in the list is launched with twice the force.
		if (index == listOfPrefabs.Count - 1)
		{
			multi = 2;
		}
		cargo.transform.position = spawnPoint.position;
		cargo.GetComponent<Rigidbody>().AddForce((spawnPoint.transform.forward + spawnPoint.transform.up) * spawnForce* multi);
	}
}
