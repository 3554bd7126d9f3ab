using System;
using UnityEngine;

/// <summary>
/// Drives a pooled traffic vehicle forward at its own speed. setPosition puts it into play; told to go
/// Right or Left it moves across to the neighbouring lane on that side, then goes straight.
/// Car2AIScript and TruckAIScript derive from it, the truck changing only its lanes.
/// </summary>
[Serializable]
public class Car1AIScript : MonoBehaviour
{
	public float speed = 60;

	private float laneChangeSpeed = 8;
	private float laneX;

	public virtual void setPosition(CarDirection direction, CarPosition position)
	{
		CarPosition lane = position;
		if (direction == CarDirection.Right)
			lane = position == CarPosition.Left ? CarPosition.Center : CarPosition.Right;
		else if (direction == CarDirection.Left)
			lane = position == CarPosition.Right ? CarPosition.Center : CarPosition.Left;
		laneX = LaneX(lane);
		gameObject.SetActive(true);
	}

	protected virtual float LaneX(CarPosition lane)
	{
		if (lane == CarPosition.Left)
			return GameControl.CarPosLeft;
		if (lane == CarPosition.Right)
			return GameControl.CarPosRight;
		return GameControl.CarPosCenter;
	}

	public virtual void Update()
	{
		Vector3 pos = transform.position;
		pos.x = Mathf.MoveTowards(pos.x, laneX, laneChangeSpeed * Time.deltaTime);
		pos.z += speed * Time.deltaTime;
		transform.position = pos;
	}
}
