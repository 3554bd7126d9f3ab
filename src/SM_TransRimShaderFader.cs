using System;
using UnityEngine;

// This script fades the color out of the rim shader at the start of the scenes.

[Serializable]
public class SM_TransRimShaderFader : MonoBehaviour
{
	public float startStr;

	public float speed;

	private float timeGoes;

	private float currStr;

	public SM_TransRimShaderFader()
	{
		startStr = 2;
		speed = 3;
	}

	/// <summary>
	/// With the defaults, strength drops 6 per second, from 2 to 0 in a third of a second, and then
	/// keeps going negative.
	/// </summary>
	public virtual void Update()
	{
		timeGoes += Time.deltaTime * speed * startStr;
		currStr = startStr - timeGoes;
		renderer.material.SetFloat("_AllPower", currStr);
	}
}
