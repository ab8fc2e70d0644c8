// Stand-in for the Unity engine: the scene and its player loop, which a host (the example, the tests)
// builds in code and runs, since there are no scene files here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Length of one frame, in unscaled seconds.</summary>
		public const float frameTime = 0.02f;
		/// <summary>Every clip that AudioSource.PlayClipAtPoint has played in this scene.</summary>
		public static List<AudioClip> oneShots = new List<AudioClip>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<float, Object>> pendingDestroys = new List<KeyValuePair<float, Object>>();
		internal static bool loaded;
		internal static int frame;
		internal static string pendingLevel;

		/// <summary>Empties the scene and starts the clock again, for a scene of the given name that the caller then builds.</summary>
		public static void NewScene(string name)
		{
			Unload(name);
			oneShots.Clear();
			Time.now = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			frame = 0;
		}

		static void Unload(string name)
		{
			foreach (GameObject o in objects.ToList()) DestroyNow(o);
			pendingDestroys.Clear();
			Physics2D.Reset();
			loaded = false;
			pendingLevel = null;
			Application.loadedLevelName = name;
		}

		/// <summary>Keeps an object and its children out of the scene, as a prefab to instantiate.</summary>
		public static GameObject Prefab(GameObject original)
		{
			foreach (Transform t in original.GetComponentsInChildren<Transform>())
			{
				t.gameObject.isPrefab = true;
				objects.Remove(t.gameObject);
			}
			return original;
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < System.Math.Round(seconds / frameTime); i++) Step();
		}

		/// <summary>One frame: Awake and Start where due, FixedUpdate and the physics step, Update, coroutines, then destroys and a pending LoadLevel.</summary>
		public static void Step()
		{
			if (!loaded)
			{
				loaded = true;
				foreach (MonoBehaviour script in Scripts()) Awake(script);
			}
			foreach (MonoBehaviour script in Scripts()) Call(script, null);
			frame++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.now += Time.deltaTime;
			foreach (GameObject o in Live())
			{
				foreach (AudioSource source in o.GetComponents<AudioSource>()) source.Advance(Time.deltaTime);
			}
			if (Time.deltaTime > 0)
			{
				foreach (MonoBehaviour script in Scripts()) Call(script, "FixedUpdate");
				Physics2D.Step(Time.deltaTime);
			}
			foreach (MonoBehaviour script in Scripts()) Call(script, "Update");
			foreach (MonoBehaviour script in Scripts())
			{
				foreach (Routine routine in script.routines.ToList())
				{
					if (!script.destroyed && routine.waitFrame < frame && Time.time >= routine.waitUntil) routine.Advance();
				}
				script.routines.RemoveAll(r => r.done);
			}
			foreach (KeyValuePair<float, Object> due in pendingDestroys.Where(d => d.Key <= Time.time).ToList())
			{
				pendingDestroys.Remove(due);
				DestroyNow(due.Value);
			}
			if (pendingLevel != null) Unload(pendingLevel);
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList(); }

		static List<MonoBehaviour> Scripts() { return Live().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList(); }

		/// <summary>Sends a message to a live, enabled script, starting it first if it has not started (a null message only starts it).</summary>
		static void Call(MonoBehaviour script, string message)
		{
			if (script.destroyed || !script.enabled || !script.gameObject.activeInHierarchy) return;
			if (!script.started)
			{
				script.started = true;
				script.Call("Start", null);
			}
			if (message != null) script.Call(message, null);
		}

		internal static void Awake(Component component)
		{
			MonoBehaviour script = component as MonoBehaviour;
			if (script == null || script.awoken) return;
			script.awoken = true;
			script.Call("Awake", null);
		}

		/// <summary>Gives Awake to the scripts of an object that has just come into a running scene.</summary>
		internal static void Wake(GameObject o)
		{
			if (!loaded || !o.activeInHierarchy) return;
			foreach (MonoBehaviour script in o.GetComponentsInChildren<MonoBehaviour>()) Awake(script);
		}

		internal static void DestroyNow(Object target)
		{
			if ((object)target == null || target.destroyed) return;
			GameObject o = target as GameObject;
			if (o == null)
			{
				target.destroyed = true;
				return;
			}
			foreach (Transform child in o.transform) DestroyNow(child.gameObject);
			if (o.transform.parent != null) o.transform.parent.children.Remove(o.transform);
			foreach (Component component in o.components) component.destroyed = true;
			o.destroyed = true;
			objects.Remove(o);
		}

		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components.Skip(1))
			{
				Component clone = (Component)System.Activator.CreateInstance(component.GetType(), true);
				clone.owner = copy;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>Copies a component's settings; references to the original's own parts point at the copy's.</summary>
		internal static void CopyFields(object source, object copy, Dictionary<object, object> map)
		{
			for (System.Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
			{
				if (type == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(source);
					if (value is IDictionary) continue;
					object mapped;
					if (value != null && map.TryGetValue(value, out mapped)) value = mapped;
					field.SetValue(copy, value);
				}
			}
		}

		internal class Routine
		{
			internal IEnumerator steps;
			internal int waitFrame;
			internal float waitUntil;
			internal bool done;

			internal void Advance()
			{
				if (!steps.MoveNext())
				{
					done = true;
					return;
				}
				WaitForSeconds wait = steps.Current as WaitForSeconds;
				waitFrame = frame;
				waitUntil = wait == null ? 0 : Time.time + wait.seconds;
			}
		}
	}
}
