/*
 * A plain text row for MsgEntity data, drawn with the entity's alignment over a transparent
 * background. MsgEntity also carries the row height that MsgScrollerControl reports to the
 * scroller.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MsgScrollerCellControl : ScrollerCellControl
{
    [SerializeField]
    protected Text _msgTxt;

    public MsgScrollerCellControl() : base() { }

    public override void UpdateView()
    {
        base.UpdateView();

        var dt = _dt as MsgEntity;
        if (dt == null) { return; }

        _msgTxt.text = dt.Msg;
        _msgTxt.alignment = dt.Anchor;
    }

    /// <summary>
    /// Ignores the index and makes the background fully transparent, in place of the base class's
    /// alternating stripes.
    /// </summary>
    public override void SetBg(int idx)
    {
        var image = GetComponent<Image>();
        var bgClr = Color.white;
        bgClr.a = 0f;
        if (image != null)
            image.color = bgClr;
    }
}

public class MsgEntity : Data
{
    public string Msg = string.Empty;
    public TextAnchor Anchor = TextAnchor.MiddleCenter;

    /// <summary>
    /// Row height in scroller units, read by MsgScrollerControl.GetCellViewSize.
    /// </summary>
    public float Height = 10;

    public MsgEntity() : base() { }

    public static MsgEntity Create(string msg)
    {
        return new MsgEntity()
        {
            Msg = msg
        };
    }
}
