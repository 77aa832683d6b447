// Stand-in for UnityEngine's object model (Unity can't be had here): objects, components,
// transforms and behaviours, with only the members that src/ and host/ call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }

		public static GameObject Instantiate (GameObject original) {
			return Engine.Copy(original, original.transform.position, original.transform.rotation);
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			return Engine.Copy(original, position, rotation);
		}

		public static void Destroy (Object obj, float t = 0) {
			// Only a GameObject can be passed: a component throws InvalidCastException here, where
			// Unity would remove that component.
			Engine.Destroy((GameObject)obj, t);
		}

		/// <summary>
		/// A component passed here throws InvalidCastException, where Unity accepts it and keeps
		/// its object.
		/// </summary>
		public static void DontDestroyOnLoad (Object obj) {
			((GameObject)obj).kept = true;
		}
	}

	public class GameObject : Object {
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		internal bool kept;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool active => activeInHierarchy;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) {
			activeSelf = value;
			if (value) {
				Engine.Awake(Engine.Tree(this));
			}
		}

		public T GetComponent<T> () where T : Component {
			return components.Find(c => c is T) as T;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			// A tag that is not defined gives null here, where Unity throws.
			return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	/// <summary>
	/// Keeps its place relative to its parent, so children move with it.
	/// </summary>
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform GetChild (int i) {
			return children[i];
		}

		public void Translate (Vector3 v) {
			position += rotation * v;
		}

		public void Rotate (Vector3 euler) {
			localRotation = localRotation * Quaternion.Euler(euler.x, euler.y, euler.z);
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine (string methodName, object value = null) {
			var method = Engine.Method(GetType(), methodName);
			Engine.Run(this, methodName, (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
		}

		public void StartCoroutine (IEnumerator routine) {
			Engine.Run(this, null, routine);
		}

		public void StopCoroutine (string methodName) {
			Engine.routines.ForEach(r => r.done |= r.owner == this && r.name == methodName);
		}
	}
}
