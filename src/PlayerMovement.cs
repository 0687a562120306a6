/*
 * Drives the player's bike each physics step and applies each mode's rules for fuel, timer,
 * distance and score. UI buttons call Accelerate, brake, NormalAcceleration and light to set
 * flags. FixedUpdate turns those flags into a forward speed and a velocity, with sideways speed
 * taken from device tilt. A solid hit on a "Vehicles" object ends the run, while passing through
 * their triggers scores points and adds time. Static fields such as NearMiss, ScrCoin, distCoin,
 * speedCoin, Isdead and IsAccelerate expose run state to other classes. Game over and level
 * completion are handed to the MenuScript on the die object.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour {
	/// <summary>
	/// Counts vehicle triggers the bike has left during this run; it is zeroed in Start and on a
	/// career crash.
	/// </summary>
	public static float NearMiss;

	/// <summary>
	/// Static fields keep their values across scene loads, so Start zeroes these three run results;
	/// distCoin follows DisttoCal, ScrCoin follows ScoreToCal and speedCoin holds the top speed.
	/// </summary>
	public static float distCoin;
	public static float ScrCoin;
	public static float speedCoin;
	/// <summary>
	/// Forward (Z) speed before the doubling in FixedUpdate; it starts at 0 and is eased toward
	/// speed, BrakeSpeed or NormalSpeed.
	/// </summary>
	float forwardSpeed;
    public Color color;
	public GameObject die;
    /// <summary>
    /// HighScore is loaded from the "score" PlayerPrefs key and raised in Update whenever the live
    /// score passes it.
    /// </summary>
    float HighScore, HighDist;


    /// <summary>
    /// Cleared in Start; when it is true at a crash, the vehicle that was hit is hidden and the
    /// rewarded button is shown.
    /// </summary>
    public static bool _rewarded_Video_Loaded_Bool=false;
    public static bool Isdead;
	public Animator dead;
	
    /// <summary>
    /// While this is false, FixedUpdate drains FuelValue on every step.
    /// </summary>
    bool isFuel = false;
	public float speed = 80f;
	/// <summary>
	/// Fuel level shown on the slider; it starts at 100, is drained in FixedUpdate and is raised by
	/// pickups.
	/// </summary>
	private float FuelValue = 100f;
	public float gravity = 20f;
	Rigidbody rigid;
	Vector3 moveDirection;
	private float  BrakeSpeed = .5f;
	private float  NormalSpeed = 2;
	public static bool IsAccelerate;
	bool IsBrake = false;
	public Animator RightHand;
	public Animator LeftHand;
	public Animator BikeFR;
	public GameObject lightObj;
	bool isLight = false;
	public AudioSource AudioBikeRace;
	public AudioSource AudioBikeCrash;
	public AudioSource AlarmSound;
	public AudioClip audiocons;


    public GameObject DistText;
	public GameObject TimeText;
	/// <summary>
	/// Countdown in seconds for timed play; it starts at 10, gains 5 per career level in Start and
	/// gains 5 for each vehicle passed.
	/// </summary>
	float TimeCal = 10;
	/// <summary>
	/// Running score and distance in kilometres; Update mirrors them into ScrCoin and distCoin.
	/// </summary>
	public float ScoreToCal, DisttoCal;


	public GameObject target;

	public Text Speed;
	public Text ScoreToDisp;
	public Text H_ScoreToDisp;
	public Text Score;
	Text Dist, time;
    public Image Fill;
    public Slider slider;
	public Image img;

	public GameObject overtake, overtake2,lowFuel,timeup,LevelCompleteCanvas;
	public GameObject []Bikes;

	float distTarget;
	public GameObject MissionStatus;
	public Text missionset;
	public Text missionsetcoin;

	public AudioSource FuelSound;

	public GameObject Rewarded_Button;


    /// <summary>
    /// Returns the bike to a live state: refills fuel, sets the timer to 60 seconds, clears Isdead
    /// so FixedUpdate drives again, and re-enables the die camera.
    /// </summary>
    public void Reset()
    {
        FuelValue = 100;
        TimeCal = 60;
        Isdead = false;
        dead.gameObject.SetActive(false);
        die.SetActive(true);
        die.GetComponent<Camera>().enabled = true;
        MissionStatus.SetActive(false);
    }

	/// <summary>
	/// Setting Isdead here makes FixedUpdate stop the bike and show the final and best scores on
	/// the next step.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Vehicles") {
			
			// The vehicle is hidden only when a rewarded video is loaded; otherwise the rewarded
			// button stays off.
			if (_rewarded_Video_Loaded_Bool) {
				col.gameObject.SetActive(false);

				Rewarded_Button.SetActive(true);

			} 
			else {

				Rewarded_Button.SetActive(false);
			}

			// In career mode a crash also zeroes the near-miss, speed and score counters and the
			// mission text.
			Camera.main.enabled = false;
			dead.gameObject.SetActive (true);
			img.gameObject.SetActive (true);
			Isdead = true;
			AudioBikeCrash.Play ();
			if (StartGame.currentMode == "career") {
				NearMiss = 0;
				speedCoin = 0;
				ScrCoin = 0;
				missionset.text = 0.ToString ();
			}
		}
	}

	/// <summary>
	/// A pickup adds 35 only while fuel is at most 100, so fuel can go above 100; for example, 90
	/// becomes 125 and 100 becomes 135.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Fuel") {
			if (FuelValue <= 100) {
				FuelValue += 35;
			}
			FuelSound.Play ();
			Destroy (col.gameObject);
		} 
		if (col.gameObject.tag == "Vehicles") {
			
			// Every branch adds 100 to the score; they differ only in the overtake animation,
			// where "5plus" plays in time mode and on even career levels.
			if (StartGame.currentMode == "time" || (StartGame.currentMode == "career" && StartGame.currentlevel % 2 == 0)) {
				print("Ok");
				overtake.gameObject.GetComponent<Animator> ().SetTrigger ("5plus");
				Score.GetComponent<Animator> ().SetTrigger ("score");
				ScoreToCal += 100;

			} 
			else if (StartGame.currentMode == "Fuel") {

				
				overtake2.gameObject.GetComponent<Animator> ().SetTrigger ("overTake2");
				Score.GetComponent<Animator> ().SetTrigger ("score");
				ScoreToCal += 100;
			}
			else {
				
				overtake2.gameObject.GetComponent<Animator> ().SetTrigger ("overTake2");
				Score.GetComponent<Animator> ().SetTrigger ("score");
				ScoreToCal += 100;
			}
		}
	}

	/// <summary>
	/// Leaving a vehicle's trigger counts a near miss and adds 5 seconds; AnimStart clears the
	/// overtake flag two seconds later.
	/// </summary>
	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Vehicles") {
			
			NearMiss++;

			TimeCal += 5;
			Invoke ("AnimStart", 2f);
		}


	}

	/// <summary>
	/// Called by name through Invoke in OnTriggerExit, so renaming it would stop the reset without
	/// a compile error.
	/// </summary>
	void AnimStart()
	{
		overtake.gameObject.GetComponent<Animator> ().SetBool ("overTake", false);
	}

	/// <summary>
	/// The flag flips on every call, but the light shows only when the new flag is true and the
	/// bike is alive.
	/// </summary>
	public void light()
	{
		
		isLight = !isLight;
		if (isLight && !Isdead) {

			lightObj.SetActive (true);
		} 
		else {
			lightObj.SetActive (false);
		}
	}

	/// <summary>
	/// Ignored while braking, so a held brake wins until NormalAcceleration clears both flags.
	/// </summary>
	public void Accelerate()
	{
		if(!IsBrake)
		{
			IsAccelerate = true;
		}


	}
	/// <summary>
	/// Braking does not clear IsAccelerate, and FixedUpdate checks IsAccelerate first, so
	/// acceleration still takes priority if both flags are set.
	/// </summary>
	public void brake()
	{
		IsBrake = true;
	}
	public void NormalAcceleration()
	{
		
		IsAccelerate = false;
		IsBrake = false;
	}

	// Use this for initialization
	void Start () {

        // Static fields survive scene reloads, so the reward flags and run counters are reset here
        // each time the scene starts.
        StartGame.main_Menu_Reward = false;

        _rewarded_Video_Loaded_Bool = false;

        NearMiss = 0;
		distCoin = 0;
		ScrCoin = 0;
		speedCoin = 0;



		// Career mode adds 5 seconds per level, so level 4 starts with 10 + 20 = 30 seconds; odd
		// levels are fuel missions and even levels are time missions.
		if (StartGame.currentMode == "career") {
			TimeCal += StartGame.currentlevel * 5;

			MissionStatus.GetComponent<Animator> ().SetTrigger ("mission");

			if (StartGame.currentlevel % 2 != 0) {
				MissionStatus.transform.GetChild(0).gameObject.GetComponent<Text> ().text = "Complete " + StartGame.currentlevel + " KM in given Fuel.";
			} else {
				MissionStatus.transform.GetChild(0).gameObject.GetComponent<Text> ().text = "Complete " + StartGame.currentlevel + " KM in Time.";
			}

		}


		NearMiss = 0;
		HighScore = PlayerPrefs.GetFloat("score");

		// A stored SOUND of 0, which is also the value when the key was never set, pauses all
		// audio.
		if (PlayerPrefs.GetInt("SOUND") == 0) {
			AudioListener.pause = true;
		}else{
			AudioListener.pause = false;
		}


        print(StartGame.CurrentBike);

        slider.gameObject.SetActive(false);
		Isdead = false;
		img.gameObject.SetActive(false);
		rigid = GetComponent<Rigidbody>();
		Dist = DistText.GetComponent<Text> ();
		time = TimeText.GetComponent<Text> ();
		lightObj.SetActive (false);
        print(StartGame.CurrentBike);
        // Shows the chosen bike; bike 3 is revealed by enabling its renderers instead of
        // activating its object.
        if (StartGame.CurrentBike == 0)
        {
            Bikes[0].SetActive(true);
        }
        else if (StartGame.CurrentBike == 1)
        {
            Bikes[1].SetActive(true);
        }
        else if (StartGame.CurrentBike == 2)
        {
            Bikes[2].SetActive(true);
        }
        else if (StartGame.CurrentBike == 3)
        {
            Bikes[3].GetComponent<MeshRenderer>().enabled = true;
            Bikes[3].transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().enabled = true;
        }
        
	}
	// Update is called once per frame

	void Update()

	{

		// Held while dead, so the score that a career crash zeroes stays zero.
		if (!Isdead)
		ScrCoin = ScoreToCal;
		distCoin = DisttoCal;

		// speedCoin keeps the highest velocity magnitude reached in the run, in the same units as
		// the speed readout.
		if (rigid.velocity.magnitude > speedCoin) {
			speedCoin = rigid.velocity.magnitude;
		}

		// A new best score is written to PlayerPrefs as soon as the live score passes it, not only
		// at game over.
		if (ScoreToCal > HighScore) {
			
			PlayerPrefs.SetFloat ("score", ScoreToCal);
			HighScore = PlayerPrefs.GetFloat ("score");
		}

        Speed.text = rigid.velocity.magnitude.ToString("F0") + " KM/H";
   
    }

	/// <summary>
	/// Runs one physics step: drains fuel, applies the current mode's win and lose checks, counts
	/// down the timer, then sets the bike's velocity; once dead, it only shows the scores and stops
	/// the bike.
	/// </summary>
	void FixedUpdate()
	{
        


		// Fuel drops 0.025 per step, plus 0.05 more while accelerating; at Unity's default 50
		// steps per second, 100 fuel lasts 80 seconds idle or about 27 seconds accelerating.
		if(!isFuel)
		{
			if(FuelValue >=0)
			{

				FuelValue -= 0.025f;

			}
			if(FuelValue > 0 && IsAccelerate)
			{

				FuelValue -= 0.05f;

			}

		}
		if (!Isdead) {
			
			
			// Distance is measured in a straight line from a fixed point near the origin and
			// divided by 1000, so 2500 world units read as 2.5 km.
			if (StartGame.currentMode == "fuel") {
				DisttoCal = Vector3.Distance(new Vector3(0, 0, .3f), 
				transform.position)/1000; 

				Dist.text = DisttoCal.ToString("F0") + " KMs";
				time.gameObject.SetActive (false);
				slider.gameObject.SetActive(true);

				slider.value = FuelValue;

				// Below 20 the fill turns red and the alarm loops; at 0 or below, the game ends
				// through MenuScript.
				if (slider.value < 20) {
					
					slider.gameObject.GetComponent<Animator> ().SetBool ("LowFuel", true);
					Fill.color = Color.red;


					if (!AlarmSound.isPlaying) {

						AlarmSound.Play();
					}
				} else {
					slider.gameObject.GetComponent<Animator> ().SetBool ("LowFuel", false);
					Fill.color = color;
					AlarmSound.Pause ();
				}
				if (slider.value <= 0) {
					slider.gameObject.GetComponent<Animator> ().SetBool ("LowFuel", false);
					AlarmSound.Pause ();
					die.gameObject.GetComponent<MenuScript> ().GameOver ();
					Debug.Log ("GameOver");
				}
			} else if (StartGame.currentMode == "time") {
				DisttoCal = Vector3.Distance(new Vector3(0, 0, .3f), 
				transform.position)/1000; 

				Dist.text = DisttoCal.ToString("F0") + " KMs";



				time.gameObject.SetActive (true);

				slider.gameObject.SetActive(false);

				// The zero check comes first, so an expired timer ends the game instead of showing
				// the red warning.
				if (TimeCal <= 0) {
					timeup.GetComponent<Animator> ().SetBool ("TimeUp", false);

					AlarmSound.Pause ();
					die.gameObject.GetComponent<MenuScript> ().GameOver ();
					Debug.Log ("GameOver");
				} else if (TimeCal <= 10) {

					timeup.GetComponent<Animator> ().SetBool ("TimeUp", true);
					timeup.GetComponent<Text> ().color = Color.red;

					if (!AlarmSound.isPlaying) {
						AlarmSound.Play();
					}
				}
				else if (TimeCal > 10) {
					
					timeup.GetComponent<Animator> ().SetBool ("TimeUp", false);
					timeup.GetComponent<Text> ().color = Color.white;

					AlarmSound.Pause ();

				}
			} else if (StartGame.currentMode == "endless") {
				
				DisttoCal = Vector3.Distance(new Vector3(0, 0, .3f), 
				transform.position)/1000; 

				Dist.text = DisttoCal.ToString("F0") + " KMs";
				time.gameObject.SetActive (false);
				slider.gameObject.SetActive(false);

			}

			else if (StartGame.currentMode == "career") {
				
				DisttoCal = Vector3.Distance(new Vector3(0, 0, .3f), 
				transform.position)/1000; 

				Dist.text = DisttoCal.ToString("F0") + " / " + StartGame.currentlevel + " KMs";

				// Reaching the level's kilometres saves the level under "levels", sets the coin
				// text to level × 100 (for example, 300 for level 3) and opens the level-complete
				// canvas.
				if (DisttoCal >= StartGame.currentlevel) {
					PlayerPrefs.SetInt ("levels",StartGame.currentlevel );
					missionset.text = StartGame.currentlevel.ToString ();
					missionsetcoin.text = ((StartGame.currentlevel) * 100).ToString();

					LevelCompleteCanvas.transform.GetChild (0).GetChild(0).gameObject.GetComponent<Text> ().text = StartGame.currentlevel.ToString ();
					LevelCompleteCanvas.SetActive (true);
					LevelCompleteCanvas.transform.parent.gameObject.SetActive (true);
			
					Rewarded_Button.SetActive (false);

					MenuScript.isLevelComplete = true;
                    die.gameObject.GetComponent<MenuScript>().Gamecanvas.gameObject.SetActive(true);
                    die.gameObject.GetComponent<MenuScript>().GameOver ();
				}
				// Even levels reuse the time-mode countdown and odd levels reuse the fuel gauge,
				// but the fuel gauge here has no alarm sound.
				if (StartGame.currentlevel % 2 == 0) {
					
					time.gameObject.SetActive (true);

					slider.gameObject.SetActive(false);

					if (TimeCal <= 0) {
						timeup.GetComponent<Animator> ().SetBool ("TimeUp", false);

						AlarmSound.Pause ();
						die.gameObject.GetComponent<MenuScript> ().GameOver ();
						Debug.Log ("GameOver");
					} else if (TimeCal <= 10) {

						timeup.GetComponent<Animator> ().SetBool ("TimeUp", true);
						timeup.GetComponent<Text> ().color = Color.red;

						if (!AlarmSound.isPlaying) {
							AlarmSound.Play();
						}
					}
					else if (TimeCal > 10) {

						timeup.GetComponent<Animator> ().SetBool ("TimeUp", false);
						timeup.GetComponent<Text> ().color = Color.white;

						AlarmSound.Pause ();

					}
				} else {
					time.gameObject.SetActive (false);

					slider.gameObject.SetActive(true);

					slider.value = FuelValue;

					if (slider.value < 20) {
						
						slider.gameObject.GetComponent<Animator> ().SetBool ("LowFuel", true);
						Fill.color = Color.red;

					} else {
						slider.gameObject.GetComponent<Animator> ().SetBool ("LowFuel", false);
						Fill.color = color;

					}
					if (slider.value <= 0) {
						slider.gameObject.GetComponent<Animator> ().SetBool ("LowFuel", false);
						die.gameObject.GetComponent<MenuScript> ().GameOver ();
						Debug.Log ("GameOver");
					}
				}

			}


			else {

				slider.gameObject.SetActive(false);
				time.gameObject.SetActive (false);
			}
			// Outside career mode, the distance text is rewritten with one decimal, replacing the
			// whole-number text set above.
			if(StartGame.currentMode != "career")
			Dist.text = DisttoCal.ToString ("F1") ;
			// Time.deltaTime inside FixedUpdate is the fixed step, so TimeCal falls by one per
			// second of game time.
			TimeCal -= Time.deltaTime;
			time.text = TimeCal.ToString ("F0");
			Score.text = ScoreToCal.ToString ("F0");
			// Accelerating also adds 0.25 score per step, about 12.5 per second at 50 steps per
			// second.
			if (IsAccelerate) {
				ScoreToCal += 0.25f;
				BikeFR.SetBool ("IsForward", true);
				RightHand.SetBool ("IsAccelerate", true);
				LeftHand.SetBool ("IsBreak", false);
				// Accelerating adds 0.05 per step up to speed, braking drops 0.5 down to
				// BrakeSpeed, and coasting drops 0.08 down to NormalSpeed.
				if (forwardSpeed <= speed) {
					forwardSpeed += 0.05f;

				} else {
					forwardSpeed = speed;
				}
			} else if (IsBrake) {
				BikeFR.SetBool ("IsReverse", true);
				LeftHand.SetTrigger ("IsBreak");
				RightHand.SetBool ("IsAccelerate", false);
				if (forwardSpeed > BrakeSpeed) {
					forwardSpeed -= 0.5f;

				} else {
					forwardSpeed = BrakeSpeed;
				}
			} else {
				BikeFR.SetBool ("IsForward", false);
				BikeFR.SetBool ("IsReverse", false);
				LeftHand.SetBool ("IsBreak", false);
				RightHand.SetBool ("IsAccelerate", false);
				if (forwardSpeed > NormalSpeed) {
					forwardSpeed -= 0.08f;

				} else {
					forwardSpeed = NormalSpeed;
				}
			}

			// Tilt beyond ±0.5 is eased slightly toward ±1 by a fraction of deltaTime/6; for
			// example, 0.8 becomes about 0.8007 at a 0.02 step.
			float tiltAroundZ = Input.acceleration.x;
			if (tiltAroundZ < -0.5f && tiltAroundZ < 0) {
				tiltAroundZ = Mathf.Lerp (tiltAroundZ, -1.0f, Time.deltaTime / 6.0f);
			} else if (tiltAroundZ > 0.5f) {
				tiltAroundZ = Mathf.Lerp (tiltAroundZ, 1.0f, Time.deltaTime / 6.0f);
			}

			float tilt = Input.GetAxis ("Horizontal");
			if (tilt < -0.5f && tilt < 0) {
				tilt = Mathf.Lerp (tilt, -1.0f, Time.deltaTime / 6.0f);
			} else if (tilt > 0.5f) {
				tilt = Mathf.Lerp (tilt, 1.0f, Time.deltaTime / 6.0f);
			}



			// Sideways velocity is tilt × 25 and forward is forwardSpeed, then both are doubled,
			// e.g. tilt 0.2 gives 10 sideways.
			float steer = tiltAroundZ * 5f;
			Vector3 dir = new Vector3 (steer * 5f, 0, forwardSpeed);
			rigid.velocity = dir * 2f;


		} else {
            ScoreToDisp.text = ScoreToCal.ToString("F0");
            H_ScoreToDisp.text = HighScore.ToString("F0");

            // The velocity is zeroed on every step while dead, so the bike stays where it crashed.
            rigid.velocity = rigid.velocity.normalized * 0;
			GetComponent<AudioSource>().enabled = false;
			this.gameObject.GetComponent<AudioSource>().enabled = false;
		}
	}

	void LateUpdate()
	{
	}


}
