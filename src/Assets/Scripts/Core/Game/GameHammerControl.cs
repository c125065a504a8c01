/*
 * Drives a hammer sprite and its attack-effect sprite, each fed by a GameResourcePartControl: the
 * main part sits on this object and the effect part is assigned in the inspector. Start and
 * UpdateView refresh each part's texture list and then its view. RunReady hides the effect,
 * RunAttack shows it only while the hammer itself is visible, and SetPosition places and rotates
 * the hammer.
 */
using UnityEngine;

/// <summary>
/// RequireComponent guarantees the part control that Awake fetches into _resPartCtl.
/// </summary>
[RequireComponent(typeof(GameResourcePartControl))]
public class GameHammerControl : MonoBehaviour
{
    [SerializeField] protected GameResourcePartControl _effResPartCtl;

    protected GameResourcePartControl _resPartCtl;

    protected SpriteRenderer _rdr;

    protected SpriteRenderer _effRdr;

    /// ********************************************
    /// <summary> 初期化 最初に呼ばれる </summary>
    /// ********************************************
    protected void Awake()
    {
        _resPartCtl = GetComponent<GameResourcePartControl>();
        _rdr = GetComponent<SpriteRenderer>();
        // The effect renderer is read from the effect part here, so _effResPartCtl has to be
        // assigned before Awake runs.
        _effRdr = _effResPartCtl.GetComponent<SpriteRenderer>();
    }

    /// ********************************************
    /// <summary> Start </summary>
    /// ********************************************
    protected void Start()
    {
        // The effect is hidden before the first view refresh.
        RunReady();

        // The texture list is refreshed before the view, in the same order UpdateView uses.
        _resPartCtl.UpdateTexList();
        _resPartCtl.UpdateView();

        if (_effResPartCtl != null)
        {
            _effResPartCtl.UpdateTexList();
        }

        if (_effResPartCtl != null)
        {
            _effResPartCtl.UpdateView();
        }
    }

    /// ********************************************
    /// <summary> 破棄 </summary>
    /// ********************************************
    protected void OnDestroy()
    {
    }

    /// ********************************************
    /// <summary> 表示の更新 </summary>
    /// ********************************************
    public void UpdateView()
    {
        _resPartCtl.UpdateTexList();
        _resPartCtl.UpdateView();

        if (_effResPartCtl != null)
        {
            _effResPartCtl.UpdateTexList();
        }

        if (_effResPartCtl != null)
        {
            _effResPartCtl.UpdateView();
        }
    }

    /// ********************************************
    /// <summary> 位置を設定する </summary>
    /// ********************************************
    public void SetPosition(Vector2 pos, float rotation)
    {
        transform.localPosition = pos;
        // Position is set in local space, but the Z rotation is set in world space.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotation));
    }

    /// ********************************************
    /// <summary> 待機演出を実行する </summary>
    /// ********************************************
    public void RunReady()
    {
        if (_effRdr != null)
        {
            _effRdr.enabled = false;
        }
    }

    /// ********************************************
    /// <summary> 攻撃演出を実行する </summary>
    /// ********************************************
    public void RunAttack()
    {
        // The effect stays off while the hammer renderer is disabled.
        if (_effRdr != null && _rdr.enabled)
        {
            _effRdr.enabled = true;
        }
    }
}
