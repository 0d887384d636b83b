// Stand-in for the Unity engine: position and rotation in a parent chain (no scale).
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component {
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	internal List<Transform> children = new List<Transform>();
	Transform up;

	// Setting the parent keeps the world pose.
	public Transform parent {
		get { return up; }
		set
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			up?.children.Remove(this);
			up = value;
			up?.children.Add(this);
			position = pos;
			rotation = rot;
		}
	}

	public Vector3 position {
		get { return up is null ? localPosition : up.position + up.rotation * localPosition; }
		set { localPosition = up is null ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
	}

	public Quaternion rotation {
		get { return up is null ? localRotation : up.rotation * localRotation; }
		set { localRotation = up is null ? value : Quaternion.Inverse(up.rotation) * value; }
	}

	public Vector3 eulerAngles {
		get { return rotation.eulerAngles; }
		set { rotation = Quaternion.Euler(value); }
	}

	public Vector3 localEulerAngles {
		get { return localRotation.eulerAngles; }
		set { localRotation = Quaternion.Euler(value); }
	}

	public void LookAt (Transform target) {
		LookAt(target.position);
	}

	public void LookAt (Vector3 worldPosition) {
		rotation = Quaternion.LookRotation(worldPosition - position);
	}

	// Degrees about the local axes.
	public void Rotate (Vector3 eulerAngles) {
		localRotation = localRotation * Quaternion.Euler(eulerAngles);
	}
}
