/*
 * Hooks an enemy's death so it leaves orbit and pays Bounty into the wallet. Each frame while not
 * orbiting, it moves on to the manager's TargetPlanet once its current target planet is captured,
 * setting the same transform for both mover and orbiter.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	private RigidbodyMoveToTarget mover;
	private OrbitAroundAnchor orbiter;
	private PlanetManager planetManager;
	private Health health;

	public int Bounty = 5;

	// Use this for initialization
	void Start () {
		mover = GetComponent<RigidbodyMoveToTarget>();
		orbiter = GetComponent<OrbitAroundAnchor>();
		planetManager = FindObjectOfType<PlanetManager>();
		health = GetComponent<Health>();

		health.OnDeath += () =>
		{
			orbiter.RaiseAnchor();
		};

		health.OnDeath += () =>
		{
			Wallet.AddMoney(Bounty);
		};
	}
	
	// Update is called once per frame
	void Update () {
		if(!orbiter.Enabled)
		{
			if(mover.Target != null)
			{
				// This expects the mover's target to carry a Planet component.
				if(mover.Target.GetComponent<Planet>().Captured)
				{
					Transform pt = planetManager.TargetPlanet.transform;
					mover.Target = pt;
					orbiter.Target = pt;
				}
			}
		}
	}
}
