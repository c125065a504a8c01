/*
 * Fills an EnemyData object with fixed master values chosen by enemy id, then raises those values
 * for high levels. A switch on id passes one hard-coded row of arguments to dt.SetData. The ids
 * are grouped by hundreds, from 101–112 up to 2001–2012. The method then works out a step count
 * from lv in blocks of 200. From the second block on, it adds flat bonuses to gold, experience,
 * hit points, defense, attack and agility, with hit points and one flag handled differently by
 * dt.Type and agility by dt.StageId. The class keeps no fields, and several of these bonuses add
 * to values already in dt, so the row must be written before the scaling runs.
 */
using System;
using UnityEngine;

//====================================================================================================
//■EnemyMaster 敵マスタ関連管理
//	このクラスはPublicな関数だけを持ちます.
//====================================================================================================
public class EnemyMaster  {

	//--------------------------------------------------
	//■SetData 敵マスタデータのセット
	//--------------------------------------------------
	public static void SetData( EnemyData dt, int id, int lv ) {

		// マスタデータ作成
		switch ( id ) {
		// Each hundred-group holds ids ending 01 to 06 and then 11 and 12. In every row the second
		// argument equals id / 100 and the third equals id % 100, so 1203 passes 12 and 3. The
		// scaling below branches on dt.Type (11, 12 and 6) and dt.StageId (1 to 4), so a new row
		// must leave those fields holding the values those branches expect.
		case 101:
			dt.SetData( string.Empty, 1, 1, 50d, 1, 1, 130, 1f, 3d, 2d, new Vector2( 1f, 1f ), false );
			break;
		case 102:
			dt.SetData( string.Empty, 1, 2, 80d, 5, 5, 136, 2f, 4d, 3d, new Vector2( 1f, 1f ), false );
			break;
		case 103:
			dt.SetData( string.Empty, 1, 3, 200d, 11, 9, 147, 3f, 5d, 4d, new Vector2( 1f, 1f ), false );
			break;
		case 104: 
			dt.SetData( string.Empty, 1, 4, 220d, 13, 12, 137, 3f, 6d, 5d, new Vector2( 1f, 1f), false );
			break;
		case 105:
			dt.SetData( string.Empty, 1, 5, 260d, 12, 11, 154, 5f, 7d, 6d, new Vector2( 1f, 1f ), false );
			break;
		case 106:
			dt.SetData( string.Empty, 1, 6, 420d, 20, 16, 137, 3f, 8d, 7d, new Vector2( 1f, 1f ), false );
			break;

		// Rows ending in 11 and 12 differ from the 01–06 rows: they pass true instead of false in
		// the twelfth position, a larger Vector2 (2,2 or 3,3), and much larger doubles. For
		// example, 111 passes 2600d as its first double, while 106 passes 420d.
		case 111:
			dt.SetData( string.Empty, 1, 11, 2600d, 18, 14, 180, 4f, 75d, 40d, new Vector2( 2f, 2f ), true );
			break;
		case 112:
			dt.SetData( string.Empty, 1, 12, 6400d, 23, 19, 170, 5f, 120d, 70d, new Vector2( 3f, 3f ), true );
			break;

		// Group 2 follows the same twelve-argument layout with higher numbers. The 01 row's first
		// double goes 50d, 450d and 860d across groups 1 to 3.
		case 201:
			dt.SetData( string.Empty, 2, 1, 450d, 20, 18, 148, 3f, 10d, 9d, new Vector2( 1f, 1f ), false );
			break;
		case 202:
			dt.SetData( string.Empty, 2, 2, 510d, 21, 22, 156, 5f, 11d, 10d, new Vector2( 1f, 1f ), false );
			break;
		case 203:
			dt.SetData( string.Empty, 2, 3, 590d, 25, 25, 147, 4f, 12d, 11d, new Vector2( 1f, 1f ), false );
			break;
		case 204:
			dt.SetData( string.Empty, 2, 4, 640d, 26, 27, 154, 4f, 13d, 12d, new Vector2( 1f, 1f ), false );
			break;
		case 205:
			dt.SetData( string.Empty, 2, 5, 720d, 30, 30, 149, 5f, 14d, 13d, new Vector2( 1f, 1f ), false );
			break;
		case 206:
			dt.SetData( string.Empty, 2, 6, 790d, 33, 32, 145, 4f, 15d, 14d, new Vector2( 1f, 1f ), false );
			break;
		case 211:
			dt.SetData( string.Empty, 2, 11, 8900d, 32, 28, 168, 5f, 180d, 110d, new Vector2( 2f, 2f ), true );
			break;
		case 212:
			dt.SetData( string.Empty, 2, 12, 17800d, 39, 34, 174, 5f, 225d, 140d, new Vector2( 3f, 3f ), true );
			break;

		case 301:
			dt.SetData( string.Empty, 3, 1, 860d, 37, 36, 148, 4f, 17d, 16d, new Vector2( 1f, 1f ), false );
			break;
		case 302:
			dt.SetData( string.Empty, 3, 2, 1060d, 40, 12, 146, 5f, 18d, 17d, new Vector2( 1f, 1f ), false );
			break;
		case 303:
			dt.SetData( string.Empty, 3, 3, 980d, 43, 42, 154, 4f, 19d, 18d, new Vector2( 1f, 1f ), false );
			break;
		case 304:
			dt.SetData( string.Empty, 3, 4, 1040d, 45, 46, 150, 5f, 20d, 19d, new Vector2( 1f, 1f ), false );
			break;
		case 305:
			dt.SetData( string.Empty, 3, 5, 1100d, 48, 50, 148, 4f, 21d, 20d, new Vector2( 1f, 1f ), false );
			break;
		case 306:
			dt.SetData( string.Empty, 3, 6, 1160d, 52, 51, 154, 5f, 22d, 21d, new Vector2( 1f, 1f ), false );
			break;
		case 311:
			dt.SetData( string.Empty, 3, 11, 23200d, 46, 46, 170, 5f, 285d, 180d, new Vector2( 2f, 2f ), true );
			break;
		case 312:
			dt.SetData( string.Empty, 3, 12, 46400d, 55, 53, 176, 6f, 300d, 210d, new Vector2( 3f, 3f ), true );
			break;

		case 401:
			dt.SetData( string.Empty, 4, 1, 1240d, 53, 50, 156, 4f, 23d, 23d, new Vector2( 1f, 1f ), false );
			break;
		case 402:
			dt.SetData( string.Empty, 4, 2, 1360d, 58, 60, 150, 4f, 24d, 24d, new Vector2( 1f, 1f ), false );
			break;
		case 403:
			dt.SetData( string.Empty, 4, 3, 1400d, 62, 61, 154, 5f, 25d, 25d, new Vector2( 1f, 1f ), false );
			break;
		case 404:
			dt.SetData( string.Empty, 4, 4, 1450d, 63, 59, 158, 5f, 26d, 26d, new Vector2( 1f, 1f ), false );
			break;
		case 405:
			dt.SetData( string.Empty, 4, 5, 1460d, 64, 62, 152, 4f, 27d, 27d, new Vector2( 1f, 1f ), false );
			break;
		case 406:
			dt.SetData( string.Empty, 4, 6, 1600d, 70, 66, 160, 6f, 28d, 28d, new Vector2( 1f, 1f ), false );
			break;
		case 411:
			dt.SetData( string.Empty, 4, 11, 32000d, 66, 64, 156, 5f, 375d, 250d, new Vector2( 2f, 2f ), true );
			break;
		case 412:
			dt.SetData( string.Empty, 4, 12, 64000d, 78, 70, 164, 6f, 420d, 280d, new Vector2( 3f, 3f ), true );
			break;

		case 501:
			dt.SetData( string.Empty, 5, 1, 1600d, 73, 70, 160, 4f, 29d, 30d, new Vector2( 1f, 1f ), false );
			break;
		case 502:
			dt.SetData( string.Empty, 5, 2, 1700d, 72, 72, 180, 6f, 30d, 31d, new Vector2( 1f, 1f ), false );
			break;
		case 503:
			dt.SetData( string.Empty, 5, 3, 1790d, 80, 75, 162, 5f, 31d, 32d, new Vector2( 1f, 1f ), false );
			break;
		case 504:
			dt.SetData( string.Empty, 5, 4, 1820d, 78, 78, 160, 5f, 32d, 33d, new Vector2( 1f, 1f ), false );
			break;
		case 505:
			dt.SetData( string.Empty, 5, 5, 1940d, 82, 85, 158, 5f, 33d, 34d, new Vector2( 1f, 1f ), false );
			break;
		case 506:
			// This is the first row to pass a thirteenth argument. Rows that stop at twelve
			// arguments leave the later parameters of dt.SetData at whatever it uses when they are
			// omitted.
			dt.SetData( string.Empty, 5, 6, 2000d, 88, 89, 136, 3f, 34d, 35d, new Vector2( 1f, 1f ), false, true );
			break;
		case 511:
			dt.SetData( string.Empty, 5, 11, 40000d, 84, 80, 174, 5f, 465d, 320d, new Vector2( 2f, 2f ), true );
			break;
		case 512:
			dt.SetData( string.Empty, 5, 12, 80000d, 91, 90, 188, 6f, 510d, 350d, new Vector2( 3f, 3f ), true );
			break;

		case 601:
			dt.SetData( string.Empty, 6, 1, 2060d, 90, 88, 162, 4f, 35d, 37d, new Vector2( 1f, 1f ), false );
			break;
		case 602:
			dt.SetData( string.Empty, 6, 2, 2120d, 89, 91, 172, 5f, 36d, 38d, new Vector2( 1f, 1f ), false );
			break;
		case 603:
			dt.SetData( string.Empty, 6, 3, 2170d, 96, 93, 150, 5f, 37d, 39d, new Vector2( 1f, 1f ), false );
			break;
		case 604: 
			dt.SetData( string.Empty, 6, 4, 2240d, 99, 98, 162, 4f, 38d, 40d, new Vector2( 1f, 1f ), false );
			break;
		case 605:
			dt.SetData( string.Empty, 6, 5, 2300d, 100, 99, 168, 5f, 39d, 41d, new Vector2( 1f, 1f ), false );
			break;
		case 606:
			dt.SetData( string.Empty, 6, 6, 2360d, 101, 105, 136, 3f, 40d, 42d, new Vector2( 1f, 1f ), false, true );
			break;
		case 611:
			dt.SetData( string.Empty, 6, 11, 52000d, 102, 97, 170, 5f, 555d, 390d, new Vector2( 2f, 2f ), true );
			break;
		case 612:
			dt.SetData( string.Empty, 6, 12, 104000d, 110, 102, 160, 6f, 600d, 420d, new Vector2( 3f, 3f ), true );
			break;

		case 701:
			dt.SetData( string.Empty, 7, 1, 2400d, 108, 104, 164, 5f, 41d, 44d, new Vector2( 1f, 1f ), false );
			break;
		case 702:
			dt.SetData( string.Empty, 7, 2, 2480d, 111, 105, 172, 4f, 42d, 45d, new Vector2( 1f, 1f ), false );
			break;
		case 703:
			dt.SetData( string.Empty, 7, 3, 2520d, 114, 117, 162, 5f, 43d, 46d, new Vector2( 1f, 1f ), false );
			break;
		case 704:
			dt.SetData( string.Empty, 7, 4, 2630d, 116, 118, 174, 4f, 44d, 47d, new Vector2( 1f, 1f ), false );
			break;
		case 705:
			dt.SetData( string.Empty, 7, 5, 2680d, 123, 124, 160, 5f, 45d, 48d, new Vector2( 1f, 1f ), false );
			break;
		case 706:
			dt.SetData( string.Empty, 7, 6, 2800d, 126, 123, 132, 3f, 46d, 49d, new Vector2( 1f, 1f ), false, true );
			break;
		case 711:
			dt.SetData( string.Empty, 7, 11, 64000d, 124, 119, 170, 5f, 645d, 460d, new Vector2( 2f, 2f ), true );
			break;
		case 712:
			dt.SetData( string.Empty, 7, 12, 128000d, 128, 124, 178, 6f, 690d, 490d, new Vector2( 3f, 3f ), true );
			break;

		case 801:
			dt.SetData( string.Empty, 8, 1, 2800d, 124, 120, 162, 5f, 47d, 51d, new Vector2( 1f, 1f ), false );
			break;
		case 802:
			dt.SetData( string.Empty, 8, 2, 2900d, 127, 123, 166, 5f, 48d, 52d, new Vector2( 1f, 1f ), false );
			break;
		case 803:
			dt.SetData( string.Empty, 8, 3, 2980d, 131, 136, 172, 4f, 49d, 53d, new Vector2( 1f, 1f ), false );
			break;
		case 804:
			dt.SetData( string.Empty, 8, 4, 3040d, 128, 124, 180, 5f, 50d, 54d, new Vector2( 1f, 1f ), false );
			break;
		case 805: 
			dt.SetData( string.Empty, 8, 5, 3120d, 135, 140, 164, 5f, 51d, 55d, new Vector2( 1f, 1f ), false );
			break;
		case 806:
			// This is the first row to pass four extra arguments (false, false, 0, true). Later
			// groups mix this form with the shorter (false, true) and (false, false, 1) forms.
			dt.SetData( string.Empty, 8, 6, 3200d, 142, 142, 130, 3f, 52d, 56d, new Vector2( 1f, 1f ), false, false, 0, true );
			break;
		case 811:
			dt.SetData( string.Empty, 8, 11, 76000d, 130, 136, 170, 5f, 735d, 530d, new Vector2( 2f, 2f ), true );
			break;
		case 812:
			dt.SetData( string.Empty, 8, 12, 152000d, 144, 128, 176, 6f, 780d, 560d, new Vector2( 3f, 3f ), true );
			break;

		case 901:
			dt.SetData( string.Empty, 9, 1, 3210d, 142, 140, 167, 5f, 53d, 58d, new Vector2( 1f, 1f ), false );
			break;
		case 902:
			dt.SetData( string.Empty, 9, 2, 3340d, 146, 146, 174, 4f, 54d, 59d, new Vector2( 1f, 1f ), false );
			break;
		case 903:
			dt.SetData( string.Empty, 9, 3, 3400d, 148, 151, 162, 5f, 55d, 60d, new Vector2( 1f, 1f ), false, true );
			break;
		case 904:
			dt.SetData( string.Empty, 9, 4, 3420d, 132, 152, 174, 6f, 56d, 61d, new Vector2( 1f, 1f ), false );
			break;
		case 905:
			dt.SetData( string.Empty, 9, 5, 3510d, 142, 140, 169, 5f, 57d, 62d, new Vector2( 1f, 1f ), false );
			break;
		case 906:
			// This is the first row to use the (false, false, 1) form. From here on, most groups
			// have at least one row that passes the extra 1.
			dt.SetData( string.Empty, 9, 6, 3600d, 140, 160, 162, 5f, 58d, 63d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 911:
			dt.SetData( string.Empty, 9, 11, 89000d, 154, 152, 174, 5f, 825d, 600d, new Vector2( 2f, 2f ), true );
			break;
		case 912:
			dt.SetData( string.Empty, 9, 12, 178000d, 162, 162, 180, 6f, 870d, 630d, new Vector2( 3f, 3f ), true );
			break;

		case 1001:
			dt.SetData( string.Empty, 10, 1, 3600d, 156, 156, 174, 4f, 59d, 65d, new Vector2( 1f, 1f ), false );
			break;
		case 1002:
			dt.SetData( string.Empty, 10, 2, 3720d, 162, 163, 166, 5f, 60d, 66d, new Vector2( 1f, 1f ), false );
			break;
		case 1003:
			dt.SetData( string.Empty, 10, 3, 3820d, 170, 168, 130, 3f, 61d, 67d, new Vector2( 1f, 1f ), false, true );
			break;
		case 1004:
			dt.SetData( string.Empty, 10, 4, 3840d, 172, 171, 174, 5f, 62d, 68d, new Vector2( 1f, 1f ), false );
			break;
		case 1005:
			dt.SetData( string.Empty, 10, 5, 3900d, 176, 160, 168, 5f, 63d, 69d, new Vector2( 1f, 1f ), false );
			break;
		case 1006:
			dt.SetData( string.Empty, 10, 6, 3980d, 160, 175, 136, 5f, 64d, 70d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1011:
			dt.SetData( string.Empty, 10, 11, 102000d, 174, 170, 172, 6f, 915d, 670d, new Vector2( 2f, 2f ), true );
			break;
		case 1012:
			// Group 10 is the first where a 12 row carries extra arguments, here (false, 1). The
			// 11 row still stops at twelve.
			dt.SetData( string.Empty, 10, 12, 204000d, 181, 178, 180, 6f, 960d, 700d, new Vector2( 3f, 3f ), true, false, 1 );
			break;
			
		case 1101:
			dt.SetData( string.Empty, 11, 1, 4060d, 181, 179, 168, 4f, 65d, 72d, new Vector2( 1f, 1f ), false );
			break;
		case 1102:
			dt.SetData( string.Empty, 11, 2, 4120d, 176, 182, 175, 6f, 66d, 73d, new Vector2( 1f, 1f ), false );
			break;
		case 1103:
			dt.SetData( string.Empty, 11, 3, 4180d, 188, 186, 110, 5f, 67d, 74d, new Vector2( 1f, 1f ), false, true );
			break;
		case 1104:
			dt.SetData( string.Empty, 11, 4, 4240d, 190, 187, 170, 5f, 68d, 75d, new Vector2( 1f, 1f ), false );
			break;
		case 1105:
			dt.SetData( string.Empty, 11, 5, 4300d, 193, 190, 166, 6f, 69d, 76d, new Vector2( 1f, 1f ), false );
			break;
		case 1106:
			dt.SetData( string.Empty, 11, 6, 4360d, 178, 194, 154, 5f, 70d, 77d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1111:
			dt.SetData( string.Empty, 11, 11, 109000d, 194, 158, 172, 6f, 1005d, 740d, new Vector2( 2f, 2f ), true );
			break;
		case 1112:
			dt.SetData( string.Empty, 11, 12, 218000d, 192, 166, 146, 8f, 1050d, 770d, new Vector2( 3f, 3f ), true, false, 1 );
			break;

		case 1201:
			dt.SetData( string.Empty, 12, 1, 4400d, 199, 190, 180, 5f, 71d, 79d, new Vector2( 1f, 1f ), false );
			break;
		case 1202:
			dt.SetData( string.Empty, 12, 2, 4520d, 205, 194, 168, 6f, 72d, 80d, new Vector2( 1f, 1f ), false );
			break;
		case 1203:
			dt.SetData( string.Empty, 12, 3, 4560d, 202, 205, 116, 7f, 73d, 81d, new Vector2( 1f, 1f ), false, true );
			break;
		case 1204:
			dt.SetData( string.Empty, 12, 4, 4640d, 204, 206, 170, 6f, 74d, 82d, new Vector2( 1f, 1f ), false );
			break;
		case 1205:
			dt.SetData( string.Empty, 12, 5, 4700d, 210, 210, 174, 4f, 75d, 83d, new Vector2( 1f, 1f ), false );
			break;
		case 1206:
			dt.SetData( string.Empty, 12, 6, 4800d, 196, 214, 158, 5f, 76d, 84d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1211:
			dt.SetData( string.Empty, 12, 11, 124000d, 212, 209, 177, 6f, 1095d, 810d, new Vector2( 2f, 2f ), true );
			break;
		case 1212:
			dt.SetData( string.Empty, 12, 12, 248000d, 208, 216, 154, 8f, 1140d, 840d, new Vector2( 3f, 3f ), true, false, 1 );
			break;
					   
		case 1301:
			dt.SetData( string.Empty, 13, 1, 4840d, 216, 214, 178, 6f, 77d, 86d, new Vector2( 1f, 1f ), false );
			break;
		case 1302:
			dt.SetData( string.Empty, 13, 2, 5020d, 220, 104, 96, 5f, 78d, 87d, new Vector2( 1f, 1f ), false, true );
			break;
		case 1303:
			dt.SetData( string.Empty, 13, 3, 4960d, 224, 220, 174, 6f, 79d, 88d, new Vector2( 1f, 1f ), false );
			break;
		case 1304:
			dt.SetData( string.Empty, 13, 4, 5050d, 220, 225 , 160, 4f, 80d, 89d, new Vector2( 1f, 1f ), false, false, 0, true );
			break;
		case 1305:
			dt.SetData( string.Empty, 13, 5, 5100d, 228, 220, 172, 6f, 81d, 90d, new Vector2( 1f, 1f ), false );
			break;
		case 1306:
			dt.SetData( string.Empty, 13, 6, 5180d, 210, 230, 152, 5f, 82d, 91d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1311:
			dt.SetData( string.Empty, 13, 11, 132000d, 228, 228, 170, 6f, 1185d, 880d, new Vector2( 2f, 2f ), true );
			break;
		case 1312:
			// From group 13, the 12 rows pass both the 1 and a final true.
			dt.SetData( string.Empty, 13, 12, 264000d, 234, 234, 160, 8f, 1230d, 910d, new Vector2( 3f, 3f ), true, false, 1, true );
			break;

		case 1401:
			dt.SetData( string.Empty, 14, 1, 5600d, 232, 19, 168, 6f, 83d, 93d, new Vector2( 1f, 1f ), false );
			break;
		case 1402:
			dt.SetData( string.Empty, 14, 2, 5320d, 235, 237, 104, 4f, 84d, 94d, new Vector2( 1f, 1f ), false, true );
			break;
		case 1403:
			dt.SetData( string.Empty, 14, 3, 5380d, 226, 240, 148, 6f, 85d, 95d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1404:
			dt.SetData( string.Empty, 14, 4, 5450d, 244, 242, 165, 6f, 86d, 96d, new Vector2( 1f, 1f ), false );
			break;
		case 1405:
			dt.SetData( string.Empty, 14, 5, 5510d, 246, 246, 126, 4f, 87d, 97d, new Vector2( 1f, 1f ), false, false, 0, true  );
			break;
		case 1406:
			dt.SetData( string.Empty, 14, 6, 5600d, 230, 248, 152, 5f, 88d, 98d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1411:
			dt.SetData( string.Empty, 14, 11, 143000d, 244, 246, 172, 6f, 1275d, 950d, new Vector2( 2f, 2f ), true );
			break;
		case 1412:
			dt.SetData( string.Empty, 14, 12, 286000d, 246, 250, 158, 8f, 1320d, 980d, new Vector2( 3f, 3f ), true, false, 1, true );
			break;
						   
		case 1501:
			dt.SetData( string.Empty, 15, 1, 5600d, 240, 252, 186, 5f, 89d, 100d, new Vector2( 1f, 1f ), false );
			break;
		case 1502:
			dt.SetData( string.Empty, 15, 2, 5720d, 254, 255, 152, 5f, 90d, 101d, new Vector2( 1f, 1f ), false, false, 0, true );
			break;
		case 1503:
			dt.SetData( string.Empty, 15, 3, 5780d, 244, 258, 150, 5f, 91d, 102d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1504:
			dt.SetData( string.Empty, 15, 4, 5840d, 258, 261, 104, 4f, 92d, 103d, new Vector2( 1f, 1f ), false, true  );
			break;
		case 1505:
			dt.SetData( string.Empty, 15, 5, 5900d, 264, 266, 150, 5f, 93d, 104d, new Vector2( 1f, 1f ), false, false, 0, true  );
			break;
		case 1506:
			dt.SetData( string.Empty, 15, 6, 5980d, 269, 269, 154, 5f, 94d, 105d, new Vector2( 1f, 1f ), false, false, 0, true );
			break;
		case 1511:
			// From group 15, the 11 rows also carry the final true. They pass 0 through group 16
			// and switch to 1 from group 17.
			dt.SetData( string.Empty, 15, 11, 155000d, 265, 264, 176, 6f, 1365d, 1020d, new Vector2( 2f, 2f ), true, false, 0, true );
			break;
		case 1512:
			dt.SetData( string.Empty, 15, 12, 310000d, 272, 270, 160, 8f, 1410d, 1050d, new Vector2( 3f, 3f ), true, false, 1, true );
			break;

		case 1601:
			dt.SetData( string.Empty, 16, 1, 6060d, 272, 268, 174, 5f, 95d, 107d, new Vector2( 1f, 1f ), false );
			break;
		case 1602:
			dt.SetData( string.Empty, 16, 2, 6400d, 270, 24, 108, 5f, 96d, 108d, new Vector2( 1f, 1f ), false, true );
			break;
		case 1603:
			dt.SetData( string.Empty, 16, 3, 6180d, 264, 276, 154, 5f, 97d, 109d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1604:
			dt.SetData( string.Empty, 16, 4, 5900d, 280, 300, 177, 5f, 98d, 110d, new Vector2( 1f, 1f ), false );
			break;
		case 1605:
			dt.SetData( string.Empty, 16, 5, 6300d, 278, 282, 112, 5f, 99d, 111d, new Vector2( 1f, 1f ), false, true  );
			break;
		case 1606:
			dt.SetData( string.Empty, 16, 6, 6360d, 288, 288, 160, 4f, 100d, 112d, new Vector2( 1f, 1f ), false, false, 0, true  );
			break;
		case 1611:
			dt.SetData( string.Empty, 16, 11, 166000d, 282, 292, 176, 7f, 1455d, 1090d, new Vector2( 2f, 2f ), true, false, 0, true  );
			break;
		case 1612:
			dt.SetData( string.Empty, 16, 12, 332000d, 276, 296, 164, 10f, 1500d, 1120d, new Vector2( 3f, 3f ), true, false, 1, true );
			break;
						   
		case 1701:
			dt.SetData( string.Empty, 17, 1, 6400d, 290, 286, 156, 5f, 101d, 114d, new Vector2( 1f, 1f ), false );
			break;
		case 1702:
			dt.SetData( string.Empty, 17, 2, 6520d, 280, 291, 104, 5f, 102d, 115d, new Vector2( 1f, 1f ), false, true );
			break;
		case 1703:
			dt.SetData( string.Empty, 17, 3, 7200d, 278, 12, 158, 6f, 103d, 116d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1704:
			dt.SetData( string.Empty, 17, 4, 6500d, 300, 292, 172, 5f, 104d, 117d, new Vector2( 1f, 1f ), false );
			break;
		case 1705:
			dt.SetData( string.Empty, 17, 5, 6720d, 286, 296, 116, 6f, 105d, 118d, new Vector2( 1f, 1f ), false, true  );
			break;
		case 1706:
			dt.SetData( string.Empty, 17, 6, 6600d, 298, 410, 157, 5f, 106d, 119d, new Vector2( 1f, 1f ), false, false, 0, true  );
			break;
		case 1711:
			dt.SetData( string.Empty, 17, 11, 177000d, 311, 310, 150, 7f, 1545d, 1160d, new Vector2( 2f, 2f ), true, false, 1, true );
			break;
		case 1712:
			dt.SetData( string.Empty, 17, 12, 354000d, 314, 326, 156, 10f, 1590d, 1190d, new Vector2( 3f, 3f ), true, false, 1, true );
			break;
						   
		case 1801:
			dt.SetData( string.Empty, 18, 1, 6760d, 306, 316, 179, 5f, 107d, 121d, new Vector2( 1f, 1f ), false );
			break;
		case 1802:
			dt.SetData( string.Empty, 18, 2, 7600d, 309, 24, 107, 5f, 108d, 122d, new Vector2( 1f, 1f ), false, true );
			break;
		case 1803:
			dt.SetData( string.Empty, 18, 3, 6860d, 312, 324, 161, 6f, 109d, 123d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1804:
			dt.SetData( string.Empty, 18, 4, 7040d, 315, 315, 168, 6f, 110d, 124d, new Vector2( 1f, 1f ), false );
			break;
		case 1805:
			dt.SetData( string.Empty, 18, 5, 7100d, 318, 319, 111, 6f, 111d, 125d, new Vector2( 1f, 1f ), false, true  );
			break;
		case 1806:
			dt.SetData( string.Empty, 18, 6, 7200d, 321, 323, 160, 5f, 112d, 126d, new Vector2( 1f, 1f ), false, false, 0, true  );
			break;
		case 1811:
			dt.SetData( string.Empty, 18, 11, 188000d, 318, 318, 154, 7f, 1635d, 1230d, new Vector2( 2f, 2f ), true, false, 1, true );
			break;
		case 1812:
			dt.SetData( string.Empty, 18, 12, 376000d, 326, 324, 162, 10f, 1680d, 1260d, new Vector2( 3f, 3f ), true, false, 1, true );
			break;
						   
		case 1901:
			dt.SetData( string.Empty, 19, 1, 7260d, 324, 320, 172, 6f, 113d, 128d, new Vector2( 1f, 1f ), false );
			break;
		case 1902:
			dt.SetData( string.Empty, 19, 2, 7700d, 327, 22, 105, 6f, 114d, 129d, new Vector2( 1f, 1f ), false, true );
			break;
		case 1903:
			dt.SetData( string.Empty, 19, 3, 7380d, 310, 330, 158, 6f, 115d, 130d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1904:
			dt.SetData( string.Empty, 19, 4, 7210d, 332, 362, 172, 6f, 116d, 131d, new Vector2( 1f, 1f ), false );
			break;
		case 1905:
			dt.SetData( string.Empty, 19, 5, 7500d, 316, 336, 162, 6f, 117d, 132d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 1906:
			dt.SetData( string.Empty, 19, 6, 7580d, 338, 340, 164, 5f, 118d, 133d, new Vector2( 1f, 1f ), false, false, 0, true  );
			break;
		case 1911:
			dt.SetData( string.Empty, 19, 11, 199000d, 333, 336, 154, 8f, 1725d, 1300d, new Vector2( 2f, 2f ), true, false, 1, true );
			break;
		case 1912:
			dt.SetData( string.Empty, 19, 12, 398000d, 346, 342, 160, 10f, 1770d, 1330d, new Vector2( 3f, 3f ), true, false, 1, true );
			break;
						   
		case 2001:
			dt.SetData( string.Empty, 20, 1, 7640d, 345, 342, 178, 7f, 119d, 135d, new Vector2( 1f, 1f ), false );
			break;
		case 2002:
			dt.SetData( string.Empty, 20, 2, 7420d, 349, 364, 107, 6f, 120d, 136d, new Vector2( 1f, 1f ), false, true );
			break;
		case 2003:
			dt.SetData( string.Empty, 20, 3, 8800d, 340, 30, 166, 6f, 121d, 137d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 2004:
			dt.SetData( string.Empty, 20, 4, 7840d, 356, 349, 112, 6f, 122d, 138d, new Vector2( 1f, 1f ), false, true );
			break;
		case 2005:
			dt.SetData( string.Empty, 20, 5, 7900d, 347, 355, 165, 6f, 123d, 139d, new Vector2( 1f, 1f ), false, false, 1 );
			break;
		case 2006:
			dt.SetData( string.Empty, 20, 6, 7990d, 369, 366, 158, 6f, 124d, 140d, new Vector2( 1f, 1f ), false, false, 0, true  );
			break;
		case 2011:
			dt.SetData( string.Empty, 20, 11, 210000d, 364, 354, 154, 8f, 1815d, 1370d, new Vector2( 2f, 2f ), true, false, 1, true );
			break;
		case 2012:
			dt.SetData( string.Empty, 20, 12, 420000d, 372, 369, 140, 10f, 1860d, 1400d, new Vector2( 3f, 3f ), true, false, 1, true );
			break;

		// An id with no case, including 0 or a negative id, only logs an error. dt keeps whatever
		// it held before the call. The level scaling below still runs on those values, because
		// this branch does not return.
		default:
			Debug.LogError( "対応していません。" );
			break;
		}

		// dv counts completed 200-level blocks after the first: lv 1–200 gives 0, lv 201–400 gives
		// 1, and lv 401–600 gives 2. Dividing by 200.0f keeps the division in float, so
		// Mathf.Floor does the rounding. Example: lv 450 gives Floor(449 / 200) = Floor(2.245) =
		// 2. For lv 0 or below the result is negative.
		float dv = Mathf.Floor( ( lv - 1 ) / 200.0f );
		// Only a dv of 1 or more changes anything. Levels up to 200, and zero or negative levels,
		// leave the master row exactly as SetData wrote it.
		if ( dv >= 1 ) {
			// Gold and Exp rise by the same amount. At lv 450 (dv 2), each gains 400.
			dt.Gold += 200.0f * dv;						// 敵ゴールド + 200d * Floor((スコア難易度-1) / 200)
			dt.Exp += 200.0f * dv;							// 敵経験値 + 200d * Floor((スコア難易度-1) / 200)
			// Hit points follow two rules. Type 11 and Type 12 replace the value entirely with one
			// computed from lv. Every other Type adds a bonus on top of the value already in dt.
			switch ( dt.Type ) {
			case 11:
				// This uses lv itself, not dv, so it grows with every single level rather than per
				// 200-level block, and the master HP is discarded. For lv 450: 450 * 1000 =
				// 450000, times 1.1f gives about 495000. lv * 1000 is int arithmetic done before
				// the float multiply, so lv must stay below about 2.1 million for that product to
				// fit in an int.
				dt.Hp.Value = Math.Floor( lv * 1000 * 1.1f );
				break;
			case 12:
				// This uses twice the Type 11 factor, with the same int-then-float order. lv 450
				// gives about 990000, and lv 201 gives about 442200.
				dt.Hp.Value = Math.Floor( lv * 1000 * 2.2f );
				break;
			default:
				// At lv 450 (dv 2), this adds 16000 to the existing HP. Unlike the Type 11 and
				// Type 12 branches, the row's own value is kept as the base.
				dt.Hp.Value += Math.Floor( 8000 * dv );     // Math.Floor( 敵HP + 8000 * Floor( (スコア難易度-1) / 200 )
				break;
			}
			// Defense gains a flat 400 per block. lv 450 adds 800, and lv 201 adds 400.
			dt.Defense.Value += Mathf.FloorToInt( 400 * dv );
			// Attack uses the same 400 per block scaled by 1.05f, so it grows about 5% faster than
			// defense. The product is computed in float and passed through FloorToInt, which drops
			// any fraction before the int is added.
			dt.Attack.Value  += Mathf.FloorToInt( 400 * dv * 1.05f );
			// The agility bonus depends only on StageId, not on dv, so lv 201 and lv 4000 add the
			// same amount. StageId 1 gets 30, falling to 10 for StageId 4, and any other StageId
			// gets nothing.
			switch ( dt.StageId ) {
			case 1:
				dt.Agility.Value += 30;
				break;
			case 2:
				dt.Agility.Value += 25;
				break;
			case 3:
				dt.Agility.Value += 20;
				break;
			case 4:
				dt.Agility.Value += 10;
				break;
			}
			// This raises AttackAreaMax to at least 5 and leaves larger values unchanged. A value
			// of 3 becomes 5, and a value of 7 stays 7.
			dt.AttackAreaMax.Value = Mathf.Max( dt.AttackAreaMax.Value, 5 );
			// Type 6 is the only Type with an extra rule here; every other Type passes through
			// unchanged.
			switch ( dt.Type ) {
			case  6:
				// IsFirstAttack is only ever set to true here, never cleared. It is set only when
				// IsCounterAttack is false and ContinuousAttack is zero or less. A Type 6 enemy
				// with either of those keeps the IsFirstAttack value it already had.
				if ( !dt.IsCounterAttack && dt.ContinuousAttack <= 0 ) {
					dt.IsFirstAttack = true; // 背後の敵
				}
				break;
			}
		}
	}
}
