/*
 * Destroys its own game object Seconds after start, through a delayed Invoke.
 */
using UnityEngine;

public class DestroyAfterXSeconds : MonoBehaviour {
	public float Seconds = 6f;

	// Use this for initialization
	void Start () {
		Invoke("Destroy",Seconds);
	}
	
	void Destroy () {
		Object.Destroy(gameObject);
	}
}
