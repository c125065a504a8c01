using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// 装備マスター.
/// </summary>
public class WearMaster : EquipMaster {

	/// <summary>
	/// 装備の設定.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="level">レベル.</param>
	public static void SetHeadData(WearData dt, int id, int level)
	{
		switch(id) {
			//---------------------------------------
			case 0:
			dt.SetData(
				"なし",
				0, 0, 0d,
				0, 0d, 0, T(0)
			);
			break;
			case 1:
			dt.SetData(
				"ぬののぼうし",
				1, 8, 0d,
				2, 200d, 1, T(1)
			).LvDf(2, 1).LvDfP(5, 10);
			break;
			case 2:
			dt.SetData(
				"かわのぼうし",
				1, 5, 50d,
				3, 500d, 2, T(1)
			).LvHp(20, 1).LvHpP(5, 10);
			break;
			case 3:
			dt.SetData(
				"うろこのぼうし",
				2, 20, 0d,
				6, 1300d, 3, T(1)
			).LvDf(2, 1).LvDfP(5, 10);
			break;
			case 4:
			dt.SetData(
				"きのぼうし",
				2, 11, 70d,
				7, 1500d, 4, T(1)
			).LvHp(20, 1).LvHpP(5, 10);
			break;
			case 5:
			dt.SetData(
				"どうのかぶと",
				3, 32, 0d,
				10, 2400d, 5, T(1)
			).LvDf(2, 1).LvDfP(5, 10);
			break;
			case 6:
			dt.SetData(
				"てつのかぶと",
				3, 16, 100d,
				13, 2700d, 6, T(1)
			).LvHp(20, 1).LvHpP(5, 10);
			break;
			case 7:
			dt.SetData(
				"ほのおのかぶと",
				4, 44, 0d,
				15, 3500d, 7, T(1)
			).LvDf(2, 1).LvDfP(5, 10);
			break;
			case 8:
			dt.SetData(
				"こおりのかぶと",
				4, 20, 120d,
				17, 3500d, 8, T(1)
			).LvHp(20, 1).LvHpP(5, 10);
			break;
			case 9:
			dt.SetData(
				"ナイトヘルム",
				5, 52, 0d,
				20, 4400d, 9, T(1)
			).LvDf(2, 1).LvDfP(5, 10);
			break;
			case 10:
			dt.SetData(
				"サンダーヘルム",
				5, 25, 150d,
				23, 4600d, 10, T(1)
			).LvHp(20, 1).LvHpP(5, 10);
			break;

			//---------------------------------------
			case 101:
			dt.SetData(
				"ぶちねこあたま",
				3, 18, 0d,
				5, 2900d, 101, T(1)
			).LvDf(2, 1).LvAgP(5, 10).AddAg(12);
			break;
			case 102:
			dt.SetData(
				"しろねこあたま",
				5, 27, 0d,
				9, 4900d, 102, T(1)
			).LvDf(2, 1).LvHlP(5, 10).AddHl(20);
			break;

			//---------------------------------------
			case 201:
			dt.SetData(
				"なべ",
				1, 1, 0d,
				3, 100d, 0, T(1)
			).LvDf(1, 1).LvDfP(10, 10);
			break;
			case 202:
			dt.SetData(
				"カラーコーン",
				1, 1, 10d,
				5, 300d, 0, T(1)
			).LvHp(10, 1).LvHpP(10, 10);
			break;
			case 203:
			dt.SetData(
				"ゴーグル",
				2, 1, 100d,
				6, 1200d, 0, T(1)
			).LvHl(1, 1).LvHlP(10, 10).AddHl(1);
			break;
			case 204:
			dt.SetData(
				"ちょんまげ",
				3, 2, 0d,
				8, 2500d, 0, T(1)
			).LvAt(2, 1).LvAtP(5, 10).AddAt(12);
			break;
			case 205:
			dt.SetData(
				"うまづら",
				4, 3, 0d,
				4, 3600d, 0, T(1)
			).LvAg(2, 1).LvAgP(5, 10).AddAg(32);
			break;
			case 206:
			dt.SetData(
				"サングラス",
				5, 5, 0d,
				3, 4500d, 0, T(1)
			).LvAt(1, 1).LvAtP(10, 10).AddAt(18);
			break;
		}

		dt.Level.Max = Mathf.Max(10, dt.Level.Max);
		dt.UpdateLevelStatus();
	}

	/// <summary>
	/// 装備の設定.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="level">レベル.</param>
	public static void SetBodyData(WearData dt, int id, int level)
	{
		switch(id) {
			//---------------------------------------
			case 0:
			dt.SetData(
				"なし",
				0, 0, 0d,
				0, 0d, 0, T(0)
			);
			break;
			case 1:
			dt.SetData(
				"ぬののふく",
				1, 8, 0d,
				2, 100d, 0, T(1)
			).LvDf(2, 1).LvDfP(5, 10);
			break;
			case 2:
			dt.SetData(
				"かわのふく",
				1, 5, 50d,
				3, 400d, 0, T(1)
			).LvHp(20, 1).LvHpP(5, 10);
			break;
			case 3:
			dt.SetData(
				"うろこのふく",
				2, 20, 0d,
				6, 1100d, 0, T(1)
			).LvDf(2, 1).LvDfP(5, 10);
			break;
			case 4:
			dt.SetData(
				"きのむねあて",
				2, 11, 70d,
				7, 1400d, 0, T(1)
			).LvHp(20, 1).LvHpP(5, 10);
			break;
			case 5:
			dt.SetData(
				"どうのよろい",
				3, 32, 0d,
				10, 2600d, 0, T(1)
			).LvDf(2, 1).LvDfP(5, 10);
			break;
			case 6:
			dt.SetData(
				"てつのよろい",
				3, 16, 100d,
				13, 2800d, 0, T(1)
			).LvHp(20, 1).LvHpP(5, 10);
			break;
			case 7:
			dt.SetData(
				"ほのおのよろい",
				4, 44, 0d,
				15, 3500d, 0, T(1)
			).LvDf(2, 1).LvDfP(5, 10);
			break;
			case 8:
			dt.SetData(
				"こおりのよろい",
				4, 20, 120d,
				17, 3500d, 0, T(1)
			).LvHp(20, 1).LvHpP(5, 10);
			break;
			case 9:
			dt.SetData(
				"ナイトメイル",
				5, 52, 0d,
				20, 4400d, 0, T(1)
			).LvDf(2, 1).LvDfP(5, 10);
			break;
			case 10:
			dt.SetData(
				"サンダーメイル",
				5, 25, 150d,
				23, 4600d, 0, T(1)
			).LvHp(20, 1).LvHpP(5, 10);
			break;

			//---------------------------------------
			case 101:
			dt.SetData(
				"ぶちねこぐるみ",
				3, 18, 0d,
				10, 2900d, 0, T(1)
			).LvDf(2, 1).LvAgP(5, 10).AddAg(12);
			break;
			case 102:
			dt.SetData(
				"しろねこぐるみ",
				5, 27, 0d,
				13, 4900d, 0, T(1)
			).LvDf(2, 1).LvHlP(5, 10).AddHl(20);
			break;
		}

		dt.Level.Max = Mathf.Max(10, dt.Level.Max);
		dt.UpdateLevelStatus();
	}

	/// <summary>
	/// 装備の設定.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="level">レベル.</param>
	public static void SetAccData(WearData dt, int id, int level)
	{
		switch(id) {
			//---------------------------------------
			case 0:
			dt.SetData(
				"なし",
				0, 0, 0d,
				0, 0d, 0, T(0)
			);
			break;
			case 1:
			dt.SetData(
				"ウッドリング",
				1, 0, 0d,
				3, 900d, 0, T(1)
			).LvHpP(1, 1).LvHpP(10, 10).AddHpPer(11);
			break;
			case 2:
			dt.SetData(
				"レザーリング",
				3, 0, 0d,
				12, 2500d, 0, T(1)
			).LvHpP(1, 1).LvHpP(15, 10).AddHpPer(51);
			break;

			//---------------------------------------
			case 51:
			dt.SetData(
				"木のブレスレット",
				2, 0, 0d,
				5, 1300d, 0, T(1)
			).LvAtP(1, 1).LvAtP(10, 10).AddAtPer(11);
			break;
			case 52:
			dt.SetData(
				"皮のブレスレット",
				5, 0, 0d,
				15, 4100d, 0, T(1)
			).LvAtP(1, 1).LvAtP(15, 10).AddAtPer(51);
			break;

			//---------------------------------------
			case 101:
			dt.SetData(
				"布のベルト",
				1, 0, 0d,
				3, 500d, 0, T(1)
			).LvDfP(1, 1).LvDfP(10, 10).AddDfPer(11);
			break;
			case 102:
			dt.SetData(
				"皮のベルト",
				3, 0, 0d,
				12, 2600d, 0, T(1)
			).LvDfP(1, 1).LvDfP(15, 10).AddDfPer(51);
			break;

			//---------------------------------------
			case 151:
			dt.SetData(
				"布のくつ",
				1, 0, 0d,
				2, 300d, 0, T(1)
			).LvAgP(1, 1).LvAgP(10, 10).AddAgPer(11);
			break;
			case 152:
			dt.SetData(
				"皮のくつ",
				3, 0, 0d,
				10, 2300d, 0, T(1)
			).LvAgP(1, 1).LvAgP(15, 10).AddAgPer(51);
			break;

			//---------------------------------------
			case 501:
			dt.SetData(
				"拡大の書",
				5, 0, 0d,
				15, 5000d, 0, T(0)
			).AddArMax(0.5f);
			break;

			//---------------------------------------
			case 601:
			dt.SetData(
				"経験の書",
				4, 0, 0d,
				10, 4000d, 0, T(0)
			).AddAdExpPer(50).AddAdGldPer(-50);
			break;

			//---------------------------------------
			case 651:
			dt.SetData(
				"富豪の書",
				4, 0, 0d,
				10, 4000d, 0, T(0)
			).AddAdExpPer(-50).AddAdGldPer(50);
			break;

			//---------------------------------------
			case 701:
			dt.SetData(
				"白い羽",
				2, 0, 0d,
				5, 2000d, 0, T(0)
			).AddWalkPer(20);
			break;

			//---------------------------------------
			case 711:
			dt.SetData(
				"黒い羽",
				2, 0, 0d,
				5, 2000d, 0, T(0)
			).AddWalkPer(-20);
			break;
		}

		if(dt.LevelType != 0) {
			dt.Level.Max = Mathf.Max(10, dt.Level.Max);
		} else {
			dt.Level.Max = 1;
		}
		dt.UpdateLevelStatus();
	}
}
