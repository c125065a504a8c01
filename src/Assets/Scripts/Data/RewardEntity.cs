/*
 * Models a reward as a type plus either an amount or an item. There are factories for gold, gems,
 * treasure boxes and equipment, and rarity-based factories that leave the choice of concrete
 * reward to RewardMaster. The amount subclasses render their value through the instance's
 * FormatString, while equipment returns no amount text.
 */
using UnityEngine;

public abstract class RewardEntity
{
	public RewardType Type { get; protected set; }
	public bool IsPurchase = false;

	/// <summary>
	/// It starts as an empty delegate, so it can be invoked with no subscribers.
	/// </summary>
	public static System.Action< RewardEntity > OnReward = delegate( RewardEntity et ) { return; };

	// 表示上量。default = "{0}".
	public string FormatString = "{0}";
	// 表示上量。default = string.Empty.
	public string InfoString = string.Empty;

	protected RewardEntity( RewardType type )
	{
		Type = type;
	}

	/// <summary>
	/// Starts from null and returns whatever RewardMaster.SetEntity assigns for the rarity and
	/// cost; CreateAcc does the same through the accessory setter.
	/// </summary>
	public static RewardEntity Create( int rare, StatusOpCost cost )
	{
		RewardEntity _et = null;

		RewardMaster.SetEntity( ref _et, rare, cost );

		return _et;
	}

	public static RewardEntity CreateAcc( int rare, StatusOpCost cost )
	{
		RewardEntity _et = null;
		
		RewardMaster.SetEntityAcc( ref _et, rare, cost );
		
		return _et;
	}

	public static DoubleAmountRewardEntity CreateGold( double amount, bool isPurchase = false )
	{
		DoubleAmountRewardEntity _et = new DoubleAmountRewardEntity( RewardType.GOLD );
		_et.Amount = amount;
		_et.IsPurchase = isPurchase;
		// The "0" format rounds to a whole number, so an amount of 1234.6 renders as "1235G"
		// through GetAmountString.
		_et.FormatString = "{0:0}G";

		return _et;
	}

	public static IntAmountRewardEntity CreateGem( int amount, bool isPurchase = false )
	{
		IntAmountRewardEntity _et = new IntAmountRewardEntity( RewardType.GEM );
		_et.Amount = amount;
		_et.IsPurchase = isPurchase;
		_et.FormatString = "{0:0}GEM";

		return _et;
	}

	public static EquipRewardEntity CreateEquip( RewardType type, int targetId, StatusOpId opId )
	{
		// The single option id is wrapped in a one-element array.
		EquipRewardEntity _et = new EquipRewardEntity( type, targetId, new StatusOpId[]{ opId } );

		return _et;
	}

	public static EquipRewardEntity CreateEquip( RewardType type, int targetId, StatusOpId[] opIdArr = null )
	{
		EquipRewardEntity _et = new EquipRewardEntity( type, targetId, opIdArr );

		return _et;
	}

	public static IntAmountRewardEntity CreateTreasure( int cnt )
	{
		IntAmountRewardEntity _et = new IntAmountRewardEntity( RewardType.TREASURE );
		_et.Amount = cnt;
		_et.FormatString = "宝箱 {0}個";

		return _et;
	}

	public override string ToString()
	{
		return Type.ToString();
	}

	public abstract string GetAmountString();
}

public class IntAmountRewardEntity : RewardEntity
{
	public IntAmountRewardEntity( RewardType type ) : base( type )
	{
		Amount = 0;
	}

	public int Amount { get; set; }

//------------------
	
	public override string GetAmountString()
	{
		// For example, a treasure reward of 3 formats "宝箱 {0}個" to "宝箱 3個".
		return string.Format( FormatString, Amount );
	}

	public override string ToString ()
	{
		// Produces text such as "GEM: 5".
		return Type + ": " + Amount;
	}
}

public class DoubleAmountRewardEntity : RewardEntity
{
	public DoubleAmountRewardEntity( RewardType type ) : base( type )
	{
		Amount = 0.0d;
	}

	public double Amount { get; set; }

	
//------------------
	
	public override string GetAmountString()
	{
		return string.Format( FormatString, Amount );
	}
	
	public override string ToString ()
	{
		return Type + ": " + Amount;
	}
}

// 装備品
public class EquipRewardEntity : RewardEntity
{

	/// <summary>
	/// Builds the item at level 1 with a maximum of 1, since each Create turns a zero max into 1.
	/// Reward types other than the four equipment kinds leave Data null.
	/// </summary>
	public EquipRewardEntity( RewardType type, int id, StatusOpId[] statusIdArr = null ) : base( type )
	{
		const int lv = 1;

		switch( type ) {
			case RewardType.WEAPON:
				Data = WeaponData.Create( id, lv, 0, statusIdArr );
				break;
			case RewardType.WEAR_HEAD:
				Data = HeadWearData.Create( id, lv, 0, statusIdArr );
				break;
			case RewardType.WEAR_BODY:
				Data = BodyWearData.Create( id, lv, 0, statusIdArr );
				break;
			case RewardType.WEAR_ACC:
				Data = AccWearData.Create( id, lv, 0, statusIdArr );
				break;
		}
	}

	public EquipData Data { get; set; }
	
//------------------
	
	public override string GetAmountString()
	{
		return string.Empty; // 量は表示しない
	}
}
