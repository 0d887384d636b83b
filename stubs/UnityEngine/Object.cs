// Stand-in for the Unity engine: the base of scene objects, and copying, destroying and finding them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
	public string name;
	internal bool destroyed;

	static bool Gone (Object o) {
		return o is null || o.destroyed;
	}

	public static bool operator == (Object a, Object b) {
		return Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
	}

	public static bool operator != (Object a, Object b) {
		return !(a == b);
	}

	public static Object Instantiate (Object original) {
		Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
		// Only a GameObject can be copied; any other Object fails this cast, unlike Unity, which
		// also clones components and assets.
		GameObject copy = Copy((GameObject)original, null, copies);
		copy.name = original.name + "(Clone)";
		// The clone is always active, unlike Unity, where cloning an inactive object gives an
		// inactive clone.
		copy.active = true;
		foreach(Component component in copies.Values.OfType<Component>())
		{
			// References into the original tree are pointed at their copies; lists and arrays are new.
			for(System.Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(component);
					if(value is System.Array array)
					{
						System.Array fresh = (System.Array)array.Clone();
						for(int i = 0; i < fresh.Length; i++)
						{
							fresh.SetValue(CopyOf(fresh.GetValue(i), copies), i);
						}
						value = fresh;
					}
					else if(value is IList list)
					{
						IList fresh = (IList)System.Activator.CreateInstance(list.GetType());
						foreach(object item in list)
						{
							fresh.Add(CopyOf(item, copies));
						}
						value = fresh;
					}
					field.SetValue(component, CopyOf(value, copies));
				}
			}
		}
		return copy;
	}

	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		GameObject copy = (GameObject)Instantiate(original);
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy;
	}

	static object CopyOf (object value, Dictionary<Object, Object> copies) {
		Object copy;
		return value is Object original && copies.TryGetValue(original, out copy) ? copy : value;
	}

	static GameObject Copy (GameObject original, Transform parent, Dictionary<Object, Object> copies) {
		GameObject copy = new GameObject(original.name);
		copy.layer = original.layer;
		copy.active = original.active;
		copies[original] = copy;
		copies[original.transform] = copy.transform;
		copy.transform.parent = parent;
		copy.transform.localPosition = original.transform.localPosition;
		copy.transform.localRotation = original.transform.localRotation;
		foreach(Component component in original.components.Skip(1))
		{
			Component clone = (Component)component.MemberwiseClone();
			clone.gameObject = copy;
			if(clone is MonoBehaviour behaviour)
			{
				behaviour.started = false;
			}
			copy.components.Add(clone);
			copies[component] = clone;
		}
		foreach(Transform child in original.transform.children)
		{
			Copy(child.gameObject, copy.transform, copies);
		}
		return copy;
	}

	// Takes effect at the end of the frame.
	public static void Destroy (Object obj) {
		Engine.destroying.Add(obj);
	}

	public static T FindObjectOfType<T> () {
		return FindObjectsOfType<T>().FirstOrDefault();
	}

	public static T[] FindObjectsOfType<T> () {
		return Engine.Active().SelectMany(g => g.components).OfType<T>().ToArray();
	}
}
