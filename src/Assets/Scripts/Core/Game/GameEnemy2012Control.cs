/*
 * Makes one enemy charge up and land a critical hit every few attacks. RunAttack lets the base
 * class count attacks. On a charge turn it sets _isCritical and plays a shrink-and-fade-in effect
 * on _chargeRdr. The overridden OnRunAttackBegan then uses that flag to send a double-power attack
 * with ForceDamage 999, and clears it. GetDelayTime gives a fixed 0.8 s wait before each charge
 * turn and a random, agility-scaled wait otherwise.
 */
using UnityEngine;
using DG.Tweening;

public class GameEnemy2012Control : GameEnemyControl
{
    [SerializeField] protected SpriteRenderer _chargeRdr;

    /// <summary>
    /// Set by RunAttack on a charge turn and cleared once OnRunAttackBegan has sent the attack, so
    /// it covers exactly one attack.
    /// </summary>
    protected bool _isCritical = false;
    protected Tween _chargeTw;

    /// ********************************************
    /// <summary> 初期化 </summary>
    /// ********************************************
    protected override bool Init(int id, int lv)
    {
        if (base.Init(id, lv) == false)
        {
            return false;
        }

        _chargeRdr.enabled = false;
        // Puts the charge effect at the middle of the enemy's Size box, using the same horizontal
        // offset the life gauge uses.
        _chargeRdr.transform.localPosition = new Vector2(_enemyDt.Size.x * 0.5f, _enemyDt.Size.y * 0.5f);

        return true;
    }

    /// ********************************************
    /// <summary> 破棄 </summary>
    /// ********************************************
    protected override void OnDestroy()
    {
        if (_chargeTw != null)
        {
            _chargeTw.Kill();
            _chargeTw = null;
        }

        base.OnDestroy();
    }

    /// ********************************************
    /// <summary> ポーズ </summary>
    /// ********************************************
    public override void Pause()
    {
        base.Pause();

        // Paused together with the base tweens so the charge effect freezes along with the enemy.
        if (_chargeTw != null)
        {
            _chargeTw.Pause();
        }
    }

    /// ********************************************
    /// <summary> ポーズ解除 </summary>
    /// ********************************************
    public override void Resume()
    {
        if (_chargeTw != null)
        {
            _chargeTw.Play();
        }

        base.Resume();
    }

    /// ********************************************
    /// <summary> 攻撃開始の遅延時間を取得する </summary>
    /// ********************************************
    protected override float GetDelayTime()
    {
        // Charge turns come every 3 * (ContinuousAttack + 1) attacks. cnt is the number of the
        // attack this delay leads into, because _attackCnt is already incremented when the next
        // delay is requested. With ContinuousAttack 0 the period is 3, so attacks 1, 4 and 7 wait
        // 0.8 s.
        int attackCnt = (3 * (_enemyDt.ContinuousAttack + 1));
        long cnt = (_attackCnt + 1);
        float rate = ((255 - _enemyDt.Agility.Value) / 255.0f);

        if (cnt % attackCnt == 1)
        {
            return 0.8f;
        }

        // Agility 0 with a roll of 40 gives 0.2 + 40 * 0.1 * 1 = 4.2 s; agility 255 makes rate 0
        // and the wait 0.2 s.
        return 0.2f + (Utils.GetRandom(35, 45) * 0.1f * rate);
    }

    /// ********************************************
    /// <summary> 攻撃を実行する </summary>
    /// ********************************************
    protected override void RunAttack()
    {
        var prevAttackCnt = _attackCnt;

        base.RunAttack();

        // The base returns without counting when attacks are disabled or one is already running,
        // so no charge starts in those cases.
        if (_attackCnt == prevAttackCnt)
        {
            return;
        }

        // The first attack is never a charge, even though 1 % n is 1.
        if (_attackCnt <= 1)
        {
            return;
        }

        int attackCnt = (3 * (_enemyDt.ContinuousAttack + 1));

        // With a period of 3 this picks attacks 4, 7 and 10, the same attacks that got the 0.8 s
        // wait from GetDelayTime.
        if (_attackCnt % attackCnt != 1)
        {
            return;
        }

        _isCritical = true;

        // A previous charge tween may still be running; killing it keeps only one effect on
        // screen.
        if (_chargeTw != null)
        {
            _chargeTw.Kill();
            _chargeTw = null;
        }

        _chargeRdr.Alpha(0);
        // The effect starts transparent at six times its size. Over 0.3 s, the same length as the
        // base wind-up before OnRunAttackBegan, it shrinks to nothing while fading in, then hides
        // itself.
        _chargeRdr.transform.localScale = new Vector3(6, 6, 1);

        _chargeRdr.enabled = true;

        Sequence seq = DOTween.Sequence();
        seq.Append(_chargeRdr.transform.DOScale(new Vector3(0, 0, 0), 0.3f));
        seq.Join(_chargeRdr.DOFade(1, 0.3f));
        seq.OnComplete(() => { _chargeRdr.enabled = false; });

        _chargeTw = seq;
    }

    /// ********************************************
    /// <summary> 攻撃開始した時 </summary>
    /// ********************************************
    protected override void OnRunAttackBegan()
    {
        if (_attackEnable == false)
        {
            return;
        }

        // This repeats the base lunge and attack creation instead of calling base, so that power
        // and ForceDamage can be set for a charge.
        if (_moveTw != null)
        {
            _moveTw.Kill();
        }

        Vector2 pos = _basePosition + Utils.DotToUnit(-8, 0);
        transform.localPosition = pos;
        _moveTw = transform.DOLocalMoveX(_basePosition.x, 0.1f);

        int power = (_isCritical == true) ? 2 : 1;

        AttackEntity et = AttackEntity.Create(power, WeaponType.AREA, GetCollisionPosition(), _enemyDt.AttackAreaMax.Value, _enemyDt.Attack.Value, AttackDirection.LEFT);
        et.IsAttackArea = true;

        if (_isCritical == true)
        {
            et.ForceDamage = 999;
        }

        OnRunAttack(et);

        // Cleared even when OnRunAttack returns early, so a charge never carries over into a later
        // attack.
        _isCritical = false;
    }
}
