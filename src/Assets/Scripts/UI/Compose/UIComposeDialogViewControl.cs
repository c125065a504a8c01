/*
 * Drives the dialog for combining owned gear, either a weapon or a head, body or accessory wear
 * item, with other selected items. UpdateView binds one OwnData item to the dialog. It picks the
 * compose type and icon from the item's concrete type, then fills the header. The header shows the
 * projected max level, the selection count, the gold cost and whether composing is allowed. Each
 * change to the scroller's selection raises OnUpdate, which redraws the header. OnCompose runs the
 * matching owner's Compose. On success it stores the before and after max levels in LastResultEt,
 * saves, and hides the dialog.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using TMPro;
using DG.Tweening;

//##################################################
/// <summary>
/// 合成結果格納エンティティ
/// </summary>
public class ComposeResultEntity
{

    //--------------------------------------------------------
    // メンバ定義
    //--------------------------------------------------------

    /// <summary>
    /// 合成前レベル
    /// </summary>
    public int FromLevel;

    /// <summary>
    /// 合成後レベル
    /// </summary>
    public int ToLevel;

    //--------------------------------------------------------
    // 公開メソッド定義
    //--------------------------------------------------------

    /// <summary>
    /// 生成
    /// </summary>
    public static ComposeResultEntity Create(int fromLv, int toLv)
    {
        // A plain holder for the max level before and after a compose. OnCompose creates it with
        // both levels at 0 and fills them in during the compose.
        return new ComposeResultEntity() {
            FromLevel = fromLv,
            ToLevel = toLv
        };
    }

}

//##################################################
/// <summary>
/// 合成ダイアログの制御クラス
/// </summary>
public class UIComposeDialogViewControl : UIDialogViewControl
{
    //--------------------------------------------------------
    // インスペクタ設定
    //--------------------------------------------------------

    /// <summary>
    /// 表示画像
    /// </summary>
    [SerializeField]
    protected Image _showImg;
    /// <summary>
    /// 名前テキスト
    /// </summary>
    [SerializeField]
    protected Text _nameTxt;
    /// <summary>
    /// LVテキスト
    /// </summary>
    [SerializeField]
    protected Text _lvTxt;
    /// <summary>
    /// 情報テキスト
    /// </summary>
    [SerializeField]
    protected Text _infoTxt;
    /// <summary>
    /// レアテキスト
    /// </summary>
    [SerializeField]
    protected Text _rareTxt;
    /// <summary>
    /// 合成ボタン
    /// </summary>
    [SerializeField]
    protected UIButtonControl _composeBtn;
    /// <summary>
    /// 合成金額
    /// </summary>
    [SerializeField]
    protected UITextControl _amountTxt;
    /// <summary>
    /// スクロール制御
    /// </summary>
    [SerializeField]
    protected ComposeScrollerControl _scrollerCtl;

    //--------------------------------------------------------
    // メンバ定義
    //--------------------------------------------------------

    /// <summary> 合成対象データ </summary>
    protected Data _dt;

    /// <summary> 表示画像の初期回転 </summary>
    private Quaternion _defaultShowImgRot;
    /// <summary> 表示画像の初期スケール </summary>
    private Vector3 _defaultShowImgScale;

    //--------------------------------------------------------
    // アクセッサ定義
    //--------------------------------------------------------

    /// <summary> 合成結果エンティティ </summary>
    public ComposeResultEntity LastResultEt {
        // Null after Awake and after each Show. Only a successful OnCompose sets it, just before
        // the dialog hides, so it holds the result of the compose that closed the dialog.
        get; protected set;
    }

    /// <summary>
    /// 武具のデータ取得
    /// </summary>
    public Data Data {
        get {
            return _dt;
        }
    }

    //--------------------------------------------------------
    // GameObjectコールバック定義
    //--------------------------------------------------------

    /// <summary>
    /// 初期処理
    /// </summary>
    protected override void Awake()
    {
        // 更新通知の登録
        _scrollerCtl.OnUpdate += OnUpdateScroller;
        // 合成結果エンティティクリア
        LastResultEt = null;
        // 表示画像の初期状態を保持
        _defaultShowImgRot = _showImg.rectTransform.rotation;
        // UpdateView restores the image to these values, because only the weapon branch rotates
        // and scales it. Without the reset, a wear icon shown after a weapon would stay tilted and
        // doubled in size.
        _defaultShowImgScale = _showImg.rectTransform.localScale;

        base.Awake();
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    protected override void OnDestroy()
    {
        // 更新通知の削除
        _scrollerCtl.OnUpdate -= OnUpdateScroller;

        base.OnDestroy();
    }

    //--------------------------------------------------------
    // 公開メソッド定義
    //--------------------------------------------------------

    /// <summary>
    /// 表示する
    /// </summary>
    public override void Show(bool isAnim, Action<bool> onClose = null)
    {
        // Selections and the result from a previous opening are cleared on every Show. Stale
        // indices would otherwise skew the level, cost and button state.
        base.Show(isAnim, onClose);

        // 選択状態クリア
        _scrollerCtl.SelectedIdxList.Clear();

        // 合成結果エンティティクリア
        LastResultEt = null;
    }

    //--------------------------------------------------------
    // 表示更新処理定義
    //--------------------------------------------------------

    /// <summary>
    /// 表示更新処理
    /// </summary>
    public void UpdateView(Data dt)
    {
        DataManager dtMng = DataManager.Instance;
        // The stored data drives every later header refresh and OnCompose, so it must be set
        // before the selection changes.
        _dt = dt;

        // 合成タイプの設定
        _scrollerCtl.BaseData = _dt;

        // 表示画像の回転、サイズを初期状態に戻す
        _showImg.rectTransform.rotation = _defaultShowImgRot;
        _showImg.rectTransform.localScale = _defaultShowImgScale;

        // The item's type chooses the compose type, the texture folder and the prefix. If no
        // branch matches, the list and icon are left as they were.
        if (_dt as OwnData<WeaponData> != null) {
            OwnData<WeaponData> ownDt = (OwnData<WeaponData>)_dt;
            WeaponData weaponDt = ownDt.Target;

            // 合成リストを更新
            _scrollerCtl.UpdateList(ComposeType.WEAPON, ownDt.Idx);

            // アイテムアイコンの読込
            string imagePath = string.Format(
                "Textures/Weapon/weapon_{0:000}",
                ownDt.Target.Id
            );
            // The Id is padded to three digits, so Id 7 loads "Textures/Weapon/weapon_007". Bounds
            // then selects the part of the texture that is shown.
            var towerTex = Resources.Load<Texture2D>(imagePath);

            // ロード画像の切り出し
            Utils.UI.LoadDotImage(
                _showImg,
                towerTex,
                ownDt.Target.Bounds
            );

            // 座標、サイズ調整
            _showImg.rectTransform.rotation
                = Quaternion.Euler(new Vector3(0f, 0f, -45f));
            // Only weapon icons are tilted by -45 degrees and doubled in size. The reset above
            // undoes this for the other types.
            _showImg.rectTransform.localScale
                = new Vector3(2f, 2f, 1f);

        } else if (_dt as OwnData<HeadWearData> != null) {
            OwnData<HeadWearData> ownDt = (OwnData<HeadWearData>)_dt;

            // 合成リストを更新
            _scrollerCtl.UpdateList(ComposeType.HEAD, ownDt.Idx);

            // アイテムアイコンの読込
            string imagePath = string.Format(
                "Textures/Players/wear_head_{0:000}",
                ownDt.Target.Id
            );
            var towerTex = Resources.Load<Texture2D>(imagePath);

            // ロード画像の切り出し
            Utils.UI.LoadDotImage(
                _showImg,
                towerTex,
                ownDt.Target.Bounds
            );
        } else if (_dt as OwnData<BodyWearData> != null) {
            OwnData<BodyWearData> ownDt = (OwnData<BodyWearData>)_dt;

            // 合成リストを更新
            _scrollerCtl.UpdateList(ComposeType.BODY, ownDt.Idx);

            // アイテムアイコンの読込
            string imagePath = string.Format(
                "Textures/Players/wear_body_{0:000}",
                ownDt.Target.Id
            );
            var towerTex = Resources.Load<Texture2D>(imagePath);

            // ロード画像の切り出し
            Utils.UI.LoadDotImage(
                _showImg,
                towerTex,
                ownDt.Target.Bounds
            );
        } else if (_dt as OwnData<AccWearData> != null) {
            OwnData<AccWearData> ownDt = (OwnData<AccWearData>)_dt;

            // 合成リストを更新
            _scrollerCtl.UpdateList(ComposeType.ACC, ownDt.Idx);

            // アイテムアイコンの読込
            string imagePath = string.Format(
                "Textures/Players/wear_acc_{0:000}",
                ownDt.Target.Id
            );
            var towerTex = Resources.Load<Texture2D>(imagePath);

            // ロード画像の切り出し
            Utils.UI.LoadDotImage(
                _showImg,
                towerTex,
                ownDt.Target.Bounds
            );
        }

        // ヘッダ表示の更新
        UpdateHeaderView();
    }

    /// <summary>
    /// ヘッダー部表示更新処理
    /// </summary>
    protected void UpdateHeaderView()
    {
        // Sends the stored data to the weapon overload or to the generic wear overload. For an
        // unknown type the header is left unchanged.
        DataManager dtMng = DataManager.Instance;

        // 段階別ハンドリング
        if (_dt as OwnData<WeaponData> != null) {
            // 武器
            OwnData<WeaponData> ownDt = (OwnData<WeaponData>)_dt;
            UpdateHeaderView(ownDt);
        } else if (_dt as OwnData<HeadWearData> != null) {
            // 頭
            OwnData<HeadWearData> ownDt = (OwnData<HeadWearData>)_dt;
            UpdateHeaderView(ownDt);
        } else if (_dt as OwnData<BodyWearData> != null) {
            // 体
            OwnData<BodyWearData> ownDt = (OwnData<BodyWearData>)_dt;
            UpdateHeaderView(ownDt);
        } else if (_dt as OwnData<AccWearData> != null) {
            // アクセ
            OwnData<AccWearData> ownDt = (OwnData<AccWearData>)_dt;
            UpdateHeaderView(ownDt);
        }
    }

    /// <summary>
    /// The projected level, cost and button state all come from the owner collection (Parent),
    /// given this item's index and the scroller's current selection.
    /// </summary>
    protected void UpdateHeaderView(OwnData<WeaponData> ownDt)
    {
        DataManager dtMng = DataManager.Instance;
        WeaponData dt = ownDt.Target;

        // 名前
        _nameTxt.text = dt.GetNameString(true, ownDt.IsEquip);
        // レア
        _rareTxt.text = dt.GetRareString(true);

        // 合成後レベル
        int addLevel = ownDt.Parent.GetComposeLevel(
            ownDt.Idx,
            _scrollerCtl.SelectedIdxList
        );
        // Example: current max 10 and a projected 13 give an increase of 3, shown as "+3". A
        // projected level equal to the current one shows no increase.
        int updateLevel = addLevel - ownDt.Target.Level.Max;

        // 現在のレベル上限
        var isLimitLv = (ownDt.Target.ComposeLevelLimit <= addLevel);

        var addBuf = (0 < updateLevel)
        ? ("+" + updateLevel).Color(isLimitLv ? Constants.CLR_MAX : Constants.CLR_UPDATE)
        : string.Empty;
        if (isLimitLv) {
            addBuf += "(上限)".Color(isLimitLv ? Constants.CLR_MAX : Constants.CLR_STD);
        }

        // The small-size space tag puts a narrow gap between the current max level and the
        // increase suffix.
        _lvTxt.text =
            "最大LV.".Color(Constants.CLR_TITLE)
            + dt.Level.Max
            + string.Format("<size=2> </size>")
            + addBuf;

        // 情報
        int dispCount = _scrollerCtl.SelectedCount;
        int dispCountMax = _scrollerCtl.SelectedCountMax;

        // The count turns to the max colour once the selection reaches its limit, for example 5/5.
        // At 4/5 it keeps the standard colour.
        Color txtColor = (dispCount < dispCountMax)
            ? Constants.CLR_STD : Constants.CLR_MAX;
        string amountStr
            = Utils.GetColorString("{0}/{1}", txtColor);
        // The coloured "{0}/{1}" pattern is joined with the message, and the count and limit are
        // filled in afterwards.
        _infoTxt.text = string.Format(
            amountStr + " を選択中 (選択した武具は合成後に無くなります)",
            dispCount,
            dispCountMax
        );

        // 合成ボタンステータス
        _composeBtn.Enable = ownDt.Parent.IsCompose(ownDt.Idx, _scrollerCtl.SelectedIdxList);

        // 金額
        _amountTxt.Text.text = dtMng.GoldAmount.GetAmountString(ownDt.Parent.GetComposeGold(ownDt.Idx, _scrollerCtl.SelectedIdxList), true);
        // The cost is computed again here and not reused from the line above. IsError marks the
        // amount when the gold on hand cannot cover it.
        _amountTxt.IsError = !(dtMng.GoldAmount.CanUse(ownDt.Parent.GetComposeGold(ownDt.Idx, _scrollerCtl.SelectedIdxList)));

    }

    /// <summary>
    /// Works the same way as the weapon overload for any WearData type. This one method serves the
    /// head, body and accessory items.
    /// </summary>
    protected void UpdateHeaderView<T>(OwnData<T> ownDt) where T : WearData
    {
        DataManager dtMng = DataManager.Instance;
        WearData dt = ownDt.Target;

        // 名前
        _nameTxt.text = dt.GetNameString(true, ownDt.IsEquip);
        // レア
        _rareTxt.text = dt.GetRareString(true);

        // 合成後レベル
        int addLevel = ownDt.Parent.GetComposeLevel(
            ownDt.Idx,
            _scrollerCtl.SelectedIdxList
        );
        int updateLevel = addLevel - ownDt.Target.Level.Max;

        // 現在のレベル上限
        var isLimitLv = (ownDt.Target.ComposeLevelLimit <= addLevel);

        var addBuf = (0 < updateLevel)
        ? ("+" + updateLevel).Color(isLimitLv ? Constants.CLR_MAX : Constants.CLR_UPDATE)
        : string.Empty;
        if (isLimitLv) {
            addBuf += "(上限)".Color(isLimitLv ? Constants.CLR_MAX : Constants.CLR_STD);
        }

        _lvTxt.text =
            "最大LV.".Color(Constants.CLR_TITLE)
            + dt.Level.Max
            + string.Format("<size=2> </size>")
            + addBuf;

        // 情報
        int dispCount = _scrollerCtl.SelectedCount;
        int dispCountMax = _scrollerCtl.SelectedCountMax;

        Color txtColor = (dispCount < dispCountMax)
            ? Constants.CLR_STD : Constants.CLR_MAX;
        string amountStr
            = Utils.GetColorString("{0}/{1}", txtColor);
        _infoTxt.text = string.Format(
            amountStr + " を選択中 (選択した武具は合成後に無くなります)",
            dispCount,
            dispCountMax
        );

        // 合成ボタンステータス
        _composeBtn.Enable = ownDt.Parent.IsCompose(ownDt.Idx, _scrollerCtl.SelectedIdxList);

        // 金額
        _amountTxt.Text.text = dtMng.GoldAmount.GetAmountString(ownDt.Parent.GetComposeGold(ownDt.Idx, _scrollerCtl.SelectedIdxList), true);
        _amountTxt.IsError = !(dtMng.GoldAmount.CanUse(ownDt.Parent.GetComposeGold(ownDt.Idx, _scrollerCtl.SelectedIdxList)));

    }

    //--------------------------------------------------------
    // 合成動作処理
    //--------------------------------------------------------

    /// <summary>
    /// 合成を行う
    /// </summary>
    public void OnCompose()
    {
        DataManager dtMng = DataManager.Instance;

        // 合成成功フラグ
        bool isComposeOk = false;

        // 結果更新クラス
        var resultEt = ComposeResultEntity.Create(0, 0);

        if (_dt as OwnData<WeaponData> != null) {
            OwnData<WeaponData> ownDt = (OwnData<WeaponData>)_dt;

            // The max level is read before Compose. ToLevel is read from the same Target after a
            // successful Compose, so the result shows the level before and after the change.
            resultEt.FromLevel = ownDt.Target.Level.Max;

            // If Compose returns false, nothing is recorded or saved, and the dialog stays open.
            if (dtMng.OwnWeapon.Compose(ownDt.Idx, _scrollerCtl.SelectedIdxList)) {

                resultEt.ToLevel = ownDt.Target.Level.Max;

                isComposeOk = true;
            }
        } else if (_dt as OwnData<HeadWearData> != null) {
            OwnData<HeadWearData> ownDt = (OwnData<HeadWearData>)_dt;

            resultEt.FromLevel = ownDt.Target.Level.Max;
            if (dtMng.OwnHead.Compose(ownDt.Idx, _scrollerCtl.SelectedIdxList)) {
                resultEt.ToLevel = ownDt.Target.Level.Max;

                isComposeOk = true;
            }
        } else if (_dt as OwnData<BodyWearData> != null) {
            OwnData<BodyWearData> ownDt = (OwnData<BodyWearData>)_dt;

            resultEt.FromLevel = ownDt.Target.Level.Max;
            if (dtMng.OwnBody.Compose(ownDt.Idx, _scrollerCtl.SelectedIdxList)) {
                resultEt.ToLevel = ownDt.Target.Level.Max;

                isComposeOk = true;
            }
        } else if (_dt as OwnData<AccWearData> != null) {
            OwnData<AccWearData> ownDt = (OwnData<AccWearData>)_dt;

            resultEt.FromLevel = ownDt.Target.Level.Max;
            if (dtMng.OwnAcc.Compose(ownDt.Idx, _scrollerCtl.SelectedIdxList)) {
                resultEt.ToLevel = ownDt.Target.Level.Max;

                isComposeOk = true;
            }
        }

        // Order matters here: the result is stored first, then the data is saved, and only then is
        // the dialog hidden, so code that runs on close can read LastResultEt.
        if (isComposeOk) {
            // 合成結果エンティティ設定
            LastResultEt = resultEt;

            // 保存
            dtMng.Save();
            // 画面を閉じる
            Hide(true);
        }
    }

    //--------------------------------------------------------
    // イベント定義
    //--------------------------------------------------------

    /// <summary>
    /// 選択リストの更新
    /// </summary>
    protected void OnUpdateScroller(ComposeScrollerControl ctl)
    {
        // Runs on every selection change from the scroller. It keeps the level, count, cost and
        // button state matched to the current selection.
        UpdateHeaderView();
    }

}
