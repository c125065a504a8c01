using UnityEngine;

public partial class UIRewardBtnControl
{
	/// <summary>
	/// 報酬ごとのボタンの色・表示文字・即時報酬か (GEM は視聴後すぐ受け取り、GOLD/EXP は一定時間の効果)
	/// </summary>
	protected void SetAdsData(RewardAdsId id, ref Color clr, ref string buf, ref bool isSelf)
	{
		switch (id)
		{
			case RewardAdsId.GEM:
				clr = new Color(0.4f, 0.85f, 1.0f);
				buf = "GEM 10個";
				isSelf = true;
				break;
			case RewardAdsId.GOLD:
				clr = Constants.CLR_GOLD;
				buf = "GOLD 2倍";
				isSelf = false;
				break;
			case RewardAdsId.EXP:
				clr = Constants.CLR_EXP;
				buf = "EXP 2倍";
				isSelf = false;
				break;
			default:
				clr = Color.white;
				buf = string.Empty;
				isSelf = false;
				break;
		}
	}
}
