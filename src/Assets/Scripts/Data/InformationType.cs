/// <summary>
/// 情報の種類 (大小比較するので順番が優先度)
/// </summary>
public enum InformationType
{
    NONE = 0,
    NEW,
    UPDATE,
    ERROR = 4,
    HOWTO = NEW, // shown as the NEW badge (TabStatusControl has images for NEW/UPDATE/ERROR only)
}
