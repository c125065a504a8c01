/*
 * Lays out a header with a text and a status control on each side, and redoes that layout whenever
 * either text or either status reports an update. Awake attaches one handler to each of the four
 * OnUpdate events, and OnDestroy removes the same four. Both handlers call UpdateView. The
 * serialized text and status references must be assigned before Awake, because Awake dereferences
 * them. UpdateView sizes the right text to its preferred width and places the right status just
 * left of it, while the left text is positioned relative to the left status.
 */
using UnityEngine;

/// <summary>
/// UIHeaderControl.
/// ヘッダー制御.
/// </summary>
public class UIHeaderControl : MonoBehaviour
{
    #region Field
    /// <summary> コンテナ. </summary>
    [SerializeField]
    public RectTransform _container;

    /// <summary> 右側テキスト. </summary>
    [SerializeField]
    private TextEx _rightTxt;

    /// <summary> 右側テキスト制御. </summary>
    private UITextControl _rightTxtCtl;
    

    /// <summary> 左側テキスト. </summary>
    [SerializeField]
    private TextEx _leftTxt;

    /// <summary> 左側テキスト制御. </summary>
    private UITextControl _leftTxtCtl;

    /// <summary> 右側ステータス制御. </summary>
    [Space(10)]
    [SerializeField]
    private TabStatusControl _rightStatusCtl;

    /// <summary> 左側ステータス制御. </summary>
    [SerializeField]
    private TabStatusControl _leftStatusCtl;
    #endregion    // Field


    #region Property
    /// <summary> 右側テキスト制御. </summary>
    public UITextControl RightTxt
    {
        // Looks up the UITextControl on the same object as _rightTxt and caches it, so the lookup
        // repeats only while the cache is null.
        get
        {
            if (this._rightTxtCtl == null)
            {
                this._rightTxtCtl = this._rightTxt.GetComponent<UITextControl>();
            }
            return this._rightTxtCtl;
        }
    }
    

    /// <summary> 左側テキスト制御. </summary>
    public UITextControl LeftTxt
    {
        // Same lazy cache as RightTxt, for the left text.
        get
        {
            if (this._leftTxtCtl == null)
            {
                this._leftTxtCtl = this._leftTxt.GetComponent<UITextControl>();
            }
            return this._leftTxtCtl;
        }
    }

    /// <summary> 右側ステータス制御. </summary>
    public TabStatusControl RightStatusCtl
    {
        get { return this._rightStatusCtl; }
    }

    /// <summary> 左側ステータス制御. </summary>
    public TabStatusControl LeftStatusCtl
    {
        get { return this._leftStatusCtl; }
    }
    #endregion    // Property


    #region UnityMethod
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        this._rightTxt.OnUpdate += this.OnUpdateText;
        this._leftTxt.OnUpdate += this.OnUpdateText;
        this.RightStatusCtl.OnUpdate += this.OnUpdateStatus;
        this.LeftStatusCtl.OnUpdate += this.OnUpdateStatus;

        // クリア.
        this.ClearText();
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected void OnDestroy()
    {
        this._rightTxt.OnUpdate -= this.OnUpdateText;
        this._leftTxt.OnUpdate -= this.OnUpdateText;
        this.RightStatusCtl.OnUpdate -= this.OnUpdateStatus;
        this.LeftStatusCtl.OnUpdate -= this.OnUpdateStatus;
    }
    #endregion    // UnityMethod



    #region Method
    /// <summary>
    /// テキストクリア.
    /// </summary>
    public void ClearText()
    {
        // Empties both texts and calls Hide(false) on both statuses; Awake runs this after the
        // handlers are attached.
        this._rightTxt.text = string.Empty;
        this._leftTxt.text = string.Empty;

        this.RightStatusCtl.Hide(false);
        this.LeftStatusCtl.Hide(false);
    }

    /// <summary>
    /// サイズ更新.
    /// </summary>
    protected void UpdateView()
    {
        // RightTxt sits on the same object as _rightTxt, so this is the right text's own
        // RectTransform. Its width is set to the text's preferred width so the status can be
        // placed against the visible text.
        RectTransform rightTf = this.RightTxt.GetComponent<RectTransform>();
        Vector2 rightSize = rightTf.sizeDelta;
        rightSize.x = this._rightTxt.preferredWidth;
        rightTf.sizeDelta = rightSize;

        // ステータスポジション調整.
        float lastX = rightTf.anchoredPosition.x - rightSize.x - 10f - 2f;
        // The status x is the text's x minus its width minus a 12-unit gap (10 + 2); for example,
        // a text at x -20 with width 100 puts the status at -132.
        _rightStatusCtl.RectTransform.AnchoredPositionX(lastX);

        // 左側.
        RectTransform leftTf = this.LeftTxt.GetComponent<RectTransform>();
        // The left text goes 10 units below the left status's x, or 12 units above it (-10 + 22)
        // when InfoType is not NONE; with the status at x 30 this gives 20 or 42.
        float _leftLastX = _leftStatusCtl.RectTransform.anchoredPosition3D.x - 10f;
        if (LeftStatusCtl.InfoType != InformationType.NONE)
        {
            _leftLastX += 22;
        }

        leftTf.AnchoredPositionX(_leftLastX);
    }
    #endregion    // Method



    #region Callbacks
    /// <summary>
    /// OnUpdateText.
    /// </summary>
    protected void OnUpdateText(TextEx txt)
    {
        // Both callbacks ignore their argument and rerun the full layout, so a change on either
        // side updates both sides.
        this.UpdateView();
    }

    /// <summary>
    /// OnUpdateStatus.
    /// </summary>
    protected void OnUpdateStatus(TabStatusControl ctl)
    {
        this.UpdateView();
    }
    #endregion    // Callbacks
}
