/*
 * Keeps an ordered vertical stack of GameObjectControl objects that starts at a base point, and
 * lays them out upward from that point. Each object sits on top of the previous live object,
 * offset by that object's height. An object whose RelationList holds more than one tower ends the
 * walk. Only the tower that raises the object's RelationUpdateCnt to the length of that list goes
 * on to lay out every related tower from that object. InitView places objects at once, while
 * UpdateView moves them with DOTween. RemoveObject raises RemoveEnable once the list becomes
 * empty.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;


//##################################################
/// <summary>
/// タワー管理クラス
/// </summary>
public class TowerRelation
{
    public TowerRelation() { }

    //--------------------------------------------------------
    // メンバ定義
    //--------------------------------------------------------

    /// <summary>
    /// 削除フラグ
    /// </summary>
    protected bool _removeEnable;

    /// <summary>
    /// 挿入基準座標
    /// </summary>
    protected Vector2 _basePosition = Vector2.zero;

    /// <summary>
    /// オブジェクトリスト
    /// </summary>
    protected List<GameObjectControl> _objectList = new List<GameObjectControl>();

    //--------------------------------------------------------
    // 公開関数
    //--------------------------------------------------------

    /// <summary>
    /// 生成
    /// </summary>
    public static TowerRelation Create(Vector2 basePos)
    {
        // The base position is fixed here, and no shown member changes it later.
        var obj = new TowerRelation();
        obj._basePosition = basePos;
        return obj;
    }
    /// <summary>
    /// 破棄
    /// </summary>
    ~TowerRelation() { }

    //--------------------------------------------------------
    // アクセッサ定義
    //--------------------------------------------------------

    /// <summary>
    /// 削除フラグ取得
    /// </summary>
    public bool RemoveEnable { get { return _removeEnable; } }
    /// <summary>
    /// 挿入基準座標取得
    /// </summary>
    public Vector2 BasePosition { get { return _basePosition; } }
    /// <summary>
    /// オブジェクトリスト
    /// </summary>
    public List<GameObjectControl> ObjectList { get { return _objectList; } }

    //--------------------------------------------------------
    // リスト操作定義
    //--------------------------------------------------------

    /// <summary>
    /// オブジェクトの追加
    /// </summary>
    public void AddObject(GameObjectControl ctl)
    {
        _objectList.Add(ctl);
    }
    /// <summary>
    /// オブジェクトの削除
    /// </summary>
    public void RemoveObject(GameObjectControl ctl)
    {
        // Null objects and objects not in this tower are ignored. RemoveEnable is set once the
        // last object leaves, and no shown member clears it again.
        if (ctl != null) {
            if (!_objectList.Contains(ctl)) {
                return;
            }

            _objectList.Remove(ctl);
            if (_objectList.Count <= 0) {
                _removeEnable = true;
            }
        }
    }

    /// <summary>
    /// 関連タワーの初期化
    /// </summary>
    public void InitView(GameObjectControl baseCtl = null)
    {
        // With a base object from this list, layout resumes just above it, so a shared object can
        // restack the towers that continue from it. Without one, or with an object not in the
        // list, the whole stack is laid out from _basePosition.
        var isUpdate = (baseCtl != null) && _objectList.Contains(baseCtl);
        var updateBaseIdx = isUpdate ? (_objectList.IndexOf(baseCtl) + 1) : 0;
        // Example: base object at y=2 with height 3, so the next live object is placed at y=5.
        var basePosY = isUpdate ? (baseCtl.BasePosition.y + baseCtl.Size.y) : _basePosition.y;

        for (var i = updateBaseIdx; i < _objectList.Count; ++ i) {
            GameObjectControl objCtl = _objectList[i];
            if (!objCtl.IsLive) {
                continue;
            }
            // Each tower that reaches this object adds one to the count, so the count shows how
            // many of its related towers have visited it.
            objCtl.AddRelationUpdateCnt();
            var listCnt = objCtl.RelationList.Count;
            var updateCnt = objCtl.RelationUpdateCnt;

            // On the first visit the object is snapped to the stack height. On later visits it
            // only moves when the stack is above it. A shared object therefore ends at the highest
            // position any of its towers asks for.
            if ((updateCnt == 1) || (objCtl.BasePosition.y < basePosY)) {
                objCtl.BasePosition = new Vector2(objCtl.BasePosition.x, basePosY);
                objCtl.transform.localPosition = objCtl.BasePosition;
            }

            // For a shared object, only the visit that brings the count up to the number of
            // relations lays out the towers above it. Earlier visits stop here and leave that work
            // for later.
            if (1 < listCnt) {
                // 更新済みなら、子の位置も更新する
                if (listCnt <= updateCnt) {
                    for (var j = 0; j < objCtl.RelationList.Count; ++ j) {
                        var childRel = objCtl.RelationList[j];
                        childRel.InitView(objCtl);
                    }
                }
                break;
            }

            // Dead objects were skipped, so they add no height to the stack.
            basePosY += objCtl.Size.y;
        }
    }
    /// <summary>
    /// 関連タワーの表示更新
    /// </summary>
    public void UpdateView(GameObjectControl baseCtl = null)
    {
        // Uses the same walk as InitView. It also skips objects already at the target height, and
        // moves the transform with a tween instead of setting it at once.
        var isUpdate = (baseCtl != null) && _objectList.Contains(baseCtl);
        var updateBaseIdx = isUpdate ? (_objectList.IndexOf(baseCtl) + 1) : 0;
        var basePosY = isUpdate ? (baseCtl.BasePosition.y + baseCtl.Size.y) : _basePosition.y;

        for (var i = updateBaseIdx; i < _objectList.Count; ++ i) {
            var objCtl = _objectList[i];
            if (!objCtl.IsLive) {
                continue;
            }
            objCtl.AddRelationUpdateCnt();
            var listCnt = objCtl.RelationList.Count;
            var updateCnt = objCtl.RelationUpdateCnt;

            if (basePosY != objCtl.BasePosition.y) {
                if ((updateCnt == 1) || (objCtl.BasePosition.y < basePosY)) {
                    // BasePosition changes at once, so later objects in the walk stack on the
                    // target height while the tween is still running.
                    objCtl.BasePosition = new Vector2(objCtl.BasePosition.x, basePosY);
                    // 基地タワー以外は敵と同じように扱う
                    if (objCtl as GameEnemyControl != null) {
                        // Enemy controls wait 0.03s and then move for 0.07s. Other controls move
                        // for 0.1s without waiting. Both finish after 0.1s in total.
                        Sequence seq = DOTween.Sequence();
                        seq.AppendInterval(0.03f);
                        seq.Append(objCtl.transform.DOLocalMove(objCtl.BasePosition, 0.07f, false));
                    }
                    // 通常
                    else {
                        Sequence seq = DOTween.Sequence();
                        seq.Append(objCtl.transform.DOLocalMove(objCtl.BasePosition, 0.1f, false));
                    }
                }
            }

            if (1 < listCnt) {
                // 更新済みなら、子の位置も更新する
                if (listCnt <= updateCnt) {
                    for (var j = 0; j < objCtl.RelationList.Count; ++ j) {
                        var childRel = objCtl.RelationList[j];
                        childRel.UpdateView(objCtl);
                    }
                }
                break;
            }

            basePosY += objCtl.Size.y;
        }
    }
}
