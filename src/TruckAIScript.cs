using System;

/// <summary>
/// The traffic truck: Car1AIScript's driving in the truck lanes.
/// </summary>
[Serializable]
public class TruckAIScript : Car1AIScript
{
	protected override float LaneX(CarPosition lane)
	{
		if (lane == CarPosition.Left)
			return GameControl.TruckPosLeft;
		if (lane == CarPosition.Right)
			return GameControl.TruckPosRight;
		return GameControl.TruckPosCenter;
	}
}
