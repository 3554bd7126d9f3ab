using System;
using UnityEngine;

// This script randomizes the speed of a animation on start.

[Serializable]
public class SM_animSpeedRandomizer : MonoBehaviour
{
	public float minSpeed;

	public float maxSpeed;

	public SM_animSpeedRandomizer()
	{
		minSpeed = 0.7f;
		maxSpeed = 1.5f;
	}

	/// <summary>
	/// Only the default clip gets the random speed; other clips on the Animation keep theirs.
	/// </summary>
	public virtual void Start()
	{
		animation[animation.clip.name].speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
	}
}
