using System;
using UnityEngine;

// This is the base script for making a animation randomly select from a list.

[Serializable]
public class SM_animRandomizer : MonoBehaviour
{
	public AnimationClip[] animList;

	public AnimationClip actualAnim;

	public float minSpeed;

	public float maxSpeed;

	public SM_animRandomizer()
	{
		minSpeed = 0.7f;
		maxSpeed = 1.5f;
	}

	/// <summary>
	/// Picks a clip from animList and plays it at a random speed. animList needs at least one clip,
	/// and each clip must be on this Animation.
	/// </summary>
	public virtual void Start()
	{
		int index = UnityEngine.Random.Range(0, animList.Length);
		actualAnim = animList[index];
		animation.Play(actualAnim.name);
		animation[actualAnim.name].speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
	}
}
