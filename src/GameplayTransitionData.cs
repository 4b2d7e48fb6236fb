using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameplayTransitionData : MonoBehaviour
{
	// The number of player registered
	public int PlayerCount
	{
		get { return Players.Count; }
	}
	
	// Check if a player by it's Prefab index is in the game
	public bool IsPlayerInGame(int index)
	{
		// Used when the caller does not need the position.
		int unused = 0;
		return IsPlayerInGame(index, ref unused);
	}
	
	// Check if a player by it's Prefab index is in the game, and returns his player index
	public bool IsPlayerInGame(int index, ref int playerIndex)
	{
		// Linear search by spot index. playerIndex receives the list position and is left
		// unchanged if nothing matches.
		for (int i = 0; i < Players.Count; ++i)
		{
			if (Players[i].index == index)
			{
				// Return the passed in player index
				playerIndex = i;
				return true;
			}
		}

		return false;
	}
	
	// Get the Prefab index of the passed in player
	public int GetIndexOfPlayer(int player)
	{
		// Takes a list position and throws if it is out of range.
		return Players[player].index;
	}
	
	// Get the prefab of the character from the player index
	public GameObject GetPrefabOfPlayer(int player)
	{
		// The argument is a spot index and is converted to a position. For example, with spots 1
		// and 3 joined, 3 maps to Players[1].
		int playerIndex = 0;
		if (IsPlayerInGame(player, ref playerIndex))
		{
			return Players[playerIndex].prefab;
		}
		return null;
	}

	// Add a player to the game
	public void AddPlayer(int playerIndex, GameObject playerPrefab)
	{
		// The order of calls sets each player's list position.
		PlayerData data = new PlayerData();
		data.index = playerIndex;
		data.prefab = playerPrefab;
		Players.Add(data);
	}
	
	// Start the load the game scene(performed when the transitiond data was initialized)
	public void LoadGameplay()
	{
		StartCoroutine(LoadGameplay_Coroutine());
	}

	// Load the game scene relatively(keep data so transition remains)
	IEnumerator LoadGameplay_Coroutine()
	{
		// Fade in from base lobby scene
		LoadingPanel.canvasRenderer.SetAlpha(0.0f);
		// Each 2 s fade is matched by a 2 s wait before the next step.
		LoadingPanel.CrossFadeAlpha(1.0f, 2.0f, true);
		
		yield return new WaitForSeconds(2f);
		
		SceneManager.LoadScene(GameplaySceneName);
		// Loaded additively after the gameplay scene, so GameplayManager's Start can find this
		// object and its player list.
		SceneManager.LoadScene("GameplayManagerScene", LoadSceneMode.Additive);

		LoadingPanel.CrossFadeAlpha(0.0f, 2.0f, true);

		yield return new WaitForSeconds(2f);
		
		Destroy(LoadingCanvas.gameObject);
		LoadingPanel = null;
		LoadingCanvas = null;
	}

	[SerializeField]
	private string GameplaySceneName;
	
	// The player prefab used
	public struct PlayerData
	{
		// The prefab index used
		public int index;
		
		// The player prefab
		public GameObject prefab;
	}

	// List of players registered in the game, in order
	private List<PlayerData> Players = new List<PlayerData>();
	
	[SerializeField]
	private Image LoadingPanel;
	
	[SerializeField]
	private Canvas LoadingCanvas;
}
