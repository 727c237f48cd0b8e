// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines included), and the yield
// instructions a coroutine may return: Coroutine, WaitForSeconds.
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

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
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
	}

	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal double resumeAt;
		internal int lastStepFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}

	/// <summary>Resumes the coroutine once this many seconds of game time (Time.time) have passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
}
