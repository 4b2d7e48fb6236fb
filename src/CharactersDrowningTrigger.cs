/*
 * Plays the linked character's drown sound on the first entry into a WaterTrigger; later entries
 * are ignored.
 */
using UnityEngine;

public class CharactersDrowningTrigger : MonoBehaviour 
{
	[SerializeField]
	private Character myCharacter;

	private bool flag = false;

	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "WaterTrigger" && !flag)
		{
			myCharacter.PlayDrownSound();
			flag = true;
		}
	}

}
