/*
 * Holds one row of leaderboard detail: rank, name, score and equipped item ids. Create fills every
 * field from the id alone.
 */
using UnityEngine;

// ----------------------------------------------
// 情報

/// <summary>
/// マスターデータ
/// </summary>
public class LeaderboardDetailData : Data
{
    // 定数

    protected const string KEY_LIST_COUNT = "ListCount";

    public int Id { get; protected set; }
    public long Rank { get; protected set; }
    public string Name { get; protected set; }
    public double Score { get; protected set; }

    public int WeaponId { get; protected set; }
    public int HeadId { get; protected set; }
    public int BodyId { get; protected set; }

    protected LeaderboardDetailData()
    {
        _classId = "LB";
        Id = 0;
    }

    public static LeaderboardDetailData Create(int id)
    {
        var instance = new LeaderboardDetailData();

        instance.Id = id;
        // Example: id 3 gives rank 3, name "Test3" and score 97, with all three equipment ids set
        // to 1.
        instance.Rank = id;
        instance.Name = "Test" + id;
        instance.Score = 100 - id;

        instance.WeaponId = 1;
        instance.HeadId = 1;
        instance.BodyId = 1;

        return instance;
    }
}
