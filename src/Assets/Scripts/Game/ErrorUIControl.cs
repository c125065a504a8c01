/*
 * Runs the error screen shown for a suspended account or an outdated version. Start shows the
 * matching message after a short delay and, at the same time, asks the server to refresh the
 * account. Each refresh, including the one on every return from background, calls MoveScene.
 * MoveScene loads the game scene only once the account is valid and the version is current, and at
 * most once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ErrorUIControl : MonoBehaviour
{
	[SerializeField]
	protected UIFadeViewControl _fadeCtl;
	[SerializeField]
	protected UIMessageDialogViewControl _msgCtl;
	
	protected bool _isMoveScece = false;
	
//--------------------

	void Start()
	{
		NetworkData _nwd = DataManager.Instance.Network;

		bool isNewVer = false; // フラグでPopupの結果処理を分ける場合。

		// メッセージ仕上げ
		string msg = string.Empty;
		// A suspended account takes precedence over a new version, and when neither condition
		// holds the message stays empty.
		if( !_nwd.IsAccountValid ) {
			msg += ClassEx.Color( "本アカウントは利用停止となりました。\n\n", Constants.CLR_ERR );
			msg += "不正行為、迷惑行為など利用規約の禁止事項を行った可能性があります。";
			msg += "事実と異なる場合は、お手数ですがIDを添えてサポートへお問い合わせください。\n";
			msg += string.Format( "{0}\n", DataManager.Instance.Network.GetAccountString() );
			msg += "\nfenmerio support";
		} else if( _nwd.IsNewVersion ) {
			msg += "新しいバージョンがリリースされました。\n";
			msg += "アプリストアにて最新版のダウンロードをお願いします。";
			isNewVer = true;
		}

		_fadeCtl.FadeIn( false, null );

		_msgCtl.IsAutoClose = false;
		// The alert appears 0.1 s later regardless of time scale and does not close itself, and OK
		// opens the store only in the new-version case.
		DG.Tweening.DOVirtual.DelayedCall( 0.1f, delegate() {
			_msgCtl.ShowAlert( msg, delegate( bool isYes ) {
				if( isNewVer ) {
					// ストア動線
					OSManager.Instance.OpenStore();
				}
			}, "OK" );
			_fadeCtl.transform.SetAsLastSibling();
			_fadeCtl.FadeOut( true, null );
		}, true );

		// アカウントとバージョンの状態をサーバに問い合わせ、結果で処理を分ける
		UpdateServerData();
	}
	
	protected void OnApplicationPause( bool pauseStatus )
	{
		if( !pauseStatus ) {
			Debug.Log( "バックグラウンドから復帰しました。" );
			UpdateServerData();
		}
	}
	
	protected void UpdateServerData()
	{
		NetworkManager.Instance.UpdateAccount( delegate( NetworkResultEntity resultEt ) {
				MoveScene();
		});
	}
	
	protected void MoveScene()
	{
		NetworkData _nwd = DataManager.Instance.Network;
		if( !_nwd.IsAccountValid ) {
			return;
		}
		if( _nwd.IsNewVersion ) {
			return;
		}

		if( !_isMoveScece ) {
			_fadeCtl.FadeIn( true, delegate() {
				SceneManager.LoadScene( "GameScene" );
			} );
		}

		_isMoveScece = true;
	}
}
