/*
 * Base cell view for the scrollers. ScrollerControl sets ParentCtl and calls SetData, which keeps
 * the data in _dt and redraws through UpdateInfo and UpdateView. When the data is InfoData, the
 * cell shows its notification status and marks non-error notifications as cleared. Binding the
 * cell to different data first clears the old entry's notification.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;

[RequireComponent(typeof(Image))]
public class ScrollerCellControl : EnhancedScrollerCellView
{
    [SerializeField]
    protected TabStatusControl _statusCtl;

    protected Data _dt;

    /// <summary>
    /// Starts at the same 50 units as ScrollerControl's default row height.
    /// </summary>
    private float _size = 50f;

    public ScrollerCellControl() : base() { }

    public ScrollerControl ParentCtl { get; set; }

    public float Size
    {
        get
        {
            return _size;
        }
        set
        {
            _size = value;
        }
    }

    protected virtual void Awake()
    {
    }

    public virtual void SetData(Data setDt)
    {
        // Cells are recycled, so binding a different item clears the previous item's notification
        // first; binding the same item again does not.
        if (_dt != null && !_dt.Equals(setDt))
        {
            ClearInfo();
        }
        _dt = setDt;

        UpdateInfo();
        UpdateView();
    }

    /// <summary>
    /// Even indexes get CLR_CELL_1 and odd ones get CLR_CELL_2, which gives alternating rows. Limit
    /// cells keep their own background.
    /// </summary>
    public virtual void SetBg(int idx)
    {
        var image = GetComponent<Image>();
        if (this is LimitScrollerCellControl)
        {
        }
        else if (image != null)
            image.color = (idx % 2 == 0) ? Constants.CLR_CELL_1 : Constants.CLR_CELL_2;
    }

    public virtual void Fadein()
    {
        // Tweens Size from 0 to 50 over 5 seconds.
        DOVirtual.Float(0, 50, 5, (value) =>
        {
            Size = value;
        }
       );
    }

    public virtual void UpdateView()
    {
        UpdateInfo();
    }

    public virtual void ClearInfo()
    {
        var info = _dt as InfoData;

        if(info != null && info.Info.Type != InformationType.NONE)
        {
            info.Info.Clear();

            info.OnUpdate(info);
        }
    }

    protected virtual void UpdateInfo()
    {
        // Without a visible parent nothing is shown or cleared, which is why callers set ParentCtl
        // before SetData.
        if (ParentCtl == null) { return; }
        if (!ParentCtl.Visible) { return; }

        var info = _dt as InfoData;
        if (info != null && _statusCtl != null)
        {
            _statusCtl.Show(info.Info.Type);

            // Error notifications are never marked as cleared here.
            if (info.Info.Type != InformationType.ERROR)
            {
                info.Info.IsClear = true;
            }
        }
    }

    protected virtual void OnUpdateData(Data dt)
    {
        UpdateInfo();
    }
}
