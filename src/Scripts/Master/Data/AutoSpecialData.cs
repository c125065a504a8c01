/*
 * Holds the state of one automatic special move, tied to a level, that can be learned (Enable),
 * equipped (IsEquip), run and recharged. The Enable setter drives Status, moving between LOCKED
 * and INIT, and Run, Charge and OnRecoveryEnded move it through RECOVERY and RUN. Loading and
 * saving store only the Enable flag, under a key built from Id; the timers restart at zero after a
 * load.
 */
using UnityEngine;


public class AutoSpecialData : SpecialData
{
	#region Field

	protected const string KEY_ENABLE = "Enable";

	/// <summary> 習得済み </summary>
	protected bool _enable = false;

	/// <summary> 装備中 </summary>
	protected bool _isEquip = false;

	#endregion


	#region Property

	public bool Enable
	{
		get{ return _enable; }
		set
		{
			// Clears any running tween before the status changes, so an old animation cannot
			// overwrite the new LOCKED or INIT state.
			ClearTween();
			_enable = value;
			Status = _enable ? SpecialStatus.INIT : SpecialStatus.LOCKED;
		}
	}

	public bool IsEquip
	{
		get{ return _isEquip; }
		set
		{
			_isEquip = value;
			// Raises OnUpdate with this instance after every assignment, even when the value is
			// unchanged.
			OnUpdate( this );
		}
	}

	#endregion


	#region Method

	/// <summary>
	/// Reassigns the default false through the setter, so a new instance starts in LOCKED status.
	/// </summary>
	protected AutoSpecialData(){ Enable = _enable; }

	public static AutoSpecialData Create( int level )
	{
		AutoSpecialData dt = new AutoSpecialData();
		dt.Id = 0;
		dt.Level.Value = level;
		// Returns null when Level.IsInclude rejects the requested level, before any master data is
		// applied.
		if( !dt.Level.IsInclude( level ) ){ return null; }

		SpecialMaster.SetData( dt, dt.Id, level );

		return dt;
	}


	protected override BaseLevelData CreateNext( int level )
	{
		return AutoSpecialData.Create( level );
	}

	public override void Reborn()
	{
		base.Reborn();

		// Assigning Enable to itself re-runs the setter, so the status again matches the learned
		// flag after base.Reborn.
		Enable = Enable;
		UpdateLoad();
	}

	public bool Charge()
	{
		if( !Enable ){ return false; }
		
		ClearTween();
		Status = SpecialStatus.INIT;
		return true;
	}

	public override bool Run()
	{
		if( !Enable ){ return false; }
	
		_runTime = 0;
		_recoveryTime = 0;
		// Run sends the move to RECOVERY; OnRecoveryEnded later moves it to RUN.
		Status = SpecialStatus.RECOVERY;
		SetRecovery();

		return true;
	}

	protected override void OnRecoveryEnded()
	{
		ClearTween();
		Status = SpecialStatus.RUN;
	}


	#region Save&Load

	public override void RelationLoad( ES2Reader reader )
	{
		_classId = string.Format( "Special_{0}", Id );
	
		Enable = GetVars<bool>( reader, KEY_ENABLE, Enable );
		_runTime = 0;
		_recoveryTime = 0;
		UpdateLoad();
	}

	protected override void UpdateLoad(){ SetRecovery(); }
	
	public override void RelationSave( ES2Writer writer )
	{
		_classId = string.Format( "Special_{0}", Id );
	
		SetVars( writer, KEY_ENABLE, Enable );
		
		base.RelationSave( writer );
	}
	
	#endregion

	#endregion
}
