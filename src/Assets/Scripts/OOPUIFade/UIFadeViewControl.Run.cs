using System;

public partial class UIFadeViewControl : IPauseControl
{
    protected bool _isPriority;
    protected bool _isPause;
    protected FadeViewStatus _runStatus = FadeViewStatus.OUT;
    protected Action _heldStart;
    protected Action _heldComplete;
    protected Action _pausedComplete;

    /// <summary>
    /// Runs the fade to a status: onStart at once, onComplete when it is reached.
    /// While a priority run is active it is held back until PriorityEnd.
    /// </summary>
    public void Run(FadeViewStatus st, bool isAnim, Action onStart = null, Action onComplete = null)
    {
        _runStatus = st;
        if (_isPriority)
        {
            _heldStart += onStart;
            _heldComplete += onComplete;
            return;
        }
        RunFade(st, isAnim, onStart, onComplete);
    }

    /// <summary>
    /// Runs the fade ahead of plain runs, which wait until PriorityEnd.
    /// </summary>
    public void PriorityRun(FadeViewStatus st, bool isAnim, Action onStart = null, Action onComplete = null)
    {
        _isPriority = true;
        RunFade(st, isAnim, onStart, onComplete);
    }

    /// <summary>
    /// Ends the priority runs: fades back to the status of the last plain run, with the held callbacks first.
    /// </summary>
    public void PriorityEnd(Action onStart = null, Action onComplete = null)
    {
        Action start = _heldStart + onStart;
        Action complete = _heldComplete + onComplete;
        PriorityClear();
        RunFade(_runStatus, true, start, complete);
    }

    /// <summary>
    /// Ends the priority runs where the fade stands, dropping the held runs.
    /// </summary>
    public void PriorityClear()
    {
        _isPriority = false;
        _heldStart = null;
        _heldComplete = null;
    }

    /// <summary>
    /// Holds the completion of the running fade until Resume.
    /// </summary>
    public void Pause()
    {
        _isPause = true;
    }

    public void Resume()
    {
        _isPause = false;
        Action complete = _pausedComplete;
        _pausedComplete = null;
        if (complete != null)
        {
            complete();
        }
    }

    protected void RunFade(FadeViewStatus st, bool isAnim, Action onStart, Action onComplete)
    {
        if (onStart != null)
        {
            onStart();
        }

        Action callback = () =>
        {
            if (_isPause)
            {
                _pausedComplete += onComplete;
            }
            else if (onComplete != null)
            {
                onComplete();
            }
        };

        switch (st)
        {
            case FadeViewStatus.IN:
                FadeIn(isAnim, callback);
                break;
            case FadeViewStatus.RESULT:
                FadeScenario(isAnim, callback);
                break;
            default:
                FadeOut(isAnim, callback);
                _status = st;
                break;
        }
    }
}
