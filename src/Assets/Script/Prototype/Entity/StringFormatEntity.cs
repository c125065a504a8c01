/*
 * Groups the colour and font size for the title, value and secondary parts of formatted text. Each
 * Create returns fresh instances, so callers can resize them without affecting others.
 */
using UnityEngine;

/// <summary>
/// 文字列フォーマットのまとめ
/// </summary>
public class StringFormatEntity
{
    protected StringFormatEntity()
    {
        // Sizes start at 0, which GetCustomLvString treats as no size tag.
        Title = Format.Create(0, Constants.CLR_TITLE);
        Value = Format.Create(0, Constants.CLR_STD);
        Sub1 = Format.Create(0, Constants.CLR_SUB);
    }

    /// <summary>
    /// タイトル
    /// </summary>
    public Format Title { get; protected set; }

    /// <summary>
    /// 数値
    /// </summary>
    public Format Value { get; protected set; }

    /// <summary>
    /// 最大回数
    /// </summary>
    public Format Sub1 { get; protected set; }

    public static StringFormatEntity Create()
    {
        var instance = new StringFormatEntity();
        return instance;
    }

    /// <summary>
    /// Html 変換用色指定
    /// </summary>
    public class Format
    {
        /// <summary>
        /// 色
        /// </summary>
        public Color Color = Color.white;

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public int Size;

        /// <summary>
        /// Builds a Format with the given size and colour. The white default applies only to a
        /// Format made directly with new.
        /// </summary>
        public static Format Create(int size, Color clr)
        {
            var instance = new Format();
            instance.Size = size;
            instance.Color = clr;
            return instance;
        }
    }
}
