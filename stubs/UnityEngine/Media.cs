// A stand-in for the Unity engine's values, sound, animation, scenes and UI: the screen and speaker are printed lines.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			var d = target - current;
			float length = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
		}
	}

	/// <summary>
	/// Holds no values, unlike Unity's Quaternion, so any rotation set here carries no angle.
	/// </summary>
	public struct Quaternion { }

	public struct Color {
		public float r, g, b, a;
		public static Color clear => new();
		public static Color white => new() { r = 1, g = 1, b = 1, a = 1 };
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// Here isPlaying stays true until Stop, while in Unity it turns false once a clip has
		/// played to its end.
		/// </summary>
		public void Play() { isPlaying = true; Host.Log("sound " + clip); }
		public void PlayOneShot(AudioClip clip) => Host.Log("sound " + clip);
		public void Stop() => isPlaying = false;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Host.Log("sound " + clip);
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new();
		string eventBool, eventFunction;
		float eventPeriod, held;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
		public void AddEvent(string boolName, string function, float period) { eventBool = boolName; eventFunction = function; eventPeriod = period; }
		void Update() {
			held = eventBool != null && GetBool(eventBool) ? held + Time.deltaTime : 0;
			if (held == 0 || held < eventPeriod - 1e-4f) return;
			held = 0;
			Host.SendAll(gameObject, eventFunction, 0);
		}
	}

	public class Camera : Behaviour { }

	public class SpriteRenderer : Component {
		public Color color = Color.white;
	}

	namespace SceneManagement {
		public static class SceneManager {
			public static void LoadScene(string sceneName) => Host.next = sceneName;
		}
	}

	namespace UI {
		public class CanvasRenderer {
			float alpha = 1;
			public void SetAlpha(float alpha) => this.alpha = alpha;
			public float GetAlpha() => alpha;
		}

		public class Image : Behaviour {
			public CanvasRenderer canvasRenderer = new();
			float from, to, start, duration;
			public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
				from = canvasRenderer.GetAlpha();
				to = alpha;
				start = Time.time;
				this.duration = duration;
			}
			void Update() {
				if (duration > 0) canvasRenderer.SetAlpha(Mathf.Lerp(from, to, (Time.time - start) / duration));
			}
		}
	}
}
