/*
 * Holds one block's stage, type, name, size, reward gold and experience, on top of the hit points
 * and defense it inherits. Create builds an instance for an id and level and fills it from
 * BlockMaster. The level base class calls CreateNext to get the data for another level, and the
 * protected SetData copies that data field by field into this instance.
 */
using UnityEngine;

/// <summary>
/// ブロック情報
/// </summary>
public class BlockData : StatusData {

  protected int _stageId = 0;
  protected int _type = (int)GameStageBaseControl.BlockType.NONE;
  protected string _name = string.Empty;
  protected Vector2 _size = Vector2.zero;
  
  public BlockData() { _classId = "Block"; }

  public int Id { get; protected set; }
  public int StageId { get { return _stageId; } }
  public string Name { get { return _name; } }
  public int Type { get { return _type; } }
  public double Gold { get; set; }
  public double Exp { get; set; }
  public Vector2 Size { get { return _size; } }

  public static BlockData Create(int id, int level = 1) {
    BlockData data = new BlockData();
    data.Id = id;
    data.Level.Value = level;
    // Level is assigned first so IsInclude can check it; an out-of-range level returns null and
    // BlockMaster is never queried.
    if (!data.Level.IsInclude(level)) return null;

    BlockMaster.SetData(data, id, level);
    return data;
  }

  protected override BaseLevelData CreateNext(int level) {
    return Create(Id, level);
  }

  /// <summary>
  /// データ設定
  /// </summary>
  /// <param name="name"></param>
  /// <param name="stageId"></param>
  /// <param name="type"></param>
  /// <param name="hp"></param>
  public void SetData(string name, int stageId, int type, double hp, int defense, double gold, double exp, Vector2 size) {
    _name = name;
    _stageId = stageId;
    _type = type;
    Hp.Value = hp;
    Defense.Value = defense;
    Gold = gold;
    Exp = exp;
    _size = size;
  }
  /// <summary>
  /// データ設定
  /// </summary>
  /// <param name="dt"></param>
  protected override void SetData(BaseLevelData dt) {
    BlockData data = dt as BlockData;
    if (data == null) return;
    SetData(data.Name, data.StageId, data.Type, data.Hp.Value, data.Defense.Value, data.Gold, data.Exp, data.Size);
  }

}
