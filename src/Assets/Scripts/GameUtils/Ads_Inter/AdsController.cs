using UnityEngine;
using DG.Tweening;


public class AdsController
{
    protected bool _enable = true;
    public AdsController()
    {

    }

    public bool Enable
    {
        get { return _enable; }
        set { _enable = value; }
    }

    public virtual void Init()
    {
        if (!_enable) return;

    }
}
