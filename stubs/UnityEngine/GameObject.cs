// Stand-in for Unity's GameObject: plain, only what the game calls (components, SetActive, active state).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal readonly RectTransform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _sceneBuilt;
        internal bool _building;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            _isAsset = Engine.AssetBuilding;
            _sceneBuilt = Engine.SceneBuilding;
            _transform = new RectTransform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Track(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public string tag { get; set; }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; (object)t != null; t = t._parent)
                {
                    if (!t._gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Engine.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return _transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != type && FindComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = AttachNew(type);
            if (c is MonoBehaviour mb)
            {
                Engine.SyncBehaviour(mb);
            }
            return c;
        }

        internal Component AttachNew(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.Register(mb);
            }
            return c;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            if (c == null && _sceneBuilt && !_destroyed && Engine.IsAutoAddable(type))
            {
                c = AddComponent(type);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t)
                {
                    return t;
                }
            }
            if (_sceneBuilt && !_destroyed && Engine.IsAutoAddable(typeof(T)))
            {
                return (T)(object)AddComponent(typeof(T));
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(_transform, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            GameObject go = t._gameObject;
            if (go._destroyed || (!includeInactive && !go.activeInHierarchy))
            {
                return;
            }
            foreach (Component c in go._components)
            {
                if (!c._destroyed && c is T x)
                {
                    list.Add(x);
                }
            }
            foreach (Transform child in t._children.ToArray())
            {
                Collect(child, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; (object)t != null; t = t._parent)
            {
                foreach (Component c in t._gameObject._components)
                {
                    if (!c._destroyed && c is T x)
                    {
                        return x;
                    }
                }
            }
            return default(T);
        }
    }
}
