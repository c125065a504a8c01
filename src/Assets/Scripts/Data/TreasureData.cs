/*
 * Holds a treasure box's stats and its rarity odds, and rolls its reward when it is created.
 * Create fills the entry through TreasureMaster. Unless a reward is passed in, it then draws a
 * RareEntity using the Percent values and asks RewardEntity for an accessory or general reward of
 * that rarity with a randomly drawn cost. Each RareEntity splits its rarity into minus, base and
 * plus cost shares, and GetCost draws from those.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TreasureData : StatusData
{
	public static int ID_MIN;
	public static int ID_MAX = 5;

	protected string _name = string.Empty;
	protected Vector2 _size = Vector2.zero;
	public string Explanation = string.Empty;

//------------------

	public int Id { get; protected set; }
	public int BoxId { get; protected set; }
	public TreasureType Type { get; protected set; }
	public RewardEntity RewardEt { get; protected set; }
	public List< RareEntity > RareList { get; protected set; }

//---------------------

	public string Name { get { return _name; } }
	public Vector2 Size { get { return _size; } }

//-------------------------------

	protected TreasureData() : base()
	{
		Id = 0;
		BoxId = 1;
		RewardEt = null;
		RareList = new List< RareEntity >();
	}

	public static TreasureData Create( TreasureType type, int id, RewardEntity rewardEt = null )
	{
		TreasureData _et = new TreasureData();

		_et.Id = id;
		_et.Type = type;
		TreasureMaster.SetData( _et, id );
		if( rewardEt != null ) {
			_et.RewardEt = rewardEt;
		}
		else {
			// レアから確率で抽選
			RareEntity _re = _et.GetRandomRareEt();
			// If RareList is still empty after TreasureMaster.SetData, no rarity is drawn and
			// RewardEt stays null.
			if( _re != null ) {
				switch( _et.Type ) {
					case TreasureType.ACC:
						_et.RewardEt = RewardEntity.CreateAcc( _re.Rare, _re.GetCost() );
						break;
					default:
						_et.RewardEt = RewardEntity.Create( _re.Rare, _re.GetCost() );
						break;
				}
			}
		}

		return _et;
	}

	protected RareEntity GetRandomRareEt()
	{
		if( RareList.Count <= 0 ) {
			return null;
		}

		List< int > _list = new List< int >();
		for( int i = 0; i < RareList.Count; i++ ) {
			_list.Add( RareList[ i ].Percent );
		}

		// The drawn index maps straight back to RareList because the Percent list was built in the
		// same order.
		int _idx = Utils.GetRandomIdx( _list );
		RareEntity _et = RareList[ _idx ];

		return _et;
	}

	public void SetData( int boxId, string name, double hp, int defense, Vector2 size )
	{
		BoxId = boxId;
		_name = name;
		Hp.Value = hp;
		Defense.Value = defense;
		_size = size;
	}

//------------------

	protected override void SetData( BaseLevelData dt )
	{
		// Copies only from another TreasureData and ignores any other level data.
		TreasureData _et = dt as TreasureData;
		if( _et == null ) {
			return ;
		}

		SetData( _et.BoxId, _et.Name, _et.Hp.Value, _et.Defense.Value, _et.Size );
	}

	public string GetRareString()
	{
		// For example, id 2 with one entry of rarity 3 at 40% gives "【宝箱LV.2】" followed by "★3
		// 40%" on the next line.
		string _str = string.Format( "【宝箱LV.{0}】", Id );

		for( int i = 0; i < RareList.Count; i++ ) {
			if( 0 < _str.Length ) {
				_str += "\n";
			}
			_str += RareList[ i ].GetString();
		}

		return _str;
	}
}

public class RareEntity
{

	public RareEntity()
	{
	}

	public int Rare { get; protected set; }
	public int Percent { get; protected set; }

	public int PartMinusPercent { get; protected set; }
	/// <summary>
	/// The base share is whatever the minus and plus shares leave of 100, so minus 10 and plus 5
	/// give 85.
	/// </summary>
	public int PartBasePercent { get { return 100 - ( PartMinusPercent + PartPlusPercent ); } }
	public int PartPlusPercent { get; protected set; }

	public static RareEntity Create( int rare, int per, int partMinusPer = 0, int partPlusPer = 0 )
	{
		RareEntity _et = new RareEntity();

		_et.Rare = rare;
		_et.Percent = per;
		_et.PartMinusPercent = partMinusPer;
		_et.PartPlusPercent = partPlusPer;

		return _et;
	}

	public StatusOpCost GetCost()
	{
		List< int > _list = new List< int >();

		_list.Add( PartBasePercent );
		_list.Add( PartMinusPercent );
		_list.Add( PartPlusPercent );

		// The index follows the add order above: 1 picks MINUS, 2 picks PLUS, and 0 or any other
		// index picks BASE.
		int _idx = Utils.GetRandomIdx( _list );
		switch( _idx ) {
			case 1:
				return StatusOpCost.MINUS;
			case 2:
				return StatusOpCost.PLUS;
			default:
				return StatusOpCost.BASE;
		}
	}

	public string GetString()
	{
		return string.Format( "★{0} {1:0}%", Rare, Percent
			, PartMinusPercent, PartBasePercent, PartPlusPercent, GetCost() );
	}
}
