using System;
using UnityEngine;

/// <summary>
/// 装備品 (武器・防具・スペシャル) の共通インターフェース
/// </summary>
public interface IEquipData
{
    int Id { get; }
    EquipLevelType LevelType { get; }
    int Rare { get; }
    IntValue Level { get; }
    long Count { get; set; }
    double SellGold { get; }
    Rect Bounds { get; }
    int ComposeLevelLimit { get; }
    Information Info { get; }
    bool IsRelease { get; }
    Action<Data> OnUpdate { get; set; }

    void Reborn();
    bool IsLevelup();
    string GetNameString(bool isRich, bool isEquip = false);
    string GetRareString(bool isRich);
    string GetLvString(int baseSize, bool isRich, bool isLvMax = true);
    string GetStatusString(bool isRich);
}
