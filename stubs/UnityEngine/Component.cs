// Stand-in for Unity's Component, Behaviour and MonoBehaviour: plain, only what the game calls.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return (object)_gameObject == null ? null : _gameObject._transform; }
        }

        internal override string GetName()
        {
            return (object)_gameObject == null ? base.GetName() : _gameObject.name;
        }

        internal override void SetName(string value)
        {
            if ((object)_gameObject == null)
            {
                base.SetName(value);
            }
            else
            {
                _gameObject.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour mb)
                {
                    Engine.SyncBehaviour(mb);
                }
            }
        }
    }

    // Messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationPause) are found by reflection (Engine).
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _onEnabled;
        [NonSerialized] internal bool _started;
        [NonSerialized] internal long _serial;
    }
}
