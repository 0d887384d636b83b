/*
 * Builds the two levels in code and plays them from text typed at the console. Open installs
 * Loading and Game as the engine's level builders and loads one. Main then hands each typed line
 * to Step, which runs frames and returns Print's text view of the scene, until input ends or a
 * frame calls Quit. Game makes inactive prefab objects and passes them by reference to the tower,
 * spawning and wave behaviours that clone them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

// The start: does the host's part. It holds the two scenes as code, runs frames from typed input
// and prints the screen as text.
public static class Scenes {
	const int Invaders = 8;
	const int Rockets = 9;
	/// <summary>
	/// Layer 2 is also the layer Physics.Raycast skips, so a tower's 70-unit range sphere never
	/// stops a ray.
	/// </summary>
	const int Ranges = 2;

	static void Main () {
		Open(0);
		Console.WriteLine(Print());
		string line;
		while(!Engine.Quitting && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Step(line));
		}
	}

	/// <summary>
	/// Levels and Quitting are reset on every call, so a test can reopen a level after an earlier
	/// one quit.
	/// </summary>
	public static void Open (int level) {
		Engine.Levels = new Action[] { Loading, Game };
		Engine.Quitting = false;
		Engine.Load(level);
	}

	// One line: a whole number runs that many frames with no input; else comma separated entries,
	// NAME presses a button or key and NAME=VALUE sets an axis, for one frame.
	public static string Step (string line) {
		int frames;
		// "5" runs five frames with no typed input, and "0" or a negative number only prints. Any
		// other line, even a blank one, is read as entries and runs exactly one frame.
		if(int.TryParse(line.Trim(), out frames))
		{
			for(int i = 0; i < frames && !Engine.Quitting; i++)
			{
				Engine.Frame();
			}
			return Print();
		}
		foreach(string entry in line.Split(','))
		{
			// "Mouse X=90" sets that axis to 90 and a bare "Fire1" stores 1. Text after a second
			// '=' is ignored, a repeated name keeps its last value, and a value float.Parse cannot
			// read makes it throw.
			string[] pair = entry.Split('=');
			if(pair[0].Trim() != "")
			{
				Input.Pressed[pair[0].Trim()] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1f;
			}
		}
		// Input.Pressed is cleared at the end of this frame, so the entries last for this frame
		// alone.
		Engine.Frame();
		return Print();
	}

	public static string Print () {
		StringBuilder screen = new StringBuilder();
		screen.AppendFormat("LEVEL {0}, cursor {1}, {2}\n", Application.loadedLevel, Screen.lockCursor ? "locked" : "free", Screen.showCursor ? "shown" : "hidden");
		// Labels print in the order their objects were created. Disabled or empty labels are
		// skipped here and, because they hold a GUIText, are also left out of the count line
		// below.
		foreach(GUIText text in Object.FindObjectsOfType<GUIText>().Where(t => t.enabled && t.text != ""))
		{
			screen.AppendLine(text.text);
		}
		foreach(Planet planet in Object.FindObjectsOfType<Planet>())
		{
			screen.AppendFormat("{0}: {1}\n", planet.gameObject.name, planet.meshRenderer.material?.name);
		}
		// Everything else that is active is grouped by name, for example "Invader(Clone) x25".
		// Prefabs are inactive, so they are never listed.
		IEnumerable<GameObject> others = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.GetComponent<Planet>() == null && g.GetComponent<GUIText>() == null);
		screen.Append(string.Join(", ", others.GroupBy(g => g.name).Select(g => g.Key + " x" + g.Count())));
		return screen.ToString();
	}

	static GUIText Text (string name, string text) {
		GUIText guiText = new GameObject(name).AddComponent<GUIText>();
		guiText.text = text;
		guiText.fontSize = 20;
		return guiText;
	}

	/// <summary>
	/// The prefab is inactive, so it is not found, updated or collided with; Instantiate makes
	/// active clones of it. A radius of zero or less gives no collider.
	/// </summary>
	static GameObject Prefab (string name, int layer, float radius) {
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		prefab.layer = layer;
		if(radius > 0f)
		{
			prefab.AddComponent<Collider>().radius = radius;
		}
		return prefab;
	}

	static GameObject Explosion (string name, int damage, float radius, float seconds) {
		GameObject explosion = Prefab(name, 0, 0f);
		if(damage > 0)
		{
			DamageZone zone = explosion.AddComponent<DamageZone>();
			zone.Damage = damage;
			zone.Radius = radius;
		}
		explosion.AddComponent<DestroyAfterXSeconds>().Seconds = seconds;
		return explosion;
	}

	static void Loading () {
		Text("Title", "[ PRESS CONTROLS TO BEGIN ]");
		new GameObject("Loading Menu").AddComponent<LoadingMenu>();
	}

	static void Game () {
		// Rockets and tower ranges meet invaders alone.
		foreach(int layer in new[] { 0, Ranges, Rockets })
		{
			Physics.IgnoreLayerCollision(Rockets, layer);
			Physics.IgnoreLayerCollision(Ranges, layer);
		}

		// Timers are in seconds of frame time: the bomb's 1 second is 60 frames at the fixed 1/60
		// step.
		GameObject blast = Explosion("Rocket Explosion", 1, 3f, 0.5f);
		GameObject bomb = Explosion("Bomb", 3, 15f, 1f);

		GameObject rocket = Prefab("Rocket", Rockets, 0.5f);
		rocket.AddComponent<Rigidbody>();
		HomingProjectile homing = rocket.AddComponent<HomingProjectile>();
		homing.Speed = 1.5f;
		homing.LeaveTrailAfterDestroy = true;
		homing.Explosion = blast;
		rocket.AddComponent<DestroyAfterXSeconds>().Seconds = 3f;
		// The trail is a child, so Instantiate copies it with each rocket, and its timer runs one
		// second longer than the rocket's.
		GameObject trail = new GameObject("Trail");
		trail.transform.parent = rocket.transform;
		trail.AddComponent<TrailRenderer>();
		trail.AddComponent<DestroyAfterXSeconds>().Seconds = 4f;

		GameObject tower = Prefab("Rocket Tower", Ranges, 70f);
		GameObject turret = new GameObject("Turret");
		turret.transform.parent = tower.transform;
		RocketTower rocketTower = tower.AddComponent<RocketTower>();
		rocketTower.FireTrigger = tower.GetComponent<Collider>();
		rocketTower.FireTrigger.isTrigger = true;
		rocketTower.RotateToTarget = new[] { turret.transform };
		rocketTower.Rocket = rocket;

		GameObject anchor = Prefab("Anchor", 0, 0f);
		anchor.AddComponent<Rotate>();

		GameObject invader = Prefab("Invader", Invaders, 1f);
		invader.AddComponent<Rigidbody>();
		RigidbodyMoveToTarget mover = invader.AddComponent<RigidbodyMoveToTarget>();
		mover.MoveSpeed = 0.5f;
		mover.StopAtDistance = 8f;
		invader.AddComponent<OrbitAroundAnchor>().Anchor = anchor;
		invader.AddComponent<Health>().Explosion = Explosion("Invader Explosion", 0, 0f, 0.5f);
		invader.AddComponent<Enemy>();

		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<Rigidbody>();
		camera.AddComponent<PlayerMovement>();
		MatchMouseRotation look = camera.AddComponent<MatchMouseRotation>();
		look.xMultiplier = 1f;
		look.yMultiplier = 1f;
		SpawnOnMouseClick spawner = camera.AddComponent<SpawnOnMouseClick>();
		spawner.Spawns.Add(new NameSpawnPair { Name = "ROCKET TOWER", Cost = 15, ToSpawn = tower, Description = "FIRES HOMING ROCKETS AT INVADERS IN RANGE" });
		spawner.Spawns.Add(new NameSpawnPair { Name = "BOMB", Cost = 10, ToSpawn = bomb, Description = "HURTS EVERY INVADER NEAR THE PLANET ONCE" });
		spawner.SelectedText = Text("Selected", "");
		spawner.DescText = Text("Description", "");
		spawner.InstructionText = Text("Instruction", "[ FIRE1 AT A FREE PLANET TO BUILD ]");
		Menu menu = camera.AddComponent<Menu>();
		menu.menu = Text("Menu Panel", "[ MENU: RESTART, QUIT, MOUSE LOCK ]").gameObject;
		menu.controls = Text("Controls Panel", "[ CONTROLS: VERTICAL, HORIZONTAL, LATERAL MOVE; MOUSE X, MOUSE Y TURN; FIRE1 BUILDS; SELECT, MOUSE SCROLLWHEEL CHOOSE; MENU ]").gameObject;

		GameObject hud = new GameObject("HUD");
		// The HUD starts one unit in front of the camera, which stands at the origin facing +z.
		hud.transform.position = new Vector3(0f, 0f, 1f);
		hud.AddComponent<RotateWithCamera>();
		GUIText money = Text("Money", "");
		money.gameObject.AddComponent<MoneyDisplayHud>();
		money.gameObject.AddComponent<Wallet>().display = money;

		Material free = new Material("Free");
		Material captured = new Material("Captured");
		// Planets 1, 2 and 3 sit at these corners of a 60-unit square, each with a 5-unit sphere.
		// All three share the same two materials.
		Vector3[] places = { new Vector3(0f, 0f, 60f), new Vector3(60f, 0f, 60f), new Vector3(60f, 0f, 0f) };
		for(int i = 0; i < places.Length; i++)
		{
			GameObject planet = new GameObject("Planet " + (i + 1));
			planet.transform.position = places[i];
			planet.AddComponent<Collider>().radius = 5f;
			Planet p = planet.AddComponent<Planet>();
			p.meshRenderer = planet.AddComponent<MeshRenderer>();
			p.FreeTexture = free;
			p.CapturedTexture = captured;
		}

		PlanetManager planetManager = new GameObject("Planet Manager").AddComponent<PlanetManager>();
		planetManager.WinLose = Text("Win Lose", "");
		WaveManager waves = new GameObject("Wave Manager").AddComponent<WaveManager>();
		waves.planetManager = planetManager;
		waves.WaveEnemy = invader;
		waves.SpecialFrequency = 3;
		waves.Special2Frequency = 4;
		waves.WaveNumberText = Text("Wave", "");
		waves.SpecialWaveText = Text("Glorious", "");
		waves.SpecialWaveBonusText = Text("Glorious Bonus", "");
		waves.Special2WaveText = Text("Multitudinous", "");
		waves.Special2WaveBonusText = Text("Multitudinous Bonus", "");
		waves.PerWaveText = Text("Per Wave", "");
		waves.WaveTimeText = Text("Wave Time", "");

		// This runs last so that every label made above, the menu panels included, gets parented
		// under the HUD when it starts. A label made after this loop would not be.
		foreach(GUIText text in Object.FindObjectsOfType<GUIText>())
		{
			text.gameObject.AddComponent<AddToObjectOnStart>().TargetName = "HUD";
		}
	}
}
