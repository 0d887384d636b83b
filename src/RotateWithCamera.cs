using UnityEngine;

public class RotateWithCamera : MonoBehaviour {
	private Vector3 startLoc;
	private Transform thisTransform;
	private Transform cameraTransform;

	// Use this for initialization
	void Start () 
	{
		thisTransform = transform;
		startLoc = thisTransform.localPosition;
		// Needs a camera tagged MainCamera at start; the object then follows it at its starting
		// offset and faces it.
		cameraTransform=Camera.main.transform;
	}

	// Update is called once per frame
	void Update ()
	{
		//copy position
		thisTransform.localPosition=cameraTransform.localPosition + startLoc;
		//look at
		thisTransform.LookAt(cameraTransform.position);
	}
}
