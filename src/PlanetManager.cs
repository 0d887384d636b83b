/*
 * Holds the planet list, gathering it from the scene when none was assigned. Each frame it picks
 * TargetPlanet and the spawn planets by scanning from the end of the list, then sets the win or
 * lose text and GameOver.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class PlanetManager : MonoBehaviour {
	public List<Planet> Planets;
	public Planet SpawnPlanet;
	public Planet SpawnPlanet2;
	public Planet TargetPlanet;
	public GUIText WinLose;
	public bool GameOver;

	private float timeInScene;

	// Use this for initialization
	void Start () {
		//build planet list
		if(Planets==null||Planets.Count==0)
		{
			Planets=FindObjectsOfType<Planet>().ToList();
		}

		if(Planets.Count>=2)
		{
			SpawnPlanet = Planets[Planets.Count-1];
			TargetPlanet = Planets[Planets.Count-1];
			SpawnPlanet2=SpawnPlanet;
		}

		WinLose.text=string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
		timeInScene += Time.deltaTime;

		//spawnPlanet code
		for(int i = Planets.Count-1; i >=0 ; i--)
		{
			Planet targetPlanet = Planets[i];
			// The scan runs from the last planet downward, and the first free planet found becomes
			// TargetPlanet.
			if(!targetPlanet.Captured)
			{
				TargetPlanet = targetPlanet;

				SpawnPlanet=Planets[Planets.Count-1];
				while(!SpawnPlanet.Captured&&i>=0)
				{
					SpawnPlanet = Planets[i--];
				}
				if(i<0)
				{
					SpawnPlanet2=SpawnPlanet;
					break;
				}
				targetPlanet = Planets[i];

				i++;
				while(!targetPlanet.Captured && i<=Planets.Count)
				{
					SpawnPlanet2 = Planets[i];
					i++;
					break;
				}

				break;
			}
		}

		if(Planets.Count(p=> p.Captured) == Planets.Count)
		{
			WinLose.text = "DEFEAT\n\n\n\nPress F9 TO RESTART";
			GameOver = true;
		}
		// Victory comes when the last planet in the list is free after more than 5 seconds in the
		// scene. The wait matters because each Planet starts released in its own Start.
		if(!Planets[Planets.Count-1].Captured && timeInScene > 5f)
		{
			WinLose.text = "VICTORY\n\n\n\nPress F9 TO RESTART";
			GameOver = true;
		}
	}
}
