/*
 * Copies the current textures of four equipment part controls (weapon, head, body, body
 * foreground) onto its own SpriteRenderers when UpdateView is called. It also copies the weapon
 * part's local position and rotation.
 */
using UnityEngine;

public class GameShadowPlayerControl : MonoBehaviour {

    //---
    [SerializeField]
    protected GameResourcePartControl _weaponResCtl;
    [SerializeField]
    protected GameResourcePartControl _headResCtl;
    [SerializeField]
    protected GameResourcePartControl _bodyResCtl;
    [SerializeField]
    protected GameResourcePartControl _bodyfgResCtl;

    //---
    [Space(20)]
    [SerializeField]
    protected SpriteRenderer _weaponRdr;
    [SerializeField]
    protected SpriteRenderer _headRdr;
    [SerializeField]
    protected SpriteRenderer _bodyRdr;
    [SerializeField]
    protected SpriteRenderer _bodyfgRdr;    
    //---

	// Use this for initialization
	void Start () {
	}

    public void UpdateView () {

        SetSprite(_weaponRdr, _weaponResCtl);
        SetSprite(_headRdr, _headResCtl);
        SetSprite(_bodyRdr, _bodyResCtl);
        SetSprite(_bodyfgRdr, _bodyfgResCtl);

        // Only the weapon copies its position and rotation; the other three parts keep where they
        // are.
        _weaponRdr.transform.localPosition = _weaponResCtl.transform.localPosition;
        _weaponRdr.transform.localRotation = _weaponResCtl.transform.localRotation;

    }

    /// <summary>
    /// Builds a new centred sprite at 16 pixels per unit from the part's texture on every call; the
    /// texture must exist, because its width and height are read.
    /// </summary>
    protected void SetSprite (SpriteRenderer rdr, GameResourcePartControl resCtl) {

        rdr.sprite = null;

        var tex = resCtl.GetTex();
        rdr.sprite = Sprite.Create(tex,
            new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), 16f);

    }
}
