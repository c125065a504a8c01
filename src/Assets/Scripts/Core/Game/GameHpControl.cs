/*
 * Holds hit points and the damage rules for a combatant. RunDamage rejects an attack when this
 * target is dead, when the attack resolves to zero at the collision rect, or when that same attack
 * already landed. Otherwise it computes damage from attack and Defense, then applies the attack's
 * forced value, its rate bonus, critical doubling and guard halving, subtracts the result from Hp
 * and records the attack. SetDefenseEnable toggles guarding and stamps the release time that
 * RunDamage uses to ignore a guard raised too soon. The formula, guard rule and collision shape
 * are virtual.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameHpControl : MonoBehaviour , IPauseControl
{
    public Vector2 CollisionOffsetPosition { get { return _collisionOffsetPosition; } }
    public bool IsLive { get { return _isLive; } }
    public bool IsPaused { get; protected set; }
    public double HpMax { get; protected set; }
    public double Hp { get; protected set; }
    public int Defense { get; protected set; }
    public bool IsOverkill = false;

    protected Vector2 _collisionOffsetPosition = Vector2.zero;

    /// <summary>
    /// Holds attacks that already hit this target, so each attack lands at most once. Ended attacks
    /// are pruned on every new hit.
    /// </summary>
    protected List<AttackEntity> _attackEtList = new List<AttackEntity>();

    protected bool _isLive = true;

    private bool _defenseEnable = false;
    /// <summary>
    /// Stores the Time.time of the last guard release, which RunDamage compares against.
    /// </summary>
    private double _lastGuardReleaseTime;

    /// ********************************************
    /// <summary> 初期化 最初に呼ばれる </summary>
    /// ********************************************
    virtual protected void Awake()
    {
        IsPaused = false;
    }

    /// ********************************************
    /// <summary> ポーズ </summary>
    /// ********************************************
    public virtual void Pause()
    {
        IsPaused = true;
    }

    /// ********************************************
    /// <summary> ポーズ解除 </summary>
    /// ********************************************
    public virtual void Resume()
    {
        IsPaused = false;
    }

    /// ********************************************
    /// <summary> ダメージ </summary>
    /// ********************************************
    public virtual DamageEntity RunDamage(AttackEntity et, bool isForceDefense = false)
    {
        DamageEntity ret = DamageEntity.Create();

        // The attack power is evaluated against this target's collision rect before any of the
        // checks below.
        float atk = et.GetAttack(GetCollisionRect());

        double now = Time.time;
        double delta = (now - _lastGuardReleaseTime);

        // 生存チェック
        if (_isLive == false)
        {
            return null;
        }

        // ダメージ算出
        if (atk <= 0)
        {
            return null;
        }

        // 受けたかチェック
        if (GetIsDamage(et) == true)
        {
            return null;
        }

        // The attack value is truncated to an int before the formula.
        double damage = GetDamage((int)atk, Defense);

        if (et.IsForceDamage == true)
        {
            // A forced value replaces the formula result but still goes through the rate, critical
            // and guard steps below.
            damage = et.ForceDamage;
        }

        if (0 < et.DamageRate)
        {
            // For example, a rate of 0.5 turns 400 into floor(400 × 1.5) = 600.
            damage = System.Math.Floor(damage * (1 + et.DamageRate));
        }

        if (et.IsCritical == true)
        {
            damage *= 2;
        }

        // A guard counts only when it is enabled and at least 0.12 s have passed since the last
        // release, so dropping and quickly re-raising it does not block. isForceDefense overrides
        // both conditions.
        bool isDefense = (_defenseEnable == true && (0.12f <= delta));

        if (isForceDefense == true)
        {
            isDefense = true;
        }

        if (isDefense == true)
        {
            damage = GetGuardDamage(damage);
        }

        ret.Damage = damage;
        ret.IsCritical = et.IsCritical;
        ret.IsDefense = isDefense;

        Hp -= damage;

        if (Hp <= 0)
        {
            // Overkill needs HP to fall below zero by at least HpMax. With HpMax 100 and Hp 30, a
            // hit of 130 leaves -100 and counts, while a hit of 129 does not.
            if ((this is GameEnemyControl) && (Hp <= -HpMax))
            {
                ret.IsOverkill = true;
                IsOverkill = true;
            }

            // HP is clamped to zero and the target is marked dead, so later calls return null.
            _isLive = false;
            Hp = 0;
        }

        // 攻撃済みに登録する
        for (int i = _attackEtList.Count - 1; 0 <= i; i--)
        {
            AttackEntity tmpEt = _attackEtList[i];

            if (tmpEt.IsEnd == true)
            {
                _attackEtList.Remove(tmpEt);
            }
        }

        _attackEtList.Add(et);

        return ret;
    }

    /// ********************************************
    /// <summary> ダメージを取得する </summary>
    /// ********************************************
    protected virtual double GetDamage(int attack, int defense)
    {
        // Example: attack 50 and defense 20 give 40. A random term scaled by 0.01 is added, and
        // multiplying by 10 gives about 400 after the ceiling.
        float voidDamage = (attack - (defense * 0.5f));
        float rateDamage = 0;

        // ダメージ = [攻撃力] - ([相手の防御力] * 0.5）
        if (1 <= voidDamage)
        {
            rateDamage = voidDamage;

            rateDamage += (Utils.GetRandom(20) * 0.01f);
        }
        else
        {
            // Below 1, damage shrinks linearly. voidDamage -5 gives (20 - 12) / 20 = 0.4, or about
            // 4 after scaling; at -9 or lower it reaches 0.
            rateDamage = (20 + ((voidDamage - 1) * 2)) / 20.0f;

            rateDamage += (Utils.GetRandom(5) * 0.01f);
        }

        rateDamage = Mathf.Max(rateDamage, 0);

        double ret = System.Math.Max(rateDamage * 10, 0);

        // かすりダメージ
        if (0 < attack && ret <= 0)
        {
            ret = Utils.GetRandom(0, 1);
        }

        return System.Math.Ceiling(ret);
    }

    /// ********************************************
    /// <summary> 受ける可能性があるかをチェックする </summary>
    /// ********************************************
    virtual protected bool GetIsDamage(AttackEntity et)
    {
        return _attackEtList.Contains(et);
    }

    /// ********************************************
    /// <summary> ガードの有効/無効を設定する </summary>
    /// ********************************************
    virtual protected void SetDefenseEnable(bool enable)
    {
        // Repeated calls with the same value do nothing, so the release time is stamped only on a
        // real change from on to off.
        if (_defenseEnable == enable)
        {
            return;
        }

        _defenseEnable = enable;

        if (_defenseEnable == false)
        {
            _lastGuardReleaseTime = Time.time;
        }
    }

    /// ********************************************
    /// <summary> ガード時のダメージ量を取得する </summary>
    /// ********************************************
    public virtual double GetGuardDamage(double damage)
    {
        // A guard halves the damage and rounds up, so 7 becomes 4.
        return System.Math.Ceiling(damage * 0.5f);
    }

    /// ********************************************
    /// <summary> 当たり座標を取得する </summary>
    /// ********************************************
    public virtual Vector2 GetCollisionPosition()
    {
        return (Vector2)(transform.localPosition);
    }

    /// ********************************************
    /// <summary> 当たり範囲のRectを取得する </summary>
    /// ********************************************
    public virtual Rect GetCollisionRect()
    {
        // The rect has zero size at the collision position, so it is a single point.
        Rect rect = new Rect(GetCollisionPosition(), Vector2.zero);
        return rect;
    }
}
