/*
 * Supplies the shared machinery for filling one stage with obstacles. A factory picks the subclass
 * for the quest level, and Init decodes the quest and stage ids from the serial. Init then runs
 * the overridable InitObjects, whose CreatePattern calls place blocks, enemies, towers and
 * treasures through the creators here. Each created object is parented under the object container,
 * subscribed to OnDieObject and appended to _enemyCtlList, which is re-sorted by world x after
 * each placement step. A dying object leaves that list and is forwarded through OnDie, while
 * RemoveAllObjects empties the list without that path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class GameStageBaseControl
{
    /// <summary>
    /// Type values are added to the quest id times 100 to form asset ids. TYPE1 to TYPE6 are 1 to
    /// 6, and TYPE11 to TYPE14 are 11 to 14.
    /// </summary>
    public enum EnemyType
    {
        NONE = 0,
        TYPE1 = 1,
        TYPE2,
        TYPE3,
        TYPE4,
        TYPE5,
        TYPE6,
        TYPE11 = 11,
        TYPE12,
        TYPE13,
        TYPE14,
    }
    public enum BlockType
    {
        NONE = 0,
        TYPE1 = 1,
        TYPE2,
        TYPE3,
        TYPE4,
    }

    public const float      kStageDistanceTile = 100f;
    public const float      kStageDistanceTileLimit = 9999f;
    public const float      kStageStartMarginTile = 5f;  // とりあえず開始地点から5タイル。

    /// <summary>
    /// Special level numbers passed to CreatePattern in place of an ordinary level. Stages 5 and 10
    /// end with the two boss levels.
    /// </summary>
    public const int kPatternLvBoss1 = 101;
    public const int kPatternLvBoss2 = 102;
    public const int kPatternLvSpBoss1 = 201;
    public const int kPatternLvSpBoss2 = 202;

    // ----------------------------------------

    protected int	        _serial;
    protected int	        _questId;
    protected int           _stageId;
    /// <summary>
    /// Set in Init: true while the last recorded treasure serial is below this stage's serial.
    /// Every treasure creator checks it and places nothing when it is false.
    /// </summary>
    protected bool          _isTreasure;

    protected Transform     _stageContainer;
    protected Transform     _objContainer;

    /// <summary>
    /// Set to 105.1 by the container Init overload.
    /// </summary>
    protected float         _endLength = 0f;

    public List<GameObjectControl>              EnemyCtlList { get { return _enemyCtlList; } }
    public List<TowerRelation>                  RelationList { get { return _relationList; } }

    public int              QuestId { get { return _questId; } }
    public int              StageId { get { return _stageId; } }

    /// <summary>
    /// Bag of layout variant indices, consumed from the front by GetLevelIdx.
    /// </summary>
    protected List<int>                     _levelIdxList = new List<int>();
    /// <summary>
    /// Holds every block, enemy and treasure created here, not only enemies. Entries leave it
    /// through OnDieObject or RemoveAllObjects.
    /// </summary>
    protected List<GameObjectControl>       _enemyCtlList = new List<GameObjectControl>();
    protected List<TowerRelation>           _relationList = new List<TowerRelation>();

    protected Vector2 _basePos = Vector2.zero;
    public Vector2 BasePos { get { return _basePos; } }

    protected List<Transform> _signTfList = new List<Transform>();

    /// <summary>
    /// Starts as a no-op delegate so OnDieObject can invoke it with no subscribers.
    /// </summary>
    public Action<GameObjectControl> OnDie = delegate (GameObjectControl obj) { };

    protected bool _signVisible = true;
    public bool SignVisible
    {
        get { return _signVisible; }
        set { _signVisible = value; }
    }
    public float EndLength { get { return _endLength; } }

    #region create
    /// <summary>
    /// Tutorial stages get GameStage0Control. Otherwise quest levels 2 and 3 get their own classes,
    /// and any other level falls back to GameStage1Control. Init's result is not checked, so the
    /// control is returned either way.
    /// </summary>
    public static GameStageBaseControl Create(Transform stageContainer, Transform objContainer, Vector2 pos, int serial)
    {
        DataManager dm = DataManager.Instance;
        GameStageBaseControl ctl = null;
        if (dm.Quest.GetIsTutorialStage())
        {
            ctl = new GameStage0Control();
            ctl.Init(stageContainer, objContainer, pos, serial);
        }
        else
        {
            switch (dm.Quest.QuestLevel)
            {
            case 2:
                ctl = new GameStage2Control();
                ctl.Init(stageContainer, objContainer, pos, serial); ;
                break;
            case 3:
                ctl = new GameStage3Control();
                ctl.Init(stageContainer, objContainer, pos, serial); ;
                break;

            default:
                ctl = new GameStage1Control();
                ctl.Init(stageContainer, objContainer, pos, serial); ;
                break;
            }
        }

        return ctl;
    }
    public bool Init(Transform stageContainer, Transform objContainer, Vector2 pos, int serial)
    {
        _serial = serial;
        // QuestControlData decodes both the quest id and the stage id from the same serial.
        _questId = QuestControlData.GetQuestId(_serial);
        _stageId = QuestControlData.GetDetailId(_serial);
        _isTreasure = DataManager.Instance.Quest.LastTreasureSerial.Value < _serial;

        // The stored base is half the passed position, e.g. pos (10, 4) gives (5, 2). InitObjects
        // uses this halved value, while the container overload receives the unhalved pos.
        _basePos = pos * 0.5f;

        // The name pads the quest id to two digits, e.g. quest 3 gives game_stage_03.tmx. The
        // overload called next does not read it.
        string tmxStr = string.Format("game_stage_{0:00}.tmx", GetTmxQuestId());
        if (false == Init(stageContainer, objContainer, pos, tmxStr))
        {
            return false;
        }

        // Objects are placed only after the containers are stored, because the creators parent
        // into _objContainer. The sort then orders the whole list by world x.
        InitObjects(_basePos);
        _enemyCtlList.Sort(Comparison);

        return true;
    }
    public bool Init(Transform stageContainer, Transform objContainer, Vector2 pos, string tmxStr)
    {
        // Fixed end length: 1000 * 0.1 + 5.1 = 105.1. The pos and tmxStr arguments are not read,
        // and the method returns true unconditionally.
        _endLength = 1000f * 0.1f + 5.1f;
        _stageContainer = stageContainer;
        _objContainer = objContainer;

        InitEndLength();

        return true;
    }
    protected int GetTmxQuestId()
    {
        return _questId;
    }
    protected int GetEnemyQuestId()
    {
        return _questId;
    }
    protected int GetBlockQuestId()
    {
        return _questId;
    }
    protected int GetStageId()
    {
        return _stageId;
    }
    protected void AddLevelIdx()
    {
        // Appends one batch holding 0, 1, 2 and 3 once each, then calls Shuffle on the list.
        const int kStageMaxIdx = 4;
        for (int i = 0; i < kStageMaxIdx; ++i)
        {
            _levelIdxList.Add(i);
        }
        _levelIdxList.Shuffle();
    }
    protected int GetLevelIdx()
    {
        // Returns a value in 0..3 taken from the front of the bag and refills the bag when it is
        // empty. Four draws starting from an empty bag therefore use each value once.
        if (0 >= _levelIdxList.Count)
        {
            AddLevelIdx();
        }

        int lv = _levelIdxList[0];
        _levelIdxList.RemoveAt(0);

        return lv;
    }
    protected void InitEndLength()
    {
    }
    #endregion

    #region 個々に設定する
    protected virtual void InitObjects(Vector2 basePos)
    {
        // This is the layout for non-tutorial stages. Each stage id chooses how many consecutive
        // patterns of each level to place, one per ten-tile slot after the start margin. For
        // example, stage 3 puts level 3 in slots 0-4, level 4 in slots 5-8 and level 5 in slot 9.
        // Stage 0 places nothing, and ids outside 0..10 log an error.
        Vector2 startPos = GetTileToPos(kStageStartMarginTile, 0f, basePos);
        int idx = 0;
        switch (GetStageId())
        {
        case 10:
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 10);
            }
            for (int i = 0; i < 5; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 11);
            }
            // Stage 10 ends with the second boss level in slot 9.
            CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), kPatternLvBoss2);
            break;
        case 9:
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 9);
            }
            for (int i = 0; i < 3; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 10);
            }
            for (int i = 0; i < 3; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 11);
            }
            break;
        case 8:
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 8);
            }
            for (int i = 0; i < 3; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 9);
            }
            for (int i = 0; i < 3; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 10);
            }
            break;
        case 7:
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 7);
            }
            for (int i = 0; i < 3; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 8);
            }
            for (int i = 0; i < 3; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 9);
            }
            break;
        case 6:
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 6);
            }
            for (int i = 0; i < 3; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 7);
            }
            for (int i = 0; i < 3; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 8);
            }
            break;
        case 5:
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 5);
            }
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 6);
            }
            for (int i = 0; i < 1; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 7);
            }
            // Stage 5 ends with the first boss level in slot 9.
            CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), kPatternLvBoss1);
            break;
        case 4:
            for (int i = 0; i < 5; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 4);
            }
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 5);
            }
            for (int i = 0; i < 1; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 6);
            }
            break;
        case 3:
            for (int i = 0; i < 5; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 3);
            }
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 4);
            }
            for (int i = 0; i < 1; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 5);
            }
            break;
        case 2:
            for (int i = 0; i < 5; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 2);
            }
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 3);
            }
            for (int i = 0; i < 1; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 4);
            }
            break;
        case 1:
            for (int i = 0; i < 5; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 1);
            }
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 2);
            }
            for (int i = 0; i < 1; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 3);
            }
            break;
        case 0:
            break;
        default:
            Debug.LogError("対応していません。");
            break;
        }
    }
    protected void AddPattern(int idx, int level)
    {
        // Adds one pattern after Init at slot idx, with the same spacing as InitObjects; e.g. idx
        // 3 lands 5 + 30 tiles past the base. The list is re-sorted because the new objects were
        // appended at its end.
        Vector2 startPos = GetTileToPos(kStageStartMarginTile, 0f, _basePos);
        CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), level);
        _enemyCtlList.Sort(Comparison);
    }
    /// <summary>
    /// The base version places nothing, and subclasses map a level to objects.
    /// </summary>
    protected virtual void CreatePattern(Vector2 basePos, int level)
    {
    }
    protected GameObjectControl CreateBlock(BlockType type, Vector2 pos)
    {
        // Asset id is quest id * 100 + type, e.g. quest 3 with TYPE2 gives 302.
        int id = GetBlockQuestId() * 100 + (int)type;
        return CreateBlock(id, pos);
    }
    protected GameObjectControl CreateBlock(int id, Vector2 pos)
    {
        GameObjectControl ctl = GameBlockControl.Create(id, _serial);
        ctl.OnDie += OnDieObject;
        // Parenting comes before setting localPosition so that the position is relative to the
        // object container.
        ctl.transform.SetParent(_objContainer);
        ctl.BasePosition = pos;
        ctl.transform.localPosition = ctl.BasePosition;
        _enemyCtlList.Add(ctl);
        return ctl;
    }
    protected GameObjectControl CreateTreasure(Vector2 pos, RewardEntity et = null)
    {
        // Uses the quest's current treasure level.
        int idx = DataManager.Instance.Quest.TreasureLevel.Value;
        GameObjectControl ctl = CreateTreasure(idx, pos, et);
        return ctl;
    }
    protected GameObjectControl CreateTreasure(int lv, Vector2 pos, RewardEntity et = null)
    {
        // Returns null when this stage gives no treasure, so callers must handle a null result.
        if (!_isTreasure)
        {
            return null;
        }

        GameObjectControl ctl = GameTreasureControl.Create(TreasureType.STD, lv, false, et);
        ctl.OnDie += OnDieObject;
        ctl.transform.SetParent(_objContainer);
        ctl.BasePosition = pos;
        ctl.transform.localPosition = ctl.BasePosition;
        _enemyCtlList.Add(ctl);
        return ctl;
    }

    public void DropTreasure(float posX)
    {
        // This matches the check inside CreateTreasure, which would otherwise return null before
        // RunDrop is called.
        if (!_isTreasure)
        {
            return;
        }

        GameTreasureControl ctl = CreateTreasure(new Vector2(posX, 0), null) as GameTreasureControl;
        ctl.RunDrop();
        // Re-sorted because the dropped treasure was appended at the end of the list.
        _enemyCtlList.Sort(Comparison);
    }

    protected GameObjectControl CreateMoveTreasure(Vector2 pos, RewardEntity et = null)
    {
        if (!_isTreasure)
        {
            return null;
        }

        int idx = DataManager.Instance.Quest.TreasureLevel.Value;
        GameObjectControl ctl = GameMoveTreasureControl.CreateMoveTreasure(idx, true, et);
        ctl.OnDie += OnDieObject;
        ctl.transform.SetParent(_objContainer);
        // Only x is taken from pos, and the moving treasure starts at y = 3.
        ctl.BasePosition = new Vector2(pos.x, 3);
        ctl.transform.localPosition = ctl.BasePosition;
        _enemyCtlList.Add(ctl);
        return ctl;
    }
    protected GameObjectControl CreateEnemy(EnemyType type, Vector2 pos)
    {
        // Uses the same id scheme as blocks, e.g. quest 2 with TYPE11 gives 211.
        int id = GetEnemyQuestId() * 100 + (int)type;
        return CreateEnemy(id, pos);
    }
    protected GameObjectControl CreateEnemy(int id, Vector2 pos)
    {
        GameObjectControl ctl = GameEnemyControl.Create(id, _serial);
        ctl.OnDie += OnDieObject;
        ctl.transform.SetParent(_objContainer);
        ctl.BasePosition = pos;
        ctl.transform.localPosition = ctl.BasePosition;
        _enemyCtlList.Add(ctl);
        return ctl;
    }
    public void RemoveAllObjects()
    {
        while (0 < _enemyCtlList.Count)
        {
            // Unsubscribing before Remove keeps OnDieObject from editing the list or raising OnDie
            // while this loop empties it.
            _enemyCtlList[0].OnDie -= OnDieObject;
            _enemyCtlList[0].Remove();
            _enemyCtlList.RemoveAt(0);
        }
    }
    protected TowerRelation CreateTowerRelation(Vector2 pos)
    {
        // Towers are kept in RelationList. The caller attaches members and then calls InitView.
        TowerRelation rel = TowerRelation.Create(pos);
        _relationList.Add(rel);
        return rel;
    }
    #endregion

    /// <param name="basePos">中心となるタイルの位置</param>
    protected Vector2 GetTileToPos(float x, float y, Vector2 basePos)
    {
        // Adds the tile offsets directly to basePos at one tile per unit, e.g. (20, 0) on base (5,
        // 1) gives (25, 1).
        Vector2 pos = new Vector2(x, y);
        pos += basePos;
        return pos;
    }

    protected void OnDieObject(GameObjectControl ctl)
    {
        // Unsubscribes so this handler is not called again for the object, then drops the object
        // from the list before forwarding it to listeners.
        ctl.OnDie -= OnDieObject;
        _enemyCtlList.Remove(ctl);
        OnDie(ctl);
    }

    protected int Comparison(GameObjectControl obj1, GameObjectControl obj2)
    {
        // Orders by world x, ascending: objects at x 3 and 7 compare as -1, so the left one comes
        // first. It reads the transform position, not BasePosition.
        Vector3 pos = obj1.transform.position;
        return pos.x.CompareTo(obj2.transform.position.x);
    }

    #region 共通処理
    protected Vector2 P(float posX, Vector2 basePos)
    {
        // Offset along x only; P3(b) equals b + (3, 0).
        return GetTileToPos(posX, 0, basePos);
    }
    protected Vector2 P0(Vector2 basePos) { return P(0, basePos); }
    protected Vector2 P1(Vector2 basePos) { return P(1, basePos); }
    protected Vector2 P2(Vector2 basePos) { return P(2, basePos); }
    protected Vector2 P3(Vector2 basePos) { return P(3, basePos); }
    protected Vector2 P4(Vector2 basePos) { return P(4, basePos); }
    protected Vector2 P5(Vector2 basePos) { return P(5, basePos); }
    protected Vector2 P6(Vector2 basePos) { return P(6, basePos); }
    protected Vector2 P7(Vector2 basePos) { return P(7, basePos); }
    protected Vector2 P8(Vector2 basePos) { return P(8, basePos); }
    protected Vector2 P9(Vector2 basePos) { return P(9, basePos); }

    /// <summary>
    /// Short aliases that pass their arguments unchanged to CreateBlock, CreateEnemy and
    /// CreateTowerRelation.
    /// </summary>
    protected GameObjectControl BL(BlockType type, Vector2 pos) { return CreateBlock(type, pos); }
    protected GameObjectControl EM(EnemyType type, Vector2 pos) { return CreateEnemy(type, pos); }
    protected TowerRelation TW(Vector2 pos) { return CreateTowerRelation(pos); }
    #endregion
}
