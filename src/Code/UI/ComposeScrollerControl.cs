/*
 * Holds the compose candidates and the selection for one base item. UpdateList comes first: it
 * sets Type and the base index, clears the selection, loads the candidates in reverse order and
 * computes the level limit. ToggleSelect looks up the base item by Type, flips one index in
 * SelectedIdxList, recomputes IsLvLimit, rebuilds the view and fires OnUpdate. SelectedIdxList
 * exists only after Awake has run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class ComposeScrollerControl : ScrollerControl 
{
	public ComposeType Type { get; protected set; }
	
	public List<int> SelectedIdxList { get; protected set; }
	
	public bool IsLvLimit = false;
	public int _baseOwnIdx = -1;
	
	public Data BaseData;
	
	/// <summary>
	/// The empty default lambda lets OnUpdate be invoked without a null check.
	/// </summary>
	public Action<ComposeScrollerControl> OnUpdate = ( obj ) => {};
	
	protected override void Awake()
	{
		base.Awake();
		
		SelectedIdxList = new List<int>();
	}
	
	public void OnDestroy()
	{
	}
	
	public void ToggleSelect( int idx )
	{
		DataManager dMng = DataManager.Instance;
		// A Type with no case leaves the selection unchanged.
		switch( Type )
		{
		case ComposeType.WEAPON:
			OwnData<WeaponData> baseOwnDt1 = dMng.OwnWeapon.Get( _baseOwnIdx );
			this.ToggleSelect( baseOwnDt1, idx );
			break;
			
		case ComposeType.HEAD:
			OwnData<HeadWearData> baseOwnDt2 = dMng.OwnHead.Get( _baseOwnIdx );
			this.ToggleSelect( baseOwnDt2, idx );
			break;
			
		case ComposeType.BODY:
			OwnData<BodyWearData> baseOwnDt3 = dMng.OwnBody.Get( _baseOwnIdx );
			this.ToggleSelect( baseOwnDt3, idx );
			break;
			
		case ComposeType.ACC:
			OwnData<AccWearData> baseOwnDt4 = dMng.OwnAcc.Get( _baseOwnIdx );
			this.ToggleSelect( baseOwnDt4, idx );
			break;
		}
	}
	protected void ToggleSelect<T>( OwnData<T> ownDt, int idx ) where T : IEquipData
	{
		DataManager dMng = DataManager.Instance;
		
		// Selecting an index adds it and selecting it again removes it, so this path never adds
		// duplicates.
		if( IsSelected( idx ) == true )
		{
			SelectedIdxList.Remove( idx );
		}
		else
		{
			SelectedIdxList.Add( idx );
		}
		
		this.UpdateLimit( ownDt );
		
		this.UpdateView();
		
		OnUpdate( this );
	}
	
	protected void UpdateLimit<T>( OwnData<T> ownDt ) where T : IEquipData
	{
		int lv = 0;
		int comp = 0;
		// lv is the compose level the base item would reach with the current selection; IsLvLimit
		// becomes true once that meets the limit, e.g. a limit of 10 with lv 10.
		lv = ownDt.Parent.GetComposeLevel( _baseOwnIdx, SelectedIdxList );
		comp = ownDt.Target.ComposeLevelLimit;
		
		IsLvLimit = comp <= lv;
	}
	
	public bool IsSelected( int idx )
	{
		return SelectedIdxList.Contains( idx );
	}
	
	public void UpdateList( ComposeType type, int baseOwnIdx )
	{
		this.Type = type;
		this._baseOwnIdx = baseOwnIdx;
		
		DataManager dMng = DataManager.Instance;
		
		SelectedIdxList.Clear();
		this.IsLvLimit = false;
		
		
		// Forces the base to refresh, and the old candidates are dropped before the new list is
		// built.
		_isForcedUpdate = true;
		_list.Clear();
		
		Data[] list = null;
		switch( Type )
		{
		case ComposeType.WEAPON:
			list = dMng.OwnWeapon.GetComposeList( baseOwnIdx ).ToArray();
			this.UpdateLimit<WeaponData>( dMng.OwnWeapon.Get( baseOwnIdx ) );
			break;
			
		case ComposeType.HEAD:
			list = dMng.OwnHead.GetComposeList( baseOwnIdx ).ToArray();
			this.UpdateLimit<HeadWearData>( dMng.OwnHead.Get( baseOwnIdx ) );
			break;
			
		case ComposeType.BODY:
			list = dMng.OwnBody.GetComposeList( baseOwnIdx ).ToArray();
			this.UpdateLimit<BodyWearData>( dMng.OwnBody.Get( baseOwnIdx ) );
			break;
			
		case ComposeType.ACC:
			list = dMng.OwnAcc.GetComposeList( baseOwnIdx ).ToArray();
			this.UpdateLimit<AccWearData>( dMng.OwnAcc.Get( baseOwnIdx ) );
			break;
		}
		
		if( list != null )
		{
			// Candidates are shown in the reverse of GetComposeList's order.
			Array.Reverse( list );
			_list.AddRange( list );
		}
		
		Show( false );
	}

	public int SelectedCount
	{
		get { return SelectedIdxList.Count; }
	}
	
	public int SelectedCountMax
	{
		get { return 10; }
	}
	
	public bool IsSelectedLimit
	{
		// Becomes true once 10 items are selected.
		get { return SelectedCountMax <= this.SelectedCount; }
	}
}
