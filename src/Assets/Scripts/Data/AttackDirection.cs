/// <summary>
/// 攻撃の向き
/// </summary>
public enum AttackDirection
{
    LEFT,
    RIGHT,
}
