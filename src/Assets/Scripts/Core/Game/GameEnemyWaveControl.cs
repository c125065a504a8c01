/*
 * Shows an enemy wave attack. Create instantiates the enemy wave prefab and initialises it from an
 * AttackEntity through GameWaveControl, and Start refreshes the view and begins the play
 * animation. When the animation ends, the game controller is told the enemy attack has finished
 * before the base end handling runs.
 */
using UnityEngine;
using DG.Tweening;

public class GameEnemyWaveControl : GameWaveControl
{
    /// ********************************************
    /// <summary> 生成 </summary>
    /// ********************************************
    public static GameEnemyWaveControl Create(AttackEntity et)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/GameEnemyWavePrefab"));
        GameEnemyWaveControl ctl = go.GetComponent<GameEnemyWaveControl>();
        ctl.Init(et);
        return ctl;
    }

    /// ********************************************
    /// <summary> 初期化 </summary>
    /// ********************************************
    protected override bool Init(AttackEntity et)
    {
        // A false result from the base initialisation is passed straight back; Create does not
        // look at the result.
        if (base.Init(et) == false)
        {
            return false;
        }

        return true;
    }

    /// ********************************************
    /// <summary> Start </summary>
    /// ********************************************
    protected void Start()
    {
        UpdateView();
        RunPlay();
    }

    /// ********************************************
    /// <summary> 表示の更新 </summary>
    /// ********************************************
    public override void UpdateView()
    {
        base.UpdateView();
    }

    /// ********************************************
    /// <summary> 演出終了時 </summary>
    /// ********************************************
    protected override void OnRunPlayEnd()
    {
        // The controller is notified before the base end handler is called, so the notification
        // always comes ahead of whatever the base class does on finish.
        GameAccessControl.Instance.GameCtl.OnEnemyAttackEnded(this);

        base.OnRunPlayEnd();
    }
}
