/*
 * Orbits this object around the target's vertical axis, one degree each frame.
 */
using UnityEngine;


public class CameraRotation : MonoBehaviour {

	public Transform target;
	
	void Start () {
		
	}
	
	void Update () {
		
		// The angle is per frame, so orbit speed follows frame rate.
		transform.RotateAround(target.position, Vector3.up, 1);
	}
}
