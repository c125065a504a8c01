/*
 * Groups TextureInfo entries so they can be looked up by texture ID and loaded together, with one
 * callback once every entry has reported back. Load and LoadAsync share the counter and Status, so
 * only one load should run at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TextureGroup
{
    public List<TextureInfo> InfoList { get; protected set; }
    public ResoueceStatus Status { get; protected set; }

    /// <summary>
    /// Number of entries that have reported back in the current load; it is reset at the start of
    /// each load.
    /// </summary>
    protected int _loadCnt;

    protected TextureGroup()
    {
        InfoList = new List<TextureInfo>();
        Status = ResoueceStatus.INIT;
    }

    /// <summary>
    /// クリエーター
    /// </summary>
    /// <returns></returns>
    static public TextureGroup Create()
    {
        TextureGroup out_trg = new TextureGroup();
        return out_trg;
    }

    /// <summary>
    /// 読み込み済みフラグ
    /// </summary>
    public bool IsLoaded
    {
        get { return Status == ResoueceStatus.LOADED; }
    }

    /// <summary>
    /// テクスチャ情報を設定する
    /// </summary>
    /// <param name="info"></param>
    public void AddInfo(TextureInfo info)
    {
        InfoList.Add(info);
    }

    /// <summary>
    /// 指定したテクスチャＩＤを持つテクスチャ情報を取得
    /// </summary>
    /// <param name="texId"></param>
    /// <returns></returns>
    public TextureInfo GetInfo(int texId)
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            if (InfoList[i].TexId == texId)
            {
                return InfoList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 存在するすべてのテクスチャ情報をロードする
    /// </summary>
    /// <param name="onLoaded"></param>
    public void Load(Action<TextureGroup> onLoaded)
    {
        _loadCnt = 0;
        Status = ResoueceStatus.LOADING;
        // With an empty list the callback runs at once, before Load returns.
        if (InfoList.Count <= 0)
        {
            Status = ResoueceStatus.LOADED;
            onLoaded(this);
            return;
        }

        for (int i = 0; i < InfoList.Count; ++i)
        {
            InfoList[i].Load((info) => 
            {
                // Completion is decided by count alone, so three entries fire onLoaded on the
                // third callback; an entry that calls back twice would be counted twice.
                _loadCnt++;
                // Count is read when each callback runs, so entries added during the load raise
                // the total needed.
                if (InfoList.Count <= _loadCnt)
                {
                    Status = ResoueceStatus.LOADED;
                    onLoaded(this);
                }
            });
        }
    }

    /// <summary>
    /// 存在するすべてのテクスチャ情報をロードする → 非同期処理
    /// </summary>
    /// <param name="onLoaded"></param>
    public void LoadAsync(Action<TextureGroup> onLoaded)
    {
        _loadCnt = 0;
        Status = ResoueceStatus.LOADING;
        // Same empty-list handling as Load, so the callback can run before LoadAsync returns.
        if (InfoList.Count <= 0)
        {
            Status = ResoueceStatus.LOADED;
            onLoaded(this);
            return;
        }

        for (int i = 0; i < InfoList.Count; ++i)
        {
            InfoList[i].LoadAsync((info) =>
            {
                // Same completion counting as Load, so onLoaded fires once when the last entry
                // reports back.
                _loadCnt++;
                if (InfoList.Count <= _loadCnt)
                {
                    Status = ResoueceStatus.LOADED;
                    onLoaded(this);
                }
            });
        }
    }
}
