/*
 * Shows one quest card. UpdateView picks a quest serial (current, next or previous) from the quest
 * data. It hides the card by alpha when there is no detail or when the card would repeat the
 * current quest; otherwise it loads the icon, serial text and boss mark. Move places the card at
 * an x position with the scale and cover shade for its role, either at once or through DOTween.
 * Awake caches the components both methods use, so neither may run before it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.CanvasGroup))]
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class QuestInfoControl : MonoBehaviour {
	#region - Constants -

	public const string FMT_QUEST_INFO = "Textures/UI/ui_quest_info_{0:00}";

	#endregion // Constants

	#region - Fields -

	[SerializeField]
	protected Text _infoTxt = null;
	[SerializeField]
	protected Image _bossImg = null;
	[SerializeField]
	protected Image _coverImg = null;

	protected Image _questImg = null;

	protected CanvasGroup _grp = null;
	protected RectTransform _tf = null;

	protected QuestInfoStatus _status = QuestInfoStatus.NONE;

	#endregion // Fields

	#region - Properties -

	public int Serial { get; protected set; }

	#endregion // Properties


	// # MonoBehaviour methods.
	private void Awake() {
		this.Serial = 0;
		_grp = this.GetComponent<CanvasGroup>();
		_tf = this.GetComponent<RectTransform>();
		_questImg = this.GetComponent<Image>();

	}

	// # Public methods.
	public void UpdateView(QuestInfoStatus status) {
		var  questCtl = DataManager.Instance.Quest;
		_status = status;

		_grp.alpha = 1f;
		var  currSerial = 0;
		var  isVisible = true;

		switch (_status) {
		case QuestInfoStatus.CURRENT:
			currSerial = questCtl.CurrentSerial.Value;
			break;
		case QuestInfoStatus.NEXT:
			currSerial = questCtl.GetNextSerial();
			// A next or previous serial equal to the current one would duplicate the current card,
			// so the card is hidden.
			isVisible = questCtl.CurrentSerial.Value != currSerial;
			break;
		case QuestInfoStatus.PREV:
			currSerial = questCtl.GetPrevSerial();
			isVisible = questCtl.CurrentSerial.Value != currSerial;;
			break;
		}

		this.Serial = currSerial;

		var  detailData = DataManager.Instance.Quest.GetDetail(this.Serial);
		if (detailData == null || !isVisible) {
			_grp.alpha = 0f;
			return;
		}

		// QuestId fills the two-digit slot in the path; for example, 3 gives ui_quest_info_03.
		var  path = string.Format(FMT_QUEST_INFO, detailData.QuestId);
		var  tex = Resources.Load<Texture2D>(path);

		Utils.UI.LoadImage(_questImg, tex,
			 new Rect(0f, 0f, 120f, 120f)
		);

		_infoTxt.text = this.Serial.ToString();
		_bossImg.enabled = detailData.IsBoss;
	}

	public void Move(QuestInfoType type, float x, bool isAnim) {
		const float SPEED = 0.5f;
		var  coverCol = _coverImg.color;
		// Cards that aren't MAIN are darkened by a cover at 70% opacity.
		coverCol.a = (type != QuestInfoType.MAIN) ? 0.7f : 0f;
		_coverImg.color = coverCol;

		var  mainScale = 1f;
		switch (type) {
		case QuestInfoType.MAIN:
			mainScale = 1.0f;
			break;
		case QuestInfoType.SUB:
			mainScale = 0.75f;
			break;
		case QuestInfoType.NONE:
			mainScale = 0.0f;
			break;
		}
		var  scale = new Vector3(mainScale, mainScale, 1f);

		var  pos = _tf.localPosition;
		pos.x = x;

		if (isAnim) {
			_coverImg.DOColor(coverCol, SPEED);
			_tf.DOLocalMoveX(pos.x, SPEED);

			if (type == QuestInfoType.MAIN) {
				var  sq = DOTween.Sequence();
				// The main card overshoots by 0.1 scale for 60% of the time and settles in the
				// remaining 40%: 0.3 s, then 0.2 s.
				sq.Append(_tf.DOScale(scale + new Vector3(0.1f, 0.1f, 0f), (SPEED * 0.6f)));
				sq.Append(_tf.DOScale(scale, (SPEED * 0.4f)));			
			} else {
				_tf.DOScale(scale, SPEED);
			}
		} else {
			_coverImg.color = coverCol;
			_tf.localPosition = pos;
			_tf.localScale = new Vector3(mainScale, mainScale, SPEED);
		}
	}
}
