/*
 * Maps an int level to numeric values, with no state between calls. GetExp and GetGold each choose
 * a fixed constant from a switch for levels 0 to 999. Any other level, above 999 or negative, goes
 * to a default branch that extends linearly from the level-999 constant, so every int input gets a
 * value. The two-argument GetGold multiplies the one-argument result by a rate supplied by the
 * caller. GetGem hands the level back unchanged and GetCount subtracts one with a floor of zero,
 * so calls can be made in any order.
 */
using System;
using UnityEngine;

/// <summary>
/// The class has only static methods and no fields, so nothing has to be created or initialised
/// before use, and the same arguments always give the same result. GetExp and GetGold are written
/// as one switch of literals each rather than computed from a formula. Changing the value for a
/// level means editing that level's own case, and the neighbouring levels do not shift to match.
/// </summary>
public class LevelMaster {

	/// <summary>
	/// Gets its result by selecting the matching literal from the switch for levels 0 to 999, with
	/// no arithmetic. The values climb faster than linearly: the step from level 9 to 10 is 1560 -
	/// 1236 = 324, from 99 to 100 it is 511980 - 495781 = 16199, and from 998 to 999 it is
	/// 10682063. The double return type carries results past int range (see level 943), and each
	/// entry is written as a whole number.
	/// </summary>
	public static double GetExp(int level){
		// Matching is by exact value, with no clamping or range check first. Each int from 0 to
		// 999 has its own case, and every other int, negatives included, reaches the default
		// branch at the bottom. Each case returns at once, so none runs into the next, and no path
		// leaves the method without a value.
		switch (level) {
		// Level 0 and level 1 both return 0.0, so GetExp(1) - GetExp(0) is zero and the first
		// nonzero value appears at level 2 (32). A maintainer comparing this with GetGold should
		// note that GetGold already gives 100 at level 1.
		case 0:
			return 0.0;
		case 1:
			return 0.0;
		// The early steps grow by a slowly rising amount: +32 into level 2, +65 into 3, +99 into
		// 4, +134 into 5, +170 into 6 and +207 into 7. The gaps between those steps run 33, 34,
		// 35, 36, 37. That pattern is read off these rows only, because later rows widen faster:
		// the step into level 20 is 789. An edited entry has to be checked against its neighbours
		// by hand.
		case 2:
			return 32.0;
		case 3:
			return 97.0;
		case 4:
			return 196.0;
		case 5:
			return 330.0;
		case 6:
			return 500.0;
		case 7:
			return 707.0;
		case 8:
			return 952.0;
		case 9:
			return 1236.0;
		// GetExp(10) is 1560 and GetExp(11) is 1925, a step of 365, against a step of 32 from
		// level 1 to 2. The whole climb over the first ten levels, 0 to 1560, is smaller than the
		// single step from level 49 to 50 (67084 - 63571 = 3513).
		case 10:
			return 1560.0;
		case 11:
			return 1925.0;
		case 12:
			return 2332.0;
		case 13:
			return 2782.0;
		case 14:
			return 3276.0;
		case 15:
			return 3815.0;
		case 16:
			return 4400.0;
		case 17:
			return 5033.0;
		case 18:
			return 5716.0;
		case 19:
			return 6451.0;
		// Around level 20 the step from one level to the next is in the hundreds: 19 to 20 adds
		// 789 (7240 - 6451), 20 to 21 adds 845 (8085 - 7240) and 21 to 22 adds 903 (8988 - 8085).
		// The gaps between those steps are 56 and 58, wider than the gaps of 33 to 40 among levels
		// 2 to 10.
		case 20:
			return 7240.0;
		case 21:
			return 8085.0;
		case 22:
			return 8988.0;
		case 23:
			return 9951.0;
		case 24:
			return 10976.0;
		case 25:
			return 12065.0;
		case 26:
			return 13220.0;
		case 27:
			return 14443.0;
		case 28:
			return 15736.0;
		case 29:
			return 17101.0;
		// GetExp(30) is 18540, which is 1439 above level 29 (17101). Doubling the level from 15 to
		// 30 multiplies the value by about 4.9 (3815 to 18540). That ratio is a quick check that
		// an edited entry in this range still sits between its neighbours.
		case 30:
			return 18540.0;
		case 31:
			return 20055.0;
		case 32:
			return 21648.0;
		case 33:
			return 23322.0;
		case 34:
			return 25080.0;
		case 35:
			return 26925.0;
		case 36:
			return 28860.0;
		case 37:
			return 30888.0;
		case 38:
			return 33012.0;
		case 39:
			return 35235.0;
		case 40:
			return 37560.0;
		case 41:
			return 39990.0;
		case 42:
			return 42528.0;
		case 43:
			return 45177.0;
		case 44:
			return 47940.0;
		case 45:
			return 50820.0;
		case 46:
			return 53820.0;
		case 47:
			return 56943.0;
		case 48:
			return 60192.0;
		case 49:
			return 63571.0;
		// GetExp(50) is 67084, which is 3513 above level 49 and 3651 below level 51 (70735). Each
		// entry is an independent literal. Raising this value alone would widen the step from 49
		// and shrink the step into 51, because nothing adjusts the neighbours.
		case 50:
			return 67084.0;
		case 51:
			return 70735.0;
		case 52:
			return 74528.0;
		case 53:
			return 78467.0;
		case 54:
			return 82556.0;
		case 55:
			return 86799.0;
		case 56:
			return 91200.0;
		case 57:
			return 95763.0;
		case 58:
			return 100492.0;
		case 59:
			return 105391.0;
		case 60:
			return 110464.0;
		case 61:
			return 115715.0;
		case 62:
			return 121148.0;
		case 63:
			return 126767.0;
		case 64:
			return 132576.0;
		case 65:
			return 138580.0;
		case 66:
			return 144784.0;
		case 67:
			return 151193.0;
		case 68:
			return 157812.0;
		case 69:
			return 164646.0;
		case 70:
			return 171700.0;
		case 71:
			return 178979.0;
		case 72:
			return 186488.0;
		case 73:
			return 194232.0;
		case 74:
			return 202216.0;
		case 75:
			return 210445.0;
		case 76:
			return 218924.0;
		case 77:
			return 227658.0;
		case 78:
			return 236652.0;
		case 79:
			return 245911.0;
		case 80:
			return 255440.0;
		case 81:
			return 265245.0;
		case 82:
			return 275332.0;
		case 83:
			return 285707.0;
		case 84:
			return 296376.0;
		case 85:
			return 307345.0;
		case 86:
			return 318620.0;
		case 87:
			return 330207.0;
		case 88:
			return 342112.0;
		case 89:
			return 354341.0;
		case 90:
			return 366900.0;
		case 91:
			return 379795.0;
		case 92:
			return 393032.0;
		case 93:
			return 406617.0;
		case 94:
			return 420556.0;
		case 95:
			return 434855.0;
		case 96:
			return 449520.0;
		case 97:
			return 464558.0;
		case 98:
			return 479976.0;
		case 99:
			return 495781.0;
		// GetExp(100) is 511980. The step from level 99 is 16199 and the step to level 101 is
		// 16600 (528580 - 511980), so near level 100 one extra level adds a little over three
		// percent of the current value.
		case 100:
			return 511980.0;
		case 101:
			return 528580.0;
		case 102:
			return 545588.0;
		case 103:
			return 563011.0;
		case 104:
			return 580856.0;
		case 105:
			return 599130.0;
		case 106:
			return 617840.0;
		case 107:
			return 636993.0;
		case 108:
			return 656596.0;
		case 109:
			return 676656.0;
		case 110:
			return 697180.0;
		case 111:
			return 718175.0;
		case 112:
			return 739648.0;
		case 113:
			return 761607.0;
		case 114:
			return 784060.0;
		case 115:
			return 807015.0;
		case 116:
			return 830480.0;
		case 117:
			return 854463.0;
		case 118:
			return 878972.0;
		case 119:
			return 904015.0;
		case 120:
			return 929600.0;
		case 121:
			return 955735.0;
		case 122:
			return 982428.0;
		case 123:
			return 1009687.0;
		case 124:
			return 1037520.0;
		case 125:
			return 1065935.0;
		case 126:
			return 1094940.0;
		case 127:
			return 1124543.0;
		case 128:
			return 1154752.0;
		case 129:
			return 1185576.0;
		case 130:
			return 1217024.0;
		case 131:
			return 1249105.0;
		case 132:
			return 1281828.0;
		case 133:
			return 1315202.0;
		case 134:
			return 1349236.0;
		case 135:
			return 1383939.0;
		case 136:
			return 1419320.0;
		case 137:
			return 1455388.0;
		case 138:
			return 1492152.0;
		case 139:
			return 1529621.0;
		case 140:
			return 1567804.0;
		case 141:
			return 1606710.0;
		case 142:
			return 1646348.0;
		case 143:
			return 1686727.0;
		case 144:
			return 1727856.0;
		case 145:
			return 1769745.0;
		case 146:
			return 1812404.0;
		case 147:
			return 1855843.0;
		case 148:
			return 1900072.0;
		case 149:
			return 1945101.0;
		// GetExp(150) is 1990940, which is 45839 above level 149 (1945101). From level 100 to 150
		// the value grows by a factor of about 3.9 (511980 to 1990940).
		case 150:
			return 1990940.0;
		case 151:
			return 2037599.0;
		case 152:
			return 2085088.0;
		case 153:
			return 2133417.0;
		case 154:
			return 2182596.0;
		case 155:
			return 2232635.0;
		case 156:
			return 2283544.0;
		case 157:
			return 2335333.0;
		case 158:
			return 2388012.0;
		case 159:
			return 2441591.0;
		case 160:
			return 2496080.0;
		case 161:
			return 2551490.0;
		case 162:
			return 2607832.0;
		case 163:
			return 2665117.0;
		case 164:
			return 2723356.0;
		case 165:
			return 2782560.0;
		case 166:
			return 2842740.0;
		case 167:
			return 2903907.0;
		case 168:
			return 2966072.0;
		case 169:
			return 3029246.0;
		case 170:
			return 3093440.0;
		case 171:
			return 3158665.0;
		case 172:
			return 3224932.0;
		case 173:
			return 3292252.0;
		case 174:
			return 3360636.0;
		case 175:
			return 3430095.0;
		case 176:
			return 3500640.0;
		case 177:
			return 3572283.0;
		case 178:
			return 3645036.0;
		case 179:
			return 3718911.0;
		case 180:
			return 3793920.0;
		case 181:
			return 3870075.0;
		case 182:
			return 3947388.0;
		case 183:
			return 4025871.0;
		case 184:
			return 4105536.0;
		case 185:
			return 4186395.0;
		case 186:
			return 4268460.0;
		case 187:
			return 4351743.0;
		case 188:
			return 4436256.0;
		case 189:
			return 4522011.0;
		case 190:
			return 4609020.0;
		case 191:
			return 4697295.0;
		case 192:
			return 4786848.0;
		case 193:
			return 4877692.0;
		case 194:
			return 4969840.0;
		case 195:
			return 5063305.0;
		case 196:
			return 5158100.0;
		case 197:
			return 5254238.0;
		case 198:
			return 5351732.0;
		case 199:
			return 5450595.0;
		// GetExp(200) is 5550840, which is 100245 above level 199 (5450595). From level 100 to 200
		// the value grows by a factor of about 10.8 (511980 to 5550840), so the per-level step has
		// passed one hundred thousand here.
		case 200:
			return 5550840.0;
		case 201:
			return 5652480.0;
		case 202:
			return 5755528.0;
		case 203:
			return 5859997.0;
		case 204:
			return 5965900.0;
		case 205:
			return 6073250.0;
		case 206:
			return 6182060.0;
		case 207:
			return 6292343.0;
		case 208:
			return 6404112.0;
		case 209:
			return 6517381.0;
		case 210:
			return 6632164.0;
		case 211:
			return 6748475.0;
		case 212:
			return 6866328.0;
		case 213:
			return 6985737.0;
		case 214:
			return 7106716.0;
		case 215:
			return 7229279.0;
		case 216:
			return 7353440.0;
		case 217:
			return 7479213.0;
		case 218:
			return 7606612.0;
		case 219:
			return 7735651.0;
		case 220:
			return 7866344.0;
		case 221:
			return 7998705.0;
		case 222:
			return 8132748.0;
		case 223:
			return 8268487.0;
		case 224:
			return 8405936.0;
		case 225:
			return 8545110.0;
		case 226:
			return 8686024.0;
		case 227:
			return 8828693.0;
		case 228:
			return 8973132.0;
		case 229:
			return 9119356.0;
		case 230:
			return 9267380.0;
		case 231:
			return 9417219.0;
		case 232:
			return 9568888.0;
		case 233:
			return 9722402.0;
		case 234:
			return 9877776.0;
		case 235:
			return 10035025.0;
		case 236:
			return 10194164.0;
		case 237:
			return 10355208.0;
		case 238:
			return 10518172.0;
		case 239:
			return 10683071.0;
		case 240:
			return 10849920.0;
		case 241:
			return 11018735.0;
		case 242:
			return 11189532.0;
		case 243:
			return 11362327.0;
		case 244:
			return 11537136.0;
		case 245:
			return 11713975.0;
		case 246:
			return 11892860.0;
		case 247:
			return 12073807.0;
		case 248:
			return 12256832.0;
		case 249:
			return 12441951.0;
		// GetExp(250) is 12629180, which is 187229 above level 249 (12441951). The step has nearly
		// doubled since level 200, where it was 100245.
		case 250:
			return 12629180.0;
		case 251:
			return 12818535.0;
		case 252:
			return 13010032.0;
		case 253:
			return 13203687.0;
		case 254:
			return 13399516.0;
		case 255:
			return 13597535.0;
		case 256:
			return 13797760.0;
		case 257:
			return 14000208.0;
		case 258:
			return 14204896.0;
		case 259:
			return 14411841.0;
		case 260:
			return 14621060.0;
		case 261:
			return 14832570.0;
		case 262:
			return 15046388.0;
		case 263:
			return 15262531.0;
		case 264:
			return 15481016.0;
		case 265:
			return 15701860.0;
		case 266:
			return 15925080.0;
		case 267:
			return 16150693.0;
		case 268:
			return 16378716.0;
		case 269:
			return 16609166.0;
		case 270:
			return 16842060.0;
		case 271:
			return 17077415.0;
		case 272:
			return 17315248.0;
		case 273:
			return 17555577.0;
		case 274:
			return 17798420.0;
		case 275:
			return 18043795.0;
		case 276:
			return 18291720.0;
		case 277:
			return 18542213.0;
		case 278:
			return 18795292.0;
		case 279:
			return 19050975.0;
		case 280:
			return 19309280.0;
		case 281:
			return 19570225.0;
		case 282:
			return 19833828.0;
		case 283:
			return 20100107.0;
		case 284:
			return 20369080.0;
		case 285:
			return 20640765.0;
		case 286:
			return 20915180.0;
		case 287:
			return 21192343.0;
		case 288:
			return 21472272.0;
		case 289:
			return 21754986.0;
		case 290:
			return 22040504.0;
		case 291:
			return 22328845.0;
		case 292:
			return 22620028.0;
		case 293:
			return 22914072.0;
		case 294:
			return 23210996.0;
		case 295:
			return 23510819.0;
		case 296:
			return 23813560.0;
		case 297:
			return 24119238.0;
		case 298:
			return 24427872.0;
		case 299:
			return 24739481.0;
		// GetExp(300) is 25054084, with a step of 314603 from level 299 (24739481). That single
		// step is larger than the whole value at level 85 (307345).
		case 300:
			return 25054084.0;
		case 301:
			return 25371700.0;
		case 302:
			return 25692348.0;
		case 303:
			return 26016047.0;
		case 304:
			return 26342816.0;
		case 305:
			return 26672675.0;
		case 306:
			return 27005644.0;
		case 307:
			return 27341743.0;
		case 308:
			return 27680992.0;
		case 309:
			return 28023411.0;
		case 310:
			return 28369020.0;
		case 311:
			return 28717839.0;
		case 312:
			return 29069888.0;
		case 313:
			return 29425187.0;
		case 314:
			return 29783756.0;
		case 315:
			return 30145615.0;
		case 316:
			return 30510784.0;
		case 317:
			return 30879283.0;
		case 318:
			return 31251132.0;
		case 319:
			return 31626351.0;
		case 320:
			return 32004960.0;
		case 321:
			return 32386980.0;
		case 322:
			return 32772432.0;
		case 323:
			return 33161337.0;
		case 324:
			return 33553716.0;
		case 325:
			return 33949590.0;
		case 326:
			return 34348980.0;
		case 327:
			return 34751907.0;
		case 328:
			return 35158392.0;
		case 329:
			return 35568456.0;
		case 330:
			return 35982120.0;
		case 331:
			return 36399405.0;
		case 332:
			return 36820332.0;
		case 333:
			return 37244922.0;
		case 334:
			return 37673196.0;
		case 335:
			return 38105175.0;
		case 336:
			return 38540880.0;
		case 337:
			return 38980333.0;
		case 338:
			return 39423556.0;
		case 339:
			return 39870571.0;
		case 340:
			return 40321400.0;
		case 341:
			return 40776065.0;
		case 342:
			return 41234588.0;
		case 343:
			return 41696991.0;
		case 344:
			return 42163296.0;
		case 345:
			return 42633525.0;
		case 346:
			return 43107700.0;
		case 347:
			return 43585843.0;
		case 348:
			return 44067976.0;
		case 349:
			return 44554121.0;
		case 350:
			return 45044300.0;
		case 351:
			return 45538535.0;
		case 352:
			return 46036848.0;
		case 353:
			return 46539262.0;
		case 354:
			return 47045800.0;
		case 355:
			return 47556485.0;
		case 356:
			return 48071340.0;
		case 357:
			return 48590388.0;
		case 358:
			return 49113652.0;
		case 359:
			return 49641155.0;
		case 360:
			return 50172920.0;
		case 361:
			return 50708970.0;
		case 362:
			return 51249328.0;
		case 363:
			return 51794017.0;
		case 364:
			return 52343060.0;
		case 365:
			return 52896480.0;
		case 366:
			return 53454300.0;
		case 367:
			return 54016543.0;
		case 368:
			return 54583232.0;
		case 369:
			return 55154391.0;
		case 370:
			return 55730044.0;
		case 371:
			return 56310215.0;
		case 372:
			return 56894928.0;
		case 373:
			return 57484207.0;
		case 374:
			return 58078076.0;
		case 375:
			return 58676559.0;
		case 376:
			return 59279680.0;
		case 377:
			return 59887463.0;
		case 378:
			return 60499932.0;
		case 379:
			return 61117111.0;
		case 380:
			return 61739024.0;
		case 381:
			return 62365695.0;
		case 382:
			return 62997148.0;
		case 383:
			return 63633407.0;
		case 384:
			return 64274496.0;
		case 385:
			return 64920440.0;
		case 386:
			return 65571264.0;
		case 387:
			return 66226993.0;
		case 388:
			return 66887652.0;
		case 389:
			return 67553266.0;
		case 390:
			return 68223860.0;
		case 391:
			return 68899459.0;
		case 392:
			return 69580088.0;
		case 393:
			return 70265772.0;
		case 394:
			return 70956536.0;
		case 395:
			return 71652405.0;
		case 396:
			return 72353404.0;
		case 397:
			return 73059558.0;
		case 398:
			return 73770892.0;
		case 399:
			return 74487431.0;
		// GetExp(400) is 75209200, and the step from level 399 (74487431) is 721769. The value
		// here is about three times the value at level 300 (25054084).
		case 400:
			return 75209200.0;
		case 401:
			return 75936225.0;
		case 402:
			return 76668532.0;
		case 403:
			return 77406147.0;
		case 404:
			return 78149096.0;
		case 405:
			return 78897405.0;
		case 406:
			return 79651100.0;
		case 407:
			return 80410207.0;
		case 408:
			return 81174752.0;
		case 409:
			return 81944761.0;
		case 410:
			return 82720260.0;
		case 411:
			return 83501275.0;
		case 412:
			return 84287832.0;
		case 413:
			return 85079957.0;
		case 414:
			return 85877676.0;
		case 415:
			return 86681015.0;
		case 416:
			return 87490000.0;
		case 417:
			return 88304658.0;
		case 418:
			return 89125016.0;
		case 419:
			return 89951101.0;
		case 420:
			return 90782940.0;
		case 421:
			return 91620560.0;
		case 422:
			return 92463988.0;
		case 423:
			return 93313251.0;
		case 424:
			return 94168376.0;
		case 425:
			return 95029390.0;
		case 426:
			return 95896320.0;
		case 427:
			return 96769193.0;
		case 428:
			return 97648036.0;
		case 429:
			return 98532876.0;
		case 430:
			return 99423740.0;
		case 431:
			return 100320655.0;
		case 432:
			return 101223648.0;
		case 433:
			return 102132747.0;
		case 434:
			return 103047980.0;
		case 435:
			return 103969375.0;
		case 436:
			return 104896960.0;
		case 437:
			return 105830763.0;
		case 438:
			return 106770812.0;
		case 439:
			return 107717135.0;
		case 440:
			return 108669760.0;
		case 441:
			return 109628715.0;
		case 442:
			return 110594028.0;
		case 443:
			return 111565727.0;
		case 444:
			return 112543840.0;
		case 445:
			return 113528395.0;
		case 446:
			return 114519420.0;
		case 447:
			return 115516943.0;
		case 448:
			return 116520992.0;
		case 449:
			return 117531596.0;
		case 450:
			return 118548784.0;
		case 451:
			return 119572585.0;
		case 452:
			return 120603028.0;
		case 453:
			return 121640142.0;
		case 454:
			return 122683956.0;
		case 455:
			return 123734499.0;
		case 456:
			return 124791800.0;
		case 457:
			return 125855888.0;
		case 458:
			return 126926792.0;
		case 459:
			return 128004541.0;
		case 460:
			return 129089164.0;
		case 461:
			return 130180690.0;
		case 462:
			return 131279148.0;
		case 463:
			return 132384567.0;
		case 464:
			return 133496976.0;
		case 465:
			return 134616405.0;
		case 466:
			return 135742884.0;
		case 467:
			return 136876443.0;
		case 468:
			return 138017112.0;
		case 469:
			return 139164921.0;
		case 470:
			return 140319900.0;
		case 471:
			return 141482079.0;
		case 472:
			return 142651488.0;
		case 473:
			return 143828157.0;
		case 474:
			return 145012116.0;
		case 475:
			return 146203395.0;
		case 476:
			return 147402024.0;
		case 477:
			return 148608033.0;
		case 478:
			return 149821452.0;
		case 479:
			return 151042311.0;
		case 480:
			return 152270640.0;
		case 481:
			return 153506470.0;
		case 482:
			return 154749832.0;
		case 483:
			return 156000757.0;
		case 484:
			return 157259276.0;
		case 485:
			return 158525420.0;
		case 486:
			return 159799220.0;
		case 487:
			return 161080707.0;
		case 488:
			return 162369912.0;
		case 489:
			return 163666866.0;
		case 490:
			return 164971600.0;
		case 491:
			return 166284145.0;
		case 492:
			return 167604532.0;
		case 493:
			return 168932792.0;
		case 494:
			return 170268956.0;
		case 495:
			return 171613055.0;
		case 496:
			return 172965120.0;
		case 497:
			return 174325183.0;
		case 498:
			return 175693276.0;
		case 499:
			return 177069431.0;
		// GetExp(500) is 178453680, which is 1384249 above level 499 (177069431). Entries stay at
		// or below int.MaxValue (2147483647) up to level 942, so this value still fits in an int.
		case 500:
			return 178453680.0;
		case 501:
			return 179846055.0;
		case 502:
			return 181246588.0;
		case 503:
			return 182655311.0;
		case 504:
			return 184072256.0;
		case 505:
			return 185497455.0;
		case 506:
			return 186930940.0;
		case 507:
			return 188372743.0;
		case 508:
			return 189822896.0;
		case 509:
			return 191281431.0;
		case 510:
			return 192748380.0;
		case 511:
			return 194223775.0;
		case 512:
			return 195707648.0;
		case 513:
			return 197200032.0;
		case 514:
			return 198700960.0;
		case 515:
			return 200210465.0;
		case 516:
			return 201728580.0;
		case 517:
			return 203255338.0;
		case 518:
			return 204790772.0;
		case 519:
			return 206334915.0;
		case 520:
			return 207887800.0;
		case 521:
			return 209449460.0;
		case 522:
			return 211019928.0;
		case 523:
			return 212599237.0;
		case 524:
			return 214187420.0;
		case 525:
			return 215784510.0;
		case 526:
			return 217390540.0;
		case 527:
			return 219005543.0;
		case 528:
			return 220629552.0;
		case 529:
			return 222262601.0;
		case 530:
			return 223904724.0;
		case 531:
			return 225555955.0;
		case 532:
			return 227216328.0;
		case 533:
			return 228885877.0;
		case 534:
			return 230564636.0;
		case 535:
			return 232252639.0;
		case 536:
			return 233949920.0;
		case 537:
			return 235656513.0;
		case 538:
			return 237372452.0;
		case 539:
			return 239097771.0;
		case 540:
			return 240832504.0;
		case 541:
			return 242576685.0;
		case 542:
			return 244330348.0;
		case 543:
			return 246093527.0;
		case 544:
			return 247866256.0;
		case 545:
			return 249648570.0;
		case 546:
			return 251440504.0;
		case 547:
			return 253242093.0;
		case 548:
			return 255053372.0;
		case 549:
			return 256874376.0;
		case 550:
			return 258705140.0;
		case 551:
			return 260545699.0;
		case 552:
			return 262396088.0;
		case 553:
			return 264256342.0;
		case 554:
			return 266126496.0;
		case 555:
			return 268006585.0;
		case 556:
			return 269896644.0;
		case 557:
			return 271796708.0;
		case 558:
			return 273706812.0;
		case 559:
			return 275626991.0;
		case 560:
			return 277557280.0;
		case 561:
			return 279497715.0;
		case 562:
			return 281448332.0;
		case 563:
			return 283409167.0;
		case 564:
			return 285380256.0;
		case 565:
			return 287361635.0;
		case 566:
			return 289353340.0;
		case 567:
			return 291355407.0;
		case 568:
			return 293367872.0;
		case 569:
			return 295390771.0;
		case 570:
			return 297424140.0;
		case 571:
			return 299468015.0;
		case 572:
			return 301522432.0;
		case 573:
			return 303587427.0;
		case 574:
			return 305663036.0;
		case 575:
			return 307749295.0;
		case 576:
			return 309846240.0;
		case 577:
			return 311953908.0;
		case 578:
			return 314072336.0;
		case 579:
			return 316201561.0;
		case 580:
			return 318341620.0;
		case 581:
			return 320492550.0;
		case 582:
			return 322654388.0;
		case 583:
			return 324827171.0;
		case 584:
			return 327010936.0;
		case 585:
			return 329205720.0;
		case 586:
			return 331411560.0;
		case 587:
			return 333628493.0;
		case 588:
			return 335856556.0;
		case 589:
			return 338095786.0;
		case 590:
			return 340346220.0;
		case 591:
			return 342607895.0;
		case 592:
			return 344880848.0;
		case 593:
			return 347165117.0;
		case 594:
			return 349460740.0;
		case 595:
			return 351767755.0;
		case 596:
			return 354086200.0;
		case 597:
			return 356416113.0;
		case 598:
			return 358757532.0;
		case 599:
			return 361110495.0;
		// GetExp(600) is 363475040, with a step of 2364545 from level 599 (361110495). That is
		// about 2.04 times the value at level 500.
		case 600:
			return 363475040.0;
		case 601:
			return 365851205.0;
		case 602:
			return 368239028.0;
		case 603:
			return 370638547.0;
		case 604:
			return 373049800.0;
		case 605:
			return 375472825.0;
		case 606:
			return 377907660.0;
		case 607:
			return 380354343.0;
		case 608:
			return 382812912.0;
		case 609:
			return 385283406.0;
		case 610:
			return 387765864.0;
		case 611:
			return 390260325.0;
		case 612:
			return 392766828.0;
		case 613:
			return 395285412.0;
		case 614:
			return 397816116.0;
		case 615:
			return 400358979.0;
		case 616:
			return 402914040.0;
		case 617:
			return 405481338.0;
		case 618:
			return 408060912.0;
		case 619:
			return 410652801.0;
		case 620:
			return 413257044.0;
		case 621:
			return 415873680.0;
		case 622:
			return 418502748.0;
		case 623:
			return 421144287.0;
		case 624:
			return 423798336.0;
		case 625:
			return 426464935.0;
		case 626:
			return 429144124.0;
		case 627:
			return 431835943.0;
		case 628:
			return 434540432.0;
		case 629:
			return 437257631.0;
		case 630:
			return 439987580.0;
		case 631:
			return 442730319.0;
		case 632:
			return 445485888.0;
		case 633:
			return 448254327.0;
		case 634:
			return 451035676.0;
		case 635:
			return 453829975.0;
		case 636:
			return 456637264.0;
		case 637:
			return 459457583.0;
		case 638:
			return 462290972.0;
		case 639:
			return 465137471.0;
		case 640:
			return 467997120.0;
		case 641:
			return 470869960.0;
		case 642:
			return 473756032.0;
		case 643:
			return 476655377.0;
		case 644:
			return 479568036.0;
		case 645:
			return 482494050.0;
		case 646:
			return 485433460.0;
		case 647:
			return 488386307.0;
		case 648:
			return 491352632.0;
		case 649:
			return 494332476.0;
		case 650:
			return 497325880.0;
		case 651:
			return 500332885.0;
		case 652:
			return 503353532.0;
		case 653:
			return 506387862.0;
		case 654:
			return 509435916.0;
		case 655:
			return 512497735.0;
		case 656:
			return 515573360.0;
		case 657:
			return 518662833.0;
		case 658:
			return 521766196.0;
		case 659:
			return 524883491.0;
		case 660:
			return 528014760.0;
		case 661:
			return 531160045.0;
		case 662:
			return 534319388.0;
		case 663:
			return 537492831.0;
		case 664:
			return 540680416.0;
		case 665:
			return 543882185.0;
		case 666:
			return 547098180.0;
		case 667:
			return 550328443.0;
		case 668:
			return 553573016.0;
		case 669:
			return 556831941.0;
		case 670:
			return 560105260.0;
		case 671:
			return 563393015.0;
		case 672:
			return 566695248.0;
		case 673:
			return 570012002.0;
		case 674:
			return 573343320.0;
		case 675:
			return 576689245.0;
		case 676:
			return 580049820.0;
		case 677:
			return 583425088.0;
		case 678:
			return 586815092.0;
		case 679:
			return 590219875.0;
		case 680:
			return 593639480.0;
		case 681:
			return 597073950.0;
		case 682:
			return 600523328.0;
		case 683:
			return 603987657.0;
		case 684:
			return 607466980.0;
		case 685:
			return 610961340.0;
		case 686:
			return 614470780.0;
		case 687:
			return 617995343.0;
		case 688:
			return 621535072.0;
		case 689:
			return 625090011.0;
		case 690:
			return 628660204.0;
		case 691:
			return 632245695.0;
		case 692:
			return 635846528.0;
		case 693:
			return 639462747.0;
		case 694:
			return 643094396.0;
		case 695:
			return 646741519.0;
		case 696:
			return 650404160.0;
		case 697:
			return 654082363.0;
		case 698:
			return 657776172.0;
		case 699:
			return 661485631.0;
		// GetExp(700) is 665210784, which is 3725153 above level 699 (661485631). From level 600
		// it grows by a factor of about 1.83, so the growth factor per hundred levels keeps
		// shrinking even as the absolute steps widen.
		case 700:
			return 665210784.0;
		case 701:
			return 668951675.0;
		case 702:
			return 672708348.0;
		case 703:
			return 676480847.0;
		case 704:
			return 680269216.0;
		case 705:
			return 684073500.0;
		case 706:
			return 687893744.0;
		case 707:
			return 691729993.0;
		case 708:
			return 695582292.0;
		case 709:
			return 699450686.0;
		case 710:
			return 703335220.0;
		case 711:
			return 707235939.0;
		case 712:
			return 711152888.0;
		case 713:
			return 715086112.0;
		case 714:
			return 719035656.0;
		case 715:
			return 723001565.0;
		case 716:
			return 726983884.0;
		case 717:
			return 730982658.0;
		case 718:
			return 734997932.0;
		case 719:
			return 739029751.0;
		case 720:
			return 743078160.0;
		case 721:
			return 747143205.0;
		case 722:
			return 751224932.0;
		case 723:
			return 755323387.0;
		case 724:
			return 759438616.0;
		case 725:
			return 763570665.0;
		case 726:
			return 767719580.0;
		case 727:
			return 771885407.0;
		case 728:
			return 776068192.0;
		case 729:
			return 780267981.0;
		case 730:
			return 784484820.0;
		case 731:
			return 788718755.0;
		case 732:
			return 792969832.0;
		case 733:
			return 797238097.0;
		case 734:
			return 801523596.0;
		case 735:
			return 805826375.0;
		case 736:
			return 810146480.0;
		case 737:
			return 814483958.0;
		case 738:
			return 818838856.0;
		case 739:
			return 823211221.0;
		case 740:
			return 827601100.0;
		case 741:
			return 832008540.0;
		case 742:
			return 836433588.0;
		case 743:
			return 840876291.0;
		case 744:
			return 845336696.0;
		case 745:
			return 849814850.0;
		case 746:
			return 854310800.0;
		case 747:
			return 858824593.0;
		case 748:
			return 863356276.0;
		case 749:
			return 867905896.0;
		case 750:
			return 872473500.0;
		case 751:
			return 877059135.0;
		case 752:
			return 881662848.0;
		case 753:
			return 886284687.0;
		case 754:
			return 890924700.0;
		case 755:
			return 895582935.0;
		case 756:
			return 900259440.0;
		case 757:
			return 904954263.0;
		case 758:
			return 909667452.0;
		case 759:
			return 914399055.0;
		case 760:
			return 919149120.0;
		case 761:
			return 923917695.0;
		case 762:
			return 928704828.0;
		case 763:
			return 933510567.0;
		case 764:
			return 938334960.0;
		case 765:
			return 943178055.0;
		case 766:
			return 948039900.0;
		case 767:
			return 952920543.0;
		case 768:
			return 957820032.0;
		case 769:
			return 962738416.0;
		case 770:
			return 967675744.0;
		case 771:
			return 972632065.0;
		case 772:
			return 977607428.0;
		case 773:
			return 982601882.0;
		case 774:
			return 987615476.0;
		case 775:
			return 992648259.0;
		case 776:
			return 997700280.0;
		// GetExp first passes one billion here: 997700280 at level 776 plus a step of 5071308
		// gives 1002771588.
		case 777:
			return 1002771588.0;
		case 778:
			return 1007862232.0;
		case 779:
			return 1012972261.0;
		case 780:
			return 1018101724.0;
		case 781:
			return 1023250670.0;
		case 782:
			return 1028419148.0;
		case 783:
			return 1033607207.0;
		case 784:
			return 1038814896.0;
		case 785:
			return 1044042265.0;
		case 786:
			return 1049289364.0;
		case 787:
			return 1054556243.0;
		case 788:
			return 1059842952.0;
		case 789:
			return 1065149541.0;
		case 790:
			return 1070476060.0;
		case 791:
			return 1075822559.0;
		case 792:
			return 1081189088.0;
		case 793:
			return 1086575697.0;
		case 794:
			return 1091982436.0;
		case 795:
			return 1097409355.0;
		case 796:
			return 1102856504.0;
		case 797:
			return 1108323933.0;
		case 798:
			return 1113811692.0;
		case 799:
			return 1119319831.0;
		// GetExp(800) is 1124848400, which is 5528569 above level 799 (1119319831).
		case 800:
			return 1124848400.0;
		case 801:
			return 1130397450.0;
		case 802:
			return 1135967032.0;
		case 803:
			return 1141557197.0;
		case 804:
			return 1147167996.0;
		case 805:
			return 1152799480.0;
		case 806:
			return 1158451700.0;
		case 807:
			return 1164124707.0;
		case 808:
			return 1169818552.0;
		case 809:
			return 1175533286.0;
		case 810:
			return 1181268960.0;
		case 811:
			return 1187025625.0;
		case 812:
			return 1192803332.0;
		case 813:
			return 1198602132.0;
		case 814:
			return 1204422076.0;
		case 815:
			return 1210263215.0;
		case 816:
			return 1216125600.0;
		case 817:
			return 1222009283.0;
		case 818:
			return 1227914316.0;
		case 819:
			return 1233840751.0;
		case 820:
			return 1239788640.0;
		case 821:
			return 1245758035.0;
		case 822:
			return 1251748988.0;
		case 823:
			return 1257761551.0;
		case 824:
			return 1263795776.0;
		case 825:
			return 1269851715.0;
		case 826:
			return 1275929420.0;
		case 827:
			return 1282028943.0;
		case 828:
			return 1288150336.0;
		case 829:
			return 1294293651.0;
		case 830:
			return 1300458940.0;
		case 831:
			return 1306646255.0;
		case 832:
			return 1312855648.0;
		case 833:
			return 1319087172.0;
		case 834:
			return 1325340880.0;
		case 835:
			return 1331616825.0;
		case 836:
			return 1337915060.0;
		case 837:
			return 1344235638.0;
		case 838:
			return 1350578612.0;
		case 839:
			return 1356944035.0;
		case 840:
			return 1363331960.0;
		case 841:
			return 1369742440.0;
		case 842:
			return 1376175528.0;
		case 843:
			return 1382631277.0;
		case 844:
			return 1389109740.0;
		case 845:
			return 1395610970.0;
		case 846:
			return 1402135020.0;
		case 847:
			return 1408681943.0;
		case 848:
			return 1415251792.0;
		case 849:
			return 1421844621.0;
		case 850:
			return 1428460484.0;
		case 851:
			return 1435099435.0;
		case 852:
			return 1441761528.0;
		case 853:
			return 1448446817.0;
		case 854:
			return 1455155356.0;
		case 855:
			return 1461887199.0;
		case 856:
			return 1468642400.0;
		case 857:
			return 1475421013.0;
		case 858:
			return 1482223092.0;
		case 859:
			return 1489048691.0;
		case 860:
			return 1495897864.0;
		case 861:
			return 1502770665.0;
		case 862:
			return 1509667148.0;
		case 863:
			return 1516587367.0;
		case 864:
			return 1523531376.0;
		case 865:
			return 1530499230.0;
		case 866:
			return 1537490984.0;
		case 867:
			return 1544506693.0;
		case 868:
			return 1551546412.0;
		case 869:
			return 1558610196.0;
		case 870:
			return 1565698100.0;
		case 871:
			return 1572810179.0;
		case 872:
			return 1579946488.0;
		case 873:
			return 1587107082.0;
		case 874:
			return 1594292016.0;
		case 875:
			return 1601501345.0;
		case 876:
			return 1608735124.0;
		case 877:
			return 1615993408.0;
		case 878:
			return 1623276252.0;
		case 879:
			return 1630583711.0;
		case 880:
			return 1637915840.0;
		case 881:
			return 1645272695.0;
		case 882:
			return 1652654332.0;
		case 883:
			return 1660060807.0;
		case 884:
			return 1667492176.0;
		case 885:
			return 1674948495.0;
		case 886:
			return 1682429820.0;
		case 887:
			return 1689936207.0;
		case 888:
			return 1697467712.0;
		case 889:
			return 1705024391.0;
		case 890:
			return 1712606300.0;
		case 891:
			return 1720213495.0;
		case 892:
			return 1727846032.0;
		case 893:
			return 1735503967.0;
		case 894:
			return 1743187356.0;
		case 895:
			return 1750896255.0;
		case 896:
			return 1758630720.0;
		case 897:
			return 1766390808.0;
		case 898:
			return 1774176576.0;
		case 899:
			return 1781988081.0;
		// GetExp(900) is 1789825380, with a step of 7837299 from level 899 (1781988081). About 42
		// more levels from here, the values leave int range.
		case 900:
			return 1789825380.0;
		case 901:
			return 1797688530.0;
		case 902:
			return 1805577588.0;
		case 903:
			return 1813492611.0;
		case 904:
			return 1821433656.0;
		case 905:
			return 1829400780.0;
		case 906:
			return 1837394040.0;
		case 907:
			return 1845413493.0;
		case 908:
			return 1853459196.0;
		case 909:
			return 1861531206.0;
		case 910:
			return 1869629580.0;
		case 911:
			return 1877754375.0;
		case 912:
			return 1885905648.0;
		case 913:
			return 1894083457.0;
		case 914:
			return 1902287860.0;
		case 915:
			return 1910518915.0;
		case 916:
			return 1918776680.0;
		case 917:
			return 1927061213.0;
		case 918:
			return 1935372572.0;
		case 919:
			return 1943710815.0;
		case 920:
			return 1952076000.0;
		case 921:
			return 1960468185.0;
		case 922:
			return 1968887428.0;
		case 923:
			return 1977333787.0;
		case 924:
			return 1985807320.0;
		case 925:
			return 1994308085.0;
		case 926:
			return 2002836140.0;
		case 927:
			return 2011391543.0;
		case 928:
			return 2019974352.0;
		case 929:
			return 2028584626.0;
		case 930:
			return 2037222424.0;
		case 931:
			return 2045887805.0;
		case 932:
			return 2054580828.0;
		case 933:
			return 2063301552.0;
		case 934:
			return 2072050036.0;
		case 935:
			return 2080826339.0;
		case 936:
			return 2089630520.0;
		case 937:
			return 2098462638.0;
		case 938:
			return 2107322752.0;
		case 939:
			return 2116210921.0;
		case 940:
			return 2125127204.0;
		case 941:
			return 2134071660.0;
		// GetExp(942), 2143044348, is the last entry at or below int.MaxValue (2147483647). Level
		// 943 returns 2152045327, which is above it, so from 943 upward the result would not
		// survive a conversion to int. A double holds these whole numbers exactly.
		case 942:
			return 2143044348.0;
		case 943:
			return 2152045327.0;
		case 944:
			return 2161074656.0;
		case 945:
			return 2170132395.0;
		case 946:
			return 2179218604.0;
		case 947:
			return 2188333343.0;
		case 948:
			return 2197476672.0;
		case 949:
			return 2206648651.0;
		case 950:
			return 2215849340.0;
		case 951:
			return 2225078799.0;
		case 952:
			return 2234337088.0;
		case 953:
			return 2243624267.0;
		case 954:
			return 2252940396.0;
		case 955:
			return 2262285535.0;
		case 956:
			return 2271659744.0;
		case 957:
			return 2281063083.0;
		case 958:
			return 2290495612.0;
		case 959:
			return 2299957391.0;
		case 960:
			return 2309448480.0;
		case 961:
			return 2318968940.0;
		case 962:
			return 2328518832.0;
		case 963:
			return 2338098217.0;
		case 964:
			return 2347707156.0;
		case 965:
			return 2357345710.0;
		case 966:
			return 2367013940.0;
		case 967:
			return 2376711907.0;
		case 968:
			return 2386439672.0;
		case 969:
			return 2396197296.0;
		case 970:
			return 2405984840.0;
		case 971:
			return 2415802365.0;
		case 972:
			return 2425649932.0;
		case 973:
			return 2435527602.0;
		case 974:
			return 2445435436.0;
		case 975:
			return 2455373495.0;
		case 976:
			return 2465341840.0;
		case 977:
			return 2475340533.0;
		case 978:
			return 2485369636.0;
		case 979:
			return 2495429211.0;
		case 980:
			return 2505519320.0;
		case 981:
			return 2515640025.0;
		case 982:
			return 2525791388.0;
		case 983:
			return 2535973471.0;
		case 984:
			return 2546186336.0;
		case 985:
			return 2556430045.0;
		case 986:
			return 2566704660.0;
		case 987:
			return 2577010243.0;
		case 988:
			return 2587346856.0;
		case 989:
			return 2597714561.0;
		case 990:
			return 2608113420.0;
		case 991:
			return 2618543495.0;
		case 992:
			return 2629004848.0;
		case 993:
			return 2639497542.0;
		case 994:
			return 2650021640.0;
		case 995:
			return 2660577205.0;
		case 996:
			return 2671164300.0;
		case 997:
			return 2681782988.0;
		// The step from level 997 to 998 is 10649344 (2692433332 - 2681782988), and the step from
		// 998 to 999 is 10682063. Those are the last two steps before the default branch takes
		// over with a fixed step.
		case 998:
			return 2692433332.0;
		// Level 999 is the last explicit case, 2703115395. The default branch starts from this
		// same literal. If this case is changed without the default, level 1000 is computed from
		// the old figure and no longer follows level 999.
		case 999:
			return 2703115395.0;
		// Reached by every level above 999 and by every negative level, since neither has a case
		// label. The result rises by a flat 11000000 per level beyond 999 instead of following a
		// curve. Level 1000 gives 2714115395, and level 1100 gives 2703115395 + 101 * 11000000 =
		// 3814115395.
		default:
			// interval counts the levels past 999: 1 for level 1000 and 2 for level 1001. A
			// negative level gives an interval below -999, for example -1000 for level -1, and the
			// sum then falls far below zero: 2703115395 - 11000000000 = -8296884605.
			int interval = level - 999;
			// Starts from the same constant as case 999, so the first default level continues from
			// level 999's value. The two literals are kept equal only by hand.
			double ret = 2703115395.0;
			// The literal 11000000.0 is a double, so interval is converted before the
			// multiplication and the product is formed in double arithmetic. An int product would
			// pass int.MaxValue once interval reached 196, since 2147483647 / 11000000 is about
			// 195.2.
			ret += 11000000.0 * interval;
			return ret;
		}
	}

	/// <summary>
	/// Delegates all level handling, including cases, default and negatives, to the one-argument
	/// GetGold below and then multiplies by rate. Level 100 at rate 0.5 gives 139800 * 0.5 = 69900.
	/// Level 1 at rate 0.125 gives 12.5, so results need not be whole numbers, unlike the values
	/// from the switch.
	/// </summary>
	public static double GetGold(int level, double rate){
		// The multiplication comes after the lookup and nothing is rounded. A rate of 1 returns
		// exactly GetGold(level), a negative rate flips the sign, and level 0 gives 0 at any
		// finite rate because its entry is 0.0.
		return GetGold (level) * rate;
	}

	/// <summary>
	/// Returns a level's value by the same scheme as GetExp, an exact-match switch for 0 to 999 and
	/// a linear default beyond, but with its own constants. The values stay far smaller: at level
	/// 999 this returns 12624700 against GetExp's 2703115395. Within runs of four levels the step
	/// stays fixed (see level 5).
	/// </summary>
	public static double GetGold(int level){
		// Levels 0 through 999 match a case, and anything above 999 or negative goes to default.
		// Every case returns directly, so none runs into the next.
		switch (level) {
		// Level 0 returns 0.0, as in GetExp, so GetGold(0, rate) is 0 for any finite rate.
		case 0:
			return 0.0 ;
		// GetGold(1) is 100 while GetExp(1) is 0, so the two methods differ from the first level
		// onward.
		case 1:
			return 100.0 ;
		// The first steps are uneven: +100 into level 1, +100 into level 2, then +200 into both
		// level 3 (400) and level 4 (600). The regular runs of four begin only at level 5.
		case 2:
			return 200.0 ;
		case 3:
			return 400.0 ;
		case 4:
			return 600.0 ;
		// From level 5 the steps come in runs of four equal increments. Levels 5 to 8 each add 300
		// (900, 1200, 1500, 1800), levels 9 to 12 add 400 and levels 13 to 16 add 500. In the rows
		// checked, each run adds 100 more per level than the run before, so the values rise in a
		// straight line within a run and bend only where one run meets the next.
		case 5:
			return 900.0 ;
		case 6:
			return 1200.0 ;
		case 7:
			return 1500.0 ;
		case 8:
			return 1800.0 ;
		// Level 9 opens the +400 run: 1800 at level 8 plus 400 gives 2200, then 2600, 3000 and
		// 3400 for levels 10 to 12. Editing one entry inside a run breaks the equal spacing on
		// both sides of it.
		case 9:
			return 2200.0 ;
		case 10:
			return 2600.0 ;
		case 11:
			return 3000.0 ;
		case 12:
			return 3400.0 ;
		// Level 13 opens the +500 run: 3400 + 500 = 3900, then 4400, 4900 and 5400. Level 17
		// starts the +600 run at 6000.
		case 13:
			return 3900.0 ;
		case 14:
			return 4400.0 ;
		case 15:
			return 4900.0 ;
		case 16:
			return 5400.0 ;
		case 17:
			return 6000.0 ;
		case 18:
			return 6600.0 ;
		case 19:
			return 7200.0 ;
		case 20:
			return 7800.0 ;
		case 21:
			return 8500.0 ;
		case 22:
			return 9200.0 ;
		case 23:
			return 9900.0 ;
		case 24:
			return 10600.0 ;
		case 25:
			return 11400.0 ;
		case 26:
			return 12200.0 ;
		case 27:
			return 13000.0 ;
		case 28:
			return 13800.0 ;
		case 29:
			return 14700.0 ;
		case 30:
			return 15600.0 ;
		case 31:
			return 16500.0 ;
		case 32:
			return 17400.0 ;
		case 33:
			return 18400.0 ;
		case 34:
			return 19400.0 ;
		case 35:
			return 20400.0 ;
		case 36:
			return 21400.0 ;
		case 37:
			return 22500.0 ;
		case 38:
			return 23600.0 ;
		case 39:
			return 24700.0 ;
		case 40:
			return 25800.0 ;
		case 41:
			return 27000.0 ;
		case 42:
			return 28200.0 ;
		case 43:
			return 29400.0 ;
		case 44:
			return 30600.0 ;
		case 45:
			return 31900.0 ;
		case 46:
			return 33200.0 ;
		case 47:
			return 34500.0 ;
		case 48:
			return 35800.0 ;
		case 49:
			return 37200.0 ;
		case 50:
			return 38600.0 ;
		case 51:
			return 40000.0 ;
		case 52:
			return 41400.0 ;
		case 53:
			return 42900.0 ;
		case 54:
			return 44400.0 ;
		case 55:
			return 45900.0 ;
		case 56:
			return 47400.0 ;
		case 57:
			return 49000.0 ;
		case 58:
			return 50600.0 ;
		case 59:
			return 52200.0 ;
		case 60:
			return 53800.0 ;
		case 61:
			return 55500.0 ;
		case 62:
			return 57200.0 ;
		case 63:
			return 58900.0 ;
		case 64:
			return 60600.0 ;
		case 65:
			return 62400.0 ;
		case 66:
			return 64200.0 ;
		case 67:
			return 66000.0 ;
		case 68:
			return 67800.0 ;
		case 69:
			return 69700.0 ;
		case 70:
			return 71600.0 ;
		case 71:
			return 73500.0 ;
		case 72:
			return 75400.0 ;
		case 73:
			return 77400.0 ;
		case 74:
			return 79400.0 ;
		case 75:
			return 81400.0 ;
		case 76:
			return 83400.0 ;
		case 77:
			return 85500.0 ;
		case 78:
			return 87600.0 ;
		case 79:
			return 89700.0 ;
		case 80:
			return 91800.0 ;
		case 81:
			return 94000.0 ;
		case 82:
			return 96200.0 ;
		case 83:
			return 98400.0 ;
		case 84:
			return 100600.0 ;
		case 85:
			return 102900.0 ;
		case 86:
			return 105200.0 ;
		case 87:
			return 107500.0 ;
		case 88:
			return 109800.0 ;
		case 89:
			return 112200.0 ;
		case 90:
			return 114600.0 ;
		case 91:
			return 117000.0 ;
		case 92:
			return 119400.0 ;
		case 93:
			return 121900.0 ;
		case 94:
			return 124400.0 ;
		case 95:
			return 126900.0 ;
		case 96:
			return 129400.0 ;
		case 97:
			return 132000.0 ;
		case 98:
			return 134600.0 ;
		case 99:
			return 137200.0 ;
		// GetGold(100) is 139800, which is 2600 above level 99. Level 101 starts a +2700 run
		// (142500, 145200, 147900, 150600), and level 105 starts +2800 (153400). In the rows
		// checked, the run for levels 4k+1 to 4k+4 uses a step of 100 * (k + 2). For example, k =
		// 25 gives 2700 for levels 101 to 104.
		case 100:
			return 139800.0 ;
		case 101:
			return 142500.0 ;
		case 102:
			return 145200.0 ;
		case 103:
			return 147900.0 ;
		case 104:
			return 150600.0 ;
		case 105:
			return 153400.0 ;
		case 106:
			return 156200.0 ;
		case 107:
			return 159000.0 ;
		case 108:
			return 161800.0 ;
		case 109:
			return 164700.0 ;
		case 110:
			return 167600.0 ;
		case 111:
			return 170500.0 ;
		case 112:
			return 173400.0 ;
		case 113:
			return 176400.0 ;
		case 114:
			return 179400.0 ;
		case 115:
			return 182400.0 ;
		case 116:
			return 185400.0 ;
		case 117:
			return 188500.0 ;
		case 118:
			return 191600.0 ;
		case 119:
			return 194700.0 ;
		case 120:
			return 197800.0 ;
		case 121:
			return 201000.0 ;
		case 122:
			return 204200.0 ;
		case 123:
			return 207400.0 ;
		case 124:
			return 210600.0 ;
		case 125:
			return 213900.0 ;
		case 126:
			return 217200.0 ;
		case 127:
			return 220500.0 ;
		case 128:
			return 223800.0 ;
		case 129:
			return 227200.0 ;
		case 130:
			return 230600.0 ;
		case 131:
			return 234000.0 ;
		case 132:
			return 237400.0 ;
		case 133:
			return 240900.0 ;
		case 134:
			return 244400.0 ;
		case 135:
			return 247900.0 ;
		case 136:
			return 251400.0 ;
		case 137:
			return 255000.0 ;
		case 138:
			return 258600.0 ;
		case 139:
			return 262200.0 ;
		case 140:
			return 265800.0 ;
		case 141:
			return 269500.0 ;
		case 142:
			return 273200.0 ;
		case 143:
			return 276900.0 ;
		case 144:
			return 280600.0 ;
		case 145:
			return 284400.0 ;
		case 146:
			return 288200.0 ;
		case 147:
			return 292000.0 ;
		case 148:
			return 295800.0 ;
		case 149:
			return 299700.0 ;
		case 150:
			return 303600.0 ;
		case 151:
			return 307500.0 ;
		case 152:
			return 311400.0 ;
		case 153:
			return 315400.0 ;
		case 154:
			return 319400.0 ;
		case 155:
			return 323400.0 ;
		case 156:
			return 327400.0 ;
		case 157:
			return 331500.0 ;
		case 158:
			return 335600.0 ;
		case 159:
			return 339700.0 ;
		case 160:
			return 343800.0 ;
		case 161:
			return 348000.0 ;
		case 162:
			return 352200.0 ;
		case 163:
			return 356400.0 ;
		case 164:
			return 360600.0 ;
		case 165:
			return 364900.0 ;
		case 166:
			return 369200.0 ;
		case 167:
			return 373500.0 ;
		case 168:
			return 377800.0 ;
		case 169:
			return 382200.0 ;
		case 170:
			return 386600.0 ;
		case 171:
			return 391000.0 ;
		case 172:
			return 395400.0 ;
		case 173:
			return 399900.0 ;
		case 174:
			return 404400.0 ;
		case 175:
			return 408900.0 ;
		case 176:
			return 413400.0 ;
		case 177:
			return 418000.0 ;
		case 178:
			return 422600.0 ;
		case 179:
			return 427200.0 ;
		case 180:
			return 431800.0 ;
		case 181:
			return 436500.0 ;
		case 182:
			return 441200.0 ;
		case 183:
			return 445900.0 ;
		case 184:
			return 450600.0 ;
		case 185:
			return 455400.0 ;
		case 186:
			return 460200.0 ;
		case 187:
			return 465000.0 ;
		case 188:
			return 469800.0 ;
		case 189:
			return 474700.0 ;
		case 190:
			return 479600.0 ;
		case 191:
			return 484500.0 ;
		case 192:
			return 489400.0 ;
		case 193:
			return 494400.0 ;
		case 194:
			return 499400.0 ;
		case 195:
			return 504400.0 ;
		case 196:
			return 509400.0 ;
		case 197:
			return 514500.0 ;
		case 198:
			return 519600.0 ;
		case 199:
			return 524700.0 ;
		case 200:
			return 529800.0 ;
		case 201:
			return 535000.0 ;
		case 202:
			return 540200.0 ;
		case 203:
			return 545400.0 ;
		case 204:
			return 550600.0 ;
		case 205:
			return 555900.0 ;
		case 206:
			return 561200.0 ;
		case 207:
			return 566500.0 ;
		case 208:
			return 571800.0 ;
		case 209:
			return 577200.0 ;
		case 210:
			return 582600.0 ;
		case 211:
			return 588000.0 ;
		case 212:
			return 593400.0 ;
		case 213:
			return 598900.0 ;
		case 214:
			return 604400.0 ;
		case 215:
			return 609900.0 ;
		case 216:
			return 615400.0 ;
		case 217:
			return 621000.0 ;
		case 218:
			return 626600.0 ;
		case 219:
			return 632200.0 ;
		case 220:
			return 637800.0 ;
		case 221:
			return 643500.0 ;
		case 222:
			return 649200.0 ;
		case 223:
			return 654900.0 ;
		case 224:
			return 660600.0 ;
		case 225:
			return 666400.0 ;
		case 226:
			return 672200.0 ;
		case 227:
			return 678000.0 ;
		case 228:
			return 683800.0 ;
		case 229:
			return 689700.0 ;
		case 230:
			return 695600.0 ;
		case 231:
			return 701500.0 ;
		case 232:
			return 707400.0 ;
		case 233:
			return 713400.0 ;
		case 234:
			return 719400.0 ;
		case 235:
			return 725400.0 ;
		case 236:
			return 731400.0 ;
		case 237:
			return 737500.0 ;
		case 238:
			return 743600.0 ;
		case 239:
			return 749700.0 ;
		case 240:
			return 755800.0 ;
		case 241:
			return 762000.0 ;
		case 242:
			return 768200.0 ;
		case 243:
			return 774400.0 ;
		case 244:
			return 780600.0 ;
		case 245:
			return 786900.0 ;
		case 246:
			return 793200.0 ;
		case 247:
			return 799500.0 ;
		case 248:
			return 805800.0 ;
		case 249:
			return 812200.0 ;
		case 250:
			return 818600.0 ;
		case 251:
			return 825000.0 ;
		case 252:
			return 831400.0 ;
		case 253:
			return 837900.0 ;
		case 254:
			return 844400.0 ;
		case 255:
			return 850900.0 ;
		case 256:
			return 857400.0 ;
		case 257:
			return 864000.0 ;
		case 258:
			return 870600.0 ;
		case 259:
			return 877200.0 ;
		case 260:
			return 883800.0 ;
		case 261:
			return 890500.0 ;
		case 262:
			return 897200.0 ;
		case 263:
			return 903900.0 ;
		case 264:
			return 910600.0 ;
		case 265:
			return 917400.0 ;
		case 266:
			return 924200.0 ;
		case 267:
			return 931000.0 ;
		case 268:
			return 937800.0 ;
		case 269:
			return 944700.0 ;
		case 270:
			return 951600.0 ;
		case 271:
			return 958500.0 ;
		case 272:
			return 965400.0 ;
		case 273:
			return 972400.0 ;
		case 274:
			return 979400.0 ;
		case 275:
			return 986400.0 ;
		case 276:
			return 993400.0 ;
		// GetGold first passes one million here: 993400 at level 276 plus the run step 7100 gives
		// 1000500. Level 277 is 4 * 69 + 1, so k = 69 and the step is 100 * 71.
		case 277:
			return 1000500.0 ;
		case 278:
			return 1007600.0 ;
		case 279:
			return 1014700.0 ;
		case 280:
			return 1021800.0 ;
		case 281:
			return 1029000.0 ;
		case 282:
			return 1036200.0 ;
		case 283:
			return 1043400.0 ;
		case 284:
			return 1050600.0 ;
		case 285:
			return 1057900.0 ;
		case 286:
			return 1065200.0 ;
		case 287:
			return 1072500.0 ;
		case 288:
			return 1079800.0 ;
		case 289:
			return 1087200.0 ;
		case 290:
			return 1094600.0 ;
		case 291:
			return 1102000.0 ;
		case 292:
			return 1109400.0 ;
		case 293:
			return 1116900.0 ;
		case 294:
			return 1124400.0 ;
		case 295:
			return 1131900.0 ;
		case 296:
			return 1139400.0 ;
		case 297:
			return 1147000.0 ;
		case 298:
			return 1154600.0 ;
		case 299:
			return 1162200.0 ;
		case 300:
			return 1169800.0 ;
		case 301:
			return 1177500.0 ;
		case 302:
			return 1185200.0 ;
		case 303:
			return 1192900.0 ;
		case 304:
			return 1200600.0 ;
		case 305:
			return 1208400.0 ;
		case 306:
			return 1216200.0 ;
		case 307:
			return 1224000.0 ;
		case 308:
			return 1231800.0 ;
		case 309:
			return 1239700.0 ;
		case 310:
			return 1247600.0 ;
		case 311:
			return 1255500.0 ;
		case 312:
			return 1263400.0 ;
		case 313:
			return 1271400.0 ;
		case 314:
			return 1279400.0 ;
		case 315:
			return 1287400.0 ;
		case 316:
			return 1295400.0 ;
		case 317:
			return 1303500.0 ;
		case 318:
			return 1311600.0 ;
		case 319:
			return 1319700.0 ;
		case 320:
			return 1327800.0 ;
		case 321:
			return 1336000.0 ;
		case 322:
			return 1344200.0 ;
		case 323:
			return 1352400.0 ;
		case 324:
			return 1360600.0 ;
		case 325:
			return 1368900.0 ;
		case 326:
			return 1377200.0 ;
		case 327:
			return 1385500.0 ;
		case 328:
			return 1393800.0 ;
		case 329:
			return 1402200.0 ;
		case 330:
			return 1410600.0 ;
		case 331:
			return 1419000.0 ;
		case 332:
			return 1427400.0 ;
		case 333:
			return 1435900.0 ;
		case 334:
			return 1444400.0 ;
		case 335:
			return 1452900.0 ;
		case 336:
			return 1461400.0 ;
		case 337:
			return 1470000.0 ;
		case 338:
			return 1478600.0 ;
		case 339:
			return 1487200.0 ;
		case 340:
			return 1495800.0 ;
		case 341:
			return 1504500.0 ;
		case 342:
			return 1513200.0 ;
		case 343:
			return 1521900.0 ;
		case 344:
			return 1530600.0 ;
		case 345:
			return 1539400.0 ;
		case 346:
			return 1548200.0 ;
		case 347:
			return 1557000.0 ;
		case 348:
			return 1565800.0 ;
		case 349:
			return 1574700.0 ;
		case 350:
			return 1583600.0 ;
		case 351:
			return 1592500.0 ;
		case 352:
			return 1601400.0 ;
		case 353:
			return 1610400.0 ;
		case 354:
			return 1619400.0 ;
		case 355:
			return 1628400.0 ;
		case 356:
			return 1637400.0 ;
		case 357:
			return 1646500.0 ;
		case 358:
			return 1655600.0 ;
		case 359:
			return 1664700.0 ;
		case 360:
			return 1673800.0 ;
		case 361:
			return 1683000.0 ;
		case 362:
			return 1692200.0 ;
		case 363:
			return 1701400.0 ;
		case 364:
			return 1710600.0 ;
		case 365:
			return 1719900.0 ;
		case 366:
			return 1729200.0 ;
		case 367:
			return 1738500.0 ;
		case 368:
			return 1747800.0 ;
		case 369:
			return 1757200.0 ;
		case 370:
			return 1766600.0 ;
		case 371:
			return 1776000.0 ;
		case 372:
			return 1785400.0 ;
		case 373:
			return 1794900.0 ;
		case 374:
			return 1804400.0 ;
		case 375:
			return 1813900.0 ;
		case 376:
			return 1823400.0 ;
		case 377:
			return 1833000.0 ;
		case 378:
			return 1842600.0 ;
		case 379:
			return 1852200.0 ;
		case 380:
			return 1861800.0 ;
		case 381:
			return 1871500.0 ;
		case 382:
			return 1881200.0 ;
		case 383:
			return 1890900.0 ;
		case 384:
			return 1900600.0 ;
		case 385:
			return 1910400.0 ;
		case 386:
			return 1920200.0 ;
		case 387:
			return 1930000.0 ;
		case 388:
			return 1939800.0 ;
		case 389:
			return 1949700.0 ;
		case 390:
			return 1959600.0 ;
		case 391:
			return 1969500.0 ;
		case 392:
			return 1979400.0 ;
		case 393:
			return 1989400.0 ;
		case 394:
			return 1999400.0 ;
		case 395:
			return 2009400.0 ;
		case 396:
			return 2019400.0 ;
		case 397:
			return 2029500.0 ;
		case 398:
			return 2039600.0 ;
		case 399:
			return 2049700.0 ;
		case 400:
			return 2059800.0 ;
		case 401:
			return 2070000.0 ;
		case 402:
			return 2080200.0 ;
		case 403:
			return 2090400.0 ;
		case 404:
			return 2100600.0 ;
		case 405:
			return 2110900.0 ;
		case 406:
			return 2121200.0 ;
		case 407:
			return 2131500.0 ;
		case 408:
			return 2141800.0 ;
		case 409:
			return 2152200.0 ;
		case 410:
			return 2162600.0 ;
		case 411:
			return 2173000.0 ;
		case 412:
			return 2183400.0 ;
		case 413:
			return 2193900.0 ;
		case 414:
			return 2204400.0 ;
		case 415:
			return 2214900.0 ;
		case 416:
			return 2225400.0 ;
		case 417:
			return 2236000.0 ;
		case 418:
			return 2246600.0 ;
		case 419:
			return 2257200.0 ;
		case 420:
			return 2267800.0 ;
		case 421:
			return 2278500.0 ;
		case 422:
			return 2289200.0 ;
		case 423:
			return 2299900.0 ;
		case 424:
			return 2310600.0 ;
		case 425:
			return 2321400.0 ;
		case 426:
			return 2332200.0 ;
		case 427:
			return 2343000.0 ;
		case 428:
			return 2353800.0 ;
		case 429:
			return 2364700.0 ;
		case 430:
			return 2375600.0 ;
		case 431:
			return 2386500.0 ;
		case 432:
			return 2397400.0 ;
		case 433:
			return 2408400.0 ;
		case 434:
			return 2419400.0 ;
		case 435:
			return 2430400.0 ;
		case 436:
			return 2441400.0 ;
		case 437:
			return 2452500.0 ;
		case 438:
			return 2463600.0 ;
		case 439:
			return 2474700.0 ;
		case 440:
			return 2485800.0 ;
		case 441:
			return 2497000.0 ;
		case 442:
			return 2508200.0 ;
		case 443:
			return 2519400.0 ;
		case 444:
			return 2530600.0 ;
		case 445:
			return 2541900.0 ;
		case 446:
			return 2553200.0 ;
		case 447:
			return 2564500.0 ;
		case 448:
			return 2575800.0 ;
		case 449:
			return 2587200.0 ;
		case 450:
			return 2598600.0 ;
		case 451:
			return 2610000.0 ;
		case 452:
			return 2621400.0 ;
		case 453:
			return 2632900.0 ;
		case 454:
			return 2644400.0 ;
		case 455:
			return 2655900.0 ;
		case 456:
			return 2667400.0 ;
		case 457:
			return 2679000.0 ;
		case 458:
			return 2690600.0 ;
		case 459:
			return 2702200.0 ;
		case 460:
			return 2713800.0 ;
		case 461:
			return 2725500.0 ;
		case 462:
			return 2737200.0 ;
		case 463:
			return 2748900.0 ;
		case 464:
			return 2760600.0 ;
		case 465:
			return 2772400.0 ;
		case 466:
			return 2784200.0 ;
		case 467:
			return 2796000.0 ;
		case 468:
			return 2807800.0 ;
		case 469:
			return 2819700.0 ;
		case 470:
			return 2831600.0 ;
		case 471:
			return 2843500.0 ;
		case 472:
			return 2855400.0 ;
		case 473:
			return 2867400.0 ;
		case 474:
			return 2879400.0 ;
		case 475:
			return 2891400.0 ;
		case 476:
			return 2903400.0 ;
		case 477:
			return 2915500.0 ;
		case 478:
			return 2927600.0 ;
		case 479:
			return 2939700.0 ;
		case 480:
			return 2951800.0 ;
		case 481:
			return 2964000.0 ;
		case 482:
			return 2976200.0 ;
		case 483:
			return 2988400.0 ;
		case 484:
			return 3000600.0 ;
		case 485:
			return 3012900.0 ;
		case 486:
			return 3025200.0 ;
		case 487:
			return 3037500.0 ;
		case 488:
			return 3049800.0 ;
		case 489:
			return 3062200.0 ;
		case 490:
			return 3074600.0 ;
		case 491:
			return 3087000.0 ;
		case 492:
			return 3099400.0 ;
		case 493:
			return 3111900.0 ;
		case 494:
			return 3124400.0 ;
		case 495:
			return 3136900.0 ;
		case 496:
			return 3149400.0 ;
		case 497:
			return 3162000.0 ;
		case 498:
			return 3174600.0 ;
		case 499:
			return 3187200.0 ;
		// GetGold(500) is 3199800, the last entry of a +12600 run (levels 497 to 500: 3162000,
		// 3174600, 3187200, 3199800). Level 501 moves to a step of 12700 (3212500).
		case 500:
			return 3199800.0 ;
		case 501:
			return 3212500.0 ;
		case 502:
			return 3225200.0 ;
		case 503:
			return 3237900.0 ;
		case 504:
			return 3250600.0 ;
		case 505:
			return 3263400.0 ;
		case 506:
			return 3276200.0 ;
		case 507:
			return 3289000.0 ;
		case 508:
			return 3301800.0 ;
		case 509:
			return 3314700.0 ;
		case 510:
			return 3327600.0 ;
		case 511:
			return 3340500.0 ;
		case 512:
			return 3353400.0 ;
		case 513:
			return 3366400.0 ;
		case 514:
			return 3379400.0 ;
		case 515:
			return 3392400.0 ;
		case 516:
			return 3405400.0 ;
		case 517:
			return 3418500.0 ;
		case 518:
			return 3431600.0 ;
		case 519:
			return 3444700.0 ;
		case 520:
			return 3457800.0 ;
		case 521:
			return 3471000.0 ;
		case 522:
			return 3484200.0 ;
		case 523:
			return 3497400.0 ;
		case 524:
			return 3510600.0 ;
		case 525:
			return 3523900.0 ;
		case 526:
			return 3537200.0 ;
		case 527:
			return 3550500.0 ;
		case 528:
			return 3563800.0 ;
		case 529:
			return 3577200.0 ;
		case 530:
			return 3590600.0 ;
		case 531:
			return 3604000.0 ;
		case 532:
			return 3617400.0 ;
		case 533:
			return 3630900.0 ;
		case 534:
			return 3644400.0 ;
		case 535:
			return 3657900.0 ;
		case 536:
			return 3671400.0 ;
		case 537:
			return 3685000.0 ;
		case 538:
			return 3698600.0 ;
		case 539:
			return 3712200.0 ;
		case 540:
			return 3725800.0 ;
		case 541:
			return 3739500.0 ;
		case 542:
			return 3753200.0 ;
		case 543:
			return 3766900.0 ;
		case 544:
			return 3780600.0 ;
		case 545:
			return 3794400.0 ;
		case 546:
			return 3808200.0 ;
		case 547:
			return 3822000.0 ;
		case 548:
			return 3835800.0 ;
		case 549:
			return 3849700.0 ;
		case 550:
			return 3863600.0 ;
		case 551:
			return 3877500.0 ;
		case 552:
			return 3891400.0 ;
		case 553:
			return 3905400.0 ;
		case 554:
			return 3919400.0 ;
		case 555:
			return 3933400.0 ;
		case 556:
			return 3947400.0 ;
		case 557:
			return 3961500.0 ;
		case 558:
			return 3975600.0 ;
		case 559:
			return 3989700.0 ;
		case 560:
			return 4003800.0 ;
		case 561:
			return 4018000.0 ;
		case 562:
			return 4032200.0 ;
		case 563:
			return 4046400.0 ;
		case 564:
			return 4060600.0 ;
		case 565:
			return 4074900.0 ;
		case 566:
			return 4089200.0 ;
		case 567:
			return 4103500.0 ;
		case 568:
			return 4117800.0 ;
		case 569:
			return 4132200.0 ;
		case 570:
			return 4146600.0 ;
		case 571:
			return 4161000.0 ;
		case 572:
			return 4175400.0 ;
		case 573:
			return 4189900.0 ;
		case 574:
			return 4204400.0 ;
		case 575:
			return 4218900.0 ;
		case 576:
			return 4233400.0 ;
		case 577:
			return 4248000.0 ;
		case 578:
			return 4262600.0 ;
		case 579:
			return 4277200.0 ;
		case 580:
			return 4291800.0 ;
		case 581:
			return 4306500.0 ;
		case 582:
			return 4321200.0 ;
		case 583:
			return 4335900.0 ;
		case 584:
			return 4350600.0 ;
		case 585:
			return 4365400.0 ;
		case 586:
			return 4380200.0 ;
		case 587:
			return 4395000.0 ;
		case 588:
			return 4409800.0 ;
		case 589:
			return 4424700.0 ;
		case 590:
			return 4439600.0 ;
		case 591:
			return 4454500.0 ;
		case 592:
			return 4469400.0 ;
		case 593:
			return 4484400.0 ;
		case 594:
			return 4499400.0 ;
		case 595:
			return 4514400.0 ;
		case 596:
			return 4529400.0 ;
		case 597:
			return 4544500.0 ;
		case 598:
			return 4559600.0 ;
		case 599:
			return 4574700.0 ;
		case 600:
			return 4589800.0 ;
		case 601:
			return 4605000.0 ;
		case 602:
			return 4620200.0 ;
		case 603:
			return 4635400.0 ;
		case 604:
			return 4650600.0 ;
		case 605:
			return 4665900.0 ;
		case 606:
			return 4681200.0 ;
		case 607:
			return 4696500.0 ;
		case 608:
			return 4711800.0 ;
		case 609:
			return 4727200.0 ;
		case 610:
			return 4742600.0 ;
		case 611:
			return 4758000.0 ;
		case 612:
			return 4773400.0 ;
		case 613:
			return 4788900.0 ;
		case 614:
			return 4804400.0 ;
		case 615:
			return 4819900.0 ;
		case 616:
			return 4835400.0 ;
		case 617:
			return 4851000.0 ;
		case 618:
			return 4866600.0 ;
		case 619:
			return 4882200.0 ;
		case 620:
			return 4897800.0 ;
		case 621:
			return 4913500.0 ;
		case 622:
			return 4929200.0 ;
		case 623:
			return 4944900.0 ;
		case 624:
			return 4960600.0 ;
		case 625:
			return 4976400.0 ;
		case 626:
			return 4992200.0 ;
		case 627:
			return 5008000.0 ;
		case 628:
			return 5023800.0 ;
		case 629:
			return 5039700.0 ;
		case 630:
			return 5055600.0 ;
		case 631:
			return 5071500.0 ;
		case 632:
			return 5087400.0 ;
		case 633:
			return 5103400.0 ;
		case 634:
			return 5119400.0 ;
		case 635:
			return 5135400.0 ;
		case 636:
			return 5151400.0 ;
		case 637:
			return 5167500.0 ;
		case 638:
			return 5183600.0 ;
		case 639:
			return 5199700.0 ;
		case 640:
			return 5215800.0 ;
		case 641:
			return 5232000.0 ;
		case 642:
			return 5248200.0 ;
		case 643:
			return 5264400.0 ;
		case 644:
			return 5280600.0 ;
		case 645:
			return 5296900.0 ;
		case 646:
			return 5313200.0 ;
		case 647:
			return 5329500.0 ;
		case 648:
			return 5345800.0 ;
		case 649:
			return 5362200.0 ;
		case 650:
			return 5378600.0 ;
		case 651:
			return 5395000.0 ;
		case 652:
			return 5411400.0 ;
		case 653:
			return 5427900.0 ;
		case 654:
			return 5444400.0 ;
		case 655:
			return 5460900.0 ;
		case 656:
			return 5477400.0 ;
		case 657:
			return 5494000.0 ;
		case 658:
			return 5510600.0 ;
		case 659:
			return 5527200.0 ;
		case 660:
			return 5543800.0 ;
		case 661:
			return 5560500.0 ;
		case 662:
			return 5577200.0 ;
		case 663:
			return 5593900.0 ;
		case 664:
			return 5610600.0 ;
		case 665:
			return 5627400.0 ;
		case 666:
			return 5644200.0 ;
		case 667:
			return 5661000.0 ;
		case 668:
			return 5677800.0 ;
		case 669:
			return 5694700.0 ;
		case 670:
			return 5711600.0 ;
		case 671:
			return 5728500.0 ;
		case 672:
			return 5745400.0 ;
		case 673:
			return 5762400.0 ;
		case 674:
			return 5779400.0 ;
		case 675:
			return 5796400.0 ;
		case 676:
			return 5813400.0 ;
		case 677:
			return 5830500.0 ;
		case 678:
			return 5847600.0 ;
		case 679:
			return 5864700.0 ;
		case 680:
			return 5881800.0 ;
		case 681:
			return 5899000.0 ;
		case 682:
			return 5916200.0 ;
		case 683:
			return 5933400.0 ;
		case 684:
			return 5950600.0 ;
		case 685:
			return 5967900.0 ;
		case 686:
			return 5985200.0 ;
		case 687:
			return 6002500.0 ;
		case 688:
			return 6019800.0 ;
		case 689:
			return 6037200.0 ;
		case 690:
			return 6054600.0 ;
		case 691:
			return 6072000.0 ;
		case 692:
			return 6089400.0 ;
		case 693:
			return 6106900.0 ;
		case 694:
			return 6124400.0 ;
		case 695:
			return 6141900.0 ;
		case 696:
			return 6159400.0 ;
		case 697:
			return 6177000.0 ;
		case 698:
			return 6194600.0 ;
		case 699:
			return 6212200.0 ;
		case 700:
			return 6229800.0 ;
		case 701:
			return 6247500.0 ;
		case 702:
			return 6265200.0 ;
		case 703:
			return 6282900.0 ;
		case 704:
			return 6300600.0 ;
		case 705:
			return 6318400.0 ;
		case 706:
			return 6336200.0 ;
		case 707:
			return 6354000.0 ;
		case 708:
			return 6371800.0 ;
		case 709:
			return 6389700.0 ;
		case 710:
			return 6407600.0 ;
		case 711:
			return 6425500.0 ;
		case 712:
			return 6443400.0 ;
		case 713:
			return 6461400.0 ;
		case 714:
			return 6479400.0 ;
		case 715:
			return 6497400.0 ;
		case 716:
			return 6515400.0 ;
		case 717:
			return 6533500.0 ;
		case 718:
			return 6551600.0 ;
		case 719:
			return 6569700.0 ;
		case 720:
			return 6587800.0 ;
		case 721:
			return 6606000.0 ;
		case 722:
			return 6624200.0 ;
		case 723:
			return 6642400.0 ;
		case 724:
			return 6660600.0 ;
		case 725:
			return 6678900.0 ;
		case 726:
			return 6697200.0 ;
		case 727:
			return 6715500.0 ;
		case 728:
			return 6733800.0 ;
		case 729:
			return 6752200.0 ;
		case 730:
			return 6770600.0 ;
		case 731:
			return 6789000.0 ;
		case 732:
			return 6807400.0 ;
		case 733:
			return 6825900.0 ;
		case 734:
			return 6844400.0 ;
		case 735:
			return 6862900.0 ;
		case 736:
			return 6881400.0 ;
		case 737:
			return 6900000.0 ;
		case 738:
			return 6918600.0 ;
		case 739:
			return 6937200.0 ;
		case 740:
			return 6955800.0 ;
		case 741:
			return 6974500.0 ;
		case 742:
			return 6993200.0 ;
		case 743:
			return 7011900.0 ;
		case 744:
			return 7030600.0 ;
		case 745:
			return 7049400.0 ;
		case 746:
			return 7068200.0 ;
		case 747:
			return 7087000.0 ;
		case 748:
			return 7105800.0 ;
		case 749:
			return 7124700.0 ;
		case 750:
			return 7143600.0 ;
		case 751:
			return 7162500.0 ;
		case 752:
			return 7181400.0 ;
		case 753:
			return 7200400.0 ;
		case 754:
			return 7219400.0 ;
		case 755:
			return 7238400.0 ;
		case 756:
			return 7257400.0 ;
		case 757:
			return 7276500.0 ;
		case 758:
			return 7295600.0 ;
		case 759:
			return 7314700.0 ;
		case 760:
			return 7333800.0 ;
		case 761:
			return 7353000.0 ;
		case 762:
			return 7372200.0 ;
		case 763:
			return 7391400.0 ;
		case 764:
			return 7410600.0 ;
		case 765:
			return 7429900.0 ;
		case 766:
			return 7449200.0 ;
		case 767:
			return 7468500.0 ;
		case 768:
			return 7487800.0 ;
		case 769:
			return 7507200.0 ;
		case 770:
			return 7526600.0 ;
		case 771:
			return 7546000.0 ;
		case 772:
			return 7565400.0 ;
		case 773:
			return 7584900.0 ;
		case 774:
			return 7604400.0 ;
		case 775:
			return 7623900.0 ;
		case 776:
			return 7643400.0 ;
		case 777:
			return 7663000.0 ;
		case 778:
			return 7682600.0 ;
		case 779:
			return 7702200.0 ;
		case 780:
			return 7721800.0 ;
		case 781:
			return 7741500.0 ;
		case 782:
			return 7761200.0 ;
		case 783:
			return 7780900.0 ;
		case 784:
			return 7800600.0 ;
		case 785:
			return 7820400.0 ;
		case 786:
			return 7840200.0 ;
		case 787:
			return 7860000.0 ;
		case 788:
			return 7879800.0 ;
		case 789:
			return 7899700.0 ;
		case 790:
			return 7919600.0 ;
		case 791:
			return 7939500.0 ;
		case 792:
			return 7959400.0 ;
		case 793:
			return 7979400.0 ;
		case 794:
			return 7999400.0 ;
		case 795:
			return 8019400.0 ;
		case 796:
			return 8039400.0 ;
		case 797:
			return 8059500.0 ;
		case 798:
			return 8079600.0 ;
		case 799:
			return 8099700.0 ;
		case 800:
			return 8119800.0 ;
		case 801:
			return 8140000.0 ;
		case 802:
			return 8160200.0 ;
		case 803:
			return 8180400.0 ;
		case 804:
			return 8200600.0 ;
		case 805:
			return 8220900.0 ;
		case 806:
			return 8241200.0 ;
		case 807:
			return 8261500.0 ;
		case 808:
			return 8281800.0 ;
		case 809:
			return 8302200.0 ;
		case 810:
			return 8322600.0 ;
		case 811:
			return 8343000.0 ;
		case 812:
			return 8363400.0 ;
		case 813:
			return 8383900.0 ;
		case 814:
			return 8404400.0 ;
		case 815:
			return 8424900.0 ;
		case 816:
			return 8445400.0 ;
		case 817:
			return 8466000.0 ;
		case 818:
			return 8486600.0 ;
		case 819:
			return 8507200.0 ;
		case 820:
			return 8527800.0 ;
		case 821:
			return 8548500.0 ;
		case 822:
			return 8569200.0 ;
		case 823:
			return 8589900.0 ;
		case 824:
			return 8610600.0 ;
		case 825:
			return 8631400.0 ;
		case 826:
			return 8652200.0 ;
		case 827:
			return 8673000.0 ;
		case 828:
			return 8693800.0 ;
		case 829:
			return 8714700.0 ;
		case 830:
			return 8735600.0 ;
		case 831:
			return 8756500.0 ;
		case 832:
			return 8777400.0 ;
		case 833:
			return 8798400.0 ;
		case 834:
			return 8819400.0 ;
		case 835:
			return 8840400.0 ;
		case 836:
			return 8861400.0 ;
		case 837:
			return 8882500.0 ;
		case 838:
			return 8903600.0 ;
		case 839:
			return 8924700.0 ;
		case 840:
			return 8945800.0 ;
		case 841:
			return 8967000.0 ;
		case 842:
			return 8988200.0 ;
		case 843:
			return 9009400.0 ;
		case 844:
			return 9030600.0 ;
		case 845:
			return 9051900.0 ;
		case 846:
			return 9073200.0 ;
		case 847:
			return 9094500.0 ;
		case 848:
			return 9115800.0 ;
		case 849:
			return 9137200.0 ;
		case 850:
			return 9158600.0 ;
		case 851:
			return 9180000.0 ;
		case 852:
			return 9201400.0 ;
		case 853:
			return 9222900.0 ;
		case 854:
			return 9244400.0 ;
		case 855:
			return 9265900.0 ;
		case 856:
			return 9287400.0 ;
		case 857:
			return 9309000.0 ;
		case 858:
			return 9330600.0 ;
		case 859:
			return 9352200.0 ;
		case 860:
			return 9373800.0 ;
		case 861:
			return 9395500.0 ;
		case 862:
			return 9417200.0 ;
		case 863:
			return 9438900.0 ;
		case 864:
			return 9460600.0 ;
		case 865:
			return 9482400.0 ;
		case 866:
			return 9504200.0 ;
		case 867:
			return 9526000.0 ;
		case 868:
			return 9547800.0 ;
		case 869:
			return 9569700.0 ;
		case 870:
			return 9591600.0 ;
		case 871:
			return 9613500.0 ;
		case 872:
			return 9635400.0 ;
		case 873:
			return 9657400.0 ;
		case 874:
			return 9679400.0 ;
		case 875:
			return 9701400.0 ;
		case 876:
			return 9723400.0 ;
		case 877:
			return 9745500.0 ;
		case 878:
			return 9767600.0 ;
		case 879:
			return 9789700.0 ;
		case 880:
			return 9811800.0 ;
		case 881:
			return 9834000.0 ;
		case 882:
			return 9856200.0 ;
		case 883:
			return 9878400.0 ;
		case 884:
			return 9900600.0 ;
		case 885:
			return 9922900.0 ;
		case 886:
			return 9945200.0 ;
		case 887:
			return 9967500.0 ;
		case 888:
			return 9989800.0 ;
		// GetGold first passes ten million here: 9989800 at level 888 plus a step of 22400 gives
		// 10012200. Level 889 is 4 * 222 + 1, which gives 100 * 224.
		case 889:
			return 10012200.0 ;
		case 890:
			return 10034600.0 ;
		case 891:
			return 10057000.0 ;
		case 892:
			return 10079400.0 ;
		case 893:
			return 10101900.0 ;
		case 894:
			return 10124400.0 ;
		case 895:
			return 10146900.0 ;
		case 896:
			return 10169400.0 ;
		case 897:
			return 10192000.0 ;
		case 898:
			return 10214600.0 ;
		case 899:
			return 10237200.0 ;
		case 900:
			return 10259800.0 ;
		case 901:
			return 10282500.0 ;
		case 902:
			return 10305200.0 ;
		case 903:
			return 10327900.0 ;
		case 904:
			return 10350600.0 ;
		case 905:
			return 10373400.0 ;
		case 906:
			return 10396200.0 ;
		case 907:
			return 10419000.0 ;
		case 908:
			return 10441800.0 ;
		case 909:
			return 10464700.0 ;
		case 910:
			return 10487600.0 ;
		case 911:
			return 10510500.0 ;
		case 912:
			return 10533400.0 ;
		case 913:
			return 10556400.0 ;
		case 914:
			return 10579400.0 ;
		case 915:
			return 10602400.0 ;
		case 916:
			return 10625400.0 ;
		case 917:
			return 10648500.0 ;
		case 918:
			return 10671600.0 ;
		case 919:
			return 10694700.0 ;
		case 920:
			return 10717800.0 ;
		case 921:
			return 10741000.0 ;
		case 922:
			return 10764200.0 ;
		case 923:
			return 10787400.0 ;
		case 924:
			return 10810600.0 ;
		case 925:
			return 10833900.0 ;
		case 926:
			return 10857200.0 ;
		case 927:
			return 10880500.0 ;
		case 928:
			return 10903800.0 ;
		case 929:
			return 10927200.0 ;
		case 930:
			return 10950600.0 ;
		case 931:
			return 10974000.0 ;
		case 932:
			return 10997400.0 ;
		case 933:
			return 11020900.0 ;
		case 934:
			return 11044400.0 ;
		case 935:
			return 11067900.0 ;
		case 936:
			return 11091400.0 ;
		case 937:
			return 11115000.0 ;
		case 938:
			return 11138600.0 ;
		case 939:
			return 11162200.0 ;
		case 940:
			return 11185800.0 ;
		case 941:
			return 11209500.0 ;
		case 942:
			return 11233200.0 ;
		case 943:
			return 11256900.0 ;
		case 944:
			return 11280600.0 ;
		case 945:
			return 11304400.0 ;
		case 946:
			return 11328200.0 ;
		case 947:
			return 11352000.0 ;
		case 948:
			return 11375800.0 ;
		case 949:
			return 11399700.0 ;
		case 950:
			return 11423600.0 ;
		case 951:
			return 11447500.0 ;
		case 952:
			return 11471400.0 ;
		case 953:
			return 11495400.0 ;
		case 954:
			return 11519400.0 ;
		case 955:
			return 11543400.0 ;
		case 956:
			return 11567400.0 ;
		case 957:
			return 11591500.0 ;
		case 958:
			return 11615600.0 ;
		case 959:
			return 11639700.0 ;
		case 960:
			return 11663800.0 ;
		case 961:
			return 11688000.0 ;
		case 962:
			return 11712200.0 ;
		case 963:
			return 11736400.0 ;
		case 964:
			return 11760600.0 ;
		case 965:
			return 11784900.0 ;
		case 966:
			return 11809200.0 ;
		case 967:
			return 11833500.0 ;
		case 968:
			return 11857800.0 ;
		case 969:
			return 11882200.0 ;
		case 970:
			return 11906600.0 ;
		case 971:
			return 11931000.0 ;
		case 972:
			return 11955400.0 ;
		case 973:
			return 11979900.0 ;
		case 974:
			return 12004400.0 ;
		case 975:
			return 12028900.0 ;
		case 976:
			return 12053400.0 ;
		case 977:
			return 12078000.0 ;
		case 978:
			return 12102600.0 ;
		case 979:
			return 12127200.0 ;
		case 980:
			return 12151800.0 ;
		case 981:
			return 12176500.0 ;
		case 982:
			return 12201200.0 ;
		case 983:
			return 12225900.0 ;
		case 984:
			return 12250600.0 ;
		case 985:
			return 12275400.0 ;
		case 986:
			return 12300200.0 ;
		case 987:
			return 12325000.0 ;
		case 988:
			return 12349800.0 ;
		case 989:
			return 12374700.0 ;
		case 990:
			return 12399600.0 ;
		case 991:
			return 12424500.0 ;
		case 992:
			return 12449400.0 ;
		// Levels 993 to 996 add 25000 each, running from 12449400 at level 992 to 12549400 at
		// level 996.
		case 993:
			return 12474400.0 ;
		case 994:
			return 12499400.0 ;
		case 995:
			return 12524400.0 ;
		case 996:
			return 12549400.0 ;
		// Levels 997 to 999 form the last explicit run, each adding 25100: 12574500, 12599600 and
		// 12624700. The run has three entries because the switch stops at 999.
		case 997:
			return 12574500.0 ;
		case 998:
			return 12599600.0 ;
		// The default branch repeats 12624700 as its starting value. This case and the default
		// have to be changed together, or level 1000 no longer continues from level 999.
		case 999:
			return 12624700.0 ;
		// Above 999 the value grows by a flat 26000 per level instead of continuing the runs of
		// four. Level 1000 gives 12650700, and level 1010 gives 12624700 + 11 * 26000 = 12910700.
		// The step at level 1000 is 900 more than the 25100 used for levels 997 to 999.
		default:
			// interval is the level minus 999, so 1 at level 1000. A negative level gives an
			// interval below -999 and a result below zero: level -1 gives 12624700 - 26000 * 1000
			// = -13375300.
			int interval = level - 999;
			double ret = 12624700.0 ;
			// Both operands of 26000 * interval are int, so the product is formed in int
			// arithmetic and converted to double only for the addition. It stays within int range
			// for intervals from -82595 to 82595, which covers levels up to 83594.
			ret += 26000* interval;
			return ret;
		}
	}

	/// <summary>
	/// Returns level unchanged, with no lookup, bounds or scaling: 7 gives 7, 1500 gives 1500 and a
	/// negative level comes back negative. Unlike GetExp and GetGold, the result is an int.
	/// </summary>
	public static int GetGem(int level){
		return level;
	}

	/// <summary>
	/// Returns one less than cnt, floored at zero. A count of 5 gives 4 and a count of 1 gives 0,
	/// while 0 or any negative count also gives 0 because Math.Max prefers 0 over cnt - 1. The
	/// parameter and the result are long, so counts beyond int range pass through without
	/// narrowing.
	/// </summary>
	public static long GetCount(long cnt){
		// Math is System.Math from the using System directive. The 0 literal is widened to long,
		// so the long overload of Max is chosen and the result needs no cast. cnt - 1 is computed
		// before the comparison, so cnt = 0 makes the candidate -1 and the floor returns 0.
		return Math.Max (cnt-1,0);
	}
}
