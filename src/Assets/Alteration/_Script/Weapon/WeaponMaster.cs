using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// 武器マスター.
/// </summary>
public class WeaponMaster : EquipMaster {

	// ===========================================================================
	/*
	 * サイズ
	 */
	public static Vector2 GetSize(int id) {
		Vector2 s = Utils.DotToUnit(52 * 2, 52 * 2);
		return s;
	}
	/*
	 * 色
	 */
	protected static Color C(int r, int g, int b) {
		return new Color(r/255f, g/255f, b/255f);
	}
	/*
	 * 矩形
	 */
	protected static Rect R(int x, int y, int w, int h) {
		return Utils.DotToUnit(x, y, w, h);
	}
	/*
	 * 大きさ
	 */
	protected static float U(int dots) {
		return Utils.DotToUnit(dots * 2);
	}

	/*
	 * 武器の攻撃タイプ
	 */
	protected static WeaponType WT(int t) {
		switch(t) {
			case 2: return WeaponType.ROLL;
			case 3: return WeaponType.HORIZON;
			case 4: return WeaponType.THROW;
		}
		return WeaponType.AREA;
	}

	/*
	 * 武具のレベルアップタイプ
	 */
	protected static EquipLevelType LT(int l) {
		switch(l) {
			case 1: return EquipLevelType.GOLD;
			case 3: return EquipLevelType.COUNT;
		}
		return EquipLevelType.NONE;
	}

	/// <summary>
	/// 武器の設定.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="level">レベル.</param>
	public static void SetData(WeaponData dt, int id, int level)
	{
		switch(id) {
			//---------------------------------------
			case 1:
			dt.SetData(
				WT(1), "きづち",
				100d, 2, 0f, 2f,
				1, 1, 0, 0, false, 1, 1,
				U(8), U(11), R(44+1, 54+1, 15, 20), C(255, 240, 200), LT(1)
			).LvAt(2, 1).LvAtP(5, 10);
			break;
			case 2:
			dt.SetData(
				WT(1), "ロックハンマー",
				300d, 10, 0f, 3f,
				1, 1, 0, 0, false, 5, 1,
				U(8), U(12), R(44+1, 54+1, 15, 20), C(200, 200, 200), LT(1)
			).LvAt(2, 1).LvAtP(5, 10);
			break;
			case 3:
			dt.SetData(
				WT(1), "はくぎんのつち",
				1200d, 20, 0f, 4f,
				1, 1, 0, 0, false, 12, 2,
				U(8), U(12), R(41+1, 54+1, 21, 21), C(210, 240, 240), LT(1)
			).LvAt(2, 1).LvAtP(5, 10);
			break;
			case 4:
			dt.SetData(
				WT(1), "はがねのつち",
				1700d, 28, 0f, 4f,
				1, 1, 0, 0, false, 26, 2,
				U(8), U(12), R(41+1, 54+1, 21, 22), C(210, 220, 255), LT(1)
			).LvAt(2, 1).LvAtP(5, 10);
			break;
			case 5:
			dt.SetData(
				WT(1), "いばらのつち",
				2500d, 32, 0f, 5f,
				1, 1, 0, 0, false, 29, 3,
				U(10), U(13), R(37+1, 54+1, 27, 26), C(200, 255, 240), LT(1)
			).LvAt(2, 1).LvAtP(5, 10);
			break;
			case 6:
			dt.SetData(
				WT(1), "アイスブレイカー",
				3200d, 46, 0f, 5f,
				1, 1, 0, 0, false, 40, 4,
				U(10), U(14), R(39+1, 54+1, 25, 27), C(200, 240, 255), LT(1)
			).LvAt(2, 1).LvAtP(5, 10);
			break;
			case 7:
			dt.SetData(
				WT(1), "クリスタルキラー",
				3600d, 38, 0f, 6f,
				1, 1, 0, 0, false, 46, 4,
				U(10), U(15), R(36+1, 55+1, 29, 30), C(220, 200, 255), LT(1)
			).LvAt(2, 1).LvAtP(5, 10);
			break;
			case 8:
			dt.SetData(
				WT(1), "ドラゴンクロー",
				4400d, 52, 0f, 7f,
				1, 1, 0, 0, false, 59, 5,
				U(13), U(18), R(36+1, 58+1, 31, 32), C(200, 255, 200), LT(1)
			).LvAt(2, 1).LvAtP(5, 10);
			break;
			case 9:
			dt.SetData(
				WT(1), "オリハルコン",
				5600d, 64, 0f, 10f,
				1, 1, 0, 0, false, 80, 6,
				U(13), U(18), R(15+1, 60+1, 51, 40), C(255, 255, 255), LT(1)
			).LvAt(2, 1).LvAtP(5, 10);
			break;

			//---------------------------------------
			case 51:
			dt.SetData(
				WT(1), "ブロンズハンマー",
				500d, 16, 1f, 2f,
				1, 1, 0, 10, false, 21, 1,
				U(8), U(12), R(43+1, 54+1, 17, 20), C(255, 200, 170), LT(1)
			).LvAt(3, 1).LvAtP(5, 10).AddAtPer(30);
			break;
			case 52:
			dt.SetData(
				WT(1), "れっかのつち",
				2600d, 38, 1f, 3f,
				1, 1, 0, 10, false, 43, 3,
				U(9), U(13), R(44+1, 56+1, 22, 24), C(255, 210, 210), LT(1)
			).LvAt(3, 1).LvAtP(5, 10).AddAtPer(30);
			break;
			case 53:
			dt.SetData(
				WT(1), "ジハード",
				4700d, 62, 2f, 4f,
				1, 1, 0, 20, false, 64, 5,
				U(13), U(18), R(31+1, 57+1, 33, 34), C(220, 230, 255), LT(1)
			).LvAt(3, 1).LvAtP(5, 10).AddAtPer(30);
			break;

			//---------------------------------------
			case 101:
			dt.SetData(
				WT(1), "カーボンハンマー",
				1800d, 8, 0f, 3f,
				2, 1, 0, 0, false, 1, 2,
				U(9), U(12), R(43+1, 55+1, 17, 19), C(200, 200, 200), LT(1)
			).LvAt(2, 1).LvAtP(5, 10).AddAtPer(-30);
			break;
			case 103:
			dt.SetData(
				WT(1), "サンダーボルト",
				3900d, 32, 0f, 5f,
				2, 1, 0, 0, false, 36, 4,
				U(10), U(15), R(37+1, 56+1, 27, 27), C(255, 255, 210), LT(1)
			).LvAt(2, 1).LvAtP(5, 10).AddAtPer(-30);
			break;

			//---------------------------------------
			case 151:
			dt.SetData(
				WT(1), "ダークハンマー",
				2600d, 30, 0f, 4f,
				1, 2, 0, 0, false, 34, 3,
				U(9), U(12), R(38+1, 55+1, 24, 21), C(230, 190, 255), LT(1)
			).LvAt(3, 1).LvAtP(5, 10);
			break;
			case 152:
			dt.SetData(
				WT(1), "デスクラッシャー",
				4700d, 50, 0f, 5f,
				1, 2, 0, 10, false, 58, 5,
				U(13), U(18), R(33+1, 56+1, 33, 35), C(230, 190, 255), LT(1)
			).LvAt(3, 1).LvAtP(5, 10);
			break;

			//---------------------------------------
			case 201:
			dt.SetData(
				WT(3), "ブラックアイアン",
				1000d, 15, 2f, 4f,
				1, 1, 0, 0, false, 3, 1,
				U(8), U(12), R(42+1, 54+1, 19, 20), C(200, 200, 200), LT(1)
			).LvAt(3, 1).LvAtP(10, 10).AddAtPer(50);
			break;
			case 202:
			dt.SetData(
				WT(3), "だいちのいかり",
				4000d, 50, 3f, 6f,
				1, 1, 0, 10, false, 27, 4,
				U(13), U(18), R(36+1, 57+1, 31, 34), C(255, 220, 180), LT(1)
			).LvAt(3, 1).LvAtP(10, 10).AddAtPer(50);
			break;

			//---------------------------------------
			case 301:
			dt.SetData(
				WT(2), "ミニピコハンマー",
				1300d, 1, 2f, 2f,
				1, 1, 0, 0, true, 12, 2,
				U(10), U(12), R(42+1, 55+1, 19, 19), C(255, 205, 210), LT(3)
			).LvAt(1, 1).LvAtP(5, 10);
			break;
			case 302:
			dt.SetData(
				WT(2), "ピコピコハンマー",
				4300d, 1, 3f, 3f,
				1, 1, 0, 0, true, 39, 5,
				U(13), U(16), R(39+1, 56+1, 25, 27), C(255, 205, 210), LT(3)
			).LvAt(1, 1).LvAtP(5, 10);
			break;

			//---------------------------------------
			case 401:
			dt.SetData(
				WT(4), "ウッドスロー",
				900d, 7, 1f, 1f,
				1, 1, 0, 0, false, 6, 1,
				U(8), U(11), R(43+1, 54+1, 16, 18), C(255, 240, 200), LT(1)
			).LvAt(2, 1).LvAtP(10, 10).AddAtPer(-50);
			break;
			case 402:
			dt.SetData(
				WT(4), "チタンスロー",
				2800d, 21, 2f, 2f,
				1, 1, 0, 0, false, 25, 3,
				U(8), U(11), R(43+1, 54+1, 16, 19), C(220, 200, 190), LT(1)
			).LvAt(2, 1).LvAtP(10, 10).AddAtPer(-50);
			break;
		}

		if(dt.LevelType == EquipLevelType.COUNT) {
			dt.Level.Max = Mathf.Max(20, dt.Level.Max);
		} else {
			dt.Level.Max = Mathf.Max(10, dt.Level.Max);
		}

		// 合成時のアップ補正.
		if(dt.ComposeLevelLimit <= dt.Level.RowValue) {
			dt.AttackAreaMax.Value ++;
			if(dt.Type == WeaponType.ROLL 
				|| dt.Type == WeaponType.THROW) {
				dt.AttackAreaMin.Value = dt.AttackAreaMax.Value;
			}
		}
		dt.UpdateLevelStatus();
	}
}
