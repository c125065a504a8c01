/*
 * Armour data for the head, body and accessory slots. The abstract base holds the shared name,
 * rarity, defense, HP, weight, sell price and pair id. Each subclass fixes its slot type and
 * bounds rectangle and supplies a Create that checks the level, loads its slot's row from
 * WearMaster and attaches option ids. Each CreateNext rebuilds the same slot type at a new level
 * with the options carried over, and Reborn uses it to reset to level 1.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class WearData : EquipData, IEquipData
{
	public const int ID_MIN = 1; // とりあえず１以上
	public const int ID_MAX = 6;
	public const int PAIR_DF_PER = 5; // セット防御力とし加算するパーセント

	protected const string KEY_IS_OPEN = "is_open";
	protected const string KEY_IS_NEW = "is_new";
	protected const string KEY_IS_BOUGHT = "is_bought";

	protected Rect _bounds = new Rect();
	
	public WearType Type { get; protected set; }
	public string BaseName { get; protected set; }
	
	public Rect Bounds { get { return _bounds; } }

//-------------------------------

	protected WearData() : base()
	{
		_classId = "Wear";
		BaseName = string.Empty;
		Rare = 0;
		// Level is replaced here with a fresh value starting at 1, and each Create then sets its
		// value and maximum.
		Level = IntValue.Create( 1, string.Empty );
	}

//---------------------------------

	// リボーンはレベル1リセットで済ます。
	public void Reborn()
	{
		// Resets to the level-1 data built by the subclass's CreateNext; no OnUpdate is raised
		// here.
		Clear();
		BaseLevelData _et = CreateNext( 1 );
		Level.Value = _et.Level.Value;
		SetData( _et );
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
			_str = _str.Color( Constants.CLR_EQUIP );
		} 
		_str += GetCostString( isRich );

		return _str;
	}

	public WearData SetData( string name, int rare, int defense, double hp, int weight
		, double baseSellGold, int pairId, EquipLevelType levelTypeId )
	{
		BaseName = name;
		Rare = rare;
		Defense.Value = defense;
		Hp.Value = hp;
		Weight.Value = weight;
		BaseSellGold = baseSellGold;
		PairId = pairId;
		LevelType = levelTypeId;

		return this;
	}

//------------------

	// レベルアップ
	public override bool Levelup()
	{
		if( !base.Levelup() ) {
			return false;
		}

		return true;
	}
}

public class HeadWearData : WearData
{

	protected HeadWearData( int id )
	{
		Id = id;
		Type = WearType.HEAD;
		// The bounds are given in dots and converted by Utils.DotToUnit. The head rectangle starts
		// 11 dots up and is 32 wide by 13 high, while the body and accessory rectangles start at
		// the origin.
		_bounds = Utils.DotToUnit( new Rect( 0, 11, 32, 13 ) );
	}

	// オプションあり生成
	public static HeadWearData Create( int id, int lv, int lvMax = 0
		, StatusOpId[] opIdArr = null )
	{
		HeadWearData _et = new HeadWearData( id );
		_et.Level.Value = lv;
		// A non-positive lvMax falls back to 1, and a level that Level.IsInclude rejects returns
		// null before WearMaster is consulted. The body and accessory Create methods follow the
		// same steps.
		_et.Level.Max = ( 0 < lvMax ) ? lvMax : 1;
		if( !_et.Level.IsInclude( lv ) ) {
			return null;
		}
		WearMaster.SetHeadData( _et, id, lv );
		_et.SetOptionList( opIdArr );

		return _et;
	}

	protected override BaseLevelData CreateNext( int level )
	{
		// Keeps the same id and maximum so the rebuilt item stays in the same slot and cap, then
		// appends this item's options.
		WearData _et = HeadWearData.Create( Id, level, Level.Max );
		_et.OpList.AddRange( this.OpList );
		return _et;
	}
}

public class BodyWearData : WearData
{

	protected BodyWearData( int id )
	{
		Id = id;
		Type = WearType.BODY;
		_bounds = Utils.DotToUnit( new Rect( 0, 0, 32, 12 ) );
	}

	// オプションあり生成
	public static BodyWearData Create( int id, int lv, int lvMax = 0
		, StatusOpId[] opIdArr = null )
	{
		BodyWearData _et = new BodyWearData( id );
		_et.Level.Value = lv;
		_et.Level.Max = ( 0 < lvMax ) ? lvMax : 1;
		if( !_et.Level.IsInclude( lv ) ) {
			return null;
		}
		WearMaster.SetBodyData( _et, id, lv );
		_et.SetOptionList( opIdArr );

		return _et;
	}

	protected override BaseLevelData CreateNext( int level )
	{
		WearData _et = BodyWearData.Create( Id, level, Level.Max );
		_et.OpList.AddRange( this.OpList );
		return _et;
	}
}

public class AccWearData : WearData
{

	protected AccWearData( int id )
	{
		Id = id;
		Type = WearType.ACC;
		_bounds = Utils.DotToUnit( new Rect( 0, 0, 32, 32 ) );
	}

	// オプションあり生成
	public static AccWearData Create( int id, int lv, int lvMax = 0
		, StatusOpId[] opIdArr = null )
	{
		AccWearData _et = new AccWearData( id );
		_et.Level.Value = lv;
		_et.Level.Max = ( 0 < lvMax ) ? lvMax : 1;
		if( !_et.Level.IsInclude( lv ) ) {
			return null;
		}
		WearMaster.SetAccData( _et, id, lv );
		_et.SetOptionList( opIdArr );

		return _et;
	}

	protected override BaseLevelData CreateNext( int level )
	{
		WearData _et = AccWearData.Create( Id, level, Level.Max );
		_et.OpList.AddRange( this.OpList );
		return _et;
	}
}
