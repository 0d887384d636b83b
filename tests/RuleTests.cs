/*
 * Tests the game's rules by opening scene 1 and stepping it with the shared helpers Scenes.Open,
 * Play, Planet and Count, then checking component state and the returned screen text. Quiet and
 * QuickWaves prepare the scene. Quiet silences the WaveManager and keeps its invader prefab, so
 * Invader can place invaders by hand. QuickWaves speeds the waves up instead. Hold sets a planet's
 * orbiter count directly, and each test opens the scene before any Play call.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static JobTests;

// The rules that the jobs rest on.
public class RuleTests {
	/// <summary>
	/// Prefab stored by Quiet; Invader clones it, so Invader only works after a Quiet call.
	/// </summary>
	static GameObject invader;

	// The game with no waves, so that the test alone places invaders and orbiters.
	static void Quiet () {
		Scenes.Open(1);
		WaveManager waves = Object.FindObjectOfType<WaveManager>();
		invader = waves.WaveEnemy;
		waves.gameObject.SetActive(false);
		Play("1");
	}

	static void Hold (Planet planet, int orbiters) {
		// The list is filled with copies of the planet's own object, so only the count matters to
		// the capture rule, and Play lets the planet react to it.
		planet.Orbiters.Clear();
		planet.Orbiters.AddRange(Enumerable.Repeat(planet.gameObject, orbiters));
		Play("1");
	}

	static Transform Invader (Vector3 position) {
		return ((GameObject)Object.Instantiate(invader, position, Quaternion.identity)).transform;
	}

	// The game with waves back to back, one invader a frame, and Planet 1 never captured.
	static WaveManager QuickWaves () {
		Scenes.Open(1);
		WaveManager waves = Object.FindObjectOfType<WaveManager>();
		waves.WaveTime = 0.5f;
		waves.SpawnDelayTime = 0f;
		Planet(1).CaptureThreshold = 1000;
		return waves;
	}

	[Fact]
	public void PlanetIsCapturedAtTheThresholdAndFreedOnlyBelowAFifth () {
		Quiet();
		Planet planet = Planet(1);
		// Nine orbiters are one short of the threshold of ten.
		Hold(planet, 9);
		Assert.False(planet.Captured);
		Hold(planet, 10);
		Assert.Equal("Captured", planet.meshRenderer.material.name);
		// Two is a fifth of ten, which still keeps the capture, while one drops below it and frees
		// the planet.
		Hold(planet, 2);
		Assert.True(planet.Captured);
		Hold(planet, 1);
		Assert.False(planet.Captured);
		Assert.Equal("Free", planet.meshRenderer.material.name);
	}

	[Fact]
	public void PlanetManagerFollowsFallingPlanetsAndWinsOnlyAfterFiveSeconds () {
		Quiet();
		PlanetManager manager = Object.FindObjectOfType<PlanetManager>();
		// The target starts on planet 3 with both spawn points on planet 1, and each capture
		// shifts them as the next asserts trace.
		Assert.Equal(new[] { Planet(3), Planet(1), Planet(1) }, new[] { manager.TargetPlanet, manager.SpawnPlanet, manager.SpawnPlanet2 });
		Hold(Planet(3), 10);
		Assert.Equal(new[] { Planet(2), Planet(3), Planet(3) }, new[] { manager.TargetPlanet, manager.SpawnPlanet, manager.SpawnPlanet2 });
		Hold(Planet(2), 10);
		Assert.Equal(new[] { Planet(1), Planet(3), Planet(2) }, new[] { manager.TargetPlanet, manager.SpawnPlanet, manager.SpawnPlanet2 });
		Hold(Planet(1), 10);
		// Capturing the last free planet shows defeat at once.
		Assert.Contains("DEFEAT", manager.WinLose.text);
		Hold(Planet(3), 0);
		// Freeing planet 3 does not win straight away: defeat still shows after the first 280, and
		// victory only after 20 more.
		Assert.Contains("DEFEAT", Play("280"));
		Assert.Contains("VICTORY", Play("20"));
	}

	[Fact]
	public void WalletRefusesMoreThanTheBalanceAndKeepsIt () {
		Scenes.Open(1);
		Play("1");
		// Asking for 16 out of 15 fails and leaves the balance and its display at 15.
		Assert.False(Wallet.RemoveMoney(16));
		Assert.Equal(15, Wallet.GetMoney());
		Assert.Contains("[ $15 ]", Play("1"));
	}

	[Fact]
	public void WavesGrowAndGloriousAndMultitudinousWavesBoostInvaders () {
		WaveManager waves = QuickWaves();
		string screen = null;
		while(waves.NumWaves < 3)
		{
			screen = Play("1");
		}
		Assert.Contains("[ WAVE 3 - GLORIOUS ]", screen);
		// After wave 3 the next wave holds 12, and glorious invaders come with health 2 and bounty
		// 6.
		Assert.Equal(12, waves.NextWaveCount);
		Assert.Equal(2, waves.enemies.Last().GetComponent<Health>().HealthPoints);
		Assert.Equal(6, waves.enemies.Last().GetComponent<Enemy>().Bounty);
		while(waves.NumWaves < 4)
		{
			screen = Play("1");
		}
		int spawned = waves.enemies.Count;
		Assert.Contains("[ WAVE 4 - MULTITUDINOUS ]", screen);
		Assert.Contains("[ GLORIOUS INVADER HEALTH BONUS : 2 ]", screen);
		Assert.Contains("[ INVADERS PER WAVE : 13 , 12 REMAINING ]", screen);
		Play("1");
		// A multitudinous wave spawns two invaders per step, keeping the health bonus of 2 at a
		// bounty of 5.
		Assert.Equal(spawned + 2, waves.enemies.Count);
		Assert.Equal(2, waves.enemies.Last().GetComponent<Health>().HealthPoints);
		Assert.Equal(5, waves.enemies.Last().GetComponent<Enemy>().Bounty);
	}

	[Fact]
	public void GloriousWavesRecurWithTheirGrowingBonusWhenBothSpecialsFallTogether () {
		WaveManager waves = QuickWaves();
		waves.SpecialFrequency = 2;
		waves.Special2Frequency = 2;
		while(waves.NumWaves < 4)
		{
			Play("1");
		}
		// With both frequencies at 2 the specials coincide, the next special lands on wave 4, and
		// the bonus has grown to health 3 and bounty 7.
		Assert.Equal(4, waves.NextSpecial);
		Assert.Equal(3, waves.enemies.Last().GetComponent<Health>().HealthPoints);
		Assert.Equal(7, waves.enemies.Last().GetComponent<Enemy>().Bounty);
	}

	[Fact]
	public void RocketTowerSwitchesToANearerInvaderAndDropsOneThatLeaves () {
		Quiet();
		GameObject prefab = Camera.main.GetComponent<SpawnOnMouseClick>().Spawns[0].ToSpawn;
		RocketTower tower = ((GameObject)Object.Instantiate(prefab, new Vector3(0f, 500f, 0f), Quaternion.identity)).GetComponent<RocketTower>();
		// The far invader sits 60 away and the near one 20, on the tower's height.
		Transform far = Invader(new Vector3(0f, 500f, 60f));
		Play("1");
		Assert.Equal(far, tower.CurrentTarget);
		Transform near = Invader(new Vector3(0f, 500f, 20f));
		Play("1");
		Assert.Equal(near, tower.CurrentTarget);
		near.position = new Vector3(0f, 500f, 200f);
		Play("1");
		// Moving the near invader 200 away clears the target for one step, and the far one is
		// picked up on the next.
		Assert.True(tower.CurrentTarget == null);
		Play("1");
		Assert.Equal(far, tower.CurrentTarget);
	}

	[Fact]
	public void BuildingRefusesACapturedPlanetAndShortMoneyAndTheSelectionWraps () {
		Scenes.Open(1);
		// Aiming at a captured planet builds nothing and spends nothing, even with selection 3 and
		// a click.
		Play("1", "Mouse X=90", "3", "Fire1");
		Assert.Equal(0, Count("Rocket Tower(Clone)"));
		Assert.Equal(15, Wallet.GetMoney());
		Play("Mouse X=-90", "Fire1", "Fire1");
		// Two clicks with 15 in hand build only one tower, since the first uses up the money.
		Assert.Equal(1, Count("Rocket Tower(Clone)"));
		// Scrolling down from the first entry wraps round to the bomb.
		Assert.Contains("[ BOMB $10 ]", Play("Mouse ScrollWheel=-1"));
		Assert.Contains("[ ROCKET TOWER $15 ]", Play("Select=1"));
	}

	[Fact]
	public void DamageZoneReachesAHealthThroughAChildCollider () {
		Quiet();
		Transform invader = Invader(new Vector3(0f, 500f, 40f));
		GameObject part = new GameObject("Part");
		// The child collider's radius of 30 reaches out from the invader's position, 40 from the
		// zone, which is placed at the origin.
		part.AddComponent<Collider>().radius = 30f;
		part.transform.parent = invader;
		part.transform.localPosition = Vector3.zero;
		Object.Instantiate(Camera.main.GetComponent<SpawnOnMouseClick>().Spawns[1].ToSpawn, new Vector3(0f, 500f, 0f), Quaternion.identity);
		Play("1");
		Assert.Equal(-2, invader.GetComponent<Health>().HealthPoints);
	}

	[Fact]
	public void HomingRocketFliesOnStraightOnceItsTargetIsGone () {
		Scenes.Open(1);
		Play("1", "Fire1", "1");
		Transform rocket = Object.FindObjectOfType<HomingProjectile>().transform;
		Vector3 a = rocket.position;
		Object.Destroy(rocket.GetComponent<HomingProjectile>().Target.gameObject);
		Play("1");
		Vector3 b = rocket.position;
		Play("1");
		// With its target destroyed, two successive steps move the rocket by the same vector, to
		// four places.
		Assert.Equal(0f, Vector3.Distance(b - a, rocket.position - b), 4);
	}
}
