/*
 * Shows one frame of a loaded resource on this object's SpriteRenderer. In Start it adds a handler
 * to the controller's OnUpdateResourceDict entry for its type. When that type finishes loading,
 * OnUpdateResource copies the frame list for the texture id, redraws the current frame and raises
 * OnUpdate. Callers pick frames with UpdateView(idx) and switch ids with UpdateTexList(texId).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//========================
// GameResourcePartControl
//========================
[DefaultExecutionOrder(-1)]
[RequireComponent(typeof(SpriteRenderer))]
public class GameResourcePartControl : MonoBehaviour
{
    //--------------------
    [SerializeField]
    protected GameResourceControl.ResourceType _type = GameResourceControl.ResourceType.NONE;
    /// <summary>
    /// Passed to GetTexList: a 1-based position for BG and an entry id for the other types.
    /// </summary>
    [SerializeField]
    protected int _texId = 0;
    [SerializeField]
    protected Vector2 _pivot = new Vector2 (0.5f, 0.5f);

    [SerializeField]
    protected GameResourceControl _resourceCtl = null;

    /// <summary>
    /// 0-based frame index into _texList.
    /// </summary>
    protected int _idx = 0;
    protected SpriteRenderer _rdr = null;
    /// <summary>
    /// Pixels per world unit for created sprites; a 64-pixel-wide texture spans 4 units.
    /// </summary>
    protected float _pxPerUnit = 16f;
    protected List<TexturePart> _texList = new List<TexturePart>();

    public Action<GameResourcePartControl> OnUpdate = (GameResourcePartControl obj) => {};

    //--------------------
    public GameResourceControl.ResourceType Type { get { return _type; } }
    public int TexId { get { return _texId; } }
    public Vector2 Pivot 
    { 
        get { return _pivot; } 
        set { _pivot = value; }
    }
    public ResoueceStatus Status { get; protected set; }

    //--------------------
    protected void Awake ()
    {
        _rdr = GetComponent<SpriteRenderer>();
        // No sprite is shown until a loaded frame is set.
        _rdr.sprite = null;
        Status = ResoueceStatus.INIT;
    }

    //--------------------
    protected void Start ()
    {
        // Falls back to the shared Instance; with neither, the part never subscribes and stays
        // blank.
        if (_resourceCtl == null) {
            _resourceCtl = GameResourceControl.Instance;
        }
        if (_resourceCtl == null) {
            return;
        }
        _resourceCtl.OnUpdateResourceDict[Type] += OnUpdateResource;
    }

    //--------------------
    protected void OnDestroy ()
    {
        // SetTex created this sprite, so it is destroyed here; the texture underneath is not
        // destroyed with it.
        if (_rdr.sprite != null) {
            UnityEngine.Object.Destroy (_rdr.sprite);
            _rdr.sprite = null;
        }

        if (_resourceCtl == null) {
            return;
        }
        _resourceCtl.OnUpdateResourceDict[Type] -= OnUpdateResource;
    }

    //--------------------
    public void UpdateTexList()
    {
        UpdateTexList (_texId);
    }
    /// <summary>
    /// texId is stored even when the lookup fails, and a null list keeps the previous frames.
    /// </summary>
    public void UpdateTexList (int texId)
    {
        _texId = texId;
        if (_resourceCtl == null) {
            return;
        }
        var list = _resourceCtl.GetTexList (_type, _texId);
        if (list == null) {
            return;
        }
        _texList.Clear();
        _texList.AddRange (list);
    }

    //--------------------
    public void UpdateView (int idx)
    {
        _idx = idx;
        UpdateView();
    }
    public void UpdateView()
    {
        if (_rdr == null) {
            return;
        }
        // An empty list, an out-of-range index or an unfinished frame leaves the current sprite
        // unchanged.
        if (_texList.Count <= 0) {
            return;
        }
        if (_idx < _texList.Count) {
            var tex = _texList[_idx].Texture;
            if (_texList[_idx].IsLoaded) {
                SetTex (tex);   
            }
        }
    }

    //--------------------
    public Texture2D GetTex ()
    {
        // A sprite must already have been set by SetTex.
        return _rdr.sprite.texture;
    }
    public void SetTex (Texture2D tex)
    {
        // Each call creates a new Sprite over the whole texture, so the previous one is destroyed
        // first.
        if (_rdr.sprite != null) {
            UnityEngine.Object.Destroy (_rdr.sprite);
            _rdr.sprite = null;
        }
        _rdr.sprite = Sprite.Create
            (tex, new Rect(0, 0, tex.width, tex.height), _pivot, _pxPerUnit);
    }

    //--------------------
    protected void OnUpdateResource (GameResourceControl.ResourceType type)
    {
        if (_type != type) {
            return;
        }
        UpdateTexList();
        UpdateView();
        OnUpdate(this);
    }
}
