/*
 * Shows RPG-style message paragraphs in a stack of Text lines, typing one character per tick and
 * scrolling lines upward. AddParagraph queues paragraphs. Each NextMsg call either skips typing,
 * starts the next queued paragraph, or hides and clears the box when the queue is empty. A looping
 * tween calls OnNextMsgUpdate every WORD_DURATION to reveal characters, advance lines and call
 * UpdateNewLine when a line would pass the third slot; at the paragraph's end it fires
 * OnParagraphEnded and shows the arrow. _lineEnable holds back progress while a scroll animation
 * runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class RpgTextControl : MonoBehaviour
{
	/// <summary>
	/// The empty default lambdas let the callbacks be invoked without null checks.
	/// </summary>
	public Action<RpgParagraph> OnParagraphBegan = ( par ) => {};
	public Action<RpgParagraph> OnParagraphEnded = ( par ) => {};
	
	
	protected const string NEWLINE_STR = "\n";
	protected const float WORD_DURATION = 0.02f;
	protected const float LINE_DURATION = 0.08f;
	/// <summary>
	/// LINE_HEIGHT of 20 matches the -20 row step used in OnMoveEnd.
	/// </summary>
	protected const float LINE_HEIGHT = 20;
	
	[SerializeField]
	protected List<Text> _txtList = new List<Text>();
	
	[SerializeField]
	protected RectTransform _bgTf = null;
	[SerializeField]
	protected RectTransform _arrowTf = null;
	
	
	
	/// <summary>
	/// _lineList holds the current paragraph's lines; _lastTxt is the Text that last finished a
	/// line, and the next line is written into the slot after it.
	/// </summary>
	protected List<string> _lineList = new List<string>();
	protected Text _lastTxt;
	
	private bool _lineEnable = true;
	
	private List<RpgParagraph> _paragraphList = new List<RpgParagraph>();
	
	private Vector3 _marginPos = Vector3.zero;
	
	/// <summary>
	/// _paragraphCnt counts the paragraphs started since ClearMsg; from the second one on, short
	/// paragraphs get padded scrolling.
	/// </summary>
	private int _paragraphCnt = 0;
	private int _repeatCnt = 1;

	private bool _bgVisible = true;

	private bool _isShow = false;
	private int _lineIdx = 0;
	private int _strPos = 0;
	
	/// <summary>
	/// _lastLineCnt is the newest paragraph's line count; _targetLineCnt keeps the previous
	/// paragraph's count when a new one starts.
	/// </summary>
	private int _lastLineCnt = 0;
	private int _targetLineCnt = 0;
	
	protected bool _isSkip = false;
	
	protected Tween _nextMsgUpdateTw = null;
	protected Tween _arrowTw = null;
	protected List<Tween> _lineTwList = new List<Tween>();

	void Start()
	{
		Vector2 size = this.gameObject.GetComponent<RectTransform>().sizeDelta;
		// The line origin comes from the rect size: x is the left edge plus 18 and y is the height
		// minus 10.
		_marginPos = new Vector3( -1 * size.x * 0.5f + 18, size.y - 10 );
		
		// The arrow bobs down 4 over 0.15 s, back up over 0.4 s, pauses 0.8 s and loops forever.
		Sequence seq = DOTween.Sequence();
		seq.Append( _arrowTf.DOLocalMoveY( -4, 0.15f ).SetRelative() );
		seq.Append( _arrowTf.DOLocalMoveY( 4, 0.4f ).SetRelative() );
		seq.AppendInterval( 0.8f );
		seq.SetLoops( -1 );
		_arrowTw = seq;
		
		this.SetArrowVisible( false );
		
		this.ClearMsg();
		this.SetVisible( false );
	}
	
	protected void OnDestroy()
	{
		if( _arrowTw != null )
		{
			_arrowTw.Kill( false );
			_arrowTw = null;
		}
		if( _nextMsgUpdateTw != null )
		{
			_nextMsgUpdateTw.Kill( false );
			_nextMsgUpdateTw = null;
		}
		// Kill(false) stops the line tweens without jumping them to their end.
		while( 0 < _lineTwList.Count )
		{
			_lineTwList[ 0 ].Kill( false );
			_lineTwList.RemoveAt( 0 );
		}
	}
	
	void Update()
	{
	}

	
	private void SetVisible( bool isVisible )
	{
		CanvasGroup g = this.GetComponent<CanvasGroup>();
		
		g.alpha = isVisible ? 1 : 0;
	}
	private void SetArrowVisible( bool isVisible )
	{
		Image arrowImg = _arrowTf.GetComponent<Image>();
		
		arrowImg.enabled = isVisible;
	}
	public void SetBgVisible( bool visible )
	{
		_bgVisible = visible;
	
		Image bgImg = _bgTf.GetComponent<Image>();
		
		bgImg.enabled = _bgVisible;
		
		this.SetArrowVisible( _bgVisible );
		
	}
	public void AddParagraph( string str, int tagIdx = 0 )
	{
		RpgParagraph par = new RpgParagraph();
		par.Value = str;
		par.Tag = tagIdx;
		_paragraphList.Add( par );
	}

	public bool IsNextMsg()
	{
		if( _isShow == true )
		{
			return true;
		}
		
		if( _paragraphList.Count <= 0 )
		{
			return false;
		}
		
		return true;
	}

	public void Skip()
	{
		_isSkip = true;
	}
	
	public bool NextMsg()
	{
		// While a scroll runs, the input is swallowed and true is still returned.
		if( _lineEnable == false )
		{
			return true;
		}

		
		// Pressing during typing sets skip, so each later tick writes one whole remaining line at
		// once.
		if( _isShow == true )
		{
			this.Skip();
			return true;
		}
		
		// With an empty queue the box is hidden and cleared, and false tells the caller that the
		// messages are over.
		if( _paragraphList.Count <= 0 )
		{
			this.SetVisible( false );
			this.ClearMsg();
			return false;
		}
		this.SetVisible( true );
		
		this.SetArrowVisible( false );
		
		_isSkip = false;
		
		_lineIdx = 0;
		_lineList.Clear();
		
		// Keeps the previous paragraph's line count before _lastLineCnt is overwritten below.
		_targetLineCnt = _lastLineCnt;
		_paragraphCnt++;

		RpgParagraph par = _paragraphList[ 0 ];

		// StringSplitOptions.None keeps empty entries, so "a\n\nb" gives three lines, one of them
		// blank.
		string[] list = par.Value.Split( new string[]{ NEWLINE_STR }, StringSplitOptions.None );
		int idx = 0;
		foreach( string str in list )
		{
			_lineList.Add( str );
			idx++;
		}
		_lastLineCnt = idx;
		if( _isShow == false )
		{	
			_isShow = true;
			
			// The typing tween loops every 0.02 s until OnNextMsgUpdate kills it at the
			// paragraph's end.
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval( WORD_DURATION );
			seq.AppendCallback
			(
				() =>
				{
					this.OnNextMsgUpdate();
				}
			);
			seq.SetLoops( -1 );
			_nextMsgUpdateTw = seq;
		}
		else
		{
			SoundManager.Instance.PlaySound( SoundType.Select );
	 
		}
		
		OnParagraphBegan( par );

		return true;
	}
	public void ClearMsg()
	{
		_paragraphList.Clear();
		
		for( int i = 0; i < _txtList.Count; i++ )
		{
			_txtList[ i ].text = string.Empty;
		}
		_lastTxt = null;
		
		_lastLineCnt = 0;
		_paragraphCnt = 0;

		_isShow = false;
	}
	
	private void OnNextMsgUpdate()
	{
		if( _lineList.Count <= _lineIdx )
		{
			if( _lineEnable == false )
			{
				return;
			}
			
			// 付け足し演出
			if( 1 < _paragraphCnt )
			{
				// A paragraph of fewer than 3 lines scrolls by the missing count, capped by the
				// previous paragraph's line count; e.g. a 1-line paragraph after a 4-line one
				// scrolls 2.
				if( _lineList.Count < 3 )
				{
					UpdateNewLine( Mathf.Min( 3 - _lineList.Count, _targetLineCnt ) );
	
				}
			}
			
			
			if( _nextMsgUpdateTw != null )
			{
				_nextMsgUpdateTw.Kill();
				_nextMsgUpdateTw = null;
			}
			
			// 段落終了処理
			RpgParagraph par = _paragraphList[ 0 ];
			
			OnParagraphEnded( par );
			
			// The paragraph is removed only after OnParagraphEnded, so the callback sees it still
			// at the head of the queue.
			_paragraphList.Remove( par );
			
			if( _bgVisible == true )
			{
				this.SetArrowVisible( true );
			}

			_isShow = false;
			
			return;
		}
		

		
		// IndexOf returns -1 when _lastTxt is null, so the first line goes into slot 0.
		int idx = _txtList.IndexOf( _lastTxt ) + 1;
		
		// isTail means a new line is about to start in slot 3 or beyond, which needs a one-row
		// scroll.
		bool isTail = 3 <= idx && _strPos == 0;

		if( isTail == true )
		{
			// 改行状態は次のメッセージへ移行を禁止する
			if( _lineEnable == false )
			{
				return;
			}
		}

		
		string stdStr = _lineList[ _lineIdx ];
		
		// _strPos grows by _repeatCnt per tick and is clamped to the line length.
		_strPos = Mathf.Min( _strPos + _repeatCnt, stdStr.Length );
		if( _isSkip == true )
		{
			_strPos = stdStr.Length;
		}
		string str = stdStr.Substring( 0, _strPos );
		
		Text txt = _txtList[ idx ];
		
		txt.text = str;
		
		if( _isShow == true )
		{
			SoundManager.Instance.PlaySound( SoundType.Msg );
			
		}
		
		// The text is written into slot idx first and then the stack scrolls; _lastTxt still
		// points at that Text after the rotation.
		if( isTail == true )
		{
			UpdateNewLine(1);
			
		}
		// 文字送り終了
		if( stdStr.Length <= _strPos )
		{
			_lineIdx++;
			_strPos = 0;
			_lastTxt = txt;
		}
	}
	/// <summary>
	/// Resets a line that scrolled off: clears it, places it (4 - cnt) rows below the origin and
	/// restores full alpha; e.g. cnt 0 puts it 80 below.
	/// </summary>
	private void OnMoveEnd( Text txt, int cnt )
	{
		txt.text = string.Empty;
		
		int num = 4 - cnt;
		
		Vector3 pos = new Vector3( 0, -20 * num ) + _marginPos;

		txt.rectTransform.localPosition = pos;
		txt.DOFade( 1, 0 );
	}
	
	/// <summary>
	/// Lines from slot cnt onward move up cnt rows. The first cnt lines move up i+1 rows, fade out
	/// and are then re-placed at the bottom by OnMoveEnd. The list is rotated so the recycled lines
	/// come last.
	/// </summary>
	private void UpdateNewLine( int cnt )
	{
		Text txt = null;
		while( 0 < _lineTwList.Count )
		{
			// Kill(true) completes leftover tweens so positions land on their targets before the
			// new moves start.
			_lineTwList[ 0 ].Kill( true );
			_lineTwList.RemoveAt( 0 );
		}
		for( int i = 0; i < _txtList.Count; i++ )
		{
			txt = _txtList[ i ];
			if( cnt - 1 < i )
			{
				int num = cnt;
				float posY = LINE_HEIGHT * ( num );
				
				Tween tw = txt.rectTransform.DOLocalMoveY( posY, LINE_DURATION * num ).SetRelative();

				_lineTwList.Add( tw );
			}
			else
			{
				int idx = i + 1;
				float endY = LINE_HEIGHT * idx;
				
				int targetCnt = cnt - idx;
				float targetY = LINE_HEIGHT * targetCnt;
				
				
				Text tempTxt = txt;
				
				Sequence seq = DOTween.Sequence();
				seq.Append( tempTxt.rectTransform.DOLocalMoveY( endY, LINE_DURATION * idx ).SetRelative() );
				seq.AppendCallback
				(
					() =>
					{
						this.OnMoveEnd( tempTxt, targetCnt );
					}
				);
				
				seq = DOTween.Sequence();
				seq.AppendInterval( LINE_DURATION * ( idx - 1 ) );
				seq.Append( tempTxt.DOFade( 0, 0.016f ) );
				
				_lineTwList.Add( seq );
				
			}
		}
		
		for( int i = 0; i < cnt; i++ )
		{
			txt = _txtList[ 0 ];
			_txtList.Remove( txt );
			_txtList.Add( txt );
		}
		
		// Typing and NextMsg are held back until LINE_DURATION * cnt seconds have passed.
		_lineEnable = false;
		Sequence seq2 = DOTween.Sequence();
		seq2.AppendInterval( LINE_DURATION * cnt );
		seq2.AppendCallback
		(
			() =>
			{
				this.OnUpdateNewLineEnd();
			}
		);
	}
	private void OnUpdateNewLineEnd()
	{
		_lineEnable = true;
	}
}

public class RpgParagraph
{
	public string Value = string.Empty;
	public int Tag = 0;
}
