using System;
using UnityEngine.UI;

/// <summary>
/// TextEx.
/// 文字が変わったときに通知するテキスト.
/// </summary>
public class TextEx : Text
{
    /// <summary> 文字の更新通知. </summary>
    public event Action<TextEx> OnUpdate;

    /// <summary> 文字. </summary>
    public override string text
    {
        get { return base.text; }
        set
        {
            if (base.text == value)
            {
                return;
            }
            base.text = value;
            if (this.OnUpdate != null)
            {
                this.OnUpdate(this);
            }
        }
    }
}
