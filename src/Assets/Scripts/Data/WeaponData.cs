/*
 * Weapon equipment data. Create sets the level and its limit, returns null for a level outside
 * that range, lets WeaponMaster fill the stats through SetData, and then attaches the option ids.
 * CreateNext rebuilds the same weapon at another level with its options carried over, and Reborn
 * uses it to reset to level 1. The string helpers build the display name and the weapon type
 * label.
 */
using UnityEngine;

public class WeaponData : EquipData, IEquipData
{
	public const int ID_PICO_MIN = 301;
	public const int ID_PICO_MAX = 310;
	protected float _headCenterDistance = 0;
	protected float _headTopDistance = 0;
	protected WeaponType _type = WeaponType.AREA;
	protected Color _color = Color.white;
	protected Rect _bounds = new Rect( );
	
	public string BaseName { get; protected set; }
	public WeaponType Type { get { return _type; } }
	public Color Color { get { return _color; } }
	public float HeadCenterDistance { get { return _headCenterDistance; } }
	public float HeadTopDistance { get { return _headTopDistance; } }
	public Rect Bounds { get { return _bounds; } }
	/// <summary>
	/// Rolling-type weapons may compose up to level 255, while other types keep the base limit.
	/// </summary>
	public override int ComposeLevelLimit { get { return ( Type == WeaponType.ROLL ) ? 255 : base.ComposeLevelLimit; } }

//-------------------------------

	protected WeaponData() : base()
	{
		_classId = "Weapon";
	}

	protected override BaseLevelData CreateNext( int level )
	{
		WeaponData _et = WeaponData.Create( Id, level, Level.Max );
		// The options carry over by appending this weapon's list to the rebuilt one.
		_et.OpList.AddRange( this.OpList );
		return _et;
	}

	// オプションあり生成
	public static WeaponData Create( int id, int level, int lvMax, StatusOpId opId )
	{
		return Create( id, level, lvMax, new StatusOpId[]{ opId } );
	}

	// オプションあり生成
	public static WeaponData Create( int id, int lv, int lvMax = 0, StatusOpId[] statusIdArr = null )
	{
		WeaponData _et = new WeaponData();

		_et.Id = id;
		_et.Level.Value = lv;
		// A non-positive lvMax falls back to 1, so Create(id, 1) makes a level-1 weapon capped at
		// 1.
		_et.Level.Max = ( 0 < lvMax ) ? lvMax : 1;
		if( !_et.Level.IsInclude( lv ) ) {
			return null;
		}
		WeaponMaster.SetData( _et, id, lv );
		_et.SetOptionList( statusIdArr );

		return _et;
	}

//----------------------------------

	// リボーンはレベル1リセットで済ます。
	public void Reborn()
	{
		Clear();
		BaseLevelData _et = CreateNext( 1 );
		Level.Value = _et.Level.Value;
		SetData( _et );
		
		// OnUpdate is raised only after the level-1 data has been applied, so listeners see the
		// reset weapon.
		OnUpdate( this );
	}

	// 装備強化文字列付き名前
	public string GetNameString( bool isRich, bool isEquip = false )
	{
		string _str = string.Empty;

		if( isEquip ) {
			_str += GetEquipString( isRich );
		}
		_str += BaseName;
		if( isEquip ) {
			// The colour wraps only the equip prefix and the name, and the cost text is appended
			// after the wrap.
			_str = _str.Color( Constants.CLR_EQUIP );
		} 
		_str += GetCostString( isRich );

		return _str;
	}

	// タイプ名
	public string GetTypeString( bool isLong, bool isRich = true, string frmStr = "{0}" )
	{
		string _str = string.Empty;

		switch( _type ) {
			case WeaponType.AREA:
				_str = "エリア";
				break;
			case WeaponType.HORIZON:
				_str = "水平";
				break;
			case WeaponType.ROLL:
				_str = "連打";
				break;
			case WeaponType.THROW:
				_str = "スロー";
				break;
			default:
				break;
		}
		if( isLong ) {
			_str += "タイプ";
		}
		// For example, HORIZON with isLong and frmStr "[{0}]" gives "[水平タイプ]", which is then
		// wrapped in the weapon-type colour when isRich. An unknown type leaves only the suffix.
		_str = string.Format( frmStr, _str );

		if( isRich ) {
			_str = _str.Color( Constants.CLR_WEAPON_TYPE );
		}

		return _str;
	}

	public WeaponData SetData( WeaponType type, string name, double baseSellGold, int attack
		, float attackAreaMin, float attackAreaMax, int attackCnt, int chargeCnt
		, int criticalPer, int chargePer, bool isAttackIgnoring, int weight, int rare
		, float headCenterDis, float headTopDis
		, Rect bounds, Color color, EquipLevelType levelType )
	{
		_type = type;
		BaseName = name;
		BaseSellGold = baseSellGold;
		Attack.Value = attack;
		AttackAreaMin.Value = attackAreaMin;
		AttackAreaMax.Value = attackAreaMax;
		AttackCnt.Value = attackCnt;
		ChargeCnt.Value = chargeCnt;
		AttackCritical.Percent = criticalPer;
		AttackCharge.Percent = chargePer;
		IsAttackIgnoring.Value = isAttackIgnoring;
		Weight.Value = weight;
		Rare = rare;
		_headCenterDistance = headCenterDis;
		_headTopDistance = headTopDis;
		_bounds = bounds;
		_color = color;
		LevelType = levelType;

		// Returns the same instance so that calls can be chained.
		return this;
	}
}
