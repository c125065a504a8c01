/*
 * Creates a control list holding five standard treasures, with ids 1 to 5 added in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasureControlData : ControlData< TreasureData >
{

	protected TreasureControlData() : base()
	{
		for( int i = 1; i <= 5; i++ ) {
			List.Add( TreasureData.Create( TreasureType.STD, i ) );
		}
	}

	public static TreasureControlData Create()
	{
		return new TreasureControlData();
	}
}
