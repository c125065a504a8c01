/*
 * Plays a thrown-weapon attack: the weapon sprite flies along a randomized curve while spinning,
 * and on hitting it fades out and the wave effect plays. Start decides between throwing and ending
 * at once, because RunCollide may arrive before Start has run. Flight, spin and fade tweens sit in
 * _twList so Pause, Resume and ClearTween can handle them alongside the base tween.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class GamePlayerThrowWaveControl : GamePlayerWaveControl
{
    [SerializeField]
    protected Transform _weaponTf;
    [SerializeField]
    protected GameResourcePartControl _weaponResCtl;

    /// <summary>
    /// Tweens owned by this wave beyond the base one; ClearTween must empty it before a new phase
    /// adds tweens, or old flight or spin tweens keep running.
    /// </summary>
    protected List<Tween> _twList = new List<Tween>();
    /// <summary>
    /// False until Start finishes; RunCollide uses it to put off RunEnd until the sprites are set
    /// up.
    /// </summary>
    protected bool _isInit;
    private bool isTest;

    protected override bool Init(AttackEntity et)
    {
        if (!base.Init(et))
        {
            return false;
        }

        // 特殊対応
        _texScaleRate = 8;

        // 影
        if (et.IsShadow)
        {
            // The shadow tint goes on the wave child, not on the root as in the base Init.
            SpriteRenderer render = _waveTf.GetComponent<SpriteRenderer>();
            if (render != null)
            {
                Color col = render.color;
                col.r = 0.5f;
                col.g = 0.5f;
                col.b = 0.5f;
                col.a = 0.5f;
                render.color = col;
            }
        }
        return true;
    }

    protected override void Awake()
    {
        // Replaces the base Awake, so the resource part comes from the wave child rather than this
        // object.
        _resPartCtl = _waveTf.GetComponent<GameResourcePartControl>();
    }

    protected override void Start()
    {
        Visible = false;
        
        WeaponData weaponData = DataManager.Instance.Player.Weapon;
        Vector2 size = WeaponMaster.GetSize(weaponData.Id);
        Vector2 circle = weaponData.Bounds.center;
        // Turns the weapon's bounds centre into a normalized pivot: a centre of (16, 8) in a 32 ×
        // 32 weapon gives (0.5, 0.25), which the weapon spins around.
        Vector2 pivot = new Vector2(circle.x / size.x, circle.y / size.y);

        _resPartCtl.UpdateTexList();
        _resPartCtl.UpdateView();

        _weaponResCtl.Pivot = pivot;
        _weaponResCtl.UpdateTexList();
        _weaponResCtl.UpdateView();

        // 影
        if (_attackEt.IsShadow)
        {
            SpriteRenderer render = _weaponResCtl.GetComponent<SpriteRenderer>();
            Color col = Color.black;
            render.color = col;
        }

        UpdateView();

        // すでにターゲットに当たっていた場合の
        if (_isCollide)
        {
            RunEnd();
        }
        else
        {
            RunThrow();
        }

        _isInit = true;
    }

    public override void Pause()
    {
        base.Pause();

        for (int i = 0; i < _twList.Count; ++i)
        {
            _twList[i].Pause();
        }
    }

    public override void Resume()
    {
        base.Resume();

        for (int i = 0; i < _twList.Count; ++i)
        {
            _twList[i].Play();
        }
    }

    protected void ClearTween()
    {
        while (0 < _twList.Count)
        {
            // Kill(false) stops each tween without jumping it to its end, so the flight's
            // RunCollide callback does not fire.
            _twList[0].Kill(false);
            _twList.RemoveAt(0);
        }
    }

    public override float GetDistance()
    {
        if (_isCollide)
        {
            // With WaveScale at 1/8 this gives 8 × 1/8 = 1.
            return _texScaleRate * WaveScale;
        }
        // Before a hit the wave reports only its minimal length.
        return 0.1f;
    }

    public void RunThrow()
    {
        WaveScale = 1f / _texScaleRate;

        Vector2 offsetPos = new Vector2(0.9f, 0.75f);

        Vector2 pos = transform.localPosition;
        pos += offsetPos;
        transform.localPosition = pos;
        transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));

        // The throw lands 6 to 8 units ahead, depending on the random value, measured from the
        // offset start point; a random value of 1 gives (6.1, -0.75).
        Vector2 movPos = new Vector2(6f + Utils.GetRandom(0, 2), 0) - offsetPos;

        // Height of both curve control points; for movPos.x 6.1 it is 8.1 − 6.1 = 2.0, and it is
        // never below 0.5.
        float offsetX = Mathf.Max(8f - offsetPos.x + 1f - movPos.x, 0.5f);

        float addRate = (60 + Utils.GetRandom(20)) * 0.01f;

        ClearTween();
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOLocalBezier(
            new Vector2(0f, offsetX), new Vector2(0f, offsetX), movPos, addRate)
            .SetEase(Ease.Linear));
        // The flight triggers the collision itself when it finishes, even if nothing was hit along
        // the way.
        seq.AppendCallback(RunCollide);
        _twList.Add(seq);

        // One relative −360° turn per loop, repeated without end, so only ClearTween or Kill stops
        // it.
        Tween rotTw = _weaponTf.DOLocalRotate(new Vector3(0f, 0f, -360f), 0.25f + (Utils.GetRandom(15) * 0.01f), RotateMode.Fast)
            .SetRelative().SetEase(Ease.Linear).SetLoops(-1);
        _twList.Add(rotTw);
    }

    public override void RunCollide()
    {
        if (_isCollide)
        {
            return;
        }
        base.RunCollide();

        // Before Start, only the flag is recorded; Start calls RunEnd.
        if (!_isInit)
        {
            return;
        }
        
        RunEnd();
    }

    protected void RunEnd()
    {
        // Visible is set before the fade starts.
        Visible = true;

        ClearTween();
        
        Tween fadeTw = _weaponTf.GetComponent<SpriteRenderer>().DOFade(0f, 0.3f);
        _twList.Add(fadeTw);

        // DistanceNow is set before RunPlay so that the attack's current length is in place when
        // the wave plays.
        _attackEt.DistanceNow = GetDistance();
        
        RunPlay();
        
        SoundManager.Instance.PlaySound(SoundType.PlayerAttack);
    }
}
