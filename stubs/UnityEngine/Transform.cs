// Stand-in for Unity's Transform and RectTransform: plain, only what the game calls (rotation does not move children).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition = new Vector3(0f, 0f, 0f);
        internal Vector3 _localScale = new Vector3(1f, 1f, 1f);
        internal Quaternion _localRotation = Quaternion.Euler(0f, 0f, 0f);

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Quaternion rotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 lossyScale
        {
            get { return (object)_parent == null ? _localScale : Mul(_parent.lossyScale, _localScale); }
        }

        public Vector3 position
        {
            get { return (object)_parent == null ? _localPosition : Add(_parent.position, Mul(_parent.lossyScale, _localPosition)); }
            set
            {
                if ((object)_parent == null)
                {
                    _localPosition = value;
                    return;
                }
                Vector3 p = _parent.position;
                _localPosition = Div(new Vector3(value.x - p.x, value.y - p.y, value.z - p.z), _parent.lossyScale);
            }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == _parent)
            {
                return;
            }
            for (Transform t = parent; (object)t != null; t = t._parent)
            {
                if ((object)t == this)
                {
                    return;
                }
            }
            Vector3 pos = position;
            Vector3 scale = lossyScale;
            if ((object)_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = parent;
            if ((object)parent != null)
            {
                parent._children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                _localScale = (object)parent == null ? scale : Div(scale, parent.lossyScale);
            }
            Engine.SyncTree(_gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)_parent == null)
            {
                return;
            }
            List<Transform> list = _parent._children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        private static Vector3 Add(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        private static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        private static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? a.x : a.x / b.x, b.y == 0f ? a.y : a.y / b.y, b.z == 0f ? a.z : a.z / b.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(_localPosition.x, _localPosition.y); }
            set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Rect rect
        {
            get { return new Rect(-0.5f * _sizeDelta.x, -0.5f * _sizeDelta.y, _sizeDelta.x, _sizeDelta.y); }
        }
    }
}
