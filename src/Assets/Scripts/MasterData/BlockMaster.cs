/*
 * Fills a BlockData from a fixed table keyed by id, then applies a level bonus. The id packs two
 * numbers: id / 100 is the first numeric argument (1 to 20) and id % 100 is the second (1 to 4).
 * Only these 80 ids match a row, and any other id just logs an error. After the table, the level
 * is stored, and each full 200 levels past level 1 adds a fixed amount to gold, exp, HP and
 * defense on top of the row. The name passed is always empty.
 */
using UnityEngine;

/// <summary>
/// ブロックはプレイヤーの土地です。
/// 次第にご褒美になっていき、集めがいが出てくる。
/// Defenseの基準にもなっています。
/// </summary>
public class BlockMaster
{
    /// <summary>
    /// The table lookup and the level step are independent. An unknown id still gets its level set
    /// and the bonus added, to whatever values dt already holds.
    /// </summary>
    public static void SetData(BlockData dt, int id, int level)
    {
        switch (id)
        {
            // Group 1 rises unevenly (20, 40, 100, 210 in the third value) rather than by the
            // fixed steps seen in later groups. In every group, ids ending 1 and 2 pass Vector2(1,
            // 1) and ids ending 3 and 4 pass Vector2(2, 1).
            case 101: dt.SetData(string.Empty, 1, 1, 20, 2, 2, 1, new Vector2(1, 1)); break;
            case 102: dt.SetData(string.Empty, 1, 2, 40, 3, 3, 1, new Vector2(1, 1)); break;
            case 103: dt.SetData(string.Empty, 1, 3, 100, 6, 4, 2, new Vector2(2, 1)); break;
            case 104: dt.SetData(string.Empty, 1, 4, 210, 8, 5, 2, new Vector2(2, 1)); break;

            // The fifth value grows by 1 per id and by 7 per group throughout (2 in 101, 9 in 201,
            // 135 in 2001). The sixth value repeats for each pair of ids.
            case 201: dt.SetData(string.Empty, 2, 1, 390, 11, 9, 7, new Vector2(1, 1)); break;
            case 202: dt.SetData(string.Empty, 2, 2, 480, 14, 10, 7, new Vector2(1, 1)); break;
            case 203: dt.SetData(string.Empty, 2, 3, 610, 16, 11, 8, new Vector2(2, 1)); break;
            case 204: dt.SetData(string.Empty, 2, 4, 720, 18, 12, 8, new Vector2(2, 1)); break;

            // From group 3 on, the fourth value climbs by 2, 2 and 3 within a group and by 18
            // between groups (27 in 301, 45 in 401).
            case 301: dt.SetData(string.Empty, 3, 1, 790, 27, 16, 14, new Vector2(1, 1)); break;
            case 302: dt.SetData(string.Empty, 3, 2, 900, 29, 17, 14, new Vector2(1, 1)); break;
            case 303: dt.SetData(string.Empty, 3, 3, 1010, 31, 18, 15, new Vector2(2, 1)); break;
            case 304: dt.SetData(string.Empty, 3, 4, 1120, 34, 19, 15, new Vector2(2, 1)); break;

            // From group 4 on, the third value climbs by exactly 100 per id, also across group
            // boundaries (1500 in 404, then 1600 in 501), ending at 7900 in 2004.
            case 401: dt.SetData(string.Empty, 4, 1, 1200, 45, 23, 21, new Vector2(1, 1)); break;
            case 402: dt.SetData(string.Empty, 4, 2, 1300, 47, 24, 21, new Vector2(1, 1)); break;
            case 403: dt.SetData(string.Empty, 4, 3, 1400, 49, 25, 22, new Vector2(2, 1)); break;
            case 404: dt.SetData(string.Empty, 4, 4, 1500, 52, 26, 22, new Vector2(2, 1)); break;

            case 501: dt.SetData(string.Empty, 5, 1, 1600, 63, 30, 28, new Vector2(1, 1)); break;
            case 502: dt.SetData(string.Empty, 5, 2, 1700, 65, 31, 28, new Vector2(1, 1)); break;
            case 503: dt.SetData(string.Empty, 5, 3, 1800, 67, 32, 29, new Vector2(2, 1)); break;
            case 504: dt.SetData(string.Empty, 5, 4, 1900, 70, 33, 29, new Vector2(2, 1)); break;

            case 601: dt.SetData(string.Empty, 6, 1, 2000, 81, 37, 35, new Vector2(1, 1)); break;
            case 602: dt.SetData(string.Empty, 6, 2, 2100, 83, 38, 35, new Vector2(1, 1)); break;
            case 603: dt.SetData(string.Empty, 6, 3, 2200, 85, 39, 36, new Vector2(2, 1)); break;
            case 604: dt.SetData(string.Empty, 6, 4, 2300, 88, 40, 36, new Vector2(2, 1)); break;

            case 701: dt.SetData(string.Empty, 7, 1, 2400, 99, 44, 42, new Vector2(1, 1)); break;
            case 702: dt.SetData(string.Empty, 7, 2, 2500, 101, 45, 42, new Vector2(1, 1)); break;
            case 703: dt.SetData(string.Empty, 7, 3, 2600, 103, 46, 43, new Vector2(2, 1)); break;
            case 704: dt.SetData(string.Empty, 7, 4, 2700, 106, 47, 43, new Vector2(2, 1)); break;

            case 801: dt.SetData(string.Empty, 8, 1, 2800, 117, 51, 49, new Vector2(1, 1)); break;
            case 802: dt.SetData(string.Empty, 8, 2, 2900, 119, 52, 49, new Vector2(1, 1)); break;
            case 803: dt.SetData(string.Empty, 8, 3, 3000, 121, 53, 50, new Vector2(2, 1)); break;
            case 804: dt.SetData(string.Empty, 8, 4, 3100, 124, 54, 50, new Vector2(2, 1)); break;

            case 901: dt.SetData(string.Empty, 9, 1, 3200, 135, 58, 56, new Vector2(1, 1)); break;
            case 902: dt.SetData(string.Empty, 9, 2, 3300, 137, 59, 56, new Vector2(1, 1)); break;
            case 903: dt.SetData(string.Empty, 9, 3, 3400, 139, 60, 57, new Vector2(2, 1)); break;
            case 904: dt.SetData(string.Empty, 9, 4, 3500, 142, 61, 57, new Vector2(2, 1)); break;

            case 1001: dt.SetData(string.Empty, 10, 1, 3600, 153, 65, 63, new Vector2(1, 1)); break;
            case 1002: dt.SetData(string.Empty, 10, 2, 3700, 155, 66, 63, new Vector2(1, 1)); break;
            case 1003: dt.SetData(string.Empty, 10, 3, 3800, 157, 67, 64, new Vector2(2, 1)); break;
            case 1004: dt.SetData(string.Empty, 10, 4, 3900, 160, 68, 64, new Vector2(2, 1)); break;

            case 1101: dt.SetData(string.Empty, 11, 1, 4000, 171, 72, 70, new Vector2(1, 1)); break;
            case 1102: dt.SetData(string.Empty, 11, 2, 4100, 173, 73, 70, new Vector2(1, 1)); break;
            case 1103: dt.SetData(string.Empty, 11, 3, 4200, 175, 74, 71, new Vector2(2, 1)); break;
            case 1104: dt.SetData(string.Empty, 11, 4, 4300, 178, 75, 71, new Vector2(2, 1)); break;

            case 1201: dt.SetData(string.Empty, 12, 1, 4400, 189, 79, 77, new Vector2(1, 1)); break;
            case 1202: dt.SetData(string.Empty, 12, 2, 4500, 191, 80, 77, new Vector2(1, 1)); break;
            case 1203: dt.SetData(string.Empty, 12, 3, 4600, 193, 81, 78, new Vector2(2, 1)); break;
            case 1204: dt.SetData(string.Empty, 12, 4, 4700, 196, 82, 78, new Vector2(2, 1)); break;

            case 1301: dt.SetData(string.Empty, 13, 1, 4800, 207, 86, 84, new Vector2(1, 1)); break;
            case 1302: dt.SetData(string.Empty, 13, 2, 4900, 209, 87, 84, new Vector2(1, 1)); break;
            case 1303: dt.SetData(string.Empty, 13, 3, 5000, 211, 88, 85, new Vector2(2, 1)); break;
            case 1304: dt.SetData(string.Empty, 13, 4, 5100, 214, 89, 85, new Vector2(2, 1)); break;

            case 1401: dt.SetData(string.Empty, 14, 1, 5200, 225, 93, 91, new Vector2(1, 1)); break;
            case 1402: dt.SetData(string.Empty, 14, 2, 5300, 227, 94, 91, new Vector2(1, 1)); break;
            case 1403: dt.SetData(string.Empty, 14, 3, 5400, 229, 95, 92, new Vector2(2, 1)); break;
            case 1404: dt.SetData(string.Empty, 14, 4, 5500, 232, 96, 92, new Vector2(2, 1)); break;

            case 1501: dt.SetData(string.Empty, 15, 1, 5600, 243, 100, 98, new Vector2(1, 1)); break;
            case 1502: dt.SetData(string.Empty, 15, 2, 5700, 245, 101, 98, new Vector2(1, 1)); break;
            case 1503: dt.SetData(string.Empty, 15, 3, 5800, 247, 102, 99, new Vector2(2, 1)); break;
            case 1504: dt.SetData(string.Empty, 15, 4, 5900, 250, 103, 99, new Vector2(2, 1)); break;

            case 1601: dt.SetData(string.Empty, 16, 1, 6000, 261, 107, 105, new Vector2(1, 1)); break;
            case 1602: dt.SetData(string.Empty, 16, 2, 6100, 263, 108, 105, new Vector2(1, 1)); break;
            case 1603: dt.SetData(string.Empty, 16, 3, 6200, 265, 109, 106, new Vector2(2, 1)); break;
            case 1604: dt.SetData(string.Empty, 16, 4, 6300, 268, 110, 106, new Vector2(2, 1)); break;

            case 1701: dt.SetData(string.Empty, 17, 1, 6400, 279, 114, 112, new Vector2(1, 1)); break;
            case 1702: dt.SetData(string.Empty, 17, 2, 6500, 281, 115, 112, new Vector2(1, 1)); break;
            case 1703: dt.SetData(string.Empty, 17, 3, 6600, 283, 116, 113, new Vector2(2, 1)); break;
            case 1704: dt.SetData(string.Empty, 17, 4, 6700, 286, 117, 113, new Vector2(2, 1)); break;

            case 1801: dt.SetData(string.Empty, 18, 1, 6800, 297, 121, 119, new Vector2(1, 1)); break;
            case 1802: dt.SetData(string.Empty, 18, 2, 6900, 299, 122, 119, new Vector2(1, 1)); break;
            case 1803: dt.SetData(string.Empty, 18, 3, 7000, 301, 123, 120, new Vector2(2, 1)); break;
            case 1804: dt.SetData(string.Empty, 18, 4, 7100, 304, 124, 120, new Vector2(2, 1)); break;

            case 1901: dt.SetData(string.Empty, 19, 1, 7200, 315, 128, 126, new Vector2(1, 1)); break;
            case 1902: dt.SetData(string.Empty, 19, 2, 7300, 317, 129, 126, new Vector2(1, 1)); break;
            case 1903: dt.SetData(string.Empty, 19, 3, 7400, 319, 130, 127, new Vector2(2, 1)); break;
            case 1904: dt.SetData(string.Empty, 19, 4, 7500, 322, 131, 127, new Vector2(2, 1)); break;

            // Group 20 is the last. Ids past 2004, or with a second part above 4, fall through to
            // the default case.
            case 2001: dt.SetData(string.Empty, 20, 1, 7600, 333, 135, 133, new Vector2(1, 1)); break;
            case 2002: dt.SetData(string.Empty, 20, 2, 7700, 335, 136, 133, new Vector2(1, 1)); break;
            case 2003: dt.SetData(string.Empty, 20, 3, 7800, 337, 137, 134, new Vector2(2, 1)); break;
            case 2004: dt.SetData(string.Empty, 20, 4, 7900, 340, 138, 134, new Vector2(2, 1)); break;


            // This logs but does not throw or return, so the level and bonus lines below still run
            // on a dt the table never filled.
            default:
                Debug.LogError("対応していません。");
                break;
        }

        // The level is set for every id. The bonus below reads the level argument, not dt.Level.
        dt.Level.Value = level;
        {
            // This counts the full 200-level steps after level 1: level 200 gives floor(199/200) =
            // 0, level 201 gives 1 and level 401 gives 2. Levels 0 and below give a negative
            // value, which the check below skips.
            float add = Mathf.Floor((level - 1) / 200f);

            // Only a positive step count adds anything, so levels 1 to 200 keep the pure table
            // values.
            if (1 <= add)
            {
                // Because the switch runs first, these += lines stack on the row's values. For
                // example, a level 401 block gets +400 gold, +400 exp, +16000 HP and +800 defense
                // over its row.
                dt.Gold += 200 * add;
                dt.Exp += 200 * add;
                dt.Hp.Value += 1000 * 8 * add;
                // add already holds a whole number, so the int cast drops nothing here.
                dt.Defense.Value += 400 * (int)add;
            }
        }



    }

}
