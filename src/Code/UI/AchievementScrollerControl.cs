/*
 * Lists the enabled achievements and shows the total achievement score in the parent tab header's
 * right text, clearing the left text. It subscribes to the achievement set's OnUpdate in Awake,
 * removes that handler in OnDestroy, and rebuilds the list on every update.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class AchievementScrollerControl : ScrollerControl 
{
	protected override void Awake()
	{
		base.Awake();
		
		DataManager.Instance.Achievement.OnUpdate += this.OnUpdateAchievement;
	}
	
	protected void OnDestroy()
	{
		DataManager.Instance.Achievement.OnUpdate -= this.OnUpdateAchievement;
	}
	public override void UpdateView()
	{
		// A hidden scroller skips the rebuild; the list is refilled before base.UpdateView so the
		// base sees the current entries.
		if( Visible == false ) return;
		
		DataManager dMng = DataManager.Instance;
		
		_list.Clear();
		_list.AddRange( dMng.Achievement.GetEnabledList().ToArray() );

		UITabViewControl parent = this.ParentTab;
		string txt = ClassEx.Color( "スコア ", Constants.CLR_TITLE ) + dMng.Achievement.Score.ToString();
		parent.Header.RightTxt.Text.text = txt;
		parent.Header.LeftTxt.Text.text = string.Empty;
		
		base.UpdateView();
	}
	protected void OnUpdateAchievement( Data ctl )
	{
		this.UpdateView();
	}
}
