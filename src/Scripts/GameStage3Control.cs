/*
 * Lays out one pattern of stage objects around basePos, choosing a hard-coded arrangement by level
 * and, for levels 1 through 11, also by the value GetLevelIdx returns. Each arrangement makes
 * TowerRelation objects through TW, then makes BL and EM calls. A returned object that gets
 * AddRel(tower) is tied to that tower, and one without AddRel stands alone. Every tower gets
 * InitView only after its last AddRel, and the shared local tower is then reassigned for the next
 * group. Positions come from the P0 to P8 helpers, or from GetTileToPos in one case, each given
 * basePos.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Stage-3 subclass of GameStageBaseControl whose only member here is the CreatePattern override,
/// which holds all of this stage's layouts as straight-line code.
/// </summary>
public class GameStage3Control : GameStageBaseControl {
	/// <summary>
	/// Returns nothing; its whole effect comes through the TW, BL, EM, AddRel and InitView calls. A
	/// level with no case here reaches the outer default, logs an error and creates nothing, so a
	/// new level needs its own case here.
	/// </summary>
	protected override void CreatePattern(Vector2 basePos, int level) {
		// Read once before the level switch, so every nested switch below sees the same value.
		// Values 3, 2 and 1 pick fixed variants, and any other value, including 0 or a negative,
		// falls to the inner default. Levels 101 and 102 do not consult it.
		int idx = GetLevelIdx();
		// Reused for every group: each TW result is stored here, linked to by the AddRel calls
		// that follow, and finished with InitView before the next TW overwrites it. No branch
		// calls AddRel before its own TW.
		TowerRelation tower = null;
		// Levels 101 and 102 have a single layout each, and levels 11 down to 1 each split four
		// ways on idx. The order of the cases does not affect which branch runs, because C#
		// matches a switch by value.
		switch (level) {
            // Level 102 is level 101 with two more stacked BL calls, seven instead of five, and
            // EnemyType.TYPE12 instead of TYPE11.
            case 102:
                tower = TW(P0(basePos));
                // All seven calls get the same position, tower.BasePosition, and each
                // AddRel(tower) ties the returned object to this one tower.
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                // Called only after the last AddRel of the group, the same order every tower in
                // this method follows.
                tower.InitView();

                // No AddRel follows, so this EM result is not tied to the tower.
                EM(EnemyType.TYPE12, P5(basePos));
                break;
            case 101:
                // This is the only branch that takes the tower position from GetTileToPos(0, 0,
                // basePos) instead of a P helper.
                tower = TW(GetTileToPos(0, 0, basePos));
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
                tower.InitView();

                // Level 101 ends with an unlinked EM of EnemyType.TYPE11 at P5.
                EM(EnemyType.TYPE11, P5(basePos));
                break;
            // Levels 11 down to 1 share one shape: an inner switch on idx with cases 3, 2, 1 and a
            // default, each a fixed list of calls. Optional calls gated by Utils.GetRandomBool
            // appear only in levels 8 to 11, so levels 7 down to 1 give the same layout every time
            // for a given idx. Level 11 uses only EnemyType.TYPE6.
            case 11:
			switch(idx) {
			// idx 3: a lone BL at P0 and an EM at P2 come before the tower at P4, and a final
			// unlinked EM goes at P7.
			case 3:
				BL(BlockType.TYPE4, P0(basePos));
				EM(EnemyType.TYPE6, P2(basePos));

				tower = TW(P4(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				// Linked objects need not share the tower's base: these two go at P5 and P4 and
				// still get AddRel(tower).
				BL(BlockType.TYPE3, P5(basePos)).AddRel(tower);
				BL(BlockType.TYPE3, P4(basePos)).AddRel(tower);
				// Each GetRandomBool call is a separate draw. When it returns false the TYPE2 call
				// is skipped entirely, so this tower ends up with either four or five linked BL
				// results.
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE2, P5(basePos)).AddRel(tower);
				EM(EnemyType.TYPE6, P5(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE6, P7(basePos));
				break;
			// idx 2: two towers, at P1 and P6, with an unlinked EM at P4 between them. The first
			// tower gets InitView before TW reassigns the local.
			case 2:
				tower = TW(P1(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				// This optional TYPE1 call and the unconditional TYPE1 call after it both use P2,
				// so P2 gets one or two TYPE1 calls depending on the draw.
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, P2(basePos)).AddRel(tower);
				BL(BlockType.TYPE1, P2(basePos)).AddRel(tower);
				EM(EnemyType.TYPE6, P2(basePos)).AddRel(tower);
				tower.InitView();
				
				EM(EnemyType.TYPE6, P4(basePos));

				tower = TW(P6(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, P7(basePos)).AddRel(tower);
				EM(EnemyType.TYPE6, P7(basePos)).AddRel(tower);
				tower.InitView();
				
				break;
			// idx 1: an unlinked EM at P1, then towers at P3 and P6.
			case 1:
				EM(EnemyType.TYPE6, P1(basePos));

				tower = TW(P3(basePos));
				// This BL goes at P2 while the tower is at P3, yet it is still linked, because the
				// link comes from AddRel and not from position.
				BL(BlockType.TYPE3, P2(basePos)).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE6, tower.BasePosition).AddRel(tower);
				tower.InitView();

				tower = TW(P6(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, P7(basePos)).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, P7(basePos)).AddRel(tower);
				EM(EnemyType.TYPE6, P7(basePos)).AddRel(tower);
				tower.InitView();
				
				break;
			// Any idx other than 3, 2 or 1 lands here.
			default:


				tower = TW(P3(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				// Two TYPE3 calls at P2 are linked to the tower at P3, after two TYPE4 calls at
				// the tower base.
				BL(BlockType.TYPE3, P2(basePos)).AddRel(tower);
				BL(BlockType.TYPE3, P2(basePos)).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);

				// The EM is linked last, after the optional BL, so the draw only decides whether a
				// TYPE2 comes before it.
				EM(EnemyType.TYPE6, tower.BasePosition).AddRel(tower);
				tower.InitView();
				
				EM(EnemyType.TYPE6, P5(basePos));

				// Standalone BL at P7, placed between unlinked EM calls at P5 and P8.
				BL(BlockType.TYPE1, P7(basePos));
				
				EM(EnemyType.TYPE6, P8(basePos));
				
				break;
			}
			break;
		// Level 10 mixes EnemyType.TYPE5 and TYPE6.
		case 10:
			switch(idx) {
			case 3:
				BL(BlockType.TYPE4, P1(basePos));
				EM(EnemyType.TYPE5, P3(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, P6(basePos)).AddRel(tower);
				BL(BlockType.TYPE3, P5(basePos)).AddRel(tower);
				// Two independent draws: across the four outcomes P6 gets zero extra BL calls, one
				// (TYPE1 or TYPE2), or both, before the linked EM.
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, P6(basePos)).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE2, P6(basePos)).AddRel(tower);
				EM(EnemyType.TYPE6, P6(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE5, P8(basePos));
				
				break;
			// idx 2: towers at P1 and P6 on either side of an unlinked TYPE6 EM at P4.
			case 2:
				tower = TW(P1(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, P2(basePos)).AddRel(tower);
				EM(EnemyType.TYPE5, P2(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE6, P4(basePos));

				// The second tower gets only one BL at its base, and its linked EM goes at P7.
				tower = TW(P6(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE5, P7(basePos)).AddRel(tower);
				tower.InitView();

				break;
			case 1:
				EM(EnemyType.TYPE5, P2(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE3, P4(basePos)).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				// The optional TYPE1 also uses the base, on top of the required one, so the base
				// gets one or two TYPE1 calls.
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE5, tower.BasePosition).AddRel(tower);
				tower.InitView();

				// The second tower gets three BL calls at its base, with its optional TYPE1 and
				// its linked EM at P8.
				tower = TW(P7(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, P8(basePos)).AddRel(tower);
				EM(EnemyType.TYPE6, P8(basePos)).AddRel(tower);
				tower.InitView();

				break;
			// default: with two draws at the tower base, true then false adds one TYPE1 and no
			// TYPE2, which gives four BL calls at P2 before the EM.
			default:

				tower = TW(P2(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);

				EM(EnemyType.TYPE5, tower.BasePosition).AddRel(tower);
				tower.InitView();
				EM(EnemyType.TYPE6, P4(basePos));

				// Standalone TYPE3 at P6 with no AddRel, unlike the BL calls above it.
				BL(BlockType.TYPE3, P6(basePos));

				EM(EnemyType.TYPE5, P8(basePos));

				break;
			}
			break;
		// Level 9 uses only EnemyType.TYPE5.
		case 9:
			switch(idx) {
			case 3:

				tower = TW(P1(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE5, P3(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				// Four separate draws can add up to four BL calls at P6, in the order TYPE1,
				// TYPE2, TYPE1, TYPE2. For draws true, false, true, false the tower gets two TYPE1
				// results besides its base TYPE4, then the EM at P6.
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, P6(basePos)).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE2, P6(basePos)).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, P6(basePos)).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE2, P6(basePos)).AddRel(tower);
				EM(EnemyType.TYPE5, P6(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE5, P8(basePos));
				break;
			// idx 2: this layout has no draws; one tower at P1 and one at P6, with an unlinked EM
			// at P4.
			case 2:
				tower = TW(P1(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE5, P2(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE5, P4(basePos));

				tower = TW(P6(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE5, P7(basePos)).AddRel(tower);
				tower.InitView();

				break;
			case 1:
				EM(EnemyType.TYPE5, P2(basePos));

				tower = TW(P5(basePos));
				// TYPE4 at P4 is tied to the tower at P5, one slot before it.
				BL(BlockType.TYPE4, P4(basePos)).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE5, tower.BasePosition).AddRel(tower);
				tower.InitView();

				tower = TW(P7(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, P8(basePos)).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, P8(basePos)).AddRel(tower);
				EM(EnemyType.TYPE5, P8(basePos)).AddRel(tower);
				tower.InitView();

				break;
			// default: two towers come back to back at P2 and P5 with no unlinked object between
			// them, then a standalone BL at P7 and an EM at P8.
			default:

				tower = TW(P2(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE5, tower.BasePosition).AddRel(tower);
				tower.InitView();

				tower = TW(P5(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE5, tower.BasePosition).AddRel(tower);
				tower.InitView();

				BL(BlockType.TYPE1, P7(basePos));

				EM(EnemyType.TYPE5, P8(basePos));

				break;
			}
			break;
		// Level 8 mixes EnemyType.TYPE4 and TYPE5 and uses only BlockType TYPE1 and TYPE3.
		case 8:
			switch(idx) {
			case 3:
				BL(BlockType.TYPE3, P1(basePos));
				EM(EnemyType.TYPE4, P3(basePos));

				// idx 3: one tower at P5 between unlinked objects at P1, P3 and P7.
				tower = TW(P5(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, P6(basePos)).AddRel(tower);
				EM(EnemyType.TYPE5, P6(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE4, P7(basePos));
				break;
			case 2:
				tower = TW(P1(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, P2(basePos)).AddRel(tower);
				EM(EnemyType.TYPE4, P2(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE4, P4(basePos));

				tower = TW(P6(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE5, P7(basePos)).AddRel(tower);
				tower.InitView();

				break;
			case 1:
				EM(EnemyType.TYPE4, P3(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE4, tower.BasePosition).AddRel(tower);
				tower.InitView();

				tower = TW(P7(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				// This is the only draw in level 8's idx 1 layout. It can add a TYPE1 at P8 before
				// the linked EM there.
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, P8(basePos)).AddRel(tower);
				EM(EnemyType.TYPE5, P8(basePos)).AddRel(tower);
				tower.InitView();

				break;
			default:

				tower = TW(P1(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, P2(basePos)).AddRel(tower);
				if (Utils.GetRandomBool())
					BL(BlockType.TYPE1, P2(basePos)).AddRel(tower);
				EM(EnemyType.TYPE5, P2(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE4, P4(basePos));

				// This tower gets two TYPE1 calls but no linked EM, and the EM at P8 that follows
				// is unlinked.
				tower = TW(P6(basePos));
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE4, P8(basePos));
				break;
			}
			break;
		// Level 7 uses only EnemyType.TYPE4.
		case 7:
			switch(idx) {
			case 3:
				BL(BlockType.TYPE3, P1(basePos));
				EM(EnemyType.TYPE4, P3(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				// The linked EM goes at P6, one slot past the tower's P5.
				EM(EnemyType.TYPE4, P6(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE4, P7(basePos));
				break;
			case 2:
				tower = TW(P1(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE4, P2(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE4, P4(basePos));

				tower = TW(P7(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE4, P8(basePos)).AddRel(tower);
				tower.InitView();

				break;
			// idx 1: the first tower, at P1, holds a single TYPE1 BL and a linked EM at its base.
			case 1:
				tower = TW(P1(basePos));
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE4, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE4, P6(basePos));

				tower = TW(P7(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE4, P8(basePos)).AddRel(tower);
				tower.InitView();

				break;
			default:

				tower = TW(P2(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE4, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE4, P4(basePos));

				// Standalone BL at P6 with no AddRel.
				BL(BlockType.TYPE1, P6(basePos));



				EM(EnemyType.TYPE4, P8(basePos));

				break;
			}
			break;
		// Level 6 mixes EnemyType.TYPE3 and TYPE4.
		case 6:
			switch(idx) {
			case 3:

				tower = TW(P2(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE3, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE4, P4(basePos));

				tower = TW(P6(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE3, P7(basePos)).AddRel(tower);
				tower.InitView();
				
				break;
			// idx 2: three towers, at P0, P2 and P6, and every BL and EM here is linked to one of
			// them.
			case 2:
				tower = TW(P0(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE4, P0(basePos)).AddRel(tower);
				tower.InitView();

				tower = TW(P2(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE3, P2(basePos)).AddRel(tower);
				tower.InitView();
				

				tower = TW(P6(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE3, P6(basePos)).AddRel(tower);
				tower.InitView();

				break;
			case 1:
				tower = TW(P1(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, P2(basePos)).AddRel(tower);
				EM(EnemyType.TYPE3, P2(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE3, P4(basePos));

				tower = TW(P6(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE4, P6(basePos)).AddRel(tower);
				tower.InitView();

				break;
			// default: two towers, at P0 and P5, each followed by an unlinked EM.
			default:

				tower = TW(P0(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE4, P1(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE3, P3(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				// This tower gets three BL calls and no linked EM.
				tower.InitView();

				EM(EnemyType.TYPE3, P7(basePos));

				break;
			}
			break;
		// Level 5 mixes EnemyType.TYPE2 and TYPE3, and each idx variant holds one or two towers.
		case 5:
			switch(idx) {
			case 3:
				// Standalone TYPE2 at P0 before the tower at P1.
				BL(BlockType.TYPE2, P0(basePos));
				tower = TW(P1(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();

				BL(BlockType.TYPE4, P5(basePos));

				EM(EnemyType.TYPE3, P7(basePos));
				// Two unlinked EM calls in a row, at P7 and P8.
				EM(EnemyType.TYPE3, P8(basePos));

				break;
			// idx 2: standalone calls at P0, P2 and P4 come before the only tower, at P5.
			case 2:
				BL(BlockType.TYPE3, P0(basePos));
				EM(EnemyType.TYPE3, P2(basePos));

				BL(BlockType.TYPE2, P4(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE3, P7(basePos));
				break;
			case 1:
				EM(EnemyType.TYPE3, P1(basePos));

				tower = TW(P2(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				// The linked EM goes at P3, one slot past the tower's P2.
				EM(EnemyType.TYPE2, P3(basePos)).AddRel(tower);
				tower.InitView();

				tower = TW(P6(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE3, P7(basePos)).AddRel(tower);
				tower.InitView();

				break;
			default:

				tower = TW(P0(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, P0(basePos)).AddRel(tower);
				tower.InitView();

				tower = TW(P4(basePos));
				BL(BlockType.TYPE4, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE3, P5(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE3, P7(basePos));
				break;
			}
			break;
		// Level 4 mixes EnemyType.TYPE1, TYPE2 and TYPE3.
		case 4:
			switch(idx) {
			case 3:
				tower = TW(P0(basePos));
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();
				
				EM(EnemyType.TYPE3, P4(basePos));

				tower = TW(P6(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, P6(basePos)).AddRel(tower);
				tower.InitView();
				
				break;
			case 2:
				BL(BlockType.TYPE2, P0(basePos));

				tower = TW(P1(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				tower = TW(P5(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				// TYPE1 at P6 is linked to the tower at P5, and so is the EM at the same P6 that
				// follows.
				BL(BlockType.TYPE1, P6(basePos)).AddRel(tower);
				EM(EnemyType.TYPE3, P6(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE2, P7(basePos));
				break;
			case 1:
				tower = TW(P0(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();

				BL(BlockType.TYPE1, P1(basePos));

				EM(EnemyType.TYPE3, P2(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, P6(basePos)).AddRel(tower);
				tower.InitView();
				break;
			// default: two standalone BL calls at P0 and P1 and an unlinked EM at P2 come before
			// the only tower, at P4.
			default:

				BL(BlockType.TYPE2, P0(basePos));
				BL(BlockType.TYPE1, P1(basePos));

				EM(EnemyType.TYPE2, P2(basePos));

				tower = TW(P4(basePos));
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE3, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, P5(basePos)).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE3, P7(basePos));

				break;
			}
			break;
		// Level 3 mixes EnemyType.TYPE1 and TYPE2 and uses only BlockType TYPE1 and TYPE2.
		case 3:
			switch(idx) {
			case 3:

				tower = TW(P1(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE1, P2(basePos));

				tower = TW(P6(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				// InitView runs before the next EM, which has no AddRel and so stays outside this
				// tower.
				tower.InitView();
				EM(EnemyType.TYPE2, P7(basePos));
				break;
			case 2:
				BL(BlockType.TYPE2, P0(basePos));

				tower = TW(P1(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE2, P3(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE1, P7(basePos));
				break;
			// idx 1: three towers, at P0, P4 and P5, then one standalone BL at P6.
			case 1:

				tower = TW(P0(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();

				tower = TW(P4(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				tower = TW(P5(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();


				BL(BlockType.TYPE1, P6(basePos));
				break;
			// default: towers at P0 and P5 with standalone TYPE2 calls at P1 and P4 between them.
			default:

				tower = TW(P0(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();

				BL(BlockType.TYPE2, P1(basePos));

				BL(BlockType.TYPE2, P4(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE1, P7(basePos));
				break;
			}
			break;
		// Level 2 mixes EnemyType.TYPE1 and TYPE2 and uses only BlockType TYPE1 and TYPE2.
		case 2:
			switch(idx) {
			case 3:
				tower = TW(P2(basePos));
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE1, P3(basePos));

				tower = TW(P6(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				break;
			// idx 2: three towers at P0, P1 and P6, and the first has two BL calls but no linked
			// EM.
			case 2:
				tower = TW(P0(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				tower = TW(P1(basePos));
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE2, tower.BasePosition).AddRel(tower);
				tower.InitView();
				

				// Standalone TYPE1 at P4 between the second and third towers.
				BL(BlockType.TYPE1, P4(basePos));


				tower = TW(P6(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE1, P8(basePos));

				break;
			case 1:

				tower = TW(P0(basePos));
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE2, P3(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE1, P6(basePos));

				break;
			// default: the same opening of a TYPE2 BL at P0, a TYPE1 BL at P1 and an EM at P2 as
			// level 1's default, but with EnemyType.TYPE2 and a single tower at P4.
			default:

				BL(BlockType.TYPE2, P0(basePos));
				BL(BlockType.TYPE1, P1(basePos));

				EM(EnemyType.TYPE2, P2(basePos));

				tower = TW(P4(basePos));
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE1, P6(basePos));

				break;
			}
			break;
		// Level 1 uses only EnemyType.TYPE1 and BlockType TYPE1 and TYPE2.
		case 1:
			switch(idx) {
			case 3:

				tower = TW(P2(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE1, P4(basePos));

				BL(BlockType.TYPE2, P7(basePos));


				EM(EnemyType.TYPE1, P8(basePos));

				break;
			case 2:
				// idx 2: a standalone BL at P0, one tower at P1, then unlinked calls at P4, P5 and
				// P7.
				BL(BlockType.TYPE2, P0(basePos));
				tower = TW(P1(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				BL(BlockType.TYPE1, P4(basePos));

				EM(EnemyType.TYPE1, P5(basePos));

				EM(EnemyType.TYPE1, P7(basePos));

				break;
			case 1:

				tower = TW(P0(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				// The tower at P0 has already had InitView when TW overwrites the local here for
				// the second tower, at P1.
				tower = TW(P1(basePos));
				BL(BlockType.TYPE1, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();
				

				BL(BlockType.TYPE1, P4(basePos));

				EM(EnemyType.TYPE1, P5(basePos));

				break;
			default:

				BL(BlockType.TYPE2, P0(basePos));
				BL(BlockType.TYPE1, P1(basePos));

				EM(EnemyType.TYPE1, P2(basePos));

				tower = TW(P5(basePos));
				BL(BlockType.TYPE2, tower.BasePosition).AddRel(tower);
				EM(EnemyType.TYPE1, tower.BasePosition).AddRel(tower);
				tower.InitView();

				EM(EnemyType.TYPE1, P8(basePos));

				break;
			}
			break;
		// Any level not listed, such as 0, 12 to 100, or anything above 102, falls here. No TW, BL
		// or EM call runs, and an error is logged through Unity's Debug.LogError.
		default:
			Debug.LogError("対応していません");
			break;
		}
	}
}
