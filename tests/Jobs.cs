/*
 * Drives the game through xUnit tests: the constructor reloads level 1 with fresh static settings,
 * and each test then feeds input lines through Run, which plays them with Level.Play and captures
 * what the game writes to the console. Assertions read component state or look for tagged lines
 * such as "[sound] …", "[gui] …" and "[social] …" in that captured text. Helpers place the player
 * and the creature directly and reach private fields by reflection. Tests run one at a time
 * because they share static engine state and the process-wide Console.Out that Run redirects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's level on the engine stand-in, one job of shared/JOBS.md or a rule it rests on.
public class Jobs {
	readonly string start;
	readonly MyController control;

	/// <summary>
	/// xUnit builds a new instance for every test, so this resets each static that some test
	/// changes (game type, time scale, gravity) before the level loads; without it a mode-two or
	/// zero-gravity test would leak into the next one. The first frame's output is kept in start
	/// for the level-start test.
	/// </summary>
	public Jobs() {
		StaticParameters.GameType = 1;
		Time.timeScale = 1;
		Physics.gravity = new Vector3(0, -9.81f, 0);
		Engine.Levels[1] = Level.Build;
		Engine.LoadLevel(1);
		control = Level.Player.GetComponent<MyController>();
		control.Breath = 1;
		start = Run("");
	}

	/// <summary>
	/// Console.Out is restored in finally so that a failing Level.Play does not leave the console
	/// pointing at a discarded writer for the tests that follow.
	/// </summary>
	static string Run(params string[] lines) {
		var screen = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { foreach (var line in lines) Level.Play(line); }
		finally { Console.SetOut(screen); }
		return output.ToString();
	}

	/// <summary>
	/// Unlike the physics queries, this does not filter on activeInHierarchy, so components on
	/// inactive objects are counted too.
	/// </summary>
	static List<T> All<T>() where T : Component => Engine.scene.SelectMany(g => g.components).OfType<T>().ToList();

	static Vector3 Player { get => Level.Player.transform.position; set => Level.Player.transform.position = value; }

	/// <summary>
	/// The object is activated before it is moved, because it starts hidden.
	/// </summary>
	static Vector3 CreatureAt { set { Level.Creature.SetActive(true); Level.Creature.transform.position = value; } }

	// Puts the player against the ball for one frame.
	static string Touch(Ball ball) {
		// Puts the player 0.8 behind the ball along z, so their boxes overlap; one frame is enough
		// for the pickup to register.
		Player = ball.transform.position + new Vector3(0, 0, -0.8f);
		return Run("");
	}

	/// <summary>
	/// A private static is read and written through reflection; a value that a test writes here
	/// stays set after that test unless the level load resets it.
	/// </summary>
	static readonly FieldInfo TimeToLive = typeof(SlenderAI).GetField("TimeToLive", BindingFlags.NonPublic | BindingFlags.Static);

	[Fact]
	public void LevelStartPlacesBallsHidesTheCreatureAndShowsTheHud() {
		var spawns = CreateBalls.Instance.Spawns.Select(s => s.position).ToList();
		var used = All<Ball>().Select(b => b.transform.parent.position).Distinct().ToList();
		// Six distinct parent positions means that no two balls share a spawn, and each of those
		// positions must be one of the spawn points.
		Assert.Equal(6, used.Count);
		Assert.All(used, p => Assert.Contains(p, spawns));
		Assert.False(Level.Creature.activeSelf);
		Assert.Contains(Level.Creature.transform.position, SlenderMover.Instance.SlenderSpawns.Select(s => s.position));
		Assert.Contains("[ad] banner shows", start);
		// One black texture per ball icon; none of the six balls has been collected yet.
		Assert.Equal(6, start.Split('\n').Count(l => l.StartsWith("[gui] Texture Black")));
	}

	[Fact]
	public void WalkOnlyOnTheGroundWithFrictionJumpAndEaseTheCamera() {
		Level.Camera.localPosition = new Vector3(0, 5, 0);
		Run("");
		// The camera eases rather than jumps: from a local height of 5 it reads 3.3 after one
		// frame and 1.7 after the next.
		Assert.Equal(3.3f, Level.Camera.localPosition.y, 3);
		Run("");
		Assert.Equal(1.7f, Level.Camera.localPosition.y, 3);
		Run("50 Horizontal=-1");
		Assert.InRange(Player.x, -3, -1);
		Run("50");
		// After fifty frames with no input, friction has almost stopped the body.
		Assert.InRange(Level.Player.GetComponent<Rigidbody>().velocity.magnitude, 0, 0.05f);
		Run("3 Jump=1", "5");
		Assert.True(Player.y > 0.6f);
		// High in the air, forward input must not add any z velocity, because walking only works
		// on the ground.
		Player = new Vector3(0, 10, 0);
		Run("Vertical=1");
		Assert.Equal(0, Level.Player.GetComponent<Rigidbody>().velocity.z);
	}

	[Fact]
	public void SprintRunsOutOfBreathPausesAndRecoversForAsLongAgain() {
		// Sprints one frame at a time and returns the number of frames until the out-of-breath
		// sound plays, or -1 if that does not happen within 499 frames.
		int Sprint() {
			for (int frames = 1; frames < 500; frames++) if (Run("Horizontal=1 LeftShift").Contains("[sound] Breath")) return frames;
			return -1;
		}
		Run("30 Horizontal=1");
		Assert.InRange(Level.Player.GetComponent<Rigidbody>().velocity.x, 2, 3);
		int first = Sprint();
		Assert.InRange(Level.Player.GetComponent<Rigidbody>().velocity.x, 5, 6);
		// Walking for 250 frames is expected to recover the full breath, so the second sprint
		// should last within one frame of the first.
		Run("250 Horizontal=-1");
		Assert.InRange(Sprint(), first - 1, first + 1);
	}

	[Fact]
	public void LookTurnsByMouseAndDragButNotByTheJoystickOrAButtonFrame() {
		Run("Mouse_X=2 Mouse_Y=1");
		Assert.True(Level.Player.transform.forward.x > 0.1f);
		Assert.True(Level.Camera.forward.y > 0.05f);
		var ahead = Level.Player.transform.forward;
		// Touches on the left side do not turn the view; the repeated first touch and the blank
		// frame that ends the drag must leave the forward direction unchanged.
		Run("touch=200,100", "touch=200,100", "touch=230,130", "");
		Assert.Equal(ahead, Level.Player.transform.forward);
		Run("touch=600,300", "touch=650,300");
		Assert.NotEqual(ahead, ahead = Level.Player.transform.forward);
		// A drag on the right half turns the view while a button is also held.
		Run("touch=700,300 touch=750,60");
		Assert.NotEqual(ahead, ahead = Level.Player.transform.forward);
		// A frame in which a button is newly pressed does not turn the view, even though the drag
		// finger moved.
		Run("touch=750,300 touch=750,60");
		Assert.Equal(ahead, Level.Player.transform.forward);
	}

	[Fact]
	public void TouchControlsMoveJumpCrouchAndFireAndTheMouseCanStandIn() {
		// The opening touch on the left pad is sent twice before the finger moves down, and moving
		// it down 30 pixels sets forward input.
		Run("touch=200,100", "touch=200,100", "touch=200,130");
		Assert.Equal(1, control.zPressed);
		Run("20 touch=200,130");
		Assert.True(Player.z > 0.2f);
		Run("", "touch=750,60", "6 touch=750,60");
		Assert.Equal(1, control.yPressed);
		Assert.True(Player.y > 0.55f);
		// The touch at 575,25 is the crouch button, so vertical input becomes -1.
		Run("", "touch=575,25", "touch=575,25");
		Assert.Equal(-1, control.yPressed);
		Assert.Contains("[sound] Shot", Run("", "touch=875,125"));
		Level.Player.GetComponent<MobileControls>().UseMouse = true;
		// With UseMouse set, the mouse position and button act as a single touch.
		Assert.Contains("[sound] Shot", Run("", "mouse=875,125 mouse0", ""));
		Run("mouse=750,60 mouse0", "mouse=750,90 mouse0");
		Assert.Equal((0, 1, 1), (control.xPressed, control.yPressed, control.zPressed));
		// A frame with no input releases every axis.
		Run("");
		Assert.Equal((0, 0, 0), (control.xPressed, control.yPressed, control.zPressed));
	}

	[Fact]
	public void CollectingABallLightsItsIconCountsItRemovesItAndCallsTheCreature() {
		var ball = All<Ball>()[0];
		var output = Touch(ball);
		Assert.Equal(1, BallsCollector.Instance.BallsNumber);
		Assert.Contains($"[gui] Texture Ball{ball.Index} ", output);
		// Assert.False on the component relies on the engine's object-to-bool conversion, which is
		// false once the ball is destroyed.
		Assert.False(ball);
		Assert.Equal(5, All<Ball>().Count);
		Assert.True(Level.Creature.activeSelf);
	}

	[Fact]
	public void FromTheFifthBallTheHeartbeatPlaysAndTheCreatureNeverExpires() {
		// The first four pickups must not start the heartbeat; the fifth one does, and it also
		// leaves the creature's life time at infinity.
		Assert.DoesNotContain("HeartBeat", string.Concat(All<Ball>().Take(4).Select(Touch)));
		Assert.Contains("[sound] HeartBeat", Touch(All<Ball>()[0]));
		Assert.Equal(float.PositiveInfinity, TimeToLive.GetValue(null));
	}

	[Fact]
	public void TheSixthBallWinsModeOneWithTimeAndAchievements() {
		var output = string.Concat(All<Ball>().Select(Touch));
		Assert.Contains("[gui] Label \"You Win!\"", output);
		Assert.Equal(0, Time.timeScale);
		Assert.Matches(@"\[social\] score \d+ to quickest_finders", output);
		foreach (var id in new[] { "fast_complete", "complete_challenge", "clean_complete" }) Assert.Contains($"[social] achievement {id} 100", output);
	}

	[Fact]
	public void ASlowOrHurtWinEarnsNeitherFastNorClean() {
		// Forces a long play time by reflection and takes one point of damage, so the win keeps
		// complete_challenge but loses the fast and clean achievements.
		typeof(BallsCollector).GetField("TimePlayed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(BallsCollector.Instance, 180f);
		Level.PlayerHealth.hit(1);
		var output = string.Concat(All<Ball>().Select(Touch));
		Assert.Contains("complete_challenge", output);
		Assert.DoesNotContain("fast_complete", output);
		Assert.DoesNotContain("clean_complete", output);
	}

	[Fact]
	public void ModeTwoRespawnsCountsWithoutWinningAndReportsTheBestOnDeath() {
		StaticParameters.GameType = 2;
		// Always takes the first ball that is left; in mode two every collected ball is replaced,
		// so six pickups still leave six balls.
		var output = Run("") + string.Concat(Enumerable.Range(0, 6).Select(i => Touch(All<Ball>()[0])));
		Assert.Contains("[gui] Label \"Balls Collected: 0\"", output);
		Assert.Equal(6, All<Ball>().Count);
		Assert.Contains($"\"Balls Collected: {BallsCollector.Instance.BallsNumber}\"", output);
		Assert.Contains("[social] achievement more_than_five", output);
		Assert.DoesNotContain("You Win!", output);
		Assert.Equal(1, Time.timeScale);
		Level.PlayerHealth.hit(1000);
		// The best score is reported only after the death sequence has played for 250 frames.
		output = Run("250");
		Assert.Contains($"[social] score {BallsCollector.Instance.BallsNumber} to best_finders", output);
	}

	[Fact]
	public void TheCreatureTurnsToThePlayerWalksAndHurtsAndCreepsOnce() {
		CreatureAt = new Vector3(0, 0.5f, 15);
		var creature = Level.Creature.GetComponent<MyController>();
		var output = Run("");
		// On its first frame, a creature 15 ahead is expected to press forward and sideways at a
		// walk strength of 30.
		Assert.Equal((1, 1, 30f), (creature.zPressed, creature.xPressed, creature.walkStrength));
		output += Run("100");
		Assert.True(Level.Creature.transform.forward.z < -0.5f);
		Assert.True(Vector3.Distance(Player, Level.Creature.transform.position) < 10);
		Assert.True(Level.PlayerHealth.Value < 100);
		Assert.Equal(0, creature.xPressed);
		Assert.Single(output.Split('\n'), l => l == "[sound] CreepySound");
		// Turning the view changes the creature's walk strength from 30 to 22.5.
		Run("Mouse_X=36", "");
		Assert.Equal(22.5f, creature.walkStrength);
	}

	[Fact]
	public void DamageGrowsAsTheCreatureNears() {
		CreatureAt = new Vector3(0, 0.5f, 4);
		Run("");
		// At 4 units away, a single frame costs 0.25 health; at 13 units, five frames cost none.
		Assert.Equal(99.75f, Level.PlayerHealth.Value, 2);
		CreatureAt = new Vector3(0, 0.5f, 13);
		Run("5");
		Assert.Equal(100f, Level.PlayerHealth.Value, 2);
	}

	[Fact]
	public void TheCreatureHidesOnlyWhenFarUnseenAndExpired() {
		CreatureAt = new Vector3(49, 0.5f, 0);
		// Shortens the creature's life by reflection. It must stay while it is near its spot, or
		// while the player looks toward it, and it hides only once the player has turned away
		// again.
		TimeToLive.SetValue(null, 0.3f);
		Run("5");
		Assert.True(Level.Creature.activeSelf);
		Run("Mouse_X=18", "20");
		Assert.True(Level.Creature.activeSelf);
		Run("Mouse_X=-18", "");
		Assert.False(Level.Creature.activeSelf);
	}

	[Fact]
	public void TheCreatureMovesToTheSpawnNearestTheBallOnlyWhenThatIsNearer() {
		CreatureAt = new Vector3(0, 0.5f, 100);
		// Starting far away, the creature is moved to the spawn at 30,0.5,35 for a ball at
		// 20,0,30; starting 2 from the player, it stays where it is.
		SlenderMover.Instance.MoveToNearestSpawn(new Vector3(20, 0, 30));
		Assert.Equal(new Vector3(30, 0.5f, 35), Level.Creature.transform.position);
		CreatureAt = new Vector3(0, 0.5f, 2);
		SlenderMover.Instance.MoveToNearestSpawn(new Vector3(20, 0, 30));
		Assert.Equal(new Vector3(0, 0.5f, 2), Level.Creature.transform.position);
	}

	[Fact]
	public void DamageShowsBloodThatFadesHealthRegeneratesAndDeathShowsYouDiedLater() {
		var music = Level.Player.GetComponent<MaskControl>().Music;
		Level.PlayerHealth.hit(50);
		// Half damage gives a blood alpha of 0.25 and a music pitch of 0.875; ten frames later the
		// alpha reads 0.23 and health reads 51.
		Assert.Equal((0.25f, 0.875f), (Level.Blood.color.a, music.pitch));
		Run("10");
		Assert.Equal((0.23f, 51f), (Level.Blood.color.a, Level.PlayerHealth.Value), new Close());
		Level.PlayerHealth.hit(100);
		Run("");
		Assert.False(control.Active);
		Assert.False(Level.Player.GetComponent<myMouseLook>().enabled);
		Assert.False(Level.PlayerHealth.Model.GetComponent<Stand>().Active);
		Assert.False(Level.PlayerHealth.Lighter.enabled);
		// YOU DIED is not shown within 220 frames of death but is shown within the next 10.
		Assert.DoesNotContain("YOU DIED", Run("220"));
		var output = Run("10");
		Assert.Contains("[gui] Label \"YOU DIED\"", output);
		Assert.Contains("[gui] Button \"Restart\"", output);
		// A freshly added Health is expected to move away from 100 after one frame, staying
		// between 45 and 115.
		var other = new GameObject("Other").AddComponent<Health>();
		Run("");
		Assert.InRange(other.Value, 45, 115);
		Assert.NotEqual(100, other.Value);
	}

	/// <summary>
	/// Compares float pairs within 1e-3. Such a tolerance is not transitive, so GetHashCode returns
	/// a constant and every comparison falls through to Equals.
	/// </summary>
	class Close : IEqualityComparer<(float, float)> {
		public bool Equals((float, float) a, (float, float) b) => Math.Abs(a.Item1 - b.Item1) < 1e-3 && Math.Abs(a.Item2 - b.Item2) < 1e-3;
		public int GetHashCode((float, float) a) => 0;
	}

	[Fact]
	public void RestartReloadsTheLevelWithTimeRunningAndEscapeLeaves() {
		foreach (var ball in All<Ball>()) Touch(ball);
		var before = Level.Player;
		// The click at 500,225 presses Restart on the win screen; the old player object is
		// destroyed and a new level starts with its counters reset.
		Assert.Contains("[ad] banner shows", Run("mouse=500,225 mouse0", ""));
		Assert.False(before);
		Assert.Equal(0, BallsCollector.Instance.BallsNumber);
		Assert.Equal(1, Time.timeScale);
		// Level.Play returns false for Escape, so the game is left.
		Assert.False(Level.Play("Escape"));
	}

	[Fact]
	public void AShotHitsWithDamagePushesBodiesButNotBonusesAndLeavesATimedImpact() {
		var target = new GameObject("Target");
		target.transform.position = new Vector3(0.2f, 2, 10);
		target.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		var body = target.AddComponent<Rigidbody>();
		body.useGravity = false;
		var health = target.AddComponent<Health>();
		// With this much health the target survives the shot, so its loss can be measured; gravity
		// is off so that only the shot moves it.
		health.Value = 1000;
		var impact = control.weapon.muzzles[0].impact;
		var spark = new GameObject("Spark");
		spark.transform.parent = impact;
		Engine.Prefab(spark);
		// With detachChildren set, the spark outlives the impact object: after 50 frames only the
		// spark remains.
		impact.gameObject.GetComponent<TimedObjectDestructor>().detachChildren = true;
		Run("");
		float value = health.Value;
		Assert.Contains("[sound] Shot", Run("touch=875,125"));
		Assert.InRange(value - health.Value, 30, 50);
		Run("");
		Assert.Equal(20, body.velocity.z, 1);
		Assert.Equal(2, Engine.scene.Count(g => g.name == "Impact" || g.name == "Spark"));
		Run("50");
		Assert.Equal(new[] { "Spark" }, Engine.scene.Where(g => g.name == "Impact" || g.name == "Spark").Select(g => g.name));
		// Tagged HealthBox, the target is no longer pushed, so its velocity stays at 20.
		target.tag = "HealthBox";
		Run("", "touch=875,125", "");
		Assert.Equal(20, body.velocity.z, 1);
	}

	[Fact]
	public void MuzzlesFireTogetherInTurnOrByIndexAndSpreadIsCappedAndDecays() {
		var weapon = control.weapon;
		Muzzle first = weapon.muzzles[0], second = weapon.muzzles[1];
		weapon.fireMode = 0;
		weapon.Fire();
		Assert.Equal((0.11f, 0.11f), (first.randomize, second.randomize), new Close());
		weapon.fireMode = 1;
		weapon.Fire();
		weapon.Fire();
		weapon.Fire();
		// The asserted values fit a rise of 0.1 per shot with a cap of 0.3: in mode one the three
		// shots go first, second, first, so the first muzzle would reach 0.31 and is held at 0.3,
		// and the second reaches 0.21.
		Assert.Equal((0.3f, 0.21f), (first.randomize, second.randomize), new Close());
		weapon.Fire(1);
		Assert.Equal(0.3f, second.randomize, 3);
		Run("50");
		Assert.Equal(0.2f, first.randomize, 3);
		// Index 7 names no muzzle, so neither spread changes.
		weapon.Fire(7);
		Assert.Equal((0.2f, 0.2f), (first.randomize, second.randomize), new Close());
	}

	[Fact]
	public void AnEnemyBodyMovesFromInputFiresWithTheMouseAndStopsWhenKilled() {
		// Layer 8 is set, and the MeshCollider gets a player-sized box raised by half its height;
		// the enemy shares the player's weapon.
		var enemy = new GameObject("Enemy") { layer = 8 };
		enemy.transform.position = new Vector3(10, 0.5f, 0);
		enemy.AddComponent<Rigidbody>();
		var box = enemy.AddComponent<MeshCollider>();
		box.center = new Vector3(0, 0.5f, 0);
		box.size = new Vector3(0.8f, 2, 0.8f);
		var look = enemy.AddComponent<MouseLook>();
		var legs = enemy.AddComponent<EnemyController>();
		legs.weapon = control.weapon;
		Run("20 Horizontal=1");
		Assert.True(enemy.transform.position.x > 10.2f);
		Assert.Contains("[sound] Shot", Run("mouse0"));
		enemy.SendMessage("Kill");
		Assert.DoesNotContain("[sound] Shot", Run("", "mouse0"));
		Assert.False(look.enabled);
	}

	[Fact]
	public void TheIcePatchGivesTheColliderIceAndLeavingClearsIt() {
		// Standing at z 3 is on the ice patch; standing at z -3 is off it.
		Player = new Vector3(0, 0.5f, 3);
		Run("");
		Assert.Equal("Ice", control.coll.material.name);
		Player = new Vector3(0, 0.5f, -3);
		Run("");
		Assert.Null(control.coll.material);
	}

	[Fact]
	public void StandEasesUprightOrTowardTheTargetAndKillLetsItTopple() {
		var model = Level.PlayerHealth.Model.transform;
		var stand = model.gameObject.GetComponent<Stand>();
		// A 60 degree tilt leaves up.y at 0.5, and ten frames must bring it partway back toward
		// upright.
		model.rotation = Quaternion.AngleAxis(60, Vector3.right);
		Run("10");
		Assert.InRange(model.up.y, 0.55f, 0.9f);
		// With gravity off, a sideways target leans the model toward it.
		Physics.gravity = Vector3.zero;
		stand.target = Vector3.right;
		Run("50");
		Assert.True(model.up.x > 0.3f);
		Assert.True(model.gameObject.GetComponent<Rigidbody>().freezeRotation);
		stand.Kill();
		Run("");
		Assert.False(model.gameObject.GetComponent<Rigidbody>().freezeRotation);
	}
}
