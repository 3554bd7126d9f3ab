/*
 * Watches for the player's car, found by the name in GameControl.PlayerCar at start, to come
 * within a square of half-width gap around this pickup on the x and z axes, then flags the boost
 * once through static state that every instance shares with GameControl.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NitroBoost : MonoBehaviour
{
	public NitroBoost()
	{
		gap = 5;
	}

	public virtual void Start()
	{
		target = GameObject.Find(GameControl.PlayerCar).transform;
	}

	public static void Reset()
	{
		anim = false;
		Collected = false;
	}

	public virtual void Update()
	{
		// Bounds are inclusive: with gap 5 and the pickup at x 10, a player at x 15 still counts,
		// while x 15.1 does not.
		if (!(target.position.x > transform.position.x + gap))
		{
			if (!(target.position.x < transform.position.x - gap))
			{
				if (!(target.position.z > transform.position.z + gap))
				{
					if (!(target.position.z < transform.position.z - gap))
					{
						if (!Collected)
						{
							print("Boost");
							Collected = true;
							GameControl.NosCollected = true;
						}
					}
				}
			}
		}
	}

	public virtual void OnEnable()
	{
		Collected = false;
	}

	public virtual IEnumerator DestroyObject()
	{
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	private Transform target;
	private int gap;

	[NonSerialized]
	public static bool Collected;

	[NonSerialized]
	public static bool anim;
}
