/*
 * Draws an HP gauge with two parts. One bar is scaled to the current hp ratio. A progress bar
 * tweens from the previous ratio to the new one, so the change is seen sliding. Setting Hp, HpMax
 * or IsAutoHide redraws the gauge. With auto-hide on, the gauge is deactivated whenever hp is
 * empty or full.
 */
using DG.Tweening;
using UnityEngine;

public class GameLifeControl : MonoBehaviour
{
    #region //Define

    public enum SizeType
    {
        FULL = 0,
        HALF,
    }

    public const float RATE_MIN = 0.0f;
    public const float RATE_MAX = 1.0f;

    #endregion //Define

    #region //Field

    [SerializeField]
    protected Transform _frameTf;
    [SerializeField]
    protected Transform _progressBarTf;
    [SerializeField]
    protected Transform _barTf;

    protected double _hp = 1.0;
    protected double _hpMax = 1.0;
    protected double _lastHp = 1.0;
    protected SizeType _type = SizeType.HALF;
    protected bool _visible = true;
    protected bool _isAutoHide = true;

    #endregion //Field

    public static GameLifeControl Create(double hp, SizeType type = SizeType.HALF)
    {
        GameObject obj = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("Prefabs/GameLifePrefab"));
        GameLifeControl ctrl = obj.GetComponent<GameLifeControl>();
        ctrl.Init(hp, type);
        return ctrl;
    }

    #region //Init, Term 

    /// <summary>
    /// Hp, max and last hp start equal, so the first draw needs no tween.
    /// </summary>
    public bool Init(double hp, SizeType type = SizeType.HALF)
    {
        _hp = hp;
        _hpMax = hp;
        _lastHp = hp;
        Type = type;

        return true;
    }

    // Use this for initialization
    void Start()
    {
        // With auto-hide on and hp still at max, this first draw hides the gauge until damage
        // arrives.
        Type = _type;
        UpdateView();
    }

    protected void OnDestroy()
    {
        ClassEx.DestroySprites(this);
    }

    #endregion //Init, Term 

    #region //Property

    public double Hp
    {
        get { return _hp; }
        set {
            _hp = value;
            UpdateView();
        }
    }

    public double HpMax
    {
        get { return _hpMax; }
        set {
            _hpMax = value;
            UpdateView();
        }
    }

    public SizeType Type
    {
        get { return _type; }
        set {
            _type = value;
            // FULL keeps the prefab width. HALF scales only x to 0.5.
            float scl = (_type == SizeType.FULL) ? 1.0f : 0.5f;

            transform.localScale = new Vector3(scl, 1, 1);
        }
    }

    public bool Visible
    {
        get { return _visible; }
        set {
            _visible = value;
            gameObject.SetActive(_visible);
        }
    }

    public bool IsAutoHide
    {
        get { return _isAutoHide; }
        set {
            _isAutoHide = value;
            UpdateView();
        }
    }

    #endregion //Property

    #region //Method

    public void UpdateView()
    {
        // The ratio is clamped to 0..1. For example, hp 30 of 120 gives 0.25, and hp above max
        // gives 1.
        double rate = System.Math.Min(System.Math.Max(_hp / _hpMax, RATE_MIN), RATE_MAX);
        if (_isAutoHide)
        {
            // The gauge hides at exactly 0 or 1, so it shows only while partly damaged. The early
            // return also leaves _lastHp unchanged, so the next visible update tweens from the
            // last value that was shown.
            if ((rate <= RATE_MIN) || (RATE_MAX <= rate))
            {
                Visible = false;
                return;
            }
        }

        _barTf.localScale = new Vector3((float)rate, 1, 1);
        if (_hp != _lastHp)
        {
            double lastRate = System.Math.Min(System.Math.Max(_lastHp / _hpMax, RATE_MIN), RATE_MAX);
            // The duration in seconds equals the ratio change. Dropping from 0.75 to 0.25 takes
            // 0.5 s, and a full-width change takes 1 s.
            double duration = System.Math.Abs(lastRate - rate) / (RATE_MAX - RATE_MIN);
            // Any running tween is killed and the bar is snapped to the old ratio, so rapid hits
            // never stack tweens.
            _progressBarTf.DOKill(false);
            _progressBarTf.localScale = new Vector3((float)lastRate, 1, 1);
            _progressBarTf.DOScaleX((float)rate, (float)duration);
            _lastHp = _hp;
        }

        Visible = true;
    }

    #endregion //Method
}
