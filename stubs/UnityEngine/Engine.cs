// Stand-in for Unity's player loop (no public Unity API): the registry of live objects, the message
// calls (Awake, Start, Update, OnGUI), coroutines, the destroy queue and the pending level load.
// Host (Host.cs) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, int>> s_destroyQueue = new List<KeyValuePair<Object, int>>();
		private static readonly Dictionary<string, MethodInfo> s_messageCache = new Dictionary<string, MethodInfo>();
		internal static int s_deferDepth;
		internal static int s_frame;          // frames run so far (the running frame counts)
		internal static string s_pendingLevel;

		internal static void RegisterObject(GameObject go)
		{
			s_objects.Add(go);
		}

		// a copy of the list: the caller may create or destroy objects meanwhile
		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_isDestroyed) yield return go;
			}
		}

		// the first live object that is active in the hierarchy and matches (no objects made meanwhile)
		internal static GameObject FirstActive(Predicate<GameObject> match)
		{
			for (int i = 0; i < s_objects.Count; i++)
			{
				GameObject go = s_objects[i];
				if (!go.m_isDestroyed && go.activeInHierarchy && match(go)) return go;
			}
			return null;
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			s_behaviours.Add(mb);
			if (s_deferDepth == 0 && mb.m_gameObject.activeInHierarchy) Awake(mb);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (!wasActive && now)
			{
				if (s_deferDepth > 0) return;
				List<MonoBehaviour> list = new List<MonoBehaviour>();
				CollectBehaviours(go, list);
				foreach (MonoBehaviour mb in list)
				{
					if (!mb.m_awoken && !mb.m_isDestroyed && mb.m_gameObject.activeInHierarchy) Awake(mb);
				}
			}
			else if (wasActive && !now)
			{
				// Unity stops the coroutines of a deactivated object.
				List<MonoBehaviour> list = new List<MonoBehaviour>();
				CollectBehaviours(go, list);
				foreach (MonoBehaviour mb in list) StopCoroutines(mb);
			}
		}

		private static void CollectBehaviours(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour mb) list.Add(mb);
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				CollectBehaviours(child.m_gameObject, list);
			}
		}

		// Wakes every not yet awoken behaviour on an active object, in creation order.
		internal static void WakeAll()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (!mb.m_awoken && !mb.m_isDestroyed && mb.m_gameObject.activeInHierarchy) Awake(mb);
			}
		}

		private static void Awake(MonoBehaviour mb)
		{
			mb.m_awoken = true;
			// Only Awake is sent here; Unity sends OnEnable to an enabled script right after
			// Awake, and this stub never sends it.
			Send(mb, "Awake");
		}

		// ---- messages ----

		private static MethodInfo FindMessage(Type type, string message)
		{
			string key = type.AssemblyQualifiedName + ":" + message;
			MethodInfo found;
			if (s_messageCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) { found = m; break; }
			}
			s_messageCache[key] = found;
			return found;
		}

		private static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMessage(mb.GetType(), message);
			if (m == null) return;
			object result;
			try
			{
				result = m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				// Unity logs an exception thrown by a script and goes on with the frame.
				Console.Error.WriteLine("[Exception] " + mb.GetType().Name + "." + message + ": " + e.InnerException);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine);
		}

		private static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_isDestroyed && mb.enabled && mb.m_gameObject.activeInHierarchy;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.m_gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("[Debug] Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_routine = routine;
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			co.m_waitFor = null;
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("[Exception] coroutine of " + co.m_owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more)
			{
				Finish(co);
				return;
			}
			object y = co.m_routine.Current;
			int now = s_frame;
			if (y is WaitForSeconds w)
			{
				// The wait is a count of frames at 60 per second, whatever the real frame time:
				// 0.5 s resumes 30 frames on and 0 s still waits one frame. Unity waits for the
				// scaled game time to pass instead.
				co.m_resumeFrame = now + Math.Max(1, (int)Math.Round(w.m_seconds * 60f));
			}
			else if (y is Coroutine inner && !inner.m_done)
			{
				co.m_waitFor = inner;
				co.m_resumeFrame = int.MaxValue;
			}
			else
			{
				co.m_resumeFrame = now + 1;
			}
		}

		private static void Finish(Coroutine co)
		{
			if (co.m_done) return;
			co.m_done = true;
			s_coroutines.Remove(co);
			// A coroutine waiting for this one goes on at once.
			foreach (Coroutine waiter in s_coroutines.ToArray())
			{
				if (ReferenceEquals(waiter.m_waitFor, co) && !waiter.m_done) Step(waiter);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (ReferenceEquals(co.m_owner, owner)) Finish(co);
			}
		}

		private static void AdvanceCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_isDestroyed || !co.m_owner.m_gameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if (co.m_waitFor == null && co.m_resumeFrame <= s_frame) Step(co);
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, int frames)
		{
			if (Object.IsNull(obj)) return;
			s_destroyQueue.Add(new KeyValuePair<Object, int>(obj, s_frame + frames));
		}

		private static void ProcessDestroyQueue()
		{
			List<KeyValuePair<Object, int>> due = s_destroyQueue.FindAll(p => p.Value <= s_frame);
			s_destroyQueue.RemoveAll(p => p.Value <= s_frame);
			foreach (KeyValuePair<Object, int> p in due) DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				foreach (Transform child in go.m_transform.m_children.ToArray()) DestroyNow(child.m_gameObject);
				foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
				if (!ReferenceEquals(go.m_transform.m_parent, null)) go.m_transform.m_parent.m_children.Remove(go.m_transform);
				go.m_isDestroyed = true;
				s_objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (!ReferenceEquals(comp, null))
			{
				if (comp is Transform) return; // Unity refuses to destroy a Transform alone
				DestroyComponent(comp);
				comp.m_gameObject.m_components.Remove(comp);
				return;
			}
			obj.m_isDestroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			// No OnDisable or OnDestroy message is sent here, while Unity sends them to a
			// destroyed script whose object had been active.
			c.m_isDestroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb);
				s_behaviours.Remove(mb);
			}
		}

		// ---- the frame ----

		internal static void BuildScene(Action fill)
		{
			s_deferDepth++;
			try
			{
				if (fill != null) fill();
			}
			finally
			{
				s_deferDepth--;
			}
			if (s_deferDepth == 0) WakeAll();
		}

		internal static void RunFrame()
		{
			s_frame++;
			Input.BeginFrame();

			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (!mb.m_started && mb.m_awoken && Runs(mb))
				{
					mb.m_started = true;
					Send(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_started && Runs(mb)) Send(mb, "Update");
			}
			// Unity's loop also sends FixedUpdate and LateUpdate to scripts; this loop sends
			// neither.
			AdvanceCoroutines();
			if (Host.Rendered != null) Host.Rendered();
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_started && Runs(mb)) Send(mb, "OnGUI");
			}
			ProcessDestroyQueue();

			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		private static void LoadLevelNow(string level)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (go.m_isDestroyed || !ReferenceEquals(go.m_transform.m_parent, null)) continue;
				if (!go.m_dontDestroyOnLoad) DestroyNow(go);
			}
			Application.s_loadedLevelName = level;
			Action<string> filler = Host.LevelFiller;
			BuildScene(() => { if (filler != null) filler(level); });
		}

		internal static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) DestroyNow(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			s_deferDepth = 0;
			s_frame = 0;
			s_pendingLevel = null;
		}
	}
}
