using UnityEngine;

public class LoadingMenu : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Pressing Controls leaves this screen for the scene at build index 1.
		if(Input.GetButtonDown("Controls"))
		{
			Application.LoadLevel(1);
		}
	}
}
