// Stand-in for the Unity engine: the frame loop, levels, input, time and the application.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// What the host program drives: its level builders, the frames and the quit flag.
public static class Engine {
	public static System.Action[] Levels;
	public static bool Quitting;
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<Object> destroying = new List<Object>();
	internal static List<(MonoBehaviour behaviour, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
	internal static float time;
	internal static int levelToLoad = -1;

	internal static List<GameObject> Active () {
		return objects.Where(g => g.Active).ToList();
	}

	internal static IEnumerable<GameObject> Tree (GameObject root) {
		return new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));
	}

	static List<MonoBehaviour> Behaviours () {
		return Object.FindObjectsOfType<MonoBehaviour>().ToList();
	}

	// Every object leaves the scene and the builder of that level runs.
	public static void Load (int level) {
		objects.ToList().ForEach(Remove);
		invokes.Clear();
		Application.loadedLevel = level;
		Levels[level]();
	}

	public static void Frame () {
		List<MonoBehaviour> fresh;
		while((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
		{
			foreach(MonoBehaviour b in fresh)
			{
				b.started = true;
				Call(b, "Start", null);
			}
		}
		foreach(Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
		{
			// Bodies move by their velocity alone, with no gravity, unlike Unity, whose Rigidbody
			// uses gravity by default.
			body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
		}
		Physics.Step();
		foreach(var due in invokes.Where(i => i.due <= time).ToList())
		{
			invokes.Remove(due);
			if(!due.behaviour.destroyed)
			{
				Call(due.behaviour, due.method, null);
			}
		}
		// Update reaches every started behaviour even when enabled is false, unlike Unity, which
		// skips disabled behaviours.
		foreach(MonoBehaviour b in Behaviours().Where(b => b.started))
		{
			Call(b, "Update", null);
		}
		// Only destroyed GameObjects are removed; Destroy on a component has no effect here,
		// unlike Unity, which removes that component.
		destroying.OfType<GameObject>().ToList().ForEach(Remove);
		destroying.Clear();
		if(levelToLoad >= 0)
		{
			Load(levelToLoad);
			levelToLoad = -1;
		}
		time += Time.deltaTime;
		Input.Pressed.Clear();
	}

	static void Remove (GameObject root) {
		root.transform.parent?.children.Remove(root.transform);
		foreach(GameObject g in Tree(root).ToList())
		{
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			objects.Remove(g);
		}
	}

	// Messages go by name to every behaviour of an active object, as Start and Update do.
	internal static void Send (GameObject target, string message, object argument) {
		if(target.Active)
		{
			target.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, argument));
		}
	}

	static void Call (MonoBehaviour b, string method, object argument) {
		System.Type[] types = argument == null ? System.Type.EmptyTypes : new[] { argument.GetType() };
		MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
		m?.Invoke(b, argument == null ? null : new[] { argument });
	}
}

public static class Application {
	public static int loadedLevel;

	// Takes effect at the end of the frame.
	public static void LoadLevel (int index) {
		Engine.levelToLoad = index;
	}

	public static void Quit () {
		Engine.Quitting = true;
	}
}

public static class Screen {
	public static bool lockCursor;
	public static bool showCursor = true;
}

public static class Time {
	public static readonly float deltaTime = 1f / 60f;
}

public static class Random {
	static System.Random random = new System.Random();

	public static float Range (float min, float max) {
		return min + (max - min) * (float)random.NextDouble();
	}
}

// Answers from the current frame's input, which the host sets and a frame clears.
public static class Input {
	public static readonly Dictionary<string, float> Pressed = new Dictionary<string, float>();

	public static bool GetButtonDown (string buttonName) {
		return GetAxis(buttonName) != 0f;
	}

	public static float GetAxis (string axisName) {
		float value;
		return Pressed.TryGetValue(axisName, out value) ? value : 0f;
	}

	public static bool GetKeyDown (KeyCode key) {
		return GetButtonDown(key.ToString());
	}

	public static bool GetKey (KeyCode key) {
		// This is true only in a frame whose input names the key, exactly like GetKeyDown, unlike
		// Unity, where GetKey stays true while the key is held.
		return GetButtonDown(key.ToString());
	}
}

public enum KeyCode {
	Alpha4,
	LeftShift,
	RightShift
}

public class Camera : Behaviour {
	public static Camera main {
		get { return FindObjectOfType<Camera>(); }
	}

	// A 60 degree view from the camera's pose.
	public Ray ViewportPointToRay (Vector3 position) {
		float spread = 2f * (float)System.Math.Tan(System.Math.PI / 6);
		return new Ray(transform.position, transform.rotation * new Vector3((position.x - 0.5f) * spread, (position.y - 0.5f) * spread, 1f));
	}
}

// Plain holders: nothing is drawn.
public class GUIText : Behaviour {
	public string text = "";
	public int fontSize;
}

public class Material : Object {
	public Material (string name) {
		this.name = name;
	}
}

public class MeshRenderer : Component {
	public Material material;
}

public class TrailRenderer : Component {
}
