/*
 * Drives the loaded gameplay scenes frame by frame through Play and checks deck play: picking up,
 * carrying, putting down and throwing cargo, players joining and walking, the cargo catcher and
 * spawner, deck-hit effects and the ship sinking. Each fact loads GameplayScene with
 * GameplayManagerScene, directly or through Join. It then reads live objects through All, private
 * fields through Get, and compares positions with Near. Input is given as strings: a leading frame
 * count, then pressed keys such as K1_Fire or axis values such as K1_Vertical=-1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DeckTests : World
{
	/// <summary>
	/// Loads both gameplay scenes and lets keyboard player 1 join with Fire; Single then fails
	/// unless exactly one Character is live.
	/// </summary>
	static Character Join()
	{
		Program.Load("GameplayScene", "GameplayManagerScene");
		Play("1 K1_Fire");
		Play("1");
		return All<Character>().Single();
	}

	// The crate that stands on the deck ahead of the first player start.
	static Cargo CrateAhead() => All<Cargo>().First(c => c.name == "Crate" && c.transform.position.z > 0);

	[Fact]
	public void HandsPickACargoInReachAndThrowIt()
	{
		Character me = Join();
		Rigidbody body = me.GetComponent<Rigidbody>();
		Cargo crate = CrateAhead();
		// Twenty frames of walking bring the character to the crate ahead, so the crate is in
		// reach before the barrel is moved next to it.
		Play("20 K1_Vertical=-1");
		// A barrel comes into reach after the crate and leaves again: the crate is the target again.
		Transform barrel = All<Cargo>().First(c => c.name == "Barrel").transform;
		Vector3 barrelPlace = barrel.position;
		barrel.position = crate.transform.position + new Vector3(-0.5f, 0, 0);
		Play("1 K1_Vertical=-1");
		barrel.position = barrelPlace;
		Play("1 K1_Vertical=-1");
		Play("1 K1_Fire K1_Vertical=-1");
		// The body's mass shows whether the character is carrying: 2 while holding the crate, and
		// back to 1 after the throw.
		Assert.Equal(2f, body.mass);
		Assert.Equal("Carry", me.GetComponent<MeshFilter>().mesh.name);
		Assert.Equal("Crate picked", crate.GetComponent<AudioSource>().lastPlayed.name);
		Play("10 K1_Vertical=-1");
		Near(Get<Transform>(me, "_overHead").position, crate.transform.position);
		Play("1 K1_Throw K1_Vertical=-1");
		Vector3 run = body.velocity;
		// The crate leaves with the thrower's velocity plus a forward push that grows with running
		// speed: at a speed of 5 this is run + forward × (9 + 0.2 × 5) = run + forward × 10.
		Near(run + Vector3.forward * (9 + 0.2f * run.magnitude), crate.GetComponent<Rigidbody>().velocity);
		Assert.Equal(1f, body.mass);
		Assert.Equal("Crate thrown", crate.GetComponent<AudioSource>().lastPlayed.name);
	}

	[Fact]
	public void ACargoInTheCatcherDrownsAndTheSpawnerLaunchesANewOne()
	{
		Program.Load("GameplayScene", "GameplayManagerScene");
		Cargo crate = CrateAhead();
		// Put over the catcher at z = 12, the crate drowns within 60 frames, yet the cargo count
		// stays at 4 until it is removed and a new one is launched.
		crate.transform.position = new Vector3(0, 1, 12);
		Play("60");
		Assert.Equal("Crate drown", crate.GetComponent<AudioSource>().lastPlayed.name);
		Assert.Single(All<ParticleSystem>(), p => p.name == "Drown splash");
		Assert.Equal(4, All<Cargo>().Length);
		Play("100");
		// This is true for a destroyed crate, because a destroyed Object compares equal to null.
		Assert.True(crate == null);
		Cargo launched = All<Cargo>().Last();
		Assert.Equal(4, All<Cargo>().Length);
		Play("100");
		// The launched cargo comes to rest on the deck within 0.5 units of (0, 1, 0).
		Near(new Vector3(0, 1, 0), launched.transform.position, 0.5f);
	}

	[Fact]
	public void FireWhileCarryingPutsTheLoadDownWhereThereIsRoom()
	{
		Character me = Join();
		Rigidbody body = me.GetComponent<Rigidbody>();
		Transform spot = Get<Transform>(me, "_putDownLocation");
		Cargo crate = CrateAhead();
		Play("20 K1_Vertical=-1");
		// Fire picks the crate up, and 50 frames later a second Fire sets it down at
		// _putDownLocation.
		Play("1 K1_Fire");
		Play("50");
		Play("1 K1_Fire");
		Near(spot.position, crate.transform.position);
		Assert.Equal(1f, body.mass);
		Play("10");
		Play("1 K1_Fire");
		Assert.Equal(2f, body.mass);
		// With the barrel standing on the put-down spot, Fire keeps the crate overhead and the
		// mass at 2.
		All<Cargo>().First(c => c.name == "Barrel").transform.position = spot.position;
		Play("10");
		Play("1 K1_Fire");
		Assert.Equal(2f, body.mass);
		Near(Get<Transform>(me, "_overHead").position, crate.transform.position);
	}

	[Fact]
	public void CharactersWaitHiddenUntilTheirPlayerPressesFire()
	{
		Program.Load("GameplayScene", "GameplayManagerScene");
		// Five frames with no input: nobody has joined and no character is shown.
		Play("5");
		Assert.Empty(All<Character>());
		Assert.Equal(0, GameplayManager.Instance.NumberOfPlayers);
		Play("1 K2_Fire");
		// The joiner takes the lowest free slot's character: its id and its start.
		Character shown = All<Character>().Single();
		Assert.Equal(0, shown.MyId);
		Near(All<PlayerStart>()[0].transform.position, shown.transform.position);
		Assert.Equal(1, GameplayManager.Instance.NumberOfPlayers);
		Play("20 K2_Horizontal=1");
		// Only keyboard 2 has joined, so moving past x = -2 shows that this character follows
		// keyboard 2's stick.
		Assert.True(shown.transform.position.x > -2);
		// Keyboard 1 then gets the next free slot: id 1 and the second start.
		Play("1 K1_Fire");
		Character next = All<Character>().Single(c => c != shown);
		Assert.Equal(1, next.MyId);
		Near(All<PlayerStart>()[1].transform.position, next.transform.position);
	}

	[Fact]
	public void CharactersWalkTheTurnedStickAndPushOthersInReach()
	{
		Program.Load("GameplayScene", "GameplayManagerScene");
		Play("1 K1_Fire");
		Play("1 K2_Fire");
		Character me = All<Character>().Single(c => c.MyId == 0), other = All<Character>().Single(c => c.MyId == 1);
		Play("50 K1_Horizontal=1");
		// A third body comes into reach after the other and leaves again: the other is pushed.
		Transform third = Object.Instantiate(Prefabs.Character).transform;
		third.position = other.transform.position + new Vector3(0, 0, -0.5f);
		Play("1");
		third.position = new Vector3(0, 1.5f, -5);
		Play("1");
		// Throw with empty hands pushes the other character in reach along +x, faster than 8.
		Play("1 K1_Throw");
		Assert.True(other.GetComponent<Rigidbody>().velocity.x > 8);

		Play("50");
		MultiInput input = All<MultiInput>().Single();
		// Setting _fixMoveAngle to 90 turns the stick: Horizontal = 1 now walks along world
		// forward (+z) with no x motion, and the character faces that way.
		input.gameObject.With(input, "_fixMoveAngle", 90f);
		Play("10 K1_Horizontal=1");
		Vector3 velocity = me.GetComponent<Rigidbody>().velocity;
		Assert.True(velocity.z > 1 && Mathf.Abs(velocity.x) < 0.01f);
		Near(Vector3.forward, me.transform.forward);
		Assert.Equal("Run", me.GetComponent<MeshFilter>().mesh.name);
		// After 30 frames with no input the mesh is back to Idle and the body is almost at rest.
		Play("30");
		Assert.Equal("Idle", me.GetComponent<MeshFilter>().mesh.name);
		Assert.True(me.GetComponent<Rigidbody>().velocity.magnitude < 0.1f);
	}

	[Fact]
	public void DeckHitsAreThrottledAndTheLastKindFliesWithDoubleForce()
	{
		Program.Load("GameplayScene", "GameplayManagerScene");
		Play("60");
		Cargo crate = CrateAhead();
		// Counts only live Deck dust effects, so effects that have ended drop out of the count.
		int Dust() => All<ParticleSystem>().Count(p => p.name == "Deck dust");
		// A landing shows the collision's effect and the DeckHit trigger's.
		crate.transform.position += Vector3.up / 2;
		Play("20");
		Assert.Equal(2, Dust());
		// A second drop within 20 frames adds only one effect to the 2 still shown, so one of the
		// two sources is throttled.
		crate.transform.position += Vector3.up / 2;
		Play("20");
		Assert.Equal(3, Dust());
		// After 60 more frames the earlier effects are gone, and a drop again shows both, 2 in
		// all.
		Play("60");
		crate.transform.position += Vector3.up / 2;
		Play("20");
		Assert.Equal(2, Dust());

		CargoSpawner spawner = All<CargoSpawner>().Single();
		// Each of four spawns in a row leaves with velocity (6, 6, 0); Skip(4) passes over the
		// four cargo on deck from the start, so a Barrel must be among the spawned ones.
		for (int i = 0; i < 4; i++)
		{
			spawner.SpawnCargo();
			Near(new Vector3(6, 6, 0), All<Cargo>().Last().GetComponent<Rigidbody>().velocity);
		}
		Assert.Contains(All<Cargo>().Skip(4), c => c.name == "Barrel");
	}

	[Fact]
	public void ALosingEdgeInTheSeaSinksTheShip()
	{
		Program.Load("GameplayScene", "GameplayManagerScene");
		Play("5");
		ShipController ship = All<ShipController>().Single();
		// Moving the first losing-edge trigger down into the sea finishes the ship within one
		// frame: it is marked dead, plays its sink sound and loses its HingeJoint.
		All<LoosingEdgeTrigger>()[0].transform.localPosition = new Vector3(-10, -2, 0);
		Play("1");
		Assert.True(ship.Died);
		Assert.Equal("Ship sink", ship.GetComponent<AudioSource>().lastPlayed.name);
		Assert.Null(ship.GetComponent<HingeJoint>());
		GameObject splash = Get<GameObject>(All<SplashShipTrigger>().Single(), "_myParticles");
		// Twenty frames later the splash particles are on and the ship is below y = -0.3; they are
		// off again 50 frames after that, and 200 more frames leave no cargo.
		Play("20");
		Assert.True(splash.activeSelf);
		Assert.True(ship.transform.position.y < -0.3f);
		Play("50");
		Assert.False(splash.activeSelf);
		Play("200");
		Assert.Empty(All<Cargo>());
	}
}
