/*
 * Groups the ordered frames of one texture id and loads them as a unit. It counts finished parts
 * and marks itself LOADED when the last one reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

//========================
// TextureInfo
//========================
public class TextureInfo
{
    public int TexId;
    public List<TexturePart> PartList { get; protected set; }
    public ResoueceStatus Status { get; protected set; }
    /// <summary>
    /// Reset at the start of each load, so a reload counts from zero.
    /// </summary>
    protected int _loadCnt = 0;

    //--------------------
    protected TextureInfo (int texId)
    {
        PartList = new List<TexturePart>();
        TexId = texId;
        Status = ResoueceStatus.INIT;
    }
    public static TextureInfo Create (int texId)
    {
        var info = new TextureInfo(texId);
        return info;
    }
    public bool IsLoaded { get { return (Status == ResoueceStatus.LOADED); } }

    //--------------------
    public void AddPart (string path)
    {
        PartList.Add(TexturePart.Create(path));
    }

    //--------------------
    public void Load (Action<TextureInfo> onLoaded)
    {
        _loadCnt = 0;
        Status = ResoueceStatus.LOADING;
        // With no parts, the load completes at once and calls onLoaded before returning.
        if (PartList.Count <= 0) {
            Status = ResoueceStatus.LOADED;
            onLoaded (this);
            return;
        }
        for (int parti = 0; parti < PartList.Count; ++parti) {
            PartList[parti].Load((prt) =>
            {
                ++_loadCnt;
                // With synchronous part loads, every part finishes inside the loop, so onLoaded
                // runs before Load returns.
                if (PartList.Count <= _loadCnt) {
                    Status = ResoueceStatus.LOADED;
                    onLoaded (this);
                }
            });
        }
    }
    public void LoadAsync (Action<TextureInfo> onLoaded)
    {
        _loadCnt = 0;
        Status = ResoueceStatus.LOADING;
        if (PartList.Count <= 0) {
            Status = ResoueceStatus.LOADED;
            onLoaded (this);
            return;
        }
        for (int parti = 0; parti < PartList.Count; ++parti) {
            PartList[parti].LoadAsync((prt) =>
            {
                ++_loadCnt;
                // Parts may finish in any order; only the completion that brings the count to the
                // part total marks LOADED and calls onLoaded.
                if (PartList.Count <= _loadCnt) {
                    Status = ResoueceStatus.LOADED;
                    onLoaded (this);
                }
            });
        }
    }
}
