// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and coroutines
// (Coroutine, WaitForSeconds).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		internal bool isOn;
		internal bool started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return go.renderer; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool enabledField = true;

		/// <summary>Turning it off calls OnDisable, back on OnEnable (while the object is active).</summary>
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value)
					return;
				enabledField = value;
				EngineHost.RefreshComponent(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield now; the host's frames resume it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push(routine);
			EngineHost.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineHost.coroutines)
				if (ReferenceEquals(co.owner, this))
					co.done = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double waitUntil;
		internal int frame;
		internal bool done;

		/// <summary>Runs until a yield that waits; a yielded IEnumerator runs nested and the parent goes on when it ends.</summary>
		internal void Step()
		{
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				try
				{
					if (!top.MoveNext())
					{
						stack.Pop();
						continue;
					}
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					break;
				}
				if (top.Current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				wait = top.Current;
				frame = EngineHost.frameCount;
				if (wait is WaitForSeconds w)
					waitUntil = Time.now + w.seconds;
				return;
			}
			done = true;
		}

		/// <summary>Resumed in a later frame: null at once, WaitForSeconds when the time passed, WWW when done, a Coroutine when it ended.</summary>
		internal void Resume()
		{
			if (done)
				return;
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				done = true;
				return;
			}
			if (EngineHost.frameCount <= frame || wait is WaitForSeconds && Time.now < waitUntil
				|| wait is WWW www && !www.isDone || wait is Coroutine other && !other.done)
				return;
			Step();
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
