/*
 * Base player attack wave: Create picks a prefab by weapon type and initializes it with the
 * attack, Start refreshes the sprites, plays the attack sound and starts the wave. RunCollide
 * records a hit once, and OnRunPlayEnd reports the finished attack to the game control before the
 * base cleanup.
 */
using UnityEngine;

public class GamePlayerWaveControl : GameWaveControl
{
    /// <summary>
    /// Notification name constant; nothing here sends or reads it.
    /// </summary>
    public const string kNotificationPlayerAttackPlayEnd = "playerAttackPlayEnd";

    protected GameResourcePartControl _resPartCtl;
    protected bool _isCollide;

    /// <summary>
    /// THROW and HORIZON get their own prefabs and any other type the default one; Init's result is
    /// not checked, so a failed Init still returns the control.
    /// </summary>
    static public GamePlayerWaveControl Create(AttackEntity et)
    {
        GameObject obj = null;

        switch (et.WeaponType)
        {
            case WeaponType.THROW:
                {
                    obj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlayerThrowWavePrefab"));
                    break;
                }
            case WeaponType.HORIZON:
                {
                    obj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlayerHorizonWavePrefab"));
                    break;
                }
            default:
                {
                    obj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlayerWavePrefab"));
                    break;
                }
        }

        GamePlayerWaveControl out_ctl = obj.GetComponent<GamePlayerWaveControl>();
        out_ctl.Init(et);
        return out_ctl;
    }

    protected override bool Init(AttackEntity et)
    {
        if (!base.Init(et))
        {
            return false;
        }

        // 影
        if (et.IsShadow)
        {
            // Shadows are drawn at half brightness and half alpha.
            SpriteRenderer render = GetComponent<SpriteRenderer>();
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

    protected virtual void Awake()
    {
        _resPartCtl = GetComponent<GameResourcePartControl>();
    }

    protected virtual void Start()
    {
        _resPartCtl.UpdateTexList();
        _resPartCtl.UpdateView();
        
        // ROLL plays its own sound and THROW plays none here; the thrown subclass replaces Start
        // and plays PlayerAttack in RunEnd.
        if(_attackEt.WeaponType == WeaponType.ROLL)
	        SoundManager.Instance.PlaySound(SoundType.PlayerAttackPico);
        else if (_attackEt.WeaponType != WeaponType.THROW)
            SoundManager.Instance.PlaySound(SoundType.PlayerAttack);
        
        RunPlay();
    }

    /// <summary>
    /// Repeated calls leave the state as it is; subclasses check _isCollide before calling this, so
    /// their hit handling also runs once.
    /// </summary>
    public virtual void RunCollide()
    {
        if (_isCollide)
        {
            return;
        }
        _isCollide = true;
    }

    protected override void OnRunPlayEnd()
    {
    	// The game control hears about the end before the base end handling runs.
    	GameAccessControl.Instance.GameCtl.OnPlayerAttackEnded(this);
    	
        base.OnRunPlayEnd();
    }
}
