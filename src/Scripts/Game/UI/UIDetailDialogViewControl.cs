/*
 * Shows one owned equipment item (a weapon, or head, body or accessory wear) with its name, level,
 * stats, rarity, sell price and sprite, plus buttons to sell, compose, equip and step to its
 * neighbours in the owning list. UpdateView(Data) binds the dialog to an item, subscribing to its
 * OnUpdate so later changes redraw it. It then dispatches on the concrete OwnData type to the
 * generic UpdateView, which fills every field and sets each button's enabled state. The button
 * handlers repeat the same type dispatch, open the shared dialogs through GameAccessControl, and
 * redraw when those close; after a compose, ShowUpdateLv animates the raised level cap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIDetailDialogViewControl : UIDialogViewControl
{
    [SerializeField]
    protected Image _showImg;

    [SerializeField]
    protected Text _nameTxt;

    [SerializeField]
    protected Text _infoTxt;

    [SerializeField]
    protected Text _rareTxt;

    [SerializeField]
    protected Text _sellTxt;

    [SerializeField]
    protected Text _equipTxt;
    
    [SerializeField]
    protected Text _composeTxt;

    [SerializeField]
    protected UIButtonControl _sellBtn;    

    [SerializeField]
    protected UIButtonControl _composeBtn;
    
    [SerializeField]
    protected UIButtonControl _equipBtn;

    [SerializeField]
    protected UIButtonControl _nextBtn;

    [SerializeField]
    protected UIButtonControl _prevBtn;

    [SerializeField]
    protected Text _numTxt;

    /// <summary>
    /// Item currently shown, and the target of the OnUpdate subscription, which UpdateView moves
    /// whenever the item changes.
    /// </summary>
    protected Data _dt;
    /// <summary>
    /// Level-up animation started by ShowUpdateLv; every call to the generic UpdateView kills it.
    /// </summary>
    protected Tween _composeTw;

    protected Vector3 _sellPos = Vector3.zero;

    //=========================================================================
    // コールバック
    //=========================================================================	
    protected override void Awake()
    {
        base.Awake();

        _sellPos = _sellBtn.RectTransform.anchoredPosition3D;
    }

    protected virtual void OnUpdateData(Data dt)
    {
        // Redraws from the stored item whenever the bound data raises OnUpdate, which also cancels
        // any running level-up animation.
        UpdateView(_dt);
    }

    //=========================================================================
    // 関数
    //=========================================================================	    
    public void UpdateView(Data dt)
    {
        // Unsubscribes from the previous item first, so only the shown item triggers redraws.
        // Passing the same item again still leaves exactly one subscription.
        if (_dt != null)
        {
            _dt.OnUpdate -= OnUpdateData;
        }

        _dt = dt;

        if (_dt != null)
        {
            _dt.OnUpdate += OnUpdateData;
        }

        // For null or any type not listed here, only the subscription changes and the view keeps
        // its old contents.
        if (_dt is OwnData<WeaponData>)
        {
            var ownDt = dt as OwnData<WeaponData>;
            UpdateView(ownDt, "Textures/Weapon/weapon_{0:000}");

            _showImg.rectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, -45));
            _showImg.rectTransform.localScale = new Vector3(2, 2, 1);
        }
        else if (_dt is OwnData<HeadWearData>)
        {
            var ownDt = dt as OwnData<HeadWearData>;
            UpdateView(ownDt, "Textures/Players/wear_head_{0:000}");
        }
        else if (_dt is OwnData<BodyWearData>)
        {
            var ownDt = dt as OwnData<BodyWearData>;
            UpdateView(ownDt, "Textures/Players/wear_body_{0:000}");
        }
        else if (_dt is OwnData<AccWearData>)
        {
            var ownDt = dt as OwnData<AccWearData>;
            UpdateView(ownDt, "Textures/Players/wear_acc_{0:000}");
        }
    }

    protected void UpdateView<T>(OwnData<T> ownDt, string fmtStr) where T : IEquipData
    {
        var dataMn = DataManager.Instance;
        var dt = ownDt.Target;
        var weaponDt = dt as WeaponData;

        // Stops any level-up animation so it cannot overwrite the name text written below.
        if (_composeTw != null)
        {
            _composeTw.Kill();
            _composeTw = null;
        }

        if (dataMn.Game.IsCompose)
        {
            _composeBtn.SetVisible(true);
        }
        else
        {
            _composeBtn.SetVisible(false);
        }

        // isMax means the level cap has reached the compose limit; such items show the (上限) tag
        // and cannot be composed.
        bool isMax = dt.ComposeLevelLimit <= dt.Level.Max;

        _nameTxt.text = dt.GetNameString(true, ownDt.IsEquip);

        if (dt.LevelType != EquipLevelType.NONE)
        {
            StringFormatEntity formatEt = StringFormatEntity.Create();
            formatEt.Title.Size = Mathf.CeilToInt(9.8f);
            formatEt.Sub1.Color = isMax ? Constants.CLR_MAX : Constants.CLR_SUB;

            _nameTxt.text += " " + BaseLevelData.GetCustomLvString(dt.Level.Value, dt.Level.Max, true, true, formatEt);

            if (isMax)
            {
                _nameTxt.text += "<size=2> </size>" + ClassEx.Color("(上限)", Constants.CLR_MAX);
            }
        }
                
        if (weaponDt != null)
        {          
            _nameTxt.text += "\n" + ClassEx.Size(weaponDt.GetTypeString(true, true), 9);
        }

        _infoTxt.text = dt.GetStatusString(true);
        _sellTxt.text = dataMn.GoldAmount.GetAmountString(dt.SellGold, true);
        _composeTxt.text = "合成";

        // The compose label gets a red second line giving the reason composing is unavailable: the
        // item cannot level, or it is at the cap.
        if (dt.LevelType == EquipLevelType.NONE)
        {
            _composeTxt.text += "\n" + ClassEx.ColorSize("(合成不可)", Constants.CLR_ERR, 7);
        }
        else if (isMax)
        {
            _composeTxt.text += "\n" + ClassEx.ColorSize("(上限)", Constants.CLR_ERR, 7);
        }

        _rareTxt.text = dt.GetRareString(true);
        // Position is one-based over the owning list: index 0 of 5 items shows 1/5, with the total
        // in the sub colour.
        _numTxt.text = string.Format("{0}" + ClassEx.Color("/{1}", Constants.CLR_SUB), ownDt.Idx + 1, ownDt.Parent.List.Count);

        // The sprite path takes the item id zero-padded to three digits, so a weapon with id 7
        // loads weapon_007.
        string path = string.Format(fmtStr, ownDt.Target.Id);
        var tex = Resources.Load<Texture2D>(path);

        Utils.UI.LoadDotImage(_showImg, tex, ownDt.Target.Bounds);

        // When the owning list is over its limit, compose and equip are both locked.
        if (ownDt.Parent.IsLimitOver)
        {
            _composeBtn.Enable = false;
            _equipBtn.Enable = false;
        }
        else
        {
            if (dt.LevelType != EquipLevelType.NONE && !isMax)
            {
                // Compose is enabled only for a levelable item below the cap whose GetComposeList
                // for this index is not empty.
                _composeBtn.Enable = 0 < ownDt.Parent.GetComposeList(ownDt.Idx).Count;
            }
            else
            {
                _composeBtn.Enable = false;
            }

            // With a minimum equip count, the button is disabled for an equipped item, so only
            // unequipped items can be acted on here; with no minimum it works either way.
            if (0 < ownDt.Parent.EquipCountMin)
            {
                _equipBtn.Enable = !ownDt.IsEquip;
            }
            else
            {
                _equipBtn.Enable = true;
            }
        }
        
        _equipTxt.text = ownDt.IsEquip ? "はずす" : "装備";

        // 次へ
        CanvasGroup nextCg = _nextBtn.GetComponent<CanvasGroup>();

        // A button whose neighbour is missing (Get returns null) is disabled and dimmed to 0.2
        // alpha rather than hidden.
        if (ownDt.Parent.Get(ownDt.Idx - 1) != null)
        {
            _nextBtn.Enable = true;
            nextCg.alpha = 1;
        }
        else
        {
            _nextBtn.Enable = false;
            nextCg.alpha = 0.2f;
        }

        // 前へ
        CanvasGroup prevCg = _prevBtn.GetComponent<CanvasGroup>();

        if (ownDt.Parent.Get(ownDt.Idx + 1) != null)
        {
            _prevBtn.Enable = true;
            prevCg.alpha = 1;
        }
        else
        {
            _prevBtn.Enable = false;
            prevCg.alpha = 0.2f;
        }

        _sellBtn.Enable = ownDt.IsSell;
    }

    /// <summary> Lv情報を更新表示 </summary>
    protected void ShowUpdateLv<T>(OwnData<T> ownDt, ComposeResultEntity et) where T : IEquipData
    {
        // With no result entity there is nothing to animate, and the view keeps what UpdateView
        // drew.
        if (et == null)
        {
            return;
        }

        var dt = ownDt.Target;
        var weaponDt = dt as WeaponData;

        StringFormatEntity formatEt = StringFormatEntity.Create();
        formatEt.Title.Size = Mathf.CeilToInt(9.8f);
        formatEt.Sub1.Color = Constants.CLR_UPDATE;

        // Draws the name with a given level cap and, while that cap is still below et.ToLevel, a
        // +N tail for the difference.
        Action<int> act = (lvMax) =>
        {
            _nameTxt.text = (dt.GetNameString(true, ownDt.IsEquip)) + " ";
            _nameTxt.text += BaseLevelData.GetCustomLvString(dt.Level.Value, lvMax, true, true, formatEt);

            int higher = et.ToLevel - lvMax;

            if (0 < higher){
                _nameTxt.text += ClassEx.Color(string.Format("+{0}", higher), formatEt.Sub1.Color);
            }

            if (weaponDt != null)
            {          
                _nameTxt.text += "\n" + ClassEx.Size(weaponDt.GetTypeString(true, true), 9);
            }
        };

        act(et.FromLevel);

        // After 0.1 s the cap counts from FromLevel to ToLevel over one second, truncated to
        // integers; from 10 to 13 the name reads 10 +3, then 11 +2, 12 +1 and finally 13. One
        // second later UpdateView restores the normal display and kills this sequence.
        _composeTw = DOTween.Sequence()
        .AppendInterval(0.1f)
        .Append(DOVirtual.Float(et.FromLevel, et.ToLevel, 1f, (lvMax) =>
        {
            act((int)lvMax);
                
        }).SetEase(Ease.Linear))
        .AppendInterval(1)
        .AppendCallback(() =>
        {
            UpdateView(_dt);
        });        
    }

    //=========================================================================
    // コールバック
    //=========================================================================	
    public void OnSell()
    {
        // Closes the detail dialog only when the callback reports a sale; otherwise it stays open.
        Action<bool> act = (isSell) =>
        {
            if (isSell)
            {
                Hide(true);
            }
        };

        // Passes the item on under its concrete OwnData type; any other type does nothing.
        if (_dt is OwnData<WeaponData>)
        {
            var ownDt = _dt as OwnData<WeaponData>;
            GameAccessControl.Instance.UICtl.OnSell(ownDt, act);
        }
        else if (_dt is OwnData<HeadWearData>)
        {
            var ownDt = _dt as OwnData<HeadWearData>;
            GameAccessControl.Instance.UICtl.OnSell(ownDt, act);
        }
        else if (_dt is OwnData<BodyWearData>)
        {
            var ownDt = _dt as OwnData<BodyWearData>;
            GameAccessControl.Instance.UICtl.OnSell(ownDt, act);
        }
        else if (_dt is OwnData<AccWearData>)
        {
            var ownDt = _dt as OwnData<AccWearData>;
            GameAccessControl.Instance.UICtl.OnSell(ownDt, act);
        }
    }

    public void OnEquip()
    {
        // Redraws after the equip dialog closes, whether or not it was confirmed.
        GameAccessControl.Instance.UICtl.ShowEquipDialog(_dt, (isYes) =>
        {
            UpdateView(_dt);
        });
    }

    public void OnCompose()
    {
        GameAccessControl.Instance.UICtl.ShowComposeDialog(_dt, (isYes, resultEt) =>
        {
            // UpdateView must run before ShowUpdateLv because UpdateView kills _composeTw; in the
            // other order the new animation would be cancelled at once.
            UpdateView(_dt);

            if (_dt is OwnData<WeaponData>)
            {
                var ownDt = _dt as OwnData<WeaponData>;
                ShowUpdateLv(ownDt, resultEt);
            }
            else if (_dt is OwnData<HeadWearData>)
            {
                var ownDt = _dt as OwnData<HeadWearData>;
                ShowUpdateLv(ownDt, resultEt);
            }
            else if (_dt is OwnData<BodyWearData>)
            {
                var ownDt = _dt as OwnData<BodyWearData>;
                ShowUpdateLv(ownDt, resultEt);
            }
            else if (_dt is OwnData<AccWearData>)
            {
                var ownDt = _dt as OwnData<AccWearData>;
                ShowUpdateLv(ownDt, resultEt);
            }
        });
    }

    public void OnNext()
    {
        if (_dt is OwnData<WeaponData>)
        {
            var ownDt = _dt as OwnData<WeaponData>;
            // Moves to the lower index; when Get finds nothing there, the view stays on the
            // current item.
            var et = ownDt.Parent.Get(ownDt.Idx - 1);

            if (et != null)
            {        
                UpdateView(et);
            }
        }
        else if (_dt is OwnData<HeadWearData>)
        {
            var ownDt = _dt as OwnData<HeadWearData>;
            var et = ownDt.Parent.Get(ownDt.Idx - 1);

            if (et != null)
            {        
                UpdateView(et);
            }
        }
        else if (_dt is OwnData<BodyWearData>)
        {
            var ownDt = _dt as OwnData<BodyWearData>;
            var et = ownDt.Parent.Get(ownDt.Idx - 1);

            if (et != null)
            {        
                UpdateView(et);
            }
        }
        else if (_dt is OwnData<AccWearData>)
        {
            var ownDt = _dt as OwnData<AccWearData>;
            var et = ownDt.Parent.Get(ownDt.Idx - 1);

            if (et != null)
            {        
                UpdateView(et);
            }
        }
    }

    public void OnPrev()
    {
        // 次へは降順
        if (_dt is OwnData<WeaponData>)
        {
            var ownDt = _dt as OwnData<WeaponData>;
            // Moves to the higher index, staying on the current item when Get finds nothing there.
            var et = ownDt.Parent.Get(ownDt.Idx + 1);

            if (et != null)
            {        
                UpdateView(et);
            }
        }   
        else if (_dt is OwnData<HeadWearData>)
        {
            var ownDt = _dt as OwnData<HeadWearData>;
            var et = ownDt.Parent.Get(ownDt.Idx + 1);

            if (et != null)
            {        
                UpdateView(et);
            }
        } 
        else if (_dt is OwnData<BodyWearData>)
        {
            var ownDt = _dt as OwnData<BodyWearData>;
            var et = ownDt.Parent.Get(ownDt.Idx + 1);

            if (et != null)
            {        
                UpdateView(et);
            }
        } 
        else if (_dt is OwnData<AccWearData>)
        {
            var ownDt = _dt as OwnData<AccWearData>;
            var et = ownDt.Parent.Get(ownDt.Idx + 1);

            if (et != null)
            {        
                UpdateView(et);
            }
        }      
    }
}
