/*
 * Base list view that serves as EnhancedScroller's delegate. Subclasses fill _list with Data items
 * and call UpdateView, and the scroller then asks back for the count, for each row's size and for
 * a cell bound to _list[dataIndex]. UpdateView does a full reload only when the item count has
 * changed or _isForcedUpdate is set, and it keeps the scroll position when it does. Otherwise it
 * redraws the cells already present using the data they already hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;

using DG.Tweening;

public class ScrollerControl : UIViewControl, IEnhancedScrollerDelegate
{
    [Space(20)]
    [SerializeField]
    protected EnhancedScroller _scrollerCtl;

    [SerializeField]
    protected ScrollerCellControl _cellPrefab;

    /// <summary>
    /// Item count at the last UpdateView; it is compared with _list.Count to decide whether to do a
    /// full reload.
    /// </summary>
    protected int _listCnt = 0;

    protected List<Data> _list = new List<Data>();

    // Scrollerの制御
    protected bool _isForcedUpdate;
    private bool _isStart = false;

    public ScrollerControl() : base() { }

    protected virtual void Start()
    {
        _scrollerCtl.Delegate = this;
        UpdateView();

        // Until this is set, UpdateView returns at once, so calls made before Start never touch
        // the scroller.
        _isStart = true;
    }

    public override void Show(bool isAnim)
    {
        base.Show(isAnim);
        UpdateView();
    }

    public override void Hide(bool isAnim)
    {
        base.Hide(isAnim);
    }

    public virtual void UpdateView()
    {
        if (!_isVisible) { return; }
        if (!_isStart) { return; }

        // Reloading moves the scroll position, so it is saved here and restored after the reload.
        float pos = _scrollerCtl.ScrollPosition;

        // Replacing the items while keeping the same count does not rebind the cells; set
        // _isForcedUpdate to force a reload.
        if(_isForcedUpdate || _listCnt != _list.Count)
        {
            _scrollerCtl.ClearAll();
            _scrollerCtl.ReloadData();

            _scrollerCtl.ScrollPosition = pos;

            _isForcedUpdate = false;
        }
        else
        {
            // リストの数を変化させない限りは、データだけの表示を切り替える。
            var cells = _scrollerCtl.GetComponentsInChildren<ScrollerCellControl>();

            foreach(var cell in cells)
            {
                cell.UpdateView();
            }
        }

        _listCnt = _list.Count;
    }

    #region implementation EnhancedScroller.IEnhancedScrollerDelegate
    public virtual int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _list.Count;
    }

    public virtual float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row is 50 units high unless a subclass overrides this.
        return 50f;
    }

    public virtual EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        var cell = _scrollerCtl.GetCellView(_cellPrefab) as ScrollerCellControl;
        // ParentCtl is set before SetData because a cell's UpdateInfo does nothing without a
        // visible parent.
        cell.ParentCtl = this;
        cell.SetData(_list[dataIndex]);
        cell.SetBg(cellIndex);

        return cell;
    }
    #endregion
}
