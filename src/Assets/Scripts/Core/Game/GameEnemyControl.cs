/*
 * Runs a regular enemy in battle from creation to removal, using DOTween sequences for its idle
 * animation, attack cycle, lunge and death fade. Create instantiates a prefab and Init loads
 * EnemyData, which SetData copies into the inherited stats. Start then builds the life gauge and
 * starts the two-frame idle loop. Attacks run in a loop: SetAttackEnable schedules RunDelayAttack,
 * which calls RunAttack for a short squash wind-up. OnRunAttackBegan then lunges and builds an
 * area attack, and OnRunAttack reports it to the game controller and schedules the next one. Each
 * tween is held in a field so Pause, Resume and OnDestroy can reach it.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(GameResourcePartControl))]
public class GameEnemyControl : GameObjectControl
{
    public GameLifeControl LifeCtl { get { return _lifeCtl; } }
    public int Id { get { return _id; } }
    public int Type { get { return _type; } }
    public bool IsBoss { get { return _enemyDt.IsBoss; } }
    public float AttackAreaMax { get { return _enemyDt.AttackAreaMax.Value; } }

    protected GameResourcePartControl _resPartCtl;
    protected GameLifeControl _lifeCtl;
    protected EnemyData _enemyDt;

    /// <summary>
    /// Static, so it is shared by every enemy; deaths within 0.1 s of each other play only one
    /// death sound.
    /// </summary>
    private static double _lastSoundTime;

    /// <summary>
    /// True from RunAttack until OnRunAttack, which blocks a second wind-up from a counter-attack
    /// or another call.
    /// </summary>
    protected bool _isAttack;
    /// <summary>
    /// Counts attacks started by RunAttack. It drives the burst pattern in OnRunAttack and the
    /// charge turns in subclasses.
    /// </summary>
    protected long _attackCnt;


    /// <summary>
    /// Idle frame step, cycled 1, 2 by OnAnimKeepUpdate.
    /// </summary>
    protected int _animId;

    protected int _id;

    protected int _type;

    /// <summary>
    /// Each step of the attack loop checks this flag, so after it is cleared any pending attack
    /// tween fires without effect.
    /// </summary>
    protected bool _attackEnable;

    protected Tween _animTw;
    protected Tween _moveTw;
    protected Tween _attackTw;
    protected Tween _dieTw;

    /// <summary>
    /// Frame indexes passed to the resource part control for the two idle frames.
    /// </summary>
    protected enum TexId
    {
        KEEP1,
        KEEP2,
    }

    /// ********************************************
    /// <summary> 生成 </summary>
    /// ********************************************
    public static GameEnemyControl Create(int id, int lv)
    {
        GameObject go = null;

        // Enemy 2012 uses its own prefab. GetComponent<GameEnemyControl> returns its subclass
        // component, so the virtual Init call goes to that override.
        if (id == 2012)
        {
            go = (GameObject)Instantiate(Resources.Load("Prefabs/GameEnemy2012Prefab"));
        }
        else
        {
            go = (GameObject)Instantiate(Resources.Load("Prefabs/GameEnemyPrefab"));
        }

        GameEnemyControl ctl = go.GetComponent<GameEnemyControl>();
        // Init's result is ignored; Start relies on the EnemyData that Init stored.
        ctl.Init(id, lv);
        return ctl;
    }

    /// ********************************************
    /// <summary> 初期化 最初に呼ばれる </summary>
    /// ********************************************
    protected override void Awake()
    {
        base.Awake();

        // Fetched in Awake so it is ready before Start uses it.
        _resPartCtl = GetComponent<GameResourcePartControl>();
    }

    /// ********************************************
    /// <summary> 初期化 </summary>
    /// ********************************************
    protected virtual bool Init(int id, int lv)
    {
        _id = id;

        EnemyData dt = EnemyData.Create(id, lv);
        SetData(dt);

        return true;
    }

    /// ********************************************
    /// <summary> データをセットする </summary>
    /// ********************************************
    public void SetData(EnemyData dt)
    {
        _enemyDt = dt;
        // Copies the data into the inherited stats; _enemyDt stays referenced for attack, size and
        // agility values.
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
        _resPartCtl.UpdateTexList(_enemyDt.Type);

        // Bosses get a full-width life gauge, other enemies a half-width one.
        _lifeCtl = GameLifeControl.Create(_enemyDt.Hp.Value, (_enemyDt.IsBoss == true) ? GameLifeControl.SizeType.FULL : GameLifeControl.SizeType.HALF);

        _lifeCtl.transform.SetParent(transform);
        // The gauge sits centred above the enemy, 4 dots over its top, but no higher than 8 * 13 =
        // 104 dots.
        _lifeCtl.transform.localPosition = new Vector2(_enemyDt.Size.x * 0.5f, Mathf.Min(_enemyDt.Size.y + Utils.DotToUnit(4), Utils.DotToUnit(8 * 13)));

        AnimKeep();
    }

    /// ********************************************
    /// <summary> 破棄 </summary>
    /// ********************************************
    protected override void OnDestroy()
    {
        if (_animTw != null)
        {
            _animTw.Kill();
            _animTw = null;
        }

        if (_moveTw != null)
        {
            _moveTw.Kill();
            _moveTw = null;
        }

        if (_attackTw != null)
        {
            _attackTw.Kill();
            _attackTw = null;
        }

        if (_dieTw != null)
        {
            _dieTw.Kill();
            _dieTw = null;
        }

        base.OnDestroy();
    }

    /// ********************************************
    /// <summary> ポーズ </summary>
    /// ********************************************
    public override void Pause()
    {
        base.Pause();

        if (_animTw != null)
        {
            _animTw.Pause();
        }

        if (_attackTw != null)
        {
            _attackTw.Pause();
        }

        if (_moveTw != null)
        {
            _moveTw.Pause();
        }

        if (_dieTw != null)
        {
            _dieTw.Pause();
        }
    }

    /// ********************************************
    /// <summary> ポーズ解除 </summary>
    /// ********************************************
    public override void Resume()
    {
        if (_animTw != null)
        {
            _animTw.Play();
        }

        if (_attackTw != null)
        {
            _attackTw.Play();
        }

        if (_moveTw != null)
        {
            _moveTw.Play();
        }

        if (_dieTw != null)
        {
            _dieTw.Play();
        }

        base.Resume();
    }

    /// ********************************************
    /// <summary> 攻撃の有効/無効を設定する </summary>
    /// ********************************************
    public void SetAttackEnable(bool enable)
    {
        // Repeated calls with the same value do nothing, so RunCollide can call this on every
        // collision without restarting the delay.
        if (_attackEnable == enable)
        {
            return;
        }

        _attackEnable = enable;

        if (_attackEnable == true)
        {
            if (_enemyDt.IsFirstAttack == true)
            {
                // Enemies with IsFirstAttack strike after a fixed 0.4 s instead of the
                // agility-based wait.
                RunDelayAttack(0.4f);
            }
            else
            {
                RunDelayAttack(GetDelayTime());
            }
        }
        else
        {
            // _attackTw is left alive here; when it fires, RunAttack or OnRunAttackBegan sees
            // _attackEnable as false and stops.
            _isAttack = false;

            if (_moveTw != null)
            {
                // Kill(true) completes the lunge tween before killing it, and the position is then
                // set back to the base position.
                _moveTw.Kill(true);
                _moveTw = null;
            }

            transform.localPosition = _basePosition;
        }
    }

    /// ********************************************
    /// <summary> 攻撃開始の遅延時間を取得する </summary>
    /// ********************************************
    protected virtual float GetDelayTime()
    {
        // Agility 0 gives 0.2 + 4.5 = 4.7 s and agility 255 gives 0.2 s; the clamp keeps agility
        // outside 0..255 within that range.
        return 0.2f + (4.5f * Mathf.Clamp((255 - _enemyDt.Agility.Value) / 255.0f, 0, 1));
    }

    /// ********************************************
    /// <summary> 当たり範囲のRectを取得する </summary>
    /// ********************************************
    public override Rect GetCollisionRect()
    {
        Rect rect = new Rect(GetCollisionPosition(), _enemyDt.Size);
        return rect;
    }

    /// ********************************************
    /// <summary> ダメージ </summary>
    /// ********************************************
    public override DamageEntity RunDamage(AttackEntity et, bool isForceDefense = false)
    {
        // A null result means no damage was applied, so the gauge update and counter-attack are
        // skipped.
        DamageEntity ret = base.RunDamage(et, isForceDefense);

        if (ret == null)
        {
            return null;
        }

        _lifeCtl.Hp = Hp;

        if (IsLive == true)
        {
            if (_enemyDt.IsCounterAttack == true)
            {
                // Counter-attacks only answer an attack whose AttackCnt is 1. RunAttack then drops
                // any pending delay and winds up at once, unless already attacking or disabled.
                if (et.AttackCnt == 1)
                {
                    RunAttack();
                }
            }
        }

        return ret;
    }

    /// ********************************************
    /// <summary> 死亡演出開始 </summary>
    /// ********************************************
    public override void RunDie()
    {
        EndAnim();

        SpriteRenderer rdr = GetComponent<SpriteRenderer>();
        // Sets the material's _ColorRate to 1, then fades the sprite out over 0.8 s; OnRemove runs
        // when the fade completes.
        rdr.material.SetFloat("_ColorRate", 1);

        _dieTw = rdr.DOFade(0, 0.8f).OnComplete(() => { OnRemove(0); });

        double now = Time.time;

        const double SOUND_MARGIN = 0.1f;

        // Two enemies dying at 3.00 s and 3.05 s play the sound once; another dying at 3.10 s
        // plays it again.
        if (_lastSoundTime + SOUND_MARGIN <= now)
        {
            Singleton<SoundManager>.Instance.PlaySound(SoundType.EnemyDie);
            _lastSoundTime = now;
        }

        OnDie(this);
    }

    /// ********************************************
    /// <summary> 当たり演出を実行する </summary>
    /// ********************************************
    public override void RunCollide(float targetPosX)
    {
        // Left limit of the attack reach. The enemy attacks to the left, so a target at or to the
        // right of this x is in range.
        float radius = GetCollisionPosition().x - AttackAreaMax;

        if (radius <= targetPosX)
        {
            SetAttackEnable(true);
        }
    }

    /// ********************************************
    /// <summary> 攻撃を実行する </summary>
    /// ********************************************
    protected virtual void RunAttack()
    {
        // Called by the delay sequence from RunDelayAttack and by the counter-attack in RunDamage.
        if (_attackEnable == false)
        {
            return;
        }

        if (_isAttack == true)
        {
            return;
        }

        // Replaces any pending delay so that only one attack sequence exists at a time.
        if (_attackTw != null)
        {
            _attackTw.Kill();
        }

        Sequence seq = DOTween.Sequence();
        // Wind-up: scale Y snaps to 1.2 and eases back to 1.0 twice, taking 0.1 s each time, then
        // a 0.1 s pause, so OnRunAttackBegan fires 0.3 s after this starts.
        seq.Append(transform.DOScaleY(1.2f, 0));
        seq.Append(transform.DOScaleY(1.0f, 0.1f));

        seq.Append(transform.DOScaleY(1.2f, 0));
        seq.Append(transform.DOScaleY(1.0f, 0.1f));

        seq.AppendInterval(0.1f);
        seq.AppendCallback(OnRunAttackBegan);

        _attackTw = seq;

        // Counted when the wind-up starts, so OnRunAttack and GetDelayTime see a count that
        // includes this attack.
        _attackCnt++;
        _isAttack = true;
    }

    /// ********************************************
    /// <summary> 攻撃処理を遅延実行する </summary>
    /// ********************************************
    protected void RunDelayAttack(float delay)
    {
        // Killing the old tween stops it from firing a second RunAttack.
        if (_attackTw != null)
        {
            _attackTw.Kill();
        }

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(delay);
        seq.AppendCallback(RunAttack);

        _attackTw = seq;
    }

    /// ********************************************
    /// <summary> 攻撃開始した時 </summary>
    /// ********************************************
    protected virtual void OnRunAttackBegan()
    {
        if (_attackEnable == false)
        {
            return;
        }

        if (_moveTw != null)
        {
            _moveTw.Kill();
        }

        // Lunge: the enemy jumps 8 dots to the left and slides back to the base x in 0.1 s.
        Vector2 pos = _basePosition + Utils.DotToUnit(-8, 0);
        transform.localPosition = pos;
        _moveTw = transform.DOLocalMoveX(_basePosition.x, 0.1f);

        // One area attack with power 1, reaching AttackAreaMax to the left from the collision
        // position.
        AttackEntity et = AttackEntity.Create(1, WeaponType.AREA, GetCollisionPosition(), _enemyDt.AttackAreaMax.Value, _enemyDt.Attack.Value, AttackDirection.LEFT);
        et.IsAttackArea = true;

        OnRunAttack(et);
    }

    /// ********************************************
    /// <summary> 攻撃開始した </summary>
    /// ********************************************
    protected void OnRunAttack(AttackEntity et)
    {
        if (_attackEnable == false)
        {
            return;
        }

        // A dead enemy neither reports the attack nor schedules another one, and _isAttack stays
        // set.
        if (IsLive == false)
        {
            return;
        }

        GameAccessControl.Instance.GameCtl.OnEnemyAttackBegin(et);

        _isAttack = false;

        // Burst pattern: with ContinuousAttack 2, attack counts 1 and 2 are followed after 0.4 s,
        // while count 3 (3 % 3 == 0) waits the full GetDelayTime, so attacks come in groups of
        // three.
        if (0 < _enemyDt.ContinuousAttack)
        {
            if (_attackCnt % (_enemyDt.ContinuousAttack + 1) == 0)
            {
                RunDelayAttack(GetDelayTime());
            }
            else
            {
                RunDelayAttack(0.4f);
            }
        }
        else
        {
            RunDelayAttack(GetDelayTime());
        }
    }

    /// ********************************************
    /// <summary> キープアニメーションを再生する </summary>
    /// ********************************************
    protected void AnimKeep()
    {
        // Kills any previous loop so that two loops never run at once.
        EndAnim();

        // Reset so the first tick shows KEEP1.
        _animId = 0;

        Sequence seq = DOTween.Sequence();

        // Loops forever, changing the frame every 0.5 s until EndAnim kills it.
        seq.SetLoops(-1);
        seq.AppendCallback(OnAnimKeepUpdate).AppendInterval(0.5f);

        _animTw = seq;
    }

    /// ********************************************
    /// <summary> キープアニメーションを再生中のアップデート </summary>
    /// ********************************************
    protected void OnAnimKeepUpdate()
    {
        _animId++;

        // Wraps to 1 rather than 0, so steps alternate 1, 2 and the frames alternate KEEP1, KEEP2.
        if (2 < _animId)
        {
            _animId = 1;
        }

        switch (_animId)
        {
            case 2:
                _resPartCtl.UpdateView((int)TexId.KEEP2);
                break;
            default:
                _resPartCtl.UpdateView((int)TexId.KEEP1);
                break;
        }
    }

    /// ********************************************
    /// <summary> アニメーションを終了する </summary>
    /// ********************************************
    protected void EndAnim()
    {
        // Called by AnimKeep before it restarts the loop and by RunDie to stop the idle frames.
        if (_animTw != null)
        {
            _animTw.Kill();
            _animTw = null;
        }
    }
}
