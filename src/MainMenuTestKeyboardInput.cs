/*
 * Test keyboard input for one lobby slot: Fire sends an action for PlayerIndex, and tilting the
 * horizontal axis past 0.5 changes the character, left for next and right for previous. The
 * horizontal flag makes a held tilt act once until the axis returns inside 0.5.
 */
using UnityEngine;

public class MainMenuTestKeyboardInput : MonoBehaviour
{
	private bool ActionPressed;
	private bool HorizontalPressed;

	[SerializeField]
	private int PlayerIndex;

	private void Update()
	{
		if (Input.GetButtonDown("Fire"))
		{
			if (!ActionPressed)
			{
				ActionPressed = true;
				OnAction();
			}
		}
		else
			ActionPressed = false;

		float HorzAxis = Input.GetAxis("Horizontal");

		if (Mathf.Abs(HorzAxis) > 0.5f)
		{
			if(!HorizontalPressed)
			{
				HorizontalPressed = true;

				if (HorzAxis < 0.0f)
					OnLeft();
				else
					OnRight();
			}
		}
		else
			HorizontalPressed = false;
	}

	private void OnAction()
	{
		LobbyManager.Instance.PerformActionForPlayer(PlayerIndex);
	}

	private void OnLeft()
	{
		LobbyManager.Instance.SetNextCharacterForPlayer(PlayerIndex);
	}

	private void OnRight()
	{
		LobbyManager.Instance.SetPrevCharacterForPlayer(PlayerIndex);
	}
}
