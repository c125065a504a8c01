/// <summary>
/// スキルID (1〜6 は SkillMaster の並び、テクスチャ ui_skill_{00})
/// </summary>
public enum SkillId
{
    NONE = 0,
    HP = 1,
    ATTACK = 2,
    DEFENSE = 3,
    AGILITY = 4,
    HEAL = 5,
    GUARD = 6,
    REBORN = 7,
}
