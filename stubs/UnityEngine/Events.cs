// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction): plain, only what the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> _listeners = new List<Delegate>();

        protected void Add(Delegate call)
        {
            if (call != null)
            {
                _listeners.Add(call);
            }
        }

        protected void Remove(Delegate call)
        {
            _listeners.RemoveAll(d => d.Equals(call));
        }

        protected Delegate[] Snapshot()
        {
            return _listeners.ToArray();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }
}
