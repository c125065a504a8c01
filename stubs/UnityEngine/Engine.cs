// Host- and test-side API of the Unity stand-in (no Unity counterpart): scenes, prefabs, the frame loop, the scene builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Host: build scene roots inactive, Fill them, set the scene's values, then SetActive(true) (Awake/OnEnable fire then).
    public static class Engine
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxFillDepth = 12;

        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> _prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<Type, Messages> _messages = new Dictionary<Type, Messages>();
        private static List<GameObject> _objects = new List<GameObject>();
        private static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static List<Object> _pendingDestroy = new List<Object>();
        private static string _pendingScene;
        private static bool _inFrame;
        private static int _buildDepth;
        private static int _assetDepth;
        private static int _messageDepth;
        private static long _serial;

        public static string PersistentDataPath = Env("GAME_DATA_PATH",
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "tapHammers"));
        public static string Identifier = "jp.fenmerio.tapHammers";
        public static string Version = "1.0.0";
        public static string GameServerUrl = Env("GAMESERVER_URL", null);

        internal static bool AssetBuilding
        {
            get { return _assetDepth > 0; }
        }

        internal static bool SceneBuilding
        {
            get { return _buildDepth > 0 && _messageDepth == 0; }
        }

        private static string Env(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        public static void RegisterScene(string name, Action build)
        {
            _scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            _prefabBuilders[path] = build;
            _prefabs.Remove(path);
        }

        // Outside a frame the scene switches at once; inside a frame (a message, a tween) at the start of the next RunFrame.
        public static void LoadScene(string name)
        {
            if (_inFrame)
            {
                _pendingScene = name;
            }
            else
            {
                DoLoadScene(name);
            }
        }

        internal static void QueueScene(string name)
        {
            _pendingScene = name;
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            _inFrame = true;
            try
            {
                if (_pendingScene != null)
                {
                    string s = _pendingScene;
                    _pendingScene = null;
                    DoLoadScene(s);
                }
                List<MonoBehaviour> list = Snapshot();
                foreach (MonoBehaviour b in list)
                {
                    if (!b._destroyed && b._onEnabled && !b._started)
                    {
                        b._started = true;
                        Call(b, Msg(b).Start, null);
                    }
                }
                foreach (MonoBehaviour b in list)
                {
                    if (!b._destroyed && b._onEnabled && b._started)
                    {
                        Call(b, Msg(b).Update, null);
                    }
                }
                DG.Tweening.DOTween.ManualUpdate(deltaTime, deltaTime);
                while (_pendingDestroy.Count > 0)
                {
                    List<Object> pending = _pendingDestroy;
                    _pendingDestroy = new List<Object>();
                    foreach (Object o in pending)
                    {
                        DestroyNow(o);
                    }
                }
            }
            finally
            {
                _inFrame = false;
            }
        }

        public static void SendApplicationPause(bool paused)
        {
            object[] args = { paused };
            foreach (MonoBehaviour b in Snapshot())
            {
                if (!b._destroyed && b._onEnabled)
                {
                    Call(b, Msg(b).OnApplicationPause, args);
                }
            }
        }

        public static GameObject Create(string name, Transform parent, params Type[] components)
        {
            _buildDepth++;
            int saved = _messageDepth;
            _messageDepth = 0;
            try
            {
                GameObject go = new GameObject(name);
                go._sceneBuilt = true;
                if ((object)parent != null)
                {
                    go.transform.SetParent(parent, false);
                }
                foreach (Type t in components)
                {
                    go.AddComponent(t);
                }
                return go;
            }
            finally
            {
                _messageDepth = saved;
                _buildDepth--;
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in _objects)
            {
                MarkDestroyed(go);
            }
            foreach (GameObject go in _prefabs.Values)
            {
                MarkDestroyed(go);
            }
            _objects = new List<GameObject>();
            _behaviours = new List<MonoBehaviour>();
            _pendingDestroy = new List<Object>();
            _scenes.Clear();
            _prefabBuilders.Clear();
            _prefabs.Clear();
            Camera._all.Clear();
            Resources.ClearCache();
            _pendingScene = null;
            _buildDepth = _assetDepth = _messageDepth = 0;
            Time.time = Time.deltaTime = 0f;
            DG.Tweening.DOTween.KillAll();
        }

        private static void DoLoadScene(string name)
        {
            Action build;
            if (!_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go._destroyed && (object)go._transform._parent == null)
                {
                    DestroyNow(go);
                }
            }
            _buildDepth++;
            int saved = _messageDepth;
            _messageDepth = 0;
            try
            {
                build();
            }
            finally
            {
                _messageDepth = saved;
                _buildDepth--;
            }
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject go;
            if (_prefabs.TryGetValue(path, out go) && !go._destroyed)
            {
                return go;
            }
            Func<GameObject> build;
            if (!_prefabBuilders.TryGetValue(path, out build))
            {
                return null;
            }
            _assetDepth++;
            _buildDepth++;
            int saved = _messageDepth;
            _messageDepth = 0;
            try
            {
                go = build();
            }
            finally
            {
                _messageDepth = saved;
                _buildDepth--;
                _assetDepth--;
            }
            _prefabs[path] = go;
            return go;
        }

        internal static void Track(GameObject go)
        {
            if (!go._isAsset)
            {
                _objects.Add(go);
                if (_objects.Count > 256 && _objects.Count % 256 == 0)
                {
                    _objects.RemoveAll(o => o._destroyed);
                }
            }
        }

        internal static void Register(MonoBehaviour b)
        {
            b._serial = ++_serial;
            _behaviours.Add(b);
        }

        private static List<MonoBehaviour> Snapshot()
        {
            _behaviours.RemoveAll(b => b._destroyed);
            return _behaviours.OrderBy(b => Msg(b).Order).ThenBy(b => b._serial).ToList();
        }

        private static bool Live(GameObject go)
        {
            return !go._isAsset && !go._destroyed && !go._building && go.activeInHierarchy;
        }

        internal static void SyncBehaviour(MonoBehaviour b)
        {
            GameObject go = b._gameObject;
            if (b._destroyed || (object)go == null)
            {
                return;
            }
            if (Live(go) && !b._awoken)
            {
                b._awoken = true;
                Call(b, Msg(b).Awake, null);
                Call(b, Msg(b).OnApplicationPause, new object[] { false });
            }
            bool want = !b._destroyed && Live(go) && b._enabled;
            if (want && !b._onEnabled)
            {
                b._onEnabled = true;
                Call(b, Msg(b).OnEnable, null);
            }
            else if (!want && b._onEnabled)
            {
                b._onEnabled = false;
                Call(b, Msg(b).OnDisable, null);
            }
        }

        internal static void SyncTree(GameObject root)
        {
            if ((object)root == null || root._isAsset)
            {
                return;
            }
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectBehaviours(root._transform, list);
            foreach (MonoBehaviour b in list.OrderBy(x => Msg(x).Order).ThenBy(x => x._serial).ToList())
            {
                SyncBehaviour(b);
            }
        }

        private static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
        {
            foreach (Component c in t._gameObject._components)
            {
                if (c is MonoBehaviour b)
                {
                    list.Add(b);
                }
            }
            foreach (Transform child in t._children)
            {
                CollectBehaviours(child, list);
            }
        }

        private static void Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return;
            }
            _messageDepth++;
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            finally
            {
                _messageDepth--;
            }
        }

        private sealed class Messages
        {
            public int Order;
            public MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationPause;
        }

        private static Messages Msg(MonoBehaviour b)
        {
            Type type = b.GetType();
            Messages m;
            if (_messages.TryGetValue(type, out m))
            {
                return m;
            }
            m = new Messages();
            DefaultExecutionOrder order = (DefaultExecutionOrder)Attribute.GetCustomAttribute(type, typeof(DefaultExecutionOrder), true);
            m.Order = order == null ? 0 : order.order;
            m.Awake = Find(type, "Awake", Type.EmptyTypes);
            m.OnEnable = Find(type, "OnEnable", Type.EmptyTypes);
            m.Start = Find(type, "Start", Type.EmptyTypes);
            m.Update = Find(type, "Update", Type.EmptyTypes);
            m.OnDisable = Find(type, "OnDisable", Type.EmptyTypes);
            m.OnDestroy = Find(type, "OnDestroy", Type.EmptyTypes);
            m.OnApplicationPause = Find(type, "OnApplicationPause", new[] { typeof(bool) });
            _messages[type] = m;
            return m;
        }

        private static MethodInfo Find(Type type, string name, Type[] args)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, AnyInstance, null, args, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj == null || obj._destroyed)
            {
                return;
            }
            if (_inFrame)
            {
                _pendingDestroy.Add(obj);
            }
            else
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj._destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                List<MonoBehaviour> list = new List<MonoBehaviour>();
                CollectBehaviours(go._transform, list);
                foreach (MonoBehaviour b in list)
                {
                    b._gameObject._building = true;
                }
                go._building = true;
                foreach (MonoBehaviour b in list)
                {
                    SyncBehaviour(b);
                }
                foreach (MonoBehaviour b in list)
                {
                    if (b._awoken && !b._destroyed)
                    {
                        Call(b, Msg(b).OnDestroy, null);
                    }
                }
                Transform p = go._transform._parent;
                if ((object)p != null)
                {
                    p._children.Remove(go._transform);
                    go._transform._parent = null;
                }
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                if (c is Transform)
                {
                    return;
                }
                c._gameObject._components.Remove(c);
                if (c is MonoBehaviour b)
                {
                    b._enabled = false;
                    SyncBehaviour(b);
                    b._destroyed = true;
                    if (b._awoken)
                    {
                        Call(b, Msg(b).OnDestroy, null);
                    }
                }
                c._destroyed = true;
                return;
            }
            obj._destroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (Component c in go._components)
            {
                c._destroyed = true;
            }
            foreach (Transform child in go._transform._children)
            {
                MarkDestroyed(child._gameObject);
            }
        }

        internal static bool IsEngineType(Type t)
        {
            string ns = t.Namespace;
            return ns != null && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal));
        }

        internal static bool IsAutoAddable(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && IsEngineType(t)
                && !typeof(Transform).IsAssignableFrom(t);
        }

        public static void Fill(GameObject root)
        {
            _buildDepth++;
            int saved = _messageDepth;
            _messageDepth = 0;
            try
            {
                FillTree(root, 0);
            }
            finally
            {
                _messageDepth = saved;
                _buildDepth--;
            }
        }

        private static void FillTree(GameObject go, int depth)
        {
            if (go._destroyed)
            {
                return;
            }
            go._sceneBuilt = true;
            foreach (Transform child in go._transform._children.ToArray())
            {
                FillTree(child._gameObject, depth);
            }
            foreach (Component c in go._components.ToArray())
            {
                if (IsEngineType(c.GetType()))
                {
                    continue;
                }
                for (Type t = c.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(AnyInstance))
                    {
                        if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false)
                            && !f.IsDefined(typeof(HideInInspector), false))
                        {
                            FillField(c, f, depth);
                        }
                    }
                }
            }
        }

        private static void FillField(Component c, FieldInfo f, int depth)
        {
            Type ft = f.FieldType;
            if (IsRefType(ft))
            {
                if (f.GetValue(c) == null)
                {
                    object v = FillNew(c, ft, f.Name, depth);
                    if (v != null)
                    {
                        f.SetValue(c, v);
                    }
                }
                return;
            }
            Type et = ft.IsArray ? ft.GetElementType() : (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null);
            if (et == null || !IsRefType(et))
            {
                return;
            }
            IList list = (IList)f.GetValue(c);
            if (list == null)
            {
                f.SetValue(c, ft.IsArray ? Array.CreateInstance(et, 0) : Activator.CreateInstance(ft));
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    object v = FillNew(c, et, f.Name + "[" + i + "]", depth);
                    if (v != null)
                    {
                        list[i] = v;
                    }
                }
            }
        }

        private static bool IsRefType(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        private static bool OnPath(Transform t, Type type)
        {
            for (; (object)t != null; t = t._parent)
            {
                foreach (Component c in t._gameObject._components)
                {
                    if (c.GetType() == type)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static object FillNew(Component owner, Type ft, string name, int depth)
        {
            bool isComp = ft != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ft);
            if (depth >= MaxFillDepth || (isComp && (ft.IsAbstract || ft.IsInterface || (!IsEngineType(ft) && OnPath(owner.transform, ft)))))
            {
                return null;
            }
            GameObject child = new GameObject(name);
            child._sceneBuilt = true;
            child._activeSelf = false;
            child._transform.SetParent(owner.transform, false);
            object result = child;
            if (ft != typeof(GameObject))
            {
                result = isComp ? (object)child.AddComponent(ft) : child.transform;
            }
            FillTree(child, depth + 1);
            child.SetActive(true);
            return result;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if ((object)original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?._gameObject;
            if ((object)src == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> pairs = new List<Component>();
            List<GameObject> made = new List<GameObject>();
            GameObject root = Shell(src, map, pairs, made);
            root.name = src.name + "(Clone)";
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], map);
            }
            if ((object)parent != null)
            {
                root._transform.SetParent(parent, false);
            }
            else
            {
                root._transform._localPosition = src._transform.position;
            }
            foreach (GameObject go in made)
            {
                go._building = false;
            }
            SyncTree(root);
            return map[original];
        }

        private static GameObject Shell(GameObject src, Dictionary<Object, Object> map, List<Component> pairs, List<GameObject> made)
        {
            GameObject dst = new GameObject(src.name);
            dst._building = true;
            made.Add(dst);
            dst._activeSelf = src._activeSelf;
            dst.tag = src.tag;
            dst._sceneBuilt = src._sceneBuilt;
            map[src] = dst;
            foreach (Component c in src._components)
            {
                if (c._destroyed)
                {
                    continue;
                }
                Component d = c is Transform ? dst._transform : dst.AttachNew(c.GetType());
                map[c] = d;
                pairs.Add(c);
                pairs.Add(d);
            }
            foreach (Transform child in src._transform._children)
            {
                if (child._gameObject._destroyed)
                {
                    continue;
                }
                GameObject cd = Shell(child._gameObject, map, pairs, made);
                cd._transform._parent = dst._transform;
                dst._transform._children.Add(cd._transform);
            }
            return dst;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb)
            {
                ((Behaviour)dst)._enabled = sb._enabled;
            }
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                CopyDeclared(t, src, dst, map, 0);
            }
        }

        private static void CopyDeclared(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            bool engine = IsEngineType(t);
            foreach (FieldInfo f in t.GetFields(AnyInstance))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral)
                {
                    continue;
                }
                if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType)))
                {
                    continue;
                }
                f.SetValue(dst, CopyValue(f.GetValue(src), map, engine, depth));
            }
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            if (t.IsValueType)
            {
                return true;
            }
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType
                || (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // A listener bound to an object inside the copy is bound to its copy (as Unity's persistent calls); lambdas are dropped.
        private static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            if (d.GetInvocationList().Length != 1)
            {
                return null;
            }
            Object target = d.Target as Object;
            if ((object)target == null)
            {
                return d.Target == null ? d : null;
            }
            Object m;
            return map.TryGetValue(target, out m) ? Delegate.CreateDelegate(d.GetType(), m, d.Method) : d;
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, bool engine, int depth)
        {
            if (v == null)
            {
                return null;
            }
            if (v is Delegate d)
            {
                return engine ? Rebind(d, map) : null;
            }
            Object o = v as Object;
            if ((object)o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Type vt = v.GetType();
            if (vt.IsValueType || vt == typeof(string))
            {
                return v;
            }
            if (depth > 10)
            {
                return null;
            }
            if (v is Array arr)
            {
                Array a = Array.CreateInstance(vt.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    a.SetValue(CopyValue(arr.GetValue(i), map, engine, depth + 1), i);
                }
                return a;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v)
                {
                    object c = CopyValue(e, map, engine, depth + 1);
                    if (c != null || !(e is Delegate))
                    {
                        list.Add(c);
                    }
                }
                return list;
            }
            bool plain = vt.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(vt);
            if (!plain || (vt.Namespace != null && vt.Namespace.StartsWith("System", StringComparison.Ordinal)))
            {
                return engine ? v : null;
            }
            object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
            for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
            {
                CopyDeclared(t, v, copy, map, depth + 1);
            }
            return copy;
        }
    }
}
