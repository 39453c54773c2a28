using UnityEngine;

/// <summary>
/// The game's level (level 1), built in code as its scene would hold it. Textures, sounds and the ice
/// material are blank placeholders with names; prefabs are taken out of the scene, so only their copies
/// are live.
/// </summary>
public static class Level {
	public static GameObject Player, Creature;
	public static Health PlayerHealth;
	public static GUITexture Blood;
	public static BallsCollector Hud;
	public static Transform Camera;
	static Renderer creatureRenderer;

	static GameObject Obj(string name, Transform parent, float x, float y, float z) {
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static BoxCollider Box(GameObject g, float centerY, float x, float y, float z) {
		var box = g.AddComponent<BoxCollider>();
		box.center = new Vector3(0, centerY, 0);
		box.size = new Vector3(x, y, z);
		return box;
	}

	static AudioSource Sound(string name, Transform parent) {
		var source = Obj(name, parent, 0, 0, 0).AddComponent<AudioSource>();
		source.clip = new AudioClip { name = name };
		return source;
	}

	static Texture2D Tex(string name) => new Texture2D(1, 1) { name = name };

	static Transform[] Points(string name, float y, params float[] xz) {
		var points = new Transform[xz.Length / 2];
		for (int i = 0; i < points.Length; i++) points[i] = Obj(name + i, null, xz[2 * i], y, xz[2 * i + 1]).transform;
		return points;
	}

	public static void Build() {
		new GameObject("PlayManager").AddComponent<PlayManager>();
		Box(Obj("Ground", null, 0, -0.5f, 40), 0, 100, 1, 140);

		// The player, on layer 8, which the controllers' ground probes skip; its box reaches 0.5 below its pivot.
		Player = Obj("Player", null, 0, 0.5f, 0);
		Player.tag = "Player";
		Player.layer = 8;
		Player.AddComponent<Rigidbody>().freezeRotation = true;
		var control = Player.AddComponent<MyController>();
		control.coll = Box(Player, 0.5f, 0.8f, 2, 0.8f);
		control.transf = Player.transform;
		Camera = Obj("Camera", Player.transform, 0, 1.7f, 0).transform;
		control.cam = Camera.gameObject;
		control.BreathSound = Sound("Breath", Player.transform);
		var weapon = control.weapon = Obj("Weapon", Camera, 0, -0.2f, 0.5f).AddComponent<Weapon>();
		weapon.audioS = Sound("Shot", weapon.transform);
		var impact = new GameObject("Impact");
		impact.AddComponent<TimedObjectDestructor>();
		Engine.Prefab(impact);
		for (int i = 0; i < 2; i++) {
			var muzzle = Obj("Muzzle" + i, weapon.transform, 0.4f * i - 0.2f, 0, 0).AddComponent<Muzzle>();
			muzzle.fire = muzzle.gameObject.AddComponent<ParticleSystem>();
			muzzle.lightA = muzzle.gameObject.AddComponent<Animation>();
			muzzle.impact = impact.transform;
			muzzle.weap = weapon;
		}
		var mask = Player.AddComponent<MaskControl>();
		Blood = mask.bloodMask = new GameObject("BloodMask").AddComponent<GUITexture>();
		Blood.color = new Color(1, 0, 0, 0);
		mask.bloodFadeSpeed = 0.1f;
		mask.Music = Sound("Music", null);
		PlayerHealth = Player.AddComponent<Health>();
		PlayerHealth.isPlayer = true;
		PlayerHealth.mask = mask;
		PlayerHealth.Model = Obj("Model", Player.transform, 0, 0, 0);
		PlayerHealth.Model.AddComponent<Rigidbody>().useGravity = false;
		PlayerHealth.Model.AddComponent<Stand>();
		PlayerHealth.Lighter = Obj("Flashlight", Camera, 0, 0, 0).AddComponent<Light>();
		var mobile = Player.AddComponent<MobileControls>();
		mobile.c = control;
		mobile.joystickBackground = Tex("JoystickBackground");
		mobile.joystickHandle = Tex("JoystickHandle");
		mobile.skin = new GUISkin();
		mobile.mouseLooks = new[] { Player.AddComponent<myMouseLook>(), Camera.gameObject.AddComponent<myMouseLook>() };
		mobile.mouseLooks[1].vertical = false;

		// The creature, made before SlenderMover, so that it starts before it is hidden.
		Creature = Obj("Creature", null, 25, 0.5f, 30);
		Creature.layer = 8;
		var body = Creature.AddComponent<Rigidbody>();
		body.freezeRotation = true;
		Box(Creature, 0.5f, 0.8f, 2, 0.8f);
		creatureRenderer = Creature.AddComponent<Renderer>();
		var legs = Creature.AddComponent<MyController>();
		legs.useAIc = true;
		legs.transf = Creature.transform;
		var ai = Creature.AddComponent<SlenderAI>();
		ai.Target = Player.transform;
		ai.Control = legs;
		ai.transf = Creature.transform;
		ai.HP = PlayerHealth;
		ai.Rend = creatureRenderer;
		ai.rigid = body;
		ai.CreepySound = Sound("CreepySound", Creature.transform);
		Creature.AddComponent<Stand>();

		// Ball spawns lie straight ahead of the player; the creature's lie well away from that path.
		var balls = new GameObject("CreateBalls").AddComponent<CreateBalls>();
		balls.Spawns = Points("BallSpawn", 0, 0, 5, 0, 9, 0, 13, 0, 17, 0, 21, 0, 25, 0, 29, 0, 33);
		balls.Balls = new Transform[6];
		for (int i = 0; i < 6; i++) {
			var ball = new GameObject("Ball" + i);
			var sphere = Obj("Sphere", ball.transform, 0, 0.5f, 0);
			Box(sphere, 0, 1, 1, 1);
			sphere.AddComponent<Ball>().Index = i;
			Engine.Prefab(ball);
			balls.Balls[i] = ball.transform;
		}
		var mover = new GameObject("SlenderMover").AddComponent<SlenderMover>();
		mover.SlenderSpawns = Points("CreatureSpawn", 0.5f, -30, 0, 30, 0, -30, 35, 30, 35);
		mover.SlenderMan = Creature.transform;
		mover.AI = ai;

		var hud = Hud = new GameObject("BallsCollector").AddComponent<BallsCollector>();
		hud.Balls = new Texture2D[6];
		for (int i = 0; i < 6; i++) hud.Balls[i] = Tex("Ball" + i);
		hud.Black = Tex("Black");
		hud.BG = Tex("WinBackground");
		hud.Skin = new GUISkin();
		hud.PH = PlayerHealth;
		hud.HeartBeat = Sound("HeartBeat", null);
		hud.AI = ai;

		var ice = Obj("IcePatch", null, 0, 0.5f, 3);
		Box(ice, 0, 4, 1, 2).isTrigger = true;
		ice.AddComponent<Ice>().IceMat = new PhysicMaterial("Ice");
	}

	/// <summary>
	/// Plays one line of input; false when a level is asked for that is not part of this project.
	/// </summary>
	public static bool Play(string line) {
		for (int n = Input.Read(line); n > 0; n--) {
			// No camera renders here: the creature counts as seen inside a 60 degree cone ahead of the view.
			creatureRenderer.isVisible = Vector3.Dot(Camera.forward, (Creature.transform.position - Camera.position).normalized) > 0.5f;
			if (!Engine.Frame()) return false;
		}
		return true;
	}

	public static string Status() => System.FormattableString.Invariant(
		$"t={Time.time:F2} player={Player.transform.position} health={PlayerHealth.Value:F1} blood={Blood.color.a:F2} balls={Hud.BallsNumber} creature={(Creature.activeSelf ? Creature.transform.position.ToString() : "hidden")}");
}
