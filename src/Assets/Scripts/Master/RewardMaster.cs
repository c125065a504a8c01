/*
 * Produces a random reward for a rarity from candidate lists and may attach one random status
 * option. SetEntity and SetEntityAcc pick the equipment or accessory list by rarity. They draw one
 * entry using the entries' Percent values through Utils.GetRandomIdx, build it with
 * RewardEntity.CreateEquip and apply the entry's fixed option. If the result is an
 * EquipRewardEntity with no options yet and the direction is not BASE, one extra option is chosen
 * uniformly from candidates set by item type and direction. The candidate lists are rebuilt on
 * every call and nothing is kept between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardMaster
{
    /// <summary>
    /// One candidate row: the reward type and target id to create, its Percent value for the draw,
    /// and an optional fixed option.
    /// </summary>
    protected class CreateEntity
    {
        public RewardType Type;
        public int TargetId;
        public int Percent;
        public StatusOpId OpId;

        /// <summary>
        /// By default the Percent value is 1 and OpId is NONE, which means no fixed option is
        /// applied after creation.
        /// </summary>
        public static CreateEntity Create(RewardType type, int targetId, int per = 1,
            StatusOpId opId = StatusOpId.NONE)
        {
            return new CreateEntity() {
                Type = type,
                TargetId = targetId,
                Percent = per,
                OpId = opId,
            };
        }
    }

    /// <summary>
    /// Overwrites the caller's variable through ref. With the default BASE direction the item gets
    /// no random option, only the fixed option from its candidate row, if any.
    /// </summary>
    public static void SetEntity(ref RewardEntity et, int rare, StatusOpCost opDr = StatusOpCost.BASE)
    {
        et = GetRandomEntity(GetList(rare), opDr);
    }

    /// <summary>
    /// Same flow as SetEntity but draws from the accessory lists, whose options depend on which
    /// base stat the accessory has set.
    /// </summary>
    public static void SetEntityAcc(ref RewardEntity et, int rare, StatusOpCost opDr = StatusOpCost.BASE)
    {
        et = GetRandomEntity(GetAccList(rare), opDr);
    }

    /// <summary>
    /// Draws an entry and then decides whether to add one option for the requested direction.
    /// </summary>
    private static RewardEntity GetRandomEntity(List<CreateEntity> etList, StatusOpCost opDr)
    {
        // ランダムでアイテム作成
        var randEt = GetRandomEntity(etList);

        // 装備以外はオプションなし
        EquipRewardEntity et = randEt as EquipRewardEntity;
        // A result that is not an EquipRewardEntity is returned without any option step.
        if (et == null) { return randEt; }

        // オプション指示有無
        if (0 < et.Data.OpList.Count) { return randEt; }
        // An item that already has options is not given another, and BASE never adds one.
        if (opDr == StatusOpCost.BASE) { return randEt; }

        // 入るオプション候補を作成
        var opList = new List<StatusOpId>();
        // WEAPON, WEAR_HEAD and WEAR_BODY each get four candidates per direction, and head and
        // body share the same sets. Any other type leaves opList empty, so no option is added.
        switch (et.Type)
        {
            case RewardType.WEAPON:
            {
                switch (opDr)
                {
                    case StatusOpCost.PLUS:
                        opList.Add(StatusOpId.HP_P1);
                        opList.Add(StatusOpId.AT_P1);
                        opList.Add(StatusOpId.AG_P1);
                        opList.Add(StatusOpId.CR_PER_P1);
                        break;
                    case StatusOpCost.MINUS:
                        opList.Add(StatusOpId.HP_M1);
                        opList.Add(StatusOpId.AT_M1);
                        opList.Add(StatusOpId.AG_M1);
                        opList.Add(StatusOpId.AR_MAX_M1);
                        break;
                }
                break;
            }
            case RewardType.WEAR_HEAD:
            {
                switch (opDr)
                {
                    case StatusOpCost.PLUS:
                        opList.Add(StatusOpId.HP_P1);
                        opList.Add(StatusOpId.DF_P1);
                        opList.Add(StatusOpId.AG_P1);
                        opList.Add(StatusOpId.HL_P1);
                        break;
                    case StatusOpCost.MINUS:
                        opList.Add(StatusOpId.HP_M1);
                        opList.Add(StatusOpId.DF_M1);
                        opList.Add(StatusOpId.AG_M1);
                        opList.Add(StatusOpId.HL_M1);
                        break;
                }
                break;
            }
            case RewardType.WEAR_BODY:
            {
                switch (opDr)
                {
                    case StatusOpCost.PLUS:
                        opList.Add(StatusOpId.HP_P1);
                        opList.Add(StatusOpId.DF_P1);
                        opList.Add(StatusOpId.AG_P1);
                        opList.Add(StatusOpId.HL_P1);
                        break;
                    case StatusOpCost.MINUS:
                        opList.Add(StatusOpId.HP_M1);
                        opList.Add(StatusOpId.DF_M1);
                        opList.Add(StatusOpId.AG_M1);
                        opList.Add(StatusOpId.HL_M1);
                        break;
                }
                break;
            }
            case RewardType.WEAR_ACC:
            {
                switch (opDr)
                {
                    case StatusOpCost.PLUS:
                        // An accessory gets at most one candidate: a percentage option for the
                        // first stat that is set, checked in the order Hp, Attack, Defense,
                        // Agility. If none is set, the list stays empty and no option is added.
                        if (et.Data.Hp.IsSet) { opList.Add(StatusOpId.HP_PER_P1); }
                        else if (et.Data.Attack.IsSet) { opList.Add(StatusOpId.AT_PER_P1); }
                        else if (et.Data.Defense.IsSet) { opList.Add(StatusOpId.DF_PER_P1); }
                        else if (et.Data.Agility.IsSet) { opList.Add(StatusOpId.AG_PER_P1); }
                        break;
                    case StatusOpCost.MINUS:
                        if (et.Data.Hp.IsSet) { opList.Add(StatusOpId.HP_PER_M1); }
                        else if (et.Data.Attack.IsSet) { opList.Add(StatusOpId.AT_PER_M1); }
                        else if (et.Data.Defense.IsSet) { opList.Add(StatusOpId.DF_PER_M1); }
                        else if (et.Data.Agility.IsSet) { opList.Add(StatusOpId.AG_PER_M1); }
                        break;
                }
                break;
            }
        }

        // ランダムで選択
        if (0 < opList.Count)
        {
            // The integer overload of Random.Range excludes the upper bound, so idx runs from 0 to
            // Count - 1 and each candidate is equally likely.
            int idx = Random.Range(0, opList.Count);
            et.Data.SetOption(opList[idx]);
        }

        // 作成されたオブジェクト
        return et;
    }

    /// <summary>
    /// Percent values are collected in list order, so the index returned by Utils.GetRandomIdx maps
    /// back to the same row of etList.
    /// </summary>
    private static RewardEntity GetRandomEntity(List<CreateEntity> etList)
    {
        var perList = new List<int>();
        for (int i = 0; i < etList.Count; i++) { perList.Add(etList[i].Percent); }

        int rIdx = Utils.GetRandomIdx(perList);
        var cEt = etList[rIdx];

        var et = RewardEntity.CreateEquip(cEt.Type, cEt.TargetId);
        // The row's fixed option is applied right after creation. The caller then sees a non-empty
        // option list and skips its own random option.
        if (cEt.OpId != StatusOpId.NONE) { et.Data.SetOption(cEt.OpId); }

        return et;
    }

    /// <summary>
    /// Rarity 0 has its own list. Any rarity not in 0–6, negatives included, falls back to the
    /// rarity 1 list.
    /// </summary>
    private static List<CreateEntity> GetList(int rare)
    {
        switch (rare)
        {
            case 2: return GetList2();
            case 3: return GetList3();
            case 4: return GetList4();
            case 5: return GetList5();
            case 6: return GetList6();
            case 0: return GetList0();
            default: return GetList1();
        }
    }

    /// <summary>
    /// The four plain weapons carry 32, 12, 12 and 32, and the twelve variant rows carry 1 each,
    /// for a total of 100. Ids 3, 4, 101 and 301 each appear three times, twice with a fixed minus
    /// option and once plain, for a combined 3 of the 100.
    /// </summary>
    private static List<CreateEntity> GetList0()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAPON, 2, 32));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 51, 12));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 201, 12));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 401, 32));

        list.Add(CreateEntity.Create(RewardType.WEAPON, 3, 1, StatusOpId.AT_M1));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 3, 1, StatusOpId.AR_MAX_M1));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 3, 1));

        list.Add(CreateEntity.Create(RewardType.WEAPON, 4, 1, StatusOpId.AT_M1));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 4, 1, StatusOpId.AR_MAX_M1));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 4, 1));

        list.Add(CreateEntity.Create(RewardType.WEAPON, 101, 1, StatusOpId.AR_MAX_M1));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 101, 1, StatusOpId.AG_M1));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 101, 1));

        list.Add(CreateEntity.Create(RewardType.WEAPON, 301, 1, StatusOpId.AR_MAX_M1));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 301, 1, StatusOpId.AG_M1));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 301, 1));
        return list;
    }

    /// <summary>
    /// Every row here uses the default Percent of 1, as in the lists for rarities 2 to 6.
    /// </summary>
    private static List<CreateEntity> GetList1()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAPON, 1));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 2));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 51));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 201));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 401));

        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 1));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 2));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 201));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 202));

        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 1));
        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 2));
        return list;
    }

    private static List<CreateEntity> GetList2()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAPON, 3));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 4));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 101));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 301));

        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 3));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 4));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 203));

        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 3));
        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 4));
        return list;
    }

    private static List<CreateEntity> GetList3()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAPON, 5));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 52));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 151));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 402));

        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 5));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 6));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 101));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 204));

        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 5));
        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 6));
        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 101));
        return list;
    }

    private static List<CreateEntity> GetList4()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAPON, 6));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 7));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 103));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 202));

        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 7));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 8));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 205));

        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 7));
        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 8));
        return list;
    }

    private static List<CreateEntity> GetList5()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAPON, 8));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 53));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 152));
        list.Add(CreateEntity.Create(RewardType.WEAPON, 302));

        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 9));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 10));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 102));
        list.Add(CreateEntity.Create(RewardType.WEAR_HEAD, 206));

        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 9));
        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 10));
        list.Add(CreateEntity.Create(RewardType.WEAR_BODY, 102));
        return list;
    }

    /// <summary>
    /// With a single row, rarity 6 always yields weapon 9.
    /// </summary>
    private static List<CreateEntity> GetList6()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAPON, 9));
        return list;
    }

    /// <summary>
    /// Rarity 6 reuses the rarity 5 accessory list. Rarity 0 and any unlisted rarity fall back to
    /// the rarity 1 list.
    /// </summary>
    private static List<CreateEntity> GetAccList(int rare)
    {
        switch (rare)
        {
            case 2: return GetAccList2();
            case 3: return GetAccList3();
            case 4: return GetAccList4();
            case 5: return GetAccList5();
            case 6: return GetAccList5();
            default: return GetAccList1();
        }
    }

    /// <summary>
    /// Three accessory rows with equal Percent values. Their option, if any, comes from the stat
    /// each one has set.
    /// </summary>
    private static List<CreateEntity> GetAccList1()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 1));
        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 101));
        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 151));

        return list;
    }

    private static List<CreateEntity> GetAccList2()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 51));
        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 701));

        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 711));
        return list;
    }

    private static List<CreateEntity> GetAccList3()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 2));
        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 102));

        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 152));
        return list;
    }

    private static List<CreateEntity> GetAccList4()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 601));

        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 651));
        return list;
    }

    /// <summary>
    /// Shared by rarities 5 and 6, so both draw from these two accessories.
    /// </summary>
    private static List<CreateEntity> GetAccList5()
    {
        var list = new List<CreateEntity>();
        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 52));

        list.Add(CreateEntity.Create(RewardType.WEAR_ACC, 501));
        return list;
    }
}
