// Stand-in for Unity's UnityEngine.Object: plain, only what the game calls (fake null, Destroy, Instantiate).
using System;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] private string _name;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return _name ?? string.Empty;
        }

        internal virtual void SetName(string value)
        {
            _name = value;
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null);
        }

        internal Object ShallowCopy()
        {
            Object o = (Object)MemberwiseClone();
            o._destroyed = false;
            return o;
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o._destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = (object)x == null;
            bool yn = (object)y == null;
            if (xn && yn)
            {
                return true;
            }
            if (yn)
            {
                return x._destroyed;
            }
            if (xn)
            {
                return y._destroyed;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
        }
    }
}
