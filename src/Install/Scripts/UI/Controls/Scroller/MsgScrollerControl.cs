/*
 * A message list whose rows take their height from each MsgEntity.Height instead of the base fixed
 * height.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;

using DG.Tweening;

public class MsgScrollerControl : ScrollerControl
{
    public MsgScrollerControl() : base() { }

    public void UpdateView(List<MsgEntity> list)
    {
        var dm = DataManager.Instance;

        _list.Clear();

        // A null list leaves the scroller empty. If the new list has the same count as the old
        // one, the existing cells are only redrawn, not bound to the new entries.
        if( list != null )
        _list.AddRange(list.ToArray());

        UpdateView();
    }

    public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        var dt = _list[dataIndex] as MsgEntity;
        if (dt != null)
        { return dt.Height; }

        // Entries that are not MsgEntity fall back to the base height of 50.
        return base.GetCellViewSize(scroller, dataIndex);
    }
}
