/*
 * Counts the objects orbiting this planet and switches it between captured and free, swapping the
 * renderer material, by comparing Orbiters.Count with CaptureThreshold.
 */
using UnityEngine;
using System.Collections.Generic;

public class Planet : MonoBehaviour {
	public bool Captured;
	public int CaptureThreshold=10;
	public Material CapturedTexture;
	public Material FreeTexture;

	public List<GameObject> Orbiters;

	private PlanetManager planetManager;

	public MeshRenderer meshRenderer;

	public int NumInOrbit {
		get{ return Orbiters.Count;}
	}

	// Use this for initialization
	void Start () {
		//started freed
		Release();
		planetManager = FindObjectOfType<PlanetManager>();
	}
	
	// Update is called once per frame
	void Update () {
		//ball on your planet
		if(NumInOrbit>=CaptureThreshold)
		{
			Capture();
		}
		// Release uses a fifth of the threshold with integer division, so with 10 it happens below
		// 2 orbiters, and counts from 2 to 9 keep the current state.
		if(NumInOrbit<CaptureThreshold/5)
		{
			Release();
		}
	}

	private void Capture()
	{
		Captured = true;
		meshRenderer.material = CapturedTexture;
	}

	private void Release()
	{
		Captured = false;
		meshRenderer.material = FreeTexture;
	}

}
