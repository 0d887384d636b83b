using UnityEngine;

public class PlayerMovement : MonoBehaviour {
	public Rigidbody body;
	public float MoveForce = 100f;


	// Use this for initialization
	void Start () {
		if(body==null)
		{
			body=rigidbody;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 movement = new Vector3();

		//Add keyboard WASD control
		if(Input.GetAxis("Vertical")!=0f)
		{
			movement.z+=Input.GetAxis("Vertical");
		}
		if(Input.GetAxis("Horizontal")!=0f)
		{
			movement.x+=Input.GetAxis("Horizontal");
		}
		if(Input.GetAxis("Lateral")!=0f)
		{
			movement.y+=Input.GetAxis("Lateral");
		}

		// Force is along the body's own axes, so controls follow its facing; Lateral moves up and
		// down.
		body.AddRelativeForce(movement * MoveForce);

	}
}
