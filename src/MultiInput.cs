/*
 * Routes every player's controller and keyboard input by a mode set in the scene: lobby actions
 * and skin changes, in-game movement and actions, or restart on the lose screen. Awake builds one
 * entry per joystick name plus two keyboards, up to eight, keyed from 0 upward, each with an
 * axis-name prefix. In game mode it also spawns a character per entry, skins and activates those
 * the lobby marked as playing, and hides the rest. Hidden entries join later when their Fire
 * button is pressed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultiInput : MonoBehaviour
{
	/// <summary>
	/// Per-slot input state; the two flags record that fire or the horizontal axis was already
	/// handled, so a held input acts once.
	/// </summary>
	private class CharacterInput
	{
		public string prefix;
		public Character myCharacter;
		public int myKey;
		public bool ActionIsPressed;
		public bool SelectActionPressed;
	}

	private Dictionary<int, CharacterInput> _players = new Dictionary<int, CharacterInput>();
	[SerializeField] private GameState gameState;
	[SerializeField] private GameObject defaultCharacterPrefab;
	private GameplayTransitionData gameTransitionInfo;
	private enum GameState
	{
		Lobby,
		InGame,
		Lose
	}

	private const string hor = "Horizontal";
	private const string ver = "Vertical";
	private const string fire = "Fire";
	private const string athrow = "Throw";

	[SerializeField]
	private float _fixMoveAngle = 0f;
	
	void Awake()
	{
		// Example: two joysticks give entries 0 and 1 with prefixes P1_ and P2_, and the keyboards
		// give entries 2 and 3 with K1_ and K2_.
		List<string> joysticks = new List<string>(Input.GetJoystickNames());
		joysticks.Add("KEYBOARD");
		joysticks.Add("KEYBOARD");

		int keyboardInputCounter = 0;
		PlayerStart[] spawnPoints = FindObjectsOfType<PlayerStart>();
		gameTransitionInfo = FindObjectOfType<GameplayTransitionData>();

		for (int i = 0; i < joysticks.Count && i < 8; i++)
		{
			CharacterInput input = new CharacterInput();

			if (gameState == GameState.InGame)
			{
				input.myCharacter = Instantiate(defaultCharacterPrefab).GetComponent<Character>();
				input.myCharacter.MyId = i;

				if (gameTransitionInfo != null && gameTransitionInfo.IsPlayerInGame(i))
				{
					GameObject prefab = gameTransitionInfo.GetPrefabOfPlayer(i);
					GameObject cloned = Instantiate(prefab);
					CharacterSkin skin = cloned.GetComponent<CharacterSkin>();
					input.myCharacter.SetSkin(skin);
					ActivePlayer(input.myCharacter);
				}
				else
				{
					input.myCharacter.gameObject.SetActive(false);
				}
				
				// Entries beyond the number of PlayerStart objects spawn at this object's
				// position.
				if (i < spawnPoints.Length)
				{
					input.myCharacter.transform.position = spawnPoints[i].transform.position;
				}
				else
				{
					input.myCharacter.transform.position = transform.position;
				}
			}

			if (joysticks[i] == "KEYBOARD")
			{
				input.prefix = "K" + (++keyboardInputCounter) + "_";
			}
			else
				input.prefix = "P" + (i + 1) + "_";

			input.myKey = i;
			_players.Add(i, input);
		}
	}

	void Start()
	{
	}

	void Update()
	{
		switch (gameState)
		{
			case GameState.Lobby:
				LobbyInput();
				break;
			case GameState.InGame:
				InGameInput();
				break;
			case GameState.Lose:
				GameOverInput();
				break;
			default:
				break;
		}
	}

	private void GameOverInput()
	{
		// Uses the loop counter as a key, which works because Awake adds keys 0 to Count-1 with no
		// gaps.
		for (int i = 0; i < _players.Count; i++)
		{
			if (Input.GetButtonDown(_players[i].prefix + fire))
			{
				if (!_players[i].ActionIsPressed)
				{
					GameOverManager.Instance.Restart();
					_players[i].ActionIsPressed = true;
				}
			}
			else _players[i].ActionIsPressed = false;
		}
	}

	private void InGameInput()
	{
		for (int i = 0; i < _players.Count; i++)
		{
			if (_players[i].myCharacter != null)
			{
				// The same Fire press that makes a player join is then also passed on to PickInput
				// by CheckPlayerInput.
				TryAddNewPlayer(_players[i]);
				CheckPlayerInput(_players[i]);
			}
		}
	}

	private void LobbyInput()
	{
		for (int i = 0; i < _players.Count; i++)
		{
			TryPerformActionPlayers(_players[i]);
			TryChangeSkin(_players[i]);
		}
	}

	private void TryChangeSkin(CharacterInput character)
	{
		float horizontal = Input.GetAxis(character.prefix + hor);
		// The threshold is 0.2, and the flag clears only once the stick returns inside it.
		if (Mathf.Abs(horizontal) > 0.2f)
		{
			if (!character.SelectActionPressed)
			{
				character.SelectActionPressed = true;
				if (horizontal > 0.2f)
				{
					LobbyManager.Instance.SetNextCharacterForPlayer(character.myKey);
				}
				else if (horizontal < -0.2f)
				{
					LobbyManager.Instance.SetPrevCharacterForPlayer(character.myKey);
				}
			}
		}
		else
		{
			character.SelectActionPressed = false;
		}
	}

	private void TryPerformActionPlayers(CharacterInput character)
	{
		if (Input.GetButtonDown(character.prefix + fire))
		{
			if (!character.ActionIsPressed)
			{
				LobbyManager.Instance.PerformActionForPlayer(character.myKey);
				character.ActionIsPressed = true;
			}
		}
		else
		{
			character.ActionIsPressed = false;
		}
	}

	/// <summary>
	/// A new player always takes the lowest inactive slot. If that is another slot, the two entries
	/// swap characters so slots fill in order.
	/// </summary>
	private void TryAddNewPlayer(CharacterInput character)
	{
		if (Input.GetButtonDown(character.prefix + fire) && !character.myCharacter.gameObject.activeSelf)
		{
			// A match always exists here, since the pressing entry's own character is inactive.
			int keyForNotActive = _players.First(x => x.Value.myCharacter.gameObject.activeSelf == false).Key;

			if (_players[keyForNotActive] == character)
			{
				ActivePlayer(character.myCharacter);
				character.myCharacter.gameObject.SetActive(true);
				character.myCharacter.ActiveMe();
			}
			else
			{
				// Example: entries 1 and 2 are inactive and entry 2 presses Fire; entry 2 takes
				// entry 1's character and activates it, and entry 1 gets entry 2's inactive one.
				CharacterInput notActiveCharacter = _players[keyForNotActive];
				Character joiningCharacter = character.myCharacter;
				
				character.myCharacter = notActiveCharacter.myCharacter;
				notActiveCharacter.myCharacter = joiningCharacter;
				ActivePlayer(character.myCharacter);
			}

			// The gameplay manager is told about the player only when Awake found no
			// GameplayTransitionData.
			if (gameTransitionInfo == null && GameplayManager.Instance != null)
			{
				GameplayManager.Instance.DebugAddPlayer();
			}
		}
	}

	private void ActivePlayer(Character toActive)
	{
		toActive.gameObject.SetActive(true);
		toActive.ActiveMe();
	}

	private void CheckPlayerInput(CharacterInput character)
	{
		Vector2 moveDirection = Vector2.zero;
		moveDirection.x = Input.GetAxis(character.prefix + hor);
		// The vertical axis is negated, then the vector is turned by _fixMoveAngle degrees about
		// Z; for example, with 90 the input (1, 0) becomes (0, 1).
		moveDirection.y = -Input.GetAxis(character.prefix + ver);
		
		moveDirection = Quaternion.Euler(0, 0, _fixMoveAngle) *
		                   moveDirection;
		
		character.myCharacter.UpdateMyMoveDirection(moveDirection);

		if (Input.GetButtonDown(character.prefix + fire))
		{
			character.myCharacter.PickInput();
		}

		if (Input.GetButtonDown(character.prefix + athrow))
		{
			Debug.Log("PERFORM A THROW FTW!");
			character.myCharacter.ThrowInput();
		}
	}
}
