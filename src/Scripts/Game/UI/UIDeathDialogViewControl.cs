/*
 * Runs the countdown dialog shown after the player dies. Each frame it reads the shared die timer
 * from DataManager, redraws the seconds left and an HP gauge that refills in step with elapsed
 * time, and prices an instant revive in gems; the price drops in GEM_MAX steps as time runs out.
 * The player can wait for the timer, after which the dialog hides itself; leave early with partial
 * HP through OnStart; or pay gems through OnGemStart for a full heal. Pause stops both Update's
 * work and the tweens, and Show resets the per-open state before Update runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIDeathDialogViewControl : UIDialogViewControl, IPauseControl
{
    [SerializeField]
    protected Text _timeTxt;

    [SerializeField]
    protected UIProgressValueControl _hpGaugeCtl;

    [SerializeField]
    protected UIButtonControl _gemStartBtnCtl;

    [SerializeField]
    protected UIButtonControl _startBtnCtl;

    [SerializeField]
    protected UITextControl _gemStartTxt;

    /// <summary>
    /// Looping blink sequence for the gem price. A non-null value means the blink is running, which
    /// Update checks so it does not restart the blink every frame.
    /// </summary>
    protected Tween _gemStartTw;
    protected bool _isBlinkGemStartTxt;
    /// <summary>
    /// Gems the revive costs right now, from 1 to GEM_MAX. Update recomputes it each frame and
    /// OnGemStart spends it.
    /// </summary>
    protected int _targetGem = 3;
    protected List<Tween> _twList = new List<Tween>();
    protected const int GEM_MAX = 3;

    //=========================================================================
    // プロパティ
    //=========================================================================
    public bool Enable
    {
        // True only while the die timer is enabled and has no seconds left.
        get
        {
            var dataMn = DataManager.Instance;
            var timeDt = DataManager.Instance.DieTime;
            return timeDt.Enable && !timeDt.HasSecLeft();
        }
    }

    protected bool _isPause;
    /// <summary>
    /// Value of timeDt.Sec() at the end of the last processed frame, reset to 0 in Show; Update
    /// subtracts it to get the seconds passed since then. It is not updated while paused, so the
    /// first frame after Resume counts from the last unpaused frame.
    /// </summary>
    protected long _lastSec;

    //=========================================================================
    // コールバック
    //=========================================================================
    protected override void OnDestroy()
    {
        ClearTween();

        base.OnDestroy();
    }

    protected void ClearTween()
    {
        while (0 < _twList.Count)
        {
            _twList[0].Kill();
            _twList.RemoveAt(0);
        }
    }

    //=========================================================================
    // public
    //=========================================================================
    public void Pause()
    {
        for (int i = 0; i < _twList.Count; i++)
        {
            _twList[i].Pause();
        }

        if (_gemStartTw != null)
        {
            _gemStartTw.Pause();
        }

        _isPause = true;
    }

    public void Resume()
    {
        for (int i = 0; i < _twList.Count; i++)
        {
            _twList[i].Play();
        }

        if (_gemStartTw != null)
        {
            _gemStartTw.Play();
        }

        _isPause = false;
    }

    //=========================================================================
    // 関数
    //=========================================================================
    protected override void Update()
    {
        if (!Visible || _isCloseFlg){
            return;
        }

        if (_isPause)
        {
            return;
        }

        var dataMn = DataManager.Instance;
        var timeDt = DataManager.Instance.DieTime;
        var playerDt = dataMn.Player;
        // The limit is split into GEM_MAX equal bands, and the price is the ceiling of how many
        // bands remain. With a limit of 60 the interval is 20: 45 seconds left gives cnt 2.25 and
        // a price of 3, 42 left gives 2.1 and still 3, and 40 left gives exactly 2.
        float interval = timeDt.SecLeftLimit / (float)GEM_MAX;
        float cnt = timeDt.SecLeft() / interval;
        float cntRemain = cnt % 1;

        _targetGem = Mathf.CeilToInt(cnt);
        
        // Whole seconds elapsed since the previous frame, with Sec() capped at the limit and the
        // result kept within 0..limit so the step is never negative.
        float sec = Mathf.Clamp(Mathf.Min(timeDt.Sec(), timeDt.SecLeftLimit) - _lastSec, 0, timeDt.SecLeftLimit);

        // Blink during the last fifth of a band (fractional part 0.001..0.2) to warn that the
        // price is about to drop; 42 of 60 seconds gives 0.1 and blinks. There is no blink at a
        // price of 1, since it cannot drop further.
        if (0.001f <= cntRemain && cntRemain <= 0.2f && 1 < _targetGem)
        {
            if (_gemStartTw == null){
                BlinkGemStartTxt();
            }
        }
        else
        {
            ClearGemStartTxt();

            UpdateGemStartTxtAlpha(1f);
        }

        bool gemStartBtnEnable = dataMn.GemAmount.CanUse(_targetGem);

        // Paying is also blocked in the last five seconds, even when the player can afford it.
        if (timeDt.SecLeft() <= 5)
        {
            gemStartBtnEnable = false;
        }

        if (gemStartBtnEnable != _gemStartBtnCtl.Enable)
        {
            _gemStartBtnCtl.Enable = gemStartBtnEnable;
        }

        _gemStartTxt.Text.text = string.Format("{0}{1}", _targetGem, "GEM");

        //--------------------
        // タイム表示
        //--------------------
        string timeString = string.Format("HP回復まで {0}SEC", timeDt.SecLeft());
        _timeTxt.text = timeString;

        //--------------------
        // HP表示
        //--------------------
        _hpGaugeCtl.UpdateValueMax(playerDt.Status.Hp.Value);
        _hpGaugeCtl.UpdateValue(playerDt.LastHp);

        // LastHp更新
        UpdateLastHp();

        //--------------------
        // 常時回復特技
        //--------------------
        AddRecoverySpTime(sec);

        //--------------------
        // 時間切れ
        //--------------------
        if (Visible && !timeDt.HasSecLeft())
        {
            // Waiting the timer out closes the dialog; by then UpdateLastHp above has already set
            // HP to its proportional value.
            Hide(true);
        }

        _lastSec = timeDt.Sec();
    }

    /// <summary>
    /// Update calls this with each frame's elapsed seconds. OnGemStart calls it with the whole
    /// remaining time, so a paid revive gives specials the recharge they would have got by waiting.
    /// </summary>
    protected void AddRecoverySpTime(float sec)
    {
        var dataMn = DataManager.Instance;

        // 装備中の常時回復特技を回復しておく
        for (int i = 0; i < dataMn.OwnSpecial.List.Count; i++)
        {
            var ownSpDt = dataMn.OwnSpecial.List[i];
            var spDt = ownSpDt.Target;

            spDt.AddRecoveryTime(sec);
        }
    }

    protected void UpdateLastHp()
    {
        var dataMn = DataManager.Instance;
        var timeDt = DataManager.Instance.DieTime;
        // HP grows linearly with elapsed time and never drops below 1: with 100 max HP and a
        // 60-second limit, 30 seconds elapsed gives 50.
        dataMn.Player.LastHp = System.Math.Max(dataMn.Player.Status.Hp.Value * (timeDt.Sec() / (double)timeDt.SecLeftLimit), 1);
    }

    protected void ClearGemStartTxt()
    {
        if (_gemStartTw != null)
        {
            // Kill(true) completes the sequence before killing it; Update then restores full
            // alpha.
            _gemStartTw.Kill(true);
            _gemStartTw = null;
        }        
    }

    protected void BlinkGemStartTxt()
    {
        ClearGemStartTxt();

        _isBlinkGemStartTxt = false;

        float interval = 0.4f;

        // Endless sequence: the callback toggles between half and full alpha, then waits 0.4
        // seconds, so the text flashes at that period.
        _gemStartTw = DOTween.Sequence()
        .SetLoops(-1)
        .AppendCallback(() =>
        {
            _isBlinkGemStartTxt = !_isBlinkGemStartTxt;

            UpdateGemStartTxtAlpha(_isBlinkGemStartTxt ? 0.5f : 1f);
        
        })
        .AppendInterval(interval);
    }

    protected void UpdateGemStartTxtAlpha(float rate)
    {
        var dataMn = DataManager.Instance;
        
        // Besides setting alpha, this marks the price text as an error whenever the current price
        // cannot be paid.
        _gemStartTxt.IsError = !dataMn.GemAmount.CanUse(_targetGem);

        var clr = _gemStartTxt.Text.color;
        clr.a = rate;
        _gemStartTxt.Text.color = clr;
    }

    //=========================================================================
    // コールバック
    //=========================================================================
    public override void Show(bool isAnim, Action<bool> onClose = null)
    {
        base.Show(isAnim, onClose);

        var dataMn = DataManager.Instance;

        // With _lastSec at 0, the first Update step counts all of Sec(), so specials also recharge
        // for the time that passed before the dialog appeared.
        _lastSec = 0;

        _targetGem = GEM_MAX;
        _gemStartBtnCtl.Enable = dataMn.GemAmount.CanUse(_targetGem);

        // Both buttons stay hidden for two seconds. The true argument makes the delay ignore
        // Unity's time scale, and then the buttons grow from 0.8 to full scale over 0.2 seconds.
        _startBtnCtl.SetVisible(false);
        _gemStartBtnCtl.SetVisible(false);

        // HACK: 表示時間遅らせて表示する、出てこない場合があるので強制的に見せたい
        DG.Tweening.DOVirtual.DelayedCall(2, () =>
        {
            _startBtnCtl.SetVisible(true);
            _gemStartBtnCtl.SetVisible(true);

            _startBtnCtl.RectTransform.localScale = new UnityEngine.Vector3(0.8f, 0.8f, 1);
            _gemStartBtnCtl.RectTransform.localScale = new UnityEngine.Vector3(0.8f, 0.8f, 1);

            _startBtnCtl.RectTransform.DOScale(new UnityEngine.Vector3(1, 1, 1), 0.2f);
            _gemStartBtnCtl.RectTransform.DOScale(new UnityEngine.Vector3(1, 1, 1), 0.2f);
        }, true);
    }
    
    public void OnStart()
    {
        var dataMn = DataManager.Instance;
        // Leaving early keeps only the partial HP reached so far, not full HP. _isCloseFlg makes
        // Update return at once from now on.
        dataMn.DieTime.Enable = false;

        UpdateLastHp();

        _isCloseFlg = true;

        Hide(true);
    }

    public void OnGemStart()
    {
        var dataMn = DataManager.Instance;

        // Use reports whether the gems were spent; if it fails, nothing changes and the dialog
        // stays open.
        if (dataMn.GemAmount.Use(_targetGem))
        {
            AddRecoverySpTime(dataMn.DieTime.SecLeft());
            OnHealStart();
        }
    }

    public void OnHealStart()
    {
        var dataMn = DataManager.Instance;
        dataMn.DieTime.Enable = false;
        // Full heal, no matter how much time has passed.
        dataMn.Player.LastHp = dataMn.Player.Status.Hp.Value;

        _isCloseFlg = true;

        Hide(true);
    }
}
