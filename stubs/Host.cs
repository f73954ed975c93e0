// Stand-in for Unity's player loop and scene loading, and the small host API that the start and the tests use
// in Unity's place: run frames, give touches, register scenes and prefabs, point the save folder, clear all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Touch[] nextTouches = new Touch[0];
		static int deferAwake;
		internal static bool BuildingAsset;
		internal static string PendingLevel;

		/// <summary>Exceptions thrown by scripts: logged and the frame goes on, as in Unity.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static IEnumerable<GameObject> Scene { get { return objects.Where(g => !g.destroyed).ToList(); } }

		// ---- the host's calls ----

		/// <summary>Clears every object, asset, scene and the time, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); resources.Clear(); scenes.Clear(); doomed.Clear(); pendingAwake.Clear(); touching.Clear();
			Errors.Clear();
			nextTouches = Input.current = new Touch[0];
			deferAwake = 0; BuildingAsset = false; PendingLevel = null;
			Time.timeScale = 1; Time.time = 0; Time.deltaTime = 0;
			Application.loadedLevelName = ""; Application.loadedLevel = 0;
			GUI.color = Color.white;
			PreviewLabs.PlayerPrefs.Forget();
		}

		/// <summary>Points Application.persistentDataPath (where saves go) at a folder.</summary>
		public static void SaveFolder(string path)
		{
			Directory.CreateDirectory(path);
			Application.persistentDataPath = path;
			PreviewLabs.PlayerPrefs.Forget();
		}

		/// <summary>Registers a scene of the build: Application.LoadLevel(name or index) builds it.</summary>
		public static void RegisterScene(string name, int index, Action build) { scenes[name] = new KeyValuePair<int, Action>(index, build); }

		/// <summary>Builds a prefab (objects made inside are assets, not in the scene) and registers it at a Resources path.</summary>
		public static GameObject Prefab(string path, Func<GameObject> build)
		{
			bool asset = BuildingAsset;
			BuildingAsset = true;
			try { GameObject g = build(); resources[path] = g; return g; }
			finally { BuildingAsset = asset; }
		}

		/// <summary>Creates objects as a scene load does: their Awake comes once all of them are made.</summary>
		public static void Build(Action build)
		{
			deferAwake++;
			try { build(); }
			finally { deferAwake--; }
			if (deferAwake == 0) { var list = pendingAwake.ToList(); pendingAwake.Clear(); foreach (var m in list) Awake(m); }
		}

		/// <summary>Loads a registered scene now, as at the end of a frame.</summary>
		public static void Load(string name) { LoadNow(name); }

		/// <summary>Sets the touches of the coming frame.</summary>
		public static void Touch(params Touch[] touches) { nextTouches = touches; }

		/// <summary>A touch at a screen point, in a phase.</summary>
		public static Touch At(float x, float y, TouchPhase phase) { return new Touch { position = new Vector2(x, y), phase = phase }; }

		/// <summary>Sends OnApplicationQuit to every script, as when the game is closed.</summary>
		public static void Quit() { foreach (var m in Behaviours()) Send(m, "OnApplicationQuit"); }

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			// Every frame lasts Time.FrameLength times timeScale in this stub, unlike Unity, where
			// deltaTime is the measured length of the last frame.
			Time.deltaTime = Time.FrameLength * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.current = nextTouches;
			nextTouches = new Touch[0];

			var list = Behaviours();
			foreach (var m in list) if (Runs(m) && !m.started) { m.started = true; Send(m, "Start"); }
			if (Time.timeScale > 0)
			{
				// FixedUpdate and the physics step run exactly once per frame here, unlike Unity,
				// which runs them zero or more times per frame according to fixedDeltaTime.
				foreach (var m in list) if (Runs(m)) Send(m, "FixedUpdate");
				PhysicsStep();
			}
			foreach (var m in list) if (Runs(m)) Send(m, "Update");
			foreach (NavMeshAgent a in Scene.SelectMany(g => g.GetComponents<NavMeshAgent>()).ToList()) a.Walk();
			foreach (var m in list)
				if (!m.destroyed && m.gameObject.activeInHierarchy)
					foreach (Routine r in m.routines.ToList()) if (Time.time >= r.until) Advance(m, r);
			foreach (var m in list) if (Runs(m)) Send(m, "LateUpdate");
			foreach (var m in list) if (Runs(m)) Send(m, "OnGUI");
			EndOfFrame();
		}

		// ---- objects ----

		internal static void Register(GameObject g) { if (!g.asset) objects.Add(g); }

		internal static IEnumerable<Object> FindAll(Type t)
		{
			return Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => t.IsInstanceOfType(c) && !c.destroyed);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.awoken && !m.destroyed).ToList();
		}

		static bool Runs(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

		internal static void Awake(MonoBehaviour m)
		{
			if (m.awoken || m.gameObject.asset || !m.gameObject.activeInHierarchy) return;
			if (deferAwake > 0) { if (!pendingAwake.Contains(m)) pendingAwake.Add(m); return; }
			m.awoken = true;
			// Only Awake is sent here; this stub never sends OnEnable or OnDisable, which Unity
			// sends after Awake and when a script is disabled or destroyed.
			Send(m, "Awake");
		}

		internal static void AwakeTree(GameObject g)
		{
			foreach (Transform t in g.transform.Tree(false)) foreach (var m in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Awake(m);
		}

		internal static GameObject Placeholder(string path)
		{
			return Prefab(path, () => new GameObject(path.Substring(path.LastIndexOf('/') + 1)));
		}

		internal static Object LoadResource(string path, Type type)
		{
			Object o;
			if (resources.TryGetValue(path, out o)) return type == null || type.IsInstanceOfType(o) ? o : null;
			if (type != null && type != typeof(TextAsset) && type != typeof(Object)) return null;
			foreach (string ext in new[] { "", ".txt", ".bytes", ".csv", ".json" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool asset = BuildingAsset;
			BuildingAsset = false;
			GameObject root = CopyTree(src, null, map);
			BuildingAsset = asset;
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			AwakeTree(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
			g.active = s.active;
			map[s] = g;
			map[s.transform] = g.transform;
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			foreach (Component c in s.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				SerializedDefaults(n);
				g.Attach(n);
				map[c] = n;
			}
			foreach (Transform ch in s.transform.children.Where(t => !t.destroyed)) CopyTree(ch.gameObject, g.transform, map);
			return g;
		}

		// Unity copies the serialized fields (public or [SerializeField]); the engine's own components copy their state
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			Assembly engine = typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == engine || (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField)))
						f.SetValue(to, MapValue(f.GetValue(from), map));
		}

		// as the inspector does, a script's serialized arrays and lists start empty and its strings ""
		internal static void SerializedDefaults(Component c)
		{
			for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(c) == null && ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField))))
					{
						if (f.FieldType == typeof(string)) f.SetValue(c, "");
						else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
						else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
					}
		}

		static object MapValue(object v, Dictionary<object, object> map)
		{
			object m;
			if (v == null) return null;
			if (v is Object && map.TryGetValue(v, out m)) return m;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) copy.Add(MapValue(e, map));
				return copy;
			}
			if (v is IDictionary d && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), d);
			return v;
		}

		internal static void Destroy(Object o, float delay)
		{
			if (!Object.Dead(o)) doomed.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		static void DestroyNow(Object o)
		{
			if (Object.Dead(o)) return;
			if (o is GameObject g)
			{
				foreach (Transform ch in g.transform.children.ToList()) DestroyNow(ch.gameObject);
				foreach (Component c in g.components.ToList()) if (!(c is Transform)) DestroyNow(c);
				g.transform.destroyed = true;
				g.destroyed = true;
				g.transform.parent?.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour m && m.awoken) Send(m, "OnDestroy");
				if (c is MonoBehaviour mb) mb.routines.Clear();
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static void EndOfFrame()
		{
			var due = doomed.Where(d => d.Value <= Time.time).ToList();
			doomed.RemoveAll(d => d.Value <= Time.time);
			foreach (var d in due) DestroyNow(d.Key);
			if (PendingLevel != null) { string n = PendingLevel; PendingLevel = null; LoadNow(n); }
		}

		// ---- scenes ----

		internal static string SceneName(int index)
		{
			return scenes.Where(s => s.Value.Key == index).Select(s => s.Key).FirstOrDefault() ?? index.ToString();
		}

		static void LoadNow(string name)
		{
			// An unregistered name still clears the scene here and sets loadedLevel to -1, unlike
			// Unity, which refuses to load a scene that is not in the build.
			foreach (GameObject g in Scene.Where(g => g.transform.parent == null && !g.keep)) DestroyNow(g);
			KeyValuePair<int, Action> scene;
			bool known = scenes.TryGetValue(name, out scene);
			Application.loadedLevelName = name;
			Application.loadedLevel = known ? scene.Key : -1;
			if (known && scene.Value != null) Build(scene.Value);
			foreach (var m in Behaviours()) Send(m, "OnLevelWasLoaded", Application.loadedLevel);
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// a message is found by name, private or public, on the script's class or a base class
		internal static MethodInfo Message(Type type, string name)
		{
			MethodInfo found;
			if (messages.TryGetValue((type, name), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return messages[(type, name)] = found;
		}

		internal static void Send(MonoBehaviour m, string name, params object[] args)
		{
			MethodInfo mi = Message(m.GetType(), name);
			if (mi == null) return;
			try
			{
				object r = mi.Invoke(m, mi.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator e) StartRoutine(m, e);
			}
			catch (TargetInvocationException ex) { Fail(ex.InnerException); }
		}

		static void Fail(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		// ---- coroutines ----

		public class Routine
		{
			internal IEnumerator body;
			internal float until;
		}

		internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator body)
		{
			var r = new Routine { body = body };
			m.routines.Add(r);
			Advance(m, r);
			return new Coroutine();
		}

		static void Advance(MonoBehaviour m, Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Fail(e); more = false; }
			if (!more) { m.routines.Remove(r); return; }
			// Any yield other than WaitForSeconds resumes on the next frame here, unlike Unity,
			// which waits for a yielded Coroutine to finish and resumes WaitForEndOfFrame and
			// WaitForFixedUpdate at their own points.
			r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + Time.FrameLength / 2;
		}

		// ---- physics ----

		internal static IEnumerable<Collider> Colliders()
		{
			return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();
		}

		internal static bool Touching(Collider a, Collider b)
		{
			// Every collider is a sphere in this stub, touching when the distance between centres
			// is at most the sum of the radii, unlike Unity, which tests the real box, capsule or
			// mesh shape.
			float r = a.WorldRadius + b.WorldRadius;
			return (a.WorldCenter - b.WorldCenter).sqrMagnitude <= r * r;
		}

		static void PhysicsStep()
		{
			foreach (Rigidbody rb in Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
				if (!rb.isKinematic) rb.transform.position += rb.velocity * Time.fixedDeltaTime;
			var all = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Pairs are tested whatever their layers and without needing a Rigidbody,
					// unlike Unity, which sends trigger messages only when one side has a
					// Rigidbody or CharacterController and the layers are set to collide.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Touching(a, b)) now.Add((a, b));
				}
			foreach (var p in now)
			{
				if (!touching.Contains(p)) Contact(p, "OnTriggerEnter");
				Contact(p, "OnTriggerStay");
			}
			foreach (var p in touching) if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Contact(p, "OnTriggerExit");
			touching = now;
		}

		static void Contact((Collider, Collider) p, string message)
		{
			if (!p.Item1.Live || !p.Item2.Live) return;
			foreach (var m in p.Item1.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList()) Send(m, message, p.Item2);
			foreach (var m in p.Item2.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList()) Send(m, message, p.Item1);
		}
	}
}
