// A stand-in for the Unity engine: its objects and scripts, and the host that runs their frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal static int count;
		internal int id = ++count;
		internal float destroyAt = float.MaxValue;
		public string name;
		public override string ToString() => name;
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => original.Clone(position, rotation);
		/// <summary>
		/// Only a GameObject's destroyAt is checked when a frame ends, so destroying a component
		/// removes nothing here, whereas Unity removes that component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) { if (obj != null) obj.destroyAt = Math.Min(obj.destroyAt, Time.time + t); }
		public static void DestroyObject(Object obj) => Destroy(obj);
	}

	public class Component : Object {
		internal bool started;
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Copy(GameObject owner) {
			var c = (Component)MemberwiseClone();
			c.id = ++count;
			c.started = false;
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(string methodName, object value = null) => Host.Send(this, methodName, value == null ? [] : [value]);
		public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));
		IEnumerator Repeat(string methodName, float time, float repeatRate) {
			yield return new WaitForSeconds(time);
			while (true) {
				Host.Send(this, methodName);
				yield return new WaitForSeconds(repeatRate);
			}
		}
		public static void print(object message) => Host.Log(message?.ToString());
	}

	public class GameObject : Object {
		internal List<Component> components = new();
		public string tag = "Untagged";
		public Transform transform;
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}
		/// <summary>
		/// Here both Awake and Start wait for the next Host.Frame, while Unity calls Awake as soon
		/// as the component is added to an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => Host.objects.Find(o => o.name == name);
		internal GameObject Clone(Vector3 position, Quaternion rotation) {
			var clone = new GameObject(name + "(Clone)") { tag = tag };
			clone.components = components.Select(c => c.Copy(clone)).ToList();
			clone.transform = clone.GetComponent<Transform>();
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}
	}

	public class Transform : Component {
		public Vector3 position, localScale = new(1, 1, 1);
		public Quaternion rotation;
		public List<Transform> children = new();
		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		/// <summary>
		/// Fixed at 0.02 s here; Unity's deltaTime varies from frame to frame.
		/// </summary>
		public const float deltaTime = 0.02f;
		public static float time => Host.frame * deltaTime;
	}

	public static class Input {
		static string[] held = [], before = [];
		internal static void Hold(string[] keys) { before = held; held = keys; }
		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
	}

	public static class Random {
		static System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Application {
		public static void Quit() { Host.quit = true; Host.Log("quit"); }
	}

	// The host's part: builds and runs the scenes, one frame (one fixed step) a call.
	public static class Host {
		class Routine { public MonoBehaviour owner; public IEnumerator it; public float due; }
		static List<Routine> routines = new();
		internal static int frame;
		internal static string next;
		public static List<GameObject> objects = new();
		public static Dictionary<string, Action> scenes = new();
		public static List<string> log = new();
		public static bool quit;

		public static void Log(string line) { log.Add(line); Console.WriteLine(line); }

		public static void Load(string scene) {
			objects.Clear();
			routines.Clear();
			Physics2D.contacts.Clear();
			Log("scene " + scene);
			scenes[scene]();
		}

		public static void Frame(params string[] keys) {
			Input.Hold(keys);
			var fresh = objects.SelectMany(o => o.components).Where(c => !c.started).ToList();
			fresh.ForEach(c => c.started = true);
			fresh.ForEach(c => Send(c, "Awake"));
			fresh.ForEach(c => Send(c, "Start"));
			foreach (var r in routines.ToArray())
				if (Due(r.due)) Resume(r);
			Broadcast("FixedUpdate");
			Physics2D.Step();
			Broadcast("Update");
			Broadcast("LateUpdate");
			objects.RemoveAll(o => Due(o.destroyAt));
			frame++;
			if (next != null) {
				var scene = next;
				next = null;
				Load(scene);
			}
		}

		static bool Due(float at) => at <= Time.time + 1e-4f;

		internal static void Run(MonoBehaviour owner, IEnumerator it) {
			var r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r) {
			if (!objects.Contains(r.owner.gameObject) || !r.it.MoveNext()) routines.Remove(r);
			else r.due = Time.time + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
		}

		static void Broadcast(string message) {
			// Here disabled behaviours still get FixedUpdate, Update and LateUpdate, unlike in
			// Unity.
			foreach (var c in objects.SelectMany(o => o.components).Where(c => c.started).ToArray()) Send(c, message);
		}

		internal static void SendAll(GameObject target, string message, params object[] args) {
			foreach (var c in target.components.ToArray()) Send(c, message, args);
		}

		internal static void Send(Component c, string message, params object[] args) {
			var m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters().Length == args.Length && m.Invoke(c, args) is IEnumerator it) Run((MonoBehaviour)c, it);
		}
	}
}
