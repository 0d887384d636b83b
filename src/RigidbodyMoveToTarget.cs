/*
 * Moves this rigidbody toward Target while Enabled and at least StopAtDistance away, either
 * stepping by MovePosition or setting velocity. In every other case, velocity is zeroed.
 */
using UnityEngine;

public class RigidbodyMoveToTarget : MonoBehaviour {
	public Transform Target;
	public float MoveSpeed;
	public bool PhysicsMove;
	public bool Enabled;
	public float StopAtDistance;

	private Rigidbody thisBody;
	private Transform thisTransform;

	// Use this for initialization
	void Start () {
		thisBody = rigidbody;
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(Target!=null && Enabled && Vector3.Distance(Target.position,thisTransform.position) >= StopAtDistance)
		{
			if(!PhysicsMove)
			{
				Vector3 newLoc = thisTransform.position;
				// The direction is normalized, so each frame moves exactly MoveSpeed units
				// whatever the distance.
				newLoc+=(Target.position-thisTransform.position).normalized*MoveSpeed;
				thisBody.MovePosition(newLoc);
			}
			else
			{
				Vector3 dir = (Target.position-thisTransform.position).normalized*MoveSpeed;
				thisBody.velocity = dir;
			}
		}
		else
		{
			thisBody.velocity = Vector3.zero;
		}
	}
}
