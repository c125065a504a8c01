using UnityEngine;

/// <summary>
/// A breakable block placed by the stage patterns; its look cracks as its HP falls.
/// </summary>
[RequireComponent(typeof(GameResourcePartControl))]
public class GameBlockControl : GameObjectControl
{
    /// <summary>
    /// Whether the last update changed the look (a new crack).
    /// </summary>
    public bool IsViewChanged { get { return _isViewChanged; } }

    protected GameResourcePartControl _resPartCtl;
    protected BlockData _blockDt;

    private static double _lastSoundTime;

    protected int _viewIdx;

    protected bool _isViewChanged;

    /// <summary>
    /// Looks of a block (texture parts of its type): whole, cracked, broken.
    /// </summary>
    protected const int VIEW_CNT = 3;

    /// ********************************************
    /// <summary> 生成 </summary>
    /// ********************************************
    public static GameBlockControl Create(int id, int serial)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/GameBlockPrefab"));

        GameBlockControl ctl = go.GetComponent<GameBlockControl>();
        ctl.Init(id, serial);
        return ctl;
    }

    /// ********************************************
    /// <summary> 初期化 最初に呼ばれる </summary>
    /// ********************************************
    protected override void Awake()
    {
        base.Awake();

        _resPartCtl = GetComponent<GameResourcePartControl>();
    }

    /// ********************************************
    /// <summary> 初期化 </summary>
    /// ********************************************
    protected virtual bool Init(int id, int serial)
    {
        BlockData dt = BlockData.Create(id, serial);
        SetData(dt);

        return true;
    }

    /// ********************************************
    /// <summary> データをセットする </summary>
    /// ********************************************
    public void SetData(BlockData dt)
    {
        _blockDt = dt;
        Gold = dt.Gold;
        Exp = dt.Exp;
        HpMax = dt.Hp.Value;
        Hp = dt.Hp.Value;
        Defense = dt.Defense.Value;
        _size = dt.Size;
    }

    /// ********************************************
    /// <summary> Start </summary>
    /// ********************************************
    protected void Start()
    {
        _resPartCtl.UpdateTexList(_blockDt.Type);
        _viewIdx = -1;
        UpdateView();
    }

    /// ********************************************
    /// <summary> 当たり範囲のRectを取得する </summary>
    /// ********************************************
    public override Rect GetCollisionRect()
    {
        return new Rect(GetCollisionPosition(), _blockDt.Size);
    }

    /// ********************************************
    /// <summary> HPに合わせて見た目を更新する </summary>
    /// ********************************************
    public override void UpdateView()
    {
        float rate = (0 < HpMax) ? (float)(Hp / HpMax) : 0f;
        int idx = Mathf.Clamp(VIEW_CNT - 1 - (int)(rate * VIEW_CNT), 0, VIEW_CNT - 1);

        _isViewChanged = (idx != _viewIdx);
        _viewIdx = idx;
        _resPartCtl.UpdateView(idx);
    }

    /// ********************************************
    /// <summary> 破壊 </summary>
    /// ********************************************
    public override void RunDie()
    {
        double now = Time.time;

        const double SOUND_MARGIN = 0.1f;

        if (_lastSoundTime + SOUND_MARGIN <= now)
        {
            Singleton<SoundManager>.Instance.PlaySound(SoundType.BlockDie);
            _lastSoundTime = now;
        }

        base.RunDie();
    }
}
