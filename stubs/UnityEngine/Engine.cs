// Stand-in for the part of Unity that runs a game (Unity can't be had here): the scene's
// objects, scene loading, Instantiate and Destroy, and the frame loop with its messages,
// trigger overlaps and coroutines. The host registers the scene builders and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int? sceneToLoad;
		static List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static float time;
		static float realtime;
		static int frame;

		/// <summary>
		/// Forgets every object, kept ones too, as a new run of the program would.
		/// </summary>
		public static void Reset () {
			objects.Clear();
			routines.Clear();
			destroys.Clear();
			touching.Clear();
			sceneToLoad = null;
			Time.timeScale = 1;
		}

		public static void LoadScene (int index) {
			objects.Where(o => o.transform.parent == null && !o.kept).ToList().ForEach(Remove);
			scenes[index]();
			Awake(objects);
		}

		public static void Frame (float seconds) {
			EndOfFrame();
			Input.NextFrame();
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			realtime += seconds;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Send(b, "Start");
			}
			Triggers();
			Send("Update");
			foreach (Routine r in routines.ToList().Where(r => !r.done && r.frame < frame && (r.real ? realtime : time) >= r.until && r.owner.gameObject.activeInHierarchy)) {
				Step(r);
			}
			routines.RemoveAll(r => r.done || !r.owner.gameObject.activeInHierarchy);
			Send("LateUpdate");
			EndOfFrame();
		}

		static void EndOfFrame () {
			foreach (var d in destroys.Where(d => d.time <= time).ToList()) {
				destroys.Remove(d);
				Remove(d.obj);
			}
			if (sceneToLoad is int index) {
				sceneToLoad = null;
				LoadScene(index);
			}
		}

		internal static void Destroy (GameObject obj, float delay) {
			destroys.Add((obj, time + delay));
		}

		/// <summary>
		/// No OnDestroy is sent, unlike Unity.
		/// </summary>
		static void Remove (GameObject obj) {
			if (obj.destroyed) {
				return;
			}
			foreach (GameObject o in Tree(obj).ToList()) {
				o.destroyed = true;
				objects.Remove(o);
			}
			obj.transform.parent?.children.Remove(obj.transform);
		}

		internal static IEnumerable<GameObject> Tree (GameObject obj) {
			return new[] { obj }.Concat(obj.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		/// <summary>
		/// Only Awake is sent here. Unity also sends OnEnable after Awake to each behaviour that
		/// becomes active; this stub sends no OnEnable or OnDisable at all.
		/// </summary>
		internal static void Awake (IEnumerable<GameObject> list) {
			foreach (GameObject o in list.ToList().Where(o => o.activeInHierarchy)) {
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) {
					b.awoken = true;
					Send(b, "Awake");
				}
			}
		}

		/// <summary>
		/// Copies a hierarchy: a copied component gets the original's public fields, with
		/// references inside the hierarchy pointed at the copies, as Unity's serializer does.
		/// </summary>
		internal static GameObject Copy (GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<object, object>();
			GameObject copy = Clone(original, map);
			foreach (var pair in map.Where(p => p.Key is Component)) {
				// Only public fields are copied. Unity also copies private fields marked
				// SerializeField and gives the copy its own instance of each serializable plain
				// class, where Map passes the same reference on.
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
				}
			}
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Awake(Tree(copy));
			return copy;
		}

		static GameObject Clone (GameObject original, Dictionary<object, object> map) {
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			if (!original.activeSelf) {
				copy.SetActive(false);
			}
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components.Skip(1)) {
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in original.transform.children) {
				Clone(child.gameObject, map).transform.parent = copy.transform;
			}
			return copy;
		}

		static object Map (object value, Dictionary<object, object> map) {
			if (value is Object && map.TryGetValue(value, out object copy)) {
				return copy;
			}
			if (value is Array array) {
				var list = (Array)array.Clone();
				for (int i = 0; i < list.Length; i++) {
					list.SetValue(Map(array.GetValue(i), map), i);
				}
				return list;
			}
			if (value is IList items) {
				var list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in items) {
					list.Add(Map(item, map));
				}
				return list;
			}
			return value;
		}

		static IEnumerable<MonoBehaviour> Behaviours () {
			return objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());
		}

		static void Send (string message) {
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) {
				Send(b, message);
			}
		}

		static void Send (MonoBehaviour b, string message, params object[] args) {
			MethodInfo m = Method(b.GetType(), message);
			if (m != null && b.gameObject.activeInHierarchy) {
				Try(() => m.Invoke(b, args.Length == 0 ? null : args));
			}
		}

		static void Try (Action action) {
			try {
				action();
			} catch (Exception e) {
				Console.Error.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}

		internal static MethodInfo Method (Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			}
			return m;
		}

		/// <summary>
		/// Sends OnTriggerEnter2D when two active boxes start to overlap and OnTriggerExit2D
		/// when they part, to the behaviours of both objects.
		/// </summary>
		static void Triggers () {
			// Every pair of overlapping active boxes counts here. Unity sends trigger messages
			// only when one collider is a trigger and one object has a Rigidbody2D.
			var boxes = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					if (boxes[i].Overlaps(boxes[j])) {
						now.Add((boxes[i], boxes[j]));
					}
				}
			}
			foreach (var pair in now.Except(touching).ToList()) {
				Touch(pair, "OnTriggerEnter2D");
			}
			foreach (var pair in touching.Except(now).ToList()) {
				Touch(pair, "OnTriggerExit2D");
			}
			touching = now;
		}

		static void Touch ((Collider2D a, Collider2D b) pair, string message) {
			pair.a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, pair.b));
			pair.b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, pair.a));
		}

		internal static void Run (MonoBehaviour owner, string name, IEnumerator routine) {
			var r = new Routine { owner = owner, name = name, routine = routine };
			routines.Add(r);
			Step(r);
		}

		/// <summary>
		/// Runs a coroutine to its next yield and notes when it may go on.
		/// </summary>
		static void Step (Routine r) {
			bool more = false;
			Try(() => more = r.routine.MoveNext());
			r.done |= !more;
			r.frame = frame;
			r.real = r.routine.Current is WaitForSecondsRealtime;
			// Any yielded value other than a WaitForSeconds resumes on the next frame. Unity would
			// run a yielded IEnumerator as a nested coroutine and wait for it to finish.
			r.until = (r.real ? realtime : time) + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0);
		}

		internal class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator routine;
			public bool done;
			public bool real;
			public float until;
			public int frame;
		}
	}
}
