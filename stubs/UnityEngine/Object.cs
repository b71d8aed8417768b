// Stand-in of the engine for running the game here: objects, components, behaviours and the
// transform hierarchy, with the engine's rule that a destroyed object equals null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>Copies the prefab with its components and children, active, at the given place.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var copy = original.Copy(null);
			copy.SetActive(true);
			copy.transform.position = position;
			return copy;
		}

		/// <summary>The object goes at the end of the frame.</summary>
		public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);

		public static Object[] FindObjectsOfType(Type type) {
			var found = Engine.All().Where(g => g.activeInHierarchy && type.IsInstanceOfType(g)).ToArray();
			var result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal bool activeSelf = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.roots.Add(transform);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		internal GameObject Copy(Transform parent) {
			var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			foreach (var component in components) {
				var clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (var child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public static void print(object message) => Console.WriteLine(message);
	}

	/// <summary>A child's position is its parent's plus its local position; rotation and scale are not inherited.</summary>
	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		/// <summary>Setting the parent keeps the world position; null makes the object a root.</summary>
		public Transform parent {
			get => parentTransform;
			set {
				var keep = position;
				Siblings().Remove(this);
				parentTransform = value;
				Siblings().Add(this);
				position = keep;
			}
		}

		internal List<Transform> Siblings() => parentTransform == null ? Engine.roots : parentTransform.children;
	}
}
