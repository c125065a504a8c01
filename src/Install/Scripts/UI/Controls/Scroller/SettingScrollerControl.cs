/*
 * A settings list with a single null entry, shown as one cell 100 units high.
 */
using DG.Tweening;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class SettingScrollerControl : ScrollerControl
{
    public SettingScrollerControl() : base() { }

    protected override void Awake()
    {
        base.Awake();

        // The null item exists only so that GetNumberOfCells returns one; the settings cell reads
        // its state from DataManager, not from its data.
        _list.Add(null);
    }

    public void OnDestroy()
    {
    }

    public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 100f;
    }
}
