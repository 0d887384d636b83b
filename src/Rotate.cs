using UnityEngine;

public class Rotate : MonoBehaviour {
	public Vector3 RotationSpeed;
	public Transform thisTransform;
	// Use this for initialization
	void Start () {
		thisTransform = transform;
	}

	// Update is called once per frame
	void Update () {
		// RotationSpeed is degrees per frame, not per second.
		thisTransform.Rotate(RotationSpeed);
	}
}
