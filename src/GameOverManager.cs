/*
 * Shows the results screen. It reads per-player survival times from the GameplayManager kept alive
 * from the match, and character prefabs from GameplayTransitionData. Spots are indexed by the same
 * lobby spot index that was registered with AddPlayer, so spot i shows player i. The three longest
 * survivors get cups. Restart runs a countdown, then destroys both carried-over objects and loads
 * the main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverManager : MonoBehaviour
{
	public static GameOverManager Instance { get; private set; }

	// Use this for initialization
	void Start ()
	{
		Instance = this;
		//Init spots
		for(int i = 0; i < PlayerSpots.Count; i++)
		{
			// Displayed numbers start at 1 while spot indices start at 0.
			PlayerSpots[i].SetPlayerNumber(i + 1);
		}
		
		DisplayPerPlayerResults();
	}

	void DisplayPerPlayerResults()
	{
		GameplayManager manager = FindObjectOfType<GameplayManager>();
		GameplayTransitionData transitionData = FindObjectOfType<GameplayTransitionData>();
		if (manager)
		{
			List<MainMenuCharacterSpot> playedSpot = new List<MainMenuCharacterSpot>();
			for (int i = 0; i < PlayerSpots.Count; i++)
			{
				// i is a lobby spot index. DidPlayerPlay and GetPrefabOfPlayer both look it up
				// against the indices stored when players were added.
				if (!manager.DidPlayerPlay(i))
				{
					PlayerSpots[i].SetPlayerDidntPlay();
				}
				else
				{
					var playerTime = manager.GetPlayerTime(i);
					PlayerSpots[i].SetPlayerTime(playerTime);
					PlayerSpots[i].SetCharacter(transitionData.GetPrefabOfPlayer(i));
					PlayerSpots[i].dirty_time = playerTime;
					playedSpot.Add(PlayerSpots[i]);
				}
			}

			// Sorts longest time first, so cup 0 goes to the longest survivor. With fewer than
			// three players, only that many cups are spawned.
			playedSpot.Sort((x, y) => { return (y.dirty_time.CompareTo(x.dirty_time)); });
			if (playedSpot.Count >= 1)
			{
				playedSpot[0].SpawnCup(0);
			}
			if (playedSpot.Count >= 2)
			{
				playedSpot[1].SpawnCup(1);
			}
			if (playedSpot.Count >= 3)
			{
				playedSpot[2].SpawnCup(2);
			}
		}
		
	}
	
	void Update ()
	{
		
	}

	bool isRestarting = false;

	public void Restart()
	{
		if (!isRestarting)
		{
			isRestarting = true;
			StartCoroutine(TransitionToMenu_Coroutine());
		}
		else
		{
			isRestarting = false;
		}
		
	}

	IEnumerator TransitionToMenu_Coroutine()
	{
		float t = 3.0f;
		while (t > 0.0f)
		{
			// Rounds to the nearest second, so the text shows 3 at t = 2.6 and 2 at t = 2.4.
			int secondsLeft = Mathf.RoundToInt(t);
			t -= Time.deltaTime;
			
			SubtiltleText.text = "Restarting game in " + secondsLeft + "...";

			// Stop the running if the player clicked on the button so we can go back to lobby
			if (!isRestarting)
			{
				SubtiltleText.text = "Game restart interrupted(select your character)";
			}
			else
			{
				yield return null;
			}
		}

		// The manager and transition data both survive scene loads. They are destroyed here so the
		// menu scene starts without the previous match's data.
		GameplayManager.ClearInstance();
		GameplayTransitionData gameTransition = FindObjectOfType<GameplayTransitionData>();
		if (gameTransition != null)
		{
			Destroy(gameTransition.gameObject);
		}
		
		SceneManager.LoadScene("MainMenuScene");
	}
	
	[SerializeField]
	private Text SubtiltleText;

	[SerializeField] private List<MainMenuCharacterSpot> PlayerSpots = new List<MainMenuCharacterSpot>();
}
