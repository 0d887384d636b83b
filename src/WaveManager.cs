/*
 * Runs wave-based enemy spawning. Start seeds the counters and spawns an opening batch at two
 * planets. Update counts down two timers, releasing one enemy every SpawnDelayTime until the
 * wave's quota is used, then flags a new wave once WaveTime runs out. Spawn places each enemy,
 * aims it at the target planet and adds bonuses on special waves. NumWaves, NextSpecial and
 * NextSpecial2 are shared by Spawn, Update and SetText, so every special-wave check compares the
 * current wave against them.
 */
using UnityEngine;

public class WaveManager : MonoBehaviour
{
    public PlanetManager planetManager;
    public GameObject WaveEnemy;

    public int NumWaves = 1;
    public int NextSpecial;
    public int SpecialFrequency = 5;
    public int Special2Frequency = 5;
    public int HealthBoost = 1;
    public int HealthBoost2 = 1;
    public int NextSpecial2;
    public int InitialSpawn = 12;
    public int NextWaveCount;
    public float NextWaveTime;
    public float NextSpawnTime;
    public float WaveTime = 15;
    public int WaveNumber = 10;
    public  int ToSpawn;
    public float SpawnDelayTime = 1f;

    public System.Collections.Generic.List<RigidbodyMoveToTarget> enemies;

    public GUIText WaveNumberText;
    public GUIText SpecialWaveText;
    public GUIText SpecialWaveBonusText;
    public GUIText Special2WaveText;
    public GUIText Special2WaveBonusText;
    public GUIText PerWaveText;
    public GUIText WaveTimeText;

    bool spawnWave;

    // Use this for initialization
    void Start ()
    {
        ToSpawn = WaveNumber;
        NextWaveCount = ToSpawn + 1;
        NextSpecial = SpecialFrequency;
        NextSpecial2 = Special2Frequency;
        SetText();
        for (int i = 0; i < InitialSpawn; i++)
        {
            Spawn(planetManager.SpawnPlanet);
            // Needs at least two planets. Each pass spawns two enemies, so InitialSpawn 12 yields
            // 24.
            Spawn(planetManager.Planets[planetManager.Planets.Count - 2]);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // count down the walt time
        NextWaveTime -= Time.deltaTime;
        NextSpawnTime -= Time.deltaTime;
        // if a wave is to be spawned, setup the next one
        if (spawnWave)
        {
            // The flag set on an earlier frame is consumed here. Each wave grows by one: with
            // WaveNumber 10 and NumWaves 1, the next wave has 11 enemies and NumWaves becomes 2.
            spawnWave = false;
            ToSpawn = WaveNumber + NumWaves;
            NextWaveCount = ToSpawn;
            NumWaves++;
        }
        // if there is still some invaders to spawn and the timer if done, spawn invaders
        if (ToSpawn > 0 && NextSpawnTime <= 0)
        {
            Spawn();
            // On a multitudinous wave each tick adds a second enemy at the other spawn planet,
            // doubling the wave.
            if (NumWaves == NextSpecial2)
            {
                Spawn(planetManager.SpawnPlanet2);
            }
            NextSpawnTime = SpawnDelayTime;
            // Resetting this on every spawn makes the wave timer run WaveTime from the wave's last
            // spawn, not its first.
            NextWaveTime = WaveTime;
            ToSpawn--;
            // Special counters advance only after the final spawn, so every enemy of the wave
            // still matches. With SpecialFrequency 5, wave 5 matches, then NextSpecial becomes 10
            // and HealthBoost rises.
            if (ToSpawn <= 0)
            {
                if (NumWaves == NextSpecial2)
                {
                    NextSpecial2 += Special2Frequency;
                }
                if (NumWaves == NextSpecial)
                {
                    NextSpecial += SpecialFrequency;
                    HealthBoost++;
                }
            }
            SetText();
        }
        // if the remaining spawns are done and the timer has expired, start the next wave
        if (NextWaveTime <= 0 && ToSpawn <= 0)
        {
            spawnWave = true;
        }
    }

    /// <summary>
    /// A null planet means SpawnPlanet. Nothing is spawned after game over. The enemy heads for the
    /// target planet with orbiting switched off.
    /// </summary>
    private void Spawn(Planet planet = null)
    {
        if (planetManager.GameOver)
        {
            return;
        }
        if (planet == null)
        {
            planet = planetManager.SpawnPlanet;
        }
        GameObject go = Instantiate(WaveEnemy) as GameObject;
        go.transform.position = planet.transform.position;
        RigidbodyMoveToTarget rmtt = go.GetComponent<RigidbodyMoveToTarget>();
        rmtt.Target = planetManager.TargetPlanet.transform;
        rmtt.Enabled = true;
        OrbitAroundAnchor oaa = go.GetComponent<OrbitAroundAnchor>();
        oaa.Target = planetManager.TargetPlanet.transform;
        oaa.Enabled = false;
        // The glorious check comes first, so a wave that is both kinds gets only HealthBoost.
        // Bounty grows only on glorious waves.
        if (NumWaves == NextSpecial)
        {
            go.GetComponent<Health>().HealthPoints += HealthBoost;
            go.GetComponent<Enemy>().Bounty += HealthBoost;
        }
        else if (NumWaves == NextSpecial2)
        {
            go.GetComponent<Health>().HealthPoints += HealthBoost2;
        }
        // The enemies list must already exist.
        enemies.Add(rmtt);
    }

    void SetText()
    {
        string special = string.Empty;
        string nextSpecial = NextSpecial + string.Empty;
        // During a special wave its counter has not advanced yet, so the readout adds one
        // frequency to show the following one. If both match, the multitudinous label wins.
        if (NumWaves == NextSpecial)
        {
            special = " - GLORIOUS";
            nextSpecial = (NextSpecial + SpecialFrequency) + string.Empty;
        }
        string nextSpecial2 = NextSpecial2 + string.Empty;
        if (NumWaves == NextSpecial2)
        {
            special = " - MULTITUDINOUS";
            nextSpecial2 = (NextSpecial2 + Special2Frequency) + string.Empty;
        }
        WaveNumberText.text = string.Format("[ WAVE {0}{1} ]", NumWaves, special);
        SpecialWaveText.text = string.Format("[ NEXT GLORIOUS WAVE : {0} ]", nextSpecial);
        SpecialWaveBonusText.text = string.Format("[ GLORIOUS INVADER HEALTH BONUS : {0} ]", HealthBoost);
        Special2WaveText.text = string.Format("[ NEXT MULTITUDINOUS WAVE : {0} ]", nextSpecial2);
        Special2WaveBonusText.text = string.Format("[ MULTITUDINOUS INVADER HEALTH BONUS : 2 x {0} ]", HealthBoost2);
        PerWaveText.text = string.Format("[ INVADERS PER WAVE : {0} , {1} REMAINING ]", NextWaveCount, ToSpawn);
        // SetText runs only on spawns, so this shows the reset value rather than a live countdown.
        WaveTimeText.text = string.Format("[ NEXT WAVE IN {0} ]", NextWaveTime);
    }
}
