/*
 * Shows the terms screen: after a short delay it opens the policy text as an alert with an agree
 * button. On agreement it records PolicyId 1, saves, fades, and loads the scenario scene.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using TMPro;

using DG.Tweening;

//============================================================
/// <summary>
/// 使用規約シーン。
/// </summary>
public class PolicyUIControl : BaseUIControl
{
	[SerializeField]
	protected UIFadeViewControl			_fadeCtl;

	[SerializeField]
	protected UIMessageDialogViewControl _msgCtl;

	/// <summary>
	/// Set after the first answer, so repeated callbacks cannot save or load the scene twice.
	/// </summary>
	protected bool						_isMoveScece = false;

	//============================================================

	private void Start()
	{
		_fadeCtl.FadeIn(false);

		List<MsgEntity> msgList = PolicyMaster.GetList();

		DOVirtual.DelayedCall(0.1f, () => 
		{
			_msgCtl.ShowAlert(msgList, (bool isYes) => 
			{
				if (!_isMoveScece)
				{
					DataManager.Instance.Game.PolicyId = 1;
					DataManager.Instance.Save();

					_fadeCtl.FadeIn(true, () => {

						// シナリオシーンへ。
						SceneManager.LoadScene("ScenarioScene");
					});
				}
				_isMoveScece = true;
			}, "同意する");

			// Moving the fade view to the last sibling draws it above the dialog.
			_fadeCtl.transform.SetAsLastSibling();
			_fadeCtl.FadeOut(true);
		});
	}
}
