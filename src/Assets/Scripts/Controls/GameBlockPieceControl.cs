using UnityEngine;

/// <summary>
/// A piece of a hit block: flies off, falls and disappears.
/// </summary>
public class GameBlockPieceControl : GameAttackPieceControl
{
    #region Field

    protected static int _count = 0;

    #endregion

    /// <summary>
    /// Pieces alive now (callers cap the count on it).
    /// </summary>
    public static int Count { get { return _count; } }

    /// ********************************************
    /// <summary> 生成 </summary>
    /// ********************************************
    public static new GameBlockPieceControl Create()
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/GameBlockPiecePrefab"));
        return go.GetComponent<GameBlockPieceControl>();
    }

    #region System

    protected void Awake()
    {
        _count++;
    }

    protected override void OnDestroy()
    {
        _count--;
        base.OnDestroy();
    }

    #endregion
}
