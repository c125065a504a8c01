/*
 * Describes stat modifiers. Type picks the target stat, ValueType picks a flat value or a percent,
 * and Value holds the amount. LevelStatusOpData scales the amount by level in steps of Times.
 * EquipStatusOpData takes its values and Cost from StatusOpMaster by Id. The static helpers sort
 * and merge lists of modifiers, add them into a StatusData's values or percents, and fold those
 * percents into the values.
 */
using System.Collections.Generic;
using UnityEngine;


public class StatusOpData
{
	public StatusOpData()
	{
	
	}
	
	#region Property
	
	public StatusOpType Type{ get; protected set; }
	public StatusOpValueType ValueType{ get; protected set; }
	public double Value{ get; set; }
	
	#endregion
	
	
	#region Method
	
	/// <summary>
	/// Merges et into this entry only when both Type and ValueType match. It reports whether the
	/// merge happened.
	/// </summary>
	public virtual bool Add( StatusOpData et )
	{
		if( Type == et.Type && ValueType == et.ValueType )
		{
			Value += et.Value;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The base scaling is linear: a Value of 5 at level 3 gives 15.
	/// </summary>
	public virtual double LeveledValue( int level ){ return Value * level; }
	
	
	/// <summary>
	/// Sorts by Type, then by ValueType. When isClean is set, each entry that Add accepts is merged
	/// into the entry before it and removed. For example, two ATTACK VALUE entries worth 5 and 3
	/// become one entry worth 8.
	/// </summary>
	public static void SortList<T>( List<T> list, bool isClean ) where T : StatusOpData
	{
		list.Sort
		(
			( a, b ) => 
			{
				if( a.Type == b.Type )
				{
					return a.ValueType - b.ValueType;
				}
				return a.Type - b.Type;
			}
		);
		
			
		if( isClean )
		{
			T prevDt = null;
			for( int i = 0; i < list.Count; )
			{
				T dt = list[ i ];
				if( prevDt != null && prevDt.Add( dt ) )
				{
					// i is not advanced after a removal, because the next entry has shifted into
					// slot i.
					list.RemoveAt( i );
				}
				else
				{
					prevDt = dt;
					i ++;
				}
			}
		}
	}
	
	public static void AddValue<T>( StatusData dt, List<T> list, int level = 1 ) where T : StatusOpData
	{
		AddValueInner( dt, list, StatusOpValueType.VALUE, level );
	}
	
	public static void ReflectPercent( StatusData dt, bool isClear )
	{
		ReflectPercent( dt.Hp, isClear );
		ReflectPercent( dt.Attack, isClear );
		ReflectPercent( dt.Defense, isClear );
		ReflectPercent( dt.Agility, isClear );
		ReflectPercent( dt.Heal, isClear );
		ReflectPercent( dt.Guard, isClear );
	}
	
	/// <summary>
	/// Sends each entry to the stat named by its Type. CalcValue then picks Value or Percent from
	/// the entry's own ValueType. Types with no case here leave dt unchanged.
	/// </summary>
	protected static void AddValueInner<T>( StatusData dt, List<T> list, StatusOpValueType valueType, int lv = 1 ) where T : StatusOpData
	{
		for( int i = 0; i < list.Count; i ++ )
		{
			T opDt = list[ i ];
		
			switch( opDt.Type )
			{
				case StatusOpType.HP: CalcValue( dt.Hp, opDt, lv ); break;
				case StatusOpType.ATTACK: CalcValue( dt.Attack, opDt, lv ); break;
				case StatusOpType.DEFENSE: CalcValue( dt.Defense, opDt, lv ); break;
				case StatusOpType.AGILITY: CalcValue( dt.Agility, opDt, lv ); break;
				
				case StatusOpType.HEAL: CalcValue( dt.Heal, opDt, lv ); break;
				case StatusOpType.GUARD: CalcValue( dt.Guard, opDt, lv ); break;
				
				case StatusOpType.ATTACK_AREA_MIN: CalcValue( dt.AttackAreaMin, opDt, lv ); break;
				case StatusOpType.ATTACK_AREA_MAX: CalcValue( dt.AttackAreaMax, opDt, lv ); break;
				case StatusOpType.ATTACK_CNT: CalcValue( dt.AttackCnt, opDt, lv ); break;
				case StatusOpType.CHARGE_CNT: CalcValue( dt.ChargeCnt, opDt, lv ); break;
				case StatusOpType.ATTACK_CRITICAL: CalcValue( dt.AttackCritical, opDt, lv ); break;
				case StatusOpType.ATTACK_CHARGE: CalcValue( dt.AttackCharge, opDt, lv ); break;
				
				case StatusOpType.EXP: CalcValue( dt.AdditionalExp, opDt, lv ); break;
				case StatusOpType.GOLD: CalcValue( dt.AdditionalGold, opDt, lv ); break;

				case StatusOpType.WALK_SPEED: CalcValue( dt.WalkSpeed, opDt, lv ); break;
			}
		}
	}
	
	protected static void CalcValue( IntValue stValue, StatusOpData opDt, int lv )
	{
		switch( opDt.ValueType )
		{
			case StatusOpValueType.VALUE:
				// The cast truncates toward zero, so 2.7 adds 2.
				int val = ( int )opDt.LeveledValue( lv );
				stValue.Value += val;
				// For int stats, OpValue and OpPercent track only equipment options. The float and
				// double versions add every entry to them.
				if( opDt is EquipStatusOpData ){ stValue.OpValue += val; }
				break;
				
			case StatusOpValueType.PERCENT:
				int pc = ( int )opDt.LeveledValue( lv );
				stValue.Percent += pc;
				if( opDt is EquipStatusOpData ){ stValue.OpPercent += pc; }
				break;
		}
	}
	
	protected static void CalcValue( FloatValue stValue, StatusOpData opDt, int lv )
	{
		switch( opDt.ValueType )
		{
			case StatusOpValueType.VALUE: 
				float val = ( float )opDt.LeveledValue( lv ); 
				stValue.Value += val;
				stValue.OpValue += val;
				break;
				
			case StatusOpValueType.PERCENT:
				int pc = ( int )opDt.LeveledValue( lv ); 
				stValue.Percent += pc;
				stValue.OpPercent += pc;
				break;
		}
		
	}
	
	protected static void CalcValue( DoubleValue stValue, StatusOpData opDt, int lv )
	{
		switch( opDt.ValueType )
		{
			case StatusOpValueType.VALUE: 
				double val = opDt.LeveledValue( lv ); 
				stValue.Value += val; 
				stValue.OpValue += val; 
				break;
				
			case StatusOpValueType.PERCENT:
				int pc = ( int )opDt.LeveledValue( lv );
				stValue.Percent += pc;
				stValue.OpPercent += pc;
				break;
		}
	}
	
	protected static void ReflectPercent( IntValue val, bool isClear )
	{
		// The factor is clamped to 1%..999%. For example, Value 150 with Percent 20 becomes
		// floor(150 × 1.2) = 180, and a Percent of -150 clamps to 1%.
		float pcVal = Mathf.Clamp( 100 + val.Percent, 1, 999 ) * 0.01f;
		
		val.Value = Mathf.FloorToInt( val.Value * pcVal );
		// Clearing Percent stops a second call from applying the same percent again.
		if( isClear ){ val.Percent = 0; }
	}
	
	protected static void ReflectPercent( DoubleValue val, bool isClear )
	{
		float pcVal = Mathf.Clamp( 100 + val.Percent, 1, 999 ) * 0.01f;
		
		val.Value = val.Value * pcVal;
		if( isClear ){ val.Percent = 0; }
	}
	
	#endregion
}




public class LevelStatusOpData : StatusOpData
{
	public LevelStatusOpData()
	{
		Times = 1;
	}
	
	public int Times{ get; protected set; }
	
	
	public static LevelStatusOpData Create( StatusOpType type, StatusOpValueType valueType, double value, int times = 1 )
	{
		return new LevelStatusOpData(){ Type = type, ValueType = valueType, Value = value, Times = times };
	}
	
	/// <summary>
	/// Merges only with another LevelStatusOpData that has the same Times.
	/// </summary>
	public override bool Add( StatusOpData et )
	{
		LevelStatusOpData lvEt = et as LevelStatusOpData;
		if( lvEt == null ) return false;
		if( Times != lvEt.Times ) return false;
		
		return base.Add( et );
	}
	
	public override double LeveledValue( int level )
	{
		int checkLv = level;
		// Times steps the level. For example, with Times 3 at level 7, floor(7/3) = 2 steps are
		// scaled.
		if( 1 < Times ) { checkLv = ( int )System.Math.Floor( ( double )level / Times ); }
		
		return base.LeveledValue( checkLv );
	}
	
	public LevelStatusOpData Copy()
	{
		LevelStatusOpData returnDt = Create( Type, ValueType, Value, Times );
		return returnDt;
	}
}



public class EquipStatusOpData : StatusOpData
{
	public EquipStatusOpData()
	{
		Cost = 0;
	}
	
	public StatusOpId Id{ get; protected set; }
	public int Cost{ get; set; }
	
	public static EquipStatusOpData Create( StatusOpId id )
	{
		EquipStatusOpData dt = new EquipStatusOpData();
		
		dt.Id = id;
		// Type, ValueType, Value and Cost are filled from StatusOpMaster for this Id.
		StatusOpMaster.SetEquipEntityData( dt, id );
		return dt;
	}
	
	public override bool Add( StatusOpData et )
	{
		// 型変換
		EquipStatusOpData opEt = et as EquipStatusOpData;
		if( opEt == null ) return false;
		
		// 値を追加
		if( base.Add( et ) )
		{
			// A merged entry no longer stands for a single option, so its Id becomes NONE and its
			// Cost is the sum of both entries' costs.
			Id = StatusOpId.NONE;
			Cost += opEt.Cost;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Copies the fields directly instead of reloading them from the master, so merged values and
	/// the NONE Id are kept.
	/// </summary>
	public EquipStatusOpData Copy()
	{
		EquipStatusOpData returnDt = new EquipStatusOpData();
		returnDt.Id = Id;
		returnDt.SetData( Type, ValueType, Value, Cost );
		return returnDt;
	}
	
	public StatusOpData SetData( StatusOpType type, StatusOpValueType valueType, double value, int cost )
	{
		Type = type;
		ValueType = valueType;
		Value = value;
		Cost = cost;
		
		return this;
	}
}
