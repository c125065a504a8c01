using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 汎用処理
/// </summary>
public static class Utils
{
    /// <summary>
    /// 1ユニットあたりのドット数 (スプライトの pixelsPerUnit)
    /// </summary>
    public const float DOT_PER_UNIT = 16f;

    /// <summary>
    /// 数値の単位 (ダメージ数字のスプライト pow_1〜pow_6 と同じ並び)
    /// </summary>
    static readonly string[] SCORE_UNITS = { string.Empty, "K", "M", "G", "T", "P", "E" };

    #region Dot

    public static float GetDotPerUnit()
    {
        return DOT_PER_UNIT;
    }
    public static float DotToUnit(float v)
    {
        return v / DOT_PER_UNIT;
    }
    public static Vector2 DotToUnit(float x, float y)
    {
        return new Vector2(DotToUnit(x), DotToUnit(y));
    }
    public static Rect DotToUnit(float x, float y, float w, float h)
    {
        return new Rect(DotToUnit(x), DotToUnit(y), DotToUnit(w), DotToUnit(h));
    }
    public static Rect DotToUnit(Rect r)
    {
        return DotToUnit(r.x, r.y, r.width, r.height);
    }

    #endregion

    #region Random

    public static bool GetRandomBool()
    {
        return UnityEngine.Random.Range(0, 2) == 0;
    }
    /// <summary>
    /// 0 以上 max 未満
    /// </summary>
    public static int GetRandom(int max)
    {
        return UnityEngine.Random.Range(0, max);
    }
    /// <summary>
    /// min 以上 max 以下
    /// </summary>
    public static int GetRandom(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }
    /// <summary>
    /// 重み付きでインデックスを選ぶ
    /// </summary>
    public static int GetRandomIdx(List<int> weights)
    {
        int total = 0;
        for (int i = 0; i < weights.Count; ++i)
        {
            total += Mathf.Max(weights[i], 0);
        }
        if (total <= 0)
        {
            return 0;
        }
        int r = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Count; ++i)
        {
            r -= Mathf.Max(weights[i], 0);
            if (r < 0)
            {
                return i;
            }
        }
        return weights.Count - 1;
    }

    #endregion

    #region String

    /// <summary>
    /// 数値の文字列。isUnit なら 1000 以上を有効3桁 + 単位 (1.23K, 45.6M, 789G...)、そうでなければ桁区切り付きの整数
    /// </summary>
    public static string GetScoreString(double value, bool isUnit = false)
    {
        string sign = value < 0d ? "-" : string.Empty;
        double v = Math.Floor(Math.Abs(value));
        if (!isUnit)
        {
            return sign + v.ToString("#,0", CultureInfo.InvariantCulture);
        }
        int idx = 0;
        double pow = 1d;
        while (pow * 1000d <= v && idx < SCORE_UNITS.Length - 1)
        {
            pow *= 1000d;
            ++idx;
        }
        if (idx == 0)
        {
            return sign + v.ToString("0", CultureInfo.InvariantCulture);
        }
        double head = Math.Floor(v / pow);
        int decimals = (100d <= head) ? 0 : (10d <= head) ? 1 : 2;
        double step = pow / Math.Pow(10d, decimals);
        string digits = Math.Floor(v / step).ToString("0", CultureInfo.InvariantCulture);
        if (0 < decimals)
        {
            digits = digits.Insert(digits.Length - decimals, ".").TrimEnd('0').TrimEnd('.');
        }
        return sign + digits + SCORE_UNITS[idx];
    }
    public static string GetColorString(string str, Color clr)
    {
        return string.Format("<color=#{0}{1}{2}{3}>{4}</color>", ToHex(clr.r), ToHex(clr.g), ToHex(clr.b), ToHex(clr.a), str);
    }
    public static string GetSizeString(string str, int size)
    {
        return string.Format("<size={0}>{1}</size>", size, str);
    }
    /// <summary>
    /// 符号付きの文字列 (正なら +)。format の {0} に入れ、isRich なら符号の色を付ける
    /// </summary>
    public static string GetSignString<T>(T value, bool isRich, string format)
    {
        double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
        string valueStr = (0d < d ? "+" : string.Empty) + Convert.ToString(value, CultureInfo.InvariantCulture);
        string str = string.Format(string.IsNullOrEmpty(format) ? "{0}" : format, valueStr);
        return isRich ? str.SignColor(value) : str;
    }
    public static string Localize(string str)
    {
        return str;
    }
    static string ToHex(float v)
    {
        return Mathf.RoundToInt(Mathf.Clamp01(v) * 255f).ToString("X2");
    }

    #endregion

    #region Etc

    /// <summary>
    /// TimeSpan.Ticks (100ナノ秒) を秒に
    /// </summary>
    public static long GetNsecToSec(long ticks)
    {
        return ticks / TimeSpan.TicksPerSecond;
    }
    /// <summary>
    /// レベル lvMin〜lvMax で min〜max を線形に補間 (範囲外は端の値)
    /// </summary>
    public static float GetValueByLevel(float min, float max, int lvMin, int lvMax, int lv)
    {
        if (lvMax <= lvMin)
        {
            return (lv < lvMin) ? min : max;
        }
        float rate = Mathf.Clamp01((float)(lv - lvMin) / (lvMax - lvMin));
        return min + (max - min) * rate;
    }
    /// <summary>
    /// SHA-256 (小文字16進数)
    /// </summary>
    public static string GetShaHash(byte[] data)
    {
        return Convert.ToHexString(SHA256.HashData(data)).ToLowerInvariant();
    }
    /// <summary>
    /// センサーハウジング (ノッチ) のある端末か。判定は iOS 端末のみで、それ以外は常に false
    /// </summary>
    public static bool IsSensorHousing
    {
        get
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                return false;
            }
            return 2.1f < (float)Screen.height / Mathf.Max(Screen.width, 1);
        }
    }

    #endregion

    /// <summary>
    /// UI の画像読み込み
    /// </summary>
    public static class UI
    {
        /// <summary>
        /// テクスチャの rect (ピクセル) からスプライトを作って設定
        /// </summary>
        public static void LoadImage(Image img, Texture2D tex, Rect rect)
        {
            if (img == null)
            {
                return;
            }
            img.sprite = (tex == null) ? null : Sprite.Create(tex, ClampRect(tex, rect), new Vector2(0.5f, 0.5f), 100f);
        }
        /// <summary>
        /// ドット絵のテクスチャから bounds (ユニット) の部分を切り出して設定し、大きさをドット数に合わせる
        /// </summary>
        public static void LoadDotImage(Image img, Texture2D tex, Rect bounds)
        {
            if (img == null)
            {
                return;
            }
            if (tex == null)
            {
                img.sprite = null;
                return;
            }
            tex.filterMode = FilterMode.Point;
            var dots = new Rect(bounds.x * DOT_PER_UNIT, bounds.y * DOT_PER_UNIT, bounds.width * DOT_PER_UNIT, bounds.height * DOT_PER_UNIT);
            var rect = ClampRect(tex, dots);
            img.sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f), DOT_PER_UNIT);
            img.rectTransform.sizeDelta = new Vector2(rect.width, rect.height);
        }
        public static void LoadAsyncImage(Image img, string path, Rect rect, Action onLoaded = null)
        {
            LoadImage(img, Resources.Load<Texture2D>(path), rect);
            if (onLoaded != null)
            {
                onLoaded();
            }
        }
        public static void LoadAsyncDotImage(Image img, string path, Rect bounds, Action onLoaded = null)
        {
            LoadDotImage(img, Resources.Load<Texture2D>(path), bounds);
            if (onLoaded != null)
            {
                onLoaded();
            }
        }
        /// <summary>
        /// テクスチャの範囲に収める
        /// </summary>
        static Rect ClampRect(Texture2D tex, Rect r)
        {
            float x = Mathf.Clamp(r.x, 0f, tex.width);
            float y = Mathf.Clamp(r.y, 0f, tex.height);
            float w = Mathf.Clamp(r.width, 0f, tex.width - x);
            float h = Mathf.Clamp(r.height, 0f, tex.height - y);
            return new Rect(x, y, w, h);
        }
    }
}
