/*
 * Keeps three quest cards in a list (left, middle, right) plus one spare card, and rotates them
 * when the player moves between quests. Init reads the last move direction, animates the cards,
 * brings the spare in on the far side and recycles the card that drops off as the new spare.
 * InitView lays out all cards without animation. Both methods end by refreshing the repeat icon.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestInfoGroupControl : MonoBehaviour {
	#region - Constants -

	protected const float QUEST_INFO_X = 30f;

	#endregion // Constants

	#region - Fields -

	[SerializeField]
	protected QuestInfoControl _readyQuestInfoCtl = null;
	[SerializeField]
	protected Image _repeatImg = null;

	[SerializeField]
	protected List<QuestInfoControl>	_questInfoCtlList
		= new List<QuestInfoControl>();
	#endregion // Fields

	// # MonoBehaviour methods.
	protected void Start() {
		this.SetRepeatVisible(false, false);
	}

	private void Update() {}

	// # Public methods.
	public void Init() {
		var  dataMgr = DataManager.Instance;
		var  quest = dataMgr.Quest;
		var  game = dataMgr.Game;
		var  status = quest.LastMoveStatus;

		// If the middle card already shows the current quest, the cards are treated as not moved.
		if (dataMgr.Quest.CurrentSerial.Value == _questInfoCtlList[1].Serial) {
			status = QuestMoveStatus.NONE;
		}

		switch (status) {
		case QuestMoveStatus.NEXT:
			// Moving forward, the left card shrinks away, the middle card becomes the left SUB
			// card and the right card becomes MAIN; the sibling order puts MAIN on top.
			_questInfoCtlList[0].Move(QuestInfoType.NONE, -(QUEST_INFO_X), true);
			_questInfoCtlList[1].Move(QuestInfoType.SUB, -(QUEST_INFO_X), true);
			_questInfoCtlList[2].Move(QuestInfoType.MAIN, 0f, true);
			_questInfoCtlList[2].transform.SetAsLastSibling();

			_readyQuestInfoCtl.UpdateView(QuestInfoStatus.NEXT);
			// The spare is set to scale zero at the right without animation and then grown into a
			// SUB card, so it appears there.
			_readyQuestInfoCtl.Move(QuestInfoType.NONE, (QUEST_INFO_X), false);
			_readyQuestInfoCtl.Move(QuestInfoType.SUB, (QUEST_INFO_X), true);

			// Rotation: the spare is appended and the old first card becomes the spare, so the
			// list keeps three entries.
			_questInfoCtlList.Add(_readyQuestInfoCtl);
			_readyQuestInfoCtl = _questInfoCtlList[0];
			_questInfoCtlList.RemoveAt(0);
			break;
		case QuestMoveStatus.PREV:
			_questInfoCtlList[0].Move(QuestInfoType.MAIN, 0f, true);
			_questInfoCtlList[0].transform.SetAsLastSibling();
			_questInfoCtlList[1].Move(QuestInfoType.SUB, (QUEST_INFO_X), true);
			_questInfoCtlList[2].Move(QuestInfoType.NONE, (QUEST_INFO_X), true);

			// The old middle card now sits on the right, so it is refreshed to show the next
			// quest.
			_questInfoCtlList[1].UpdateView(QuestInfoStatus.NEXT);

			_readyQuestInfoCtl.UpdateView(QuestInfoStatus.PREV);
			_readyQuestInfoCtl.Move(QuestInfoType.NONE, -(QUEST_INFO_X), false);
			_readyQuestInfoCtl.Move(QuestInfoType.SUB, -(QUEST_INFO_X), true);

			_questInfoCtlList.Insert(0, _readyQuestInfoCtl);
			_readyQuestInfoCtl = _questInfoCtlList[_questInfoCtlList.Count - 1];
			_questInfoCtlList.RemoveAt(_questInfoCtlList.Count - 1);
			break;
		case QuestMoveStatus.NONE:
			_questInfoCtlList[1].Move(QuestInfoType.MAIN, 0f, true);
			_questInfoCtlList[1].transform.SetAsLastSibling();
			break;
		}
		this.UpdateView();
	}

	public void InitView() {
		_questInfoCtlList[0].UpdateView(QuestInfoStatus.PREV);
		_questInfoCtlList[0].Move(QuestInfoType.SUB, -(QUEST_INFO_X), false);

		_questInfoCtlList[1].UpdateView(QuestInfoStatus.CURRENT);
		_questInfoCtlList[1].Move(QuestInfoType.MAIN, 0f, false);
		_questInfoCtlList[1].transform.SetAsLastSibling();

		_questInfoCtlList[2].UpdateView(QuestInfoStatus.NEXT);
		_questInfoCtlList[2].Move(QuestInfoType.SUB, (QUEST_INFO_X), false);

		_readyQuestInfoCtl.Move(QuestInfoType.NONE, 0f, false);
		
		this.UpdateView();
	}

	public void UpdateView() {
		var  questCtl = DataManager.Instance.Quest;

		// The repeat icon goes last among its siblings so that it draws over the cards, which
		// reorder themselves with SetAsLastSibling.
		_repeatImg.transform.SetAsLastSibling();
		this.SetRepeatVisible(questCtl.IsQuestRepeat, false);
	}

	// # Protected methods.
	protected void	SetRepeatVisible(bool visible, bool isAnim) {
		_repeatImg.enabled = visible;
	}
}
