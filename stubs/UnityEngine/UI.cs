// Stand-in for Unity's UnityEngine.UI (Graphic, Text, Image, Selectable, Button) and TextAnchor: plain, only what the game calls.
using System;
using System.Text.RegularExpressions;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum TextAnchor
    {
        MiddleLeft,
        MiddleCenter
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField]
        protected Color _color = Color.white;

        public virtual Color color { get { return _color; } set { _color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        private static readonly Regex Tags = new Regex("</?(size|color|b|i)(=[^>]*)?>");

        [SerializeField]
        protected string _text = string.Empty;
        [SerializeField]
        protected int _fontSize = 14;

        public virtual string text { get { return _text; } set { _text = value ?? string.Empty; } }
        public int fontSize { get { return _fontSize; } set { _fontSize = value; } }
        public TextAnchor alignment { get; set; }

        // Estimates: half an em per narrow character, a full em per wide (CJK) one; 1.2 em per line.
        public float preferredWidth
        {
            get
            {
                float max = 0f;
                foreach (string line in Lines())
                {
                    float w = 0f;
                    foreach (char c in line)
                    {
                        w += c >= '\u2E80' ? 1f : 0.5f;
                    }
                    max = Math.Max(max, w);
                }
                return max * _fontSize;
            }
        }

        public float preferredHeight
        {
            get { return _text.Length == 0 ? 0f : Lines().Length * _fontSize * 1.2f; }
        }

        private string[] Lines()
        {
            return Tags.Replace(_text, string.Empty).Split('\n');
        }
    }

    public class Image : Graphic
    {
        [SerializeField]
        protected Sprite _sprite;

        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
        public float fillAmount { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        protected bool _interactable = true;

        public bool interactable { get { return _interactable; } set { _interactable = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }
    }
}
