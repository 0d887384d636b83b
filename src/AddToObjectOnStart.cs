/*
 * Puts this object under Target as its child. In Start, Target is looked up by TargetName if none
 * was assigned, and Add repeats the reparenting.
 */
using UnityEngine;

public class AddToObjectOnStart : MonoBehaviour {
	public GameObject Target;
	public string TargetName;

	// Use this for initialization
	void Start ()
	{
		if(Target == null)
		{
			Target = GameObject.Find(TargetName);
		}

		if(Target != null)
		{
			transform.parent = Target.transform;
		}
	}
	
	public void Add () {
		if(Target != null)
		{
			transform.parent = Target.transform;
		}
	}
}
