// A stand-in for the Unity engine, not the engine: only the members the game's scripts call,
// each doing its small real job, plus the little a host needs (make objects, add components).
// No rendering, no physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// Clones a GameObject, with a copy of each of its components, into the current scene.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
			clone.transform.position = position;
			clone.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				clone.Add((Component)c.MemberwiseClone());
			}
			return clone;
		}

		public static void Destroy(Object obj) {
			// Unity destroys the object at the end of the frame; this stub marks it destroyed and
			// takes it out of the scene at once.
			obj.destroyed = true;
			SceneManager.objects.Remove(obj as GameObject);
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object o && this == o;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();

		// Host: a GameObject joins the current scene; a prefab (inScene false) is kept out of it.
		public GameObject(string name, bool inScene = true) {
			this.name = name;
			if (inScene) {
				SceneManager.objects.Add(this);
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Add(component);
			return component;
		}

		internal void Add(Component component) {
			component.gameObject = this;
			components.Add(component);
			if (SceneManager.objects.Contains(this)) {
				SceneManager.Call(component, "Awake");
				SceneManager.Call(component, "OnEnable");
			}
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name) {
			return SceneManager.objects.Find(o => o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return SceneManager.objects.Where(o => o.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component { }

	public class Transform {
		public Vector3 position;
		public Vector3 localScale;
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Bounds bounds;
		public string sortingLayerName;
	}

	// A blank placeholder: a sprite is its name.
	public class Sprite : Object { }

	public struct Bounds {
		public Vector3 extents;
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public Vector2 normalized => magnitude > 0 ? new Vector2(x / magnitude, y / magnitude) : new Vector2(0, 0);
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		// max is exclusive.
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Mathf {
		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input {
		internal static Touch? touch;

		public static int touchCount => touch.HasValue ? 1 : 0;

		public static Touch GetTouch(int index) {
			return touch.Value;
		}

		// Host: the touch of the coming frame.
		public static void SetTouch(Touch t) {
			touch = t;
		}
	}

	public static class Application {
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

		// A folder that exists; a test may point it at its own.
		public static string persistentDataPath {
			get { return Directory.CreateDirectory(path).FullName; }
			set { path = value; }
		}
	}

	public class Camera : Component {
		public float aspect;

		/// <summary>
		/// Unity's Camera.main is the first enabled camera tagged MainCamera; this stub takes the
		/// first camera in the scene, whatever its tag.
		/// </summary>
		public static Camera main => SceneManager.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class Animator : Component {
		readonly HashSet<string> triggers = new HashSet<string>();

		public void SetTrigger(string name) {
			triggers.Add(name);
		}

		// Host: whether a trigger was set.
		public bool IsSet(string name) {
			return triggers.Contains(name);
		}
	}
}
