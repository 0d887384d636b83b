/*
 * Steers a rigidbody toward Target and faces it, then keeps flying along the last direction once
 * Target is null. On any collision it damages a Health on the hit object, can detach its trail,
 * destroys itself and spawns Explosion.
 */
using UnityEngine;

public class HomingProjectile : MonoBehaviour {
	public float Speed = 1f;
	public float DestroyTime = 2f;
	public int Damage = 1;
	public Transform Target;
	public bool LeaveTrailAfterDestroy=false;
	public GameObject Explosion;

	private Vector3 lastDirection;
	private Rigidbody body;
	private Transform thisTransform;
	private bool Alive = true;

	// Use this for initialization
	void Start () {
		body = rigidbody;
		thisTransform = transform;
	}

	// Update is called once per frame
	void Update () {
		if(Target!=null)
		{
			Vector3 dir = Target.position - thisTransform.position;
			// Speed is a distance per frame, not per second, so travel rate follows frame rate.
			body.MovePosition(thisTransform.position+(dir.normalized*Speed));
			body.MoveRotation(Quaternion.LookRotation(dir.normalized));
			lastDirection = dir;
		}
		else
		{
			if(Alive) 
			{
				Alive = false;
			}

			body.MovePosition(thisTransform.position+(lastDirection.normalized*Speed));

		}
	}

	void Hit (GameObject target) {
		Health health = target.GetComponent<Health>();
		if(health != null)
		{
			health.Damage(Damage);
		}
		Object.Destroy(gameObject);
	}

	void OnCollisionEnter(Collision c)
	{
		if(LeaveTrailAfterDestroy)
		{
			TrailRenderer tr = GetComponentInChildren<TrailRenderer>();
			if(tr!=null)
			{
				// Moving the trail to this object's parent keeps it in the scene after this object
				// is destroyed.
				tr.transform.parent = transform.parent;
			}
		}

		Hit(c.gameObject);
		if(Explosion!=null)
		{
			Instantiate(Explosion,thisTransform.position,transform.rotation);
		}
	}
}
