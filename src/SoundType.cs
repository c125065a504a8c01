/// <summary>
/// 効果音の種類
/// </summary>
public enum SoundType
{
    Select,
    Cancel,
    Msg,
    Beep,
    Buy,
    Stamp,
    Tutorial,
    Levelup,
    Die,
    Reborn,
    PlayerAttack,
    PlayerAttackPico,
    PlayerDamage,
    PlayerEquip,
    BlockDie,
    EnemyDie,
    Result1,
    Result2,
    Result3,
    Result4,
    Result5,
}
