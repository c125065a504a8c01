/// <summary>
/// ステータスオプションID (保存値)
/// </summary>
public enum StatusOpId
{
    NONE = 0,
    HP_P1,
    HP_M1,
    HP_PER_P1,
    HP_PER_M1,
    AT_P1,
    AT_M1,
    AT_PER_P1,
    AT_PER_M1,
    DF_P1,
    DF_M1,
    DF_PER_P1,
    DF_PER_M1,
    AG_P1,
    AG_M1,
    AG_PER_P1,
    AG_PER_M1,
    HL_P1,
    HL_M1,
    AR_MIN_P1,
    AR_MIN_M1,
    AR_MAX_P1,
    AR_MAX_M1,
    CR_PER_P1,
    CH_PER_P1,
}
