/*
 * Describes one enemy kind at a given level as StatusData. Create makes an instance, sets its
 * Level, rejects levels outside Level's bounds, and lets EnemyMaster fill it in, passing the id
 * and level. The public SetData writes the name, stage, type, combat stats, rewards, size and
 * attack flags. The protected overload copies all of these from another EnemyData, and CreateNext
 * builds the same enemy at another level through Create. From outside, only Gold, Exp and
 * IsFirstAttack can be written.
 */
using UnityEngine;

/// <summary>
/// 敵情報
/// </summary>
public class EnemyData : StatusData {

  protected int _stageId = 0;
  /// <summary>
  /// Holds a GameStageBaseControl.EnemyType stored as int; it stays NONE until SetData runs.
  /// </summary>
  protected int _type = (int)GameStageBaseControl.EnemyType.NONE;
  protected bool _isBoss = false;
  protected bool _isCounterAttack = false;
  protected int _continuousAttack = 0;
  protected bool _isFirstAttack = false;
  protected string _name = string.Empty;
  protected Vector2 _size = Vector2.zero;
  protected Vector2 _offsetPosition = Vector2.zero;

  /// <summary>
  /// The constructor is protected, so instances come from Create. With _classId set to "Enemy",
  /// CreateId turns a key like "x" into "Enemy_x".
  /// </summary>
  protected EnemyData() { _classId = "Enemy"; }

  public int Id { get; protected set; }
  public int StageId { get { return _stageId; } }
  public string Name { get { return _name; } }
  public int Type { get { return _type; } }
  public double Gold { get; set; }
  public double Exp { get; set; }
  public Vector2 Size { get { return _size; } }
  public bool IsBoss { get { return _isBoss; } }
  public bool IsCounterAttack { get { return _isCounterAttack; } }
  public int ContinuousAttack { get { return _continuousAttack; } }
  public bool IsFirstAttack {
    get { return _isFirstAttack; }
    set { _isFirstAttack = value; }
  }
  public Vector2 OffsetPosition { get { return _offsetPosition; } }

  public static int GetEnemyId(int questId, int typeId) {
    // Example: quest 3, type 5 gives 305. Ids stay distinct only while typeId is 0 to 99: (1, 105)
    // and (2, 5) both give 205.
    int id = questId * 100 + typeId;
    return id;
  }

  public static EnemyData Create(int id, int level = 1) {
    EnemyData data = new EnemyData();
    data.Id = id;
    data.Level.Value = level;
    // The level is checked after it is assigned. An out-of-range level returns null before
    // EnemyMaster is called, so callers, CreateNext included, must handle null.
    if (!data.Level.IsInclude(level)) return null;

    EnemyMaster.SetData(data, id, level);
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
  public void SetData(
    string name,
    int stageId,
    int type,
    double hp,
    int attack,
    int defense,
    int agility,
    float attackArea,
    double gold,
    double exp,
    Vector2 size,
    bool isBoss,
    bool isCounterAttack = false,
    int continuousAttack = 0,
    bool isFirstAttack = false) {

    _name = name;
    _stageId = stageId;
    _type = type;
    // Hp, Attack, Defense, Agility and AttackAreaMax belong to StatusData; each is written through
    // its Value setter.
    Hp.Value = hp;
    Attack.Value = attack;
    Defense.Value = defense;
    Agility.Value = agility;
    AttackAreaMax.Value = attackArea;
    Gold = gold;
    Exp = exp;
    _size = size;
    _isBoss = isBoss;
    _isCounterAttack = isCounterAttack;
    _continuousAttack = continuousAttack;
    _isFirstAttack = isFirstAttack;
  }
  /// <summary>
  /// データ設定
  /// </summary>
  /// <param name="dt"></param>
  protected override void SetData(BaseLevelData dt) {
    EnemyData data = dt as EnemyData;
    // Input that is not an EnemyData is ignored and nothing changes.
    if (data == null) return;
    // The arguments are positional and must follow the public SetData parameter order exactly.
    SetData(
      data.Name,
      data.StageId,
      data.Type,
      data.Hp.Value,
      data.Attack.Value,
      data.Defense.Value,
      data.Agility.Value,
      data.AttackAreaMax.Value,
      data.Gold,
      data.Exp,
      data.Size,
      data.IsBoss,
      data.IsCounterAttack,
      data.ContinuousAttack,
      data.IsFirstAttack);
  }

}
