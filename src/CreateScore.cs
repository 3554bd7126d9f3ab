/*
 * Score component whose Start and SendScore hooks are empty virtual methods.
 */
using System;
using UnityEngine;

[Serializable]
public class CreateScore : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void SendScore()
	{
	}
}
