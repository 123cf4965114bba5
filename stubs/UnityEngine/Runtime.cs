// Stand-in for Unity's player loop: the live objects, messages found by name, coroutines,
// Invoke, deferred Destroy, scene loading and Instantiate's hierarchy copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSecondsRealtime(float time) { m_Seconds = time; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Wait;
		internal float m_Until;
		internal int m_Frame;
	}

	internal static class Runtime
	{
		private sealed class Timer
		{
			public float Due;
			public bool Scaled;
			public float Repeat = -1f;
			public Object Owner;
			public string Tag;
			public Action Action;
		}

		private static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<Timer> s_Timers = new List<Timer>();
		private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		private static int s_Defer;
		private static int? s_PendingLoad;
		private static bool s_Loading;
		internal static bool InFrame;
		internal static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
		internal static Scene Active = new Scene { m_Name = "", m_BuildIndex = -1 };
		internal static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();
		internal static readonly List<Exception> Exceptions = new List<Exception>();

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		// Every MonoBehaviour and Collider made, in creation order; destroyed ones are dropped as they are met.
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> Colliders = new List<Collider>();

		internal static void Register(Component component)
		{
			if (component is MonoBehaviour b)
				Behaviours.Add(b);
			else if (component is Collider c)
				Colliders.Add(c);
		}

		// The live objects, for look-ups that change nothing while they run.
		internal static List<GameObject> Objects { get { return s_Objects; } }

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> live = new List<GameObject>(s_Objects.Count);
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed)
					live.Add(go);
			return live;
		}

		// ---- messages ----

		internal static MethodInfo Find(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				if (found != null)
					break;
			}
			s_Methods[(type, name)] = found;
			return found;
		}

		internal static bool Send(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null)
				return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator routine)
					StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		// ---- life cycle ----

		internal static void Refresh(GameObject go)
		{
			if (s_Defer > 0 || go.m_IsAsset)
				return;
			RefreshTree(go.transform);
		}

		private static void RefreshTree(Transform t)
		{
			foreach (Component c in t.gameObject.m_Components.ToArray())
				if (c is MonoBehaviour b)
					UpdateState(b);
			foreach (Transform child in t.m_Children.ToArray())
				RefreshTree(child);
		}

		private static void UpdateState(MonoBehaviour b)
		{
			if (b.m_Destroyed || b.m_GameObject.m_Destroyed)
				return;
			bool active = b.m_GameObject.activeInHierarchy;
			if (active && !b.m_Awoken)
			{
				b.m_Awoken = true;
				Send(b, "Awake", null);
				if (b.m_Destroyed)
					return;
				active = b.m_GameObject.activeInHierarchy;
			}
			bool on = active && b.m_Enabled && b.m_Awoken;
			if (on && !b.m_On)
			{
				b.m_On = true;
				s_StartsPending |= !b.m_Started;
				Send(b, "OnEnable", null);
			}
			else if (!on && b.m_On)
			{
				b.m_On = false;
				if (!active)
					StopCoroutines(b, null, null);
				Send(b, "OnDisable", null);
			}
		}

		internal static void BeginDefer() { s_Defer++; }

		internal static void EndDefer()
		{
			if (--s_Defer > 0)
				return;
			foreach (GameObject go in LiveObjects())
				if (!go.m_Destroyed)
					foreach (Component c in go.m_Components.ToArray())
						if (c is MonoBehaviour b)
							UpdateState(b);
		}

		private static List<MonoBehaviour> Running()
		{
			Behaviours.RemoveAll(b => b.m_Destroyed);
			return Behaviours.FindAll(b => b.m_On);
		}

		private static bool s_StartsPending;

		internal static void RunStarts()
		{
			if (!s_StartsPending)
				return;
			s_StartsPending = false;
			List<MonoBehaviour> list;
			while ((list = Running().FindAll(b => !b.m_Started)).Count > 0)
				foreach (MonoBehaviour b in list)
					if (b.m_On && !b.m_Started && !b.m_Destroyed)
					{
						b.m_Started = true;
						Send(b, "Start", null);
					}
		}

		internal static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Running())
				if (b.m_On && b.m_Started && !b.m_Destroyed)
					Send(b, message, null);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_Timers.Add(new Timer { Due = Time.time + delay, Scaled = true, Action = () => DestroyNow(obj) });
			if (!InFrame && !s_Loading && delay <= 0f)
				RunTimers();
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			if (obj is GameObject go)
			{
				DestroyTree(go.transform);
				if (go.transform.m_Parent != null)
					go.transform.m_Parent.m_Children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b)
					Shut(b);
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else
				obj.m_Destroyed = true;
		}

		private static void DestroyTree(Transform t)
		{
			foreach (Component c in t.gameObject.m_Components.ToArray())
				if (c is MonoBehaviour b)
					Shut(b);
			foreach (Transform child in t.m_Children.ToArray())
				DestroyTree(child);
			foreach (Component c in t.gameObject.m_Components)
				c.m_Destroyed = true;
			t.gameObject.m_Destroyed = true;
			s_Objects.Remove(t.gameObject);
		}

		private static void Shut(MonoBehaviour b)
		{
			if (b.m_Destroyed)
				return;
			StopCoroutines(b, null, null);
			CancelInvoke(b, null);
			if (b.m_On)
			{
				b.m_On = false;
				Send(b, "OnDisable", null);
			}
			if (b.m_Awoken)
				Send(b, "OnDestroy", null);
			b.m_Destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (Object.IsNull(owner))
				throw new NullReferenceException("The object of type '" + owner.GetType().Name + "' has been destroyed but you are still trying to access it.");
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine };
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine handle)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == (object)owner && (routine == null || c.m_Root == routine) && (handle == null || c == handle))
					c.m_Done = true;
		}

		private static void Advance(Coroutine c)
		{
			while (!c.m_Done)
			{
				if (c.m_Stack.Count == 0)
				{
					c.m_Done = true;
					return;
				}
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					c.m_Done = true;
					return;
				}
				if (c.m_Done)
					return;
				if (!moved)
				{
					c.m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					c.m_Stack.Push(nested);
					continue;
				}
				c.m_Wait = current;
				c.m_Frame = Time.frameCount;
				if (current is WaitForSeconds w)
					c.m_Until = Time.time + w.m_Seconds;
				else if (current is WaitForSecondsRealtime r)
					c.m_Until = Time.unscaledTime + r.m_Seconds;
				return;
			}
		}

		// Resumes the coroutines whose wait of the given phase is over.
		internal static void ResumeCoroutines(string phase)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done)
					continue;
				object w = c.m_Wait;
				bool ready;
				if (phase == "fixed")
					ready = w is WaitForFixedUpdate;
				else if (phase == "end")
					ready = w is WaitForEndOfFrame && c.m_Frame <= Time.frameCount;
				else if (w is WaitForSeconds)
					ready = Time.time >= c.m_Until;
				else if (w is WaitForSecondsRealtime)
					ready = Time.unscaledTime >= c.m_Until;
				else if (w is Coroutine inner)
					ready = inner.m_Done;
				else
					ready = !(w is WaitForFixedUpdate) && !(w is WaitForEndOfFrame) && c.m_Frame < Time.frameCount;
				if (ready)
					Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- timers: Invoke, delayed Destroy, animation events ----

		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_Timers.Add(new Timer { Due = Time.time + time, Scaled = true, Repeat = repeat, Owner = owner, Tag = method, Action = () => Send(owner, method, null) });
		}

		internal static void Schedule(Object owner, float delay, Action action)
		{
			s_Timers.Add(new Timer { Due = Time.time + delay, Scaled = true, Owner = owner, Action = action });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Timers.RemoveAll(t => t.Owner == (object)owner && t.Tag != null && (method == null || t.Tag == method));
		}

		internal static void RunTimers()
		{
			foreach (Timer t in s_Timers.ToArray())
			{
				if (t.Due > Time.time || !s_Timers.Contains(t))
					continue;
				if (t.Owner is Object o && Object.IsNull(o))
				{
					s_Timers.Remove(t);
					continue;
				}
				if (t.Repeat > 0f)
					t.Due += t.Repeat;
				else
					s_Timers.Remove(t);
				try
				{
					t.Action();
				}
				catch (Exception e)
				{
					Report(e);
				}
			}
		}

		// ---- scenes ----

		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= Scenes.Count)
				throw new ArgumentException("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
			s_PendingLoad = index;
			if (!InFrame && !s_Loading)
				PerformLoads();
		}

		internal static int IndexOf(string name)
		{
			int index = Scenes.FindIndex(s => s.name == name);
			if (index < 0)
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return index;
		}

		// A load asked for while a scene loads or during a frame is done at the end of a frame, as in
		// Unity, so the scene asking for it still gets its Start and Update.
		internal static void PerformLoads()
		{
			if (s_PendingLoad.HasValue && !s_Loading)
			{
				int index = s_PendingLoad.Value;
				s_PendingLoad = null;
				s_Loading = true;
				try
				{
					foreach (GameObject go in LiveObjects())
						if (go.transform.m_Parent == null && !go.m_DontDestroy && !go.m_Destroyed)
							DestroyNow(go);
					Loads.RemoveAll(l => l.isDone);
					Active = new Scene { m_Name = Scenes[index].name, m_BuildIndex = index };
					BeginDefer();
					try
					{
						Scenes[index].build();
					}
					finally
					{
						EndDefer();
					}
				}
				finally
				{
					s_Loading = false;
				}
				SceneManager.RaiseLoaded(Active);
			}
		}

		internal static void StepLoads()
		{
			foreach (AsyncOperation op in Loads.ToArray())
			{
				if (op.isDone)
					continue;
				// Progress climbs by a fixed 0.3 a frame up to 0.9, and the scene loads on the
				// next frame that allows activation. In Unity, progress follows the actual loading
				// work.
				if (op.m_Progress < 0.9f)
					op.m_Progress = Mathf.Min(0.9f, op.m_Progress + 0.3f);
				else if (op.allowSceneActivation)
				{
					op.m_Progress = 1f;
					op.m_Done = true;
					Loads.Remove(op);
					RequestLoad(op.m_Index);
				}
			}
		}

		// ---- the frame ----

		private static float s_FixedAccumulator;

		internal static void Frame(float step)
		{
			InFrame = true;
			try
			{
				Input.BeginFrame();
				Time.frameCount++;
				Time.unscaledDeltaTime = step;
				Time.unscaledTime += step;
				Time.realtimeSinceStartup += step;
				float scaled = step * Time.timeScale;
				RunStarts();
				s_FixedAccumulator += scaled;
				// Nothing caps the number of fixed steps in one frame, unlike Unity, which limits
				// the time caught up per frame through Time.maximumDeltaTime.
				while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
				{
					s_FixedAccumulator -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					RunStarts();
					Broadcast("FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
					ResumeCoroutines("fixed");
				}
				Time.deltaTime = scaled;
				// smoothDeltaTime is just this frame's scaled step, whereas Unity averages it over
				// recent frames.
				Time.smoothDeltaTime = scaled;
				Time.time += scaled;
				RunStarts();
				Broadcast("Update");
				RunTimers();
				ResumeCoroutines("update");
				Broadcast("LateUpdate");
				StepLoads();
				ResumeCoroutines("end");
				RunTimers();
			}
			finally
			{
				InFrame = false;
			}
			PerformLoads();
		}

		internal static void Reset()
		{
			foreach (GameObject go in LiveObjects())
				if (go.transform.m_Parent == null && !go.m_Destroyed)
					DestroyNow(go);
			s_Objects.Clear();
			Object.s_NextId = 0;
			Behaviours.Clear();
			Colliders.Clear();
			s_Coroutines.Clear();
			s_Timers.Clear();
			Scenes.Clear();
			Loads.Clear();
			Exceptions.Clear();
			s_PendingLoad = null;
			s_Defer = 0;
			s_FixedAccumulator = 0f;
			Active = new Scene { m_Name = "", m_BuildIndex = -1 };
		}

		internal static void MakeAsset(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.m_IsAsset = true;
				s_Objects.Remove(t.gameObject);
			}
		}
	}

	// Instantiate: copies a whole hierarchy; references inside it are pointed at the copies.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceRoot == null)
				return CloneAsset(original);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Runtime.BeginDefer();
			try
			{
				GameObject root = CopyTree(sourceRoot.transform, parent, map);
				List<(Component, Component)> pairs = new List<(Component, Component)>();
				foreach (KeyValuePair<object, object> pair in map)
					if (pair.Key is Component source && !(source is Transform))
						pairs.Add((source, (Component)pair.Value));
				foreach ((Component source, Component copy) in pairs)
					CopyFields(source, copy, map);
				if (position.HasValue)
					root.transform.position = position.Value;
				if (rotation.HasValue)
					root.transform.rotation = rotation.Value;
			}
			finally
			{
				Runtime.EndDefer();
			}
			return (Object)map[original];
		}

		private static GameObject CopyTree(Transform source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.gameObject.name + (parent == null && source.m_Parent == null && map.Count == 0 ? "(Clone)" : ""));
			copy.tag = source.gameObject.tag;
			copy.layer = source.gameObject.layer;
			copy.m_ActiveSelf = source.gameObject.m_ActiveSelf;
			if (parent != null)
			{
				copy.transform.m_Parent = parent;
				parent.m_Children.Add(copy.transform);
			}
			copy.transform.localPosition = source.localPosition;
			copy.transform.localRotation = source.localRotation;
			copy.transform.localScale = source.localScale;
			map[source.gameObject] = copy;
			map[source] = copy.transform;
			foreach (Component c in source.gameObject.m_Components)
			{
				if (c is Transform)
					continue;
				Component created = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(created);
				map[c] = created;
			}
			foreach (Transform child in source.m_Children)
				CopyTree(child, copy.transform, map);
			return copy;
		}

		private static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(Object).Assembly;
		}

		private static void CopyFields(object source, object copy, Dictionary<object, object> map)
		{
			if (source is Behaviour b)
				((Behaviour)copy).m_Enabled = b.m_Enabled;
			for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!engine && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
						continue;
					f.SetValue(copy, Map(f.GetValue(source), map));
				}
			}
		}

		private static object Map(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value;
			if (value is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array result = (Array)array.Clone();
				for (int i = 0; i < result.Length; i++)
					result.SetValue(Map(array.GetValue(i), map), i);
				return result;
			}
			Type type = value.GetType();
			if (value is IList list && type.IsGenericType)
			{
				IList result = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					result.Add(Map(item, map));
				return result;
			}
			if (type.IsSerializable && !type.IsValueType && !IsEngineType(type) && type.Assembly != typeof(object).Assembly)
			{
				object result = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(result, Map(f.GetValue(value), map));
				return result;
			}
			// Any other value, such as a Dictionary or a class without [Serializable], is handed
			// to the copy as the same shared reference. Unity's Instantiate does not serialize
			// such fields and leaves the copy with what its own initializer made.
			return value;
		}

		private static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			foreach (FieldInfo f in original.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
