/*
 * Fills a PlayerLevelData for a level from a ten-row table chosen by the level's ones digit. It
 * then adds a flat bonus for each full ten levels and sets the experience target from LevelMaster.
 */
using UnityEngine;

public class PlayerLevelMaster
{
    public static void SetData(PlayerLevelData dt, int level)
    {
        // level / 10 is already integer division, so FloorToInt only converts. A negative level
        // gives a negative lvOne, which hits default, so dt keeps whatever it held before the
        // bonuses are added.
        int lvTen = Mathf.FloorToInt(level / 10);
        int lvOne = level % 10;
        switch (lvOne)
        {
            case 0:
                dt.SetData(20, 0, 0, 0, 0);
                break;
            case 1:
                dt.SetData(40, 2, 2, 2, 0);
                break;
            case 2:
                dt.SetData(62, 4, 4, 5, 0);
                break;
            case 3:
                dt.SetData(78, 7, 6, 7, 0);
                break;
            case 4:
                dt.SetData(100, 9, 8, 8, 0);
                break;
            case 5:
                dt.SetData(118, 11, 10, 10, 0);
                break;
            case 6:
                dt.SetData(144, 13, 12, 12, 0);
                break;
            case 7:
                dt.SetData(162, 14, 15, 14, 0);
                break;
            case 8:
                dt.SetData(180, 16, 17, 16, 0);
                break;
            case 9:
                dt.SetData(200, 18, 19, 18, 0);
                break;
            default:
                break;
        }
        // Example: level 23 gives lvTen 2 and lvOne 3, so the case 3 row gets +400 Hp and +40 each
        // to Attack, Defense and Agility.
        dt.Hp.Value += 200 * lvTen;
        dt.Attack.Value += 20 * lvTen;
        dt.Defense.Value += 20 * lvTen;
        dt.Agility.Value += 20 * lvTen;
        dt.TargetExp.Value = LevelMaster.GetExp(level);
    }
}
