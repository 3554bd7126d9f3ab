using System;
using UnityEngine;

// This script is used for scrolling UVs of a material on the x or y axis for effects such as clouds.

[Serializable]
public class SM_UVScroller : MonoBehaviour
{
	public int targetMaterialSlot;

	public float speedY;

	public float speedX;

	private float timeWentX;

	private float timeWentY;

	public SM_UVScroller()
	{
		speedY = 0.5f;
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Offsets accumulate without wrapping; the defaults scroll Y at 0.5 per second and leave X
	/// still. targetMaterialSlot must index renderer.materials.
	/// </summary>
	public virtual void Update()
	{
		timeWentY += Time.deltaTime * speedY;
		timeWentX += Time.deltaTime * speedX;
		renderer.materials[targetMaterialSlot].SetTextureOffset("_MainTex", new Vector2(timeWentX, timeWentY));
	}
}
