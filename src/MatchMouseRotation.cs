using UnityEngine;

public class MatchMouseRotation : MonoBehaviour {
	public float xMultiplier;
	public float yMultiplier;

	private Transform thisTransform;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
	}

	// Update is called once per frame
	void Update () {
		float xCurr = Input.GetAxis("Mouse X");
		float yCurr = Input.GetAxis("Mouse Y");

		float newX = xCurr * xMultiplier;
		float newY = yCurr * yMultiplier;

		// Mouse Y is negated so moving the mouse up pitches up; pitch goes on x, yaw on y.
		thisTransform.localEulerAngles += new Vector3(-newY,newX,0f);
	}
}
