/*
 * Puts platform dialogs, store links, haptics and receipt checks behind one OSManager instance,
 * chosen on first use by Application.platform. Android gets an Android subclass, iPhone and macOS
 * players get an iOS subclass, and all other platforms get the base class. Each subclass turns a
 * Show call into a native popup and keeps the caller's callback in a field. On close it maps the
 * plugin's result enum onto DialogResult before invoking that callback. The base class only logs
 * or does nothing: its ShowMessage reports YES at once, while its ShowDialog and ShowRateDialog
 * never call back.
 */
using System;

using UnityEngine;
using UnityEngine.Purchasing.Security;

//============================================================
/// <summary>
/// Os管理。
/// </summary>
public class OSManager
{
    /// <summary>
    /// Common result codes for every dialog kind; CLOSED also covers plugin results that have no
    /// match.
    /// </summary>
    public enum DialogResult
    {
        YES,
        NO,
        RATED,   // レビュー
        REMIND,  // あとで
        DECLINED,// 拒否
        CLOSED,
    }

    /// <summary>
    /// Nested so it can reach OSManager's private constructor, which stops classes outside
    /// OSManager from deriving.
    /// </summary>
    protected class IosOSManager : OSManager
    {
        public IosOSManager()
        {
        }

        public override void OpenStore()
        {
            // Passes the app's built-in store id to OpenStore(string), which builds the store page
            // URL from it and opens it.
            OpenStore("1264142861");
        }

        public override void OpenStore(string appId)
        {
            string url = string.Format("https://itunes.apple.com/app/id{0}", appId);
            Application.OpenURL(url);
        }

        /// <summary>
        /// Holds only the latest ShowDialog callback; opening a second dialog before the first
        /// closes makes the first close call the second callback.
        /// </summary>
        protected System.Action<DialogResult> _dialogAct = (DialogResult result) => {};
        public override void ShowDialog(string title, string msg, string yes, string no, System.Action<DialogResult> action)
        {
            // A null action is replaced by a no-op, so the close handler always has something to
            // call.
            _dialogAct = action != null ? action : (DialogResult result) => {};

            IOSDialog di = IOSDialog.Create(title, msg, yes, no);
            di.OnComplete += OnDialogClose;
        }

        protected System.Action<DialogResult> _rateDialogAct = (DialogResult result) => {};
        public override void ShowRateDialog(string msg, string rate, string remind, string declined, System.Action<DialogResult> action)
        {
            // iOS 10.3からStoreKit経由のRate&Reviewに対応
            if (10.3f <= NativePlugin.GetOSVersion())
            {
                // From 10.3 on, e.g. a reported 11.2, the native rating request is used and RATED
                // is reported at once, since the caller is never told what the user chose; 10.2
                // falls to the popup below.
                NativePlugin.RequestReview();

                if (action != null)
                {
                    action(DialogResult.RATED);
                }
            }
            // iOS 10.3未満はそれまで通りに対応。
            else
            {
                // Older versions show the popup and keep this callback until OnRateDialogClose
                // runs.
                _rateDialogAct = action != null ? action : (DialogResult result) => {};

                IOSRateUsPopUp rup = IOSRateUsPopUp.Create(string.Empty, msg, rate, remind, declined);
                rup.OnComplete += OnRateDialogClose;
            }
        }

        protected System.Action<DialogResult> _msgAct = (DialogResult result) => {};
        public override void ShowMessage(string title, string msg, string ok, System.Action<DialogResult> action = null)
        {
            _msgAct = action != null ? action : (DialogResult result) => {};

            IOSMessage dia = IOSMessage.Create(title, msg, ok);
            dia.OnComplete += OnMessageClose;
        }

        /// <summary>
        /// Maps the iOS plugin result onto DialogResult; any value not listed becomes CLOSED.
        /// </summary>
        protected DialogResult GetDialogResult(IOSDialogResult result)
        {
            switch (result)
            {
            case IOSDialogResult.YES:      return DialogResult.YES;
            case IOSDialogResult.NO:       return DialogResult.NO;
            case IOSDialogResult.RATED:    return DialogResult.RATED;
            case IOSDialogResult.REMIND:   return DialogResult.REMIND;
            case IOSDialogResult.DECLINED: return DialogResult.DECLINED;
            }

            return DialogResult.CLOSED;
        }

        private void OnDialogClose(IOSDialogResult result)
        {
            if (_dialogAct != null)
            {
                DialogResult ret = GetDialogResult(result);
                _dialogAct(ret);
            }
        }

        private void OnRateDialogClose(IOSDialogResult result)
        {
            if (_rateDialogAct != null)
            {
                DialogResult ret = GetDialogResult(result);
                _rateDialogAct(ret);
            }
        }

        private void OnMessageClose()
        {
            if (_msgAct != null)
            {
                // A message box has a single button, so its close is always reported as CLOSED.
                _msgAct(DialogResult.CLOSED);
            }
        }

        public override void RunFeedback(FeedbackType type)
        {
            // Only the iOS subclass overrides haptics; the Android and base versions do nothing.
            NativePlugin.RunFeedback(type);
        }
    }

    //============================================================

    protected class AndroidOSManager : OSManager
    {
        public AndroidOSManager()
        {
        }

        public override void OpenStore()
        {
            OpenStore("jp.fenmerio.tapHammers");
        }

        public override void OpenStore(string appId)
        {
            string url = string.Format("https://play.google.com/store/apps/details?id={0}", appId);
            Application.OpenURL(url);
        }

        protected System.Action<DialogResult> _dialogAct = (DialogResult result) => {};
        protected		 	System.Action<DialogResult> _rateDialogAct = (DialogResult result) => { };

        public override void ShowDialog(string title, string msg, string yes, string no, System.Action<DialogResult> action)
        {
            // Unlike the iOS version, a null action is stored as is; the close handler checks for
            // null before calling.
            _dialogAct = action ;

            AndroidDialog di = AndroidDialog.Create(title, msg, yes, no);
            di.ActionComplete += OnDialogClose;
        }

        protected System.Action<DialogResult> _msgAct = (DialogResult result) => {};
        public override void ShowRateDialog(string msg, string rate, string remind, string declined, System.Action<DialogResult> action)
        {
            _rateDialogAct = action != null ? action : (DialogResult result) => { };

            // Empty strings fill the title and the third argument of the popup.
            AndroidRateUsPopUp rup = AndroidRateUsPopUp.Create(string.Empty, msg, string.Empty, rate, remind, declined);
            rup.ActionComplete += OnRateDialogClose;
        }

        public override void ShowMessage(string title, string msg, string ok, System.Action<DialogResult> action)
        {
            // Stored as is, possibly null; OnMessageClose checks before calling and, unlike iOS,
            // passes on the mapped button result.
            _msgAct = action;

            AndroidMessage dia = AndroidMessage.Create(title, msg, ok);
            dia.ActionComplete += OnMessageClose;
        }

        /// <summary>
        /// Same mapping as the iOS version, with CLOSED listed explicitly and also used for any
        /// value not listed.
        /// </summary>
        protected DialogResult GetDialogResult(AndroidDialogResult result)
        {
            switch (result)
            {
				case AndroidDialogResult.YES:      return DialogResult.YES;
				case AndroidDialogResult.NO:       return DialogResult.NO;
				case AndroidDialogResult.RATED:    return DialogResult.RATED;
				case AndroidDialogResult.REMIND:   return DialogResult.REMIND;
				case AndroidDialogResult.DECLINED: return DialogResult.DECLINED;
				case AndroidDialogResult.CLOSED:   return DialogResult.CLOSED;
            }

            return DialogResult.CLOSED;
        }

        private void OnDialogClose(AndroidDialogResult result)
        {
            if (_dialogAct != null)
            {
                DialogResult ret = GetDialogResult(result);
                _dialogAct(ret);
            }
        }

        private void OnRateDialogClose(AndroidDialogResult result)
        {
            if (_rateDialogAct != null)
            {
                DialogResult ret = GetDialogResult(result);
                _rateDialogAct(ret);
            }
        }

        private void OnMessageClose(AndroidDialogResult result)
        {
            if (_msgAct != null)
            {
                DialogResult ret = GetDialogResult(result);
                _msgAct(ret);
            }
        }
    }

    //============================================================

    private static OSManager _instance = null;

    private OSManager()
    {
    }

    public static OSManager Instance
    {
        get
        {
            // Created on first access and reused afterwards, so every caller shares the same
            // pending callbacks.
            if (_instance == null)
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        _instance = new AndroidOSManager();
                        break;

                    case RuntimePlatform.IPhonePlayer:
                    // macOS players share the iOS subclass and its native plugin calls.
                    case RuntimePlatform.OSXPlayer:
                        _instance = new IosOSManager();
                        break;

                    default:
                        // The editor and every other platform get the base class with its logging
                        // stubs.
                        _instance = new OSManager();
                        break;
                }
            }
            return _instance;
        }
    }

	public virtual void OpenStore(){}
	public virtual void OpenStore(string appId){}

    public virtual void ShowShare(string msg, string imagePath = "")
    {
		Debug.Log("OSManager.ShowShare: " + msg + "\n" + imagePath);
    }

	public virtual void ShowDialog(string title, string message, string yes, string no, System.Action<DialogResult> action){}
	public virtual void ShowRateDialog(string msg, string rate, string remind, string declined, System.Action<DialogResult> action){}
	/// <summary>
	/// The base message returns YES right away, e.g. in the editor, so flows that wait on it
	/// continue.
	/// </summary>
	public virtual void ShowMessage(string title, string msg, string ok = "OK", System.Action<DialogResult> action = null)
    {
		Debug.LogFormat("ShowMessage: title: {0}, msg: {1}, {2}", title, msg, ok);
        if (action != null)
        {
            action(DialogResult.YES);
        }
    }

	public virtual void ShowPreloader(){}
	public virtual void HidePreloader(){}

	public virtual void RunFeedback(FeedbackType type){}

	public virtual bool ValidateReceipt(string receipt)
	{
		// Starts as success and flips only when the validator throws IAPSecurityException.
		bool isSuccess = true;

        // 受け取ったレシートが正しい文字列かどうかをアプリ上で検証する。
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            // Validate throws on a receipt that fails parsing or signature checks, which skips the
            // log loop; other exception types are not caught and reach the caller.
            IPurchaseReceipt[] result = validator.Validate(receipt);
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log("recept result: " + productReceipt.productID + ", " + productReceipt.purchaseDate + ", " + productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException){
            Debug.Log("Invalid receipt, not unlocking content");
            isSuccess = false;
        }

		if (isSuccess)
        {
            Debug.Log("★レシート検証に成功しました。");
        }
        else
        {
            Debug.Log("★レシート検証に失敗しました。");
        }

        return isSuccess;
	}
}
