/*
 * Shows one leaderboard entry: its rank, its name with the score, and its weapon, head and body
 * artwork. Each UpdateView destroys the sprites from the previous binding and starts four
 * TexturePart loads, whose callbacks build new sprites from the loaded textures. The scroller
 * recycles cells, so the sprites belong to the cell: they are created in the callbacks and
 * destroyed here before the next data is shown.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using System;

public class LeaderboardDetailScrollerCellControl : ScrollerCellControl
{
    [SerializeField]
    protected Text _nameTxt;
    [SerializeField]
    protected Text _rankTxt;

    [Space(10)]
    [SerializeField]
    protected Image _weaponImg;
    [SerializeField]
    protected Image _headImg;
    [SerializeField]
    protected Image _bodyFgImg;
    [SerializeField]
    protected Image _bodyImg;

    public LeaderboardDetailScrollerCellControl() : base() { }

    /// <summary>
    /// Clears any sprites assigned in the prefab, so UpdateView only ever destroys sprites the cell
    /// created.
    /// </summary>
    protected void Start()
    {
        _weaponImg.sprite = null;
        _headImg.sprite = null;
        _bodyFgImg.sprite = null;
        _bodyImg.sprite = null;
    }

    public override void UpdateView()
    {
        base.UpdateView();

        var dt = _dt as LeaderboardDetailData;
        if (dt == null) { return; }

        var pl = DataManager.Instance.Player;

        _rankTxt.text = dt.Rank.ToString();
        // A score of 1200 is shown as the name, a colon and then 1200.
        _nameTxt.text = string.Format("{0}: {1}", dt.Name, dt.Score);

        #region 画像の破棄
        // Sprites made by Sprite.Create are separate objects, so they are destroyed before being
        // replaced. Only the sprites are destroyed here, not the textures they wrap.
        if (_weaponImg.sprite != null)
        {
            UnityEngine.Object.Destroy(_weaponImg.sprite);
        }

        if (_headImg.sprite != null)
        {
            UnityEngine.Object.Destroy(_headImg.sprite);
        }

        if (_bodyFgImg.sprite != null)
        {
            UnityEngine.Object.Destroy(_bodyFgImg.sprite);
        }

        if (_bodyImg.sprite != null)
        {
            UnityEngine.Object.Destroy(_bodyImg.sprite);
        }
        #endregion

        #region 初期画像の読み込み
        {
            // The id is padded to three digits, so weapon id 7 loads "Textures/Weapon/weapon_007".
            var key = string.Format("Textures/Weapon/weapon_{0:000}", dt.WeaponId);

            var texPart = TexturePart.Create(key);
            // The sprite is assigned when the load completes, which may be after this method
            // returns. The pivot is centred and 200 texture pixels make one unit.
            texPart.Load((TexturePart part) =>
            {
                var tex = part.Texture;

                _weaponImg.sprite = UnityEngine.Sprite.Create(tex,
                        new Rect(0f, 0f, tex.width, tex.height),
                        new Vector2(0.5f, 0.5f), 200f);
            });
        }

        {
            // The head and both body layers use the "keep" frame 01, so head id 12 loads
            // "Textures/Players/player_head_012_keep_01".
            var key = string.Format("Textures/Players/player_head_{0:000}_{1}_{2:00}", dt.HeadId, "keep", 1);

            var texPart = TexturePart.Create(key);
            texPart.Load((TexturePart part) =>
            {
                var tex = part.Texture;

                _headImg.sprite = UnityEngine.Sprite.Create(tex,
                    new Rect(0f, 0f, tex.width, tex.height),
                    new Vector2(0.5f, 0.5f), 200f);
            });
        }

        {
            // The foreground and base body layers both use BodyId and differ only in the bodyfg
            // and body prefixes.
            var key = string.Format("Textures/Players/player_bodyfg_{0:000}_{1}_{2:00}", dt.BodyId, "keep", 1);

            var texPart = TexturePart.Create(key);
            texPart.Load((TexturePart part) =>
            {
                var tex = part.Texture;

                _bodyFgImg.sprite = UnityEngine.Sprite.Create(tex,
                new Rect(0f, 0f, tex.width, tex.height),
                new Vector2(0.5f, 0.5f), 200f);
            });
        }

        {
            var key = string.Format("Textures/Players/player_body_{0:000}_{1}_{2:00}", dt.BodyId, "keep", 1);

            var texPart = TexturePart.Create(key);
            texPart.Load((TexturePart part) =>
            {
                var tex = part.Texture;

                _bodyImg.sprite = UnityEngine.Sprite.Create(tex,
                new Rect(0f, 0f, tex.width, tex.height),
                new Vector2(0.5f, 0.5f), 200f);
            });
        }
        #endregion
    }
}
