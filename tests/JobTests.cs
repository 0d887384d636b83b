/*
 * Checks the example end to end. Each test reopens a level with Scenes.Open and feeds lines
 * through Scenes.Step, so input, Start, physics, Invoke and Update run in whole frames as the
 * console would drive them. The engine's state is static and shared, so tests run one at a time.
 * Play returns the screen after its last line, Count counts active objects by name, and Planet
 * finds a planet's component by name.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the example's scenes, frames and typed input.
public class JobTests {
	public static string Play (params string[] lines) {
		string screen = null;
		foreach(string line in lines)
		{
			screen = Scenes.Step(line);
		}
		return screen;
	}

	/// <summary>
	/// Only active objects count, so the inactive "Invader" prefab is never included; tests count
	/// clones by their "(Clone)" name.
	/// </summary>
	public static int Count (string name) {
		return Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);
	}

	public static Planet Planet (int number) {
		return GameObject.Find("Planet " + number).GetComponent<Planet>();
	}

	[Fact]
	public void LoadingScreenOpensTheGameOnControls () {
		Scenes.Open(0);
		Assert.Contains("CONTROLS", Play("5"));
		// Application.LoadLevel takes effect at the end of a frame, so this one line is enough for
		// level 1 to be loaded when Play returns.
		Play("Controls");
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Object.FindObjectOfType<WaveManager>());
	}

	[Fact]
	public void MenuTogglesPanelsLocksTheCursorGivesMoneyRestartsAndQuits () {
		Scenes.Open(1);
		Assert.DoesNotContain("[ MENU:", Play("1"));
		string screen = Play("Menu,Controls,Mouse Lock");
		Assert.Contains("[ MENU:", screen);
		Assert.Contains("[ CONTROLS:", screen);
		Assert.Contains("cursor locked, hidden", screen);
		// These checks expect a start of $15 (again after Restart below), no change from Alpha4
		// alone, and 10 more with LeftShift held.
		Assert.Contains("[ $15 ]", Play("Alpha4"));
		Assert.Contains("[ $25 ]", Play("LeftShift,Alpha4"));
		Assert.DoesNotContain("[ MENU:", Play("Menu,Mouse Lock"));
		// Restart reloads at the end of its frame, and the following frame starts the new level's
		// behaviours.
		Assert.Contains("[ $15 ]", Play("Restart", "1"));
		Play("Quit");
		Assert.True(Engine.Quitting);
	}

	[Fact]
	public void FlightPushesAlongTheCameraAxesAndTheMouseTurnsIt () {
		Scenes.Open(1);
		Transform camera = Camera.main.transform;
		// A yaw of 90 degrees maps local forward (0,0,1) to world (1,0,0) and local right (1,0,0)
		// to (0,0,-1), while up stays (0,1,0). Equal pushes along all three axes therefore give x
		// = y = -z.
		Play("1", "Mouse X=90", "Vertical=1,Horizontal=1,Lateral=1", "1");
		Vector3 p = camera.position;
		Assert.True(p.x > 0f);
		Assert.Equal(p.x, p.y, 4);
		Assert.Equal(p.x, -p.z, 4);
		Play("Mouse Y=10");
		// The turn comes back as a pitch of -10 degrees, which eulerAngles wraps to (-10 + 360) %
		// 360 = 350.
		Assert.Equal(350f, camera.eulerAngles.x, 2);
		Assert.Equal(90f, camera.eulerAngles.y, 2);
	}

	[Fact]
	public void HudFollowsAndFacesTheCamera () {
		Scenes.Open(1);
		Play("1", "Horizontal=1", "10");
		Transform hud = GameObject.Find("HUD").transform;
		Vector3 camera = Camera.main.transform.position;
		Assert.True(camera.x > 0f);
		// After moving along +x without turning, the HUD must sit exactly 1 unit along world +z
		// from the camera.
		Assert.Equal(0f, Vector3.Distance(camera + new Vector3(0f, 0f, 1f), hud.position), 4);
		// A yaw of 180 degrees points the HUD's forward axis along -z, back toward the camera.
		Assert.Equal(180f, hud.eulerAngles.y, 2);
		Assert.Equal(hud, GameObject.Find("Money").transform.parent);
	}

	[Fact]
	public void WalletShowsGrowsAndShrinksBack () {
		Scenes.Open(1);
		Play("1");
		GUIText money = GameObject.Find("Money").GetComponent<GUIText>();
		Assert.Contains("[ $25 ]", Play("LeftShift,Alpha4"));
		Assert.Equal(22, money.fontSize);
		Play("10");
		Assert.Equal(20, money.fontSize);
		Assert.True(Wallet.RemoveMoney(25));
		Assert.Equal("[ $0 ]", money.text);
	}

	[Fact]
	public void FireBuildsTheSelectedTowerFacingTheFreePlanet () {
		Scenes.Open(1);
		string screen = Play("1", "Fire1");
		GameObject tower = GameObject.Find("Rocket Tower(Clone)");
		// (0,0,55) is where a ray from the origin along +z enters Planet 1. Raycast gets b = -60,
		// disc = 3600 - 3600 + 25 = 25 and along = 60 - 5 = 55.
		Assert.Equal(0f, Vector3.Distance(new Vector3(0f, 0f, 55f), tower.transform.position), 3);
		Assert.Equal(270f, tower.transform.eulerAngles.y, 2);
		// Building the $15 tower from the starting $15 leaves $0.
		Assert.Contains("[ $0 ]", screen);
		Assert.DoesNotContain("[ FIRE1", screen);
		Assert.Contains("[ BOMB $10 ]", Play("Select=1"));
	}

	[Fact]
	public void RocketTowerTakesAnInvaderFiresAndTurnsItsTurret () {
		Scenes.Open(1);
		Play("1", "Fire1", "1");
		RocketTower tower = Object.FindObjectOfType<RocketTower>();
		Assert.NotNull(tower.CurrentTarget.GetComponent<Enemy>());
		Assert.Single(Object.FindObjectsOfType<HomingProjectile>());
		Assert.InRange(tower.NextFire, 0.8f, 1.15f);
		Transform turret = tower.RotateToTarget[0];
		Vector3 toTarget = tower.CurrentTarget.position - turret.position;
		// Zeroing y makes the check demand a level turret facing the target's horizontal bearing.
		toTarget.y = 0f;
		Assert.Equal(0f, Vector3.Distance(toTarget.normalized, turret.rotation * new Vector3(0f, 0f, 1f)), 3);
	}

	[Fact]
	public void HomingRocketFliesAtItsTargetHurtsItExplodesAndLeavesTheTrail () {
		Scenes.Open(1);
		Play("1", "Fire1", "1");
		HomingProjectile rocket = Object.FindObjectOfType<HomingProjectile>();
		Health target = rocket.Target.GetComponent<Health>();
		Vector3 from = rocket.transform.position;
		float distance = Vector3.Distance(from, target.transform.position);
		Play("1");
		// The rocket should close 1.5 units in one frame, matching its Speed of 1.5. Precision 0
		// compares both sides rounded to whole numbers.
		Assert.Equal(distance - 1.5f, Vector3.Distance(rocket.transform.position, target.transform.position), 0);
		Vector3 heading = (target.transform.position - rocket.transform.position).normalized;
		Assert.Equal(0f, Vector3.Distance(heading, rocket.transform.rotation * new Vector3(0f, 0f, 1f)), 1);
		// A destroyed rocket compares equal to null through Object's == operator, which ends the
		// loop; 100 frames is the upper bound.
		for(int i = 0; i < 100 && rocket != null; i++)
		{
			Play("1");
		}
		Assert.True(target.HealthPoints <= 0);
		Assert.Equal(1, Count("Rocket Explosion(Clone)"));
		Assert.Null(GameObject.Find("Trail").transform.parent);
	}

	[Fact]
	public void ExplosionHurtsEveryHealthInItsRadiusAndVanishes () {
		Scenes.Open(1);
		Play("1", "3");
		GameObject bomb = Camera.main.GetComponent<SpawnOnMouseClick>().Spawns[1].ToSpawn;
		// An invader more than 30 units from Planet 3 is well outside the bomb's 15-unit radius.
		Health far = Object.FindObjectsOfType<Health>().First(h => Vector3.Distance(h.transform.position, Planet(3).transform.position) > 30f);
		Object.Instantiate(bomb, Planet(3).transform.position, Quaternion.identity);
		Play("1", "1");
		Assert.Empty(Planet(3).Orbiters);
		Assert.Equal(1, far.HealthPoints);
		Assert.Equal(1, Count("Bomb(Clone)"));
		// Sixty frames of 1/60 second reach the bomb's 1-second timer.
		Play("60");
		Assert.Equal(0, Count("Bomb(Clone)"));
	}

	[Fact]
	public void HealthRunsDeathHandlersThenExplodesOnceForSeveralHits () {
		Scenes.Open(1);
		Play("1");
		Health health = Object.FindObjectOfType<Health>();
		int explosionsInHandler = -1;
		// The handler records how many explosions exist when it runs; 0 means death handlers run
		// before the explosion is made.
		health.OnDeath += () => explosionsInHandler = Count("Invader Explosion(Clone)");
		health.Damage(1);
		health.Damage(1);
		Play("1", "1");
		Assert.Equal(0, explosionsInHandler);
		Assert.Equal(1, Count("Invader Explosion(Clone)"));
		Assert.True(health == null);
	}

	[Fact]
	public void InvadersFlyRetargetLeaveOrbitAndPayTheBounty () {
		Scenes.Open(1);
		Play("1");
		RigidbodyMoveToTarget mover = Object.FindObjectsOfType<RigidbodyMoveToTarget>().First(m => !m.GetComponent<OrbitAroundAnchor>().Enabled);
		Assert.Equal(Planet(3).transform, mover.Target);
		Assert.Equal(59.5f, Vector3.Distance(mover.transform.position, mover.Target.position), 3);
		Play("5");
		Assert.Equal(Planet(2).transform, mover.Target);
		Assert.Equal(Planet(2).transform, mover.GetComponent<OrbitAroundAnchor>().Target);
		OrbitAroundAnchor orbiter = Planet(3).Orbiters[0].GetComponent<OrbitAroundAnchor>();
		orbiter.GetComponent<Health>().Damage(1);
		// The bounty raises the starting $15 to $20, and Planet 3's orbit drops from 12 to 11.
		Assert.Contains("[ $20 ]", Play("1"));
		Assert.Equal(11, Planet(3).NumInOrbit);
		Assert.False(orbiter.Enabled);
		Assert.True(orbiter == null);
	}

	[Fact]
	public void InvadersWithinTheDistanceOrbitThePlanetOnASpinningAnchor () {
		Scenes.Open(1);
		Play("1");
		Assert.Equal(12, Planet(3).NumInOrbit);
		Transform invader = Planet(3).Orbiters[0].transform;
		Transform anchor = invader.parent;
		Assert.Equal(Planet(3).transform, anchor.parent);
		Vector3 spin = anchor.GetComponent<Rotate>().RotationSpeed;
		Assert.True(Math.Abs(spin.x) <= 0.2f && Math.Abs(spin.y) <= 0.2f && Math.Abs(spin.z) <= 0.2f);
		Assert.InRange(Vector3.Distance(invader.position, anchor.position), 7f, 9f);
		Quaternion spun = anchor.localRotation;
		Play("60");
		for(int i = 0; i < 60; i++)
		{
			spun = spun * Quaternion.Euler(spin);
		}
		Quaternion q = anchor.localRotation;
		// q and -q are the same rotation, so a dot product of magnitude 1 shows that 60 frames of
		// Rotate equal 60 products of Quaternion.Euler(spin).
		Assert.Equal(1f, Math.Abs(q.x * spun.x + q.y * spun.y + q.z * spun.z + q.w * spun.w), 4);
		Assert.DoesNotContain(Planet(3).Orbiters, o => Vector3.Distance(o.transform.position, Planet(2).transform.position) < 1f);
	}

	[Fact]
	public void PlanetsAreCapturedAndShowTheirMaterial () {
		Scenes.Open(1);
		string screen = Play("1", "3");
		Assert.Contains("Planet 3: Captured", screen);
		Assert.Contains("Planet 1: Free", screen);
		Assert.True(Planet(3).Captured);
	}

	[Fact]
	public void PlanetManagerNamesTargetAndSpawnPlanetsAndDefeat () {
		Scenes.Open(1);
		Play("5");
		PlanetManager manager = Object.FindObjectOfType<PlanetManager>();
		Assert.Equal(Planet(1), manager.TargetPlanet);
		Assert.Equal(Planet(3), manager.SpawnPlanet);
		Assert.Equal(Planet(2), manager.SpawnPlanet2);
		Assert.Contains("DEFEAT", Play("900"));
	}

	[Fact]
	public void WavesSpawnInitiallyThenLargerAfterEachPause () {
		Scenes.Open(1);
		string screen = Play("1");
		Assert.Equal(25, Count("Invader(Clone)"));
		Assert.Contains("[ WAVE 1 ]", screen);
		Assert.Contains("[ INVADERS PER WAVE : 11 , 9 REMAINING ]", screen);
		Assert.Contains("[ NEXT GLORIOUS WAVE : 3 ]", screen);
		// 1500 frames are 25 seconds of game time.
		screen = Play("1500");
		Assert.Contains("[ WAVE 2 ]", screen);
		Assert.Contains("[ INVADERS PER WAVE : 11 , ", screen);
	}
}
