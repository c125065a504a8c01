using UnityEngine;

/// <summary>
/// 定数 (UI の色)
/// </summary>
public static class Constants
{
    public static readonly Color CLR_TITLE = new Color(0.60f, 0.80f, 1.00f);
    public static readonly Color CLR_SUB = new Color(0.60f, 0.62f, 0.66f);
    public static readonly Color CLR_UPDATE = new Color(1.00f, 0.86f, 0.25f);
    public static readonly Color CLR_STD = new Color(1.00f, 1.00f, 1.00f);
    public static readonly Color CLR_MAX = new Color(1.00f, 0.60f, 0.20f);
    public static readonly Color CLR_ERR = new Color(1.00f, 0.30f, 0.30f);
    public static readonly Color CLR_EQUIP = new Color(0.45f, 1.00f, 0.45f);
    public static readonly Color CLR_EXPL = new Color(0.80f, 0.82f, 0.86f);
    public static readonly Color CLR_SIGN_PLUS = new Color(0.40f, 0.90f, 1.00f);
    public static readonly Color CLR_SIGN_MINUS = new Color(1.00f, 0.40f, 0.40f);
    public static readonly Color CLR_CELL_1 = new Color(0.16f, 0.18f, 0.22f);
    public static readonly Color CLR_CELL_2 = new Color(0.20f, 0.22f, 0.27f);
    public static readonly Color CLR_RARE_1 = new Color(1.00f, 0.85f, 0.30f);
    public static readonly Color CLR_RARE_2 = new Color(1.00f, 0.50f, 0.90f);
    public static readonly Color CLR_EXP = new Color(0.50f, 0.90f, 1.00f);
    public static readonly Color CLR_GOLD = new Color(1.00f, 0.85f, 0.25f);
    public static readonly Color CLR_SCORE = new Color(1.00f, 0.60f, 0.80f);
    public static readonly Color CLR_WARNING = new Color(1.00f, 0.50f, 0.20f);
    public static readonly Color CLR_WEAPON_TYPE = new Color(0.80f, 0.70f, 1.00f);
}
