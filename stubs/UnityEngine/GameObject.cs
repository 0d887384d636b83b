// Stand-in for the Unity engine: scene objects and the components they hold.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class GameObject : Object {
	public int layer;
	public Transform transform;
	internal bool active = true;
	internal List<Component> components = new List<Component>();

	public GameObject (string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	// Off when this object or one of its parents is set inactive, or it is destroyed.
	internal bool Active {
		get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.Active); }
	}

	public T AddComponent<T> () where T : Component, new() {
		T component = new T();
		component.gameObject = this;
		// As a loaded scene does, null public lists and arrays are made empty.
		foreach(FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			System.Type type = field.FieldType;
			if(field.GetValue(component) == null && typeof(IList).IsAssignableFrom(type))
			{
				field.SetValue(component, type.IsArray ? System.Array.CreateInstance(type.GetElementType(), 0) : System.Activator.CreateInstance(type));
			}
		}
		components.Add(component);
		return component;
	}

	public T GetComponent<T> () {
		return components.OfType<T>().FirstOrDefault();
	}

	public void SetActive (bool value) {
		active = value;
	}

	public static GameObject Find (string name) {
		return Engine.Active().FirstOrDefault(g => g.name == name);
	}
}

public class Component : Object {
	public GameObject gameObject;

	public Transform transform {
		get { return gameObject.transform; }
	}

	public Rigidbody rigidbody {
		get { return GetComponent<Rigidbody>(); }
	}

	public T GetComponent<T> () {
		return gameObject.GetComponent<T>();
	}

	public T GetComponentInChildren<T> () {
		return Engine.Tree(gameObject).Where(g => g.Active).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;

	// Calls this behaviour's parameterless method of that name after that much game time.
	public void Invoke (string methodName, float time) {
		Engine.invokes.Add((this, methodName, Engine.time + time));
	}
}
