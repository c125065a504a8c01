/*
 * Holds one texture path and loads it from Resources, either immediately or through a polled
 * asynchronous request, then reports back through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

//========================
// TexturePart
//========================
public class TexturePart
{
    public string Path { get; protected set; }
    public Texture2D Texture { get; protected set; }
    public ResoueceStatus Status { get; protected set; }

    //--------------------
    protected TexturePart ()
    {
        Path = string.Empty;
        Texture = null;
        Status = ResoueceStatus.INIT;
        
    }
    public static TexturePart Create (string path)
    {
        var part = new TexturePart (){
            Path = path,
        };
        return part;
    }
    public bool IsLoaded { get { return (Status == ResoueceStatus.LOADED); } }

    //--------------------
    public void Load (Action<TexturePart> onLoaded)
    {
        Status = ResoueceStatus.LOADING;
        Texture = null;
        Texture = Resources.Load<Texture2D>(Path);
        // Marks LOADED whatever Resources.Load returned.
        Status = ResoueceStatus.LOADED;
        onLoaded (this);
    }
    public void LoadAsync (Action<TexturePart> onLoaded)
    {
        Status = ResoueceStatus.LOADING;
        // The first MoveNext starts the request immediately. After that, a looping DOTween
        // sequence resumes the coroutine every 0.1 seconds and kills itself when the coroutine
        // ends. Completion is therefore noticed up to about 0.1 seconds after the request
        // finishes.
        var cor = OnLoadAsync (onLoaded);
        cor.MoveNext();
        var seq = DOTween.Sequence();
        seq.SetLoops(-1);
        seq.AppendInterval(0.1f);
        seq.AppendCallback(()=>{
            if (!cor.MoveNext())
            {
                seq.Kill();
            }
        });
    }
    protected IEnumerator OnLoadAsync (Action<TexturePart> onLoaded)
    {
        Texture = null;
        var req = Resources.LoadAsync<Texture2D>(Path);
        while (!req.isDone) {
            // The yielded value is ignored; the tween sequence decides when the loop resumes.
            yield return 0;
        }
        Texture = req.asset as Texture2D;
        // Point filtering keeps pixels sharp when the sprite is scaled.
        Texture.filterMode = FilterMode.Point;
        Status = ResoueceStatus.LOADED;
        onLoaded (this);
    }
}
