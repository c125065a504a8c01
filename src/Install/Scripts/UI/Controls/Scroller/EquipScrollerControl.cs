/*
 * Lists the player's owned equipment of one category, chosen by the serialized Type, and keeps
 * that list current. Awake subscribes to that category's owned-data updates, to gold updates and
 * to reward events, and all of them lead to UpdateView; OnDestroy removes the same handlers.
 * UpdateView rebuilds _list from the owned data and puts an EquipAddCellData row first when the
 * owned count is over the limit. It then lets ScrollerControl reload or redraw the cells.
 * GetCellView turns that extra row into a limit cell and every other row into a normal striped
 * cell, and the tab header is rewritten with the owned and equipped counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;

using DG.Tweening;

public class EquipScrollerControl : ScrollerControl
{
    /// <summary>
    /// Set in the inspector. It must not change after Awake, because OnDestroy unsubscribes from
    /// whichever owned list the current value selects.
    /// </summary>
    [SerializeField]
    public EquipScrollerType Type;

    public EquipScrollerControl() : base() { }

    protected override void Awake()
    {
        base.Awake();

        var dm = DataManager.Instance;

        // Reward events are subscribed to whatever Type is, but OnReceiveReward lets only weapon
        // rewards through.
        DataManager.Instance.OnReceiveReward += OnReceiveReward;

        switch (Type)
        {
            case EquipScrollerType.WEAPON: dm.OwnWeapon.OnUpdate += OnUpdateData; break;
            case EquipScrollerType.HEAD: dm.OwnHead.OnUpdate += OnUpdateData; break;
            case EquipScrollerType.BODY: dm.OwnBody.OnUpdate += OnUpdateData; break;
            case EquipScrollerType.ACC: dm.OwnAcc.OnUpdate += OnUpdateData; break;
        }

        // Gold changes also refresh the view, so cells that depend on the gold amount are redrawn.
        dm.GoldAmount.OnUpdate += OnUpdateData;
    }

    public void OnDestroy()
    {
        var dm = DataManager.Instance;

        DataManager.Instance.OnReceiveReward -= OnReceiveReward;

        switch (Type)
        {
            case EquipScrollerType.WEAPON: dm.OwnWeapon.OnUpdate -= OnUpdateData; break;
            case EquipScrollerType.HEAD: dm.OwnHead.OnUpdate -= OnUpdateData; break;
            case EquipScrollerType.BODY: dm.OwnBody.OnUpdate -= OnUpdateData; break;
            case EquipScrollerType.ACC: dm.OwnAcc.OnUpdate -= OnUpdateData; break;
        }

        dm.GoldAmount.OnUpdate -= OnUpdateData;
    }

    /// <summary>
    /// The prefab is loaded from Resources on every call, and its ScrollerCellControl is what the
    /// scroller clones or recycles.
    /// </summary>
    public ScrollerCellControl GetLimitPrefab()
    {
        var prefab = UnityEngine.Resources.Load("Prefabs/UI/Scroller/LimitScrollerCellControlPrefab") as UnityEngine.GameObject;
        var ctl = prefab.GetComponent<ScrollerCellControl>();

        return ctl;
    }

    #region implementation EnhancedScroller.IEnhancedScrollerDelegate
    public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        ScrollerCellControl cell = null;
        // The add-slots row gets the limit prefab and no SetBg call, so it keeps its own
        // background. ParentCtl is set before SetData because UpdateInfo returns early when there
        // is no parent.
        if (_list[dataIndex] is EquipAddCellData)
        {
            cell = _scrollerCtl.GetCellView(GetLimitPrefab()) as ScrollerCellControl;
            cell.ParentCtl = this;
            cell.SetData(_list[dataIndex]);
        }
        else
        {
            cell = _scrollerCtl.GetCellView(_cellPrefab) as ScrollerCellControl;
            cell.ParentCtl = this;
            cell.SetData(_list[dataIndex]);
            cell.SetBg(cellIndex);
        }

        return cell;
    }
    #endregion

    public override void Show(bool isAnim)
    {
        // ScrollerControl.Show already calls UpdateView, so the list is rebuilt before the
        // per-category Show<T> checks the limit.
        base.Show(isAnim);

        var dm = DataManager.Instance;
        switch (Type)
        {
            case EquipScrollerType.WEAPON: Show<WeaponData>(dm.OwnWeapon, isAnim); break;
            case EquipScrollerType.HEAD: Show<HeadWearData>(dm.OwnHead, isAnim); break;
            case EquipScrollerType.BODY: Show<BodyWearData>(dm.OwnBody, isAnim); break;
            case EquipScrollerType.ACC: Show<AccWearData>(dm.OwnAcc, isAnim); break;
         }
    }

    protected void Show<T>(OwnControlData<T> ownCtl, bool isAnim) where T : IEquipData
    {
        var msg = "所持数が枠を超えています。\n売却するか枠を追加してください。";
        msg = ClassEx.Color(msg, Constants.CLR_ERR);

        // The alert appears on every Show while the owned count stays over the limit, not only
        // once.
        if (ownCtl.IsLimitOver)
        {
            GameAccessControl.Instance.UICtl.ShowMsgAlert(msg, null, "OK");
        }
    }

    public override void UpdateView()
    {
        if (!Visible) { return; }

        var dm = DataManager.Instance;

        switch (Type)
        {
            case EquipScrollerType.WEAPON: UpdateView<WeaponData>(dm.OwnWeapon); break;
            case EquipScrollerType.HEAD: UpdateView<HeadWearData>(dm.OwnHead); break;
            case EquipScrollerType.BODY: UpdateView<BodyWearData>(dm.OwnBody); break;
            case EquipScrollerType.ACC: UpdateView<AccWearData>(dm.OwnAcc); break;
        }

        // Runs after _list is rebuilt, so a change in row count, such as the add-slots row
        // appearing, triggers a full reload.
        base.UpdateView();
    }

    protected void UpdateView<T>(OwnControlData<T> ownCtl) where T : IEquipData
    {
        var dm = DataManager.Instance;

        // The enabled list is copied to an array and reversed, so the scroller shows it in the
        // opposite order.
        var array = ownCtl.GetEnabledList().ToArray();
        Array.Reverse(array);

        _list.Clear();
        _list.AddRange(array);

        if (ownCtl.IsLimitOver)
        {
            // Inserted at index 0 so the add-slots row is the first cell whenever the count is
            // over the limit.
            _list.Insert(0, EquipAddCellData.Create(Type));
        }

        var parentCtl = ParentTab;
        if(_isVisible && parentCtl != null && parentCtl.Header != null)
        {
            // With 52 owned and a limit of 50 this gives "52" followed by "/50" in the sub colour.
            // The count comes from List.Count, the whole owned list, and not only from the enabled
            // entries shown.
            var limitStr = string.Format(
                "{0}" + ClassEx.Color("/{1}", Constants.CLR_SUB),
                ownCtl.List.Count, ownCtl.LimitCount);

            parentCtl.Header.RightTxt.Text.text = ClassEx.Color("所持数 ", Constants.CLR_TITLE) + limitStr;
            parentCtl.Header.RightTxt.IsError = ownCtl.IsLimitOver;

            if (ownCtl.IsLimitOver)
            {
                parentCtl.Header.RightStatusCtl.Show(InformationType.ERROR);
            }
            else
            {
                parentCtl.Header.RightStatusCtl.Hide();
            }

            // Only the accessory tab shows the equipped count. Two equipped out of a maximum of
            // three gives "装備数 2/3", with "/3" in the sub colour.
            if (Type == EquipScrollerType.ACC)
            {
                var equipIdx = ownCtl.EquipIdxList.Count.ToString();
                var equipStr = string.Format(ClassEx.Color("/{0}", Constants.CLR_SUB), ownCtl.EquipCountMax);
                parentCtl.Header.LeftTxt.Text.text = "装備数 " + equipIdx + equipStr;
            }
        }
    }

    protected void OnReceiveReward(RewardEntity et)
    {
        // Only weapon rewards refresh the view, whatever category this scroller shows.
        if (et.Type != RewardType.WEAPON) { return; }

        UpdateView();
    }

    /// <summary>
    /// Shared handler for owned-list and gold updates; it does not use its argument.
    /// </summary>
    protected void OnUpdateData(Data dt)
    {
        UpdateView();
    }
}
