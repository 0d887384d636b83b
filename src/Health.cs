using UnityEngine;

public class Health : MonoBehaviour {
	public int HealthPoints = 1;
	public GameObject Explosion;

	public System.Action OnDeath;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Death is checked here rather than in Damage, so several hits in one frame explode the
		// object once.
		if(HealthPoints <= 0)
		{
			Explode();
		}
	}

	public void Damage(int damage)
	{
		HealthPoints -= damage;
	}

	private void Explode()
	{
		// Handlers run before Destroy, while this object's transform is still in place.
		if(OnDeath != null)
		{
			OnDeath();
		}
		Instantiate(Explosion,transform.position,transform.rotation);
		Destroy(gameObject);
	}
}
