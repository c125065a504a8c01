/*
 * Drives one stamp-style reward slot. Unselect greys the background and hides the decoration
 * image, while Select either snaps to the selected look or plays a short stamp animation with a
 * sound. IsSelect records which of the two was applied last, and Type tells the dialog which
 * reward this slot grants.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


//##################################################
/// <summary>
/// bonus部品の制御クラス
/// </summary>
public class UIBonusPartControl : MonoBehaviour
{

    //--------------------------------------------------------
    // 定数定義
    //--------------------------------------------------------

    /// <summary> 選択時の色 </summary>
    protected static Color CLR_BG_SELECT = Color.white;
    /// <summary> 未選択時の色 </summary>
    protected static Color CLR_BG_UNSELECT = new Color(0.627451f, 0.627451f, 0.627451f);

    //--------------------------------------------------------
    // インスペクタ設定
    //--------------------------------------------------------

    /// <summary> タイプ </summary>
    public RewardType Type;
    /// <summary> 背景画像 </summary>
    [SerializeField]
    protected Image _bgImg;
    /// <summary> 選択時の装飾 </summary>
    [SerializeField]
    protected Image _selectImg;

    //--------------------------------------------------------
    // アクセッサ定義
    //--------------------------------------------------------

    /// <summary> 選択しているかどうか </summary>
    public bool IsSelect
    {
        get; protected set;
    }

    //--------------------------------------------------------
    // GameObjectコールバック定義
    //--------------------------------------------------------

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        IsSelect = false;

        // Every part begins in the unselected look.
        Unselect();
    }

    //--------------------------------------------------------
    // 公開メソッド定義
    //--------------------------------------------------------

    /// <summary>
    /// 選択
    /// </summary>
    public void Select(bool isAnim)
    {
        // Re-enabled here because Unselect disables it.
        _selectImg.enabled = true;

        Color selectClr = _bgImg.color;
        Color selectImgClr = _selectImg.color;

        // Over 0.1 seconds, the animated path fades the background from grey to white and the
        // decoration from transparent to opaque. Meanwhile a sequence of three 0.1 second steps
        // runs: the decoration shrinks from 1.2 to normal size and plays the stamp sound, then the
        // background dips to 0.8 scale and returns, about 0.3 seconds in all.
        if (isAnim) {
            float total = 0.1f;

            // 初期設定
            _bgImg.color = CLR_BG_UNSELECT;
            _bgImg.DOColor(CLR_BG_SELECT, total);

            // フェードイン
            selectImgClr.a = 0f;
            // Only alpha is changed, so the decoration keeps its own tint.
            _selectImg.color = selectImgClr;
            _selectImg.DOFade(1f, total).SetEase(Ease.Linear);

            // サイズ変更
            _selectImg.rectTransform.localScale
                = new Vector3(1.2f, 1.2f, total);

            Sequence seq = DOTween.Sequence();
            seq.Append(
                _selectImg.rectTransform
                .DOScale(new Vector3(1f, 1f, 1f), total)
                .SetEase(Ease.Linear)
                .OnComplete(() => {
                    // ハンコSE
                    SoundManager.Instance.PlaySound(SoundType.Stamp);
                })
            );
            seq.Append(
                _bgImg.rectTransform
                .DOScale(new Vector3(0.8f, 0.8f, 1f), total)
                .SetEase(Ease.Linear)
            );
            seq.Append(
                _bgImg.rectTransform
                .DOScale(new Vector3(1f, 1f, 1f), total)
                .SetEase(Ease.Linear)
            );

        } else {
            // Instant path: the same end colours as the animation, without tweens or sound.
            _bgImg.color = CLR_BG_SELECT;

            selectImgClr.a = 1f;
            _selectImg.color = selectImgClr;
        }

        // 選択した
        IsSelect = true;
    }

    /// <summary>
    /// 未選択
    /// </summary>
    public void Unselect()
    {
        _bgImg.color = CLR_BG_UNSELECT;
        // Hiding the decoration is enough to remove the stamp; its alpha and scale are left as
        // they are until the next animated Select resets them.
        _selectImg.enabled = false;

        IsSelect = false;
    }

}
