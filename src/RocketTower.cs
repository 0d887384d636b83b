using UnityEngine;

public class RocketTower : MonoBehaviour {
	public float FireTime = 1f;
	public Collider FireTrigger;
	public Transform CurrentTarget;
	public GameObject Rocket;
	public float NextFire;
	public Transform[] RotateToTarget;
	public float hitRandomization = 0.15f;

	private float currTargetDistance;
	private Transform thisTransform;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps counting down without a target, so a newly acquired target is fired on at once.
		NextFire-=Time.deltaTime;
		if(CurrentTarget!=null)
		{
			if(NextFire<=0f)
			{
				Fire();
				// Jitter keeps towers out of lockstep: with the defaults the next shot comes 0.85
				// to 1.15 seconds later.
				NextFire=FireTime+Random.Range(-hitRandomization,hitRandomization);
			}
		}

		if(CurrentTarget!=null)
		{
			foreach(Transform part in RotateToTarget)
			{
				part.LookAt(CurrentTarget);
				Vector3 euler = part.localRotation.eulerAngles;
				// Only yaw is kept so turret parts turn about their local up axis.
				euler.x = 0f;
				euler.z = 0f;
				Quaternion quat = new Quaternion();
				quat.eulerAngles = euler;
				part.localRotation=quat;
			}
		}
	}

	void Fire()
	{
		//spawn rocket
		GameObject proj = Instantiate(Rocket) as GameObject;
		proj.transform.position = transform.position;
		//target
		proj.GetComponent<HomingProjectile>().Target=CurrentTarget;
		//move through direction
			//In update;

		//do logic for when it hits target(handled in Projectile)
	}

	void OnTriggerEnter(Collider collider)
	{
		if(CurrentTarget==null)
		{
			CurrentTarget = collider.gameObject.transform;
			currTargetDistance = Vector3.Distance(thisTransform.position,CurrentTarget.position);
		}
	}

	void OnTriggerExit(Collider collider)
	{
		// Only the current target leaving clears it; OnTriggerStay then picks up another collider
		// still inside.
		if(collider.transform == CurrentTarget)
		{
			CurrentTarget = null;
		}
	}

	/// <summary>
	/// Switches to any collider nearer than the stored distance, which is updated whenever a target
	/// is taken.
	/// </summary>
	void OnTriggerStay(Collider collider)
	{
		if(CurrentTarget!=null)
		{
			//if the target is closer than current target
			float ownDistance = Vector3.Distance(thisTransform.position,collider.transform.position);
			if(ownDistance < currTargetDistance)
			{
				CurrentTarget = collider.gameObject.transform;
				currTargetDistance = ownDistance;
			}
		}
		else
		{
			CurrentTarget = collider.gameObject.transform;
			currTargetDistance = Vector3.Distance(thisTransform.position,CurrentTarget.position);
		}
	}
}
