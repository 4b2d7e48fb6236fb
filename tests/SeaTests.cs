/*
 * Tests that drive the gameplay scenes and a debug scene through scripted Play lines. Results are
 * checked by finding live objects with All, reading private fields with Get and comparing
 * positions with Near. The World base constructor resets the engine before SeaTests loads its two
 * scenes. TestSceneTests captures console output in a StringWriter to check logged text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SeaTests : World
{
	public SeaTests()
	{
		Program.Load("GameplayScene", "GameplayManagerScene");
	}

	[Fact]
	public void TheCameraShakesForAboutASecondAndComesBack()
	{
		CameraController camera = All<CameraController>().Single();
		Vector3 start = camera.transform.localPosition;
		camera.StartShaking();
		Play("25");
		// While shaking, the camera sits more than one unit above its start. After 30 more it must
		// be back within 0.01.
		Assert.True(camera.transform.localPosition.y > start.y + 1);
		Play("30");
		Near(start, camera.transform.localPosition);
	}

	[Fact]
	public void AWaveThatHitsTheShipDropsAWeightAndGoesBackToThePool()
	{
		Play("500");
		Assert.Empty(All<SingleWaveController>());
		Play("2");
		SingleWaveController wave = All<SingleWaveController>().Single();
		// The loop is capped at 1000 so a missing weight fails at Single instead of hanging.
		for (int i = 0; i < 1000 && All<Sphere>().Length == 0; i++)
			Play("1");
		Sphere weight = All<Sphere>().Single();
		Assert.True(wave.forceFlag);
		Assert.Equal(All<DificultManager>().Single().sphereCurrentMass, weight.MyMass, 2);
		Play("10");
		Vector3 onDeck = weight.transform.position;
		// The weight must land on the deck, with y near 1, x within 10 and z within 7.
		Assert.True(Mathf.Abs(onDeck.y - 1) < 0.01f && Mathf.Abs(onDeck.x) < 10 && Mathf.Abs(onDeck.z) < 7);
		Play("40");
		// The wave is switched off with its flag cleared, comes back active, and the pool still
		// holds 2 waves.
		Assert.False(wave.gameObject.activeSelf || wave.forceFlag);
		for (int i = 0; i < 1000 && !wave.gameObject.activeSelf; i++)
			Play("1");
		Assert.True(wave.gameObject.activeSelf);
		Assert.Equal(2, Get<List<SingleWaveController>>(All<WaveGenerator>().Single(), "poolOfWaves").Count);
	}

	[Fact]
	public void TheWeightFollowsTheCurveThenGrowsWithGameTime()
	{
		Play("1");
		DificultManager difficulty = All<DificultManager>().Single();
		GameplayManager manager = GameplayManager.Instance;
		// With overwrites TotalGameTime. At 60 the expected mass is 1 + 0.5 * 3 = 2.5. At 200 it
		// is 1 + 0.05 * 200 = 11.
		manager.gameObject.With(manager, "TotalGameTime", 60f);
		Play("1");
		Assert.Equal(1 + 0.5f * 3, difficulty.sphereCurrentMass, 3);
		manager.gameObject.With(manager, "TotalGameTime", 200f);
		Play("1");
		Assert.Equal(1 + 0.05f * 200, difficulty.sphereCurrentMass, 3);
	}

	[Fact]
	public void WaterTilesLieInAGridAndBobWithTheirGreen()
	{
		Play("1");
		MeshRenderer[] tiles = All<MeshRenderer>();
		float[] steps = { -20, -10, 0, 10 };
		// Tiles are expected row by row, with z outer and x inner: 16 tiles spaced 10 apart, from
		// -20 to 10.
		Assert.Equal(steps.SelectMany(z => steps.Select(x => (x, z))), tiles.Select(t => (t.transform.localPosition.x, t.transform.localPosition.z)));
		Play("3");
		Assert.Contains(tiles, t => t.transform.localPosition.y != 0);
		for (int i = 0; i < 30; i++)
		{
			Play("1");
			foreach (MeshRenderer tile in tiles)
			{
				float y = tile.transform.localPosition.y;
				Assert.True(Mathf.Abs(y) <= 0.2f);
				// Green falls as height rises, so y = 0.2 gives 0.4 and y = -0.2 gives 0.6.
				Assert.Equal(0.5f - y * 0.5f, tile.material.color.g, 4);
			}
		}
	}

	[Fact]
	public void CupsAndTheSharkTurn()
	{
		GameObject cup = UnityEngine.Object.Instantiate(Prefabs.Cups[0]);
		Play("50");
		Assert.Equal(10f, cup.transform.eulerAngles.y, 1);
		Assert.Equal(340f, All<SharkController>().Single().transform.eulerAngles.y, 1);
	}
}

public class TestSceneTests : World
{
	[Fact]
	public void TheDebugToolsMoveSpawnAndLog()
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		// The finally block puts the console back even when an assert fails.
		try
		{
			Play("pads PadA PadB");
			Program.Load("TestScene");
			Character character = All<Character>().Single();
			Play("30 Horizontal=1");
			Assert.True(character.transform.position.x > 1);
			Assert.Contains("input = (1.0, 0.0)", log.ToString());
			Play("1 Fire");
			Assert.Contains("PadA 0" + Environment.NewLine + "PadB 1", log.ToString());
			// The sphere count goes 0, then 1 after 50 more, then 2 after 60, then 1 after 50.
			Play("169");
			Assert.Empty(All<Sphere>());
			Play("50");
			Assert.Single(All<Sphere>());
			Assert.Contains("enter", log.ToString());
			Play("60");
			Assert.Equal(2, All<Sphere>().Length);
			Play("50");
			Assert.Single(All<Sphere>());
		}
		finally
		{
			Console.SetOut(console);
		}
	}
}
