/*
 * Flashes a guard sprite. It starts invisible; Show makes it fully opaque and, after 0.3 s, fades
 * it linearly to transparent over 0.5 s. Pause and Resume hold and continue that fade.
 */
using UnityEngine;
using DG.Tweening;

public class GameGuardControl : MonoBehaviour, IPauseControl
{
    protected Tween _tw;

    /// ********************************************
    /// <summary> 初期化 </summary>
    /// ********************************************
    private void Start()
    {
        // The sprite stays hidden until the first Show.
        UpdateAlpha(0);
    }

    /// ********************************************
    /// <summary> ポーズ </summary>
    /// ********************************************
    public void Pause()
    {
        if (_tw != null)
        {
            _tw.Pause();
        }
    }

    /// ********************************************
    /// <summary> ポーズ解除 </summary>
    /// ********************************************
    public void Resume()
    {
        if (_tw != null)
        {
            _tw.Play();
        }
    }

    /// ********************************************
    /// <summary> 表示する </summary>
    /// ********************************************
    public void Show()
    {
        // A Show during a running fade first kills the old tween. Repeated guards therefore
        // restart the flash instead of two tweens both writing the alpha.
        if (_tw != null)
        {
            _tw.Kill();
            _tw = null;
        }

        UpdateAlpha(1);

        // The tween does not write alpha during its 0.3 s delay, so the sprite keeps the full
        // opacity set just above.
        _tw = DOVirtual.Float(1, 0, 0.5f, (float rate) =>
        {
            UpdateAlpha(rate);
        }).SetDelay(0.3f).SetEase(Ease.Linear);
    }

    /// ********************************************
    /// <summary> 透過度を更新する </summary>
    /// ********************************************
    protected void UpdateAlpha(float rate)
    {
        // Only the alpha changes and the tint is kept. A SpriteRenderer must be on this object.
        SpriteRenderer rdr = GetComponent<SpriteRenderer>();
        Color color = rdr.color;
        color.a = rate;
        rdr.color = color;
    }
}
