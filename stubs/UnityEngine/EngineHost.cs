// Stands in for Unity's player loop: the host drives it frame by frame (Frame) and clears the scene (Clear).
// It keeps the live objects and runs the script callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Raised once a frame after Update and the coroutines (DOTween advances here).</summary>
		public static event Action onFrame;

		internal static readonly List<GameObject> liveObjects = new List<GameObject>();

		/// <summary>The live GameObjects in creation order (destroyed ones leave at the end of the frame).</summary>
		public static IReadOnlyList<GameObject> objects { get { return liveObjects; } }
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static HashSet<(Collider, Collider)> lastOverlaps = new HashSet<(Collider, Collider)>();
		internal static string pendingScene;

		/// <summary>
		/// One frame: Time advances by dt; Start for behaviours enabled since the last frame; Update; coroutines;
		/// onFrame; LateUpdate; OnTriggerEnter for trigger pairs that began to overlap; the due Destroy calls;
		/// a pending SceneManager.LoadScene; then Input's state becomes the previous frame's.
		/// </summary>
		public static void Frame(float dt)
		{
			Time.Advance(dt);

			foreach (var mb in behaviours.ToArray())
				if (!mb.destroyed && mb.isOn && !mb.started) {
					mb.started = true;
					Call(mb, Lifecycle.Of(mb).start);
				}

			foreach (var mb in behaviours.ToArray())
				if (!mb.destroyed && mb.isOn && mb.started)
					Call(mb, Lifecycle.Of(mb).update);

			StepCoroutines();

			if (onFrame != null)
				foreach (Action handler in onFrame.GetInvocationList())
					try {
						handler();
					} catch (Exception e) {
						Debug.LogException(e);
					}

			foreach (var mb in behaviours.ToArray())
				if (!mb.destroyed && mb.isOn && mb.started)
					Call(mb, Lifecycle.Of(mb).lateUpdate);

			CheckTriggers();
			FlushDestroy();

			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				SceneManager.Load(scene);
			}

			Input.Roll();
		}

		/// <summary>Destroys every live GameObject at once (OnDisable, OnDestroy).</summary>
		public static void Clear()
		{
			for (int pass = 0; pass < 10; pass++) {
				var roots = liveObjects.Where(o => !o.destroyed && o.m_Transform.m_Parent == null).ToList();
				if (roots.Count == 0)
					break;
				foreach (var root in roots)
					DestroyGameObject(root);
			}
			pendingDestroy.RemoveAll(p => p.Key.destroyed || p.Key is Component || p.Key is GameObject);
			lastOverlaps.Clear();
			Purge();
			Time.ResetLevelTime();
		}

		internal static void Register(GameObject go) { liveObjects.Add(go); }

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb)
				behaviours.Add(mb);
			else if (c is Collider col)
				colliders.Add(col);
			else if (c is Camera cam)
				cameras.Add(cam);
		}

		// ---- Script callbacks ----

		/// <summary>The callbacks a script type declares, looked up once per type.</summary>
		internal sealed class Lifecycle
		{
			static readonly Dictionary<Type, Lifecycle> cache = new Dictionary<Type, Lifecycle>();
			internal MethodInfo awake, onEnable, start, update, lateUpdate, onDisable, onDestroy, onTriggerEnter;

			internal static Lifecycle Of(MonoBehaviour mb)
			{
				var type = mb.GetType();
				lock (cache) {
					if (!cache.TryGetValue(type, out var l)) {
						l = new Lifecycle {
							awake = Find(type, "Awake"), onEnable = Find(type, "OnEnable"), start = Find(type, "Start"),
							update = Find(type, "Update"), lateUpdate = Find(type, "LateUpdate"), onDisable = Find(type, "OnDisable"),
							onDestroy = Find(type, "OnDestroy"), onTriggerEnter = Find(type, "OnTriggerEnter", typeof(Collider))
						};
						cache[type] = l;
					}
					return l;
				}
			}

			static MethodInfo Find(Type type, string name, params Type[] parameters)
			{
				for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
						null, parameters, null);
					if (m != null)
						return m;
				}
				return null;
			}
		}

		/// <summary>Calls a callback like Unity: an exception is logged and the loop goes on; an IEnumerator result runs as a coroutine.</summary>
		static void Call(MonoBehaviour mb, MethodInfo method, params object[] args)
		{
			if (method == null)
				return;
			try {
				var result = method.Invoke(mb, args.Length == 0 ? null : args);
				if (result is IEnumerator routine && !mb.destroyed)
					mb.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e, mb);
			} catch (Exception e) {
				Debug.LogException(e, mb);
			}
		}

		/// <summary>Awake (once) and OnEnable for a script whose object is active.</summary>
		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) {
				mb.awoken = true;
				Call(mb, Lifecycle.Of(mb).awake);
			}
			Refresh(mb);
		}

		/// <summary>OnEnable / OnDisable when the script's enabled-and-active state changed.</summary>
		internal static void Refresh(MonoBehaviour mb)
		{
			bool on = !mb.destroyed && mb.awoken && mb.enabled && mb.m_GameObject.activeInHierarchy;
			if (on == mb.isOn)
				return;
			mb.isOn = on;
			Call(mb, on ? Lifecycle.Of(mb).onEnable : Lifecycle.Of(mb).onDisable);
		}

		/// <summary>After an activity change: wakes the scripts of objects now active, disables those of inactive ones.</summary>
		internal static void RefreshSubtree(GameObject go)
		{
			if (go.destroyed)
				return;
			bool active = go.activeInHierarchy;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) {
					if (active)
						Wake(mb);
					else {
						Refresh(mb);
						StopCoroutines(mb);
					}
				}
			foreach (var child in go.m_Transform.children.ToArray())
				RefreshSubtree(child.m_GameObject);
		}

		// ---- Coroutines ----

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (var c in coroutines)
				if (c.owner == (object)mb)
					c.done = true;
		}

		/// <summary>Runs the coroutine until its next yield; a nested IEnumerator runs inside it at once.</summary>
		internal static void Step(Coroutine co)
		{
			while (!co.done) {
				var top = co.stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e, co.owner);
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!moved) {
					co.stack.Pop();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				var yielded = top.Current;
				if (yielded is IEnumerator nested) {
					co.stack.Push(nested);
					continue;
				}
				co.waitFor = yielded;
				if (yielded is WaitForSeconds wait)
					co.resumeAt = Time.timeAsDouble + wait.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.waitFor is WaitForSeconds)
				return Time.timeAsDouble >= co.resumeAt - 1e-6;
			if (co.waitFor is Coroutine other)
				return other.done;
			return true;
		}

		static void StepCoroutines()
		{
			foreach (var co in coroutines.ToArray()) {
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.m_GameObject.activeInHierarchy) {
					co.done = true;
					continue;
				}
				if (co.lastStepFrame == Time.frameCount || !Ready(co))
					continue;
				co.lastStepFrame = Time.frameCount;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- Triggers ----

		/// <summary>OnTriggerEnter on the scripts of both objects (awake ones, enabled or not, like Unity) for each pair of
		/// enabled colliders on active objects, at least one a trigger, whose world boxes began to overlap this frame.</summary>
		static void CheckTriggers()
		{
			var live = colliders.Where(c => !c.destroyed && c.enabled && c.m_GameObject.activeInHierarchy).ToArray();
			var boxes = live.Select(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++) {
					Collider a = live[i], b = live[j];
					if (!(a.isTrigger || b.isTrigger) || a.m_GameObject == (object)b.m_GameObject || !boxes[i].Intersects(boxes[j]))
						continue;
					var key = a.instanceId < b.instanceId ? (a, b) : (b, a);
					now.Add(key);
					if (!lastOverlaps.Contains(key))
						entered.Add(key);
				}
			lastOverlaps = now;
			foreach (var (a, b) in entered) {
				SendTriggerEnter(a.m_GameObject, b);
				SendTriggerEnter(b.m_GameObject, a);
			}
		}

		static void SendTriggerEnter(GameObject go, Collider other)
		{
			if (go.destroyed)
				return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken)
					Call(mb, Lifecycle.Of(mb).onTriggerEnter, other);
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + Math.Max(0f, delay)));
		}

		static void FlushDestroy()
		{
			for (int pass = 0; pass < 100; pass++) {
				var due = pendingDestroy.Where(p => p.Value <= Time.timeAsDouble + 1e-6).ToList();
				if (due.Count == 0)
					break;
				pendingDestroy.RemoveAll(p => p.Value <= Time.timeAsDouble + 1e-6);
				foreach (var p in due)
					DestroyNow(p.Key);
			}
			Purge();
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
				DestroyGameObject(go);
			else if (obj is Transform t)
				Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component c)
				DestroyComponent(c);
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb) {
				if (mb.isOn) {
					mb.isOn = false;
					Call(mb, Lifecycle.Of(mb).onDisable);
				}
				if (mb.awoken)
					Call(mb, Lifecycle.Of(mb).onDestroy);
				StopCoroutines(mb);
			}
			c.destroyed = true;
			c.m_GameObject.components.Remove(c);
		}

		/// <summary>OnDisable then OnDestroy through the whole tree, then the tree leaves its parent and the live lists.</summary>
		static void DestroyGameObject(GameObject go)
		{
			var tree = new List<GameObject>();
			Collect(go, tree);
			foreach (var node in tree)
				foreach (var c in node.components.ToArray())
					if (c is MonoBehaviour mb && mb.isOn) {
						mb.isOn = false;
						Call(mb, Lifecycle.Of(mb).onDisable);
					}
			foreach (var node in tree)
				foreach (var c in node.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
						Call(mb, Lifecycle.Of(mb).onDestroy);
			if (go.destroyed)
				return;
			go.m_Transform.SetParentRaw(null);
			foreach (var node in tree) {
				node.destroyed = true;
				foreach (var c in node.components) {
					c.destroyed = true;
					if (c is MonoBehaviour mb)
						StopCoroutines(mb);
				}
			}
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			if (go.destroyed)
				return;
			tree.Add(go);
			foreach (var child in go.m_Transform.children)
				Collect(child.m_GameObject, tree);
		}

		/// <summary>Drops destroyed objects from the live lists.</summary>
		static void Purge()
		{
			liveObjects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			cameras.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}
	}
}
