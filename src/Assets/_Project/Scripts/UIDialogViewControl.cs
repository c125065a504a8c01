/*
 * Shows and hides a dialog with an optional fading background and an optional sliding frame,
 * switching its own CanvasGroup alpha and raycast blocking. Awake sets the frame's shown and
 * hidden positions, and Hide ends by passing _isCloseFlg to the callback given to Show.
 */
using System;
using UnityEngine;
using DG.Tweening;

using UnityEngine.EventSystems;

[RequireComponent(typeof(CanvasGroup))]
public class UIDialogViewControl : MonoBehaviour
{
	[SerializeField]
	protected UIFadeControl _frameCtl;
	[SerializeField]
	protected CanvasGroup _bgGrp;
	[Space(10)]
	protected RectTransform _tf;
	protected CanvasGroup _grp;
	protected bool _isCloseFlg = false;

	protected Action<bool> _onClose = null;

	public bool Visible{get;protected set;}

	protected virtual void Awake()
	{
		_tf = GetComponent<RectTransform>();
		_grp = GetComponent<CanvasGroup>();

		if(_frameCtl != null){
			Vector2 a = _frameCtl.RectTransform.anchoredPosition;
			// The frame's current position is its shown position, and the hidden one sits a dialog
			// height lower: a 600-tall dialog with the frame at (0,50) gives (0,-550).
			_frameCtl.PositionIn = a;
			_frameCtl.PositionOut = new Vector2(_frameCtl.PositionIn.x, _frameCtl.PositionIn.y - _tf.rect.height);
			_frameCtl.Hide();
		}

		RectTransform rt = GetComponent<RectTransform>();
		rt.anchoredPosition = Vector2.zero;
	}


	protected virtual void Start()
	{
		SetVisible(false);
	}

	protected virtual void OnDestroy()
	{
		
	}

	protected virtual void Update()
	{
		
	}


	protected virtual void SetVisible(bool isVisible)
	{
		_grp.alpha = (isVisible ? 1 : 0);
		_grp.blocksRaycasts = isVisible;

		Visible = isVisible;
	}


	public virtual void Show(bool isAnim, Action<bool> onClose = null)
	{
		// Reset on each Show so the callback reports false unless set before Hide.
		_isCloseFlg = false;
		_onClose = onClose;

		SetVisible(true);

		// Draws over sibling dialogs.
		this.transform.SetAsLastSibling();


		if(isAnim){
			if(_bgGrp != null){
				_bgGrp.DOFade(1.0f, 0.2f);
			}
		}else{
			if(_bgGrp != null){
				_bgGrp.alpha = 1.0f;
			}
		}

		if(_frameCtl != null){
			_frameCtl.Show(isAnim);
		}
	}

	public virtual void Hide(bool isAnim)
	{
		if(isAnim){
			if(_bgGrp != null){
				_bgGrp.DOFade(0.0f, 0.2f);
			}
		}else{
			if(_bgGrp != null){
				_bgGrp.alpha = 0.0f;
			}
		}

		if(_frameCtl != null){
			// Hiding the dialog and notifying the caller wait for the frame's completion callback.
			_frameCtl.Hide(isAnim, () =>
				{
					SetVisible(false);
					if(_onClose != null){
						_onClose(_isCloseFlg);
					}
				}
			);
		}else{
			SetVisible(false);
			if(_onClose != null){
				_onClose(_isCloseFlg);
			}
		}
	} 


	protected void OnReward(RewardEntity et)
	{

	}

}
