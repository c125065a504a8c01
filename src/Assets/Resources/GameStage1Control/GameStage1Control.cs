/*
 * Builds one stage section for stage 1: CreatePattern chooses a layout from the level argument
 * and, for levels 1 to 11, also from the index returned by GetLevelIdx. Each layout is a fixed
 * series of BL and EM calls, each taking a type and a position derived from basePos. Calls that
 * belong together are grouped under a relation from CreateTowerRelation: AddRel(rel) is called on
 * each result, and rel.InitView() is called once the last one is attached. Some calls also depend
 * on Utils.GetRandomBool or on the inherited _serial field, so the same level and index can yield
 * different call sets. Levels outside 1 to 11, 101 and 102 only log an error.
 */
using UnityEngine;

public class GameStage1Control : GameStageBaseControl
{
    #region - Create Pattern -
    /// <summary>
    /// basePos is passed unchanged to every GetTileToPos and P-prefixed call. In the comments
    /// below, "column n" means GetTileToPos(n, 0, basePos); n ranges from 0 to 8 and the second
    /// argument is 0 throughout. A "member" of a relation is any BL or EM result on which AddRel
    /// was called with that relation. The method returns nothing; all of its effects come from the
    /// calls it makes.
    /// </summary>
    protected override void CreatePattern(Vector2 basePos, int level)
    {
        // idx is read once, before the switch, even though levels 101 and 102 never use it. For
        // levels 1 to 11, only idx values 1, 2 and 3 have their own branch. Any other value,
        // including 0 or a negative number, goes to that level's default branch.
        var idx = GetLevelIdx();

        switch (level)
        {
            // Level 102 has one relation at column 0 that receives seven TYPE4 BL calls, all at
            // its BasePosition, before InitView. The TYPE12 EM call at column 5 is not attached.
            // No idx branch, random check or _serial check applies, so every call with this level
            // makes the same calls.
            case 102:
                // var declares rel for the whole switch block, because all sections of a C# switch
                // share one scope. The later sections therefore assign rel without var. Each
                // section must assign rel before using it, because definite assignment does not
                // carry from one section to another.
                var rel = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                // InitView comes after the relation's last AddRel call. Every relation in this
                // method keeps that order. Calls made after InitView, such as the EM call below,
                // are never attached to the relation.
                rel.InitView();

                EM(EnemyType.TYPE12, GetTileToPos(5, 0, basePos));
                break;
            // Level 101 has the same shape as 102, but with five TYPE4 members instead of seven
            // and a TYPE11 EM call instead of TYPE12. The EM call again uses column 5 and stays
            // outside the relation.
            case 101:
                rel = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                rel.InitView();

                EM(EnemyType.TYPE11, GetTileToPos(5, 0, basePos));
                break;
            // Level 11 uses TYPE1, TYPE2 and TYPE4 for BL and TYPE4 and TYPE6 for EM. Three of its
            // four branches contain random optional members.
            case 11:
                switch (idx)
                {
                    // Worked count: the relation at column 4 always gets two TYPE4 members and the
                    // TYPE6 EM member, plus zero to four optional TYPE1/TYPE2 members, so it ends
                    // with 3 to 7 members. The TYPE4 BL call at column 0 and the EM calls at
                    // columns 2 and 7 are not attached.
                    case 3:
                        BL(BlockType.TYPE4, GetTileToPos(0, 0, basePos));
                        EM(EnemyType.TYPE6, GetTileToPos(2, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(4, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        // Each of these four conditions makes its own Utils.GetRandomBool call, so
                        // each optional member is decided independently. These members use column
                        // 5 rather than rel.BasePosition. Membership comes only from AddRel, not
                        // from the position passed in.
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        EM(EnemyType.TYPE6, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE4, GetTileToPos(7, 0, basePos));
                        break;
                    // This branch has two relations. The first, at column 1, gets two TYPE4
                    // members at its base, then one or two TYPE1 members and a TYPE6 EM member at
                    // column 2, so it has 4 or 5 members. The second, at column 6, has exactly two
                    // members: a TYPE4 and a TYPE6 EM call at column 7. The TYPE4 EM call at
                    // column 4 sits between them, unattached.
                    case 2:
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(2, 0, basePos)).AddRel(rel);
                        BL(BlockType.TYPE1, GetTileToPos(2, 0, basePos)).AddRel(rel);
                        EM(EnemyType.TYPE6, GetTileToPos(2, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE4, GetTileToPos(4, 0, basePos));

                        // rel now points to a new relation; every later AddRel in this branch goes
                        // to it. The first relation already had InitView called.
                        rel = CreateTowerRelation(GetTileToPos(6, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE6, GetTileToPos(7, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // The column 3 relation has a TYPE1 BL member and a TYPE4 EM member, both at
                    // its BasePosition. The column 7 relation has three TYPE4 members, an optional
                    // TYPE1 member and a TYPE6 EM member at column 8, so 4 or 5 in all. The TYPE6
                    // EM call at column 1 is not attached.
                    case 1:
                        EM(EnemyType.TYPE6, GetTileToPos(1, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(3, 0, basePos));
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE4, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(7, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(8, 0, basePos)).AddRel(rel);
                        EM(EnemyType.TYPE6, GetTileToPos(8, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // This branch is reached for any idx other than 1, 2 or 3. The column 3
                    // relation ends with 4 to 6 members, all at its BasePosition: three TYPE4, the
                    // TYPE6 EM member, and up to two optional ones. The TYPE4 EM call at column 5,
                    // the TYPE1 BL call at column 7 and the TYPE6 EM call at column 8 are
                    // standalone.
                    default:
                        rel = CreateTowerRelation(GetTileToPos(3, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE6, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE4, GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE1, GetTileToPos(7, 0, basePos));
                        EM(EnemyType.TYPE6, GetTileToPos(8, 0, basePos));
                        break;
                }
                break;
            // Level 10 uses TYPE3, TYPE5 and TYPE6 for EM. Several of its attached BL calls take a
            // P-prefixed position instead of GetTileToPos.
            case 10:
                switch (idx)
                {
                    // The second BL call here uses P0(basePos), not rel.BasePosition, yet it still
                    // joins the relation created at column 1, because AddRel alone decides
                    // membership. That relation always ends with two members.
                    case 3:
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, P0(basePos)).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE5, GetTileToPos(3, 0, basePos));

                        // The second relation, at column 5, has one TYPE4 member at its base, four
                        // independently optional members at column 6 and a TYPE6 EM member at
                        // column 6, giving 2 to 6 members. The TYPE3 EM call at column 8 is not
                        // attached.
                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        EM(EnemyType.TYPE6, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE3, GetTileToPos(8, 0, basePos));
                        break;
                    // The first relation, at column 1, gets a TYPE4 member at its base, an
                    // optional TYPE1 member and a TYPE6 EM member at column 2, so 2 or 3 members.
                    // The second, at column 6, always has four members: two TYPE4, a TYPE1 at
                    // P7(basePos) and a TYPE5 EM member at column 7.
                    case 2:
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(2, 0, basePos)).AddRel(rel);
                        EM(EnemyType.TYPE6, GetTileToPos(2, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE3, GetTileToPos(4, 0, basePos));

                        rel = CreateTowerRelation(GetTileToPos(6, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE1, P7(basePos)).AddRel(rel);
                        EM(EnemyType.TYPE5, GetTileToPos(7, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // The TYPE3 EM call at column 2 is not attached. The column 5 relation's first
                    // member comes from P4(basePos); the rest use its BasePosition. It ends with 3
                    // or 4 members, depending on the random TYPE1.
                    case 1:
                        EM(EnemyType.TYPE3, GetTileToPos(2, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE4, P4(basePos)).AddRel(rel);
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE5, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        // The column 7 relation has two TYPE4 members at its base, an optional
                        // TYPE1 and a TYPE6 EM member at column 8, so 3 or 4 members.
                        rel = CreateTowerRelation(GetTileToPos(7, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(8, 0, basePos)).AddRel(rel);
                        EM(EnemyType.TYPE6, GetTileToPos(8, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // The column 2 relation ends with 3 to 5 members: two TYPE4, the TYPE6 EM
                    // member and up to two optional ones, all at its BasePosition. The TYPE3 EM
                    // call at column 4, the TYPE1 BL call at column 6 and the TYPE5 EM call at
                    // column 7 are standalone.
                    default:
                        rel = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE6, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE3, GetTileToPos(4, 0, basePos));
                        BL(BlockType.TYPE1, GetTileToPos(6, 0, basePos));
                        EM(EnemyType.TYPE5, GetTileToPos(7, 0, basePos));
                        break;
                }
                break;
            // Level 9 passes TYPE5 to every EM call it makes. For BL it uses TYPE3 and TYPE4, with
            // optional TYPE1/TYPE2.
            case 9:
                switch (idx)
                {
                    // This branch has no standalone BL call. The column 1 relation has exactly two
                    // TYPE3 members. The column 5 relation has a TYPE4 member, zero to four
                    // optional members and a TYPE5 EM member at column 6, so 2 to 6 members. The
                    // EM call at column 3 is not attached.
                    case 3:
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE5, GetTileToPos(3, 0, basePos));

                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE2, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        EM(EnemyType.TYPE5, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // The first relation's EM member uses GetTileToPos(1, 0, basePos), the same
                    // argument that created the relation, instead of rel.BasePosition. Both
                    // relations end with exactly three members, and nothing in this branch calls
                    // Utils.GetRandomBool.
                    case 2:
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE5, GetTileToPos(1, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(6, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE5, GetTileToPos(7, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // The column 3 relation has a TYPE1 member and a TYPE5 EM member. The column 7
                    // relation has two TYPE3 and one TYPE4 at its base, an optional TYPE1 and a
                    // TYPE5 EM member at column 8, so 4 or 5 members.
                    case 1:
                        rel = CreateTowerRelation(GetTileToPos(3, 0, basePos));
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE5, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(7, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(8, 0, basePos)).AddRel(rel);
                        EM(EnemyType.TYPE5, GetTileToPos(8, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // The second member comes from P3(basePos) but still joins the column 2
                    // relation through AddRel. The relation ends with 4 or 5 members. After its
                    // InitView come a standalone TYPE1 BL call at column 7 and a TYPE5 EM call at
                    // column 8.
                    default:
                        rel = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, P3(basePos)).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE5, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        BL(BlockType.TYPE1, GetTileToPos(7, 0, basePos));
                        EM(EnemyType.TYPE5, GetTileToPos(8, 0, basePos));
                        break;
                }
                break;
            // Level 8 uses TYPE3 and TYPE1 for BL and TYPE4 and TYPE5 for EM. Only two of its
            // branches contain a random member.
            case 8:
                switch (idx)
                {
                    // A standalone TYPE3 BL call at column 1 and a TYPE4 EM call at column 3 come
                    // before the only relation, at column 5. That relation's TYPE1 and TYPE5
                    // members both take P6(basePos). It always has four members, since nothing
                    // here is random.
                    case 3:
                        BL(BlockType.TYPE3, GetTileToPos(1, 0, basePos));
                        EM(EnemyType.TYPE4, GetTileToPos(3, 0, basePos));

                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE1, P6(basePos)).AddRel(rel);
                        EM(EnemyType.TYPE5, P6(basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // The column 1 relation gets one TYPE3 member at its base and one at
                    // P2(basePos). The TYPE5 EM call at column 4 stands alone. The column 6
                    // relation has a TYPE3 member and a TYPE4 EM member at column 7. No random or
                    // _serial check applies.
                    case 2:
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, P2(basePos)).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE5, GetTileToPos(4, 0, basePos));

                        rel = CreateTowerRelation(GetTileToPos(6, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE4, GetTileToPos(7, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // The TYPE4 EM call at column 3 comes before the column 4 relation and is not
                    // attached; that relation holds a TYPE3 and a TYPE1 member. The column 7
                    // relation has two TYPE3 members, an optional TYPE1 and a TYPE5 EM member at
                    // column 8, so 3 or 4 members.
                    case 1:
                        EM(EnemyType.TYPE4, GetTileToPos(3, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(4, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(7, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(8, 0, basePos)).AddRel(rel); ;
                        EM(EnemyType.TYPE5, GetTileToPos(8, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // The column 1 relation collects members both at its base and at column 2. It
                    // has two TYPE3 at the base, then a TYPE3, an optional TYPE1 and a TYPE4 EM
                    // member at column 2, so 4 or 5 members. The TYPE1 BL call at column 6 and the
                    // TYPE5 EM call at column 8 stand alone.
                    default:
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, GetTileToPos(2, 0, basePos)).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, GetTileToPos(2, 0, basePos)).AddRel(rel);
                        EM(EnemyType.TYPE4, GetTileToPos(2, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        BL(BlockType.TYPE1, GetTileToPos(6, 0, basePos));
                        EM(EnemyType.TYPE5, GetTileToPos(8, 0, basePos));
                        break;
                }
                break;
            // Level 7 uses only TYPE3 and TYPE1 for BL and only TYPE4 for EM. None of its calls is
            // random or gated by _serial, so each idx branch always makes the same calls.
            case 7:
                switch (idx)
                {
                    // The TYPE3 BL call at column 1 and the TYPE4 EM call at column 3 are
                    // standalone. The column 5 relation has two TYPE3 members and a TYPE4 EM
                    // member at column 6.
                    case 3:
                        BL(BlockType.TYPE3, GetTileToPos(1, 0, basePos));
                        EM(EnemyType.TYPE4, GetTileToPos(3, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE4, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    case 2:
                        // The first relation holds only two TYPE3 blocks; the EM call at column 4
                        // runs after its InitView and stays out. The column 6 relation pairs one
                        // TYPE3 with the EM member at column 7.
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        rel.InitView();
                        EM(EnemyType.TYPE4, GetTileToPos(4, 0, basePos));

                        rel = CreateTowerRelation(GetTileToPos(6, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE4, GetTileToPos(7, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    case 1:
                        EM(EnemyType.TYPE4, GetTileToPos(1, 0, basePos));
                        // The column 5 relation has a single member, a TYPE1. InitView is still
                        // called, so a one-member relation goes through the same steps as a larger
                        // one.
                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        // The column 7 relation has three TYPE3 members at its base plus the TYPE4
                        // EM member at column 8, four in all.
                        rel = CreateTowerRelation(GetTileToPos(7, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE4, GetTileToPos(8, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // The column 2 relation gets three TYPE3 members and a TYPE4 EM member, all at
                    // its BasePosition, four members in all. The TYPE1 BL call at column 6 and the
                    // EM call at column 8 are standalone.
                    default:
                        rel = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE4, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        BL(BlockType.TYPE1, GetTileToPos(6, 0, basePos));
                        EM(EnemyType.TYPE4, GetTileToPos(8, 0, basePos));
                        break;
                }
                break;
            // Level 6 uses TYPE2 and TYPE4 for BL and TYPE2 and TYPE3 for EM. None of its calls is
            // random or gated by _serial.
            case 6:
                switch (idx)
                {
                    // The TYPE2 BL call at column 3 comes right after the column 2 relation's
                    // InitView, so it is not attached even though it sits next to that relation.
                    // The column 6 relation has two TYPE4 members and a TYPE3 EM member.
                    case 3:
                        rel = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        rel.InitView();
                        BL(BlockType.TYPE2, GetTileToPos(3, 0, basePos));
                        EM(EnemyType.TYPE2, GetTileToPos(4, 0, basePos));

                        rel = CreateTowerRelation(GetTileToPos(6, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE3, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // Standalone TYPE2 BL calls at columns 0 and 3 bracket the first relation.
                    // Each relation here ends with three members: two BL members and one EM
                    // member.
                    case 2:
                        BL(BlockType.TYPE2, GetTileToPos(0, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE3, GetTileToPos(2, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        BL(BlockType.TYPE2, GetTileToPos(3, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(6, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE2, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // Both EM calls are attached here. The TYPE2 EM member at column 3 joins the
                    // column 2 relation, and the TYPE3 EM member joins the column 5 relation,
                    // giving three and four members.
                    case 1:
                        rel = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE2, GetTileToPos(3, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE3, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    // Unlike the other level 6 branches, both EM calls here come after an InitView
                    // and stay unattached. The relations hold only BL members: two TYPE4 at column
                    // 0 and three TYPE2 at column 5.
                    default:
                        rel = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        rel.InitView();
                        EM(EnemyType.TYPE2, GetTileToPos(3, 0, basePos));

                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        rel.InitView();
                        EM(EnemyType.TYPE3, GetTileToPos(6, 0, basePos));
                        break;
                }
                break;
            // Level 5 passes only TYPE3 to EM and mixes TYPE3 and TYPE4 within one relation. None
            // of its calls is random.
            case 5:
                switch (idx)
                {
                    // The column 1 relation receives TYPE3, TYPE4 and TYPE3 in that AddRel order.
                    // The TYPE2 BL call at column 0, the TYPE4 BL call at column 5 and the EM call
                    // at column 7 are standalone.
                    case 3:
                        BL(BlockType.TYPE2, GetTileToPos(0, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        rel.InitView();
                        BL(BlockType.TYPE4, GetTileToPos(5, 0, basePos));
                        EM(EnemyType.TYPE3, GetTileToPos(7, 0, basePos));
                        break;
                    // Standalone TYPE3 and TYPE2 BL calls at columns 0 and 3 come before the
                    // column 4 relation, which holds TYPE4, TYPE3 and TYPE4. The EM call at column
                    // 6 comes after InitView and is not attached.
                    case 2:
                        BL(BlockType.TYPE3, GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE2, GetTileToPos(3, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(4, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        rel.InitView();
                        EM(EnemyType.TYPE3, GetTileToPos(6, 0, basePos));
                        break;
                    // The column 2 relation has three BL members. The column 5 relation has one
                    // TYPE4 member plus the EM member, two in all.
                    case 1:
                        rel = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE3, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    default:
                        // The column 0 relation has two BL members. The second relation is created
                        // at column 4, but its EM member uses column 5 and is still attached
                        // through AddRel.
                        rel = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(4, 0, basePos));
                        BL(BlockType.TYPE4, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE3, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                }
                break;
            // Level 4 uses TYPE1 and TYPE2 for EM. Its EM calls appear both inside and outside
            // relations, depending on the idx branch.
            case 4:
                switch (idx)
                {
                    // Each relation here includes its EM member. The column 0 relation pairs a
                    // TYPE2 with a TYPE1 EM member; the column 6 relation pairs two TYPE3 with a
                    // TYPE2 EM member.
                    case 3:
                        rel = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE1, GetTileToPos(0, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(6, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE2, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    case 2:
                        // The standalone TYPE2 BL call at column 0 comes before the column 1
                        // relation. The second relation is created at column 5 but takes its TYPE2
                        // EM member from column 6.
                        BL(BlockType.TYPE2, GetTileToPos(0, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE1, GetTileToPos(1, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE2, GetTileToPos(6, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    case 1:
                        // The TYPE2 EM call at column 1 runs after the first relation's InitView
                        // and stays out. The column 5 relation ends with three members, including
                        // the TYPE1 EM member.
                        rel = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        rel.InitView();
                        EM(EnemyType.TYPE2, GetTileToPos(1, 0, basePos));

                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE1, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    default:
                        // The TYPE2 BL call at column 0 and the TYPE2 EM call at column 2 are
                        // standalone. The column 4 relation has two TYPE3 members and the TYPE1 EM
                        // member at column 5.
                        BL(BlockType.TYPE2, GetTileToPos(0, 0, basePos));
                        EM(EnemyType.TYPE2, GetTileToPos(2, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(4, 0, basePos));
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE3, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE1, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                }
                break;
            // Levels 3, 2 and 1 are the only levels that read _serial. A call guarded by 10 <
            // _serial runs only when _serial is at least 11. For example, with _serial 10 the
            // TYPE1 EM call is skipped, and with 11 it is made.
            case 3:
                switch (idx)
                {
                    case 3:
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        // When the _serial check fails, the column 1 relation ends with three
                        // TYPE2 members instead of four; InitView runs either way.
                        if (10 < _serial) EM(EnemyType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        // The column 4 relation always has two TYPE2 members and a TYPE1 member.
                        // The TYPE2 EM call at column 5 is not attached.
                        rel = CreateTowerRelation(GetTileToPos(4, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE2, GetTileToPos(5, 0, basePos));
                        break;
                    case 2:
                        BL(BlockType.TYPE2, GetTileToPos(0, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        // This gated EM call uses P3(basePos) and is attached to neither relation,
                        // so skipping it leaves both relations unchanged.
                        if (10 < _serial) EM(EnemyType.TYPE1, P3(basePos));

                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE2, GetTileToPos(6, 0, basePos));
                        break;
                    case 1:
                        // Three relations are created at columns 0, 4 and 5. Only the last one
                        // gets the optional TYPE1 member and the TYPE2 EM member, so it has 2 or 3
                        // members. The TYPE1 BL call at column 6 comes after its InitView and is
                        // not attached.
                        rel = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(4, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE2, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        BL(BlockType.TYPE1, GetTileToPos(6, 0, basePos));
                        break;
                    default:
                        // The optional TYPE1 joins the column 0 relation, giving it 2 or 3
                        // members. Standalone TYPE2 BL calls at columns 1 and 4 sit between the
                        // two relations.
                        rel = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        BL(BlockType.TYPE2, GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE2, GetTileToPos(4, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE2, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                }
                break;
            // Level 2 uses only TYPE1 and TYPE2 for BL and only TYPE1 for EM. In the idx 3 and idx
            // 2 branches, the EM calls gated by _serial are standalone.
            case 2:
                switch (idx)
                {
                    case 3:
                        // This gated call runs before any relation exists and takes P1(basePos).
                        // With _serial at or below 10, this branch makes only the two relations'
                        // calls.
                        if (10 < _serial) EM(EnemyType.TYPE1, P1(basePos));

                        rel = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        // The second relation always has two members: a TYPE2 BL member and the
                        // TYPE1 EM member at column 5.
                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE1, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        rel.InitView();

                        break;
                    case 2:
                        // No relation exists before column 5. The BL calls at columns 0, 1 and 4
                        // and the gated EM call at P2(basePos) are all standalone. The column 5
                        // relation ends with 2 or 3 members.
                        BL(BlockType.TYPE1, GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE2, GetTileToPos(1, 0, basePos));

                        if (10 < _serial) EM(EnemyType.TYPE1, P2(basePos));

                        BL(BlockType.TYPE1, GetTileToPos(4, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        EM(EnemyType.TYPE1, GetTileToPos(5, 0, basePos)).AddRel(rel);
                        rel.InitView();
                        break;
                    case 1:
                        // The column 5 relation holds 2 or 3 BL members and no EM member. The
                        // TYPE1 EM call at column 6 comes after its InitView.
                        rel = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        rel = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        if (Utils.GetRandomBool()) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE1, GetTileToPos(6, 0, basePos));
                        break;
                    default:
                        // This branch makes standalone TYPE2 and TYPE1 BL calls at columns 0 and
                        // 1, a column 4 relation with a TYPE2 and a TYPE1 member, and then an
                        // unattached EM call at column 5. Nothing here is random or gated.
                        BL(BlockType.TYPE2, GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE1, GetTileToPos(1, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(4, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();
                        EM(EnemyType.TYPE1, GetTileToPos(5, 0, basePos));
                        break;
                }
                break;
            // In level 1 the _serial check adds a BL call rather than an EM call. Each idx branch
            // makes exactly one TYPE1 EM call and one gated TYPE1 BL call, and nothing in level 1
            // is random.
            case 1:
                switch (idx)
                {
                    // With _serial 11, the column 2 relation ends with three members (TYPE2,
                    // TYPE1, TYPE1); with _serial 10, it has two.
                    case 3:
                        rel = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        if(10 < _serial) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();

                        EM(EnemyType.TYPE1, GetTileToPos(5, 0, basePos));
                        break;
                    // This is the only branch in the method that calls neither CreateTowerRelation
                    // nor AddRel, so rel is never assigned here and every call is standalone.
                    case 2:
                        BL(BlockType.TYPE2, GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE1, GetTileToPos(4, 0, basePos));
                        if (10 < _serial) BL(BlockType.TYPE1, GetTileToPos(5, 0, basePos));
                        EM(EnemyType.TYPE1, GetTileToPos(6, 0, basePos));
                        break;
                    case 1:
                        // The gated TYPE1 joins the column 0 relation. The TYPE1 BL call at column
                        // 4 comes after InitView and stays out.
                        rel = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        BL(BlockType.TYPE2, rel.BasePosition).AddRel(rel);
                        if (10 < _serial) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();
                        BL(BlockType.TYPE1, GetTileToPos(4, 0, basePos));
                        EM(EnemyType.TYPE1, GetTileToPos(5, 0, basePos));
                        break;
                    default:
                        // The TYPE2 BL call at column 0 is standalone. The column 1 relation has
                        // one or two TYPE1 members, depending on _serial.
                        BL(BlockType.TYPE2, GetTileToPos(0, 0, basePos));
                        rel = CreateTowerRelation(GetTileToPos(1, 0, basePos));
                        BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        if (10 < _serial) BL(BlockType.TYPE1, rel.BasePosition).AddRel(rel);
                        rel.InitView();
                        EM(EnemyType.TYPE1, GetTileToPos(5, 0, basePos));
                        break;
                }
                break;
            // Any other level, including 0, negative values and 12 to 100, only logs through
            // Debug.LogError and makes no BL or EM call.
            default:
                Debug.LogError("対応していません");
                break;
        }
    }
    #endregion
}
