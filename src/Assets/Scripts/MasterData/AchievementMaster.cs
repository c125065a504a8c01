/*
 * Builds achievement definitions. For a given achievement id and level, SetData picks one tier
 * helper, which computes the target count, the gem reward and a score for that level. SetData then
 * passes these with a label into the AchievementData and flags some ids as secret. Every helper
 * returns zeros for level 0 or below. All but GetValueUnit read the first levels from a fixed
 * table and use a linear rule after it. Each helper's score equals the sum of the gem rewards from
 * level 1 up to the given level.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 実績のマスターです。
/// レベル１のときのものを考慮して細工しています。
/// </summary>
public class AchievementMaster
{
    /// <summary>
    /// Each case calls its helper first, then hands the results to dt.SetData with reward type GEM
    /// and 0 before the gem count. An id with no case gets no SetData call but still has its level
    /// cap set below.
    /// </summary>
    public static void SetData(AchievementData dt, AchievementId id, int level)
    {
        double val = 0f;
        int gem = 0;
        double sco = 0f;

        switch (id)
        {
            case AchievementId.TAP_CNT: GetValue(level, out val, out gem, out sco); dt.SetData("タップ回数", val, RewardType.GEM, 0, gem, sco); break;
            case AchievementId.LEVEL_MAX: GetValueUnit(level, 10, out val, out gem, out sco); dt.SetData("到達LV", val, RewardType.GEM, 0, gem, sco); break;

            case AchievementId.STAR_CNT: GetValue10(level, out val, out gem, out sco); dt.SetData("QP 獲得数", val, RewardType.GEM, 0, gem, sco); break;
            // The trailing 3 makes every level of this id pay 3 gems, so level 4 needs 40 and
            // scores 12.
            case AchievementId.STAR_CNT_PERFECT: GetValueUnit(level, 10, out val, out gem, out sco, 3); dt.SetData("QP5 連続獲得数", val, RewardType.GEM, 0, gem, sco); dt.IsSecret = true; break;

            case AchievementId.SP_CNT: GetValue10(level, out val, out gem, out sco); dt.SetData("スペシャル使用数", val, RewardType.GEM, 0, gem, sco); break;

            case AchievementId.DEATH_CNT: GetValue10(level, out val, out gem, out sco); dt.SetData("死んだ回数", val, RewardType.GEM, 0, gem, sco); dt.IsSecret = true; break;
            case AchievementId.REBORN_CNT: GetValueReborn(level, out val, out gem, out sco); dt.SetData("転生回数", val, RewardType.GEM, 0, gem, sco); dt.IsSecret = true; break;

            case AchievementId.STAGE_CNT: GetValueUnit(level, 50, out val, out gem, out sco); dt.SetData("ステージクリア数", val, RewardType.GEM, 0, gem, sco); break;
            case AchievementId.STAGE_MAX: GetValueUnit(level, 10, out val, out gem, out sco); dt.SetData("到達ステージ数", val, RewardType.GEM, 0, gem, sco); break;

            case AchievementId.ENEMY_CNT: GetValue(level, out val, out gem, out sco); dt.SetData("敵 撃退数", val, RewardType.GEM, 0, gem, sco); break;
            case AchievementId.BOSS_CNT: GetValueBoss(level, out val, out gem, out sco); dt.SetData("ボス 撃退数", val, RewardType.GEM, 0, gem, sco); dt.IsSecret = true; break;

            case AchievementId.DAMAGE_TOTAL: GetValueDamageTotal(level, out val, out gem, out sco); dt.SetData("ステージ 累計ダメージ", val, RewardType.GEM, 0, gem, sco); break;
            // The trailing 2 means level 5 needs 50, pays 2 gems and scores 10.
            case AchievementId.STAGE_CNT_NO_DEATH: GetValueUnit(level, 10, out val, out gem, out sco, 2); dt.SetData("ノーデス 連続クリア数", val, RewardType.GEM, 0, gem, sco); dt.IsSecret = true; break;
        }
        // This runs after the switch, so every id, including one the switch skips, gets a maximum
        // level of 999.
        dt.Level.Max = 999;
    }


    /// <summary>
    /// Levels 1 to 3 read 1, 5 and 10 from the table for one gem each. After that the target rises
    /// by 10 per level for two gems, e.g. level 4 gives b = 1, target 20, score 3 + 2 = 5.
    /// </summary>
    protected static void GetValueBoss(int lv, out double val, out int gem, out double score)
    {
        if (lv <= 0)
        {
            val = 0f;
            gem = 0;
            score = 0f;
            return;
        }
        // lv is at least 1 here, so lv2 is the zero-based table index.
        int lv2 = Mathf.Max(lv - 1, 0);
        List<double> listVal = new List<double> { 1, 5, 10 };
        if (lv2 < listVal.Count)
        {
            val = listVal[lv2];
            gem = 1;
            score = lv;
        }
        else
        {
            int a = listVal.Count;
            int b = lv - a;
            val = 10 * b + 10;
            gem = 2;
            score = a + 2 * b;
        }
    }
    /// <summary>
    /// The table covers levels 1 to 6, up to 10000. Level 7 gives b = 1, target 20000, 3 gems and
    /// score 6 + 3 = 9, and the target keeps rising by 10000 per level.
    /// </summary>
    protected static void GetValue(int lv, out double val, out int gem, out double score)
    {
        if (lv <= 0)
        {
            val = 0f;
            gem = 0;
            score = 0f;
            return;
        }
        int lv2 = Mathf.Max(lv - 1, 0);
        List<double> listVal = new List<double> { 100, 500, 1000, 2000, 5000, 10000 };
        if (lv2 < listVal.Count)
        {
            val = listVal[lv2];
            gem = 1;
            score = lv;
        }
        else
        {
            int a = listVal.Count;
            int b = lv - a;
            val = 10000 * b + 10000;
            gem = 3;
            score = a + 3 * b;
        }
    }
    /// <summary>
    /// There is no table: the target is unit times level and each level pays gemUnit gems, e.g.
    /// unit 50 at level 3 gives target 150 and score 3.
    /// </summary>
    protected static void GetValueUnit(int lv, int unit, out double val, out int gem, out double score, int gemUnit = 1)
    {
        if (lv <= 0)
        {
            val = 0f;
            gem = 0;
            score = 0f;
            return;
        }
        val = unit * (lv);
        gem = gemUnit;
        score = lv * gemUnit;
    }
    /// <summary>
    /// Levels 1 to 3 read 10, 50 and 100. Level 4 gives b = 1, target 200, two gems and score 5.
    /// </summary>
    protected static void GetValue10(int lv, out double val, out int gem, out double score)
    {
        if (lv <= 0)
        {
            val = 0f;
            gem = 0;
            score = 0f;
            return;
        }
        int lv2 = Mathf.Max(lv - 1, 0);
        List<double> listVal = new List<double> { 10, 50, 100 };
        if (lv2 < listVal.Count)
        {
            val = listVal[lv2];
            gem = 1;
            score = lv;
        }
        else
        {
            int a = listVal.Count;
            int b = lv - a;
            val = 100 * b + 100;
            gem = 2;
            score = a + 2 * b;
        }
    }
    /// <summary>
    /// Only level 1 is in the table, with target 1. After it the target is 10 × (level − 1) with no
    /// extra step added, so level 2 needs 10 and level 3 needs 20, each paying 3 gems. Level 2
    /// scores 1 + 3 = 4.
    /// </summary>
    protected static void GetValueReborn(int lv, out double val, out int gem, out double score)
    {
        if (lv <= 0)
        {
            val = 0f;
            gem = 0;
            score = 0f;
            return;
        }
        int lv2 = Mathf.Max(lv - 1, 0);
        List<double> listVal = new List<double> { 1 };
        if (lv2 < listVal.Count)
        {
            val = listVal[lv2];
            gem = 1;
            score = lv;
        }
        else
        {
            int a = listVal.Count;
            int b = lv - a;
            val = 10 * b;
            gem = 3;
            score = a + 3 * b;
        }
    }
    /// <summary>
    /// Levels 1 to 3 read 10000, 50000 and 100000. Beyond them the target grows by 100000 per level
    /// while the gem stays at one, so level 5 gives b = 2, target 300000 and score 5.
    /// </summary>
    protected static void GetValueDamageTotal(int lv, out double val, out int gem, out double score)
    {
        if (lv <= 0)
        {
            val = 0f;
            gem = 0;
            score = 0f;
            return;
        }
        int lv2 = Mathf.Max(lv - 1, 0);
        List<double> listVal = new List<double> { 10000, 50000, 100000 };
        if (lv2 < listVal.Count)
        {
            val = listVal[lv2];
            gem = 1;
            score = lv;
        }
        else
        {
            int a = listVal.Count;
            int b = lv - a;
            val = 100000 * b + 100000;
            gem = 1;
            score = a + b;
        }
    }

}
