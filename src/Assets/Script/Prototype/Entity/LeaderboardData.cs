/*
 * Defines the three leaderboard kinds and the state of each board: current and previous rank,
 * player totals and score, plus labels and a format string chosen per kind. UpdateRank moves the
 * current rank into the previous one, marks the info as NEW or UPDATE, and raises OnUpdate. The
 * derived properties turn ranks into a top-percent figure and an up, down or stay status. Each
 * board persists itself through the shared reader or writer handed over by its owner.
 */
using UnityEngine;

public enum LeaderboardId
{
    /// <summary>
    /// Numbering starts at 1, and the numeric value becomes part of each board's class id when
    /// saving and loading.
    /// </summary>
    Quest = 1,
    Distance,
    Achievement,
}

// ----------------------------------------------
// 情報

/// <summary>
/// マスターデータ
/// </summary>
public class LeaderboardData : InfoData, IRelationSave
{
    // 定数

    protected const string KEY_RANK = "Rank";
    protected const string KEY_RANK_TOTAL = "RankTotal";
    protected const string KEY_SCORE = "Score";
    protected const string KEY_LAST_RANK = "LastRank";
    protected const string KEY_LAST_RANK_TOTAL = "LastRankTotal";

    public LeaderboardId Id { get; protected set; }
    public string Name { get; protected set; }
    public double Score;
    public long Rank { get; protected set; }
    public long RankTotal { get; protected set; }
    public string FormatString = "{0}";
    public string Explanation = string.Empty;
    public long LastRank { get; protected set; }
    public long LastRankTotal { get; protected set; }

    public int RankPercent
    {
        get
        {
            // Unranked boards count as the bottom 100%. Example: rank 6 of 200 gives 3, and rank 1
            // of 1000 rounds to 0 and is clamped up to 1.
            if(Rank <= 0 || RankTotal <= 0)
            {
                return 100;
            }

            var rate = Rank / (float)RankTotal;
            var result = Mathf.Clamp(Mathf.RoundToInt(rate * 100f), 1, 100);
            return result;
        }
    }

    public int RankPercentCeil
    {
        get
        {
            var per = RankPercent;
            // The top 10% stay exact; anything coarser rounds up to the next multiple of 10, so 23
            // becomes 30.
            if(per <= 10)
            {
                return per;
            }
            else
            {
                return Mathf.CeilToInt(per * 0.1f) * 10;
            }
        }
    }

    public LeaderboardStatus Status
    {
        get
        {
            // A smaller rank-to-total ratio means a better placing. A ratio that shrank since the
            // previous rank reports UP, and one that grew reports DOWN.
            var lastRate = LastRank / (float)LastRankTotal;
            var rate = Rank / (float)RankTotal;
            if(lastRate < rate)
            {
                return LeaderboardStatus.DOWN;
            }
            else if(rate < lastRate)
            {
                return LeaderboardStatus.UP;
            }

            return LeaderboardStatus.STAY;
        }
    }

    // 解放
    public override bool IsRelease
    {
        get
        {
            // Counts as released once a positive rank has been received.
            return 0 < Rank;
        }
    }

    protected LeaderboardData()
    {
        _classId = "LB";
        Id = 0;
    }

    public static LeaderboardData Create(LeaderboardId id)
    {
        var instance = new LeaderboardData();

        instance.Id = id;

        // Any id not listed keeps a null Name and the plain "{0}" format.
        switch(id)
        {
            case LeaderboardId.Quest:
                instance.Name = "到達ステージ";
                instance.FormatString = "{0}";
                instance.Explanation = "到達したステージのランキングです。";
                break;
            case LeaderboardId.Distance:
                instance.Name = "トータル距離";
                instance.FormatString = "{0}" + "M".Color(Constants.CLR_TITLE);
                instance.Explanation = "トータル距離のランキングです。";
                break;
            case LeaderboardId.Achievement:
                instance.Name = "実績";
                instance.FormatString = "スコア".Color(Constants.CLR_TITLE) + "<size=2> </size>{0}";
                instance.Explanation = "実績スコアのランキングです。";
                break;
        }

        instance.RankTotal = 0;
        instance.Rank = 0;
        instance.Score = 0;
        instance.LastRank = 0;
        instance.LastRankTotal = 0;

        return instance;
    }

    public void UpdateRank(long rank, long rankTotal)
    {
        // Repeating the same rank and total changes nothing and raises no event.
        if (Rank == rank && RankTotal == rankTotal) return;

        LastRank = Rank;
        LastRankTotal = RankTotal;

        Rank = rank;
        RankTotal = rankTotal;

        // NEW when there was no earlier positive rank, otherwise UPDATE.
        if(LastRank <= 0)
        {
            Info.Type = InformationType.NEW;
        }
        else
        {
            Info.Type = InformationType.UPDATE;
        }
        

        // Raising OnUpdate lets the owning LeaderboardControlData relay the change.
        OnUpdate.Invoke(this);
    }

    public void RelationLoad(ES2Reader reader)
    {
        // The class id is switched to one containing the numeric board id before reading.
        // RelationSave does the same, so both sides use the same id for each board in the shared
        // file.
        _classId = string.Format("Lb_{0}", (int)Id);

        Rank = GetVars(reader, KEY_RANK, Rank);
        RankTotal = GetVars(reader, KEY_RANK_TOTAL, RankTotal);
        Score = GetVars(reader, KEY_SCORE, Score);
        LastRank = GetVars(reader, KEY_LAST_RANK, LastRank);
        LastRankTotal = GetVars(reader, KEY_LAST_RANK_TOTAL, LastRankTotal);
    }

    public void RelationSave(ES2Writer writer)
    {
        _classId = string.Format("Lb_{0}", (int)Id);

        SetVars(writer, KEY_RANK, Rank);
        SetVars(writer, KEY_RANK_TOTAL, RankTotal);
        SetVars(writer, KEY_SCORE, Score);
        SetVars(writer, KEY_LAST_RANK, LastRank);
        SetVars(writer, KEY_LAST_RANK_TOTAL, LastRankTotal);
    }
}
