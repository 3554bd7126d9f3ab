using System;
using UnityEngine;

// This script handles the destruction of particles.

[Serializable]
public class SM_destroyThisTimed : MonoBehaviour
{
	public float destroyTime;

	public SM_destroyThisTimed()
	{
		destroyTime = 5;
	}

	/// <summary>
	/// Removes the whole GameObject, not just this script, destroyTime seconds after Start; the
	/// default is 5.
	/// </summary>
	public virtual void Start()
	{
		Destroy(gameObject, destroyTime);
	}

	public virtual void Update()
	{
	}
}
