using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拡張メソッド
/// </summary>
public static class ClassEx
{
    /// <summary>
    /// FitChildrenText で文字幅に足す余白
    /// </summary>
    const float FIT_TEXT_MARGIN = 20f;

    #region string

    public static string Color(this string str, UnityEngine.Color clr)
    {
        return Utils.GetColorString(str, clr);
    }
    public static string Size(this string str, int size)
    {
        return Utils.GetSizeString(str, size);
    }
    public static string ColorSize(this string str, UnityEngine.Color clr, int size)
    {
        return Utils.GetColorString(Utils.GetSizeString(str, size), clr);
    }
    /// <summary>
    /// 値の符号で色を付ける (0 はそのまま)
    /// </summary>
    public static string SignColor<T>(this string str, T value)
    {
        double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
        if (0d < d)
        {
            return Utils.GetColorString(str, Constants.CLR_SIGN_PLUS);
        }
        if (d < 0d)
        {
            return Utils.GetColorString(str, Constants.CLR_SIGN_MINUS);
        }
        return str;
    }
    /// <summary>
    /// 値が正なら plusPrefix を付けて、符号で色を付ける
    /// </summary>
    public static string SignColor<T>(this string str, T value, string plusPrefix)
    {
        if (0d < Convert.ToDouble(value, CultureInfo.InvariantCulture))
        {
            str = plusPrefix + str;
        }
        return str.SignColor(value);
    }
    public static string Format(this string format, params object[] args)
    {
        if (args == null || args.Length == 0)
        {
            return format;
        }
        return string.Format(format, args);
    }
    public static string GetShaHash(this string str)
    {
        return Utils.GetShaHash(Encoding.UTF8.GetBytes(str));
    }

    #endregion

    #region long

    public static long GetNsecToSec(this long ticks)
    {
        return Utils.GetNsecToSec(ticks);
    }

    #endregion

    #region UI

    /// <summary>
    /// 子の SpriteRenderer に作ったスプライトを破棄する
    /// </summary>
    public static void DestroySprites(this Component self)
    {
        if (self == null)
        {
            return;
        }
        foreach (SpriteRenderer rdr in self.GetComponentsInChildren<SpriteRenderer>(true))
        {
            if (rdr.sprite != null)
            {
                UnityEngine.Object.Destroy(rdr.sprite);
                rdr.sprite = null;
            }
        }
    }
    public static void DestroySprite(this Image self)
    {
        if (self == null || self.sprite == null)
        {
            return;
        }
        UnityEngine.Object.Destroy(self.sprite);
        self.sprite = null;
    }
    public static void Alpha(this Graphic self, float alpha)
    {
        UnityEngine.Color clr = self.color;
        clr.a = alpha;
        self.color = clr;
    }
    public static void Alpha(this SpriteRenderer self, float alpha)
    {
        UnityEngine.Color clr = self.color;
        clr.a = alpha;
        self.color = clr;
    }
    public static void AnchoredPositionX(this RectTransform self, float x)
    {
        Vector2 pos = self.anchoredPosition;
        pos.x = x;
        self.anchoredPosition = pos;
    }
    public static void AnchoredPositionY(this RectTransform self, float y)
    {
        Vector2 pos = self.anchoredPosition;
        pos.y = y;
        self.anchoredPosition = pos;
    }
    public static void ScaleX(this Transform self, float x)
    {
        Vector3 scale = self.localScale;
        scale.x = x;
        self.localScale = scale;
    }
    /// <summary>
    /// 子のテキストの幅に合わせて横幅を変える
    /// </summary>
    public static void FitChildrenText(this RectTransform self)
    {
        float width = 0f;
        foreach (Text txt in self.GetComponentsInChildren<Text>())
        {
            width = Mathf.Max(width, txt.preferredWidth);
        }
        if (width <= 0f)
        {
            return;
        }
        Vector2 size = self.sizeDelta;
        size.x = width + FIT_TEXT_MARGIN;
        self.sizeDelta = size;
    }

    #endregion

    #region List

    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; 0 < i; --i)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    #endregion
}
