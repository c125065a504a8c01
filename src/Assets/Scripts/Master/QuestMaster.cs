/*
 * Fills a QuestData for a quest id from a fixed table of name, number, two colors, a flag and two
 * counts. Any id above 0 also gets ten detail entries. CLR turns 0–255 channel values into a Unity
 * Color for that table. GetStarExp is a separate lookup that maps a star level to an experience
 * threshold.
 */
using UnityEngine;

public class QuestMaster
{
    public static void SetData(QuestData dt, int id)
    {
        switch (id)
        {
            // Id 0 is the only row with zero counts. It also uses Color.black directly, and the
            // detail block below skips it.
            case 0:
                dt.SetData("オープニング", 1, CLR(255, 255, 255), false, Color.black, 0, 0);
                break;
            case 1:
                dt.SetData("みどりのもり", 1, CLR(200, 240, 180), false, CLR(0,0,0), 6, 2);
                break;
            case 2:
                dt.SetData("かいたいじょう", 2, CLR(140, 160, 170), false, CLR(0, 0, 0), 6, 2);
                break;
            case 3:
                dt.SetData("わすれられたぼち", 3, CLR(210, 190, 240), false, CLR(0, 0, 0), 6, 2);
                break;
            case 4:
                dt.SetData("あれたこうざん", 4, CLR(190, 200, 240), false, CLR(0, 0, 0), 6, 2);
                break;
            case 5:
                dt.SetData("くらいどうくつ", 5, CLR(180, 200, 220), false, CLR(0, 0, 0), 6, 2);
                break;
            case 6:
                dt.SetData("かわいただいち", 6, CLR(250, 240, 190), false, CLR(0, 0, 0), 6, 2);
                break;
            case 7:
                dt.SetData("けがれたうみべ", 7, CLR(150, 255, 250), false, CLR(0, 0, 0), 6, 2);
                break;
            case 8:
                dt.SetData("おかしのくに", 8, CLR(255, 220, 160), false, CLR(0, 0, 0), 6, 2);
                break;
            case 9:
                dt.SetData("てんくうのだいち", 9, CLR(190, 240, 255), false, CLR(0, 0, 0), 6, 2);
                break;
            case 10:
                dt.SetData("まおうじょう", 10, CLR(180, 100, 200), false, CLR(0, 0, 0), 6, 2);
                break;
            case 11:
                dt.SetData("つきよのもり", 11, CLR(110, 130, 230), false, CLR(0, 0, 0), 6, 2);
                break;
            case 12:
                dt.SetData("やまとのくに", 12, CLR(230, 240, 140), false, CLR(0, 0, 0), 6, 2);
                break;
            case 13:
                dt.SetData("いてつくせかい", 13, CLR(180, 255, 240), false, CLR(0, 0, 0), 6, 2);
                break;
            case 14:
                dt.SetData("しゃくねつかざん", 14, CLR(255, 160, 130), false, CLR(0, 0, 0), 6, 2);
                break;
            case 15:
                dt.SetData("こだいいせき", 15, CLR(150, 140, 220), false, CLR(0, 0, 0), 6, 2);
                break;
            case 16:
                // Rows 16, 17, 19 and 20 are the ones that pass true with a non-black second
                // color. All other rows pass false with black.
                dt.SetData("しんくのかいてい", 16, CLR(220, 120, 120), true, CLR(75, 0, 0), 6, 2);
                break;
            case 17:
                dt.SetData("きりのたに", 17, CLR(220, 230, 225), true, CLR(220, 225, 240), 6, 2);
                break;
            case 18:
                dt.SetData("サイバードーム", 18, CLR(160, 200, 200), false, CLR(0, 0, 0), 6, 2);
                break;
            case 19:
                dt.SetData("じごくのぬま", 19, CLR(100, 160, 150), true, CLR(55, 40, 120), 6, 2);
                break;
            case 20:
                dt.SetData("やみのしんでん", 20, CLR(255, 255, 255), true, CLR(45, 0, 45), 6, 2);
                break;
            // An unlisted id only logs an error and leaves dt's fields untouched. If that id is
            // positive, the ten detail entries below are still added.
            default:
                Debug.LogError("対応していません。");
                break;
        }

        // Entries are appended, so calling SetData twice on the same QuestData gives twenty
        // details. The same ten-entry pattern is used for every positive id.
        if (0 < id)
        {
            dt.DetailList.Add(QuestDetailData.Create(id, 1, string.Empty, false, false, true));
            dt.DetailList.Add(QuestDetailData.Create(id, 2, string.Empty, false, false, true));
            dt.DetailList.Add(QuestDetailData.Create(id, 3, string.Empty, false, false, true));
            dt.DetailList.Add(QuestDetailData.Create(id, 4, string.Empty, false, false, true));
            // Entries 5 and 10 are the only ones passing true as the fourth argument. All ten pass
            // an empty string and the same last two flags.
            dt.DetailList.Add(QuestDetailData.Create(id, 5, string.Empty, true, false, true));
            dt.DetailList.Add(QuestDetailData.Create(id, 6, string.Empty, false, false, true));
            dt.DetailList.Add(QuestDetailData.Create(id, 7, string.Empty, false, false, true));
            dt.DetailList.Add(QuestDetailData.Create(id, 8, string.Empty, false, false, true));
            dt.DetailList.Add(QuestDetailData.Create(id, 9, string.Empty, false, false, true));
            dt.DetailList.Add(QuestDetailData.Create(id, 10, string.Empty, true, false, true));
        }
    }

    /// <summary>
    /// Each channel is divided by 255f, and the three-argument Color constructor sets alpha to 1.
    /// Example: CLR(255, 128, 0) gives about (1, 0.502, 0). Values above 255 are not clamped and
    /// yield channels above 1.
    /// </summary>
    protected static Color CLR(int r, int g, int b)
    {
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    /// <summary>
    /// Levels 0 and 1, and any level outside 0–5 including negatives, return 0. The thresholds then
    /// rise through 100, 400, 1000 and 2000 for levels 2 to 5.
    /// </summary>
    public static int GetStarExp(int lv)
    {
        switch (lv)
        {
            case 0:
                return 0;
            case 1:
                return 0;
            case 2:
                return 100;
            case 3:
                return 400;
            case 4:
                return 1000;
            case 5:
                return 2000;
            default:
                return 0;
        }
    }
}
