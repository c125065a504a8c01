/*
 * Builds one layout for this stage from a base point and a level number, calling BL with BlockType
 * values and EM with EnemyType values at positions taken from P0 to P8. The level picks a branch.
 * Levels 1 to 11 then use the value from GetLevelIdx to choose among index 1, 2, 3 or a default
 * layout, while levels 101 and 102 each have one fixed layout. Within a layout, a TW call starts a
 * group: later BL and EM results pass that group to AddRel, and the group's InitView runs once its
 * members are in. Calls without AddRel stand alone, and in levels 8 to 11 some members are added
 * only when Utils.GetRandomBool returns true.
 */
using System.Diagnostics.Contracts;
using UnityEngine;

/// <summary>
/// Only CreatePattern is defined here. GetLevelIdx, GetTileToPos, TW, BL, EM and P0 to P8 are
/// called unqualified, so they come from the GameStageBaseControl chain.
/// </summary>
public class GameStage2Control : GameStageBaseControl
{
    /// <summary>
    /// マップ要素生成
    /// </summary>
    /// <param name="basePos">要素を生成する起点座標</param>
    protected override void CreatePattern(Vector2 basePos, int level)
    {
        // The index is read once and reused by every inner switch. Only 1, 2 and 3 have their own
        // branches, so 0, a negative value or anything above 3 runs the default layout. For
        // example, level 7 with index 5 runs the default of case 7.
        var puzzleNum = GetLevelIdx();
        // Each case ends in break, so the descending order of the cases has no effect. Levels 1 to
        // 11 branch again on the index, 101 and 102 are fixed, and any other value reaches the
        // error branch at the end.
        switch (level)
        {
            // Level 102 forms one group based at P0 with seven TYPE4 members, then adds a TYPE12
            // enemy at P5 outside the group. Level 101 below has the same shape with five members.
            case 102:
                {
                    // Every member below reads rel.BasePosition, so all seven share the group's
                    // own base point instead of taking a separate P helper.
                    var rel = TW(P0(basePos));
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    // InitView runs after the last AddRel on this group, and every group in this
                    // method keeps that order. Any new member belongs above this call.
                    rel.InitView();
                    // The result of EM is not passed to AddRel, so this enemy is not a member of
                    // rel.
                    EM(EnemyType.TYPE12, P5(basePos));
                }
                break;

            // Level 101 has five TYPE4 members instead of seven and uses EnemyType.TYPE11 instead
            // of TYPE12. Like level 102, it ignores the index.
            case 101:
                {
                    // This is the only group whose base comes from GetTileToPos(0, 0, basePos)
                    // rather than from one of the P helpers.
                    var rel = TW(GetTileToPos(0, 0, basePos));
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                    rel.InitView();
                    EM(EnemyType.TYPE11, P5(basePos));
                }
                break;

            case 11:
                // Level 11 uses only enemy types TYPE5 and TYPE6 across its four layouts.
                switch (puzzleNum)
                {
                    // The layout places a lone TYPE4 at P0 and a TYPE6 enemy at P2, then a group
                    // based at P4, then a lone TYPE5 enemy at P7.
                    case 3:
                        BL(BlockType.TYPE4, P0(basePos));
                        EM(EnemyType.TYPE6, P2(basePos));
                        var rel111 = TW(P4(basePos));
                        BL(BlockType.TYPE3, rel111.BasePosition).AddRel(rel111);
                        BL(BlockType.TYPE4, rel111.BasePosition).AddRel(rel111);
                        // This member is placed at P5 while the group's base is P4. AddRel still
                        // joins it to rel111, so one group can cover more than one position.
                        BL(BlockType.TYPE3, P5(basePos)).AddRel(rel111);
                        // Each GetRandomBool call is checked on its own, so these two lines add
                        // zero, one or two TYPE2 members at P5. With the three fixed blocks and
                        // the TYPE6 enemy, rel111 ends with four to six members.
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, P5(basePos)).AddRel(rel111);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, P5(basePos)).AddRel(rel111);
                        EM(EnemyType.TYPE6, P5(basePos)).AddRel(rel111);
                        rel111.InitView();
                        EM(EnemyType.TYPE5, P7(basePos));
                        break;
                    // This layout has two groups: rel112 based at P1 with members at P2, and
                    // rel113 based at P6 with its enemy at P7. A lone TYPE6 enemy at P4 sits
                    // between them.
                    case 2:
                        var rel112 = TW(P1(basePos));
                        BL(BlockType.TYPE3, rel112.BasePosition).AddRel(rel112);
                        BL(BlockType.TYPE4, rel112.BasePosition).AddRel(rel112);
                        // Only the first of the two TYPE1 lines depends on chance, so rel112 ends
                        // with four or five members: TYPE3, TYPE4, one or two TYPE1 and the TYPE5
                        // enemy.
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, P2(basePos)).AddRel(rel112);
                        BL(BlockType.TYPE1, P2(basePos)).AddRel(rel112);
                        EM(EnemyType.TYPE5, P2(basePos)).AddRel(rel112);
                        rel112.InitView();
                        EM(EnemyType.TYPE6, P4(basePos));
                        // A second TW call starts a separate group. The members below pass rel113
                        // to AddRel, never rel112.
                        var rel113 = TW(P6(basePos));
                        BL(BlockType.TYPE3, rel113.BasePosition).AddRel(rel113);
                        BL(BlockType.TYPE4, rel113.BasePosition).AddRel(rel113);
                        EM(EnemyType.TYPE6, P7(basePos)).AddRel(rel113);
                        rel113.InitView();
                        break;
                    // The layout starts with a lone TYPE6 enemy at P1, then builds two groups
                    // based at P3 and P7.
                    case 1:
                        EM(EnemyType.TYPE6, P1(basePos));
                        var rel114 = TW(P3(basePos));
                        // This TYPE3 is placed at P2, one step from the group's P3 base, yet it
                        // joins rel114. The TYPE1 and TYPE5 below use the base itself, giving
                        // three members.
                        BL(BlockType.TYPE3, P2(basePos)).AddRel(rel114);
                        BL(BlockType.TYPE1, rel114.BasePosition).AddRel(rel114);
                        EM(EnemyType.TYPE5, rel114.BasePosition).AddRel(rel114);
                        rel114.InitView();
                        // rel115 keeps three blocks at its P7 base and puts an optional TYPE1 and
                        // the TYPE6 enemy at P8, so it ends with four or five members.
                        var rel115 = TW(P7(basePos));
                        BL(BlockType.TYPE3, rel115.BasePosition).AddRel(rel115);
                        BL(BlockType.TYPE4, rel115.BasePosition).AddRel(rel115);
                        BL(BlockType.TYPE4, rel115.BasePosition).AddRel(rel115);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, P8(basePos)).AddRel(rel115);
                        EM(EnemyType.TYPE6, P8(basePos)).AddRel(rel115);
                        rel115.InitView();
                        break;
                    default:
                        // The default layout has one group based at P3. Its two TYPE3 members sit
                        // at P2 and its TYPE2 is optional, so the group holds five or six members.
                        var rel116 = TW(P3(basePos));
                        BL(BlockType.TYPE4, rel116.BasePosition).AddRel(rel116);
                        BL(BlockType.TYPE4, rel116.BasePosition).AddRel(rel116);
                        BL(BlockType.TYPE3, P2(basePos)).AddRel(rel116);
                        BL(BlockType.TYPE3, P2(basePos)).AddRel(rel116);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, rel116.BasePosition).AddRel(rel116);
                        EM(EnemyType.TYPE6, rel116.BasePosition).AddRel(rel116);
                        rel116.InitView();
                        // These last three calls are not joined to any group: a TYPE6 enemy at P5,
                        // a TYPE1 block at P7 and a TYPE5 enemy at P8.
                        EM(EnemyType.TYPE6, P5(basePos));
                        BL(BlockType.TYPE1, P7(basePos));
                        EM(EnemyType.TYPE5, P8(basePos));
                        break;
                }
                break;

            case 10:
                // Level 10 follows the same four-layout shape as level 11 but draws enemies from
                // TYPE4 to TYPE6.
                switch (puzzleNum)
                {
                    // The layout places a lone TYPE4 block at P1 and a TYPE4 enemy at P3, then a
                    // group based at P5, then a TYPE5 enemy at P8.
                    case 3:
                        BL(BlockType.TYPE4, P1(basePos));
                        EM(EnemyType.TYPE4, P3(basePos));
                        var rel101 = TW(P5(basePos));
                        BL(BlockType.TYPE4, rel101.BasePosition).AddRel(rel101);
                        // Most of rel101's members, including its enemy, sit at P6 while the base
                        // stays at P5.
                        BL(BlockType.TYPE3, P6(basePos)).AddRel(rel101);
                        BL(BlockType.TYPE3, P5(basePos)).AddRel(rel101);
                        // There are two separate chances here, so rel101 ends with four to six
                        // members. Its fixed members are the TYPE4, the two TYPE3 blocks and the
                        // TYPE6 enemy.
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, P6(basePos)).AddRel(rel101);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, P6(basePos)).AddRel(rel101);
                        EM(EnemyType.TYPE6, P6(basePos)).AddRel(rel101);
                        rel101.InitView();
                        EM(EnemyType.TYPE5, P8(basePos));
                        break;
                    case 2:
                        // rel102 ends with four or five members, because only the TYPE1 at P2 is
                        // optional. rel103, built after a lone TYPE6 enemy at P4, always has
                        // exactly two: a TYPE4 at P6 and a TYPE4 enemy at P7.
                        var rel102 = TW(P1(basePos));
                        BL(BlockType.TYPE4, rel102.BasePosition).AddRel(rel102);
                        BL(BlockType.TYPE3, rel102.BasePosition).AddRel(rel102);
                        BL(BlockType.TYPE3, rel102.BasePosition).AddRel(rel102);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, P2(basePos)).AddRel(rel102);
                        EM(EnemyType.TYPE5, P2(basePos)).AddRel(rel102);
                        rel102.InitView();
                        EM(EnemyType.TYPE6, P4(basePos));
                        var rel103 = TW(P6(basePos));
                        BL(BlockType.TYPE4, rel103.BasePosition).AddRel(rel103);
                        EM(EnemyType.TYPE4, P7(basePos)).AddRel(rel103);
                        rel103.InitView();
                        break;
                    case 1:
                        // A lone TYPE5 enemy at P2 comes first. rel104 then takes a TYPE3 from P4
                        // and holds three or four members, and rel105 holds four or five with its
                        // optional block and enemy at P8.
                        EM(EnemyType.TYPE5, P2(basePos));
                        var rel104 = TW(P5(basePos));
                        BL(BlockType.TYPE3, P4(basePos)).AddRel(rel104);
                        BL(BlockType.TYPE1, rel104.BasePosition).AddRel(rel104);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel104.BasePosition).AddRel(rel104);
                        EM(EnemyType.TYPE4, rel104.BasePosition).AddRel(rel104);
                        rel104.InitView();
                        var rel105 = TW(P7(basePos));
                        BL(BlockType.TYPE4, rel105.BasePosition).AddRel(rel105);
                        BL(BlockType.TYPE4, rel105.BasePosition).AddRel(rel105);
                        BL(BlockType.TYPE3, rel105.BasePosition).AddRel(rel105);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, P8(basePos)).AddRel(rel105);
                        EM(EnemyType.TYPE6, P8(basePos)).AddRel(rel105);
                        rel105.InitView();
                        break;
                    default:
                        // The default layout's group at P2 keeps every member on its base. Its two
                        // optional blocks give four to six members, followed by lone pieces at P4,
                        // P6 and P8.
                        var rel106 = TW(P2(basePos));
                        BL(BlockType.TYPE4, rel106.BasePosition).AddRel(rel106);
                        BL(BlockType.TYPE4, rel106.BasePosition).AddRel(rel106);
                        BL(BlockType.TYPE3, rel106.BasePosition).AddRel(rel106);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel106.BasePosition).AddRel(rel106);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, rel106.BasePosition).AddRel(rel106);
                        EM(EnemyType.TYPE5, rel106.BasePosition).AddRel(rel106);
                        rel106.InitView();
                        EM(EnemyType.TYPE6, P4(basePos));
                        BL(BlockType.TYPE3, P6(basePos));
                        EM(EnemyType.TYPE4, P8(basePos));
                        break;
                }
                break;

            case 9:
                // Level 9 draws enemies only from TYPE4 and TYPE5.
                switch (puzzleNum)
                {
                    case 3:
                        // rel91 has two blocks and no enemy. The TYPE5 enemy at P3 stands alone
                        // between the two groups.
                        var rel91 = TW(P1(basePos));
                        BL(BlockType.TYPE3, rel91.BasePosition).AddRel(rel91);
                        BL(BlockType.TYPE4, rel91.BasePosition).AddRel(rel91);
                        rel91.InitView();
                        EM(EnemyType.TYPE5, P3(basePos));
                        var rel92 = TW(P5(basePos));
                        BL(BlockType.TYPE4, rel92.BasePosition).AddRel(rel92);
                        // Four separate GetRandomBool checks add between zero and four blocks at
                        // P6. With the fixed TYPE4 and TYPE5 enemy, rel92 ends with two to six
                        // members. For example, true, false, true, false adds two TYPE1 blocks and
                        // gives four.
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, P6(basePos)).AddRel(rel92);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, P6(basePos)).AddRel(rel92);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, P6(basePos)).AddRel(rel92);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, P6(basePos)).AddRel(rel92);
                        EM(EnemyType.TYPE5, P6(basePos)).AddRel(rel92);
                        rel92.InitView();
                        EM(EnemyType.TYPE4, P8(basePos));
                        break;
                    case 2:
                        // This layout has no random calls, so its output is always the same. rel93
                        // holds a block and an enemy at P2, a TYPE4 enemy stands alone at P4, and
                        // rel94 holds two blocks and an enemy at P7.
                        var rel93 = TW(P1(basePos));
                        BL(BlockType.TYPE4, rel93.BasePosition).AddRel(rel93);
                        EM(EnemyType.TYPE5, P2(basePos)).AddRel(rel93);
                        rel93.InitView();
                        EM(EnemyType.TYPE4, P4(basePos));
                        var rel94 = TW(P6(basePos));
                        BL(BlockType.TYPE4, rel94.BasePosition).AddRel(rel94);
                        BL(BlockType.TYPE3, rel94.BasePosition).AddRel(rel94);
                        EM(EnemyType.TYPE5, P7(basePos)).AddRel(rel94);
                        rel94.InitView();
                        break;
                    case 1:
                        // rel95 is based at P5 but also takes a TYPE4 from P4, giving three
                        // members. rel96 ends with three or four because its TYPE1 at P8 is
                        // optional.
                        EM(EnemyType.TYPE4, P2(basePos));
                        var rel95 = TW(P5(basePos));
                        BL(BlockType.TYPE4, P4(basePos)).AddRel(rel95);
                        BL(BlockType.TYPE1, rel95.BasePosition).AddRel(rel95);
                        EM(EnemyType.TYPE5, rel95.BasePosition).AddRel(rel95);
                        rel95.InitView();
                        var rel96 = TW(P7(basePos));
                        BL(BlockType.TYPE3, rel96.BasePosition).AddRel(rel96);
                        BL(BlockType.TYPE4, rel96.BasePosition).AddRel(rel96);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, P8(basePos)).AddRel(rel96);
                        EM(EnemyType.TYPE5, P8(basePos)).AddRel(rel96);
                        rel96.InitView();
                        break;
                    default:
                        // rel97 holds three or four members at P2 depending on its TYPE1, and
                        // rel98 always holds two at P5. The TYPE1 block at P7 and the TYPE5 enemy
                        // at P8 stand alone.
                        var rel97 = TW(P2(basePos));
                        BL(BlockType.TYPE3, rel97.BasePosition).AddRel(rel97);
                        BL(BlockType.TYPE4, rel97.BasePosition).AddRel(rel97);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel97.BasePosition).AddRel(rel97);
                        EM(EnemyType.TYPE4, rel97.BasePosition).AddRel(rel97);
                        rel97.InitView();
                        var rel98 = TW(P5(basePos));
                        BL(BlockType.TYPE4, rel98.BasePosition).AddRel(rel98);
                        EM(EnemyType.TYPE5, rel98.BasePosition).AddRel(rel98);
                        rel98.InitView();
                        BL(BlockType.TYPE1, P7(basePos));
                        EM(EnemyType.TYPE5, P8(basePos));
                        break;
                }
                break;

            case 8:
                // Level 8 draws enemies from TYPE3 to TYPE5. This level uses GetRandomBool only in
                // its index 1 and default layouts.
                switch (puzzleNum)
                {
                    case 3:
                        // The layout has one group, rel81, with a TYPE3 at its P5 base and a TYPE5
                        // enemy at P6. The block at P1 and the enemies at P3 and P7 are separate.
                        BL(BlockType.TYPE3, P1(basePos));
                        EM(EnemyType.TYPE4, P3(basePos));
                        var rel81 = TW(P5(basePos));
                        BL(BlockType.TYPE3, rel81.BasePosition).AddRel(rel81);
                        EM(EnemyType.TYPE5, P6(basePos)).AddRel(rel81);
                        rel81.InitView();
                        EM(EnemyType.TYPE3, P7(basePos));
                        break;
                    case 2:
                        // There are two fixed groups of two, each a TYPE3 on the base with an
                        // enemy one step further (P2 and P7), split by a lone TYPE3 enemy at P4.
                        var rel82 = TW(P1(basePos));
                        BL(BlockType.TYPE3, rel82.BasePosition).AddRel(rel82);
                        EM(EnemyType.TYPE4, P2(basePos)).AddRel(rel82);
                        rel82.InitView();
                        EM(EnemyType.TYPE3, P4(basePos));
                        var rel83 = TW(P6(basePos));
                        BL(BlockType.TYPE3, rel83.BasePosition).AddRel(rel83);
                        EM(EnemyType.TYPE5, P7(basePos)).AddRel(rel83);
                        rel83.InitView();
                        break;
                    case 1:
                        // rel84 always has two members on its P5 base. rel85 has three or four,
                        // with its optional TYPE1 and its TYPE5 enemy both at P8.
                        EM(EnemyType.TYPE4, P3(basePos));
                        var rel84 = TW(P5(basePos));
                        BL(BlockType.TYPE1, rel84.BasePosition).AddRel(rel84);
                        EM(EnemyType.TYPE3, rel84.BasePosition).AddRel(rel84);
                        rel84.InitView();
                        var rel85 = TW(P7(basePos));
                        BL(BlockType.TYPE3, rel85.BasePosition).AddRel(rel85);
                        BL(BlockType.TYPE3, rel85.BasePosition).AddRel(rel85);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, P8(basePos)).AddRel(rel85);
                        EM(EnemyType.TYPE5, P8(basePos)).AddRel(rel85);
                        rel85.InitView();
                        break;
                    default:
                        // rel86 is based at P1 but has most members at P2, three or four in all. A
                        // TYPE4 enemy at P4, a TYPE1 block at P6 and a TYPE3 enemy at P8 follow
                        // outside it.
                        var rel86 = TW(P1(basePos));
                        BL(BlockType.TYPE3, rel86.BasePosition).AddRel(rel86);
                        BL(BlockType.TYPE3, P2(basePos)).AddRel(rel86);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, P2(basePos)).AddRel(rel86);
                        EM(EnemyType.TYPE5, P2(basePos)).AddRel(rel86);
                        rel86.InitView();
                        EM(EnemyType.TYPE4, P4(basePos));
                        BL(BlockType.TYPE1, P6(basePos));
                        EM(EnemyType.TYPE3, P8(basePos));
                        break;
                }
                break;

            case 7:
                // Level 7 and every level below it make no GetRandomBool calls, so each level and
                // index always produces the same calls. Enemies here are TYPE3 or TYPE4.
                switch (puzzleNum)
                {
                    case 3:
                        // A lone TYPE3 block at P1 and a TYPE4 enemy at P3 come before the group
                        // at P5. The group has two blocks and a TYPE4 enemy at P6, and a lone
                        // TYPE3 enemy at P7 follows it.
                        BL(BlockType.TYPE3, P1(basePos));
                        EM(EnemyType.TYPE4, P3(basePos));
                        var rel71 = TW(P5(basePos));
                        BL(BlockType.TYPE4, rel71.BasePosition).AddRel(rel71);
                        BL(BlockType.TYPE3, rel71.BasePosition).AddRel(rel71);
                        EM(EnemyType.TYPE4, P6(basePos)).AddRel(rel71);
                        rel71.InitView();
                        EM(EnemyType.TYPE3, P7(basePos));
                        break;
                    case 2:
                        // rel72 holds two blocks and a TYPE3 enemy at P2. rel73 holds one block
                        // and a TYPE4 enemy at P7, and a TYPE4 enemy stands alone at P4 between
                        // them.
                        var rel72 = TW(P1(basePos));
                        BL(BlockType.TYPE4, rel72.BasePosition).AddRel(rel72);
                        BL(BlockType.TYPE3, rel72.BasePosition).AddRel(rel72);
                        EM(EnemyType.TYPE3, P2(basePos)).AddRel(rel72);
                        rel72.InitView();
                        EM(EnemyType.TYPE4, P4(basePos));
                        var rel73 = TW(P6(basePos));
                        BL(BlockType.TYPE3, rel73.BasePosition).AddRel(rel73);
                        EM(EnemyType.TYPE4, P7(basePos)).AddRel(rel73);
                        rel73.InitView();
                        break;
                    case 1:
                        // The two groups have bases at neighbouring helpers, P6 and P7. They stay
                        // separate because each member passes only its own rel to AddRel.
                        EM(EnemyType.TYPE4, P1(basePos));
                        var rel74 = TW(P6(basePos));
                        BL(BlockType.TYPE1, rel74.BasePosition).AddRel(rel74);
                        EM(EnemyType.TYPE3, rel74.BasePosition).AddRel(rel74);
                        rel74.InitView();
                        var rel75 = TW(P7(basePos));
                        BL(BlockType.TYPE4, rel75.BasePosition).AddRel(rel75);
                        BL(BlockType.TYPE3, rel75.BasePosition).AddRel(rel75);
                        BL(BlockType.TYPE3, rel75.BasePosition).AddRel(rel75);
                        EM(EnemyType.TYPE4, P8(basePos)).AddRel(rel75);
                        rel75.InitView();
                        break;
                    default:
                        // The default layout's group at P2 keeps four members on its base. Lone
                        // pieces follow at P4, P6 and P8.
                        var rel76 = TW(P2(basePos));
                        BL(BlockType.TYPE4, rel76.BasePosition).AddRel(rel76);
                        BL(BlockType.TYPE3, rel76.BasePosition).AddRel(rel76);
                        BL(BlockType.TYPE3, rel76.BasePosition).AddRel(rel76);
                        EM(EnemyType.TYPE4, rel76.BasePosition).AddRel(rel76);
                        rel76.InitView();
                        EM(EnemyType.TYPE4, P4(basePos));
                        BL(BlockType.TYPE1, P6(basePos));
                        EM(EnemyType.TYPE3, P8(basePos));
                        break;
                }
                break;

            case 6:
                // Level 6 uses only TYPE3 enemies.
                switch (puzzleNum)
                {
                    case 3:
                        // rel61 holds four blocks and no enemy. The group built after the lone
                        // enemy at P4 ends with its TYPE3 enemy one step away at P7.
                        var rel61 = TW(P2(basePos));
                        BL(BlockType.TYPE3, rel61.BasePosition).AddRel(rel61);
                        BL(BlockType.TYPE2, rel61.BasePosition).AddRel(rel61);
                        BL(BlockType.TYPE2, rel61.BasePosition).AddRel(rel61);
                        BL(BlockType.TYPE2, rel61.BasePosition).AddRel(rel61);
                        rel61.InitView();
                        EM(EnemyType.TYPE3, P4(basePos));
                        var rel62 = TW(P6(basePos));
                        BL(BlockType.TYPE4, rel62.BasePosition).AddRel(rel62);
                        BL(BlockType.TYPE4, rel62.BasePosition).AddRel(rel62);
                        EM(EnemyType.TYPE3, P7(basePos)).AddRel(rel62);
                        rel62.InitView();
                        break;
                    case 2:
                        // A lone TYPE2 block at P0 comes first. Each group then gets its TYPE3
                        // enemy at the same P helper that created its base, P2 and P6.
                        BL(BlockType.TYPE2, P0(basePos));
                        var rel63 = TW(P2(basePos));
                        BL(BlockType.TYPE2, rel63.BasePosition).AddRel(rel63);
                        BL(BlockType.TYPE2, rel63.BasePosition).AddRel(rel63);
                        EM(EnemyType.TYPE3, P2(basePos)).AddRel(rel63);
                        rel63.InitView();
                        var rel64 = TW(P6(basePos));
                        BL(BlockType.TYPE3, rel64.BasePosition).AddRel(rel64);
                        BL(BlockType.TYPE4, rel64.BasePosition).AddRel(rel64);
                        BL(BlockType.TYPE4, rel64.BasePosition).AddRel(rel64);
                        EM(EnemyType.TYPE3, P6(basePos)).AddRel(rel64);
                        rel64.InitView();
                        break;
                    case 1:
                        // rel65 is based at P1 but takes a TYPE4 block and its enemy from P2,
                        // three members in all. rel66 keeps all four of its members at P5.
                        var rel65 = TW(P1(basePos));
                        BL(BlockType.TYPE4, rel65.BasePosition).AddRel(rel65);
                        BL(BlockType.TYPE4, P2(basePos)).AddRel(rel65);
                        EM(EnemyType.TYPE3, P2(basePos)).AddRel(rel65);
                        rel65.InitView();
                        var rel66 = TW(P5(basePos));
                        BL(BlockType.TYPE3, rel66.BasePosition).AddRel(rel66);
                        BL(BlockType.TYPE2, rel66.BasePosition).AddRel(rel66);
                        BL(BlockType.TYPE2, rel66.BasePosition).AddRel(rel66);
                        EM(EnemyType.TYPE3, P5(basePos)).AddRel(rel66);
                        rel66.InitView();
                        break;
                    default:
                        // Both groups in the default layout contain only blocks. The two TYPE3
                        // enemies at P3 and P7 are placed without AddRel.
                        var rel67 = TW(P0(basePos));
                        BL(BlockType.TYPE4, rel67.BasePosition).AddRel(rel67);
                        BL(BlockType.TYPE4, rel67.BasePosition).AddRel(rel67);
                        rel67.InitView();
                        EM(EnemyType.TYPE3, P3(basePos));
                        var rel68 = TW(P5(basePos));
                        BL(BlockType.TYPE3, rel68.BasePosition).AddRel(rel68);
                        BL(BlockType.TYPE2, rel68.BasePosition).AddRel(rel68);
                        BL(BlockType.TYPE2, rel68.BasePosition).AddRel(rel68);
                        rel68.InitView();
                        EM(EnemyType.TYPE3, P7(basePos));
                        break;
                }
                break;

            case 5:
                // Level 5 uses enemy types TYPE2 and TYPE3.
                switch (puzzleNum)
                {
                    case 3:
                        // The layout has one group, rel51 at P1, with three blocks and a TYPE2
                        // enemy. Lone pieces sit at P0, P5 and P7.
                        BL(BlockType.TYPE2, P0(basePos));
                        var rel51 = TW(P1(basePos));
                        BL(BlockType.TYPE3, rel51.BasePosition).AddRel(rel51);
                        BL(BlockType.TYPE4, rel51.BasePosition).AddRel(rel51);
                        BL(BlockType.TYPE3, rel51.BasePosition).AddRel(rel51);
                        EM(EnemyType.TYPE2, rel51.BasePosition).AddRel(rel51);
                        rel51.InitView();
                        BL(BlockType.TYPE4, P5(basePos));
                        EM(EnemyType.TYPE3, P7(basePos));
                        break;
                    case 2:
                        // This layout's only group, rel52 at P5, has no enemy. Both enemies, at P2
                        // and P7, stand alone.
                        BL(BlockType.TYPE3, P0(basePos));
                        EM(EnemyType.TYPE2, P2(basePos));
                        BL(BlockType.TYPE2, P4(basePos));
                        var rel52 = TW(P5(basePos));
                        BL(BlockType.TYPE4, rel52.BasePosition).AddRel(rel52);
                        BL(BlockType.TYPE3, rel52.BasePosition).AddRel(rel52);
                        BL(BlockType.TYPE4, rel52.BasePosition).AddRel(rel52);
                        rel52.InitView();
                        EM(EnemyType.TYPE3, P7(basePos));
                        break;
                    case 1:
                        // rel53 is based at P2 but its TYPE2 enemy sits at P3. rel54 pairs a TYPE4
                        // block with a TYPE3 enemy at P5.
                        var rel53 = TW(P2(basePos));
                        BL(BlockType.TYPE3, rel53.BasePosition).AddRel(rel53);
                        BL(BlockType.TYPE4, rel53.BasePosition).AddRel(rel53);
                        BL(BlockType.TYPE3, rel53.BasePosition).AddRel(rel53);
                        EM(EnemyType.TYPE2, P3(basePos)).AddRel(rel53);
                        rel53.InitView();
                        var rel54 = TW(P5(basePos));
                        BL(BlockType.TYPE4, rel54.BasePosition).AddRel(rel54);
                        EM(EnemyType.TYPE3, P5(basePos)).AddRel(rel54);
                        rel54.InitView();
                        break;
                    default:
                        // Each group here ends with an enemy: TYPE2 at rel55's own P0, and TYPE3
                        // at P5 for rel56, which is based at P4.
                        var rel55 = TW(P0(basePos));
                        BL(BlockType.TYPE3, rel55.BasePosition).AddRel(rel55);
                        BL(BlockType.TYPE4, rel55.BasePosition).AddRel(rel55);
                        EM(EnemyType.TYPE2, P0(basePos)).AddRel(rel55);
                        rel55.InitView();
                        var rel56 = TW(P4(basePos));
                        BL(BlockType.TYPE4, rel56.BasePosition).AddRel(rel56);
                        BL(BlockType.TYPE3, rel56.BasePosition).AddRel(rel56);
                        EM(EnemyType.TYPE3, P5(basePos)).AddRel(rel56);
                        rel56.InitView();
                        break;
                }
                break;

            case 4:
                // Level 4 uses enemy types TYPE1 and TYPE2.
                switch (puzzleNum)
                {
                    case 3:
                        // rel41 pairs a TYPE2 block with a TYPE1 enemy at P0. A TYPE2 enemy stands
                        // alone at P3, and rel42 groups two TYPE3 blocks with a TYPE2 enemy at P6.
                        var rel41 = TW(P0(basePos));
                        BL(BlockType.TYPE2, rel41.BasePosition).AddRel(rel41);
                        EM(EnemyType.TYPE1, rel41.BasePosition).AddRel(rel41);
                        rel41.InitView();
                        EM(EnemyType.TYPE2, P3(basePos));
                        var rel42 = TW(P6(basePos));
                        BL(BlockType.TYPE3, rel42.BasePosition).AddRel(rel42);
                        BL(BlockType.TYPE3, rel42.BasePosition).AddRel(rel42);
                        EM(EnemyType.TYPE2, P6(basePos)).AddRel(rel42);
                        rel42.InitView();
                        break;
                    case 2:
                        // The lone TYPE2 block at P0 and the enemy at P7 sit outside both groups.
                        // rel44, based at P5, takes its enemy from P6.
                        BL(BlockType.TYPE2, P0(basePos));
                        var rel43 = TW(P1(basePos));
                        BL(BlockType.TYPE2, rel43.BasePosition).AddRel(rel43);
                        EM(EnemyType.TYPE1, rel43.BasePosition).AddRel(rel43);
                        rel43.InitView();
                        var rel44 = TW(P5(basePos));
                        BL(BlockType.TYPE3, rel44.BasePosition).AddRel(rel44);
                        BL(BlockType.TYPE3, rel44.BasePosition).AddRel(rel44);
                        EM(EnemyType.TYPE2, P6(basePos)).AddRel(rel44);
                        rel44.InitView();
                        EM(EnemyType.TYPE2, P7(basePos));
                        break;
                    case 1:
                        // rel45 holds three members at P0 and rel46 holds three with its enemy at
                        // P6. The TYPE2 enemy at P2 is separate.
                        var rel45 = TW(P0(basePos));
                        BL(BlockType.TYPE2, rel45.BasePosition).AddRel(rel45);
                        BL(BlockType.TYPE2, rel45.BasePosition).AddRel(rel45);
                        EM(EnemyType.TYPE2, rel45.BasePosition).AddRel(rel45);
                        rel45.InitView();
                        EM(EnemyType.TYPE2, P2(basePos));
                        var rel46 = TW(P5(basePos));
                        BL(BlockType.TYPE3, rel46.BasePosition).AddRel(rel46);
                        BL(BlockType.TYPE3, rel46.BasePosition).AddRel(rel46);
                        EM(EnemyType.TYPE1, P6(basePos)).AddRel(rel46);
                        rel46.InitView();
                        break;
                    default:
                        // This default layout has one group, at P4, whose TYPE1 enemy is placed at
                        // P5. The lone pieces sit at P0, P2 and P7.
                        BL(BlockType.TYPE2, P0(basePos));
                        EM(EnemyType.TYPE2, P2(basePos));
                        var rel47 = TW(P4(basePos));
                        BL(BlockType.TYPE3, rel47.BasePosition).AddRel(rel47);
                        BL(BlockType.TYPE3, rel47.BasePosition).AddRel(rel47);
                        EM(EnemyType.TYPE1, P5(basePos)).AddRel(rel47);
                        rel47.InitView();
                        EM(EnemyType.TYPE2, P7(basePos));
                        break;
                }
                break;

            case 3:
                // Level 3 uses only TYPE2 enemies.
                switch (puzzleNum)
                {
                    case 3:
                        // Both groups contain only blocks, three each, and each is followed by a
                        // lone TYPE2 enemy one step further on (P2 and P7).
                        var rel31 = TW(P1(basePos));
                        BL(BlockType.TYPE2, rel31.BasePosition).AddRel(rel31);
                        BL(BlockType.TYPE2, rel31.BasePosition).AddRel(rel31);
                        BL(BlockType.TYPE2, rel31.BasePosition).AddRel(rel31);
                        rel31.InitView();
                        EM(EnemyType.TYPE2, P2(basePos));
                        var rel32 = TW(P6(basePos));
                        BL(BlockType.TYPE2, rel32.BasePosition).AddRel(rel32);
                        BL(BlockType.TYPE2, rel32.BasePosition).AddRel(rel32);
                        BL(BlockType.TYPE1, rel32.BasePosition).AddRel(rel32);
                        rel32.InitView();
                        EM(EnemyType.TYPE2, P7(basePos));
                        break;
                    case 2:
                        // rel33 at P1 holds two blocks and an enemy. rel34 at P5 holds only
                        // blocks, and the enemy at P7 stands alone.
                        BL(BlockType.TYPE2, P0(basePos));
                        var rel33 = TW(P1(basePos));
                        BL(BlockType.TYPE2, rel33.BasePosition).AddRel(rel33);
                        BL(BlockType.TYPE2, rel33.BasePosition).AddRel(rel33);
                        EM(EnemyType.TYPE2, rel33.BasePosition).AddRel(rel33);
                        rel33.InitView();
                        var rel34 = TW(P5(basePos));
                        BL(BlockType.TYPE2, rel34.BasePosition).AddRel(rel34);
                        BL(BlockType.TYPE2, rel34.BasePosition).AddRel(rel34);
                        rel34.InitView();
                        EM(EnemyType.TYPE2, P7(basePos));
                        break;
                    case 1:
                        // This layout makes three TW calls, so three separate groups exist (P0,
                        // P4, P5). Each must get its own InitView.
                        var rel35 = TW(P0(basePos));
                        BL(BlockType.TYPE2, rel35.BasePosition).AddRel(rel35);
                        BL(BlockType.TYPE2, rel35.BasePosition).AddRel(rel35);
                        EM(EnemyType.TYPE2, rel35.BasePosition).AddRel(rel35);
                        rel35.InitView();
                        var rel36 = TW(P4(basePos));
                        BL(BlockType.TYPE2, rel36.BasePosition).AddRel(rel36);
                        BL(BlockType.TYPE2, rel36.BasePosition).AddRel(rel36);
                        rel36.InitView();
                        var rel37 = TW(P5(basePos));
                        BL(BlockType.TYPE2, rel37.BasePosition).AddRel(rel37);
                        EM(EnemyType.TYPE2, rel37.BasePosition).AddRel(rel37);
                        rel37.InitView();
                        BL(BlockType.TYPE1, P6(basePos));
                        break;
                    default:
                        // The lone TYPE2 blocks at P1 and P4 sit next to the group bases P0 and P5
                        // but are not members, since no AddRel follows them.
                        var rel38 = TW(P0(basePos));
                        BL(BlockType.TYPE2, rel38.BasePosition).AddRel(rel38);
                        BL(BlockType.TYPE2, rel38.BasePosition).AddRel(rel38);
                        EM(EnemyType.TYPE2, rel38.BasePosition).AddRel(rel38);
                        rel38.InitView();
                        BL(BlockType.TYPE2, P1(basePos));
                        BL(BlockType.TYPE2, P4(basePos));
                        var rel39 = TW(P5(basePos));
                        BL(BlockType.TYPE2, rel39.BasePosition).AddRel(rel39);
                        EM(EnemyType.TYPE2, rel39.BasePosition).AddRel(rel39);
                        rel39.InitView();
                        break;
                }
                break;

            case 2:
                // Level 2 uses enemy types TYPE1 and TYPE2.
                switch (puzzleNum)
                {
                    case 3:
                        // Each group ends with an enemy on its own base: rel21 at P2 has four
                        // members and rel22 at P6 has three.
                        var rel21 = TW(P2(basePos));
                        BL(BlockType.TYPE1, rel21.BasePosition).AddRel(rel21);
                        BL(BlockType.TYPE2, rel21.BasePosition).AddRel(rel21);
                        BL(BlockType.TYPE1, rel21.BasePosition).AddRel(rel21);
                        EM(EnemyType.TYPE2, rel21.BasePosition).AddRel(rel21);
                        rel21.InitView();
                        var rel22 = TW(P6(basePos));
                        BL(BlockType.TYPE2, rel22.BasePosition).AddRel(rel22);
                        BL(BlockType.TYPE1, rel22.BasePosition).AddRel(rel22);
                        EM(EnemyType.TYPE1, rel22.BasePosition).AddRel(rel22);
                        rel22.InitView();
                        break;
                    case 2:
                        // This layout has three groups, at P0, P1 and P5, plus a lone TYPE1 block
                        // at P4. rel23 has no enemy, while rel24 and rel25 each end with one.
                        var rel23 = TW(P0(basePos));
                        BL(BlockType.TYPE2, rel23.BasePosition).AddRel(rel23);
                        BL(BlockType.TYPE1, rel23.BasePosition).AddRel(rel23);
                        rel23.InitView();
                        var rel24 = TW(P1(basePos));
                        BL(BlockType.TYPE1, rel24.BasePosition).AddRel(rel24);
                        EM(EnemyType.TYPE2, rel24.BasePosition).AddRel(rel24);
                        rel24.InitView();
                        BL(BlockType.TYPE1, P4(basePos));
                        var rel25 = TW(P5(basePos));
                        BL(BlockType.TYPE2, rel25.BasePosition).AddRel(rel25);
                        EM(EnemyType.TYPE1, rel25.BasePosition).AddRel(rel25);
                        rel25.InitView();
                        break;
                    case 1:
                        // Both groups contain only blocks. The enemies at P3 and P7 are placed on
                        // their own.
                        var rel26 = TW(P0(basePos));
                        BL(BlockType.TYPE1, rel26.BasePosition).AddRel(rel26);
                        BL(BlockType.TYPE1, rel26.BasePosition).AddRel(rel26);
                        BL(BlockType.TYPE2, rel26.BasePosition).AddRel(rel26);
                        rel26.InitView();
                        EM(EnemyType.TYPE2, P3(basePos));
                        var rel27 = TW(P5(basePos));
                        BL(BlockType.TYPE2, rel27.BasePosition).AddRel(rel27);
                        BL(BlockType.TYPE1, rel27.BasePosition).AddRel(rel27);
                        rel27.InitView();
                        EM(EnemyType.TYPE1, P7(basePos));
                        break;
                    default:
                        // Only the group at P4 uses AddRel. The blocks at P0 and P1 and the
                        // enemies at P2 and P6 are independent.
                        BL(BlockType.TYPE2, P0(basePos));
                        BL(BlockType.TYPE1, P1(basePos));
                        EM(EnemyType.TYPE2, P2(basePos));
                        var rel28 = TW(P4(basePos));
                        BL(BlockType.TYPE1, rel28.BasePosition).AddRel(rel28);
                        BL(BlockType.TYPE2, rel28.BasePosition).AddRel(rel28);
                        BL(BlockType.TYPE1, rel28.BasePosition).AddRel(rel28);
                        rel28.InitView();
                        EM(EnemyType.TYPE1, P6(basePos));
                        break;
                }
                break;

            case 1:
                // Level 1 uses only TYPE1 enemies.
                switch (puzzleNum)
                {
                    case 3:
                        // rel11 at P2 has two blocks and an enemy. A TYPE2 block at P6 and an
                        // enemy at P7 follow outside it.
                        var rel11 = TW(P2(basePos));
                        BL(BlockType.TYPE2, rel11.BasePosition).AddRel(rel11);
                        BL(BlockType.TYPE1, rel11.BasePosition).AddRel(rel11);
                        EM(EnemyType.TYPE1, rel11.BasePosition).AddRel(rel11);
                        rel11.InitView();
                        BL(BlockType.TYPE2, P6(basePos));
                        EM(EnemyType.TYPE1, P7(basePos));
                        break;
                    case 2:
                        // rel12 at P1 is the only group here. The pieces at P0, P4 and P5 stand
                        // alone.
                        BL(BlockType.TYPE2, P0(basePos));
                        var rel12 = TW(P1(basePos));
                        BL(BlockType.TYPE2, rel12.BasePosition).AddRel(rel12);
                        EM(EnemyType.TYPE1, rel12.BasePosition).AddRel(rel12);
                        rel12.InitView();
                        BL(BlockType.TYPE1, P4(basePos));
                        EM(EnemyType.TYPE1, P5(basePos));
                        break;
                    case 1:
                        // rel13 holds three blocks and no enemy. The enemies at P1 and P6 and the
                        // block at P4 are separate.
                        var rel13 = TW(P0(basePos));
                        BL(BlockType.TYPE2, rel13.BasePosition).AddRel(rel13);
                        BL(BlockType.TYPE1, rel13.BasePosition).AddRel(rel13);
                        BL(BlockType.TYPE2, rel13.BasePosition).AddRel(rel13);
                        rel13.InitView();
                        EM(EnemyType.TYPE1, P1(basePos));
                        BL(BlockType.TYPE1, P4(basePos));
                        EM(EnemyType.TYPE1, P6(basePos));
                        break;
                    default:
                        // Three lone pieces fill P0 to P2 before the only group, which pairs a
                        // block and an enemy at P5.
                        BL(BlockType.TYPE2, P0(basePos));
                        BL(BlockType.TYPE1, P1(basePos));
                        EM(EnemyType.TYPE1, P2(basePos));
                        var rel14 = TW(P5(basePos));
                        BL(BlockType.TYPE2, rel14.BasePosition).AddRel(rel14);
                        EM(EnemyType.TYPE1, rel14.BasePosition).AddRel(rel14);
                        rel14.InitView();
                        break;
                }
                break;

            // Any level without a case, such as 0 or 12, only logs an error through
            // Debug.LogError. No TW, BL or EM call is made for it.
            default:

                Debug.LogError("対応していません");
                break;
        }
    }
}
