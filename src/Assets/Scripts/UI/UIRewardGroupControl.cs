/*
 * Moves this group up by _movePosY when the rest group is hidden and the video group is visible,
 * and back to its starting Y otherwise. The move happens at once or as a 0.2 s tween.
 */
using UnityEngine;
using DG.Tweening;

public class UIRewardGroupControl : MonoBehaviour
{
	[SerializeField]
	protected UIFadeControl _restFadeCtl;
	[SerializeField]
	protected UIFadeControl _videoFadeCtl;


	protected RectTransform _tf;
	protected float _basePosY;

	protected Tween _posTw;

	protected float _movePosY = 45.0f;

	protected void Start()
	{
		this._tf = this.GetComponent<RectTransform>();
		// UpdatePosition depends on the cached transform and base Y, so it must not run before
		// Start.
		this._basePosY = this._tf.anchoredPosition.y;
	}
	protected void OnDestroy()
	{
		if( this._posTw != null ) {
			this._posTw.Kill( false );
			this._posTw = null;
		}
	}

	public void UpdatePosition( bool isAnim )
	{
		// Killing the tween without completing it leaves the group where the old tween stopped,
		// and the new tween starts from there.
		if( this._posTw != null ) {
			this._posTw.Kill( false );
			this._posTw = null;
		}

		float posY = this._basePosY;
		if( this._restFadeCtl.Visible == false && this._videoFadeCtl.Visible == true ) { 
			posY = this._basePosY + this._movePosY;
		}

		if( isAnim ) {
			this._posTw = this._tf.DOAnchorPosY( posY, 0.2f );
		} else {
			this._tf.AnchoredPositionY( posY );
		}
	}
}
