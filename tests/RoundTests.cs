/*
 * Plays rounds and the lobby around them frame by frame, and checks timing, ranking and scene
 * changes. StartRound registers a scene named Round that builds a GameplayManager and, when spots
 * are given, GameplayTransitionData holding each spot's skin, kept across loads. The other facts
 * start from Program.Load with no scene named, which shows the join lobby. Results are read
 * through Shown from the text of named objects. The asserted times fit 50 frames to a second, so
 * one frame is 0.02 s.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : World
{
	/// <summary>
	/// The lambda builds the scene each time Round loads; with no spots there is no transition
	/// data, and so no players.
	/// </summary>
	static GameplayManager StartRound(params int[] spots)
	{
		Engine.AddScene("Round", () =>
		{
			if (spots.Length > 0)
			{
				var data = Prefabs.Node("Transition").With<GameplayTransitionData>();
				foreach (int spot in spots)
					data.AddPlayer(spot, Prefabs.Skins[spot]);
				Object.DontDestroyOnLoad(data);
			}
			// The manager gets the game-over scene name and the Clock text that it writes the
			// round time into.
			Prefabs.Node("Manager").With<GameplayManager>("GameOverScene", "GameOverScene", "TotalGameTimeText", Prefabs.Node("Clock").With<Text>());
		});
		Program.Load("Round");
		return All<GameplayManager>().Single();
	}

	[Fact]
	public void TheRoundEndsWhenOnePlayerIsLeftAndTheResultsKeepTheTimes()
	{
		GameplayManager manager = StartRound(0, 2);
		// After 50 frames (1 s) the clock shows one second; player 2 then dies and is timed at
		// 1.00 s, while the survivor has run 51 frames, 1.02 s.
		Play("50");
		Assert.Equal("Time: 00:01", Shown("Clock"));
		manager.MarkPlayerAsDead(2);
		Play("1");
		// Spot 1 was never added, so it did not play.
		Assert.True(manager.DidPlayerPlay(2) && !manager.DidPlayerPlay(1));
		Assert.Equal(1.00f, manager.GetPlayerTime(2), 3);
		Assert.Equal(2.02f, manager.GetPlayerTime(0), 3); // the survivor gets one extra second
		// After the end the times and the clock stay frozen; 150 frames (3 s) later the game-over
		// scene is up and the same manager has been kept.
		Play("100");
		Assert.Equal(2.02f, manager.GetPlayerTime(0), 3);
		Assert.Equal("Time: 00:01", Shown("Clock"));
		Play("50");
		Assert.Single(All<GameOverManager>());
		Assert.Same(manager, All<GameplayManager>().Single());
	}

	[Fact]
	public void ASoloRoundEndsWithTheDeathAndAnEmptyOneNever()
	{
		GameplayManager manager = StartRound();
		// With no players the round does not finish within 100 frames.
		Play("100");
		Assert.False(Get<bool>(manager, "IsGameFinished"));
		manager.DebugAddPlayer();
		Play("10");
		Assert.False(Get<bool>(manager, "IsGameFinished"));
		// The only player's death ends the round at once; its time, 0.2 s, is the 10 frames since
		// it was added.
		manager.DebugDieCallback();
		Play("1");
		Assert.True(Get<bool>(manager, "IsGameFinished"));
		Assert.Equal(0.2f, manager.GetPlayerTime(0), 3);
	}

	[Fact]
	public void TwoKeyboardPlayersPlayARoundAndGoBackToTheLobby()
	{
		Program.Load();
		Assert.Equal("Press Fire to join", Shown("Subtitle"));
		// Both keyboards join with Fire and show CONNECTED, while spot 3 still asks for a press.
		Play("1 K1_Fire");
		Play("1");
		Play("1 K2_Fire");
		Play("10");
		Assert.Equal(new[] { "CONNECTED", "CONNECTED", "PRESS FIRE" }, new[] { 1, 2, 3 }.Select(i => Shown("Spot " + i + " status")));
		// Keyboard 2 moves right to change its skin, Blue as the run meshes later show, before
		// both players ready up.
		Play("1 K2_Horizontal=1");
		Play("10");
		Play("1 K1_Fire");
		Play("1");
		Play("1 K2_Fire");
		Assert.Equal("READY!", Shown("Spot 2 status"));
		Assert.Equal("Starting game in 4...", Shown("Subtitle"));
		// 175 frames (3.5 s) later the countdown reads 0, and 355 more frames bring up the round
		// with one character per player, in spot order.
		Play("175");
		Assert.Equal("Starting game in 0...", Shown("Subtitle"));
		Play("355");
		Character[] players = All<Character>();
		Assert.Equal(new[] { "Red run", "Blue run" }, players.Select(p => Get<Mesh>(p, "_runMesh").name));
		Assert.Equal(new[] { 0, 1 }, players.Select(p => p.MyId));
		// Keyboard 1 walks left for 100 frames; in the results P2 wins with the longer time, 7 s
		// against 6 s.
		Play("100 K1_Horizontal=-1");
		Play("450");
		Assert.Equal(new[] { "P1", "Time: 00:06", "P2-WON!", "Time: 00:07" }, new[] { 1, 2 }.SelectMany(i => new[] { Shown("Spot " + i + " player"), Shown("Spot " + i + " status") }));
		Assert.Equal(2, All<MainMenuCharacterSpot>().Length);
		// Fire on the results restarts with a 3 s countdown, and 200 frames (4 s) later the lobby
		// is back and no GameplayManager is left.
		Play("1 K2_Fire");
		Assert.Equal("Restarting game in 3...", Shown("Subtitle"));
		Play("200");
		Assert.Single(All<LobbyManager>());
		Assert.Equal("Press Fire to join", Shown("Subtitle"));
		Assert.Empty(All<GameplayManager>());
	}

	[Fact]
	public void ThreePlayersAreRankedByTheirTimesAndASecondFireRestartsAtOnce()
	{
		// After Play("pads Pad"), the pad player P1_ joins first and takes spot 1, ahead of both
		// keyboards.
		Play("pads Pad");
		Program.Load();
		foreach (string player in new[] { "P1_", "K1_", "K2_" })
		{
			Play("1 " + player + "Fire");
			Play("1");
		}
		// Keyboard 1 changes its skin before all three ready up.
		Play("1 K1_Horizontal=1");
		foreach (string player in new[] { "P1_", "K1_", "K2_" })
		{
			Play("1 " + player + "Fire");
			Play("1");
		}
		Play("500");
		Play("100 P1_Horizontal=-1");
		Play("100 K1_Horizontal=1");
		Play("500");
		// Players are ranked by time and the longest wins: P3 with 8 s gets gold, 7 s silver and 5
		// s bronze; no fourth spot is shown.
		Assert.Equal(new[] { "P1", "Time: 00:05", "P2", "Time: 00:07", "P3-WON!", "Time: 00:08" },
			new[] { 1, 2, 3 }.SelectMany(i => new[] { Shown("Spot " + i + " player"), Shown("Spot " + i + " status") }));
		Assert.DoesNotContain(All<MainMenuCharacterSpot>(), s => s.name == "Spot 4");
		Assert.Equal(new[] { "Spot 1: Bronze cup", "Spot 2: Silver cup", "Spot 3: Gold cup" },
			All<CupRotator>().Select(c => c.transform.parent.name + ": " + c.name).OrderBy(n => n));
		// One player's Fire on the results does not leave at once, but a second player's Fire
		// brings the lobby back immediately.
		Play("1 K2_Fire");
		Play("1");
		Assert.Empty(All<LobbyManager>());
		Play("1 K1_Fire");
		Assert.Single(All<LobbyManager>());
	}

	[Fact]
	public void ChangingCharacterWaitsTheDelayAndWrapsAround()
	{
		Program.Load();
		MainMenuCharacterSpot spot = All<MainMenuCharacterSpot>()[0];
		Play("1 K1_Fire");
		// After joining and waiting 20 frames, two presses one frame apart move the skin only one
		// step, to Blue.
		Play("20");
		Play("1 K1_Horizontal=1");
		Play("1");
		Play("1 K1_Horizontal=1");
		Assert.Equal("Skin Blue", spot.Prefab.name);
		// A press 11 frames after the last change is taken: Green, then Yellow, then Red, so the
		// list wraps; Horizontal = -1 steps back to Yellow.
		Play("10");
		Play("1 K1_Horizontal=1");
		Assert.Equal("Skin Green", spot.Prefab.name);
		foreach (string expected in new[] { "Skin Yellow", "Skin Red" })
		{
			Play("11");
			Play("1 K1_Horizontal=1");
			Assert.Equal(expected, spot.Prefab.name);
		}
		Play("11");
		Play("1 K1_Horizontal=-1");
		Assert.Equal("Skin Yellow", spot.Prefab.name);
	}

	[Fact]
	public void UnreadyingDuringTheCountdownStopsTheStart()
	{
		Program.Load();
		Play("1 K1_Fire");
		Play("1");
		// Readying starts the countdown, which shows 3 after 50 frames; Fire again unreadies and
		// stops it, so 400 frames later the lobby is still up and no transition data was made.
		Play("1 K1_Fire");
		Play("50");
		Assert.Equal("Starting game in 3...", Shown("Subtitle"));
		Play("1 K1_Fire");
		Assert.Equal("Game start interrupted(select your character)", Shown("Subtitle"));
		Play("400");
		Assert.Single(All<LobbyManager>());
		Assert.Empty(All<GameplayTransitionData>());
	}

	[Fact]
	public void TheTestKeyboardJoinsReadiesAndChangesTheThirdSpot()
	{
		Program.Load();
		MainMenuCharacterSpot spot = All<MainMenuCharacterSpot>()[2];
		// Input with no prefix belongs to the test keyboard, which joins the third spot (index 2).
		Play("1 Fire");
		Play("20");
		Assert.Equal("CONNECTED", Shown("Spot 3 status"));
		Play("1 Horizontal=-1");
		Play("20");
		Assert.Equal("Skin Blue", spot.Prefab.name);
		Play("1 Horizontal=1");
		Play("20");
		Assert.Equal("Skin Red", spot.Prefab.name);
		Play("1 Fire");
		Assert.Equal("READY!", Shown("Spot 3 status"));
	}
}
