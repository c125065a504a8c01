/*
 * Fills the scroller with the enabled collection entries for the chosen Id and shows their count
 * in the parent tab header. It adds OnReceiveReward to DataManager in Awake and removes it in
 * OnDestroy. A received reward rebuilds the list only when its type matches the collection.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class CollectionScrollerControl : ScrollerControl 
{
	public CollectionId Id = CollectionId.WEAPON;
	protected override void Awake()
	{
		base.Awake();
		
		DataManager.Instance.OnReceiveReward += this.OnReceiveReward;
	}
	
	public void OnDestroy()
	{
		DataManager.Instance.OnReceiveReward -= this.OnReceiveReward;
	}
	public override void UpdateView()
	{
		DataManager dMng = DataManager.Instance;
		Data[] list = null;
		
		switch( Id )
		{
		case CollectionId.WEAPON:
			list = dMng.CollectionWeapon.GetEnabledList().ToArray();
			break;
		}
		
		// For an Id with no case, list stays null, so the previous entries are kept and only
		// base.UpdateView runs.
		if( list != null )
		{
			_list.Clear();
			_list.AddRange( list );
			
			UITabViewControl parent = this.ParentTab;
			if( parent != null )
			{
				if( parent.Header != null )
				{
					parent.Header.RightTxt.Text.text = _list.Count.ToString();
				}
			}
		}
		base.UpdateView();
	}
	protected void OnReceiveReward( RewardEntity et )
	{
		switch( this.Id )
		{
		case CollectionId.WEAPON:
			// The weapon collection ignores non-weapon rewards; an Id without a case rebuilds on
			// every reward.
			if( et.Type != RewardType.WEAPON ) return;
			break;
		}
		
		this.UpdateView();
	}
}
