/*
 * Plays a looping frame animation through the resource part controller, driven by a DOTween
 * sequence that calls a step method at a fixed interval. When the resource controller reports that
 * all resources are updated, the idle loop starts. RunWalk switches to a faster walk loop. Only
 * one tween is held at a time, and the previous one is killed before a new one starts.
 */
using UnityEngine;

using DG.Tweening;

using UtilityText;

public class FatherControl : MonoBehaviour
{
	[SerializeField]
	protected GameResourcePartControl _resPartCtl;

	protected Tween						_animTw = null;

	private int							_animKeepId = 0;

	//============================================================

	protected void Start()
	{
		GameResourceControl.Instance.OnUpdateAll += OnResourceLoaded;
	}

	protected void OnDestroy()
	{
		// Unsubscribing here keeps the resource event from calling into a destroyed object.
		GameResourceControl.Instance.OnUpdateAll -= OnResourceLoaded;
		AnimEnd();
	}

	protected void Update()
    {
	}

	//============================================================

	protected void AnimEnd()
    {
        if (_animTw != null)
		{
			_animTw.Kill();
			_animTw = null;
		}
	}

	#region KEEP

	public void RunKeep()
	{
		AnimEnd();

		// Resetting to 0 makes the first callback land on step 1.
		_animKeepId = 0;

		int type = 1;
		_resPartCtl.UpdateTexList(type);

		Sequence seq = DOTween.Sequence();
		// A loop count of -1 repeats the sequence until it is killed.
		seq.SetLoops(-1);
		seq.AppendCallback(OnAnimKeepUpdate);
		seq.AppendInterval(0.5f);

		_animTw = seq;
    }

    protected void OnAnimKeepUpdate()
    {
		_animKeepId++;
		// The counter cycles 1, 2, 1, 2, so frames 0 and 1 alternate every 0.5 s.
		if (_animKeepId > 2)
		{
			_animKeepId = 1;
		}

		switch (_animKeepId)
		{
		case 1:
            _resPartCtl.UpdateView(0);
			break;
		case 2:
            _resPartCtl.UpdateView(1);
			break;
		}
    }

    #endregion KEEP

    #region WALK

    public void RunWalk()
	{
		AnimEnd();

		_animKeepId = 0;

		int type = 2;
        _resPartCtl.UpdateTexList(type);

		Sequence seq = DOTween.Sequence();
		seq.SetLoops(-1);
		seq.AppendCallback(OnAnimWalkUpdate);
		seq.AppendInterval(0.15f);

		_animTw = seq;
    }

    protected void OnAnimWalkUpdate()
    {
		_animKeepId++;
		if (_animKeepId > 4)
		{
			_animKeepId = 1;
		}

		int partIndex = 0;
		// Steps 1 to 4 map to frames 0, 1, 0, 2, with one frame every 0.15 s.
		switch (_animKeepId)
		{
		case 2:
			partIndex = 1;
			break;
		case 3:
			partIndex = 0;
			break;
		case 4:
			partIndex = 2;
			break;
		default:
			partIndex = 0;
			break;
		}

        _resPartCtl.UpdateView(partIndex);
    }
	#endregion WALK

    //============================================================

    protected void OnResourceLoaded()
    {
		RunKeep();
    }
}
