using DG.Tweening;
using UnityEngine;

/// <summary>
/// DOTween のショートカット追加
/// </summary>
public static class ShortcutExtensionsEx
{
    /// <summary>
    /// 3次ベジェ曲線で移動する。c1, c2, end は開始位置からの相対位置
    /// (SetRelative を付けた呼び出しも付けない呼び出しも相対値を渡している)
    /// </summary>
    public static Tweener DOLocalBezier(this Transform target, Vector2 c1, Vector2 c2, Vector2 end, float duration)
    {
        bool isStart = false;
        Vector3 start = Vector3.zero;
        return DOVirtual.Float(0f, 1f, duration, (float t) =>
        {
            if (target == null)
            {
                return;
            }
            if (!isStart)
            {
                isStart = true;
                start = target.localPosition;
            }
            float u = 1f - t;
            float a = 3f * u * u * t;
            float b = 3f * u * t * t;
            float c = t * t * t;
            target.localPosition = new Vector3(
                start.x + a * c1.x + b * c2.x + c * end.x,
                start.y + a * c1.y + b * c2.y + c * end.y,
                start.z);
        });
    }
}
