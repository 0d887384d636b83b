/*
 * Deals Damage once, at start, to the Health of each collider within Radius of this object,
 * checking the collider's own object first and then its direct parent.
 */
using UnityEngine;

public class DamageZone : MonoBehaviour {
	public int Damage = 1;
	public float Radius = 20f;

	private Vector3 lastDirection;

	// Use this for initialization
	void Start () {
		Collider[] cols = Physics.OverlapSphere(transform.position, Radius);
		foreach(Collider col in cols)
		{
			Hit(col.gameObject);
		}
	}
	
	void Hit (GameObject target) {
		Health health = target.GetComponent<Health>();
		if(health == null && target.transform.parent != null)
		{
			health = target.transform.parent.gameObject.GetComponent<Health>();
		}
		if(health != null)
		{
			health.Damage(Damage);
		}
	}
}
