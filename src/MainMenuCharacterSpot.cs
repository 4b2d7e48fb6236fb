/*
 * Shows one player's lobby slot as a spawned character model, idle hands, a player label and
 * status text. MakeAction cycles the state NotConnected, Connected, Selected, then back to
 * Connected, showing the first character on connecting, while SetNext and SetPrev step through
 * PossibleCharacters with wraparound. Each SetCharacter call replaces the previous model with the
 * new prefab under this spot. After a match, result methods show a player's time or cup, or hide
 * an unused slot.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class MainMenuCharacterSpot : MonoBehaviour
{
	public PlayerConnectionState State { get; private set; }
	public GameObject Prefab
	{
		get
		{
			return CurrentCharacterPrefab;
		}
	}
	/// <summary>
	/// Time.time of the last SetNext or SetPrev; MakeAction leaves it unchanged.
	/// </summary>
	public float LastChange { get; private set; }

	[SerializeField]
	private List<GameObject> PossibleCharacters = new List<GameObject>();
	[SerializeField]
	private GameObject NotConnectedPrefab;
	[SerializeField]
	private GameObject BaseCharacterPrefab;
	[SerializeField]
	private Text PlayerText;
	[SerializeField]
	private Text StatusText;

	[SerializeField]
	private GameObject HandsIdle;

	[SerializeField]
	private Color FontColorInactive = Color.black;
	[SerializeField]
	private Color FontColorConnected = Color.yellow;
	[SerializeField]
	private Color FontColorSelected = Color.green;

	[SerializeField]
	private GameObject[] CupPrefabs = new GameObject[3]; // 0 1 2

	[SerializeField]
	private float MeshScale = 1.4f;

	/// <summary>
	/// Starts at 0, the character MakeAction shows on connecting, and MakeAction never resets it.
	/// </summary>
	private int CurrentCharacterIndex;
	
	private GameObject CurrentCharacterPrefab;
	private GameObject CurrentCharacter;

	public float dirty_time;
	public float dirty_baseY;

	[SerializeField]
	public Canvas MyCanvas;

	private void Start()
	{
		// Skips the placeholder if SetCharacter already ran before Start.
		if (CurrentCharacter == null)
		{
			SetCharacter(NotConnectedPrefab);

		}
		PlayerText.color = FontColorInactive;
		StatusText.color = FontColorInactive;
	}

	public void SetCharacter(GameObject Prefab)
	{
		if (CurrentCharacter != null)
		{
			GameObject.Destroy(CurrentCharacter);
		}
		CurrentCharacterPrefab = Prefab;
		// The idle hands appear only with a real character, never with the placeholder.
		if (Prefab != NotConnectedPrefab)
		{
			HandsIdle.SetActive(true);
		}
		else
			HandsIdle.SetActive(false);

		CurrentCharacter = GameObject.Instantiate(Prefab, transform);
		CurrentCharacter.transform.localPosition = Vector3.zero;
		CurrentCharacter.transform.localRotation = Quaternion.identity;
		CurrentCharacter.transform.localScale = Vector3.one * MeshScale;

		HandsIdle.transform.localScale = Vector3.one * MeshScale;
		Rigidbody rb = CurrentCharacter.GetComponent<Rigidbody>();
		if (rb != null)
		{
			// Gravity is turned off so a model with physics stays in place in the menu.
			rb.useGravity = false;
		}
	}

	public void SetNext()
	{
		CurrentCharacterIndex = CurrentCharacterIndex + 1;
		// Example with 4 characters: index 3 becomes 4, and the modulo turns it into 0.
		CurrentCharacterIndex %= PossibleCharacters.Count;
		SetCharacter(PossibleCharacters[CurrentCharacterIndex]);
		LastChange = Time.time;
	}

	public void SetPrev()
	{
		CurrentCharacterIndex = CurrentCharacterIndex - 1;
		if (CurrentCharacterIndex < 0)
		{
			// From index 0, stepping back lands on the last character.
			CurrentCharacterIndex = PossibleCharacters.Count - 1;
		}
		SetCharacter(PossibleCharacters[CurrentCharacterIndex]);
		LastChange = Time.time;
	}

	public void MakeAction()
	{
		if (State == PlayerConnectionState.NotConnected)
		{
			State = PlayerConnectionState.Connected;
			StatusText.text = "CONNECTED";
			StatusText.color = FontColorConnected;
			PlayerText.color = FontColorConnected;
			SetCharacter(PossibleCharacters[0]);
		}
		else
		if (State == PlayerConnectionState.Connected)
		{
			State = PlayerConnectionState.Selected;
			StatusText.text = "READY!";
			StatusText.color = FontColorSelected;
			PlayerText.color = FontColorSelected;
		}
		else
		if (State == PlayerConnectionState.Selected)
		{
			State = PlayerConnectionState.Connected;
			StatusText.text = "CONNECTED";
			StatusText.color = FontColorConnected;
			PlayerText.color = FontColorConnected;
		}
	}

	public enum PlayerConnectionState
	{
		NotConnected,
		Connected,
		Selected
	}

	public void SetPlayerNumber(int number)
	{
		PlayerText.text = "P" + number;
	}

	public void SetPlayerDidntPlay()
	{
		gameObject.SetActive(false);
	}

	public void SetPlayerTime(float seconds)
	{
		// Example: 125.6 s rounds to 126, which is 2 minutes and 6 seconds, shown as 02:06.
		int rounded = Mathf.RoundToInt(seconds);
		int minutes = rounded / 60;
		int secs = rounded % 60;
		StatusText.text = "Time: " + minutes.ToString("00") + ":" + secs.ToString("00");
		StatusText.color = FontColorSelected;
		PlayerText.color = FontColorSelected;
	}

	public void SpawnCup(int place)
	{
		if (place == 0)
		{
			// Place 0 is first; place indexes CupPrefabs, which has three entries by default.
			PlayerText.text += "-WON!";
		}
		GameObject cup = GameObject.Instantiate(CupPrefabs[place], transform);
		cup.transform.localPosition = Vector3.zero;
		cup.transform.localScale = Vector3.one * MeshScale;

	}
}
