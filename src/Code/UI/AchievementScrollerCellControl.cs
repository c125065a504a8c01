/*
 * Renders one achievement row with its name, level, score, its value against the next target, a
 * progress bar for the span up to the next tier, the next tier's gem reward and a tier icon.
 * UpdateView reads the cell's data from the base field _dt. OnUpdateData re-binds only when the
 * incoming data has the same achievement Id. OnLevelup claims the reward through DataManager and
 * re-binds the same data. OnDestroy removes OnUpdateData from the achievement's OnUpdate event.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementScrollerCellControl : ScrollerCellControl 
{
	[SerializeField]
	protected UIProgressValueControl _progressCtl = null;
	[SerializeField]
	protected Text _nextTxt = null;
	
	[SerializeField]
	protected Text _nameTxt = null, _infoTxt = null;

	[SerializeField]
	protected Image _showImg = null;
	
	[SerializeField]
	protected CanvasGroup _infoGrp = null;
	
	protected void OnDestroy()
	{
		AchievementData ach = _dt as AchievementData;
		
		if( ach != null )
		{
			ach.OnUpdate -= OnUpdateData;
		}
	}
	public override void UpdateView()
	{
		base.UpdateView();
	
		DataManager dMng = DataManager.Instance;		
		
		AchievementData dt = _dt as AchievementData;
		
		if( dt == null ) return;
		
		bool isNext = dt.Next != null;
		// With no next tier, nextDt falls back to the current data, so the info text shows the
		// current tier's TargetValue as the goal.
		AchievementData nextDt = isNext == true ? dt.Next : dt;
		
		_nameTxt.text = string.Format( "{0} {1}", dt.Name, dt.GetLvString( _nameTxt.fontSize, true, false ) );
		
		if( 0 < dt.Score )
		{
			_nameTxt.text += string.Format( ClassEx.Color( " スコア", Constants.CLR_TITLE ) + "<size=2> </size>" + "{0:0}", dt.Score );
		}

		_infoTxt.text = string.Format( "{0}" + ClassEx.Color( "/{1}", Constants.CLR_SUB )
			, Utils.GetScoreString( dt.Value )
			, Utils.GetScoreString( nextDt.TargetValue ) );
			
		switch( dt.Id )
		{
		case AchievementId.STAR_CNT_PERFECT:
			_infoTxt.text += string.Format( ClassEx.Color( " (現在", Constants.CLR_TITLE ) + "<size=2> </size>" + "{0}" + ClassEx.Color( ")", Constants.CLR_TITLE ), dMng.Quest.ClearCntStarMax );
			break;
		case AchievementId.STAGE_CNT_NO_DEATH:
			_infoTxt.text += string.Format( ClassEx.Color( " (現在", Constants.CLR_TITLE ) + "<size=2> </size>" + "{0}" + ClassEx.Color( ")", Constants.CLR_TITLE ), dMng.Quest.ClearCntNoDeath );
			break;
		}

		
		if( isNext == true )
		{
			// Progress is measured from the current tier: current target 10, next target 30 and
			// value 18 give a max of 20 and a value of 8.
			_progressCtl.UpdateValueMax( nextDt.TargetValue - dt.TargetValue, false );
			_progressCtl.UpdateValue( dt.Value - dt.TargetValue, false );
			
			_nextTxt.text = string.Format( ClassEx.Color( "次回\n", Constants.CLR_TITLE ) + "{0}", dMng.GemAmount.GetAmountString( nextDt.RewardGem, true ) );
			
			_infoGrp.alpha = 1;
		}
		else
		{
			// At the final tier the bar is drawn full (1 of 1), the reward text is emptied and the
			// info group is hidden through alpha 0.
			_progressCtl.UpdateValueMax( 1, false );
			_progressCtl.UpdateValue( 1, false );
			
			_nextTxt.text = string.Empty;
			
			_infoGrp.alpha = 0;
		}
		
		// The image id is zero-padded to three digits, e.g. level 47 maps to 5 and loads
		// Textures/UI/ui_acv_005.
		string path = string.Format( "Textures/UI/ui_acv_{0:000}", GetImageId( dt.Level.Value ) );
		Texture2D tex = Resources.Load<Texture2D>( path );
		Utils.UI.LoadImage( _showImg, tex, new Rect( 0, 0, 100, 100 ) );
	}
	/// <summary>
	/// Buckets the level by tens: 1–9 gives 1, 10–19 gives 2, up to 90–99 giving 10; 100 and above
	/// give 11 and anything below 1 gives 0.
	/// </summary>
	protected int GetImageId( int lv )
	{
		if( 100 <= lv )
		{
			return 11;
		}
		else if( 90 <= lv )
		{
			return 10;
		}
		else if( 80 <= lv )
		{
			return 9;
		}
		else if( 70 <= lv )
		{
			return 8;
		}
		else if( 60 <= lv )
		{
			return 7;
		}
		else if( 50 <= lv )
		{
			return 6;
		}
		else if( 40 <= lv )
		{
			return 5;
		}
		else if( 30 <= lv )
		{
			return 4;
		}
		else if( 20 <= lv )
		{
			return 3;
		}
		else if( 10 <= lv )
		{
			return 2;
		}
		else if( 1 <= lv )
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}
	protected override void OnUpdateData( Data dt )
	{
		base.OnUpdateData( dt );
		
		AchievementData ach = _dt as AchievementData;
		
		if( ach != null )
		{
			// Casts the incoming data to AchievementData, so a cell ignores updates for other
			// achievements; if _dt is not an achievement, the check is skipped and the new data is
			// taken.
			if( ach.Id != ( (AchievementData)dt ).Id )
			{
				return;
			}
		}
		
		this.SetData( dt );
	}
	
	public void OnLevelup()
	{
		if( _dt == null ) return;
		
		DataManager dMng = DataManager.Instance;		
		
		AchievementData dt = _dt as AchievementData;
		
		// Reward() may return null, in which case nothing is received, but the cell is still
		// re-bound so it shows the new tier.
		RewardEntity et = dt.Reward();
		
		if( et != null )
		{
			dMng.ReceiveReward( et );
		}
		
		this.SetData( _dt );
	}
}
