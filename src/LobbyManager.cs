/*
 * Runs the character-select lobby. Each spot is driven by player input: browse characters with a
 * short debounce, or take an action that connects or selects. When no spot is left in the
 * Connected state, a 3.5 s countdown starts. It then plays a run-off animation, registers each
 * Selected spot with a new GameplayTransitionData that survives scene loads, and hands over to its
 * LoadGameplay. IsStartingGame blocks all further input once the run-off begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LobbyManager : MonoBehaviour
{
	public static LobbyManager Instance { get; private set; }
	// Use this for initialization
	void Start ()
	{
		//Init spots
		for(int i = 0; i < PlayerSpots.Count; i++)
		{
			PlayerSpots[i].SetPlayerNumber(i + 1);
		}

		Instance = this;
	}

	public void SetNextCharacterForPlayer(int playerIndex)
    {
        if (IsStartingGame)
            {
                return;
            }
        // Browsing only works for a spot that is connected but not yet selected, and only once the
        // debounce in LeastTime has passed.
        if (PlayerSpots[playerIndex].State ==
              MainMenuCharacterSpot.PlayerConnectionState.Connected && LeastTime(PlayerSpots[playerIndex])
              )
        {
            PlayerSpots[playerIndex].SetNext();
        }
    }

    bool LeastTime(MainMenuCharacterSpot spot)
    {

        // Allows a change only once more than _delayTime has passed since the spot's LastChange.
        // For example, with LastChange 5.0 a press at 5.1 is ignored and one at 5.25 goes through.
        return (( spot.LastChange + _delayTime ) < Time.time) ;
    }

    public void SetPrevCharacterForPlayer(int playerIndex)
    {
        if (IsStartingGame)
        {
            return;
        }
        if (PlayerSpots[playerIndex].State ==
            MainMenuCharacterSpot.PlayerConnectionState.Connected && LeastTime(PlayerSpots[playerIndex]))
        {
            PlayerSpots[playerIndex].SetPrev();
        }
    }

    public void PerformActionForPlayer(int playerIndex)
    {
        if (IsStartingGame)
        {
            return;
        }
        
        
        // Plays the join sound only for a spot that has not yet connected, before MakeAction
        // changes its state.
        if (PlayerSpots[playerIndex].State == MainMenuCharacterSpot.PlayerConnectionState.NotConnected)
        {
            NewPlayerSFX.Play();
        }
        
        PlayerSpots[playerIndex].MakeAction();

        if (IsEveryoneReady())
        {
            StartTransitionToGameplay();
        }
    }

    bool IsEveryoneReady()
    {
        foreach (MainMenuCharacterSpot spot in PlayerSpots)
        {
            // Ready means no spot is still in the Connected, choosing state. This also holds when
            // every spot is NotConnected.
            if (spot.State == MainMenuCharacterSpot.PlayerConnectionState.Connected)
            {
                return false;
            }
        }

        return true;
    }

    void StartTransitionToGameplay()
    {
        StartCoroutine(TransitionToGameplay_Coroutine());
    }
    
    IEnumerator TransitionToGameplay_Coroutine()
    {
        float t = 3.5f;
        while (t > 0.0f)
        {
            int secondsLeft = Mathf.RoundToInt(t);
            t -= Time.deltaTime;
            
            SubtiltleText.text = "Starting game in " + secondsLeft + "...";

            // Stop the running if the player clicked on the button so we can go back to lobby
            if (!IsEveryoneReady())
            {
                SubtiltleText.text = "Game start interrupted(select your character)";
            }
            else
            {
                yield return null;
            }
        }

        // Readiness is checked again after the countdown, so a spot that went back to choosing
        // cancels the start.
        if (IsEveryoneReady())
        {
            IsStartingGame = true;
            //Spin characters and play animation
            foreach (var spot in PlayerSpots)
            {
                if (spot.State != MainMenuCharacterSpot.PlayerConnectionState.NotConnected)
                {
                    // Records the starting height; the hop animation below bounces around this
                    // base.
                    spot.dirty_baseY = spot.gameObject.transform.position.y;
                    spot.gameObject.transform.Rotate(new Vector3(0, 90f, 0));
                    if (spot.MyCanvas != null)
                    {
                        spot.MyCanvas.gameObject.SetActive(false);
                    }
                }
                else
                {
                    spot.gameObject.SetActive(false);
                }
            }
            //Go!
            {
                float timer = 0.0f;
                while (timer < 2.8f)
                {
                    foreach(var spot in PlayerSpots) 
                    {
                        if (spot.State != MainMenuCharacterSpot.PlayerConnectionState.NotConnected)
                        {
                            Vector3 new_place = spot.transform.position;
                            // Moves each shown character 15 units per second along -x for about
                            // 2.8 s, roughly 42 units. Each hop is abs(sin(timer * 24)) * 0.25
                            // high, peaking at 0.25.
                            new_place.x -= 15f * Time.deltaTime;
                            new_place.y = spot.dirty_baseY + Mathf.Abs(Mathf.Sin(timer * 24)) *0.25f;
                            spot.transform.position = new_place;
                        }
                    }
                    timer += Time.deltaTime;
                    yield return null;
                }
            }
            GameObject transitionDataObj = Instantiate(GameplayTransitionPrefab);
            // Kept across scene loads so GameplayManager and GameOverManager can read the player
            // list later.
            DontDestroyOnLoad(transitionDataObj);
            GameplayTransitionData transitionData = transitionDataObj.GetComponent<GameplayTransitionData>();
            for (int i = 0; i < PlayerSpots.Count; ++i)
            {
                if (PlayerSpots[i].State != MainMenuCharacterSpot.PlayerConnectionState.Selected)
                {
                    continue;
                }
                
                // Only Selected spots are registered, each under its spot index i. Later screens
                // use that index to find the player's time and prefab.
                transitionData.AddPlayer(i, PlayerSpots[i].Prefab);
                PlayerSpots[i].SetPlayerNumber(i + 1);
            }

            Instance = null;
			transitionData.LoadGameplay();
        }

    }

    [SerializeField]
    private Text SubtiltleText;

    [SerializeField]
	private List<MainMenuCharacterSpot> PlayerSpots = new List<MainMenuCharacterSpot>();
	
	[SerializeField]
	private GameObject GameplayTransitionPrefab;
	[SerializeField]
	AudioSource NewPlayerSFX;

	private float _delayTime = 0.2f;
	bool IsStartingGame = false;
}
