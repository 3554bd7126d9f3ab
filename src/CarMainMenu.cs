/*
 * Shuttles a car between two named colliders: Update caps the rigidbody speed and sets front-wheel
 * torque from two direction flags, which OnCollisionEnter swaps on contact.
 */
using System;
using UnityEngine;

[Serializable]
public class CarMainMenu : MonoBehaviour {
	
	public WheelCollider FrontRightWheel;
	public WheelCollider FrontLeftWheel;
    
	/// <summary>
	/// Start and each matching collision leave exactly one flag true; if both were equal, Update
	/// would leave the torque unchanged.
	/// </summary>
	public bool collideStart;
	public bool collideEnd = false;

	// Limitation de vitesse de la voiture
	public float maxVelocity = 20f;
	
	public virtual void Start () {
		
		this.collideStart = true;
		this.collideEnd = false;
		
	}
	
	public virtual void Update () {
	
		Vector3 vitesse = rigidbody.velocity;
		
		if(vitesse == Vector3.zero) {
			
			return;
		
		}
		
		float norme = vitesse.magnitude;
		if(norme > maxVelocity) {
			
			// Scales the velocity to length maxVelocity and keeps its direction: speed 25 with
			// limit 20 gives factor 0.8.
			vitesse = vitesse * (maxVelocity / norme);
			rigidbody.velocity = vitesse;
			
		}
		
		if(this.collideStart == true && this.collideEnd == false) {
		
			this.FrontRightWheel.motorTorque = 3;
			this.FrontLeftWheel.motorTorque = 3;
			
		}
		
		else if(this.collideStart == false && this.collideEnd == true){
			
			this.FrontRightWheel.motorTorque = -3;
			this.FrontLeftWheel.motorTorque = -3;
			
		}
		
	}
	
	
	public virtual void OnCollisionEnter (Collision collision) {
		
		foreach(ContactPoint contact in collision.contacts) {
			
			// Matched by name; contacts with any other collider leave the flags as they are.
			if(contact.otherCollider.name.Equals("EndCollider")) {

				this.collideEnd = true;
				this.collideStart = false;
				
			}
			
			else if(contact.otherCollider.name.Equals("StartCollider")) {

				this.collideStart = true;
				this.collideEnd = false;
				
			}
			
			
		}	
		
	}
}
