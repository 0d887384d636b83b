// Stand-in for the Unity engine: bodies and sphere colliders, with queries and contact messages
// but no solver.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody : Component {
	public Vector3 velocity;

	// Mass 1: the force over one frame is added to the velocity along the body's own axes.
	public void AddRelativeForce (Vector3 force) {
		velocity = velocity + transform.rotation * force * Time.deltaTime;
	}

	public void MovePosition (Vector3 position) {
		transform.position = position;
	}

	public void MoveRotation (Quaternion rotation) {
		transform.rotation = rotation;
	}
}

// A sphere centred on its object.
public class Collider : Component {
	public float radius = 0.5f;
	public bool isTrigger;
}

public class Collision {
	public GameObject gameObject;
}

public struct Ray {
	public Vector3 origin;
	public Vector3 direction;

	public Ray (Vector3 origin, Vector3 direction) {
		this.origin = origin;
		this.direction = direction.normalized;
	}
}

public struct RaycastHit {
	public Collider collider;
	public Vector3 point;
}

public static class Physics {
	static HashSet<(int, int)> ignored = new HashSet<(int, int)>();
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

	public static void IgnoreLayerCollision (int layer1, int layer2) {
		ignored.Add((layer1, layer2));
		ignored.Add((layer2, layer1));
	}

	public static Collider[] OverlapSphere (Vector3 position, float radius) {
		return Object.FindObjectsOfType<Collider>().Where(c => Vector3.Distance(c.transform.position, position) <= c.radius + radius).ToArray();
	}

	// The nearest sphere that the ray enters within distance; layer 2 ("Ignore Raycast") is skipped.
	public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance) {
		hitInfo = new RaycastHit();
		foreach(Collider c in Object.FindObjectsOfType<Collider>())
		{
			Vector3 toRay = ray.origin - c.transform.position;
			float b = Vector3.Dot(toRay, ray.direction);
			float disc = b * b - Vector3.Dot(toRay, toRay) + c.radius * c.radius;
			float along = -b - (float)System.Math.Sqrt(disc);
			if(c.gameObject.layer != 2 && disc >= 0f && along >= 0f && along <= distance)
			{
				distance = along;
				hitInfo.collider = c;
				hitInfo.point = ray.origin + ray.direction * along;
			}
		}
		return hitInfo.collider is not null;
	}

	// Sends the frame's trigger enter, stay and exit and collision enter messages.
	internal static void Step () {
		Collider[] all = Object.FindObjectsOfType<Collider>();
		HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
		for(int i = 0; i < all.Length; i++)
		{
			for(int j = i + 1; j < all.Length; j++)
			{
				Collider a = all[i];
				Collider b = all[j];
				if(!ignored.Contains((a.gameObject.layer, b.gameObject.layer)) && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
				{
					now.Add((a, b));
				}
			}
		}
		// Trigger and collision messages go out whether or not either object has a Rigidbody,
		// unlike Unity, which needs a Rigidbody on at least one side.
		foreach((Collider a, Collider b) in now)
		{
			bool first = !touching.Contains((a, b));
			if(a.isTrigger || b.isTrigger)
			{
				if(first)
				{
					Both(a, b, "OnTriggerEnter");
				}
				Both(a, b, "OnTriggerStay");
			}
			else if(first)
			{
				// Only the first frame of a contact sends a collision message: there is no
				// OnCollisionStay or OnCollisionExit, unlike Unity, which sends both.
				Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
				Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
			}
		}
		foreach((Collider a, Collider b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
		{
			Both(a, b, "OnTriggerExit");
		}
		touching = now;
	}

	static void Both (Collider a, Collider b, string message) {
		Engine.Send(a.gameObject, message, b);
		Engine.Send(b.gameObject, message, a);
	}
}
