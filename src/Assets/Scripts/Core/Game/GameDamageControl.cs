/*
 * Spawns a floating damage number. Create instantiates the prefab, and Init lays out one sprite
 * per character of the formatted damage, centres the row in the container and turns on at most one
 * of the overkill, guard or critical badges. RunPlay then runs a short hop tween that ends by
 * destroying the object; Pause and Resume act on that tween. Two static counters shared by every
 * instance give newer popups a higher sorting order until all popups are gone.
 */
using UnityEngine;
using DG.Tweening;

public class GameDamageControl : GameBaseScoreControl , IPauseControl
{
    public DamageType Type = DamageType.ENEMY;

    protected const int ORDER_BASE = 100;

    /// <summary>
    /// _order counts live popups, and _orderMax counts popups created since that count last reached
    /// zero. Both are capped at ORDER_BASE, so sorting orders stay between 101 and 200.
    /// </summary>
    protected static int _order = 0;
    protected static int _orderMax;

    [SerializeField] protected SpriteRenderer _guardRdr;
    [SerializeField] protected SpriteRenderer _criticalRdr;
    [SerializeField] protected SpriteRenderer _overkillRdr;
    [SerializeField] protected Transform _containerTf;

    protected DamageEntity _damageEt;
    private Tween _tw;

    /// ********************************************
    /// <summary> 生成 </summary>
    /// ********************************************
    public static GameDamageControl Create(DamageEntity et, DamageType type)
    {
        // Init runs right after instantiation, so callers get a fully built popup. They must still
        // call RunPlay to animate it and have it removed.
        GameObject go = Instantiate(Resources.Load("Prefabs/GameDamagePrefab")) as GameObject;
        GameDamageControl ctl = go.GetComponent<GameDamageControl>();
        ctl.Init(et, type);
        return ctl;
    }

    /// ********************************************
    /// <summary> 初期化 最初に呼ばれる </summary>
    /// ********************************************
    protected void Awake()
    {
    }

    /// ********************************************
    /// <summary> 初期化 </summary>
    /// ********************************************
    protected bool Init(DamageEntity et, DamageType type)
    {
        // _orderMax is not lowered when a popup is destroyed, so a popup created while others are
        // alive sorts above or level with them.
        _order = Mathf.Min(_order + 1, ORDER_BASE);
        _orderMax = Mathf.Min(_orderMax + 1, ORDER_BASE);

        _damageEt = et;
        Type = type;

        string damageStr = Utils.GetScoreString(_damageEt.Damage, true);

        float x = 0;
        // Characters are read from last to first. Each is placed at x, and x then moves left by
        // its width, which suits the bottom-right pivot. For "1.2K" the order is K, 2, dot, 1,
        // going leftwards from the right edge.
        for (int i = 0; i < damageStr.Length; i++)
        {
            string numStr = damageStr.Substring(damageStr.Length - 1 - i, 1);
            Transform tf = CreateNumberSprite(numStr, "UI", ORDER_BASE + _orderMax);
            // Characters without a sprite, such as "+", take no space.
            if (tf == null)
            {
                continue;
            }

            tf.SetParent(_containerTf);
            tf.localPosition = new Vector2(x, 0);
            tf.localScale = new Vector3(0.7f, 0.7f, 1);

            // The width is read after the 0.7 scale is applied, so the spacing follows the scaled
            // glyph.
            x -= tf.GetComponent<SpriteRenderer>().bounds.size.x;

            if (Type == DamageType.PLAYER)
            {
                var rdr = tf.GetComponent<SpriteRenderer>();
                rdr.color = new Color(1, 0.8f, 0.8f);
            }
        }

        // Shifting the container right by half the total width centres the number on this object.
        // For example, a row 2 units wide moves it 1 unit right.
        Vector2 containerScale = _containerTf.localPosition;
        containerScale.x = Mathf.Abs(x) * 0.5f;
        _containerTf.localPosition = containerScale;

        _guardRdr.enabled = false;
        _criticalRdr.enabled = false;
        _overkillRdr.enabled = false;

        // Only one badge shows: overkill wins over guard, and guard wins over critical.
        if (et.IsOverkill == true)
        {
            _overkillRdr.enabled = true;
        }
        else if (et.IsDefense == true)
        {
            _guardRdr.enabled = true;
        }
        else if (et.IsCritical == true)
        {
            _criticalRdr.enabled = true;
        }

        return true;
    }

    /// ********************************************
    /// <summary> 破棄 </summary>
    /// ********************************************
    protected void OnDestroy()
    {
        // Killing the tween stops it from moving this transform or firing its end callback after
        // destruction.
        if (_tw != null)
        {
            _tw.Kill();
            _tw = null;
        }

        this.DestroySprites();

        // Once the last popup is gone, the max counter restarts, so sorting orders begin from the
        // bottom again.
        _order = Mathf.Max(_order - 1, 0);

        if (_order <= 0)
        {
            _orderMax = 0;
        }
    }

    /// ********************************************
    /// <summary> ポーズ </summary>
    /// ********************************************
    public virtual void Pause()
    {
        if (_tw != null)
        {
            _tw.Pause();
        }
    }

    /// ********************************************
    /// <summary> ポーズ解除 </summary>
    /// ********************************************
    public virtual void Resume()
    {
        if (_tw != null)
        {
            _tw.Play();
        }
    }

    /// ********************************************
    /// <summary> 削除 </summary>
    /// ********************************************
    protected void Remove()
    {
        Destroy(gameObject);
    }

    /// ********************************************
    /// <summary> 演出 </summary>
    /// ********************************************
    public void RunPlay()
    {
        // The hop rises 0.3 units over 0.15 s, falls back over 0.15 s, waits 0.2 s and then
        // removes the popup, so it lasts 0.5 s in all.
        float y0 = (transform.localPosition.y + 0.3f);
        float y1 = (transform.localPosition.y);

        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOLocalMoveY(y0, 0.15f).SetEase(Ease.OutQuad));
        seq.Append(transform.DOLocalMoveY(y1, 0.15f).SetEase(Ease.InQuad));
        seq.AppendInterval(0.2f);
        seq.AppendCallback(OnRunPlayEnd);

        // The sequence is kept so that Pause, Resume and OnDestroy can reach it.
        _tw = seq;
    }

    /// ********************************************
    /// <summary> 演出終了時 </summary>
    /// ********************************************
    public void OnRunPlayEnd()
    {
        Remove();
    }
}
