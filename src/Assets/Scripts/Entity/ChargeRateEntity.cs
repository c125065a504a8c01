/*
 * Holds one snapshot of a charge level and derives a capped charge rate, a damage multiplier and a
 * NONE, CHARGING or CHARGED state from a raw rate and its ceiling. All values are fixed when a
 * Create overload runs, and nothing recomputes them if the fields are changed later.
 */
using UnityEngine;

public class ChargeRateEntity
{
    public ChargeState State;     // 溜め状態
    public float Rate;            // 溜め倍率
    public float RateMax;         // 溜め状態上限倍率
    public float ChargeRate;      // (0f ～ 1f)ヨミ段階の倍率
    public float DamageRate;      // アタック倍率ダメージ用

    public ChargeRateEntity()
    {

    }

    /// <summary>
    /// ゲーム用クリエーター
    /// </summary>
    /// <returns></returns>
    static public ChargeRateEntity Create()
    {
        // Create(0f, 0f) yields CHARGED, because RateMax 0 is not below Rate 0, so the state is
        // forced back to NONE below.
        ChargeRateEntity out_et = ChargeRateEntity.Create(0f, 0f);
        out_et.State = ChargeState.NONE;
        return out_et;
    }

    /// <summary>
    /// 溜め計算で使用する事を想定したクリエーター
    /// </summary>
    /// <param name="rate">溜めレート</param>
    /// <param name="rateMax">溜め上限レート</param>
    /// <returns></returns>
    static public ChargeRateEntity Create(float rate, float rateMax)
    {
        ChargeRateEntity out_et = new ChargeRateEntity();
        out_et.Rate = rate;
        out_et.RateMax = rateMax;
        // Charge below 1 adds a small bonus and overcharge above 1 adds a steep one: rate 0.5
        // gives DamageRate 0.05, while rate 1.5 gives 0.1 + 0.5 × 1.1 = 0.65.
        out_et.ChargeRate = Mathf.Clamp(rate, 0f, 1f);
        out_et.DamageRate = (out_et.ChargeRate * 0.1f) + (Mathf.Max(rate - 1f, 0f) * 1.1f);

        // 溜め状態
        if (out_et.RateMax <= out_et.Rate)
        {
            out_et.State = ChargeState.CHARGED;
        }
        else if (0f < out_et.Rate)
        {
            out_et.State = ChargeState.CHARGING;
        }
        else
        {
            out_et.State = ChargeState.NONE;
        }
        return out_et;
    }
}
