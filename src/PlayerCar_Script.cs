/*
 * Drives the player's car in an endless highway game. Each frame it reads touch, tilt or
 * horizontal-axis input, sets torque, brakes and steering on the two front wheel colliders, and
 * picks a gear from the engine RPM. It keeps the road going by leapfrogging three track pieces,
 * and moves pooled AI cars and trucks, a coin pyramid and a nitro pickup to points ahead of the
 * car as it travels. Start must run before Update, because it fills the pools, finds the scene
 * objects and sets the distance markers Update measures from. Score, boost, crash and speed-limit
 * state is shared through GameControl.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerCar_Script : MonoBehaviour
{
	public WheelCollider FrontRightWheel;	    // This is a reference to WheelCollider front right
	public WheelCollider FrontLeftWheel;	    // This is a reference to WheelCollider front left
	/// <summary>
	/// Indexed by CurrentGear; it needs at least one entry, since the RPM and torque lines in
	/// Update read GearRatio[CurrentGear].
	/// </summary>
	public float[] GearRatio;		            //Gear ratio between wheels and the engine
	public int CurrentGear = 0;		            //Indicates which gear is the car currently in
	public float EngineTorque = 1000.0f;	    //Power of the engine
	public float MaxEngineRPM = 6000.0f;	    //This indicates the maximum revolutions per minute (RPM)
	public float MinEngineRPM = 3000.0f;	    //This indicates the minimum revolutions per minute (RPM)
	/// <summary>
	/// Recomputed from the wheel RPM in every frame the brake is not held, then read by ShiftGears.
	/// </summary>
	private float EngineRPM = 0.0f;

    private Transform _transform;

    [System.NonSerialized]
	public static int CurrentSpeed;			    //This is the carSpeed
	int PrevSpeed;	

	public AudioClip au_bikeSound;
	public AudioClip au_crashSound;
	
	// AI Tracks
	GameObject HighwayTrack1;
	/// <summary>
	/// The three track pieces SetTracks cycles; each Placed flag stops a piece from being moved
	/// twice while the car is inside its trigger window.
	/// </summary>
	GameObject HighwayTrack2;
	GameObject HighwayTrack3;
	bool Track1Placed = false;
	bool Track2Placed = false;
	bool Track3Placed = false;
	
	// initial positions for cars and trucks
	public Transform Car1Model;
	public Transform Car2Model;
	public Transform TruckModel;
	
	// AI Vehicles Instances
	Transform[] Car1Instances;
	Transform[] Car2Instances;
	Transform[] TruckInstances;
	
	// AI Vehicles Scripts
	Car1AIScript[] Car1InstanceScripts;
	Car2AIScript[] Car2InstanceScripts;
	TruckAIScript[] TruckInstanceScripts;
	
	// for simulation 
	int numOfObjects = 10;
	int car1Count = 0;
	int car2Count = 0;
	int truckCount = 0;
	/// <summary>
	/// Z markers from which travel is measured before the next vehicle, coin or nitro placement;
	/// each is reset to the car's z when that placement happens.
	/// </summary>
	int startPosition = 0;
	int startPosForCoins = 0;
	int startPosForNOS = 0;
	int disForCars = 0;
	int disForSideCars = 0;
	/// <summary>
	/// How far ahead of the car new AI vehicles are put; Update recomputes it from the current
	/// speed before each placement.
	/// </summary>
	int GapBetweenCars = 100;
	float IncreaseInGap = 0.0f;

	// positions of lanes for trucks and cars
	float TruckPosRight = -43.2185f;
	float TruckPosLeft = -72.46499f;
	float TruckPosCenter = -58.78091f;
	float CarPosRight = -72.94198f;
	float CarPosLeft = -32.33994f;
	float CarPosCenter = -58.72127f;
	float TruckPosY = 0.0f;
	float CarPosY = 0.0f;

	public PlayerCars PlayerCar;
	
	public Transform CoinsPyramid;

	float coinsYPos = 0.2726088f;
	float bridgePos = 0.0f;
	
	Transform NitroBoostTm;
	Transform NosBoostTm;

	float NosCollectionTime = 0.0f;
	bool NosTimeNoted = false;
	
	// Center Of Mass for car to maintain it on the ground
	float CenterOfMassValue = 0.0f;
	
	// steering the car, for accelerometer and mouse
	int steerSensitivity = 2;
	float AccelerometerUpdateInterval = 1.0f / 60.0f;
	float LowPassKernelWidthInSeconds = 5.0f;
	/// <summary>
	/// Equals the update interval over the kernel width, (1/60)/5 = 1/300, so each filter step
	/// moves the smoothed reading 1/300 of the way to the new one.
	/// </summary>
	float LowPassFilterFactor = (1.0f / 60.0f) / 5.0f;
	Vector3 lowPassValue = Vector3.zero;
	
	// Accelerometer smoothing value
	public float lowPassFactor = 0.8f;
	public bool init = true;
	
	//Rect for brake
	Rect BrakeRect;
	bool BrakePressed = false;

    public GUIStyle health_color;
    public GUIStyle health_low_color;
	
	[System.NonSerialized]
	public static int total_collision = 0;
	
	[System.NonSerialized]
	public static int maxCollision = 100;
	
	public Transform ferrari; 
	public GameObject spotLight1;
	public GameObject spotLight2;
	public GameObject gameStartCollider;

    /// <summary>
    /// Each car object in the scene runs this, and every object whose name differs from
    /// GameControl.PlayerCar deactivates itself, so only the chosen car goes on to Start and
    /// Update.
    /// </summary>
    public virtual void Awake()
    {
		if(gameObject.name != GameControl.PlayerCar)
			gameObject.SetActive(false);

		if (!GameControl.GetInstance().VolumeOn)
			AudioListener.pause = true;
		else
			AudioListener.pause = false;

        // Cached for placeVehicles, which reads the car's z from it.
        _transform = transform;
    }

    // Use this for initialization
    public virtual void Start()
	{	
		// Clears the hit count from any earlier run, since the field is static.
		total_collision = 0;
		
		// If the chosen name matches none of the three cars, ferrari keeps whatever was assigned
		// in the Inspector, and Update reads its rotation every frame.
		if(GameControl.PlayerCar == "Murcilago")
		ferrari = GameObject.Find("Murcilago").transform;
		else if(GameControl.PlayerCar == "Ferrarienzo")
		ferrari = GameObject.Find("Ferrarienzo").transform;
		else if(GameControl.PlayerCar == "RoadStream")
		ferrari = GameObject.Find("RoadStream").transform;
		
		BrakePressed = false;

		// A NosBoost child must exist; it is hidden here and shown by Update only while boosted.
		NosBoostTm = transform.Find("NosBoost");
		NosBoostTm.active = false;

		// Each car sets its own speed limits in GameControl and its own centre of mass, and a
		// lower centre of mass keeps it steadier on the road.
		if(GameControl.PlayerCar == "Ferrarienzo")
		{
			GameControl.GetInstance().SetSpeedLimits(120,260);
			
			PlayerCar = PlayerCars.FERRARIENZO;
			print("ferrari");

			// for ferrarienzo
			rigidbody.centerOfMass = new Vector3(0,-2.5f,0);
			steerSensitivity = 3;
		}else if(GameControl.PlayerCar == "Murcilago")
		{	
			GameControl.GetInstance().SetSpeedLimits(120,260);
			
			PlayerCar = PlayerCars.MURCILAGO;
			print("marcilago");

			// for murcilago
			rigidbody.centerOfMass = new Vector3(0,0,0);
			steerSensitivity = 1;
		}else if(GameControl.PlayerCar == "RoadStream")
		{	
			GameControl.GetInstance().SetSpeedLimits(150,300);
			
			PlayerCar = PlayerCars.ROADSTREAM;

			// for RoadStream
			rigidbody.centerOfMass = new Vector3(-0.347f,-0.5f,0);
			steerSensitivity = 1;
		}
		
		// Highway Track
		HighwayTrack1 = GameObject.Find("TrackGrass1");
		HighwayTrack2 = GameObject.Find("TrackDesert1");
		HighwayTrack3 = GameObject.Find("TrackSnow");
		
		// All three markers start at the car's z truncated to an int, so the first vehicle, coin
		// and nitro placements are measured from the starting point.
		startPosition = (int)transform.position.z;
		startPosForCoins = (int)transform.position.z;
		startPosForNOS = (int)transform.position.z;

		GameControl.GetInstance().isCrashed = false;

		// Seeds the tilt filter with the current reading, so it does not start from zero.
		lowPassValue = Input.acceleration;

		// initial Position for AI vehicles
		TruckPosRight = GameControl.TruckPosRight;
		TruckPosLeft = GameControl.TruckPosLeft;
		TruckPosCenter = GameControl.TruckPosCenter;
		CarPosRight = GameControl.CarPosRight;
		CarPosLeft = GameControl.CarPosLeft;
		CarPosCenter = GameControl.CarPosCenter;
		TruckPosY = GameControl.TruckPosY;
		CarPosY = GameControl.CarPosY;

		// Pools are created once and reused for the whole run; placeVehicles only moves an
		// instance and calls setPosition on its AI script.
		Car1Instances = new Transform[numOfObjects];
		Car2Instances = new Transform[numOfObjects];
		TruckInstances = new Transform[numOfObjects];

		Car1InstanceScripts = new Car1AIScript[numOfObjects];
		Car2InstanceScripts = new Car2AIScript[numOfObjects];
		TruckInstanceScripts = new TruckAIScript[numOfObjects];
		
		for(int i = 0; i < numOfObjects; i++)
		{
			// this for cars
			Car1Instances[i] = (Transform)Instantiate(Car1Model, Vector3.zero, Quaternion.identity);
			Car2Instances[i] = (Transform)Instantiate(Car2Model, Vector3.zero, Quaternion.identity);

			// this for TruckModel
			TruckInstances[i] = (Transform)Instantiate(TruckModel, new Vector3(TruckPosRight, TruckPosY, 0), Quaternion.identity);

			// get Car AIs
			Car1InstanceScripts[i] = (Car1AIScript)Car1Instances[i].GetComponent("Car1AIScript");
			Car2InstanceScripts[i] = (Car2AIScript)Car2Instances[i].GetComponent("Car2AIScript");


			// get Truck AI
			TruckInstanceScripts[i] = (TruckAIScript)TruckInstances[i].GetComponent("TruckAIScript");
			
			// Deactivate 'em'
			Car1Instances[i].gameObject.SetActive(false);
			Car2Instances[i].gameObject.SetActive(false);
			TruckInstances[i].gameObject.SetActive(false);
		}
		
		CoinsPyramid = GameObject.Find("CoinPyramid").transform;
		NitroBoostTm = GameObject.Find("Nitro").transform;
		
		// This is braking region for touch
		BrakeRect = new Rect(Screen.width*0.1f,Screen.height*0.2f,0.7f*Screen.width,0.4f*Screen.width);		
	}


    /// <summary>
    /// An exponential moving average of the tilt: with the factor at 1/300, an old value of 0 and a
    /// reading of 0.3 give 0.001.
    /// </summary>
    public virtual Vector3 LowPassFilterAccelerometer()
    {
        lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
        return lowPassValue;
    }

    // Low Pass Filter
    public virtual Vector3 lowPassFilter(Vector3 targetValue, Vector3 intermediateValueBuf, float factor, bool init)
    {
        if (init)
            intermediateValueBuf = targetValue;

        Vector3 ret = new Vector3();
        ret.x = targetValue.x * factor + intermediateValueBuf.x * (1.0f - factor);
        ret.y = targetValue.y * factor + intermediateValueBuf.y * (1.0f - factor);
        ret.z = targetValue.z * factor + intermediateValueBuf.z * (1.0f - factor);
        intermediateValueBuf = ret;

        return ret;
    }

    // Update is called once per frame
    public virtual void Update()
    {
    	// Reads and writes the raw y component of the rotation quaternion directly, not a Euler
    	// angle in degrees.
    	if(ferrari.rotation.y>=180)
    	{
    		var number = 360 - ferrari.rotation.y;
    		Quaternion ferrariRotation = ferrari.rotation;
    		ferrariRotation.y = number;
    		ferrari.rotation = ferrariRotation;
    	}


    	// Steps y by 5 back toward zero when it lies outside ±23.
    	if(ferrari.rotation.y<(-23))
		{
			Quaternion ferrariRotation = ferrari.rotation;
			ferrariRotation.y = ferrari.rotation.y + 5;
			ferrari.rotation = ferrariRotation;
		}
		else if(ferrari.rotation.y > 23)
		{
			Quaternion ferrariRotation = ferrari.rotation;
			ferrariRotation.y = ferrari.rotation.y - 5;
			ferrari.rotation = ferrariRotation;
		}

		
		// Cleared every frame and set only by a touch inside BrakeRect, so braking lasts only
		// while a finger is held there.
		BrakePressed = false;

		foreach (Touch touch in Input.touches) 
		{
			// Any touch turns the lights on, but the block below turns them off again unless a
			// touch hit the brake area, so they stay lit only while braking.
			spotLight1.SetActive(true);
			spotLight2.SetActive(true);
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) { 
				Vector2 touchPos = new Vector2(touch.position.x,Screen.height - touch.position.y);
				if(BrakeRect.Contains(touchPos))
				{
					// SteerCar and SetTracks are called here because the block that normally calls
					// them is skipped while braking; SteerCar then scales this −50 down to −15.
					FrontRightWheel.motorTorque = -50;
					FrontLeftWheel.motorTorque = -50;
					SteerCar();
					SetTracks();

					Debug.Log("break");
					BrakePressed = true;
				}
			}
		}
		
		if(!BrakePressed) 
		{	

			    spotLight1.SetActive(false);
			spotLight2.SetActive(false);
			
			// Example: wheels at 500 and 520 RPM with a ratio of 4 give 510 × 4 = 2040.
			EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm)/2 * GearRatio[CurrentGear];	// EngineRPM is average of both the front wheels RPM
			ShiftGears();

			// modify audio pitch when gears are shifted
			audio.pitch = Mathf.Abs(EngineRPM/ MaxEngineRPM) +1.0f;
			if(audio.pitch> 2.0f)
			audio.pitch = 2.0f;

			CurrentSpeed = (int)rigidbody.velocity.magnitude;			    			    
			
			// Throttle is fixed at 0.9, so the car drives whenever it is below GameControl's
			// Speed; at or above it the last branch clears drag, and the torque left from earlier
			// frames keeps shrinking through SteerCar.
			float v = 0.9f;
			
			FrontRightWheel.brakeTorque = 0;
			FrontLeftWheel.brakeTorque = 0;
			
			if(v>0 && CurrentSpeed < GameControl.GetInstance().Speed)
			{
				if(GameControl.isBoosted)
				{
					// While boosted, a light brake of 20 is held on the wheels even as they are
					// driven.
					FrontRightWheel.brakeTorque = 20;
					FrontLeftWheel.brakeTorque = 20;
				}
				else
				{
					FrontRightWheel.brakeTorque = 0;
					FrontLeftWheel.brakeTorque = 0;
				}

				// Example: 1000 / 4 × 0.9 = 225, which SteerCar then scales to 67.5 in the same
				// frame.
				FrontRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * v;				// maximum
				FrontLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * v;				// maximum
			}
			else if(v<0)
			{
				FrontRightWheel.motorTorque = 0;
				FrontLeftWheel.motorTorque = 0;
				
				FrontRightWheel.brakeTorque = 200;
				FrontLeftWheel.brakeTorque = 200;
			}
			else if(v == 0)
			{
				rigidbody.drag = rigidbody.velocity.magnitude/(1050);
			}else
			{
				rigidbody.drag = 0;
			}
			

			// steer Car
			SteerCar();
			
			// place the highway Track to provide the continuous track
			SetTracks();
			
			// how much distance the car has travelled since cars are placed
			disForCars = (int)(transform.position.z - startPosition);
			
			// distance between cars
			int distanceBetweenCars;
			float distance;
			
			// Vehicles are placed only for speeds from 100 to 299, in three bands, each time the
			// car has gone more than 200 units; outside those speeds startPosition is not reset
			// and disForCars keeps growing.
			if(CurrentSpeed >= 100 && CurrentSpeed < 160)
			{
				distanceBetweenCars = 200;				
				if(disForCars > distanceBetweenCars)
				{
					distance  = 200;
					IncreaseInGap =distance/60;
	
					GapBetweenCars = 800;
					// At speed 130: 800 + (60 − 30) × 200/60 = 900 units ahead.
					GapBetweenCars = (int)(GapBetweenCars + ((60 - (160 - CurrentSpeed)) * IncreaseInGap ));
					
					disForCars = 0;
					
					// place ai vehicles 
					StartCoroutine("placeVehicles");
					startPosition = (int)transform.position.z;
				}
				
				PrevSpeed = CurrentSpeed;
			}else if(CurrentSpeed >= 160 && CurrentSpeed < 240)
			{
				distanceBetweenCars = 200;				
				if(disForCars > distanceBetweenCars)
				{
					distance  = 250;
					IncreaseInGap = distance/80;

					GapBetweenCars = 1000;
					// At speed 200, 1000 + 40 * 250/80 = 1125 units ahead.
					GapBetweenCars = (int)(GapBetweenCars + ((80 - (240 - CurrentSpeed)) * IncreaseInGap ));
					
					disForCars = 0;
					
					// place ai vehicles 
					StartCoroutine("placeVehicles");
					startPosition = (int)transform.position.z;
				}
				
				PrevSpeed = CurrentSpeed;
			}else if(CurrentSpeed >= 240 && CurrentSpeed < 300 )
			{
				distanceBetweenCars = 200;				
				if(disForCars > distanceBetweenCars)
				{
					distance  = 270;
					IncreaseInGap =distance/60;

					GapBetweenCars = 1200;
					// At speed 270: 1200 + (60 − 30) × 270/60 = 1335 units ahead.
					GapBetweenCars = (int)(GapBetweenCars + ((60 - (300 - CurrentSpeed))*IncreaseInGap));
					
					disForCars = 0;
					
					// place ai vehicles 
					StartCoroutine("placeVehicles");startPosition = (int)transform.position.z;
				}
			}

			
			 // placing coins
			int distForCoinsPlacement = UnityEngine.Random.Range(500,650);
			if(this.transform.position.z - startPosForCoins > distForCoinsPlacement)
			{
				startPosForCoins = (int)transform.position.z;
				StartCoroutine("placeCoins",transform.position);
			}
			// placing NOS
			int distForNOSPlacement = UnityEngine.Random.Range(650,700);
			if(this.transform.position.z - startPosForNOS > distForNOSPlacement)
			{
				startPosForNOS = (int)transform.position.z;
				StartCoroutine("placeNOS",transform.position);
			}

			// Score goes up once per frame, by 1 normally or by 21 while boosted, and only while
			// the car is moving faster than 1 and has not crashed; the NosBoost effect is shown
			// only in the boosted case.
			if(CurrentSpeed>1 && !GameControl.isBoosted && !GameControl.GetInstance().isCrashed)
			{
				// increase Score
				GameControl.GetInstance().AddScore(1);
				NosBoostTm.active = false;
			}
			else if(CurrentSpeed>1 && GameControl.isBoosted && !GameControl.GetInstance().isCrashed)	// for boosted mode
			{
				// increase Score
				GameControl.GetInstance().AddScore(21);
				NosBoostTm.active = true;
			}

			// The first frame after a pickup records the time; boost stays on for 2 seconds, then
			// the note, the pickup flag and the boost flag are all cleared.
			if(GameControl.NosCollected)
			{
				if(!NosTimeNoted)
				{
					NosCollectionTime = Time.time;
					NosTimeNoted = true;
				}

				if(Time.time - NosCollectionTime < 2.0f)
				GameControl.isBoosted = true;
				else{
					NosTimeNoted = false;
					GameControl.NosCollected = false;
					GameControl.isBoosted = false;
				}
			}

		}

		// Clears roll every frame, including while braking, so the car never tips sideways.
		Quaternion localRotation = transform.localRotation;
		Vector3 localEuler = localRotation.eulerAngles;
		localEuler.z = 0;
		localRotation.eulerAngles = localEuler;
		transform.localRotation = localRotation;
	}

    public virtual void OnGUI()
    {
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
		// Only contacts with colliders named exactly one of these four are counted; once the count
		// reaches maxCollision the crash sound plays and GameControl is marked crashed.
		foreach (ContactPoint contact in collision.contacts)
		{
			// Every contact point counts, so a single impact with several contacts adds several.
			// Once the limit is reached, each later matching contact calls crashCar again.
			if(contact.otherCollider.name.Equals("Collider1") || contact.otherCollider.name.Equals("Collider2") || contact.otherCollider.name.Equals("SideCollider1") || contact.otherCollider.name.Equals("SideCollider2"))
			{
				total_collision++;
				
				if(total_collision>= maxCollision)
				{
					crashCar();
	
					GameControl.GetInstance().isCrashed = true;
				}
			}
		}
	}
	
	
	 /// <summary>
	 /// Sets the crash clip as the source's clip and plays it once.
	 /// </summary>
	 public virtual void crashCar()
	{
		audio.clip = au_crashSound;
		audio.PlayOneShot(au_crashSound);
	}


    public virtual System.Collections.IEnumerator placeVehicles()
	{
		// The car's z truncated to a whole number; every vehicle is placed at that z plus
		// GapBetweenCars.
		long PlayerCarPos = (long)_transform.position.z;
		
		// An int Range excludes the upper bound, so this picks 1 to 3 (car type 1, truck, car type
		// 2), and the lane picks below run from 1 to 7.
		int RndCar = UnityEngine.Random.Range(1,4);
		
		int RndTrack = 0;
		
		if(RndCar==1)
		{
			// Pools are used round-robin: the index wraps to 0 before use once it reaches the pool
			// size, so the oldest instance is moved again.
			if(car1Count == numOfObjects)
				car1Count = 0;
			
			RndTrack = UnityEngine.Random.Range(1,8);
			
			switch(RndTrack)
			{
				// Cases 1–3 use the centre lane with each of the three directions, 4–5 the left
				// lane, and 6–7 the right lane.
				case 1: 
				Car1Instances[car1Count].transform.position = new Vector3(CarPosCenter,CarPosY,PlayerCarPos + GapBetweenCars);
				Car1InstanceScripts[car1Count].setPosition(CarDirection.Normal,CarPosition.Center);
				
				break;
				
				case 2:
				Car1Instances[car1Count].transform.position = new Vector3(CarPosCenter,CarPosY,PlayerCarPos + GapBetweenCars);
				Car1InstanceScripts[car1Count].setPosition(CarDirection.Right,CarPosition.Center);
			
				break;

				case 3: 
				Car1Instances[car1Count].transform.position = new Vector3(CarPosCenter,CarPosY,PlayerCarPos + GapBetweenCars);
				Car1InstanceScripts[car1Count].setPosition(CarDirection.Left,CarPosition.Center);
				break;

				case 4: 
				Car1Instances[car1Count].transform.position = new Vector3(CarPosLeft,CarPosY,PlayerCarPos + GapBetweenCars);
				Car1InstanceScripts[car1Count].setPosition(CarDirection.Right,CarPosition.Left);
				break;

				case 5: 
				Car1Instances[car1Count].transform.position = new Vector3(CarPosLeft,CarPosY,PlayerCarPos + GapBetweenCars);
				Car1InstanceScripts[car1Count].setPosition(CarDirection.Normal,CarPosition.Left);
				break;

				case 6: 
				Car1Instances[car1Count].transform.position = new Vector3(CarPosRight,CarPosY,PlayerCarPos + GapBetweenCars);
				Car1InstanceScripts[car1Count].setPosition(CarDirection.Left,CarPosition.Right);
				break;

				case 7: 
				Car1Instances[car1Count].transform.position = new Vector3(CarPosRight,CarPosY,PlayerCarPos + GapBetweenCars);
				Car1InstanceScripts[car1Count].setPosition(CarDirection.Normal,CarPosition.Right);
				break;
			}
			
			
			car1Count++;
		}
		else if(RndCar==2)
		{
			
			if(truckCount == numOfObjects)
				truckCount = 0;
			
			RndTrack = UnityEngine.Random.Range(1,8);
			
			switch(RndTrack)
			{
				case 1: 
				TruckInstances[truckCount].transform.position = new Vector3(TruckPosCenter,CarPosY,PlayerCarPos + GapBetweenCars);
				TruckInstanceScripts[truckCount].setPosition(CarDirection.Normal,CarPosition.Center);
				break;
				
				case 2: 
				TruckInstances[truckCount].transform.position = new Vector3(TruckPosCenter,CarPosY,PlayerCarPos + GapBetweenCars);
				TruckInstanceScripts[truckCount].setPosition(CarDirection.Right,CarPosition.Center);
			
				break;

				case 3: 
				TruckInstances[truckCount].transform.position = new Vector3(TruckPosCenter,CarPosY,PlayerCarPos + GapBetweenCars);
				TruckInstanceScripts[truckCount].setPosition(CarDirection.Left,CarPosition.Center);
				break;

				case 4: 
				TruckInstances[truckCount].transform.position = new Vector3(TruckPosLeft,CarPosY,PlayerCarPos + GapBetweenCars);
				TruckInstanceScripts[truckCount].setPosition(CarDirection.Right,CarPosition.Left);
				break;

				case 5: 
				TruckInstances[truckCount].transform.position = new Vector3(TruckPosLeft,CarPosY,PlayerCarPos + GapBetweenCars);
				TruckInstanceScripts[truckCount].setPosition(CarDirection.Normal,CarPosition.Left);
				break;

				case 6: 
				TruckInstances[truckCount].transform.position = new Vector3(TruckPosRight,CarPosY,PlayerCarPos + GapBetweenCars);
				TruckInstanceScripts[truckCount].setPosition(CarDirection.Left,CarPosition.Right);
				break;

				case 7: 
				TruckInstances[truckCount].transform.position = new Vector3(TruckPosRight,CarPosY,PlayerCarPos + GapBetweenCars);
				TruckInstanceScripts[truckCount].setPosition(CarDirection.Normal,CarPosition.Right);
				break;
			}
			
			
			truckCount++;
		}
		else if(RndCar==3)
		{
			
			// This pool wraps one slot early, so only slots 0 to 8 are used.
			if(car2Count == numOfObjects-1)
				car2Count = 0;
			
			RndTrack = UnityEngine.Random.Range(1,8);
			
			switch(RndTrack)
			{
				case 1: 
				Car2Instances[car2Count].transform.position = new Vector3(CarPosCenter,CarPosY,PlayerCarPos + GapBetweenCars);
				Car2InstanceScripts[car2Count].setPosition(CarDirection.Normal,CarPosition.Center);
				break;
				
				case 2: 
				Car2Instances[car2Count].transform.position = new Vector3(CarPosCenter,CarPosY,PlayerCarPos + GapBetweenCars);
				Car2InstanceScripts[car2Count].setPosition(CarDirection.Right,CarPosition.Center);
				break;

				case 3: 
				Car2Instances[car2Count].transform.position = new Vector3(CarPosCenter,CarPosY,PlayerCarPos + GapBetweenCars);
				Car2InstanceScripts[car2Count].setPosition(CarDirection.Left,CarPosition.Center);
				break;

				case 4: 
				Car2Instances[car2Count].transform.position = new Vector3(CarPosLeft,CarPosY,PlayerCarPos + GapBetweenCars);
				Car2InstanceScripts[car2Count].setPosition(CarDirection.Right,CarPosition.Left);
				break;

				case 5: 
				Car2Instances[car2Count].transform.position = new Vector3(CarPosLeft,CarPosY,PlayerCarPos + GapBetweenCars);
				Car2InstanceScripts[car2Count].setPosition(CarDirection.Normal,CarPosition.Left);
				break;

				case 6: 
				Car2Instances[car2Count].transform.position = new Vector3(CarPosRight,CarPosY,PlayerCarPos + GapBetweenCars);
				Car2InstanceScripts[car2Count].setPosition(CarDirection.Left,CarPosition.Right);
				break;

				case 7: 
				Car2Instances[car2Count].transform.position = new Vector3(CarPosRight,CarPosY,PlayerCarPos + GapBetweenCars);
				Car2InstanceScripts[car2Count].setPosition(CarDirection.Normal,CarPosition.Right);
				break;
			}
			
			
			car2Count++;
		}
		
		// The single yield comes after all the work, so the coroutine ends one frame after it
		// starts.
		yield return null;
	}

	/// <summary>
	/// When the car's z falls in a window from 100 to 150 units past a piece's start, another piece
	/// is moved 2556 units beyond that piece: entering 1 moves 3, entering 2 moves 1, and entering
	/// 3 moves 2. Example: with piece 1 at z 0, the car at z 120 moves piece 3 to z 2556.
	/// </summary>
	public virtual void SetTracks()
	{
		long playerPosZ = (int)this.transform.position.z;
		long highwayTrack1PosZ = (int)HighwayTrack1.transform.position.z;
		long highwayTrack2PosZ = (int)HighwayTrack2.transform.position.z;
		long highwayTrack3PosZ = (int)HighwayTrack3.transform.position.z;
		
		if(!Track1Placed && playerPosZ>=highwayTrack1PosZ + 100 && playerPosZ <= highwayTrack1PosZ + 150)
		{
			// Setting this piece's flag and clearing the other two lets each move happen once per
			// window, and lets the next piece's window fire later.
			Track1Placed = true;
			Track2Placed = false;
			Track3Placed = false;
			
			HighwayTrack3.transform.position = HighwayTrack1.transform.position;
			float z = HighwayTrack3.transform.position.z + 2556;
			Vector3 pos = HighwayTrack3.transform.position;
			pos.z = z;
			HighwayTrack3.transform.position = pos;
		}
		else if(!Track2Placed && playerPosZ>=highwayTrack2PosZ + 100 && playerPosZ <= highwayTrack2PosZ + 150)
		{
			Track1Placed = false;
			Track2Placed = true;
			Track3Placed = false;
			
			HighwayTrack1.transform.position = HighwayTrack2.transform.position;
			float z = HighwayTrack1.transform.position.z + 2556;
			Vector3 pos = HighwayTrack1.transform.position;
			pos.z = z;
			HighwayTrack1.transform.position = pos;
		}
		else if(!Track3Placed && playerPosZ>=highwayTrack3PosZ + 100 && playerPosZ <= highwayTrack3PosZ + 150)
		{
			Track1Placed = false;
			Track2Placed = false;
			Track3Placed = true;
			
			HighwayTrack2.transform.position = HighwayTrack3.transform.position;
			float z = HighwayTrack2.transform.position.z + 2556;
			Vector3 pos = HighwayTrack2.transform.position;
			pos.z = z;
			HighwayTrack2.transform.position = pos;
		}
	}

	/// <summary>
	/// Puts the coin pyramid 300 to 399 units ahead of the given position in one of three fixed
	/// lanes, moves the object named "Pyramid" to the same spot, then calls
	/// CoinCollisionDetection.Reset.
	/// </summary>
	public virtual void placeCoins(Vector3 Position)
	{
		int gap = UnityEngine.Random.Range(300,400);
		int value = UnityEngine.Random.Range(1,4);
		switch(value)
		{
			case 1:
			CoinsPyramid.position = new Vector3(-42.75893f,coinsYPos,Position.z + gap);
			break;
			
			case 2:
			CoinsPyramid.position = new Vector3(-57.45959f,coinsYPos,Position.z + gap);
			break;
			
			case 3:
			CoinsPyramid.position = new Vector3(-72.72135f,coinsYPos,Position.z + gap);
			break;
		}

		GameObject.Find("Pyramid").transform.position = CoinsPyramid.position;
		CoinCollisionDetection.Reset();
	}

	/// <summary>
	/// Same as placeCoins but for the nitro pickup, 400 to 449 units ahead, followed by
	/// NitroBoost.Reset.
	/// </summary>
	public virtual void placeNOS(Vector3 Position)
	{
		int gap = UnityEngine.Random.Range(400,450);
		int value = UnityEngine.Random.Range(1,4);
		switch(value)
		{
			case 1:
			NitroBoostTm.position = new Vector3(-42.75893f,coinsYPos,Position.z + gap);
			break;
			
			case 2:
			NitroBoostTm.position = new Vector3(-57.45959f,coinsYPos,Position.z + gap);
			break;
			
			case 3:
			NitroBoostTm.position = new Vector3(-72.72135f,coinsYPos,Position.z + gap);
			break;
		}
		
		NitroBoost.Reset();
	}

	public virtual void SteerCar()
	{
		// Steers when either the horizontal axis or the tilt x is nonzero, and otherwise centres
		// the wheels.
		if (Input.GetAxis("Horizontal") < 0 || Input.GetAxis("Horizontal") > 0 || Input.acceleration.x<0 || Input.acceleration.x>0) 
		{	

			// steering with accelerometer
			float accelerometerX = 0.0f;
			if(Input.acceleration.x!=0.0f)
			{
				// Uses the tilt minus its smoothed average, so a steady tilt fades as the average
				// catches up and steering follows changes in tilt; the filter only moves forward
				// on frames that reach this line.
				accelerometerX = (Input.acceleration.x - LowPassFilterAccelerometer().x);		// for accelerometer
			}else{
				accelerometerX = Input.GetAxis("Horizontal");
			}
			// Steering shrinks with speed and is clamped to ±10: input 0.5 gives 2.5 at speed 200
			// and is held at 10 at speed 50.
			float steerAngle = (1000.0f/CurrentSpeed) * accelerometerX;	// good for mouse
			
			if(steerAngle > 10)
				steerAngle = 10;
			else if(steerAngle < -10)
				steerAngle = -10;
			
			FrontRightWheel.steerAngle = steerAngle;
			FrontLeftWheel.steerAngle = steerAngle;
		}
		else
		{
			FrontRightWheel.steerAngle = 0;
			FrontLeftWheel.steerAngle = 0;
		}
		
		// Every call cuts motor torque to 30%, so callers must set torque before calling this.
		FrontRightWheel.motorTorque = FrontRightWheel.motorTorque * 0.3f;
		FrontLeftWheel.motorTorque = FrontLeftWheel.motorTorque * 0.3f;
	}

	/// <summary>
	/// Shifts up when EngineRPM reaches the maximum, using the lowest gear whose left-wheel RPM ×
	/// ratio is below it; shifts down when EngineRPM reaches the minimum, using the highest gear
	/// whose product is above it. If no gear qualifies, CurrentGear stays the same.
	/// </summary>
	public virtual void ShiftGears()
	{
		int AppropriateGear;

		if ( EngineRPM >= MaxEngineRPM ) 
		{	

			AppropriateGear = CurrentGear;

			// Example with ratios [4, 3, 2] and the left wheel at 2000 RPM: 8000 and 6000 are not
			// below 6000, while 4000 is, so gear 2 is chosen.
			for ( int i = 0; i < GearRatio.Length; i ++ ) 
			{
                if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM ) 
				{
					AppropriateGear = i;
					break;
                }
			}

			CurrentGear = AppropriateGear;

		}
		
		if ( EngineRPM <= MinEngineRPM ) 
		{

			AppropriateGear = CurrentGear;

			// Example with the same ratios and the left wheel at 1000 RPM: 2000 and 3000 are not
			// above 3000, while 4000 is, so gear 0 is chosen.
			for ( int j = GearRatio.Length-1; j >= 0; j-- ) 
			{
                if (FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM ) 
				{
					AppropriateGear = j;
					break;
                }              
			}

			CurrentGear = AppropriateGear;
		}
	}
}
