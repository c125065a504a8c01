/*
 * Base for popup views: it tracks a visible flag and a control-enabled flag, shows or hides every
 * sprite renderer below the object, and moves renderers onto a shared sorting layer. Subclasses
 * override the empty Awake, Start and Update hooks.
 */
using UnityEngine;
using System;

public class GamePopupControl : MonoBehaviour 
{
    protected const string LAYER = "Treasure";

    /// <summary>
    /// Starts as a no-op, so OnClose(this) can be called even when nobody has subscribed.
    /// </summary>
    public Action<GamePopupControl> OnClose = (obj) => { };

    [SerializeField]
    public bool Visible { get; protected set; }
    public bool ControlEnable { get; protected set; }

    virtual protected void Awake()
    {

    }

    virtual protected void Start()
    {

    }

    virtual protected void Update()
    {

    }
    
    /// <summary>
    /// An order below 0 keeps each renderer's sorting order; the sorting layer and mask interaction
    /// are always written.
    /// </summary>
    protected void UpdateSortingLayer(Transform tf, string layer, int order = -1, SpriteMaskInteraction interaction = SpriteMaskInteraction.None)
    {
        SpriteRenderer render = tf.GetComponent<SpriteRenderer>();
        if (render != null)
        {
            render.sortingLayerName = LAYER;
            if (0 <= order)
            {
                render.sortingOrder = order;
            }
            render.maskInteraction = interaction;
        }

        // GetComponentsInChildren also returns a renderer on tf itself, so the root renderer ends
        // up in this loop as well.
        SpriteRenderer[] renderList = tf.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renderList.Length; ++i)
        {
            renderList[i].sortingLayerName = LAYER;
            if (0 <= order)
            {
                renderList[i].sortingOrder = order;
            }
            renderList[i].maskInteraction = interaction;
        }
    }

    /// <summary>
    /// The flag matches the renderers only while no other code toggles them directly.
    /// </summary>
    public void SetVisible(bool visible)
    {
        if (visible)
        {
            SetRendererEnable(true);
            Visible = true;
        }
        else
        {
            SetRendererEnable(false);
            Visible = false;
        }
    }

    protected void SetRendererEnable(bool enable)
    {
        // Only renderers on active objects are found, so sprites under inactive children keep
        // their state.
        var list = GetComponentsInChildren<SpriteRenderer>();
        foreach (var render in list)
        {
            render.enabled = enable;
        }
    }
}
