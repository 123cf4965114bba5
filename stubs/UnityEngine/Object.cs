// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): plain C# objects run by the stand-in's own loop (Runtime.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Mimics Unity's object model with plain objects: a destroyed object compares equal to null
	/// and is false as a bool, a GameObject built by its constructor registers itself and its
	/// components with Runtime, and changing activity, enabled state, components or parenting calls
	/// Runtime.Refresh. Component lookups scan the owning GameObject's component list in insertion
	/// order, and Transform derives world position, rotation and scale from the parent chain.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool m_Destroyed;
		internal static int s_NextId;
		internal readonly int m_Id = ++s_NextId;
		private string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
		public override int GetHashCode() { return m_Id; }
		/// <summary>
		/// Unity's ToString uses the full type name, as in "Main Camera (UnityEngine.Camera)"; this
		/// stub uses only the short type name.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Runtime.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Runtime.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is T t && !IsNull(c))
							return t;
			return null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		internal bool m_IsAsset;
		private Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			Runtime.Register(this);
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent)
					if (!t.gameObject.m_ActiveSelf || t.gameObject.m_IsAsset || t.gameObject.m_Destroyed)
						return false;
				return true;
			}
		}

		internal void Attach(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
			Runtime.Register(component);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			Runtime.Refresh(this);
			return component;
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			Runtime.Refresh(this);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T GetComponent<T>() { return m_Transform.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_Transform.GetComponent(type); }
		public T[] GetComponents<T>() { return m_Transform.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_Transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_Transform.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_Transform.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour b && !IsNull(b) && Runtime.Send(b, methodName, value))
					received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>
		/// Unity also accepts a hierarchy path such as "Parent/Child" here; this stub only matches
		/// the whole name exactly.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Runtime.LiveObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>
		/// Any tag string is accepted here and an unknown tag simply yields null, whereas Unity
		/// throws when the tag is not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Runtime.Objects)
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>
		/// An unknown tag gives an empty array in this stub; Unity throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Runtime.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy)
					found.Add(go);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_GameObject.tag == tag; }

		public T GetComponent<T>()
		{
			foreach (Component c in m_GameObject.m_Components)
				if (c is T t && !IsNull(c))
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_GameObject.m_Components)
				if (type.IsInstanceOfType(c) && !IsNull(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in m_GameObject.m_Components)
				if (c is T t && !IsNull(c))
					found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.m_ActiveSelf)
				return;
			foreach (Component c in t.gameObject.m_Components)
				if (c is T item && !IsNull(c))
					found.Add(item);
			foreach (Transform child in t.m_Children)
				Collect(child, includeInactive, found);
		}

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (m_GameObject != null)
					Runtime.Refresh(m_GameObject);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_On, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Runtime.Find(GetType(), methodName).Invoke(this, null)); }
		public void StopCoroutine(IEnumerator routine) { Runtime.StopCoroutines(this, routine, null); }
		public void StopCoroutine(Coroutine routine) { Runtime.StopCoroutines(this, null, routine); }
		public void StopAllCoroutines() { Runtime.StopCoroutines(this, null, null); }

		public void Invoke(string methodName, float time) { Runtime.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.Invoke(this, methodName, time, repeatRate); }

		public static void print(object message) { Debug.Log(message); }
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		private Vector3 m_LocalPosition = Vector3.zero;
		private Quaternion m_LocalRotation = Quaternion.identity;
		private Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		/// <summary>
		/// Unity also resolves paths such as "Arm/Hand" through several levels; this stub only
		/// checks direct children by exact name.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in m_Children)
				if (child.name == name)
					return child;
			return null;
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPosition = position, worldScale = lossyScale;
			Quaternion worldRotation = rotation;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null)
				newParent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = newParent != null ? newParent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
			}
			Runtime.Refresh(gameObject);
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }
		public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }
		public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Mul(lossyScale, point); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 scale = lossyScale;
			return new Vector3(Div(local.x, scale.x), Div(local.y, scale.y), Div(local.z, scale.z));
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion delta = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
			if (relativeTo == Space.Self)
				m_LocalRotation = m_LocalRotation * delta;
			else
				rotation = delta * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0f, 1f, 0f)); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(direction, worldUp);
		}

		private static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
