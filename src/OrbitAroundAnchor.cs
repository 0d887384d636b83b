using UnityEngine;

/// <summary>
/// Puts an object into orbit once it comes within OrbitDistance of Target. It is pushed out to that
/// distance, parented under a freshly spawned anchor at the target that spins at a random rate, and
/// added to the target's Planet.Orbiters. While orbiting, it faces the target with LookRotation's
/// x, y and z added as Euler angles. RaiseAnchor undoes all of this, restoring the saved parent and
/// destroying the anchor.
/// </summary>
public class OrbitAroundAnchor : MonoBehaviour {
	public float OrbitSpeed = 0.2f;
	public float OrbitDistance = 9f;
	public float rotationFactor = 10f;
	public Quaternion LookRotation = new Quaternion(-90f,0f,0f,0f);
	public Vector3 OrbitDirection;
	public GameObject Anchor;
	public Transform Target;
	public bool Enabled;

	private Transform thisTransform;
	private Rigidbody thisRigidbody;
	private Transform initialParent;
	private Quaternion startRotation;
	private Quaternion endRotation;
	private GameObject anchor;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
		thisRigidbody = rigidbody;
	}
	
	// Update is called once per frame
	void Update () {
		if(Target!=null && !Enabled)
		{
			float distance = Vector3.Distance(Target.position,thisTransform.position);
			if(distance <= OrbitDistance)
			{
				//snap to orbit distance
				Vector3 v = thisTransform.localPosition;
				// The shortfall is added to local y; for example, a distance of 6 with
				// OrbitDistance 9 adds 3.
				v.y += OrbitDistance-distance;
				thisTransform.localPosition = v;

				SetAnchor();
			}
		}

		if(Enabled)
		{
			thisTransform.LookAt(Target.position);
			thisTransform.eulerAngles+=new Vector3(LookRotation.x,LookRotation.y,LookRotation.z);
		}
	}

	private void SetAnchor()
	{
		Enabled = true;
		//spawn a new anchor, parent to target
		anchor = Instantiate(Anchor,Target.position,Quaternion.identity) as GameObject;
		anchor.transform.parent = Target.transform;
		//add spin
		Rotate rotate = anchor.GetComponent<Rotate>();
		rotate.RotationSpeed = new Vector3(
			Random.Range(OrbitSpeed,-OrbitSpeed),
			Random.Range(OrbitSpeed,-OrbitSpeed),
			Random.Range(OrbitSpeed,-OrbitSpeed)
		);

		Planet planet = Target.gameObject.GetComponent<Planet>();
		planet.Orbiters.Add(gameObject);

		// The previous parent is saved here so RaiseAnchor can restore it.
		initialParent=thisTransform.parent;
		thisTransform.parent = anchor.transform;
	}

	public void RaiseAnchor()
	{
		if(Enabled)
		{
			Enabled=false;

			// Target must still be set at this point, so it is cleared only after this object is
			// removed from the planet's Orbiters.
			Planet planet = Target.gameObject.GetComponent<Planet>();
			planet.Orbiters.Remove(gameObject);

			Target=null;
			//remove the anchor
			thisTransform.parent = initialParent;
			Destroy(anchor);
		}
	}
}
