/*
 * Drives a debug screen for the network, purchase and notice features. On start it subscribes to
 * NetworkManager purchase events and draws the screen from data cached in DataManager. It then
 * asks for an account refresh and redraws when the reply arrives. Returning from the background
 * repeats that refresh, while going to the background saves. Each button handler calls one
 * NetworkManager or store operation, then either redraws everything through UpdateView or writes
 * the raw result into the log text.
 */
using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;

using UnityEngine.Purchasing;

using UnityEngine.Purchasing.Extension;

public class NetworkTestControl : MonoBehaviour
{
	[SerializeField]
	protected Text						_accountTxt;
	[SerializeField]
	protected Text						_passTxt;
	[SerializeField]
	protected Text						_tokenTxt;
	[SerializeField]
	protected Text						_scoreTxt;
	[SerializeField]
	protected Text						_purTxt;
	[SerializeField]
	protected Text						_pur1PriceTxt;
	[SerializeField]
	protected Text                      _pur2PriceTxt;
	[SerializeField]
	protected Text		                _logTxt;

	//============================================================

	[SerializeField]
	private void Start()
	{
		// The manager is a singleton that outlives this component, so the handler is removed again
		// in OnDestroy.
		Singleton<NetworkManager>.Instance.OnCompletePurchase += OnManagerCompletePurchase;

        // Drawing first shows what is cached locally; the callback below redraws once the account
        // reply arrives, whatever its result.
        UpdateView();
		Singleton<NetworkManager>.Instance.UpdateAccount((NetworkResultEntity resultEt) => 
		{
			UpdateView();
		});
	}

	protected void OnDestroy()
	{
		Singleton<NetworkManager>.Instance.OnCompletePurchase -= OnManagerCompletePurchase;
	}

    protected void OnApplicationPause(bool pauseStatus)
    {
        NetworkData netDt = DataManager.Instance.Network;
        if (pauseStatus)
        {
            Debug.Log("バックグラウンドに移行しました。");
            // Saving before suspension keeps local changes if the process does not come back.
            DataManager.Instance.Save();
        }
        else
        {
            Debug.Log("バックグラウンドから復帰しました。");
            Singleton<NetworkManager>.Instance.UpdateAccount((NetworkResultEntity resultEt) =>
            {
                UpdateView();
            });
        }
    }

    //============================================================

    public void UpdateView()
    {
        DataManager dataMnr = DataManager.Instance;
        NetworkData dt = DataManager.Instance.Network;

		_accountTxt.text = dt.Account;
		_passTxt.text = dt.Pass;
		_tokenTxt.text = dt.SessionId;

		string txt = string.Empty;
		// Each currency line is the amount followed by PurchaseAmount in brackets, e.g. "gold: 120
		// (20)".
		txt += "gold: " + dataMnr.GoldAmount.Amount + " (" + dataMnr.GoldAmount.PurchaseAmount + ")\n";
		txt += "gem:  " + dataMnr.GemAmount.Amount + " (" + dataMnr.GemAmount.PurchaseAmount + ")\n\n";

        txt += "isUpgrade: " + (dataMnr.Game.IsUpgrade ? "true" : "false") + "\n";
		// 追加。
		txt += dt.Version + "\n";
		txt += dt.Account + " (" + dt.Name + ")\n";
		txt += dt.Status + "\n";

        // Each leaderboard line is Rank, RankTotal and Score, e.g. "3 /150 (4200)".
        LeaderboardData lbDt = dataMnr.Leaderboard.Get(LeaderboardId.Quest);
		txt += lbDt.Rank + " /" + lbDt.RankTotal;
		txt += " (" + lbDt.Score + ")\n";

		lbDt = dataMnr.Leaderboard.Get(LeaderboardId.Distance);
		txt += lbDt.Rank + " /" + lbDt.RankTotal;
		txt += " (" + lbDt.Score + ")\n";

		lbDt = dataMnr.Leaderboard.Get(LeaderboardId.Distance);
		txt += lbDt.Rank + " /" + lbDt.RankTotal;
		txt += " (" + lbDt.Score + ")\n\n";

		txt += "notice: " + dt.NoticeStatus.ToString() + " (gem: " + dt.NoticeGem.ToString() + ")\n";
        txt += dt.NoticeMsg + "\n\n";

		// Writes one indented line per recorded purchase, in list order; an empty list adds
		// nothing.
		for (int i = 0; i < dt.PurchaseList.Count; i++) {
			txt += "  " + dt.PurchaseList[i].ToString() + "\n";
		}
		_logTxt.text = txt;

		// IAPのデータ取得
		Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(dataMnr.ShopBuy.Get(ShopId.USE_TREASURE_1).StoreId);
		if (product != null)
		{
			_pur1PriceTxt.text = product.metadata.localizedPriceString;
		}
        product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(dataMnr.ShopBuy.Get(ShopId.PURCHASE_STARTER).StoreId);
		if (product != null)
		{
            _pur2PriceTxt.text = product.metadata.localizedPriceString;
		}
	}

	//============================================================

	public void OnSelfPost()
	{
	}

	public void OnLoginPost()
	{
	}

    public void OnCreateUser()
    {
		// The view is redrawn whatever the creation result, since the callback does not check it.
		Singleton<NetworkManager>.Instance.CreateUser((NetworkResultEntity obj) =>
		{
			UpdateView();
		});
    }

	public void OnGetUser()
	{
		Singleton<NetworkManager>.Instance.GetUser((NetworkResultEntity resultEt) => {
			// The session id field changes only on success, but any non-null result, failed or
			// not, is written to the log.
			if (resultEt != null && resultEt.IsSuccess)
			{
                NetworkData dt = DataManager.Instance.Network;
				_tokenTxt.text = dt.SessionId;
			}

			if (resultEt != null)
			{
				_logTxt.text = resultEt.ToString();
			}
		});
	}

    public void OnUpdateUser()
    {
        Singleton<NetworkManager>.Instance.UpdateUser((NetworkResultEntity resultEt) => {
            if (resultEt != null)
            {
                _logTxt.text = resultEt.ToString();
            }
		});
    }

	public void OnLeaderboardsPost()
	{
		Singleton<NetworkManager>.Instance.PostLeaderboards((NetworkResultEntity resultEt) =>
		{
			if (resultEt != null && resultEt.IsSuccess)
			{
				NetworkData dt = DataManager.Instance.Network;
			}

			if (resultEt != null)
			{
				_logTxt.text = resultEt.ToString();
			}
		});
	}

	//============================================================

	public void OnPurchase0()
	{
        DataManager dataMnr = DataManager.Instance;
		NetworkData dt = dataMnr.Network;
        // Records a purchase locally without going through the store, using the USE_TREASURE_1
        // shop id and whatever text is in _purTxt, then saves the network data and redraws.
        dt.AddPurchase(dataMnr.ShopBuy.Get(ShopId.USE_TREASURE_1).Id, _purTxt.text);
        dt.Save();
		UpdateView();
	}

    public void OnPurchase1()
    {
    }

    public void OnPurchase2()
    {
    }

	public void OnNotice()
	{
		// The granted gem count and message only reach the debug log; nothing on screen is
		// redrawn.
		Singleton<NetworkManager>.Instance.CompleteNotice((int gem, string msg) => {
            Debug.Log(gem + "GEMを獲得。\n" + msg);
		});
	}

    public void OnPurchaseStart()
    {
    }

	public void OnPurchaseStarter()
	{
		ShopData dt = DataManager.Instance.ShopBuy.Get(ShopId.PURCHASE_STARTER);
		Debug.Log("IAPButton.PurchaseProduct() with product ID: " + dt.StoreId);
		// Only starts the store purchase; nothing here waits for or handles its outcome.
		IAPButton.IAPButtonStoreManager.Instance.InitiatePurchase(dt.StoreId);
	}

	public void OnPurchaseGem1()
	{
		ShopData dt = DataManager.Instance.ShopBuy.Get(ShopId.USE_TREASURE_1);
		Debug.Log("IAPButton.PurchaseProduct() with product ID: " + dt.StoreId);
		IAPButton.IAPButtonStoreManager.Instance.InitiatePurchase(dt.StoreId);
	}

	public void OnPurchaseRestore()
	{
		IAPButton.IAPButtonStoreManager manager = IAPButton.IAPButtonStoreManager.Instance;
		// The callback ignores its success flag and shows the same restored message in every case.
		System.Action<bool> act = (bool isSuccess) => 
		{
			OSManager.Instance.ShowMessage(string.Empty, "データを復元しました。", "OK");
		};

		if (Application.platform == RuntimePlatform.WSAPlayerX86      
			 || Application.platform == RuntimePlatform.WSAPlayerX64       
			 || Application.platform == RuntimePlatform.WSAPlayerARM) 
		{
			// On Windows Store players the restore starts without a callback, so no message
			// appears from this path.
			var apple = manager.ExtensionProvider.GetExtension<IMicrosoftExtensions>();
			apple.RestoreTransactions();
		} 
		else if (Application.platform == RuntimePlatform.IPhonePlayer 
				 || Application.platform == RuntimePlatform.OSXPlayer       
				 || Application.platform == RuntimePlatform.tvOS) 
		{
			var apple = manager.ExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions(act);
		} 
		else if (Application.platform == RuntimePlatform.Android 
				 && StandardPurchasingModule.Instance().appStore == AppStore.SamsungApps) 
		{
			var samsung = manager.ExtensionProvider.GetExtension<ISamsungAppsExtensions>();
			samsung.RestoreTransactions(act);
		} 
		else if (Application.platform == RuntimePlatform.Android 
				 && StandardPurchasingModule.Instance().appStore == AppStore.CloudMoolah) 
		{
			var mi = manager.ExtensionProvider.GetExtension<IMoolahExtension>();
			// Cloud Moolah reports a state instead of a flag: any state other than RestoreFailed
			// or NotKnown counts as success.
			mi.RestoreTransactionID(restoreTransactionIDState =>
            {
                act(restoreTransactionIDState != RestoreTransactionIDState.RestoreFailed
                     && restoreTransactionIDState != RestoreTransactionIDState.NotKnown);
			});
		} 
		else 
		{
			// Other platforms get no restore at all; only log lines are written.
			Debug.LogWarning(Application.platform.ToString() + " is not a supported platform for the Codeless IAP restore button");
			Debug.Log("復元しました。");
		}
	}

	public void OnRestoreStart()
	{
	}

	public void OnPurchaseComplete(Product product)
	{
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
	}

	public void OnRestoreComplete()
	{
        Debug.Log("OnRestoreComplete");
	}

	//============================================================

	/// <summary>
	/// ネットワークマネージャから購入情報が送信されたら呼ばれる。
	/// </summary>
    protected void OnManagerCompletePurchase(NetworkPurchaseData dt)
    {
        // The purchase data is only logged; no redraw follows.
        Debug.Log(dt.ToString());
    }
}
