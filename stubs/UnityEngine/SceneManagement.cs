// A stand-in for Unity's scene management, not the engine: scenes are built in code by the host,
// which registers a builder under each build index and name and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static string sceneName;
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		// Host: a scene is its builder, under a build index and a name.
		public static void Register(int index, string name, Action build) {
			scenes[index] = (name, build);
		}

		public static void LoadScene(string name) {
			foreach (var scene in scenes) {
				if (scene.Value.name == name) {
					LoadScene(scene.Key);
					return;
				}
			}
			Debug.Log("Scene '" + name + "' couldn't be loaded: it is not registered");
		}

		// The current scene's objects are destroyed and the scene registered under that index is built.
		public static void LoadScene(int index) {
			if (!scenes.TryGetValue(index, out var scene)) {
				Debug.Log("Scene " + index + " couldn't be loaded: it is not registered");
				return;
			}
			// Unity finishes a load in a later frame; this stub destroys the old objects and
			// builds the new scene at once.
			foreach (GameObject o in objects.ToList()) {
				Object.Destroy(o);
			}
			started.Clear();
			sceneName = scene.name;
			scene.build();
		}

		// Host: one frame. Start once for each script not yet started, then Update for each script.
		public static void RunFrame() {
			List<MonoBehaviour> scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour script in scripts) {
				if (started.Add(script)) {
					Call(script, "Start");
				}
			}
			foreach (MonoBehaviour script in scripts) {
				if (!script.gameObject.destroyed) {
					Call(script, "Update");
				}
			}
			Input.touch = null;
		}

		// The scripts' methods are private, as Unity finds them.
		internal static void Call(Component component, string method) {
			component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
		}
	}
}
