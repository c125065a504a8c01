/*
 * Sets up treasure data by id, together with the rarity table it draws from. SetData writes a type
 * from 1 to 5 with fixed fields and a unit scale; any other id falls back to type 1. SetRareList
 * then rebuilds RareList by switching on dt.Id.
 */
using UnityEngine;

public class TreasureMaster
{
    public static void SetData( TreasureData dt, int id )
    {
        // One unit scale vector is shared by every case.
        var tSclae  = new Vector2( 1f, 1f );

        switch ( id )
        {
            case 2:     dt.SetData( 2, string.Empty, 10, 1, tSclae );     break;
            case 3:     dt.SetData( 3, string.Empty, 10, 1, tSclae );     break;
            case 4:     dt.SetData( 4, string.Empty, 10, 1, tSclae );     break;
            case 5:     dt.SetData( 5, string.Empty, 10, 1, tSclae );     break;
            default:    dt.SetData( 1, string.Empty, 10, 1, tSclae );     break;
        }

        SetRareList( dt );
    }

    /// <summary>
    /// Rebuilds RareList for the treasure's id. Clearing first keeps repeated calls from stacking
    /// entries. Higher ids add more tiers: id 1 has two entries, id 4 has five and the default has
    /// six. In every case the second arguments add up to 100: for example 50 + 45 + 5, or 30 + 26 +
    /// 22 + 17 + 5.
    /// </summary>
    protected static void SetRareList( TreasureData dt )
    {
        dt.RareList.Clear();
        switch ( dt.Id )
        {
            case 0:
                dt.RareList.Add( RareEntity.Create( 0, 100, 0, 10 ) );
                break;

            case 1:
                dt.RareList.Add( RareEntity.Create( 1, 90, 0, 10 ) );
                dt.RareList.Add( RareEntity.Create( 2, 10, 30, 0 ) );
                break;

            case 2:
                dt.RareList.Add( RareEntity.Create( 1, 50, 0, 10 ) );
                dt.RareList.Add( RareEntity.Create( 2, 45, 5, 5 ) );
                dt.RareList.Add( RareEntity.Create( 3, 5, 30, 0 ) );
                break;

            case 3:
                dt.RareList.Add( RareEntity.Create( 1, 40, 0, 20 ) );
                dt.RareList.Add( RareEntity.Create( 2, 30, 5, 10 ) );
                dt.RareList.Add( RareEntity.Create( 3, 25, 5, 5 ) );
                dt.RareList.Add( RareEntity.Create( 4, 5, 30, 0 ) );
                break;

            case 4:
                dt.RareList.Add( RareEntity.Create( 1, 30, 0, 30 ) );
                dt.RareList.Add( RareEntity.Create( 2, 26, 0, 20 ) );
                dt.RareList.Add( RareEntity.Create( 3, 22, 5, 10 ) );
                dt.RareList.Add( RareEntity.Create( 4, 17, 5, 5 ) );
                dt.RareList.Add( RareEntity.Create( 5, 5, 30, 0 ) );
                break;

            default:
                dt.RareList.Add( RareEntity.Create( 1, 20, 0, 40 ) );
                dt.RareList.Add( RareEntity.Create( 2, 28, 0, 30 ) );
                dt.RareList.Add( RareEntity.Create( 3, 22, 0, 20 ) );
                dt.RareList.Add( RareEntity.Create( 4, 17, 5, 10 ) );
                dt.RareList.Add( RareEntity.Create( 5, 12, 5, 5 ) );
                dt.RareList.Add( RareEntity.Create( 6, 1, 30, 0 ) );
                break;
        }
    }
}
