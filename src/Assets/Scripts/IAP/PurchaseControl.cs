/*
 * Wraps the codeless IAP listener to run purchases and restores and to grant shop rewards. Awake
 * subscribes OnComplete and OnFailed to the listener's events. StartPurchase stores a one-shot
 * callback and asks the store manager to buy. The store's result reaches OnComplete or OnFailed,
 * and each of them ends through RunOnComplete. On success, OnComplete checks the product and
 * receipt, grants the rewards, saves and backs up. RestorePurchase picks the store extension by
 * platform and reports through a separate one-shot callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class PurchaseControl : IAPListener {
	protected System.Action<bool> _onComplete = null;
	protected System.Action<bool> _onRestoreComplete = null;

	// Use this for initialization

	protected virtual void Awake() {
		onPurchaseComplete.AddListener( OnComplete );
		onPurchaseFailed.AddListener( OnFailed );
	}

	protected virtual void OnDestroy() {
		onPurchaseComplete.RemoveListener( OnComplete );
		onPurchaseFailed.RemoveListener( OnFailed );
	}

	/// <summary>
	/// Invokes the stored callback at most once, then clears it, so a later event without a pending
	/// purchase does nothing.
	/// </summary>
	protected void RunOnComplete( bool isSuccess ) {
		if( _onComplete != null ) {
			_onComplete( isSuccess );
			_onComplete = null;
		}
	}

	/// <summary>
	/// A null onComplete keeps any earlier callback. An unknown storeId fails at once without
	/// contacting the store.
	/// </summary>
	public void StartPurchase( string storeId, System.Action<bool> onComplete ) {
		if( onComplete != null ) {
			_onComplete = onComplete;
		}
		var iapsm = IAPButton.IAPButtonStoreManager.Instance;
		var product = iapsm.GetProduct( storeId );
		if( product != null ) {
			iapsm.InitiatePurchase( storeId );
		} else {
			RunOnComplete( false );
		}
	}

	public void RestorePurchase( System.Action<bool> onComplete ) {
		if( onComplete != null ) {
			_onRestoreComplete = onComplete;
		}
		var iapsm = IAPButton.IAPButtonStoreManager.Instance;
		// Shows the restored message whatever isSuccess is, then runs and clears the restore
		// callback.
		System.Action<bool> act = ( isSuccess ) => {
			// 復元完了
			OSManager.Instance.ShowMessage( string.Empty, "データを復元しました。", "OK" );
			if( _onRestoreComplete != null ) {
				_onRestoreComplete( isSuccess );
				_onRestoreComplete = null;
			}
		};
		// The Microsoft branch does not pass act, so nothing here runs _onRestoreComplete on that
		// platform.
		if( Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerARM ) {
			// MicrosoftStore
			iapsm.ExtensionProvider.GetExtension<IMicrosoftExtensions>().RestoreTransactions();
		} else if( Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS ) {
			// AppStore
			iapsm.ExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions( act );
		} else if( Application.platform == RuntimePlatform.Android && StandardPurchasingModule.Instance().appStore == AppStore.SamsungApps ) {
			// Samsungストア
			iapsm.ExtensionProvider.GetExtension<ISamsungAppsExtensions>().RestoreTransactions( act );
		} else if( Application.platform == RuntimePlatform.Android && StandardPurchasingModule.Instance().appStore == AppStore.CloudMoolah ) {
			// CloudMoolah
			iapsm.ExtensionProvider.GetExtension<IMoolahExtension>().RestoreTransactionID( ( restoreTransactionIDState ) => {
				// Any restore state other than RestoreFailed or NotKnown counts as success.
				act( restoreTransactionIDState != RestoreTransactionIDState.RestoreFailed && restoreTransactionIDState != RestoreTransactionIDState.NotKnown );
			} );
		} else {
			Debug.LogWarning( Application.platform.ToString() + " is not a supported platform for the Codeless IAP restore button" );
			// Unsupported platforms log a warning and report success.
			act( true );
		}
	} 

	/// <summary>
	/// Fails with a message if no shop entry matches the product id or if OSManager rejects the
	/// receipt. Otherwise it grants rewards and reports true.
	/// </summary>
	protected void OnComplete( Product product ) {
		Debug.Log( "OnPurchaseComplete: " + product.definition.id + ", " + product.definition.storeSpecificId + ", " + product.availableToPurchase );
		var dm = DataManager.Instance;
		var networkData = dm.Network;
		var shopData = dm.ShopBuy.GetByStoreId( product.definition.id );
		if( shopData == null ) {
			var msg = string.Format( "「{0}」が存在しなかったため、処理に失敗しました。", product.definition.id );
			OSManager.Instance.ShowMessage( string.Empty, msg, "OK" );
			RunOnComplete( false );
		} else if( OSManager.Instance.ValidateReceipt( product.receipt ) == false ) {
			// レシートの検証に失敗
			// 不正扱い 
			var msg = string.Format( "データが不正だったため、処理に失敗しました。" );
			OSManager.Instance.ShowMessage( string.Empty, msg, "OK" );
			RunOnComplete( false );
		} else {
			bool bSucc = true;
			// For PURCHASE_STARTER, success depends on ReleaseUpgrade, and consumePurchase is set
			// to false. Every other product sets it to true.
			switch( (ShopId)shopData.Id ) {
			case ShopId.PURCHASE_STARTER:
				bSucc = dm.Game.ReleaseUpgrade();
				consumePurchase = false;
				break;
			default:
				consumePurchase = true;
				break;
			}
			// Rewards are granted, saved and backed up only when bSucc is true. The callback below
			// still receives true when ReleaseUpgrade returns false.
			if( bSucc == true ) {
				// 報酬を付与
				for( int i = 0; i < shopData.RewardList.Count; i++ ) {
					dm.ReceiveReward( shopData.RewardList[ i ] );
				}

				dm.Save();
				dm.Backup();
			}

			if( bSucc == true ) {
				// 購入しました。
				var msg = string.Format( "「{0}」が反映されました。", shopData.Name );
				OSManager.Instance.ShowMessage( string.Empty, msg, "OK" );
			}
			RunOnComplete( true );
		}
	}

	protected void OnFailed( Product product, PurchaseFailureReason reason ) {
		Debug.Log( "OnPurchaseFailed (" + product + ", " + reason + ")");
		// The failure reason is appended after the localized text.
		var msg = string.Format( Utils.Localize( "課金処理に失敗しました。\n" ) + reason );
		OSManager.Instance.ShowMessage( string.Empty, msg, "OK" );
		RunOnComplete( false );
	}
}
