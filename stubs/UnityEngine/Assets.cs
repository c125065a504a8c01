// Stand-in for Unity's Resources and asset classes (Texture2D, Sprite, Material, AudioClip, TextAsset) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        internal static void ClearCache()
        {
            _cache.Clear();
        }

        public static Object Load(string path)
        {
            if (path == null)
            {
                return null;
            }
            GameObject prefab = Engine.LoadPrefab(path);
            if ((object)prefab != null)
            {
                return prefab;
            }
            Object o;
            if (_cache.TryGetValue(path, out o) && !o._destroyed)
            {
                return o;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (path.StartsWith("Textures/", StringComparison.Ordinal))
            {
                o = new Texture2D(64, 64);
            }
            else if (path.StartsWith("Sounds/", StringComparison.Ordinal))
            {
                o = new AudioClip();
            }
            else if (File.Exists(file))
            {
                o = new TextAsset(File.ReadAllText(file));
            }
            else
            {
                return null;
            }
            o.name = Path.GetFileName(path);
            _cache[path] = o;
            return o;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            GameObject go = o as GameObject;
            if ((object)go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return go.FindComponent(systemTypeInstance);
            }
            return (object)o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(Load<T>(path));
        }
    }

    public class YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            get { return true; }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        private readonly Object _asset;

        internal ResourceRequest(Object asset)
        {
            _asset = asset;
        }

        public Object asset
        {
            get { return _asset; }
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return _predicate(); }
        }
    }

    public enum FilterMode
    {
        Point
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }

        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        private Texture2D _texture;
        private Rect _rect;
        private Vector2 _pivot;
        private float _pixelsPerUnit;

        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s._texture = texture;
            s._rect = rect;
            s._pivot = pivot;
            s._pixelsPerUnit = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit;
            s.name = (object)texture == null ? string.Empty : texture.name;
            return s;
        }

        public Texture2D texture
        {
            get { return _texture; }
        }

        public Bounds bounds
        {
            get
            {
                float w = _rect.width / _pixelsPerUnit;
                float h = _rect.height / _pixelsPerUnit;
                return new Bounds(new Vector3(w * (0.5f - _pivot.x), h * (0.5f - _pivot.y), 0f), new Vector3(w, h, 0f));
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public bool HasProperty(string name)
        {
            return name == "_Color" || name == "_ColorRate" || _colors.ContainsKey(name) || _floats.ContainsKey(name);
        }

        public void SetColor(string name, Color value)
        {
            _colors[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }
    }

    public sealed class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            _text = text ?? string.Empty;
        }

        public string text
        {
            get { return _text; }
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
