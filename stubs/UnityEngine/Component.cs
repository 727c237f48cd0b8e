// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines included), and the yield
// instructions a coroutine may return: Coroutine, WaitForSeconds, WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return (object)m_GameObject != null ? m_GameObject.m_Transform : null; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public bool CompareTag(string tag) { return m_GameObject.tag == tag; }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		/// <summary>Toggling a MonoBehaviour on an active object calls OnEnable / OnDisable.</summary>
		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && (object)m_GameObject != null)
					EngineHost.Refresh(mb);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	/// <summary>
	/// Scripts. EngineHost finds Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy and
	/// OnTriggerEnter(Collider) by name on the concrete type (any access, declared in any base class).
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool isOn;
		[NonSerialized] internal bool started;

		/// <summary>Runs the routine at once up to its first yield, then once a frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new ArgumentNullException("routine");
			if ((object)m_GameObject == null || !m_GameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!", this);
				return null;
			}
			var coroutine = new Coroutine(this, routine);
			EngineHost.coroutines.Add(coroutine);
			coroutine.lastStepFrame = Time.frameCount;
			EngineHost.Step(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
				routine.done = true;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in EngineHost.coroutines)
				if (c.owner == this && c.routine == routine)
					c.done = true;
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopCoroutines(this);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal double resumeAt;
		internal int lastStepFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}
	}

	/// <summary>Resumes the coroutine once this many seconds of game time (Time.time) have passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>Resumes the coroutine in the next frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
