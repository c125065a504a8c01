/*
 * Builds single-character sprites for damage numbers. CreateNumberSprite maps a character to a
 * texture name, gets an empty GameObject with a SpriteRenderer from the overridable CreateSprite,
 * and loads the matching image from Resources. Subclasses place and tint the returned transforms.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameBaseScoreControl : MonoBehaviour
{
    static Dictionary<string, int> list;

    /// <summary>
    /// Character widths are given in dots and converted to world units with Utils.DotToUnit.
    /// </summary>
    protected readonly float WIDTH_NUM = Utils.DotToUnit(5.5f);
    protected readonly float WIDTH_DOT = Utils.DotToUnit(3f);
    protected readonly float WIDTH_POW = Utils.DotToUnit(9.5f);

    /// ********************************************
    /// <summary> 画像数値のスプライトを作る </summary>
    /// ********************************************
    protected virtual Transform CreateSprite()
    {
        // The result carries only a SpriteRenderer. Overrides must still provide one, because
        // CreateNumberSprite reads it straight away.
        GameObject go = new GameObject();
        SpriteRenderer rdr = go.AddComponent<SpriteRenderer>();
        Transform tf = go.transform;
        return tf;
    }

    protected virtual Transform CreateNumberSprite(string numStr, string sortLayerName, int sortOrder)
    {
        float width = WIDTH_NUM;

        // Digits keep their own character as the texture suffix. The dot and the unit letters are
        // renamed to the dot and pow_1 to pow_6 images, so "K" loads damage_pow_1.
        switch (numStr)
        {
            case ".":
                numStr = "dot";
                width = WIDTH_DOT;
                break;
            case "K":
                numStr = "pow_1";
                break;
            case "M":
                numStr = "pow_2";
                break;
            case "G":
                numStr = "pow_3";
                break;
            case "T":
                numStr = "pow_4";
                break;
            case "P":
                numStr = "pow_5";
                break;
            case "E":
                numStr = "pow_6";
                width = WIDTH_POW;
                break;
            // A plus sign maps to an empty name, so it yields no sprite at all.
            case "+":
                numStr = string.Empty;
                width = 0;
                break;
        }

        // Callers must treat null as "skip this character".
        if (numStr.Length <= 0)
        {
            return null;
        }

        Transform tf = CreateSprite();
        var rdr = tf.GetComponent<SpriteRenderer>();

        tf.gameObject.name = "Num";
        rdr.sprite = null;
        rdr.sortingLayerName = sortLayerName;
        rdr.sortingOrder = sortOrder;

        string resName = string.Format("Textures/Etc/damage_{0}", numStr);
        Texture2D tex = Resources.Load<Texture2D>(resName);
        // Point filtering keeps the pixel-art glyphs sharp when they are scaled.
        tex.filterMode = FilterMode.Point;

        // The pivot (1,0) anchors each glyph at its bottom-right corner, so a caller can lay
        // glyphs leftwards from a right edge. Sixteen texture pixels make one world unit.
        rdr.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(1, 0), 16f);

        return tf;
    }
}
