/*
 * The add-slots row shown first in an over-limit equipment list. Its purchase button is enabled
 * only when enough gems are available. OnAdd reads the category from the bound EquipAddCellData,
 * spends the gems, raises that category's limit and saves.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using System;

public class LimitScrollerCellControl : ScrollerCellControl
{
    [SerializeField]
    protected RectTransform _addGrpTf;
    [SerializeField]
    protected Text _AddTxt;

    [SerializeField]
    protected UIButtonControl _purchaseBtn;

    /// <summary>
    /// Used both as the gem cost and as the number of slots added, so one purchase spends 10 gems
    /// for 10 slots.
    /// </summary>
    protected const int GEM_ADD = 10;

    public LimitScrollerCellControl() : base() { }

    protected override void Awake()
    {
        base.Awake();

        var pos = _addGrpTf.anchoredPosition3D;

        // Places the group from its label's width: a preferred width of 80 gives -(24 + 80) * 0.5
        // - 25 = -77.
        pos.x = -(24f + _AddTxt.preferredWidth) * 0.5f - 25f;

        _addGrpTf.anchoredPosition3D = pos;
    }

    public override void UpdateView()
    {
        base.UpdateView();

        var dm = DataManager.Instance;
        _purchaseBtn.Enable = dm.GemAmount.CanUse(GEM_ADD);
    }

    public void OnAdd()
    {
        var dm = DataManager.Instance;
        // _dt is expected to be the EquipAddCellData that EquipScrollerControl inserts for this
        // row.
        var limitDt = _dt as EquipAddCellData;
        var addCnt = GEM_ADD;
        switch (limitDt.Type)
        {
            case EquipScrollerType.WEAPON: AddLimitCount<WeaponData>(dm.OwnWeapon, addCnt); break;
            case EquipScrollerType.HEAD: AddLimitCount<HeadWearData>(dm.OwnHead, addCnt); break;
            case EquipScrollerType.BODY: AddLimitCount<BodyWearData>(dm.OwnBody, addCnt); break;
            case EquipScrollerType.ACC: AddLimitCount<AccWearData>(dm.OwnAcc, addCnt); break;
        }
    }

    protected void AddLimitCount<T>(OwnControlData<T> ownCtl, int addCnt) where T : IEquipData
    {
        var dm = DataManager.Instance;
        // Slots are added and the data saved only when the gems were actually spent.
        if (dm.GemAmount.Use(GEM_ADD))
        {
            ownCtl.AddLimitCount(addCnt);

            dm.Save();
        }
    }
}
