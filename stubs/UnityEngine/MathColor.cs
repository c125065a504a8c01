// Stand-in for Unity's Color: plain, only what the game calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static void RGBToHSV(Color rgb, out float H, out float S, out float V)
        {
            if (rgb.b > rgb.g && rgb.b > rgb.r)
            {
                ToHsv(4f, rgb.b, rgb.r, rgb.g, out H, out S, out V);
            }
            else if (rgb.g > rgb.r)
            {
                ToHsv(2f, rgb.g, rgb.b, rgb.r, out H, out S, out V);
            }
            else
            {
                ToHsv(0f, rgb.r, rgb.g, rgb.b, out H, out S, out V);
            }
        }

        private static void ToHsv(float offset, float dominant, float c1, float c2, out float H, out float S, out float V)
        {
            V = dominant;
            if (V == 0f)
            {
                H = 0f;
                S = 0f;
                return;
            }
            float diff = V - Math.Min(c1, c2);
            if (diff != 0f)
            {
                S = diff / V;
                H = offset + (c1 - c2) / diff;
            }
            else
            {
                S = 0f;
                H = offset + (c1 - c2);
            }
            H /= 6f;
            if (H < 0f)
            {
                H += 1f;
            }
        }

        public static Color HSVToRGB(float H, float S, float V)
        {
            if (S == 0f)
            {
                return new Color(V, V, V);
            }
            float h6 = H * 6f;
            int i = (int)Math.Floor(h6);
            float f = h6 - i;
            float p = V * (1f - S), q = V * (1f - S * f), t = V * (1f - S * (1f - f));
            switch ((i % 6 + 6) % 6)
            {
                case 0: return new Color(V, t, p);
                case 1: return new Color(q, V, p);
                case 2: return new Color(p, V, t);
                case 3: return new Color(p, q, V);
                case 4: return new Color(t, p, V);
                default: return new Color(V, p, q);
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }
}
