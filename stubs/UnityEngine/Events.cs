// Stand-in for the game engine's UnityEngine.Events: the UnityAction delegates and the UnityEvent
// lists of listeners that the UI elements raise.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		// Object.Instantiate remaps the delegates in this list to the copied components.
		protected List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners() { listeners.Clear(); }
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }

		// A listener added or removed during the call takes effect on the next one.
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
		}
	}
}
