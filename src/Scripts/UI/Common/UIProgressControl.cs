/*
 * Drives a progress bar by setting the width of a bar RectTransform between BarWidthMin and
 * BarWidthMax from the ratio of the current value to the maximum. Awake takes the full width from
 * this object's own RectTransform, syncs the bar's active state and draws without animation. The
 * animated path uses a DOTween size tween whose per-frame callback recolors the bar from a
 * rate-keyed color list. Subclasses can add parts through UpdatePartBar and react through the
 * OnUpdateRate and OnCompleteRate hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// UIProgressControl.
/// プログレス制御.
/// </summary>
public class UIProgressControl : MonoBehaviour
{
    /// <summary>
    /// Bounds for GetRate's clamp.
    /// </summary>
    public const float RATE_MIN = 0f;
    public const float RATE_MAX = 1f;

    /// <summary>
    /// Slider bounds for _speed, which multiplies the rate change to give tween seconds.
    /// </summary>
    public const float SPEED_MIN = 0.1f;
    public const float SPEED_MAX = 5f;



    #region Field
    /// <summary> バーの画像最小サイズ. </summary>
    [SerializeField]
    protected RectTransform _barTf;
    /// <summary>
    /// BarWidthMax is overwritten in Awake with this control's own width.
    /// </summary>
    public float            BarWidthMin; // rectのwidthの最小値.
    public float            BarWidthMax; // 最大値                                                   
    
    /// <summary> 現在値. </summary>
    protected double _value;

    /// <summary> 最大値. </summary>
    protected double _valueMax;

    /// <summary> バーのアニメーション用 再生速度. </summary>
    [SerializeField, Range(SPEED_MIN, SPEED_MAX)]
    protected float _speed = 0.5f;

    /// <summary> バーカラー. </summary>
    [SerializeField]
    protected List<ProgressColorEntity> _colorList = new List<ProgressColorEntity>();

    /// <summary> 表示フラグ. </summary>
    protected bool _visible = true;

    /// <summary> バーの表示フラグ. </summary>
    [SerializeField]
    protected bool _barVisible = true;
    #endregion	// Field


    #region Property
    /// <summary> 値. </summary>
    public double Value
    {
        get { return this._value; }
    }

    /// <summary> 値最大. </summary>
    public double ValueMax
    {
        get { return this._valueMax; }
    }

    /// <summary>
    /// 表示フラグ.
    /// </summary>
    public bool Visible
    {
        get { return this._visible; }
        set
        {
            this._visible = value;

            // Hiding clears the bar flag without deactivating the bar object, and showing again
            // leaves _barVisible false.
            if(!this._visible)
            {
                this._barVisible = false;
            }

            this.gameObject.SetActive(this._visible);
        }
    }

    /// <summary>
    /// バーの表示フラグ.
    /// </summary>
    public bool BarVisible
    {
        get { return this._barVisible; }
        set
        {
            this._barVisible = value;
            this._barTf.gameObject.SetActive(this._barVisible);
        }
    }

    /// <summary>
    /// Loads the life prefab from Resources, initialises its GameLifeControl at HALF size and
    /// returns it.
    /// </summary>
    static public GameLifeControl Create(double hp)
    {
        var instans = (GameObject)Instantiate(Resources.Load("Prefabs/GameLifePrefab"));
        var ctl = instans.GetComponent<GameLifeControl>();
        ctl.Init(hp, GameLifeControl.SizeType.HALF);
        return ctl;
    }
    #endregion	// Property



    #region PublicMethod
    /// <summary>
	/// Init this instance.
	/// </summary>
	public bool Init(double value)
    {
        // Max equals value, so the rate becomes 1 (a full bar); no redraw happens until UpdateView
        // is called.
        this._value = value;
        this._valueMax = value;

        return true;
    }
    #endregion



    #region ProtectedMethod
    /// <summary>
	/// Awake this instance.
	/// </summary>
	protected virtual void Awake()
    {
        RectTransform tf = this.GetComponent<RectTransform>();
        this.BarWidthMax = tf.sizeDelta.x;

        // Runs the setter so the bar object's active state matches the serialized flag.
        this.BarVisible = this._barVisible;

        this.UpdateView(false);
    }

	/// <summary>
    /// Updates the view.
    /// </summary>
    public virtual void UpdateView(bool isAnim)
    {
        this.UpdateBar(isAnim);
    }

    /// <summary>
	/// 割合を返す.
	/// </summary>
	protected virtual float GetRate(double val)
    {
        // Example: val 30 and max 120 give 0.25, val 150 clamps to 1, and max 0 returns 0.
        return this._valueMax != 0.0 ? Mathf.Min(Mathf.Max((float)(val / this._valueMax), RATE_MIN), RATE_MAX) : RATE_MIN;
    }

    /// <summary>
    /// Updates the bar.
    /// </summary>
    protected virtual void UpdateBar(bool isAnim)
    {
        this.UpdatePartBar(this._barTf, this._speed, isAnim);
    }

    /// <summary>
    /// Updates the part bar.
    /// </summary>
    protected void UpdatePartBar(RectTransform tf, float speed, bool isAnim)
    {
        float dis = this.BarWidthMax - this.BarWidthMin;
        float rate = this.GetRate(this._value);

        // サイズ.
        Vector2 size = tf.sizeDelta;
        // Example: min 10, max 210 and rate 0.25 give 10 + 200 * 0.25 = 60.
        size.x = this.BarWidthMin + Mathf.Max(dis * rate, 0);
        
        if (isAnim)
        {
            // Despite its name, targetRate is the rate the bar currently shows. Example: going
            // from 1 to 0.25 at speed 0.5 lasts 0.75 * 0.5 = 0.375 seconds.
            float targetRate = (tf.sizeDelta.x - this.BarWidthMin) / dis;
            float duration = (Mathf.Abs(rate - targetRate) * speed);

            // サイズ.
            tf.DOKill();
            Tweener seq;
            seq = tf.DOSizeDelta(size, duration);

            // Only the main bar gets color and completion callbacks; other parts just resize.
            if (tf == this._barTf)
            {
                seq.OnUpdate(() =>
                {
                    float currRate = (tf.sizeDelta.x - this.BarWidthMin) / dis;
                    this.OnUpdateRate(currRate);
                })
                .OnComplete(() =>
                {
                    this.OnCompleteRate();
                });
            }
        }
        else
        {
            tf.DOKill();
            // Sets the size instantly and fires completion synchronously; the color is not updated
            // on this path.
            tf.sizeDelta = size;

            this.OnCompleteRate();
        }
    }

    /// <summary>
    /// 割合更新.
    /// </summary>
    protected virtual void OnUpdateRate(float rate)
    {
        if (this._colorList.Count <= 0)
        {
            return;
        }

        // Expects entries in ascending Rate. prev becomes the last entry at or below rate, and ent
        // the first one above it. Example: entries 0, 0.5 and 1 with rate 0.75 give prev 0.5, ent
        // 1 and valRate 0.5.
        ProgressColorEntity prev = this._colorList[0];
        ProgressColorEntity ent = null;
        for (int i=0; i<this._colorList.Count; i++)
        {
            ent = this._colorList[i];

            if (rate < ent.Rate)
            {
                break;
            }

            prev = ent;
        }

        // カラー.
        Image img = this._barTf.GetComponent<Image>();
        float allRate = ent.Rate - prev.Rate;
        // If rate is past every entry, ent equals prev, so allRate is 0 and valRate falls back to
        // 0.
        float valRate = (0 < allRate) ? (rate - prev.Rate) / allRate : RATE_MIN;

        // The lower entry's type decides the blend: GRADATION interpolates toward the next color,
        // and any other type uses a solid color.
        switch (prev.Type)
        {
            case ProgressColorType.GRADATION:
                img.color = Color.Lerp(prev.Color, ent.Color, valRate);
                break;

            default:
                img.color = prev.Color;
                break;
        }
    }

    /// <summary>
    /// 割合更新完了.
    /// </summary>
    protected virtual void OnCompleteRate()
    {
    }
    #endregion
}



#region Serializable
/// <summary>
/// ProgressColorEntity.
/// </summary>
[Serializable]
public class ProgressColorEntity
{
    /// <summary> 割合. </summary>
    [Range(0f, 1f)]
    public float Rate;

    /// <summary> 色. </summary>
    public Color Color = Color.white;

    /// <summary> タイプ. </summary>
    public ProgressColorType Type;
}
#endregion // Serializable
