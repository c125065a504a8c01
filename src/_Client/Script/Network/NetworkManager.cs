/*
 * Talks to the game server for account, clock, notice, leaderboard and purchase data, and writes
 * the results into `DataManager` save data. Each call builds a `ParamEntity` list, adds a `hash`
 * of the values plus the app identifier and a salt, and sends it as a form or query string through
 * `GetRequest`. `GetRequest` runs the request coroutine without a `MonoBehaviour`, polling it from
 * a looping DOTween sequence and handing a `NetworkResultEntity` to the caller's callback. Notices
 * and purchases move through numbered statuses that are saved at each step, so an interrupted flow
 * can resume from where it stopped. `UpdateAccount` and `GetRestReward` are the timed entry points
 * that decide when server calls are made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;

/// <summary>
/// Network manager.
/// </summary>
public class NetworkManager : Singleton<NetworkManager>
{
    protected const string TABLE_STATUS = "status";

    /// <summary>
    /// Both timestamps start at `default(DateTime)`, so the first elapsed-time check sees a huge
    /// gap and lets the first request through at once.
    /// </summary>
    protected DateTime _lastAccessDate = default(DateTime);
    protected DateTime _lastLeaderoardsDate = default(DateTime);
    /// <summary>
    /// Intervals are in seconds. The margin is subtracted before comparing, so a check made a
    /// little early still passes; with 600 and 10, any gap of 590 seconds or more counts.
    /// </summary>
    protected float INTERVAL_ACCOUNT = 600;
    protected float INTERVAL_USER = 1200;
    protected float INTERVAL_LEADERBOARDS = 600;
    protected float INTERVAL_MARGIN = 10;

    protected Tween _startTw = null;

    /// <summary>
    /// 認証後の通知.
    /// </summary>
    public System.Action<NetworkPurchaseData> OnCompletePurchase = (obj) => { };

    /// <summary>
    /// The constructor is protected, so instances come through `Singleton&lt;NetworkManager&gt;`.
    /// </summary>
    protected NetworkManager(){}
    ~NetworkManager(){
        if (_startTw != null) {
            _startTw.Kill();
            _startTw = null;
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void UpdateAccount(System.Action<NetworkResultEntity> callback)
    {
        // Without a stored account it creates one and then fetches it; with an account it posts
        // user stats at most once per half-hour slot. `callback` is only called when a request is
        // actually sent.
        NetworkData netDt = DataManager.Instance.Network;

        DateTime now = DateTime.UtcNow;
        TimeSpan date = now - _lastAccessDate;
        long sec = date.Ticks.GetNsecToSec();
        Debug.Log("アクセス: "+sec+"sec経過");

        float nextSec = INTERVAL_MARGIN;
		if (!netDt.IsAccount) {
		    // On the first call `sec` is measured from `default(DateTime)`, far above 590, so the
		    // account is created right away.
		    if ((INTERVAL_ACCOUNT - INTERVAL_MARGIN) <= sec) {
		        // `GetUser` is chained only after a successful create, because it needs the
		        // account and pass that `CreateUser` stores.
		        CreateUser((resultEt) => {
		            if (resultEt.IsSuccess) {
		                GetUser((resultEt2) => {
		                    callback(resultEt2);
		                });
		            } else {
		                callback(resultEt);
		            }
		        });
		        nextSec = INTERVAL_ACCOUNT;
		        // The access time is stamped when the request is sent, not when it answers, so a
		        // second call during the request is held off by the interval.
		        _lastAccessDate = DateTime.UtcNow;
		    } else {
		        nextSec = Mathf.Max(INTERVAL_ACCOUNT - sec, INTERVAL_MARGIN);
		    }
        } else {
			// Rounds up to the next half-hour mark after the last access. Last access 10:17:40
			// gives 10:47:40, minus 17 minutes gives 10:30:40; last access 10:45 gives 11:15,
			// minus 15 gives 11:00.
			DateTime nextDate = _lastAccessDate.AddMinutes(30);
			nextDate = nextDate.AddMinutes(-(nextDate.Minute % 30));
			TimeSpan nextindate = now - nextDate;
			long nextsec = nextindate.Ticks.GetNsecToSec();
			Debug.LogFormat("次回アクセス: {0} 残り{1}sec", nextDate.ToString(), nextsec);

			// `nextsec` is positive once the current time is past that mark.
			if (0 < nextsec) {
				UpdateUser((resultEt) => {
		            callback(resultEt);
		        });
		        nextSec = INTERVAL_USER;
		        _lastAccessDate = DateTime.UtcNow;
		    } else {
		        nextSec = Mathf.Max(INTERVAL_USER - sec, INTERVAL_MARGIN);
		    }
        }
    }


    #region Common
    
	/// <summary>
	/// パラメーター取得 文字列.
	/// </summary>
	/// <returns>パラメーター 文字列.</returns>
	/// <param name="list">リスト</param>
	protected string GetParamString(List<ParamEntity> list)
	{
        // Joins the entries as `name=value` pairs with `&` and puts `?` in front. An empty list
        // gives an empty string, so the URL is left unchanged. Values are used exactly as
        // `ParamEntity.ToString` renders them.
        string value = string.Empty;
        for (int i = 0; i < list.Count; i++) {
            if (0 < value.Length) {
                value += "&";
            }
            value += list[i].ToString();
        }
        if (0 < value.Length) {
            value = "?" + value;
        }
        return value;
	}

    /// <summary>
    /// ハッシュ値取得
    /// </summary>
    /// <returns></returns>
    /// <param name="str">文字列.</param>
    public static string GetHash(string str)
    {
        // The string is extended with the app identifier and a fixed salt before `GetShaHash`. The
        // method is static so the JSON entities can check response hashes with the same rule.
        string pkgName = Application.identifier;
        string hash = (str + pkgName + "YOUR_HASH_SALT").GetShaHash();
        return hash;
    }

    /// <summary>
    /// ハッシュ値取得
    /// </summary>
    /// <returns></returns>
    /// <param name="list">リスト</param>
    protected string GetHash(List<ParamEntity> list)
    {
        // Only the values are joined, with no names or separators and in list order. For user "a"
        // and pass "b" the input is "ab", so reordering the `Add` calls changes the hash.
        string str = string.Empty;
        for (int i = 0; i < list.Count; i++) {
            str += list[i].Value;
        }
        return GetHash(str);
    }

    /// <summary>
    /// パラメーターリストを作成.
    /// </summary>
    /// <returns>パラメーターリスト</returns>
    /// <param name="isLogin">ログインが必要な場合は true.</param>
    protected List<ParamEntity> CreateParamList(bool isLogin)
    {
        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

        List<ParamEntity> list = new List<ParamEntity>();
        // `user` and `pass` are added only when login is requested and an account exists;
        // otherwise the list starts empty.
        if (isLogin) {
            if (netDt.IsAccount) {
                list.Add(ParamEntity.Create("user", netDt.Account));
                list.Add(ParamEntity.Create("pass", netDt.Pass));
            }
        }
        return list;
    }

    /// <summary>
    /// 通信メソッドにパラメーターを設定.
    /// </summary>
    /// <param name="form">フォーム</param>
    /// <param name="list">リスト</param>
    protected void SetParam(WWWForm form, List<ParamEntity> list)
    {
        // Every entry becomes a form field under its own name, including the `hash` entry added
        // last.
        for (int i = 0; i < list.Count; ++i) {
            form.AddField(list[i].Name, list[i].Value);
        }
    }

	/// <summary>
	/// リクエスト実行.
	/// </summary>
	/// <param name="req">リクエスト情報.</param>
	/// <param name="callback">結果ハンドラー</param>
	protected void GetRequest(UnityWebRequest req, System.Action<NetworkResultEntity> callback)
    {
        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

		// 定期的に実行
		IEnumerator enumerator = OnGetRequest(req, callback);
		// The first `MoveNext` sends the request and stops at the `WaitWhile` yield.
		enumerator.MoveNext ();

		// 実行できるかチェック
		Sequence seq = DOTween.Sequence ();
		// The sequence repeats every 0.1 seconds with no loop limit, and stops only through the
		// `Kill` below.
		seq.SetLoops (-1);
		seq.AppendInterval (0.1f);
		seq.AppendCallback (() => {
			bool isNext = true;
			// A yielded `CustomYieldInstruction` such as `WaitWhile` re-checks its condition
			// through `keepWaiting`. Other yielded values are stepped past on the next tick.
			if (enumerator.Current is CustomYieldInstruction) {
				CustomYieldInstruction crt = enumerator.Current as CustomYieldInstruction;
				if (crt.keepWaiting) {
					isNext = false;
				}
			}

			if (isNext) {
				// When the coroutine ends after invoking the callback, `MoveNext` returns false
				// and the sequence is killed without completing.
				if (!enumerator.MoveNext ()) {
					seq.Kill (false);
				}
			}
		});
    }

	protected IEnumerator OnGetRequest(UnityWebRequest req, System.Action<NetworkResultEntity> callback)
	{
		// `SendWebRequest` starts the transfer; the coroutine then waits until the operation
		// reports done.
		UnityWebRequestAsyncOperation ope = req.SendWebRequest ();

		yield return new WaitWhile (()=>{
			return !ope.isDone;
		});

		// A network-level error yields code -1 with the error text. Any other outcome, including
		// HTTP error codes, passes the response code and body text on.
		if (req.isNetworkError) {
			callback (NetworkResultEntity.Create(-1, req.error));
		}
		else {
			string result = req.downloadHandler.text;
			callback (NetworkResultEntity.Create (req.responseCode, result));
		}
	}
    #endregion

    #region Common：Utc Date

    /// <summary>
    /// 報酬獲得.
    /// </summary>
    public void GetRestReward(System.Action<bool> onComplete)
    {
		// Adds offline reward seconds measured since the last close time, checking the device
		// clock against server time at most about once an hour. `onComplete` receives whether any
		// close seconds are stored.
		DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

        DateTime nowDate = DateTime.UtcNow;
        System.Action compAct = () => {
			if (onComplete != null) {
                onComplete (0 < dataMgr.Game.CloseSec);
			}
		};

		bool isNeedServerDate = false;
		bool isFirst = false;
        if (netDt.IsUtcDate) {
            // 前回のサーバー日時取得から一時間以上経過している場合は、サーバーからの取得を試みる
            TimeSpan netspan = nowDate - netDt.UtcDate;
            long netsec = netspan.Ticks.GetNsecToSec();
            Debug.Log("前回取得したサーバー日時との差分: " + netsec + "sec " + nowDate + ", " + netDt.UtcDate);

            // A stored server time an hour or more old forces a new server check before any reward
            // is given.
            if (3600 <= netsec) {
				isNeedServerDate = true;
            } else {
                // 報酬計算
                // 前回締め処理実行からの時間計算
                long rewardsec = GetRewardSec(nowDate, netDt.CloseUtcDate);
                // Example: close time 12:00 and device time 12:25 gives 1500 seconds added, and
                // the close time moves to now so they are not counted again.
                if (0 < rewardsec) {
                    dataMgr.Game.AddCloseSec(rewardsec);
                    // 報酬時刻のみ更新
                    netDt.UpdateCloseUtcDate();
                    compAct();
                    return;
                }
                // When no time has passed, nothing is added and no server call is made, because
                // `isNeedServerDate` stays false.
                compAct();
            }
        } else {
			isNeedServerDate = true;
			isFirst = true;
        }
		
		if (isNeedServerDate) {
			// With no network the reward step is skipped, but `onComplete` still runs so the
			// caller is not left waiting.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				OSManager.Instance.ShowMessage("", "ネットワークに接続されていません。本アプリはネットワークへの接続を推奨しています。", "OK", null);
				compAct();
				return;
			}

			GetUtcDate ((date)=>{
				// The flag is cleared on every server answer and set again only when this check
				// finds a large gap.
				netDt.IsCheatDate = false;
				// `GetUtcDate` answers `default(DateTime)` on any failure, so only a real server
				// time passes this test.
				if (default(DateTime) < date) {
					TimeSpan span = nowDate - date;
					long sec = span.Ticks.GetNsecToSec();

					if (isFirst) {
                        // On the first check a device clock more than 30 minutes off either way is
                        // rejected, and no server or close time is stored. The first path is then
                        // taken again next time.
                        if (sec <= -1800 || 1800 <= sec) {
							// 始めての場合は、デバイス上の時刻が過去すぎたり、未来すぎたりした場合は、失敗
							OSManager.Instance.ShowMessage("", "時間が大きくずれています。修正すると報酬がもらえるようになります。", "OK", null);
							netDt.IsCheatDate = true;
						} else {
							netDt.UpdateUtcDate(date);
							netDt.UpdateCloseUtcDate();
						}
					} else {
						netDt.UpdateUtcDate(date);

						// Later checks reject only a device clock an hour or more ahead; a clock
						// behind the server still leads to the reward step.
						if (3600 <= sec) {
							// デバイス上の時刻が未来すぎた場合は、報酬なし
							OSManager.Instance.ShowMessage("", "時間が大きくずれています。修正すると報酬がもらえるようになります。", "OK", null);
							netDt.IsCheatDate = true;
						} else {
							// 報酬計算
							// 前回締め処理実行からの時間計算
							long rewardsec = GetRewardSec(nowDate, netDt.CloseUtcDate);
							if (0 < rewardsec) {
								Debug.Log("報酬ゲット！" + rewardsec +"sec");
								dataMgr.Game.AddCloseSec(rewardsec);
								dataMgr.Game.Save();
								// 報酬時刻のみ更新
								netDt.UpdateCloseUtcDate();
							}
						}
					}
				} else {
					Debug.Log("サーバーの問題があります。");
				}
				// The network data is saved on every server answer, including failures, before
				// `onComplete` is called.
				netDt.Save();
				compAct();
				return;
			});
		}
    }

	protected long GetRewardSec(DateTime openDate, DateTime closeDate)
	{
		// Gives the seconds from the close time to the open time. The result is negative when the
		// device clock has moved backwards, and callers only act on positive values.
		TimeSpan span = openDate - closeDate;
		long sec = span.Ticks.GetNsecToSec();

		return sec;
	}

	#endregion

    #region Common：Utc Data

	public void GetUtcDate(System.Action<DateTime> callback)
	{
		DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

		UnityWebRequest req = UnityWebRequest.Get ("https://www.gameserver.example/utils/utcdate.txt");

		GetRequest (req, (resultEt) => {
			if (resultEt.IsSuccess) {
				string result = req.downloadHandler.text;
				// The body is expected to be comma-separated. The first five parts are year,
				// month, day, hour and minute; any further parts are read by no code here.
				string[] sp = result.Split(',');
				if (6 <= sp.Length) {
					int year = int.Parse(sp[0]);
					int month = int.Parse(sp[1]);
					int day = int.Parse(sp[2]);
					int hour = int.Parse(sp[3]);
					int min = int.Parse(sp[4]);
					// Seconds are always zero, so the server time is truncated to the minute.
					int sec = 0;

					Debug.Log("NetworkManager: UTC日時 成功" + result);

					DateTime date = new DateTime(year, month, day, hour, min, sec, DateTimeKind.Utc);
					callback(date);
				} else {
					Debug.Log("NetworkManager: UTC日時 解析失敗: " + result);
					callback(default(DateTime));
				}
			} else {
				Debug.Log("NetworkManager: UTC日時 失敗: " + req.error);
				callback(default(DateTime));
			}
		});
	}

	#endregion

    #region Network：User

    /// <summary>
    /// ユーザー作成
    /// </summary>
    public void CreateUser(System.Action<NetworkResultEntity> callback)
    {
        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

        // The OS id is 1 for Android, 2 for iPhone, and 0 for any other platform.
        int osId = 0;
        switch (Application.platform) {
            case RuntimePlatform.Android:
                osId = 1;
                break;
            case RuntimePlatform.IPhonePlayer:
                osId = 2;
                break;
            default:
                // その他
                osId = 0;
                break;
        }
        // The password comes from 32 bytes of cryptographic randomness, Base64-encoded and then
        // hashed, so a new one is made on every call.
        byte[] seed = new byte[32];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) {
            rng.GetBytes(seed);
        }
        string paswrd = Convert.ToBase64String(seed).GetShaHash();
        string appversion = Application.version;

        // No login parameters are added, because there is no account yet.
        List<ParamEntity> list = CreateParamList(false);
        list.Add(ParamEntity.Create("pass", paswrd));
        list.Add(ParamEntity.Create("os_id", osId.ToString()));
        list.Add(ParamEntity.Create("language", Application.systemLanguage.ToString()));
        list.Add(ParamEntity.Create("version", appversion));

        // The hash covers pass, os_id, language and version in that order, and is appended last so
        // it is not hashed itself.
        string hash = GetHash(list);
        list.Add(ParamEntity.Create("hash", hash));

        WWWForm form = new WWWForm();
        SetParam(form, list);
        UnityWebRequest req = UnityWebRequest.Post ("https://www.gameserver.example/api/1.0/user", form);

        GetRequest(req, (resultEt) => {
            if (resultEt.IsSuccess) {
                try {
                    UserPostJsonEntity ret = JsonUtility.FromJson<UserPostJsonEntity>(resultEt.Result);

                    netDt.Account = ret.account;
					// The local password is stored only after the server has returned an account,
					// pairing the two in the saved data.
					netDt.Pass = paswrd;

                    netDt.Save();
                } catch (Exception e) {
                    Debug.Log(e.Message);
                }
            } else {
            }
            // The callback runs on every result, including failures and JSON parse errors that
            // were only logged.
            callback(resultEt);
        });
    }

    /// <summary>
    /// ユーザー取得
    /// </summary>
    public void GetUser(System.Action<NetworkResultEntity> callback)
    {
        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

        // Here the hash covers only user and pass, and the list is sent as a query string instead
        // of a form.
        List<ParamEntity> list = CreateParamList(true);
        string hash = GetHash(list);
        list.Add(ParamEntity.Create("hash", hash));
        
        UnityWebRequest req = UnityWebRequest.Get ("https://www.gameserver.example/api/1.0/user" + GetParamString(list));
        GetRequest(req, (resultEt) => {
            UpdateUserData(resultEt);
            callback(resultEt);
        });
    }

    /// <summary>
    /// ユーザー情報更新.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void UpdateUser(System.Action<NetworkResultEntity> callback)
    {
        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;
        string appversion = Application.version;

        string lang = Application.systemLanguage.ToString();
        int gem = dataMgr.GemAmount.Amount;
        int gemPur = dataMgr.GemAmount.PurchaseAmount;
        int gemTotal = dataMgr.GemAmount.TotalPurchaseAmount;
        int cheatCnt = netDt.CheatCnt;
        // Play time is cast to `int`, so any fraction is dropped.
        int playTime = (int)dataMgr.PlayTime.Sec();

        List<ParamEntity> list = CreateParamList(true);
        list.Add(ParamEntity.Create("language", lang));
        list.Add(ParamEntity.Create("version", appversion));
        list.Add(ParamEntity.Create("gem", gem.ToString()));
        list.Add(ParamEntity.Create("purchase_gem", gemPur.ToString()));
        list.Add(ParamEntity.Create("total_purchase_gem", gemTotal.ToString()));
        list.Add(ParamEntity.Create("cheat_cnt", cheatCnt.ToString()));
        list.Add(ParamEntity.Create("play_time", playTime.ToString()));
        
        // The hash covers user, pass and the seven stats in the order they were added.
        string hash = GetHash(list);
        list.Add(ParamEntity.Create("hash", hash));

        WWWForm form = new WWWForm();
        SetParam(form, list);
        UnityWebRequest req = UnityWebRequest.Post ("https://www.gameserver.example/api/1.0/user", form);
        GetRequest(req, (resultEt) => {
            UpdateUserData(resultEt);
            callback(resultEt);
        });
    }

    /// <summary>
    /// ユーザー情報更新.
    /// </summary>
    /// <param name="resultEt">Result et.</param>
    protected void UpdateUserData(NetworkResultEntity resultEt)
    {
        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

        if (resultEt.IsSuccess) {
            try {
                UserGetJsonEntity ret = JsonUtility.FromJson<UserGetJsonEntity>(resultEt.Result);

                // The response hash is checked before any field is applied; on a mismatch nothing
                // is stored or saved.
                if (!ret.isVerify) {
                    Debug.Log("json検証エラーが発生しました。");
                    return;
                }

                netDt.Version = ret.version;
                netDt.SetStatus(ret.status);
                netDt.Name = ret.name;
                Debug.Log("NoticeStatus: " + netDt.NoticeStatus);
                // A server notice is taken only when no local notice is pending (1) or ready to
                // show (2), so a notice in progress is not replaced.
                if (netDt.NoticeStatus != 1 &&
                    netDt.NoticeStatus != 2) {
                    netDt.NoticeStatus = ret.notice_status;
                    netDt.NoticeGem = ret.notice_gem;
                    netDt.NoticeMsg = ret.notice_msg;
                }

                // ランキング
                bool isLeaderboard = false;
                bool isNotificaton = false;
                if (0 < ret.rank_1) {
                    LeaderboardData data = dataMgr.Leaderboard.Get(LeaderboardId.Quest);
                    // A Quest rank arriving while the stored rank is still zero or less is treated
                    // as the first release of the leaderboard.
                    if (data.Rank <= 0) {
                        isLeaderboard = true;
                    }
                    data.UpdateRank(ret.rank_1, ret.rank_total);
                    // Any board whose status is not `STAY` after the update asks for an update
                    // notification. All three boards share the same `rank_total`.
                    isNotificaton = (data.Status != LeaderboardStatus.STAY) || isNotificaton;
                }
                if (0 < ret.rank_2) {
                    LeaderboardData data = dataMgr.Leaderboard.Get(LeaderboardId.Distance);
                    data.UpdateRank(ret.rank_2, ret.rank_total);
                    isNotificaton = (data.Status != LeaderboardStatus.STAY) || isNotificaton;
                }
                if (0 < ret.rank_3) {
                    LeaderboardData data = dataMgr.Leaderboard.Get(LeaderboardId.Achievement);
                    data.UpdateRank(ret.rank_3, ret.rank_total);
                    isNotificaton = (data.Status != LeaderboardStatus.STAY) || isNotificaton;
                }
                // The leaderboard update time is stamped on every verified response, even when no
                // rank is positive.
                dataMgr.Leaderboard.UpdateUpdateUtcDate();

                dataMgr.Save();

                // A new pending notice (1) is acknowledged to the server at once; a success moves
                // it to 2.
                if (netDt.NoticeStatus == 1) {
                    CompleteServerNotice((resultEt2) => {});
                }

                // Notifications are shown only when a game scene controller exists. A release
                // notification takes priority over an update notification.
                if (GameAccessControl.Instance != null) {
                    if (isLeaderboard) {
                        GameAccessControl.Instance.UICtl.ShowNotification(NotificationType.LEADERBOARD_RELEASE, null);
                    } else if (isNotificaton) {
                        GameAccessControl.Instance.UICtl.ShowNotification(NotificationType.LEADERBOARD_UPDATE, null);
                    }
                }

                Debug.Log("ユーザー情報を更新しました。");
            } catch (Exception e) {
                Debug.Log(e.Message + "\nresult: " + resultEt.Result);
            }
        } else {
        }
    }

    /// <summary>
    /// おしらせ成功
    /// </summary>
    protected void CompleteServerNotice(System.Action<NetworkResultEntity> callback)
    {
        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

        // Only a pending notice is acknowledged; any other status returns without a request and
        // without calling `callback`.
        if (netDt.NoticeStatus != 1) {
            return;
        }
        
        List<ParamEntity> list = CreateParamList(true);
        string hash = GetHash(list);
        list.Add(ParamEntity.Create("hash", hash));

        WWWForm form = new WWWForm();
        SetParam(form, list);
        UnityWebRequest req = UnityWebRequest.Post ("https://www.gameserver.example/api/1.0/user/notice/delete", form);
        Debug.Log("DeleteNotice: 実行");
        GetRequest (req, (resultEt) => {
            Debug.Log("DeleteNotice: in");
            if (resultEt.IsSuccess) {
                try {
                    // The status is checked again on the answer, because it may have changed while
                    // the request was in flight.
                    if (netDt.NoticeStatus == 1) {
                        netDt.NoticeStatus = 2;
                        netDt.Save();
                        Debug.Log("DeleteNotice: saved");
                    }
                } catch (Exception e) {
                    Debug.Log(e.Message);
                }
            } else {
                Debug.Log("DeleteNotice: failed" + resultEt.Code + resultEt.Result);
            }
            callback(resultEt);
        });
    }

    /// <summary>
    /// お知らせ通知が必要化盤か.
    /// </summary>
    public bool IsNotice {
        get {
            // Status 2 means the server has acknowledged the notice and it can now be shown.
            return (DataManager.Instance.Network.NoticeStatus == 2);
        }
    }

    /// <summary>
    /// お知らせ通知を更新.
    /// </summary>
    public void CompleteNotice(Action<int, string> callback)
    {
        // Without a ready notice this returns without calling `callback`.
        if (!IsNotice) {
            return;
        }

        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;
        IntAmountData gemAmount = dataMgr.GemAmount;
        
        // Moving to 3 makes `IsNotice` false, so the notice is handed out once.
        if (netDt.NoticeStatus == 2) {
            netDt.NoticeStatus = 3;
        }

        callback.Invoke(netDt.NoticeGem, netDt.NoticeMsg);
    }

    /// <summary>
    /// 装備データを文字列化.
    /// </summary>
    /// <returns>The equip string.</returns>
    protected string GetEquipString()
    {
        DataManager dataMgr = DataManager.Instance;
        PlayerData playDt = dataMgr.Player;
        // With no player data the equipment string is empty.
        if (playDt == null) {
            return string.Empty;
        }

        string str = string.Empty;
        // Produces, for example, "w=3&h=7&b=2" from the three item ids.
        str += "w=" + playDt.Weapon.Id;
        str += "&h=" + playDt.Head.Id;
        str += "&b=" + playDt.Body.Id;
        return str;
    }

    /// <summary>
    /// ランキングのポスト.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void PostLeaderboards(System.Action<NetworkResultEntity> callback)
    {
        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

        // A post is made only when at least one local score is above its stored leaderboard score.
        bool isPost = false;

        // ステージ最大値
        int score1 = (int)dataMgr.Achievement.Get(AchievementId.STAGE_MAX).Value;
        if (dataMgr.Leaderboard.Get(LeaderboardId.Quest).Score < score1) {
            isPost = true;
        }
        // 総移動距離
        double score2 = dataMgr.Game.DistanceTotal;
        if (dataMgr.Leaderboard.Get(LeaderboardId.Distance).Score < score2) {
            isPost = true;
        }
        // 達成スコア
        double score3 = dataMgr.Achievement.Score;
        if (dataMgr.Leaderboard.Get(LeaderboardId.Achievement).Score < score3) {
            isPost = true;
        }

        if (!isPost) {
            return;
        }

        TimeSpan date = DateTime.UtcNow - _lastLeaderoardsDate;
        long sec = date.Ticks.GetNsecToSec();
        Debug.Log("ランキング(post): " + sec + "sec経過");
        // Posts are also held to at least 590 seconds apart. Because the timer is stamped in the
        // response callback, it restarts only once an answer arrives.
        if (sec < INTERVAL_LEADERBOARDS - INTERVAL_MARGIN) {
            return;
        }

        List<ParamEntity> list = CreateParamList(true);

        // The "0" format writes whole numbers, so the double scores are rounded with no decimals.
        list.Add(ParamEntity.Create("score_1", score1.ToString("0")));
        list.Add(ParamEntity.Create("score_2", score2.ToString("0")));
        list.Add(ParamEntity.Create("score_3", score3.ToString("0")));

        // 装備
        list.Add(ParamEntity.Create("equip", WWW.EscapeURL(GetEquipString())));

        string hash = GetHash(list);
        list.Add(ParamEntity.Create("hash", hash));

        WWWForm form = new WWWForm();
        SetParam(form, list);
        UnityWebRequest req = UnityWebRequest.Post ("https://www.gameserver.example/api/1.0/leaderboards", form);
        
        GetRequest(req, (resultEt) => {
            if (resultEt.IsSuccess) {
                try {
                    bool isSave = false;
                    LeaderboardData data = dataMgr.Leaderboard.Get(LeaderboardId.Quest);
                    // Stored scores only ever rise; a value already above the posted one is kept.
                    if (data.Score < score1) {
                        data.Score = score1;
                        isSave = true;
                    }
                    data = dataMgr.Leaderboard.Get(LeaderboardId.Distance);
                    if (data.Score < score2) {
                        data.Score = score2;
                        isSave = true;
                    }
                    data = dataMgr.Leaderboard.Get(LeaderboardId.Achievement);
                    if (data.Score < score3) {
                        data.Score = score3;
                        isSave = true;
                    }
                    if (isSave) {
                        dataMgr.Save();
                    }
                } catch (Exception e) {
                    Debug.Log(e.Message);
                }
            } else {
            }
            callback(resultEt);
            _lastLeaderoardsDate = DateTime.UtcNow;
        });
    }


    #endregion

    #region Network：Purchase

    /// <summary>
	/// 通信: 更新
    /// </summary>
    private void UpdatePurchase()
    {
        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

        // Each saved purchase resumes from its status: 0 posts the receipt, 1 reports completion
        // to the server, 2 grants the rewards. Other statuses are skipped.
        for (int i = 0; i < netDt.PurchaseList.Count; ++i) {
            NetworkPurchaseData dt = netDt.PurchaseList[i];
            switch (dt.Status) {
            case 0:
                // 課金レシート
                PostPurchase(dt, (arg1) => {});
                break;
            case 1:
                // サーバーに課金完了通知
                CompleteServerPurchase(dt, (arg1) => {});
                break;
            case 2:
                // 課金完了
                CompletePurchase(dt);
                break;
            }
        }
    }

    /// <summary>
    /// レシート送信.
    /// </summary>
    /// <param name="dt">ネットワーク購入情報.</param>
    /// <param name="callback">Callback.</param>
    protected void PostPurchase(NetworkPurchaseData dt, System.Action<NetworkResultEntity> callback)
    {
        // Only purchases whose receipt has not been accepted are posted. An unknown shop id stops
        // here, and the purchase stays at 0.
        if (dt.Status != 0) {
            return;
        }

        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;
        ShopData shopDt = dataMgr.ShopBuy.Get(dt.ShopId);
        if (shopDt == null) {
            return;
        }

        // The receipt is sent as Base64 of its UTF-8 bytes.
        byte[] byteArray = Encoding.UTF8.GetBytes (dt.Receipt);
        string base64 = Convert.ToBase64String (byteArray);

        int gem = 0;
        // Only these shop ids send their target amount as `gem`; any other item sends 0.
        switch (shopDt.Id) {
            case ShopId.USE_TREASURE_1:
            case ShopId.USE_TREASURE_5:
            case ShopId.USE_TREASURE_10:
            case ShopId.PURCHASE_GEM_50:
            case ShopId.PURCHASE_GEM_100:
                gem = shopDt.TargetAmount;
                break;
        }

        List<ParamEntity> list = CreateParamList(true);
        list.Add(ParamEntity.Create("receipt", base64));
        list.Add(ParamEntity.Create("gem", gem.ToString()));
        string hash = GetHash(list);
        list.Add(ParamEntity.Create("hash", hash));

        WWWForm form = new WWWForm();
        SetParam(form, list);
        UnityWebRequest req = UnityWebRequest.Post ("https://www.gameserver.example/api/1.0/purchases", form);
        GetRequest(req, (resultEt) => {
            if (resultEt.IsSuccess) {
                try {
                    PurchasePostEntity ret = JsonUtility.FromJson<PurchasePostEntity>(resultEt.Result);

                    // The server result is applied only if the status is still 0, so a duplicate
                    // answer cannot overwrite later progress. A returned status of 0 leaves the
                    // purchase for the next `UpdatePurchase` pass.
                    if (dt.Status == 0) {
                        dt.Status = ret.status;
                        dt.PurchaseId = ret.id;
                        dt.TransactionId = ret.transaction_id;
                        DataManager.Instance.Network.Save();

                        // Status 1 moves straight on to the completion request without waiting for
                        // another `UpdatePurchase` pass.
                        if (dt.Status == 1) {
                            CompleteServerPurchase(dt, (arg1) => {});
                        }
                    }
                    Debug.Log("PostPurchase: saved " + resultEt);

                } catch (Exception) {
                    Debug.Log("PostPurchase: exception " + resultEt);
                }
            } else {
                Debug.Log("PostPurchase: failed " + resultEt);
            }
            callback(resultEt);
        });
    }

    /// <summary>
    /// 課金完了サーバー成功処理.
    /// </summary>
    protected void CompleteServerPurchase(NetworkPurchaseData dt, System.Action<NetworkResultEntity> callback)
    {
        // Runs only for purchases the server accepted but has not yet confirmed as complete.
        if (dt.Status != 1) {
            return;
        }

        DataManager dataMgr = DataManager.Instance;
        NetworkData netDt = dataMgr.Network;

        List<ParamEntity> list = CreateParamList(true);
        list.Add(ParamEntity.Create("purchase_id", dt.PurchaseId.ToString()));
        string hash = GetHash(list);
        list.Add(ParamEntity.Create("hash", hash));

        WWWForm form = new WWWForm();
        SetParam(form, list);
        UnityWebRequest req = UnityWebRequest.Post ("https://www.gameserver.example/api/1.0/purchases/complete", form);
        GetRequest(req, (resultEt) => {
            if (resultEt.IsSuccess) {
                try {
                    
                    // Status 2 is saved before the rewards are granted, so a restart after this
                    // point grants them through `CompletePurchase` instead of asking the server
                    // again.
                    if (dt.Status == 1) {
                        dt.Status = 2;
                        DataManager.Instance.Network.Save();
                        Debug.Log("CompleteServerPurchase: saved " + resultEt);
                        if (dt.Status == 2) {
                            CompletePurchase(dt);
                        }
                    }

                } catch (Exception e) {
					Debug.Log("CompleteServerPurchase: exception " + resultEt+ e.Message);
                }
            } else {
                Debug.Log("CompleteServerPurchase: failed " + resultEt);
            }
            callback(resultEt);
        });
    }

    /// <summary>
    /// 課金完了.
    /// </summary>
    /// <param name="dt">Dt.</param>
    protected void CompletePurchase(NetworkPurchaseData dt)
    {
        // Rewards are granted only at status 2, and status 3 marks them as received.
        if (dt.Status != 2) {
            return;
        }

        DataManager dataMgr = DataManager.Instance;

        ShopData shopBuy = DataManager.Instance.ShopBuy.Get(dt.ShopId);

        // 報酬リスト
        if (shopBuy == null) {
            // If the shop entry is missing, the purchase stays at 2 and is tried again on every
            // `UpdatePurchase` pass.
            return;
        }

        // The starter pack also releases an upgrade in addition to its listed rewards.
        if (shopBuy.Id == ShopId.PURCHASE_STARTER) {
            dataMgr.Game.ReleaseUpgrade();
        }

        for (int i = 0; i < shopBuy.RewardList.Count; ++i) {
            dataMgr.ReceiveReward(shopBuy.RewardList[i]);
        }
        
        // Status 3 and the rewards are saved together in one `Save`, so a purchase is not left
        // marked done without its rewards.
        dt.Status = 3;
        dataMgr.Save();

        // Subscribers are told only after the save. The field starts as an empty lambda, so the
        // call works with no subscribers.
        OnCompletePurchase(dt);
    }
    #endregion

    #region "Class"
    /// <summary>
    /// パラメーター情報 リストで利用する.
    /// </summary>
    protected class ParamEntity
    {
        /// <summary>
        /// The name.
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// The value.
        /// </summary>
        public string Value = string.Empty;

        public ParamEntity(){}

        public static ParamEntity Create(string name, string value)
        {
            ParamEntity ent = new ParamEntity();
            ent.Name = name;
            ent.Value = value;
            return ent;
        }

        public override string ToString()
        {
            // Writes `name=value` with no escaping; `GetParamString` joins these for query
            // strings.
            return string.Format("{0}={1}", Name, Value);
        }
    }

    /// <summary>
    /// status取得 JSON.
    /// </summary>
    protected struct LoginPostJsonEntity
    {
        /// <summary>
        /// The token.
        /// </summary>
        public string token;
    }

    /// <summary>
    /// ユーザー取得 JSON.
    /// </summary>
    protected class UserGetJsonEntity
    {
        /// <summary>
        /// The status.
        /// </summary>
        public int status;
        /// <summary>
        /// The version.
        /// </summary>
        public string version = string.Empty;
        /// <summary>
        /// The name.
        /// </summary>
        public string name = string.Empty;
        // 通知ステータス
        public int notice_status;
        public int notice_gem;
        public string notice_msg = string.Empty;

        public int rank_1 = 0;
        public int rank_2 = 0;
        public int rank_3 = 0;
        public int rank_total = 0;

        public string hash = string.Empty;

        public bool isVerify {
            get {
                // Joins the six numbers with no separators. For ranks 3, 0, 12, total 100, notice
                // status 1 and gem 50, the input is "3012100150", which is then salted and hashed
                // as in `GetHash`.
                string str = string.Format("{0}{1}{2}{3}{4}{5}", rank_1, rank_2, rank_3, rank_total, notice_status, notice_gem);
                return (hash == NetworkManager.GetHash(str));
            }
        }
    }

    /// <summary>
    /// ランキング取得 JSON.
    /// </summary>
    [Serializable]
    protected class LeaderboardsGetJsonEntity
    {
        /// <summary>
        /// Count.
        /// </summary>
        public int quest_rank_total;
        /// <summary>
        /// リスト
        /// </summary>
        public List<LeaderboardsPartJsonEntity> list = new List<LeaderboardsPartJsonEntity>();

        public override string ToString()
        {
            string text = string.Empty;
            for (int i = 0; i < list.Count; i++) {
                text += list[i].ToString() + "\n";
            }
            return string.Format("count: {0}\nlist: \n{1}", quest_rank_total, text);
        }
    }

    /// <summary>
    /// ランキング 部分情報 JSON.
    /// </summary>
    [Serializable]
    protected class LeaderboardsPartJsonEntity
    {
        /// <summary>
        /// Rank.
        /// </summary>
        public int rank;
        /// <summary>
        /// User id.
        /// </summary>
        public int user_id;
        /// <summary>
        /// Clear count.
        /// </summary>
        public int clear_cnt;
        /// <summary>
        /// The equip.
        /// </summary>
        public string equip;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkManager+LeaderboardsPartJsonEntity"/> class.
        /// </summary>
        public LeaderboardsPartJsonEntity()
        {
            // Starts with item id 1 in all three slots until a value is assigned.
            equip = "w=1&h=1&b=1";
        }

        public override string ToString()
        {
            // The equipment text is unescaped for display, reversing the escaping done before
            // posting.
            return string.Format("{0}, {1}, {2}, {3}", rank, user_id, clear_cnt, WWW.UnEscapeURL(equip));
        }
    }

    /// <summary>
    /// Purchase post entity.
    /// </summary>
    [Serializable]
    protected class PurchasePostEntity
    {
        /// <summary>
        /// The status.
        /// </summary>
        public int status;
        /// <summary>
        /// The id.
        /// </summary>
        public int id;
        /// <summary>
        /// The transaction identifier.
        /// </summary>
        public string transaction_id = string.Empty;
        public string debug = string.Empty;

        public string hash = string.Empty;

        public bool isVerify {
            get {
                // Checks status, id and transaction id, joined with no separators, against `hash`
                // using the same salted hash as requests.
                string str = string.Format("{0}{1}{2}", status, id, transaction_id);
                return (hash == NetworkManager.GetHash(str));
            }
        }

        public override string ToString()
        {
            return string.Format("[PurchasePostEntity] status: {0}, id: {1}, debug: {2}", status, id, debug);
        }
    }

    /// <summary>
    /// UserPostEntity.
    /// </summary>
    protected struct UserPostJsonEntity
    {
        public string account;
    }
    #endregion
}
