/*
 * Lays out the tutorial stage: ten patterns of blocks, enemies and block towers go ten tiles apart
 * along x, with an optional treasure near the end. The base Init calls InitObjects after it has
 * stored the containers, and InitObjects picks the sequence of levels. CreatePattern turns one
 * level into objects. For levels 3 and 4 it uses the base class's shuffled variant index to choose
 * one of four layouts. Every object is made through the base class creators, so it joins the
 * shared object list that Init then sorts by x.
 */
using UnityEngine;

public class GameStage0Control : GameStageBaseControl
{
    public GameStage0Control()
    {
    }

    protected override void InitObjects(Vector2 basePos)
    {
        // Patterns begin five tiles right of the stage base. Slot idx sits idx*10 tiles past that,
        // so the ten slots here cover offsets 0 to 90.
        Vector2 startPos = GetTileToPos(kStageStartMarginTile, 0f, basePos);
        DataManager dm = DataManager.Instance;
        int idx = 0;
        switch (GetStageId())
        {
        case 1: // チュートリアル
            // The sequence is one level-1 pattern, one level-2 pattern, four level-3 patterns and
            // four level-4 patterns, in slots 0 through 9.
            CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 1);
            CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 2);
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 3);
            }
            for (int i = 0; i < 4; ++i)
            {
                CreatePattern(GetTileToPos((idx++) * 10, 0, startPos), 4);
            }
            // The treasure sits 97 tiles past the start, after the last slot. CreateTreasure
            // itself also returns null unless the base class set _isTreasure.
            if (dm.Quest.GetIsTutorialStage() && dm.Quest.LastTreasureSerial.Value < _serial)
            {
                CreateTreasure(0, GetTileToPos((98f - 1f), 0, startPos));
            }
            break;
        }
    }

    protected override void CreatePattern(Vector2 basePos, int level)
    {
        // The variant is drawn before the level switch, so every call consumes one entry from the
        // shared bag, including calls for levels 1 and 2 and unknown levels. In the tutorial, the
        // level-1 and level-2 calls take the first two entries of a batch of four. The first two
        // level-3 calls then take the rest of that batch, and the next two start a new batch.
        // Reordering the calls therefore changes which variants appear.
        int lv = GetLevelIdx();
        switch (level)
        {
        case 4:
            switch (lv)
            {
            // Each tower is created first, and its members are placed at its base position with
            // AddRel. InitView is called only after the last member is attached. Here the towers
            // sit at tile offsets 2 and 5, and the second holds an enemy.
            case 3:
                TowerRelation rel0301 = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                CreateBlock(BlockType.TYPE1, rel0301.BasePosition).AddRel(rel0301);
                CreateBlock(BlockType.TYPE2, rel0301.BasePosition).AddRel(rel0301);
                CreateBlock(BlockType.TYPE1, rel0301.BasePosition).AddRel(rel0301);
                rel0301.InitView();

                TowerRelation rel0302 = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                CreateBlock(BlockType.TYPE1, rel0302.BasePosition).AddRel(rel0302);
                CreateEnemy(EnemyType.TYPE1, GetTileToPos(5, 0, basePos)).AddRel(rel0302);
                rel0302.InitView();
                break;
            case 2:
                CreateBlock(BlockType.TYPE1, GetTileToPos(0, 0, basePos));
                CreateBlock(BlockType.TYPE1, GetTileToPos(1, 0, basePos));
                CreateBlock(BlockType.TYPE1, GetTileToPos(4, 0, basePos));
                TowerRelation rel0201 = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                CreateBlock(BlockType.TYPE2, rel0201.BasePosition).AddRel(rel0201);
                CreateEnemy(EnemyType.TYPE1, GetTileToPos(5, 0, basePos)).AddRel(rel0201);
                rel0201.InitView();
                break;
            case 1:
                TowerRelation rel0101 = CreateTowerRelation(GetTileToPos(0, 0, basePos));
                CreateBlock(BlockType.TYPE2, rel0101.BasePosition).AddRel(rel0101);
                CreateBlock(BlockType.TYPE1, rel0101.BasePosition).AddRel(rel0101);
                rel0101.InitView();

                TowerRelation rel0102 = CreateTowerRelation(GetTileToPos(4, 0, basePos));
                CreateBlock(BlockType.TYPE1, rel0102.BasePosition).AddRel(rel0102);
                CreateBlock(BlockType.TYPE1, rel0102.BasePosition).AddRel(rel0102);
                rel0102.InitView();
                // This enemy is created on its own and is not attached to the tower at tile 4.
                CreateEnemy(EnemyType.TYPE1, GetTileToPos(5, 0, basePos));
                break;
            default:
                // Variant 0: loose blocks at tiles 0 and 1, a two-block tower at tile 4 and a free
                // enemy at tile 5.
                CreateBlock(BlockType.TYPE2, GetTileToPos(0, 0, basePos));
                CreateBlock(BlockType.TYPE1, GetTileToPos(1, 0, basePos));
                TowerRelation rel0001 = CreateTowerRelation(GetTileToPos(4, 0, basePos));
                CreateBlock(BlockType.TYPE1, rel0001.BasePosition).AddRel(rel0001);
                CreateBlock(BlockType.TYPE1, rel0001.BasePosition).AddRel(rel0001);
                rel0001.InitView();
                CreateEnemy(EnemyType.TYPE1, GetTileToPos(5, 0, basePos));
                break;
            }
            break;

        case 3:
            switch (lv)
            {
            case 3:
                TowerRelation rel0301 = CreateTowerRelation(GetTileToPos(2, 0, basePos));
                CreateBlock(BlockType.TYPE1, rel0301.BasePosition).AddRel(rel0301);
                CreateBlock(BlockType.TYPE1, rel0301.BasePosition).AddRel(rel0301);
                rel0301.InitView();

                TowerRelation rel0302 = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                CreateBlock(BlockType.TYPE2, rel0302.BasePosition).AddRel(rel0302);
                CreateEnemy(EnemyType.TYPE1, rel0302.BasePosition).AddRel(rel0302);
                rel0302.InitView();
                break;
            case 2:
                CreateEnemy(EnemyType.TYPE1, GetTileToPos(1, 0, basePos));
                CreateBlock(BlockType.TYPE1, GetTileToPos(2, 0, basePos));
                CreateBlock(BlockType.TYPE1, GetTileToPos(4, 0, basePos));
                TowerRelation rel0201 = CreateTowerRelation(GetTileToPos(5, 0, basePos));
                CreateBlock(BlockType.TYPE1, rel0201.BasePosition).AddRel(rel0201);
                CreateEnemy(EnemyType.TYPE1, rel0201.BasePosition).AddRel(rel0201);
                rel0201.InitView();
                break;
            case 1:
                CreateBlock(BlockType.TYPE1, GetTileToPos(1, 0, basePos));
                CreateEnemy(EnemyType.TYPE1, GetTileToPos(3, 0, basePos));
                TowerRelation rel0101 = CreateTowerRelation(GetTileToPos(6, 0, basePos));
                CreateBlock(BlockType.TYPE1, rel0101.BasePosition).AddRel(rel0101);
                CreateBlock(BlockType.TYPE1, rel0101.BasePosition).AddRel(rel0101);
                rel0101.InitView();
                CreateEnemy(EnemyType.TYPE1, GetTileToPos(7, 0, basePos));
                break;
            default:
                // Variant 0 of level 3 has no tower: two free enemies at tiles 1 and 7 around a
                // single block at tile 6.
                CreateEnemy(EnemyType.TYPE1, GetTileToPos(1, 0, basePos));
                CreateBlock(BlockType.TYPE2, GetTileToPos(6, 0, basePos));
                CreateEnemy(EnemyType.TYPE1, GetTileToPos(7, 0, basePos));
                break;
            }
            break;

        case 2:
            TowerRelation rel02 = CreateTowerRelation(GetTileToPos(1, 0, basePos));
            CreateBlock(BlockType.TYPE1, rel02.BasePosition).AddRel(rel02);
            CreateBlock(BlockType.TYPE1, rel02.BasePosition).AddRel(rel02);
            rel02.InitView();

            // The variable is reused for a second tower. The first tower was already initialised
            // and stays registered in the base relation list.
            rel02 = CreateTowerRelation(GetTileToPos(6, 0, basePos));
            CreateBlock(BlockType.TYPE1, rel02.BasePosition).AddRel(rel02);
            CreateBlock(BlockType.TYPE1, rel02.BasePosition).AddRel(rel02);
            rel02.InitView();
            CreateBlock(BlockType.TYPE1, GetTileToPos(7, 0, basePos));
            break;

        case 1:
            // Level 1 is blocks only, at tiles 1, 5 and 6, and ignores the drawn variant.
            CreateBlock(BlockType.TYPE1, GetTileToPos(1, 0, basePos));
            CreateBlock(BlockType.TYPE1, GetTileToPos(5, 0, basePos));
            CreateBlock(BlockType.TYPE1, GetTileToPos(6, 0, basePos));
            break;

        default:
            // Any other level logs an error and places nothing, although a variant entry was still
            // consumed above.
            Debug.LogError("対応していません");
            break;
        }
    }
}
