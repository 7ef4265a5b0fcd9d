// Stand-in for the game engine's object model (headless engine stand-in): objects, components,
// transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static void Destroy(Object o)
		{
			if ((object)o != null) Engine.pendingDestroy.Add(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			Resources.Prefab prefab = original as Resources.Prefab;
			if (prefab == null) throw new NotSupportedException("only prefabs from Resources.Load can be instantiated");
			return Engine.Build(prefab.builder);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool keepOnLoad;
		bool active = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)Attach(new Transform());
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value && activeInHierarchy) Engine.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = (T)Attach(new T());
			if (activeInHierarchy) Engine.AwakeLater(c);
			return c;
		}

		Component Attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			Engine.components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) {
				if (!c.destroyed && c is T t) return t;
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects) {
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

		public void StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null);
			if (Engine.Step(this, routine)) coroutines.Add(routine);
		}
	}

	public class HideInInspector : Attribute { }

	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentT; }
			set {
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				parentT?.children.Remove(this);
				parentT = value;
				parentT?.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }
		internal List<Transform> Children { get { return children; } }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
			set {
				if (parentT == null) { localPosition = value; return; }
				Vector3 d = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
				Vector3 s = parentT.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
	}
}
