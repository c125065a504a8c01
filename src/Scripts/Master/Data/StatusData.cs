/*
 * Holds one block of character or equipment stats as value wrappers and works out how those stats
 * are shown and compared. The constructor gives each stat a display title. SetData copies another
 * level's data, Add sums another block in, and SetOptionList applies option entries through
 * StatusOpData.AddValue and totals their Cost. GetStatusString builds a one-line summary of the
 * stats that are set. GetCompareStatusEntity pairs this block with a target block into
 * StatusComparePartEntity rows gathered in a StatusCompareEntity. A Weight row uses the opposite
 * sign, so that a lighter target counts as an improvement.
 */
using System.Collections.Generic;
using UnityEngine;


public class StatusData : LevelData<StatusData>
{
	/// <summary>
	/// Every stat starts at 0 or false with its display title. Level gets an empty title.
	/// </summary>
	protected StatusData()
	{
		this.Hp = DoubleValue.Create( 0, "HP" );
		this.Attack = IntValue.Create( 0, "こうげき" );
		this.Defense = IntValue.Create( 0, "ぼうぎょ" );
		this.Agility = IntValue.Create( 0, "すばやさ" );
		
		this.AttackAreaMin = FloatValue.Create( 0, "エリア" );
		this.AttackAreaMax = FloatValue.Create( 0, "エリア" );
		this.AttackCnt = IntValue.Create( 0, "攻撃数" );
		this.ChargeCnt = IntValue.Create( 0, "チャージ数" );
		this.AttackCritical = IntValue.Create( 0, "クリティカル" );
		this.AttackCharge = IntValue.Create( 0, "タメ" );
		this.IsAttackIgnoring = BoolValue.Create( false, "攻撃力無視" );
	
		Heal = IntValue.Create( 0, "回復" );
		Guard = IntValue.Create( 0, "ガード" );
		
		AdditionalExp = DoubleValue.Create( 0, "EXP" );
		AdditionalGold = DoubleValue.Create( 0, "GOLD" );
		
		WalkSpeed = DoubleValue.Create( 0, "ウォーク" );
		Weight = IntValue.Create( 0, "重さ" );
		
		Weight.ValueFormatString = "{0}KG";
		// Weight is stored in tenths. Through this callback, a Weight of 25 formats as "2.5".
		Weight.OnValueFormat = ( val ) => { return string.Format( "{0:0.0}", ( val * 0.1f ) ); };

		IsPair = BoolValue.Create( false, "ペア" );
		Cost = IntValue.Create( 0, "コスト" );
		
		OpList = new List<EquipStatusOpData>();
		
		Level = IntValue.Create( 0, "" );
	}
	
	public DoubleValue Hp{ get; protected set; }
	public IntValue Attack{ get; protected set; }
	public IntValue Defense{ get; protected set; }
	public IntValue Agility{ get; protected set; }
	public IntValue Heal{ get; protected set; }
	public IntValue Guard{ get; protected set; }

	public FloatValue AttackAreaMin{ get; protected set; }
	public FloatValue AttackAreaMax{ get; protected set; }
	public IntValue AttackCnt{ get; protected set; }
	public IntValue ChargeCnt{ get; protected set; }
	public IntValue AttackCritical{ get; protected set; }
	public IntValue AttackCharge{ get; protected set; }
	public BoolValue IsAttackIgnoring{ get; protected set; }
	
	public DoubleValue AdditionalExp{ get; protected set; }
	public DoubleValue AdditionalGold{ get; protected set; }
	
	public DoubleValue WalkSpeed{ get; protected set; }
	public IntValue Weight{ get; protected set; }
	
	public BoolValue IsPair{ get; protected set; }
	
	public IntValue Cost{ get; protected set; }
	
	public List<EquipStatusOpData> OpList{ get; protected set; }
	
	/// <summary>
	/// The negated weight, so a Weight of 30 yields -30.
	/// </summary>
	public int WeightAgility{ get{ return -Weight.Value; } }


	public static StatusData Create()
	{
		StatusData returnData = new StatusData();
		return returnData;
	}
	
	/// <summary>
	/// Resets the stat values only. Cost, OpList and Level keep their current contents.
	/// </summary>
	public virtual void Clear()
	{
		Hp.Clear();
		Attack.Clear();
		Defense.Clear();
		Agility.Clear();
		
		AttackAreaMin.Clear();
		AttackAreaMax.Clear();
		AttackCnt.Clear();
		ChargeCnt.Clear();
		AttackCritical.Clear();
		AttackCharge.Clear();
		IsAttackIgnoring.Value = false;

		Heal.Clear();
		Guard.Clear();
		
		AdditionalExp.Clear();
		AdditionalGold.Clear();
		
		WalkSpeed.Clear();
		Weight.Clear();
		
		IsPair.Value = false;
	}
	
	
	/// <summary>
	/// Adds a stat only when it IsSet, in a fixed order, with a space between entries. isRich is
	/// passed to the entries from the attack count onward; the earlier ones always use rich text.
	/// </summary>
	public virtual string GetStatusString( bool isRich = true )
	{
		// 武器か
		bool isWeapon = ( this is WeaponData ) ? true : false;
	
		// とりあえず表示したい要素分生成
		string val = string.Empty;
		// Adds a separator before every entry except the first, so the result has no leading
		// space.
		System.Action replaceAction = () =>
		{
			if( 0 < val.Length ) { val += " "; }
		};
		
		// 範囲
		if( AttackAreaMax.IsSet )
		{
			replaceAction();
			val += GetAreaString( true, true );
		}
	
		// HP
		if( Hp.IsSet )
		{
			replaceAction();
			val += Hp.GetValueString( true, true );
		}
	
		// 攻撃力
		if( Attack.IsSet )
		{
			replaceAction();
			val += Attack.GetValueString( true, true );
		}
	
		// 防御
		if( Defense.IsSet || IsPair.IsSet )
		{
			replaceAction();
			val += Defense.GetValueString( true, true );
			
			// ペア
			if( IsPair.IsSet )
			{
				// The pair suffix always shows a fixed +5%, whatever the stat values are.
				val += ClassEx.Color( " (", Constants.CLR_SUB )
					+ IsPair.GetTitleString( true )
					+ ClassEx.Size(" ",2)
					+ ClassEx.Color( string.Format( "+{0}%", 5 ), Constants.CLR_SIGN_PLUS )
					+ ClassEx.Color( ")", Constants.CLR_SUB );
			}
		}
	
		// 素早
		if( Agility.IsSet )
		{
			replaceAction();
			val += Agility.GetValueString( true, true );
		}
		
		// 回復
		if( Heal.IsSet )
		{
			replaceAction();
			val += Heal.GetValueString( true, true );
		}
	
		// ガード
		if( Guard.IsSet )
		{
			replaceAction();
			val += Guard.GetValueString( true, true );
		}
	
		// 攻撃数
		if( AttackCnt.IsSet && !( isWeapon && AttackCnt.Value == 1 ) )
		{
			// Reached unless this is a weapon whose attack count is exactly 1, so a weapon with a
			// single attack does not list the count.
			replaceAction();
			val += AttackCnt.GetValueString( isRich, true );
		}
	
		// チャージ数
		if( ChargeCnt.IsSet && !( isWeapon && ChargeCnt.Value == 1 ) )
		{
			replaceAction();
			// As with the attack count, a weapon's charge count of exactly 1 is left out.
			val += ChargeCnt.GetValueString( isRich, true );
		}
	
		// クリティカル
		if( AttackCritical.IsSet )
		{
			replaceAction();
			val += AttackCritical.GetValueString( isRich, true );
		}
	
		// チャージ
		if( AttackCharge.IsSet )
		{
			replaceAction();
			val += AttackCharge.GetValueString( isRich, true );
		}
	
		// 攻撃力無視
		if( IsAttackIgnoring.IsSet )
		{
			replaceAction();
			val += IsAttackIgnoring.GetValueString( isRich );
		}
		
		// 追加取得経験値
		if( AdditionalExp.IsSet )
		{
			replaceAction();
			val += AdditionalExp.GetValueString( true, true );
		}
		
		// 追加取得ゴールド
		if( AdditionalGold.IsSet )
		{
			replaceAction();
			val += AdditionalGold.GetValueString( true, true );
		}
	
		// 歩く速度
		if( WalkSpeed.IsSet )
		{
			if( 0 < val.Length ) { val += " "; }
			val += WalkSpeed.GetValueString( true, true );
		}
	
		// 重さ
		if( Weight.IsSet )
		{
			replaceAction();
			val += Weight.GetValueString( true, true );
		}
		
		return val;
	}
	
	
	#region 比較用
	/// <summary>
	/// Adds a row for each stat that is non-default on either side. The area row is the exception:
	/// it appears only when this block's AttackAreaMax is nonzero.
	/// </summary>
	public virtual StatusCompareEntity GetCompareStatusEntity( StatusData targetDt, bool isRich )
	{
		StatusCompareEntity val = StatusCompareEntity.Create();
	
		// 範囲
		if( AttackAreaMax.Value != 0 )
		{
			StatusComparePartEntity et = StatusComparePartEntity.Create();
			et.Title = AttackAreaMax.GetTitleString( isRich );
			et.Value1 = GetAreaString( isRich, false );
			
			// Positive when the target reaches farther. For example, a max of 3.0 against a
			// target's 4.5 gives 1.5.
			float compare = targetDt.AttackAreaMax.Value - AttackAreaMax.Value;
			et.Value2 = Utils.GetSignString<float>( compare, isRich, targetDt.GetAreaString( isRich, false ) );
			
			// The bracketed difference is added only when the two max values differ.
			if( compare != 0 ){ et.Compare = Utils.GetSignString<float>( compare, isRich, "({0})" ); }
			
			val.AddValue( et );
		}
		
	
		// HP
		if( !Hp.IsDefault() || !targetDt.Hp.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( Hp, targetDt.Hp, isRich ) );
		}
		
	
		// 攻撃力
		if( !Attack.IsDefault() || !targetDt.Attack.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( Attack, targetDt.Attack, isRich ) );
		}
		
	
		// 防御力
		if( !Defense.IsDefault() || !targetDt.Defense.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( Defense, targetDt.Defense, isRich ) );
		}
		
	
		// 素早
		if( !Agility.IsDefault() || !targetDt.Agility.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( Agility, targetDt.Agility, isRich ) );
		}
		
		
		// 回復
		if( !Heal.IsDefault() || !targetDt.Heal.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( Heal, targetDt.Heal, isRich ) );
		}
	
		// ガード
		if( !Guard.IsDefault() || !targetDt.Guard.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( Guard, targetDt.Guard, isRich ) );
		}
		
	
		// 攻撃数
		if( !AttackCnt.IsDefault() || !targetDt.AttackCnt.IsDefault() )
		{
			// Counts of 1 are treated as ordinary, so the row appears only when either side
			// exceeds 1.
			if( 1 < AttackCnt.Value || 1 < targetDt.AttackCnt.Value )
			{
				val.AddValue( GetComparePartEntity( AttackCnt, targetDt.AttackCnt, isRich ) );
			}
		}
		
	
		// チャージ数
		if( !ChargeCnt.IsDefault() || !targetDt.ChargeCnt.IsDefault() )
		{
			if( 1 < ChargeCnt.Value || 1 < targetDt.ChargeCnt.Value )
			{
				val.AddValue( GetComparePartEntity( ChargeCnt, targetDt.ChargeCnt, isRich ) );
			}
		}
		
	
		// クリティカル
		if( !AttackCritical.IsDefault() || !targetDt.AttackCritical.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( AttackCritical, targetDt.AttackCritical, isRich ) );
		}
		
	
		// チャージ
		if( !AttackCharge.IsDefault() || !targetDt.AttackCharge.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( AttackCharge, targetDt.AttackCharge, isRich ) );
		}
		
		
		// 攻撃力無視
		if( IsAttackIgnoring.Value || targetDt.IsAttackIgnoring.Value )
		{
			val.AddValue( GetComparePartEntity( IsAttackIgnoring, targetDt.IsAttackIgnoring, isRich ) );
		}
		
		
		// 追加取得経験値
		if( !AdditionalExp.IsDefault() || !targetDt.AdditionalExp.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( AdditionalExp, targetDt.AdditionalExp, isRich ) );
		}
		
		
		// 追加取得ゴールド
		if( !AdditionalGold.IsDefault() || !targetDt.AdditionalGold.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( AdditionalGold, targetDt.AdditionalGold, isRich ) );
		}
		
	
		// 歩く速度
		if( !WalkSpeed.IsDefault() || !targetDt.WalkSpeed.IsDefault() )
		{
			val.AddValue( GetComparePartEntity( WalkSpeed, targetDt.WalkSpeed, isRich ) );
		}
		
	
		// 重さ 軽くなるupがいいので符号を反転
		if( !Weight.IsDefault() || !targetDt.Weight.IsDefault() )
		{
			StatusComparePartEntity et = GetComparePartEntity( Weight, targetDt.Weight, isRich );
			// A lighter target is better. For example, going from 30 to 20 gives a delta of -10,
			// which GetComparePartEntity marks MINUS; the swap turns it into PLUS.
			if( et.Type == SignType.MINUS ){ et.Type = SignType.PLUS; }
			else if( et.Type == SignType.PLUS ){ et.Type = SignType.MINUS; }
			
			val.AddValue( et );
		}
		
		return val;
	}
	
	/// <summary>
	/// Fills the title, both value strings, a bracketed change text and a sign. A default value
	/// shows as "0".
	/// </summary>
	protected virtual StatusComparePartEntity GetComparePartEntity( IntValue val1, IntValue val2, bool isRich )
	{
		StatusComparePartEntity returnEntity = StatusComparePartEntity.Create();
		
		returnEntity.Title = val1.GetTitleString( isRich );
		
		// 値
		returnEntity.Value1 = ( !val1.IsDefault() ) ? val1.GetValueString( isRich, false ) : "0";
		// The flat change from this stat to the target stat. For example, 100 to 120 gives 20.
		int va = val2.Value - val1.Value;
		
		// 値+ %
		int pc = val2.Percent - val1.Percent;
		
		// 値
		returnEntity.Value2 = ( !val2.IsDefault() ) ? val2.GetValueString( isRich, false ) : "0";
		
		// 変化量 , 変化%
		if( va != 0 )
		{
			// Uses val1's formatter, so a Weight change of -5 appears as "-0.5".
			if( val1.OnValueFormat == null ){ returnEntity.Compare += ClassEx.SignColor( va.ToString( "0" ), va, "+" ); }
			else{ returnEntity.Compare += ClassEx.SignColor( val1.OnValueFormat( va ), va, "+" ); }
		}
		if( pc != 0 )
		{
			returnEntity.Compare += Utils.GetSignString<int>( pc, false, "{0}%" );
		}
		
		if( 0 < returnEntity.Compare.Length )
		{
			returnEntity.Compare = string.Format( "({0})", returnEntity.Compare );
		}
		
		// 符号
		if( 0 < va || 0 < pc ){ returnEntity.Type = SignType.PLUS; }
		else if( va < 0 || pc < 0 ){ returnEntity.Type = SignType.MINUS; }
		
		return returnEntity;
	}
	
	/// <summary>
	/// Works like the int version, but "0" is chosen by testing Value against 0.
	/// </summary>
	protected virtual StatusComparePartEntity GetComparePartEntity( DoubleValue val1, DoubleValue val2, bool isRich )
	{
		StatusComparePartEntity returnEntity = StatusComparePartEntity.Create();
		
		returnEntity.Title = val1.GetTitleString( isRich );
		
		// 値
		returnEntity.Value1 = ( val1.Value != 0 ) ? val1.GetValueString( isRich, false ) : "0";

		// 値
		double va = val2.Value - val1.Value;
		
		// 値+ %
		int pc = val2.Percent - val1.Percent;
		
		// 値
		returnEntity.Value2 = ( val2.Value != 0 ) ? val2.GetValueString( isRich, false ) : "0";
		
		// 変化量
		if( val1.OnValueFormat == null ){ returnEntity.Compare += ClassEx.SignColor( va.ToString( "0" ), va, "+" ); }
		else{ returnEntity.Compare += ClassEx.SignColor( val1.OnValueFormat( va ), va, "+" ); }

		if( pc != 0 )
		{
			returnEntity.Compare += Utils.GetSignString<int>( pc, false, "{0}%" );
		}
		
		if( 0 < returnEntity.Compare.Length )
		{
			returnEntity.Compare = string.Format( "({0})", returnEntity.Compare );
		}
		
		// 符号
		if( 0 < va || 0 < pc ){ returnEntity.Type = SignType.PLUS; }
		else if( va < 0 || pc < 0 ){ returnEntity.Type = SignType.MINUS; }
		
		return returnEntity;
	}
	
	/// <summary>
	/// Shows "あり" or "-" for each side. No Compare text or Type is set.
	/// </summary>
	protected virtual StatusComparePartEntity GetComparePartEntity( BoolValue val1, BoolValue val2, bool isRich )
	{
		StatusComparePartEntity returnEntity = StatusComparePartEntity.Create();
		
		returnEntity.Title = val1.GetTitleString( isRich );
		
		returnEntity.Value1 = ( val1.Value ) ? "あり" : "-";
		returnEntity.Value2 = ( val2.Value ) ? "あり" : "-";

		return returnEntity;
	}
	#endregion
	
	
	/// <summary>
	/// Returns an empty string when AttackAreaMax is 0. Otherwise it returns "min〜max", or only the
	/// max when the min is 0 or the weapon type is ROLL or THROW.
	/// </summary>
	public string GetAreaString( bool isRich, bool isTitle = false )
	{
		string val = string.Empty;
	
		if( AttackAreaMax.Value != 0 )
		{
			// タイトル
			if( isTitle ){ val += AttackAreaMax.GetTitleString( isTitle ) + ClassEx.Size( " ", 2 ); }
				
			
			// 値
			string vlStr = AttackAreaMax.GetValueString( isRich, false );
			
			if( AttackAreaMin.Value != 0 )
			{
				bool isMinSet = false;
			
				if( this is WeaponData )
				{
				    WeaponData dt = this as WeaponData;
				    if( dt.Type == WeaponType.ROLL || dt.Type == WeaponType.THROW )
				    {
				      
				    }
				    else{  isMinSet = true; }
				}
				else
				{
					isMinSet = true;
				}
				
				if( isMinSet )
				{
					vlStr = AttackAreaMin.GetValueString( isRich, false ) + "〜" + vlStr;
				}
			}
			
			val += vlStr;
		}
		
		return val;
	}
	
	public string GetCostString( bool isRich )
	{
		// A cost of zero shows nothing. Any other cost is given a sign through
		// Utils.GetSignString.
		if( Cost.Value == 0 ) return string.Empty;
		
		return Utils.GetSignString<int>( Cost.Value, true, string.Empty );
	}

	
	public void SetOption( StatusOpId opId )
	{
		StatusOpId[] opIdArr = new StatusOpId[]{ opId };
		SetOptionList( opIdArr );
	}
	
	/// <summary>
	/// Cost is reset and then becomes the sum of the new entries' costs. Entries are appended to
	/// OpList, and the whole list is then applied to the stats. A null array only sets Cost to 0.
	/// </summary>
	public void SetOptionList( StatusOpId[] opIdArr )
	{
		Cost.Value = 0;
		
		if( opIdArr != null )
		{
			for( int i = 0; i < opIdArr.Length; i ++ )
			{
				EquipStatusOpData et = EquipStatusOpData.Create( opIdArr[ i ] );
				OpList.Add( et );
				Cost.Value += et.Cost;
			}
			
		
			// リストから追加
			StatusOpData.AddValue<EquipStatusOpData>( this, OpList );
		}
	}
	
	protected override void SetData( BaseLevelData baseDt )
	{
		// 型変換
		StatusData dt = baseDt as StatusData;
		// Data of another type is ignored, and every field keeps its value.
		if( dt == null ) return;
		
		Hp.Set( dt.Hp );
		Attack.Set( dt.Attack );
		Defense.Set( dt.Defense );
		Agility.Set( dt.Agility );
		Heal.Set( dt.Heal );
		Guard.Set( dt.Guard );
		
		AttackAreaMin.Set( dt.AttackAreaMin );
		AttackAreaMax.Set( dt.AttackAreaMax );
		AttackCnt.Set( dt.AttackCnt );
		ChargeCnt.Set( dt.ChargeCnt );
		AttackCritical.Set( dt.AttackCritical );
		AttackCharge.Set( dt.AttackCharge );
		IsAttackIgnoring.Set( dt.IsAttackIgnoring );
		
		AdditionalExp.Set( dt.AdditionalExp );
		AdditionalGold.Set( dt.AdditionalGold );
		
		WalkSpeed.Set( dt.WalkSpeed );
		Weight.Set( dt.Weight );
		
		Cost.Set( dt.Cost );
		
		// リストをコピー
		OpList.Clear();
		// The options are rebuilt from their Ids, so each entry is created again from the master.
		List<StatusOpId> opIdList = new List<StatusOpId>();
		for( int i = 0; i < dt.OpList.Count; i ++ )
		{
			opIdList.Add( dt.OpList[ i ].Id );
		}
		
		if( 0 < opIdList.Count )
		{
			// Applies the option values on top of the stats just copied, and replaces the copied
			// Cost with the sum of the options' costs.
			SetOptionList( opIdList.ToArray() );
		}
	}
	
	
	/// <summary>
	/// Sums each stat with the matching stat in addDt. IsAttackIgnoring combines with OR. The
	/// option entries are copied, so the two blocks do not share entries.
	/// </summary>
	public void Add( StatusData addDt )
	{
		if( addDt == null ) return;
		
		Hp.Add( addDt.Hp );
		Attack.Add( addDt.Attack );
		Defense.Add( addDt.Defense );
		Agility.Add( addDt.Agility );
		Heal.Add( addDt.Heal );
		Guard.Add( addDt.Guard );
		
		AttackAreaMin.Add( addDt.AttackAreaMin );
		AttackAreaMax.Add( addDt.AttackAreaMax );
		AttackCnt.Add( addDt.AttackCnt );
		ChargeCnt.Add( addDt.ChargeCnt );
		AttackCritical.Add( addDt.AttackCritical );
		AttackCharge.Add( addDt.AttackCharge );
		IsAttackIgnoring.Value = IsAttackIgnoring.Value || addDt.IsAttackIgnoring.Value;
		
		AdditionalExp.Add( addDt.AdditionalExp );
		AdditionalGold.Add( addDt.AdditionalGold );
		
		WalkSpeed.Add( addDt.WalkSpeed );
		Weight.Add( addDt.Weight );
		
		Cost.Add( addDt.Cost );
		
		for( int i = 0; i < addDt.OpList.Count; i ++ )
		{
			OpList.Add( addDt.OpList[ i ].Copy() );
		}
	}
}




/// <summary>
/// One comparison row: the title, the current value, the target value, a bracketed change and its
/// sign.
/// </summary>
public class StatusComparePartEntity
{
	public SignType Type;
	
	public string Title = string.Empty;
	
	public string Value1 = string.Empty;
	public string Value2 = string.Empty;
	public string Compare = string.Empty;
	
	public StatusComparePartEntity(){}
	
	public static StatusComparePartEntity Create()
	{
		return new StatusComparePartEntity();
	}
	
	public override string ToString()
	{
		// For example: "HP 100 → 120 (+20)".
		return string.Format( "{0} {1} → {2} {3}", Title, Value1, Value2, Compare );
	}
}


/// <summary>
/// An ordered list of comparison rows. Rows appear in the order they are added.
/// </summary>
public class StatusCompareEntity
{
	protected StatusCompareEntity()
	{
		List = new List<StatusComparePartEntity>();
	}
	
	public List<StatusComparePartEntity> List{ get; protected set; }
	
	
	public static StatusCompareEntity Create()
	{
		StatusCompareEntity returnEt = new StatusCompareEntity();
		return returnEt;
	}
	
	public void AddValue( string title, string val1, string val2, string compare )
	{
		StatusComparePartEntity et = StatusComparePartEntity.Create();
		et.Title = title;
		et.Value1 = val1;
		et.Value2 = val2;
		et.Compare = compare;
		
		List.Add( et );
	}
	
	public void AddValue( StatusComparePartEntity et )
	{
		List.Add( et );
	}

	public override string ToString()
	{
		string val = string.Empty;
		for( int i = 0; i < List.Count; i ++ )
		{
			// Each row ends with a newline, including the last one.
			val += List[ i ].ToString() + "\n";
		}
		
		return val;
	}
}
