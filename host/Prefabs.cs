// Prefab builders (reference FLOW.md 3.5): each Resources path the game loads gives an inactive template carrying
// the component its caller asks for, filled by Engine.Fill. Scroller cell prefabs are registered the same way under
// "Prefabs/UI/Cells/<cell class>" and set as the scrollers' _cellPrefab by Scenes.Finish.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Res = GameResourceControl.ResourceType;

public static class Prefabs
{
    private static readonly HashSet<GameObject> _assets = new HashSet<GameObject>();

    public static void Register()
    {
        _assets.Clear();
        P("GameEnemyPrefab", typeof(GameEnemyControl), go => Part(go, Res.ENEMY, 1));
        P("GameEnemy2012Prefab", typeof(GameEnemy2012Control), go => Part(go, Res.ENEMY, 1));
        P("GameEnemyWavePrefab", typeof(GameEnemyWaveControl));
        P("GamePlayerWavePrefab", typeof(GamePlayerWaveControl), Wave);
        P("GamePlayerHorizonWavePrefab", typeof(GamePlayerHorizonWaveControl), Wave);
        P("GamePlayerThrowWavePrefab", typeof(GamePlayerThrowWaveControl), go =>
        {
            Wave(go);
            var wave = Scenes.Add<GameResourcePartControl>("Wave", go.transform);
            Scenes.Part(wave, Res.PLAYER_WEAPON, (int)GameResourceControl.WeaponTexId.WAVE);
            Scenes.Set(go.GetComponent<GamePlayerThrowWaveControl>(), "_waveTf", wave.transform);
            var weapon = Scenes.Add<GameResourcePartControl>("Weapon", go.transform);
            Scenes.Part(weapon, Res.PLAYER_WEAPON, (int)GameResourceControl.WeaponTexId.WEAPON);
            Scenes.Set(go.GetComponent<GamePlayerThrowWaveControl>(), "_weaponResCtl", weapon);
            Scenes.Set(go.GetComponent<GamePlayerThrowWaveControl>(), "_weaponTf", weapon.transform);
        });
        P("GamePlayerCircleAreaPrefab", typeof(GamePlayerCircleAreaControl));
        P("GamePlayerHorizonAreaPrefab", typeof(GamePlayerHorizonAreaControl));
        P("GameDamagePrefab", typeof(GameDamageControl));
        P("GameScorePrefab", typeof(GameScoreControl));
        P("GameLevelupScorePrefab", typeof(GameLevelupScoreControl));
        P("GameImpactPrefab", typeof(GameImpactControl));
        P("GameOrbPrefab", typeof(GameOrbControl));
        P("GameLifePrefab", typeof(GameLifeControl));
        P("GameTreasurePrefab", typeof(GameTreasureControl), Treasure);
        P("GameMoveTreasurePrefab", typeof(GameMoveTreasureControl), Treasure);
        P("GameBlockPrefab", typeof(GameBlockControl), go => Part(go, Res.BLOCK, 1));
        P("GameBlockPiecePrefab", typeof(GameBlockPieceControl));
        P("GameAttackPiecePrefab", typeof(GameAttackPieceControl));
        P("UI/MessageDialogView", typeof(UIMessageDialogViewControl));
        P("UI/NotificationPrefab", typeof(RewardNotificationControl));
        P("UI/Scroller/LimitScrollerCellControlPrefab", typeof(LimitScrollerCellControl));
        foreach (var t in typeof(ScrollerCellControl).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(ScrollerCellControl))))
        {
            P("UI/Cells/" + t.Name, t);
        }
    }

    public static ScrollerCellControl Cell(string name)
    {
        return ((GameObject)Resources.Load("Prefabs/UI/Cells/" + name)).GetComponent<ScrollerCellControl>();
    }

    public static bool IsAsset(GameObject go)
    {
        return _assets.Contains(go);
    }

    private static void P(string path, Type t, Action<GameObject> setup = null)
    {
        Engine.RegisterPrefab("Prefabs/" + path, () =>
        {
            var go = Scenes.Node(t.Name.Replace("Control", "Prefab"), null, t);
            setup?.Invoke(go);
            Scenes.Build(go);
            _assets.Add(go);
            return go;
        });
    }

    // The object's own resource part (added if missing).
    private static void Part(GameObject go, Res type, int texId)
    {
        Scenes.Part(go.GetComponent<GameResourcePartControl>() ?? go.AddComponent<GameResourcePartControl>(), type, texId);
    }

    private static void Wave(GameObject go)
    {
        Part(go, Res.PLAYER_WEAPON, (int)GameResourceControl.WeaponTexId.WAVE);
    }

    private static void Treasure(GameObject go)
    {
        var box = Scenes.Add<GameResourcePartControl>("Box", go.transform);
        Scenes.Part(box, Res.TREASURE, 1);
        Scenes.Set(go.GetComponent<GameTreasureControl>(), "_boxResPartCtl", box);
    }
}
