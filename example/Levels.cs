/*
 * Builds each level's objects for the host, which calls Build with a level's name and runs Awake
 * on the scene only after Build returns, so every public field set here is in place before any
 * script starts. Level01 is laid out along a bent track, and At turns a distance along that track
 * plus a height into a world point. Make and Shown create objects, and Box gives them colliders on
 * numbered layers. Prefab takes template objects out of the scene, so the scripts they are handed
 * to hold them without their being stepped, woken or listed as shown.
 */
using UnityEngine;

/// <summary>
/// Makes each level's objects, as the engine's scenes would: the fewest that the scripts look up
/// or are handed, with blank placeholders for art and sound.
/// </summary>
public static class Levels {

	/// <summary>
	/// The index in this array is the level index, so the host starts at "Splash" (index 0) and
	/// looks names up here for LoadLevel(string); a level added here also needs a branch in Build.
	/// </summary>
	public static readonly string[] names = { "Splash", "MainMenu", "Level01", "End" };

	// Level01's track: PathRoot and the child points that bend it.
	static readonly Vector3[] track = { new Vector3(-3, 0, 1), new Vector3(11, 0, 4), new Vector3(25, 0, 1), new Vector3(43, 0, 4) };

	/// <summary>
	/// A name with no branch here builds nothing, which leaves an empty scene.
	/// </summary>
	public static void Build(string level) {
		if (level == "Splash") {
			SplashScript splash = new GameObject("splash").AddComponent<SplashScript>();
			splash.fadeTex = new Texture2D(1, 1) { name = "fade" };
			// Sets public fields frame1 through frame26 by reflection, so SplashScript must
			// declare every one of them; a missing field makes GetField return null and SetValue
			// throw.
			for (int i = 1; i <= 26; i++)
				typeof(SplashScript).GetField("frame" + i).SetValue(splash, new Texture2D(1, 1) { name = "frame" + i });
		} else if (level == "MainMenu") {
			new GameObject("menu").AddComponent<MainMenuScript>();
			GameObject runner = Shown("runner", new Vector3(5, 0, 0), null);
			runner.AddComponent<Animation>();
			runner.AddComponent<MenuRunnerScript>().runSpeed = new Vector3(-0.1f, 0, 0);
		} else if (level == "Level01") {
			BuildLevel01();
		} else if (level == "End") {
			new GameObject("end").AddComponent<EndScript>();
		}
	}

	/// <summary>
	/// A point on Level01's track, h units along it and y above it.
	/// </summary>
	public static Vector3 At(float h, float y) {
		// Subtracts each segment's length from h until h fits in a segment. The segment lengths
		// are about 14.32, 14.32 and 18.25, so At(16, 0) leaves h = 1.68 on the second segment and
		// gives about (12.64, 0, 3.65). A negative h, or one past the end (about 46.88), extends
		// the first or last segment in a straight line. The height y is added straight up, not
		// across the track.
		for (int i = 1; i < track.Length; i++) {
			float length = Vector3.Distance(track[i - 1], track[i]);
			if (h <= length || i == track.Length - 1)
				return track[i - 1] + Vector3.Normalize(track[i] - track[i - 1]) * h + Vector3.up * y;
			h -= length;
		}
		// Only reached when the track has fewer than two points, since the loop body then never
		// runs.
		return track[0];
	}

	public static GameObject Make(string name, Vector3 position, Transform parent) {
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so position is relative to the parent, or is a
		// world position when parent is null.
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// The added Renderer is what Program.Screen checks to list an object as shown.
	/// </summary>
	static GameObject Shown(string name, Vector3 position, Transform parent) {
		GameObject go = Make(name, position, parent);
		go.AddComponent<Renderer>();
		return go;
	}

	/// <summary>
	/// The layer is what raycast layer masks test. A trigger box gets OnTriggerStay each step it
	/// overlaps any other box.
	/// </summary>
	public static void Box(GameObject go, int layer, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		go.layer = layer;
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
	}

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The template and all of its children leave the scene list, so Load never calls their Awake.
	/// </summary>
	static GameObject Prefab(GameObject go) {
		Engine.Prefab(go);
		return go;
	}

	/// <summary>
	/// The camera offset is local to the viewpoint, which has no rotation, so the camera sits at
	/// the track point plus the offset and is then turned to face that point.
	/// </summary>
	static void Viewpoint(string name, float at, Vector3 camera) {
		GameObject viewpoint = Make(name, At(at, 1), null);
		viewpoint.AddComponent<CamTargetScript>();
		GameObject viewCamera = Make("Camera", camera, viewpoint.transform);
		viewCamera.AddComponent<Camera>();
		viewCamera.transform.LookAt(At(at, 1));
		Make("DummyChara", new Vector3(), viewpoint.transform);
	}

	static void BuildLevel01() {
		GameObject root = Make("PathRoot", track[0], null);
		root.AddComponent<PathControl>();
		for (int i = 1; i < track.Length; i++)
			Shown("point" + i, track[i] - track[0], root.transform);
		// The top face is at y = 0, and the box spans x from -10 to 50 and z from -8 to 12, which
		// covers the whole track.
		Box(Make("ground", new Vector3(20, -0.5f, 2), null), 0, new Vector3(0, 0, 0), new Vector3(60, 1, 20), false);
		GameObject wall = Make("wall", At(7, 0), null);
		// The box rises from 0 to 1.5 above the wall's base. It is aligned with the world axes,
		// not with the track.
		Box(wall, 8, new Vector3(0, 0.75f, 0), new Vector3(0.4f, 1.5f, 6), false);
		// The box is 1 thick, so it spans heights 2.8 to 3.8 above the track.
		Box(Make("ceiling", At(20, 3.3f), null), 0, new Vector3(0, 0, 0), new Vector3(4, 1, 6), false);

		GameObject cloud = Make("cloud", Vector3.up, null);
		cloud.AddComponent<CloudScript>();
		Shown("CloudPlane", Vector3.up, cloud.transform);
		Prefab(cloud);
		VitalityScript wallHealth = wall.AddComponent<VitalityScript>();
		wallHealth.health = 10;
		wallHealth.cloudPrefab = cloud;
		GameObject deathSound = Prefab(Make("deathSound", Vector3.up, null));
		deathSound.AddComponent<PigDeathSoundScript>();
		GameObject shot = Prefab(Shown("shot", Vector3.up, null));
		shot.AddComponent<BulletScript>();

		GameObject player = Make("Player", At(0.5f, 0), null);
		// The box spans heights 0 to 2. The overlap test is strict, so a player standing exactly
		// on the ground's top at y = 0 does not touch it.
		Box(player, 12, new Vector3(0, 1, 0), new Vector3(0.6f, 2, 0.6f), true);
		player.AddComponent<AudioSource>();
		GameObject model = Make("skip07", new Vector3(), player.transform);
		model.AddComponent<Animation>();
		Make("GunNozzle", new Vector3(0, 1, 0.6f), model.transform);
		Shown("Skip", new Vector3(), model.transform);
		GameObject hair = Make("hair", new Vector3(0, 1.6f, -0.2f), model.transform);
		hair.AddComponent<RibbonMeshScript>();
		Make("hairMesh", new Vector3(), hair.transform).AddComponent<SkinnedMeshRenderer>();
		Transform bone = hair.transform;
		// Each bone hangs from the one before, so hair3 ends up at (0, 1.15, -0.8) in the model's
		// space.
		for (int i = 1; i <= 3; i++)
			bone = Make("hair" + i, new Vector3(0, -0.15f, -0.2f), bone).transform;
		// This aims one unit along world +x from the player's own spot, so the player faces +x and
		// does not follow the bend in the track.
		player.transform.LookAt(At(0.5f, 0) + Vector3.right);

		PlayerControl control = player.AddComponent<PlayerControl>();
		control.laserSound = Clip("laser");
		control.pogoSound = Clip("pogo");
		control.pogoBubbleSound = Clip("pogoBubble");
		control.jumpSound = Clip("jump");
		control.playerHurtSound = Clip("hurt");
		control.deathSoundPrefab = deathSound;
		control.cloudPrefab = cloud;
		control.bulletThing = shot;
		control.firstHealthThing = Shown("healthIcon", new Vector3(-6, 5, 0), null);
		control.firstEmptyHealthThing = Shown("emptyIcon", new Vector3(-6, 4.5f, 0), null);

		// The camera starts 2 above the player's start and 7 back along -z.
		GameObject cam = Make("Main Camera", At(0.5f, 2) + new Vector3(0, 0, -7), null);
		cam.AddComponent<Camera>();
		cam.AddComponent<CamScript>().playerObject = player;
		Viewpoint("viewpoint", 8, new Vector3(0, 2, -7));
		Viewpoint("viewpoint2", 22, new Vector3(0, 4, -10));

		SignScript sign = Make("sign", At(4, 0), null).AddComponent<SignScript>();
		sign.instruction = Shown("signPrompt", Vector3.up * 2, sign.transform);
		sign.theDisplayWindow = Shown("signWindow", Vector3.up * 3, sign.transform);
		Shown("refill", At(9, 0.5f), null).AddComponent<RefilHealth>().theSound = Clip("refill");
		Shown("plushealthA", At(11.5f, 0.5f), null).AddComponent<PlusHealth>().theSound = Clip("plushealth");
		Shown("checkpoint", At(16, 0), null).AddComponent<CheckpointScript>().checkpointLevel = "Level01";

		GameObject enemy = Make("enemy", At(26, 0), null);
		Box(enemy, 9, new Vector3(0, 0.7f, 0), new Vector3(0.8f, 1.4f, 0.8f), false);
		Shown("pigA", new Vector3(), enemy.transform).AddComponent<Animation>();
		EnemyAIBasicRun ai = enemy.AddComponent<EnemyAIBasicRun>();
		ai.chargePlayer = true;
		ai.leftDistance = 2;
		ai.rightDistance = 2;
		ai.startDelay = 20;
		VitalityScript pig = enemy.AddComponent<VitalityScript>();
		pig.health = 3;
		pig.cloudPrefab = cloud;
		pig.deathsoundprefab = deathSound;
		enemy.AddComponent<AudioSource>();

		GameObject bubble = Prefab(Shown("bubble", Vector3.up, null));
		Box(bubble, 10, new Vector3(0, 0, 0), new Vector3(0.8f, 0.8f, 0.8f), false);
		bubble.AddComponent<VitalityScript>().cloudPrefab = cloud;
		BubbleSpawner spawner = Shown("bubbleSpawner", At(31, 1.5f), null).AddComponent<BubbleSpawner>();
		spawner.bubblePrefab = bubble;

		GameObject bolt = Prefab(Shown("bolt", Vector3.up, null));
		bolt.AddComponent<BoltScript>();
		GameObject turret = Shown("turret", At(36, 0.5f), null);
		turret.AddComponent<AudioSource>();
		BoltShooterScript shooter = turret.AddComponent<BoltShooterScript>();
		shooter.boltPrefab = bolt;
		shooter.boltSound = Clip("bolt");
		shooter.shootPattern = new Vector3[] { new Vector3(-0.1f, 0, 0), new Vector3(0, 0, 0) };
		shooter.tickScale = 20;
		shooter.boltLife = 60;

		// The spikes are a trigger 0.3 tall, so they overlap the player's box, which spans 0 to 2,
		// whenever the two meet in x and z.
		Box(Shown("spikes", At(39.5f, 0), null), 11, new Vector3(0, 0.15f, 0), new Vector3(1, 0.3f, 6), true);
		// The name given here must appear in names, or LoadLevel only writes an error.
		Shown("teleporter", At(44, 0.5f), null).AddComponent<TeleporterScript>().destinationLevel = "End";

		Shown("spinner", At(2, 4), null).AddComponent<RotScript>().rotVec = new Vector3(0, 5, 0);
		GameObject water = Shown("water", At(5, -0.2f) + new Vector3(0, 0, 4), null);
		Mesh mesh = new Mesh();
		mesh.normals = new Vector3[] { Vector3.up, Vector3.up, Vector3.up, Vector3.up };
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		water.AddComponent<MeshFilter>().mesh = mesh;
		water.AddComponent<UVscroll>().scrollVec = new Vector3(0.01f, 0, 0);
		water.AddComponent<FlipNormals>();
		Shown("marker", At(3, 0), null).AddComponent<HideMe>();
		GameObject bird = Shown("bird", At(12, 5), null);
		bird.AddComponent<Animation>();
		bird.AddComponent<OffsetAnimation>();
		Shown("spark", At(6, 1), null).AddComponent<SelfDestruct>();
	}
}
