/*
 * Drives a four-wheel car from on-screen pedal and gear objects, which are hit by raycasts through
 * the camera named hcamera. In the editor these hits come from the mouse and on devices from
 * touches. Each Update turns the pedal flags into a throttle or a brake value, then writes these
 * and the steering onto the WheelColliders in wheels. The tyre and disk meshes are then turned to
 * match. isGameStarted must be called with true before any input is processed, and Pause and
 * SetGameOverWithCrash freeze processing. The idle engine sound's pitch follows whether the gas
 * pedal is being touched.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	
	public Transform[] frontwheels;
	public Transform[] rearwheels;
	public Transform[] wheels;
	public Transform[] frdisks;
	public Transform[] tyre;
	public Transform[] handle;
	private GameObject car;
	public Vector3 Center_of_Mass;
	/// <summary>
	/// Update moves the rigidbody's center of mass here while braking, and moves it back to
	/// Center_of_Mass at the start of the next processed frame.
	/// </summary>
	public Vector3 Center_of_Mass_Break;

	/// <summary>
	/// These inspector defaults are overwritten in Start, with enginePower set to 65 and divider to
	/// 18.
	/// </summary>
	public float enginePower = 30f;
	public float maxSteer = 30f;
	public float divider = 30f;
	/// <summary>
	/// Per-frame throttle: it is set to +0.6 (forward) or -0.6 (reverse) and then scaled by
	/// enginePower, so 0.6 × 65 gives a motor torque of 39.
	/// </summary>
	public float power;
	public float brake;
	/// <summary>
	/// Used as the front steer angle in degrees when the "steering" preference is 0. No code in
	/// this class writes it.
	/// </summary>
	public float steer;
	public bool isForwardGear;
	private int keypressed;

	public GameObject gas;
	public GameObject breakpad;
	public GameObject gear;
	public GameObject gear_base;
    
	private Camera hcamera;
	private bool front, back;
	private bool apply_gas;
	private bool apply_brakes;
	private bool isPaused;
	private bool animat;
	private string gearstring = "Forward";
	private bool isCollisionEnable= true;
	private string previousCollider = string.Empty;
	private CarController carscript;

	Vector3 v3StartRot;
    Vector2 v2Axis;
    float fStartAngle;
    bool flag = false;
    Vector2 lastMousePosition;
	public float totalRotation;
	private bool reachedMaxRotation;
	private bool isMouseUp;
	private int platform;

	RaycastHit hitt;
	public int i;

	public GameObject  lights;
	public GameObject  light1;
	public GameObject  light2;
	RaycastHit hit;
	RaycastHit hit2;
	Ray ray ;
	
	private bool isGameOver;

	WheelHit whit;

	public bool isFourWheelDrive;
	private bool isGameStart;
	public AudioClip sound_carIdle;
	public AudioSource carIdle_audio;
	public AudioClip crashsound;
	private float timeToCollide;

	private Texture2D handleTexture;

	public GameObject tank;
	/// <summary>
	/// True while at least one touch is over the Gas pedal. It raises the engine pitch and keeps
	/// the gas applied.
	/// </summary>
	private bool touchDown;

	void Start () {
		timeToCollide = Time.timeSinceLevelLoad;
		isCollisionEnable = true;

		rigidbody.centerOfMass = Center_of_Mass;
		isForwardGear = true;

		apply_gas = false;
		apply_brakes = false;
		platform = (int)Application.platform;

		carscript=(CarController)transform.GetComponent("CarController");

        flag = false;

		isGameStart = false;
		
		// The scene must contain objects with these exact names, because they are scaled and
		// toggled without null checks.
		gas = GameObject.Find ("Gas");
		breakpad = GameObject.Find ("Break");
		gear = GameObject.Find ("Gearlevel");
		gear_base = GameObject.Find ("Gear_Base");

		breakpad.transform.localScale = new Vector3(7.5f, 7.5f, 7f);
		gas.transform.localScale = new Vector3(4f, 4f, 4f);
		// If several cameras are named hcamera, the last one found is used. Update dereferences
		// it, so at least one must exist.
		foreach (Camera camera in Camera.allCameras)
		{
			if (camera.name == "hcamera")
			{
				hcamera = camera;
			}
		}
		divider = 18;
		enginePower = 65;

		// A stored value of 1 sends motor torque to the front wheels as well.
		isFourWheelDrive = PlayerPrefs.GetInt("fourwheeldrive")==1;
		sound_carIdle = (AudioClip)Resources.Load("Sounds/Car Idle",typeof(AudioClip));
		handleTexture = (Texture2D)Resources.Load("handle",typeof(Texture2D));

		// The looping idle source is added at runtime and starts after a 2-second delay, so pitch
		// changes only take effect once it is playing.
		carIdle_audio = transform.gameObject.AddComponent<AudioSource>();		
		carIdle_audio.clip = sound_carIdle;
		carIdle_audio.playOnAwake = false;
		carIdle_audio.volume = 1;
		carIdle_audio.loop = true;
		carIdle_audio.PlayDelayed(2);
	}

	/// <summary>
	/// Gates all of Update and shows or hides the pedal and gear controls together.
	/// </summary>
	public void isGameStarted (bool str)
	{
		isGameStart = str;
		gas.SetActive(str);
		breakpad.SetActive(str);
		gear.SetActive(str);
		gear_base.SetActive(str);
	}

	void Update () {
		if(!isPaused && !isGameOver && isGameStart)
		{  
			ray = hcamera.ScreenPointToRay(Input.mousePosition);
			if(Input.touchCount > 0 )
			{
				ray = hcamera.ScreenPointToRay(Input.GetTouch (0).position);
			}

			// Restored on every frame because the brake branch below replaces it with
			// Center_of_Mass_Break.
			rigidbody.centerOfMass = Center_of_Mass;
			
			// Both pedals reset to their rest tilt here. Whichever pedal is active is tilted to 65
			// degrees further down.
			gas.transform.localRotation = Quaternion.Euler(90, 180, 0);
			breakpad.transform.localRotation = Quaternion.Euler(90, 180, 0);
			
			power = 0;
			brake = 0;
			
			
			int touchCount = Input.touchCount;
			int i =0;
			Touch touch ;
			if (touchCount == 0)
			{
				// On devices, lifting every finger clears both pedals.
				if(platform == (int)RuntimePlatform.Android || platform == (int)RuntimePlatform.IPhonePlayer)
				{
					power = 0;
					brake = 0;
					apply_brakes = false;
					apply_gas = false;
				}
			}
			touchDown = false;
			// In the editor the mouse stands in for a single touch. Gas stays on while the button
			// is held over Gas, and brake and gear react only to the press.
			if(platform == (int)RuntimePlatform.OSXEditor || platform == (int)RuntimePlatform.WindowsEditor)
			{
				ray = hcamera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray,out hit))
				{
					if(Input.GetMouseButton(0) && hit.collider.gameObject.name=="Gas")
					{
						apply_gas = true;
						apply_brakes = false;
					}

					if(Input.GetMouseButtonDown(0))
					{
						if(hit.collider.gameObject.name=="Break")
						{
							apply_brakes = true;
							apply_gas = false;
						}
						if(hit.collider.gameObject.name=="Gearlevel")
						{
							if(isForwardGear)
							{
								hit.collider.gameObject.animation.Play("GearDownAnimation");
							}
							else
							{
								hit.collider.gameObject.animation.Play("GearUpAnimation");
							}
							// Each press flips the gear and plays the animation that matches the
							// gear being left.
							isForwardGear = !isForwardGear;
						}
					}
					if(Input.GetMouseButtonUp(0))
					{
						if(Physics.Raycast(ray,out hit))
						{
							if(hit.collider.gameObject.name=="Gas" || hit.collider.gameObject.name=="Break")
							{
								power = 0;
								brake = 0;
								apply_brakes = false;
								apply_gas = false;
							}
						}
					}
				}
				
				// In this branch touchDown was just set to false, so only the easing-down path
				// runs.
				if(touchDown)
				{
					if(carIdle_audio.pitch <=1.4f)
					{
						carIdle_audio.pitch +=0.01f;
					}
				}
				else if(!touchDown){
					// Pitch rises by 0.01 per frame up to about 1.41 and falls by 0.02 per frame
					// back toward 1.
					if(carIdle_audio.pitch > 1.0f)
					{
						carIdle_audio.pitch -=0.02f;
					}
					else if(carIdle_audio.pitch < 0f)
					{
						carIdle_audio.pitch = 0;
					}
				}	

			}
			else
			{
				
				bool gasPressed = false;

				// First pass: a touch's Began or Ended phase on a control sets or clears the pedal
				// flags, and the brake lights follow the brake.
				for (i = 0; i < touchCount && !isGameOver; i++)
				{
					touch = Input.GetTouch(i);
					
					ray = hcamera.ScreenPointToRay(touch.position);
					if(Physics.Raycast(ray,out hit))
					{
						if (touch.phase == TouchPhase.Began)
						{

							if(hit.collider.gameObject.name=="Gas")
							{
								apply_gas = true;
								apply_brakes = false;
							}
							if(hit.collider.gameObject.name=="Break")
							{
								apply_brakes = true;
								apply_gas = false;
								lights.SetActive(true);
							}
							if(hit.collider.gameObject.name=="Gearlevel")
							{
								if(isForwardGear)
								{
									hit.collider.gameObject.animation.Play("GearDownAnimation");
								}
								else
								{
									hit.collider.gameObject.animation.Play("GearUpAnimation");
								}
								isForwardGear = !isForwardGear;
							}
						}
					
						if (touch.phase == TouchPhase.Ended)
						{
							if(hit.collider.gameObject.name=="Gas" || hit.collider.gameObject.name=="Break")
							{
								lights.SetActive(false);
								power = 0;
								brake = 0;
								apply_brakes = false;
								apply_gas = false;
							}
						}
					}
				}

				touchDown = false;
				// Second pass: it checks whether any current touch lies over Gas, whatever its
				// phase.
				for (i = 0; i < touchCount && !isGameOver; i++)
				{
					touch = Input.GetTouch(i);
					ray = hcamera.ScreenPointToRay(touch.position);

					if(Physics.Raycast(ray,out hit))
					{
						if(hit.collider.gameObject.name=="Gas")
						{
							touchDown = true;
							break;
						}
					}
				}
				
				if(carIdle_audio.isPlaying)
				{
					if(touchDown)
					{
						if(carIdle_audio.pitch <=1.4f)
						{
							carIdle_audio.pitch +=0.01f;
						apply_gas = true;
						apply_brakes = false;
						}
					}
					else if(!touchDown)
					{
						// Gas is cleared here only while pitch is at least 1.
						if(carIdle_audio.pitch >=1f)
						{
							carIdle_audio.pitch -=0.02f;
							power = 0;
							brake = 0;
							apply_gas = false;
						}
					}	
				}
			}
			
			if(apply_gas)
			{
				gas.transform.localRotation = Quaternion.Euler(65, 180, 0);
				// For example, forward gear gives 0.6 × 65 = 39 torque on each driven wheel.
				// Reverse gives -39.
				if(isForwardGear)
				{
					power = 0.6f;
					
				}
				else
				{
					power = -0.6f;
					
				}
			}
			else if(apply_brakes)
			{
				
				breakpad.transform.localRotation = Quaternion.Euler(65, 180, 0);
				rigidbody.centerOfMass = Center_of_Mass_Break ;
				// The brake torque scales with mass. For example, a 1200 kg body gets 1200 × 0.09
				// = 108 on each wheel.
				brake = rigidbody.mass * 0.09f;
			}
			
			power *= enginePower;
			
			if(PlayerPrefs.GetInt("steering")==0)
			{
				GetCollider (0).steerAngle = steer;
				GetCollider (1).steerAngle = steer;
			}
			else
			{
				// Tilt steering: an accelerometer x of 0.5 steers both front wheels by 10 degrees.
				GetCollider(0).steerAngle = Input.acceleration.x * 20;
				GetCollider(1).steerAngle = Input.acceleration.x * 20;
			}

			// Wheels 0 and 1 are the steered front pair, and 2 and 3 are the rear pair that is
			// always driven.
			if (brake > 0) {
				GetCollider (0).brakeTorque = brake;
				GetCollider (1).brakeTorque = brake;
				GetCollider (2).brakeTorque = brake;
				GetCollider (3).brakeTorque = brake;
				GetCollider (2).motorTorque = 0;
				GetCollider (3).motorTorque = 0;
			} else {
				GetCollider (0).brakeTorque = 0;
				GetCollider (1).brakeTorque = 0;
				GetCollider (2).brakeTorque = 0;
				GetCollider (3).brakeTorque = 0;
				GetCollider (2).motorTorque = power;
				GetCollider (3).motorTorque = power;
				
				if(isFourWheelDrive)
				{
					GetCollider (0).motorTorque = power;
					GetCollider (1).motorTorque = power;
				}
			}
			
			frdisks [0].localRotation = Quaternion.Euler (0, GetCollider (0).steerAngle, 0);
			frdisks [1].localRotation = Quaternion.Euler (0, GetCollider (1).steerAngle, 0);
			// rpm × 6 converts revolutions per minute to degrees per second. For example, 100 rpm
			// over a 0.02 s frame turns the tyre by 12 degrees.
			tyre [0].Rotate (GetCollider (0).rpm * 6 * Time.deltaTime, 0.0f, 0.0f);
			tyre [1].Rotate (GetCollider (1).rpm * 6 * Time.deltaTime, 0.0f, 0.0f);
			tyre [2].Rotate (GetCollider (2).rpm * 6 * Time.deltaTime, 0.0f, 0.0f);
			tyre [3].Rotate (GetCollider (3).rpm * 6 * Time.deltaTime, 0.0f, 0.0f);
			// Collision handling is turned back on once more than 0.5 s has passed since
			// timeToCollide.
			if(Time.timeSinceLevelLoad - timeToCollide > 0.5f && !isCollisionEnable)
			{
				isCollisionEnable=true;
			}
		}
	}

	public void stopAllSounds()
	{
		carIdle_audio.Stop();
	}

	/// <summary>
	/// Looks up the collider on every call. wheels needs at least four entries.
	/// </summary>
	WheelCollider GetCollider(int n)
	{
		return wheels[n].gameObject.GetComponent<WheelCollider>();
		
	}
	/// <summary>
	/// Either value holds all four wheels with ten times the pedal brake factor (mass × 0.9). After
	/// unpausing, Update overwrites the brake torque on its next frame.
	/// </summary>
	void Pause (bool val) {
		
		isPaused = val;
		power = 0;
		brake = 0;
		apply_brakes = false;
		apply_gas = false;
		
		GetCollider (0).brakeTorque = rigidbody.mass * 0.9f;
		GetCollider (1).brakeTorque = rigidbody.mass * 0.9f;
		GetCollider (2).brakeTorque =  rigidbody.mass * 0.9f;
		GetCollider (3).brakeTorque =  rigidbody.mass * 0.9f;
		GetCollider (2).motorTorque = 0;
		GetCollider (3).motorTorque = 0;
		
	}
	/// <summary>
	/// While this is true, Update skips all input and physics writes.
	/// </summary>
	void SetGameOverWithCrash(bool val)
	{
		isGameOver= val;
	}

	/// <summary>
	/// Like the two helpers below, this inspects only the first touch.
	/// </summary>
	private bool isTouchDown()
	{
		if(Input.touchCount > 0 )
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				return true;
			}
		}
		return false;

	}

	private bool isTouchMoved()
	{
		if(Input.touchCount > 0 )
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved){
				return true;
			}
		}
		return false;
	}

	private bool isTouchEnded()
	{
		if(Input.touchCount > 0 )
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				return true;
			}
		}
		return false;
	}
}
