/*
 * Models one attack in flight and decides whether it hits a target rectangle, scoring either the
 * base attack or zero. Create picks the class by weapon type, with horizontal and thrown weapons
 * getting their own hit tests and every other type using the base test, and Init then stores the
 * origin, reach, power and facing. Every GetAttack variant measures against DistanceNow, which
 * callers advance, and none reads DistanceMax. DamageEntity and DamageTimeEntity are plain holders
 * for one dealt hit and for damage summed under one second value.
 */
using UnityEngine;

public class AttackEntity
{
	/// <summary>
	/// Every GetAttack rejects a non-area attack when the target's bottom y is at or above this
	/// value, and the horizontal test also uses it as its hit radius and band height.
	/// </summary>
	protected const float SINGLE_ATTACK_POS_Y = 0.99f; // y座標が以上なら範囲外

	protected int _waveId = 0; // 攻撃発生ID
	protected AttackDirection _direction;
	protected GameWaveControl _waveCtl;

	/// <summary>
	/// This is the current reach the hit tests read. Init leaves it at zero, and at zero the base
	/// test can never hit, because a distance is never below zero.
	/// </summary>
	protected float _distanceNow = 0.0f;
	protected float _distanceMax = 0.0f;
	protected float _baseAttack = 0.0f;

	protected double _damageRate;
	protected double _forceDamage = 0f;
	public bool IsForceDamage = false;
	protected bool _isAttackArea = false;
	protected bool _isCritical = false;
	protected int _attackCnt = 0;

	protected bool _isEnd = false;
	public bool IsSpecial = false;
	public bool IsShadow = false;

	protected WeaponType _weaponType = WeaponType.AREA;
	protected Vector2 _position = Vector2.zero;

	public int Id { get; protected set; }
	
	public int WaveId { get { return _waveId; } set { _waveId = value; } }

	// どの方向を向いて攻撃を開始したか
	public AttackDirection Direction { get { return _direction; } set { _direction = value; } }

	public WeaponType WeaponType { get { return _weaponType; } }
	public GameWaveControl WaveCtl { get { return _waveCtl; } set { _waveCtl = value; } }
	public Vector2 Position { get { return _position; } set { _position = value; } }
	public float DistanceNow { get { return _distanceNow; } set { _distanceNow = value; } }
	public float DistanceMax { get { return _distanceMax; } set { _distanceMax = value; } }
	public float BaseAttack { get { return _baseAttack; } set { _baseAttack = value; } }
	public double DamageRate { get { return _damageRate; } set { _damageRate = value; } }
	public double ForceDamage { get { return _forceDamage; } set { _forceDamage = value; IsForceDamage = true; } }
	public bool IsAttackArea { get { return _isAttackArea; } set { _isAttackArea = value; } }
	public bool IsCritical { get { return _isCritical; } set { _isCritical = value; } }
	public int AttackCnt { get { return _attackCnt; } set { _attackCnt = value; } }
	public bool IsEnd { get { return _isEnd; } set { _isEnd = value; } }

//-------------------------

	public AttackEntity()
	{
		// The counter is static and shared by all attack classes, so ids run from 1 to 999 and the
		// 1000th construction wraps back to 1.
		_attackEtId++;
		if( 1000 <= _attackEtId ) {
			_attackEtId = 1;
		}
		Id = _attackEtId;
	}
	protected static int _attackEtId = 0;

	public static AttackEntity Create( int waveId, WeaponType weaponType
		, Vector2 basePos, float distance, float baseAttack
		, AttackDirection direction )
	{
		AttackEntity _et = null;

		switch( weaponType ) {
			case WeaponType.HORIZON:
				_et = new HorizonAttackEntity();
				break;
			case WeaponType.THROW:
				_et = new ThrowAttackEntity();
				break;
			default:
				_et = new AttackEntity();
				_et._weaponType = weaponType;
				break;
		}

		_et.Init( waveId, basePos, distance, baseAttack, direction );

		return _et;
	}

	public bool Init( int waveId, Vector2 basePos, float distance, float baseAttack
		, AttackDirection direction )
	{
		_waveId = waveId;
		_position = basePos;
		_distanceMax = distance;
		_baseAttack = baseAttack;
		_direction = direction;

		return true;
	}

	// 中心からの距離
	public float GetDistance( Vector2 pos )
	{
		float _dis = Vector2.Distance( _position, pos );
		return _dis;
	}

	// 対象の矩形に攻撃すれば何ポイントになるか。有効範囲なら基礎点、無効ならゼロ。
	public virtual float GetAttack( Rect targetRect )
	{
		// The reference point is the target's near edge for the facing, xMin when facing right and
		// xMax otherwise, always at the target's bottom yMin.
		Vector2 _targetMinVec = new Vector2(
			( _direction == AttackDirection.RIGHT )
			? targetRect.xMin : targetRect.xMax
			, targetRect.yMin );
		if( !_isAttackArea && SINGLE_ATTACK_POS_Y <= _targetMinVec.y ) {
			return 0.0f;
		}

		// 単体戦闘時は、近接攻撃武器でありながら位置取りによっては届かないことがある。
		// 「前方範囲」の程度のゆとりを持たせるか。
		if( _weaponType != WeaponType.THROW ) {
			// A target edge more than one unit behind the attacker's x is rejected, while up to
			// one unit behind still counts. For example, facing right at x 0, an edge at -1.5
			// scores zero and an edge at -0.8 goes on to the distance test.
			if( _direction == AttackDirection.RIGHT ) {
				if( 1f < Mathf.Abs( _targetMinVec.x - _position.x )
					&& _targetMinVec.x < _position.x ) {
					return 0;
				}
			} else if( _direction == AttackDirection.LEFT ) {
				if( 1f < Mathf.Abs( _targetMinVec.x - _position.x )
					&& _position.x < _targetMinVec.x ) {
					return 0;
				}
			}
		}

		float _dis = Vector2.Distance( _position, _targetMinVec );
		// The check is strictly less than the reach: attacker at (0,0), edge at (2,0) and
		// DistanceNow 2.5 scores BaseAttack, but DistanceNow 2 scores zero.
		if( _dis < _distanceNow ) {
			return _baseAttack;
		}
		
		return 0.0f;
	}

	/// <summary>
	/// Copies the hit-test state from another attack but leaves this instance's Id, DamageRate,
	/// ForceDamage, IsForceDamage, IsSpecial and IsShadow as they were.
	/// </summary>
	public void Copy( AttackEntity et )
	{
		WaveId = et.WaveId;
		WaveCtl = et.WaveCtl;
		_weaponType = et._weaponType;
		Position = et.Position;
		DistanceMax = et.DistanceMax;
		BaseAttack = et.BaseAttack;
		DistanceNow = et.DistanceNow;
		IsEnd = et.IsEnd;
		IsAttackArea = et.IsAttackArea;
		IsCritical = et.IsCritical;
		AttackCnt = et.AttackCnt;
		_direction = et.Direction;
	}
}

/// <summary>
/// A horizontal sweep that starts one LEAD_DISTANCE behind its origin and moves along x as
/// DistanceNow grows, always testing the target's bottom-left corner whatever the facing.
/// </summary>
public class HorizonAttackEntity : AttackEntity
{
	protected const float LEAD_DISTANCE = 1.0f; // 先行開始位置の単位距離

	public HorizonAttackEntity()
	{
		_weaponType = WeaponType.HORIZON;
	}

	// 対象の矩形に攻撃すれば何ポイントになるか。有効範囲なら基礎点、無効ならゼロ。
	public override float GetAttack( Rect targetRect )
	{
		Vector2 _targetMinVec = new Vector2( targetRect.xMin, targetRect.yMin );
		if( !_isAttackArea && SINGLE_ATTACK_POS_Y <= _targetMinVec.y ) {
			return 0;
		}

		float _backDis = LEAD_DISTANCE;
		// This is the signed offset of the sweep front: DistanceNow 3 gives +2 facing right and -2
		// facing left.
		float _fDis = ( _direction == AttackDirection.LEFT )
			? _backDis - _distanceNow : _distanceNow - _backDis;
		Vector2 _basePos = new Vector2( _position.x + _fDis, _position.y );
		float _dis = Vector2.Distance( _basePos, _targetMinVec );
		if( _dis < SINGLE_ATTACK_POS_Y ) {
			return _baseAttack;
		}

		// 範囲指定
		Rect _rect = new Rect( _position, new Vector2( _fDis, SINGLE_ATTACK_POS_Y ) );
		// The second hit case is the corner lying inside the band from the origin to the front.
		// With allowInverse, the negative width of a left-facing sweep still forms a valid
		// rectangle.
		if( _rect.Contains( _targetMinVec, true ) ) {
			return _baseAttack;
		}

		return 0.0f;
	}
}

/// <summary>
/// A thrown attack whose centre is re-read from the wave control on each call, so WaveCtl must be
/// assigned before GetAttack.
/// </summary>
public class ThrowAttackEntity : AttackEntity
{

	public ThrowAttackEntity()
	{
		_weaponType = WeaponType.THROW;
	}

	// 対象の矩形に攻撃すれば何ポイントになるか。有効範囲なら基礎点、無効ならゼロ。
	// 投てき汎用。
	public override float GetAttack( Rect targetRect )
	{
		if( !_isAttackArea && SINGLE_ATTACK_POS_Y <= targetRect.yMin ) {
			return 0;
		}

		_position = _waveCtl.transform.localPosition;

		// 進捗ポイントと、矩形の角で判定する。
		float _d = _distanceNow * 0.5f;		// 半分の距離を半径とする
		// The radius is half of DistanceNow, so DistanceNow 2 gives 1. A hit needs the point one
		// radius right of the centre or one radius below it to fall inside the rectangle, or the
		// corner (xMin,yMin), (xMin,yMax) or (xMax,yMax) to lie closer than the radius.
		if( targetRect.Contains( new Vector2( _position.x + _d, _position.y ) ) ) {
			return _baseAttack;
		} else if( targetRect.Contains( new Vector2( _position.x, _position.y - _d ) ) ) {
			return _baseAttack;
		} else if( Vector2.Distance( _position, new Vector2( targetRect.xMin, targetRect.yMin ) ) < _d ) {
			return _baseAttack;
		} else if( Vector2.Distance( _position, new Vector2( targetRect.xMin, targetRect.yMax ) ) < _d ) {
			return _baseAttack;
		} else if( Vector2.Distance( _position, new Vector2( targetRect.xMax, targetRect.yMax ) ) < _d ) {
			return _baseAttack;
		}

		return 0.0f;
	}
}

public class DamageEntity
{
	public double Damage;
	public bool IsCritical;
	public bool IsDefense;
	public bool IsOverkill;

//-------------------

	public DamageEntity()
	{
	}

	public static DamageEntity Create()
	{
		DamageEntity _et = new DamageEntity();

		return _et;
	}
}

/// <summary>
/// Holds a running damage total keyed by a second value; the constructor seeds it and Add sums
/// further hits into it.
/// </summary>
public class DamageTimeEntity
{
	public long Sec { get; protected set; }
	public double Damage { get; protected set; }

	public DamageTimeEntity( long sec, double damage = 0 )
	{
		Sec = sec;
		Damage = damage;
	}

	public void Add( double damage )
	{
		Damage += damage;
	}
}
