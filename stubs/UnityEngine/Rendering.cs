// Stand-in for Unity's Renderer, SpriteRenderer, Camera and CanvasGroup: plain, only what the game calls (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteMaskInteraction
    {
        None
    }

    public class Renderer : Component
    {
        private bool _enabledValue = true;
        [NonSerialized] private Material _material;

        public bool enabled
        {
            get { return _enabledValue; }
            set { _enabledValue = value; }
        }

        public string sortingLayerName { get; set; }

        public int sortingOrder { get; set; }

        public Material material
        {
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public SpriteMaskInteraction maskInteraction { get; set; }

        public Bounds bounds
        {
            get
            {
                Vector3 p = transform.position;
                Vector3 s = transform.lossyScale;
                if (sprite == null)
                {
                    return new Bounds(p, new Vector3(0f, 0f, 0f));
                }
                Bounds b = sprite.bounds;
                Vector3 c = b.center;
                Vector3 z = b.size;
                return new Bounds(new Vector3(p.x + c.x * s.x, p.y + c.y * s.y, p.z),
                    new Vector3(Math.Abs(z.x * s.x), Math.Abs(z.y * s.y), 0f));
            }
        }
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> _all = new List<Camera>();

        public Camera()
        {
            _all.Add(this);
        }

        public static Camera main
        {
            get
            {
                _all.RemoveAll(c => c._destroyed);
                Camera first = null;
                foreach (Camera c in _all)
                {
                    GameObject go = c._gameObject;
                    if ((object)go == null || go._isAsset || !c._enabled || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    if (go.tag == "MainCamera")
                    {
                        return c;
                    }
                    if ((object)first == null)
                    {
                        first = c;
                    }
                }
                return first;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool blocksRaycasts { get; set; } = true;

        // Set by a scene: the group ignores the alpha and raycast settings of the groups above it.
        public bool ignoreParentGroups { get; set; }
    }
}
