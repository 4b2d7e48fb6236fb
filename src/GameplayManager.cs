using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameplayManager : MonoBehaviour
{
	// The gameplay manager singleton
	public static GameplayManager Instance { get; private set; }

	// Use this for initialization
	void Start ()
	{
		// Timers start at 0, with one entry per registered player.
		Instance = this;
		
		TotalGameTimeText.text = "Time: 00:00";
		
		// Find the transition data to know how many player exist in the game
		var transition = FindObjectOfType<GameplayTransitionData>();
		if (transition != null)
		{
			// Three parallel lists, in join order. They must always stay the same length.
			// PlayerIndex holds each player's lobby spot index, not the list position.
			for (int i = 0; i < transition.PlayerCount; ++i)
			{
				PlayerTimes.Add(0.0f);
				PlayerIsDead.Add(false);
				PlayerIndex.Add(transition.GetIndexOfPlayer(i));
			}
		}
	}

	public void DebugAddPlayer()
	{
		PlayerTimes.Add(0.0f);
		PlayerIsDead.Add(false);
		// A debug player always gets index 0.
		PlayerIndex.Add(0);
	}

	public int NumberOfPlayers
	{
		get { return PlayerTimes.Count; }
	}

	public int NumberOfPlayersAlive
	{
		get
		{
			int count = 0;
			for (int i = 0; i < PlayerTimes.Count; ++i)
			{
				if (!PlayerIsDead[i])
				{
					count += 1;
				}
			}

			return count;
		}
	}

	public float GameTime
	{
		get { return TotalGameTime; }
	}

	bool AreAllPlayersDead()
	{
		// With no players, the game never ends.
		if (PlayerTimes.Count == 0)
		{
			return false;
		}

		// Solo play ends on death. With more players, the game ends when one survivor is left.
		if (NumberOfPlayers == 1 && NumberOfPlayersAlive == 0)
		{
			return true;
		}
		
		if (NumberOfPlayers > 1  && NumberOfPlayersAlive == 1)
		{
			return true;
		}
		
		return false;
	}

	void Update ()
	{
		// IsGameFinished is set before the coroutine's first yield, so the game-over routine
		// starts only once.
		if (IsGameFinished)
		{
			return;
		}

		// For each player that isn't dead, add the total delta time to live
		for (int i = 0; i < PlayerTimes.Count; ++i)
		{
			// Only living players accumulate survival time.
			if (!PlayerIsDead[i])
			{
				PlayerTimes[i] += Time.deltaTime;
			}
		}

		// Display the total game time in the UI
		TotalGameTime += Time.deltaTime;
		// Rounded, not truncated: 59.6 s shows as 01:00.
		int seconds = Mathf.RoundToInt(TotalGameTime);
		int minutes = seconds / 60;
		seconds %= 60;
		TotalGameTimeText.text = "Time: " + minutes.ToString("00") + ":" + seconds.ToString("00");

		// Check if all player are dead elsewise
		if (AreAllPlayersDead())
		{
			StartCoroutine(GameOver_Coroutine());
		}
	}

	IEnumerator GameOver_Coroutine()
	{
		// Add one second to alive players to make it be the game length
		for (int i = 0; i < PlayerIsDead.Count; ++i)
		{
            // Survivors get one extra second so they rank above anyone who died.
            if (!PlayerIsDead[i])
                PlayerTimes[i] += 1;
		}
		
		IsGameFinished = true;
		
		yield return new WaitForSeconds(TimeBeforeMovingToFinalScreen);
		
		// Keep the game manager alive and load the game over scene
		DontDestroyOnLoad(gameObject);
		// The manager was kept alive just before this so the game over scene can read the times.
		SceneManager.LoadScene(GameOverScene);
		var gameoverScene = SceneManager.GetSceneByName(GameOverScene);
		SceneManager.SetActiveScene(gameoverScene);
	}

	private float TotalGameTime;
	private bool IsGameFinished;
	
	[SerializeField]
	private string GameOverScene;
	
	[SerializeField]
	private Text TotalGameTimeText;

	private List<float> PlayerTimes = new List<float>();
	private List<bool> PlayerIsDead = new List<bool>();
	private List<int> PlayerIndex = new List<int>();
	
	// Debug functions
	public void DebugDieCallback()
	{
		for (int i = 0; i < PlayerTimes.Count; ++i)
		{
			if (!PlayerIsDead[i])
			{
				PlayerIsDead[i] = true;
			}
		}
	}
	
	[SerializeField]
	private float TimeBeforeMovingToFinalScreen = 3.0f;

	/// <summary>
	/// playerIndex is a lobby spot index, compared against PlayerIndex and not against list
	/// positions.
	/// </summary>
	public bool DidPlayerPlay(int playerIndex)
	{
		foreach (int i in PlayerIndex)
		{
			if (i == playerIndex)
			{
				return true;
			}
		}

		return false;
	}

	public float GetPlayerTime(int playerIndex)
	{
		for (int i = 0; i < PlayerIndex.Count; i++)
		{
			if (PlayerIndex[i] == playerIndex)
			{
				return PlayerTimes[i];
			}
		}

		// Unknown ids report 0.
		return 0.0f;
	}

    public void MarkPlayerAsDead(int playerID)
    {
        for (int i = 0; i < PlayerIndex.Count; i++)
		{
            if (PlayerIndex[i] == playerID)
			{
				// Every entry with this id is marked.
				PlayerIsDead[i] = true;
			}
		}
    }

    public static void ClearInstance()
    {
        // Destroys the persisted object so the next game creates a new one.
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
            Instance = null;
        }
    }
}
