using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One coin of the Pyramid. Like NitroBoost it tests the chosen car against a square of side 2*gap
/// on x and z; the first touch adds a coin to the run and hides it until Reset shows every coin again.
/// </summary>
[Serializable]
public class CoinCollisionDetection : MonoBehaviour
{
	public CoinCollisionDetection()
	{
		gap = 5;
	}

	public virtual void Awake()
	{
		coinsPlaced.Add(this);
	}

	public virtual void Start()
	{
		target = GameObject.Find(GameControl.PlayerCar).transform;
	}

	// Called when the pyramid moves ahead: every coin can be collected again.
	public static void Reset()
	{
		coinsPlaced.RemoveAll(coin => coin == null);
		foreach (CoinCollisionDetection coin in coinsPlaced)
			coin.gameObject.SetActive(true);
	}

	public virtual void Update()
	{
		if (Mathf.Abs(target.position.x - transform.position.x) <= gap && Mathf.Abs(target.position.z - transform.position.z) <= gap)
		{
			GameControl.coins++;
			gameObject.SetActive(false);
		}
	}

	private Transform target;
	private int gap;

	private static List<CoinCollisionDetection> coinsPlaced = new List<CoinCollisionDetection>();
}
