// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public enum Space { World, Self }

	public class Object {
		internal bool destroyed;
		private string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Unity's fake null: a destroyed object compares equal to null
		public static bool operator ==(Object a, Object b) {
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) {
			return Player.Instantiate(original, null, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Player.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj, float t = 0f) {
			Player.Destroy(obj, t);
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool inLevel;

		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when a tag is set that is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; internal set; }
		public Light light { get { return GetComponent<Light>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Player.Register(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Player.Register(c);
			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					return t;
			return null;
		}

		// calls the method on every MonoBehaviour of the object
		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed)
					b.Call(methodName, value);
		}

		// a copy of the object and its children, not yet in the level
		internal GameObject Copy(Transform parent, Dictionary<Object, Object> map) {
			GameObject go = (GameObject)MemberwiseClone();
			go.components = new List<Component>();
			map[this] = go;
			foreach (Component c in components) {
				Component copy = c.Clone();
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			go.transform = (Transform)map[transform];
			if (parent)
				go.transform.SetParentOfCopy(parent);
			foreach (Transform child in transform.children)
				child.gameObject.Copy(go.transform, map);
			return go;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Player.FindObjects(go => go.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// Here enabled is a plain property and calls no OnEnable or OnDisable by itself, unlike
		/// Unity.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Player.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Player.CancelInvokes(this, methodName); }

		// calls a message of any visibility, if the script has it
		internal void Call(string methodName, object value = null) {
			MethodInfo m;
			if (!methods.TryGetValue((GetType(), methodName), out m))
				methods[(GetType(), methodName)] = m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
		}
	}

	public class Transform : Component {
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// setting the parent keeps the world pose
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parentTransform ? parentTransform.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTransform ? parentTransform.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation {
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		internal Vector3 lossyScale { get { return parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; } }

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) {
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }

		// "/Name" finds a root object of the level, "Name" a child
		public Transform Find(string name) {
			if (name.StartsWith("/")) {
				GameObject[] roots = Player.FindObjects(go => go.name == name.Substring(1) && !go.transform.parent);
				return roots.Length > 0 ? roots[0].transform : null;
			}
			// Only direct children are matched here, by their exact name, so a path such as
			// "Turret/Beam" finds nothing; Unity's Transform.Find walks such paths.
			foreach (Transform child in children)
				if (child.name == name && !child.destroyed)
					return child;
			return null;
		}

		public Transform FindChild(string name) { return Find(name); }

		internal override Component Clone() {
			Transform t = (Transform)base.Clone();
			t.children = new List<Transform>();
			t.parentTransform = null;
			return t;
		}

		internal void SetParentOfCopy(Transform p) {
			parentTransform = p;
			p.children.Add(this);
		}
	}
}
