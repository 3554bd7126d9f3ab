using System;
using UnityEngine;

/// <summary>
/// The chase camera: it follows the chosen car from distance behind and height above, smoothly, and
/// looks at it. GameGUI's camera button switches it between near (12, 20) and far (50, 15).
/// </summary>
[Serializable]
public class CameraSmoothFollow : MonoBehaviour
{
	public float height = 12;
	public float distance = 20;
	private float damping = 3;
	private Transform target;

	public virtual void Start()
	{
		target = GameObject.Find(GameControl.PlayerCar).transform;
	}

	public virtual void LateUpdate()
	{
		Vector3 wanted = target.position + new Vector3(0, height, -distance);
		transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
		transform.LookAt(target);
	}
}
