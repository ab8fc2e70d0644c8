/*
 * Stages a scripted alien encounter that ends in an abduction and loading the next level. It is
 * driven by the player touching this object's trigger, and by two countdown timers that Update
 * decrements. OnTriggerEnter2D plays the request clip and sets the flags. Update waits on
 * pauseTime to play the short response, then the long one after a second request, and finally
 * pulls the hero up to the ship. FixedUpdate watches which clip is on the AudioSource and, for the
 * response clips, steps the five ship lights in time with the clip's playback position. The lights
 * are the shared state, along with the lightsPlayed counter, which both response clips use from
 * zero.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AlienAbductionScript : MonoBehaviour {

	/// <summary>
	/// The request plays on each trigger visit and the short response after the first one; the long
	/// response follows a second request and leads to the abduction.
	/// </summary>
	public AudioClip request, responseShort, responseLong; 
	/// <summary>
	/// Stage flags set in sequence by OnTriggerEnter2D, Update and FixedUpdate; each later stage's
	/// condition tests the earlier flags, so they must only ever go from false to true.
	/// </summary>
	public bool playsound, isFirstRequestSent, isSecondRequestSent, isShortResponseRecieved, isLongResponseStarted, isLongResponseCompleted;
	/// <summary>
	/// Both are countdowns in seconds, decremented every frame in Update and reloaded when a stage
	/// begins; a stage waits until its timer falls to zero or below.
	/// </summary>
	public float pauseTime, alienLightResponseTime;
	public Sprite[] spriteColors; //0 - 4 orange, red, yellow, green, blue


	private SpriteRenderer alienShipLight_1;
	private SpriteRenderer alienShipLight_2;
	private SpriteRenderer alienShipLight_3;
	private SpriteRenderer alienShipLight_4;
	private SpriteRenderer alienShipLight_5;

	/// <summary>
	/// Index order matches AlienLight_01 to _05, which set135AlienLights and setRandomAlienLight
	/// rely on when they pick lights by index.
	/// </summary>
	private SpriteRenderer[] alienLights = new SpriteRenderer[5];

	/// <summary>
	/// alienMark1 is repositioned above the hero every frame; alienMark2 is the exit point the ship
	/// flies to once the hero is aboard.
	/// </summary>
	public Transform alienMark2, alienMark1, alienTransform;
	public bool isAlienAtMark;
	public Transform heroTransform;
	public Rigidbody2D heroRigidbody;



	//Variables related to tone analysis
	private float rmsValue;
	private float dbValue;
	private float[] samples;
	/// <summary>
	/// Sample count for each GetOutputData read in GetVolume; samples is allocated with this length
	/// in Start.
	/// </summary>
	int qSamples = 512;
	/// <summary>
	/// Reference amplitude for the decibel scale: an RMS of 0.1 maps to 0 dB.
	/// </summary>
	float refValue = 0.1f;
	private System.Text.StringBuilder sb = new System.Text.StringBuilder();
	int lightsPlayed = 0;

	//Radio particle system stuff
	public ParticleSystem radio1, radio2, alienParticleSystem;

	public CameraFollow cameraScript;

	PlayerControl playerControll;


	// Use this for initialization
	void Start () {
		// Assumes exactly one object tagged Player carrying PlayerControl; the reference is only
		// used to set atEnd when the long response starts.
		playerControll = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerControl> ();


		alienShipLight_1 = GameObject.Find ("AlienLight_01").GetComponent<SpriteRenderer> ();
		alienShipLight_2 = GameObject.Find ("AlienLight_02").GetComponent<SpriteRenderer> ();
		alienShipLight_3 = GameObject.Find ("AlienLight_03").GetComponent<SpriteRenderer> ();
		alienShipLight_4 = GameObject.Find ("AlienLight_04").GetComponent<SpriteRenderer> ();
		alienShipLight_5 = GameObject.Find ("AlienLight_05").GetComponent<SpriteRenderer> ();

		// The five lights are found by scene object name, so renaming them in the scene breaks
		// Start with a null reference.
		alienLights [0] = alienShipLight_1;
		alienLights [1] = alienShipLight_2;
		alienLights [2] = alienShipLight_3;
		alienLights [3] = alienShipLight_4;
		alienLights [4] = alienShipLight_5;



		// Allocated once and reused by every GetVolume call to avoid per-tick allocation.
		samples = new float[qSamples];

		sb.AppendLine ("rmsValue,timeSamples");

		//Shut off the radio particles at the start of the scene
		radio1.enableEmission = false;
		radio2.enableEmission = false;

		//Shut off the alient particles at the start of the scene
		alienParticleSystem.enableEmission = false;

	}
	
	// Update is called once per frame
	void Update () {

		// Frame-time countdowns; they keep going negative after expiry, which is why the checks
		// below use <= 0 or < 0 rather than equality.
		pauseTime -= Time.deltaTime;
		alienLightResponseTime -= Time.deltaTime;


		// Keeps the ship's target at a fixed height of 4 directly over the hero's current x, so
		// the approaching ship tracks the player sideways.
		alienMark1.position = new Vector3 (heroTransform.position.x, 4.0f, heroTransform.position.z);

		if (isFirstRequestSent && !isAlienAtMark && !isLongResponseCompleted ) {
			// The step per frame is deltaTime plus 0.01, so at 60 fps it is about 0.0167 + 0.01 ≈
			// 0.027 units, roughly 1.6 units per second.
			alienTransform.position = Vector3.MoveTowards (alienTransform.position, alienMark1.position, Time.deltaTime + .01f);
		}

		// Fires once, 7 seconds after the first request because the trigger set pauseTime to 7. It
		// reloads both timers to 4 so the light show gets 4 seconds before FixedUpdate clears the
		// clip.
		if (pauseTime <= 0.0f && isFirstRequestSent && !isShortResponseRecieved) {
			audio.clip = responseShort;
			audio.Play();
			isShortResponseRecieved = true;
			pauseTime = 4.0f;
			alienLightResponseTime = 4.0f;
		}

		// Stays true every frame after the short response's 4 second pause until the long response
		// starts, so the bumper and all five lights are held at colour 0 while waiting for the
		// player's second visit.
		if (pauseTime <= 0.0f && isFirstRequestSent && isShortResponseRecieved && !isLongResponseStarted) {

			GetComponent<tk2dSprite> ().SetSprite("Bumper_Up_FrameC"); //Turns the bumper green (empathy color)
			alienShipLight_1.sprite = spriteColors [0];
			alienShipLight_2.sprite = spriteColors [0];
			alienShipLight_3.sprite = spriteColors [0];
			alienShipLight_4.sprite = spriteColors [0];
			alienShipLight_5.sprite = spriteColors [0];

		}

		// Needs the second request from the trigger, whose 7 second pause must have run out; only
		// then does the long clip start, and isLongResponseStarted ends both this block and the
		// one above.
		if (pauseTime <= 0.0f && isFirstRequestSent && isSecondRequestSent && !isLongResponseStarted) {
			audio.clip = responseLong;
			audio.Play();
			isLongResponseStarted = true;
			alienLightResponseTime = 18.0f;
			playerControll.atEnd = true;
		}

		// Reached after FixedUpdate finishes the long response, which sets pauseTime to 2, so the
		// abduction starts about 2 seconds after the last light.
		if (isLongResponseCompleted) {

			if (pauseTime < 0.0f) {

				heroRigidbody.gravityScale = 0.0f;
				// Gravity is zeroed so the rigidbody does not fight the manual MoveTowards pull.
				// The target is 1.3 units below the ship's centre.
				heroTransform.position = Vector3.MoveTowards(heroTransform.position, new Vector3(alienTransform.position.x, alienTransform.position.y - 1.3f, alienTransform.position.z), Time.deltaTime + .01f);

				cameraScript.isFollowing = false;

				// The ship only leaves once the hero is within 0.3 units of the pickup point; the
				// hero keeps being pulled each frame so it follows the ship.
				if(Vector3.Distance(heroTransform.position, new Vector3(alienTransform.position.x, alienTransform.position.y - 1.3f, alienTransform.position.z)) < .3f) {
					alienTransform.position = Vector3.MoveTowards (alienTransform.position, alienMark2.position, Time.deltaTime + .01f);
				}

				// Within 0.05 units of alienMark2 the level changes. The index comes from the
				// current scene name and is incremented, e.g. ID 3 loads the name LevelManager
				// gives for 4.
				if (Vector3.Distance(alienTransform.position, alienMark2.position) < .05f) {

					
					// Load next level 
					LevelManager manager = new LevelManager();
					int levelID = manager.getLevelID(Application.loadedLevelName);
					levelID ++;
					Application.LoadLevel(manager.getLevelName(levelID));

				}

			}
		}


	}


	/// <summary>
	/// Runs on the fixed physics tick. Each light step fires on the first tick after its threshold,
	/// so with the default 0.02 s step a cue can land up to about 20 ms late.
	/// </summary>
	void FixedUpdate()
	{
		//Analyzing the audio clip to find the amplitude of the sound
		if (audio.clip == responseShort || audio.clip == responseLong || audio.clip == request) {

			// Volume is only measured while one of the three known clips is assigned; setting
			// audio.clip to null below stops both measuring and light stepping.
			GetVolume();

		}

		//Request variables handler
		if (audio.clip == request) {

			//Radio amination activation
			if (audio.time * 1000 > 0 && audio.time * 1000 < 5000) {
				// The radio particles emit during the first 5000 ms of the request clip and stop
				// after it. Since the trigger reloads the request, this runs for each request.
				radio1.enableEmission = true;
				radio2.enableEmission = true;
			}

			if (audio.time * 1000 > 5000) {
				radio1.enableEmission = false;
				radio2.enableEmission = false;
			}

		} //End REQUEST Variables

		
		//Response Short  variables handler
		if (audio.clip == responseShort) {

			//00:00:.10 - .44
			if (audio.time * 1000 > 100 && lightsPlayed == 0) {
				// Each step requires both that the playback time in ms has passed its threshold
				// and that lightsPlayed equals its position, so steps run in order. If several
				// thresholds pass between ticks, the ifs can fire one after another in the same
				// tick.
				alienShipLight_3.sprite = spriteColors [1];
				lightsPlayed += 1;
			}
			//00:00:.45 - .79
			if (audio.time * 1000 > 440 && lightsPlayed == 1) {
				alienShipLight_1.sprite = spriteColors [2];
				lightsPlayed += 1;
			}
			//00:00:.80 - 1.19
			if (audio.time * 1000 > 800 && lightsPlayed == 2) {
				alienShipLight_5.sprite = spriteColors [3];
				lightsPlayed += 1;
			}
			//00:00:1.2 - 1.46
			if (audio.time * 1000 > 1200 && lightsPlayed == 3) {
				alienShipLight_2.sprite = spriteColors [4];
				lightsPlayed += 1;
			}
			//00:00:1.56 - end
			if (audio.time * 1000 > 1620 && lightsPlayed == 4) {
				alienShipLight_4.sprite = spriteColors [4];
				lightsPlayed += 1;
			}

			// alienLightResponseTime was set to 4 when the short clip started, so 4 s later the
			// counter is reset to 0 for the long response and the clip is detached.
			if (alienLightResponseTime < 0) {
				lightsPlayed = 0;
				audio.clip = null; 
			}
		} //End RESPONSE SHORT Variables
		
		//Response Long variables handler
		if (audio.clip == responseLong) {

			//*** Start Response Short Variables ***
			//00:00:.10 - .44
			if (audio.time * 1000 > 100 && lightsPlayed == 0) {
				// The long response opens with the same five-step colour sequence as the short
				// one, on counter values 0 to 4, then continues from 5.
				alienShipLight_3.sprite = spriteColors [1];
				lightsPlayed += 1;
			}
			//00:00:.45 - .79
			if (audio.time * 1000 > 440 && lightsPlayed == 1) {
				alienShipLight_1.sprite = spriteColors [2];
				lightsPlayed += 1;
			}
			//00:00:.80 - 1.19
			if (audio.time * 1000 > 800 && lightsPlayed == 2) {
				alienShipLight_5.sprite = spriteColors [3];
				lightsPlayed += 1;
			}
			//00:00:1.2 - 1.46
			if (audio.time * 1000 > 1200 && lightsPlayed == 3) {
				alienShipLight_2.sprite = spriteColors [4];
				lightsPlayed += 1;
			}
			//00:00:1.56 - end
			if (audio.time * 1000 > 1620 && lightsPlayed == 4) {
				alienShipLight_4.sprite = spriteColors [4];
				lightsPlayed += 1;
			}
			//*** End Response Short Variables ****

			//*** Variables specific to long version ***
			//COLOR VERSION*******
			//00:00:.322 - .3.322
			if (audio.time * 1000 > 3221  && lightsPlayed == 5) {
				// From counter value 5 onward, steps alternate between recolouring lights 1, 3 and
				// 5 together and recolouring a single random light, each gated by its own ms
				// threshold.
				set135AlienLights();
				lightsPlayed += 1;
			}
			//00:00:.355 - .3.354
			if (audio.time * 1000 > 3550  && lightsPlayed == 6) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.379 - .3.379
			if (audio.time * 1000 > 3790  && lightsPlayed == 7) {
				set135AlienLights();
				lightsPlayed += 1;
			}
			//00:00:.400 - .4.000
			if (audio.time * 1000 > 4000  && lightsPlayed == 8) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.426 - .4.426
			if (audio.time * 1000 > 4260  && lightsPlayed == 9) {
				set135AlienLights();
				lightsPlayed += 1;
			}
			//00:00:.450 - .4.450
			if (audio.time * 1000 > 4500 && lightsPlayed == 10) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.469 - .4.469
			if (audio.time * 1000 > 4690  && lightsPlayed == 11) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 4906 && lightsPlayed == 12) {
				set135AlienLights();
				lightsPlayed += 1;
			}
			//00:00:.515 - .5.515
			if (audio.time * 1000 > 5160  && lightsPlayed == 13) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.533 - .5.533
			if (audio.time * 1000 > 5330 && lightsPlayed == 14) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.554 - .5.554
			if (audio.time * 1000 > 5540 && lightsPlayed == 15) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.580 - .5.580
			if (audio.time * 1000 > 5800 && lightsPlayed == 16) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.603 - .6.303
			if (audio.time * 1000 > 6030 && lightsPlayed == 17) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.691 - .6.991
			if (audio.time * 1000 > 6910 && lightsPlayed == 18) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.710 - .7.710
			if (audio.time * 1000 > 7100 && lightsPlayed == 19) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.733 - .7.733
			if (audio.time * 1000 > 7330 && lightsPlayed == 20) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.755 - .7.755
			if (audio.time * 1000 > 7550 && lightsPlayed == 21) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.778 - .7.778
			if (audio.time * 1000 > 7780 && lightsPlayed == 22) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.804 - .8.804
			if (audio.time * 1000 > 8040  && lightsPlayed == 22) {
				set135AlienLights();
				lightsPlayed += 1;
			}
			//00:00:.823 - .3.823
			if (audio.time * 1000 > 8230  && lightsPlayed == 23) {
				set135AlienLights();
				lightsPlayed += 1;
			}
			//00:00:.846 - .8.846
			if (audio.time * 1000 > 8460 && lightsPlayed == 24) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.868 - .8.868
			if (audio.time * 1000 > 8680  && lightsPlayed == 25) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.889 - .8.889
			if (audio.time * 1000 > 8890  && lightsPlayed == 26) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.942 - .9.942
			if (audio.time * 1000 > 9420  && lightsPlayed == 27) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 9535  && lightsPlayed == 28) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 9660  && lightsPlayed == 29) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 9790  && lightsPlayed == 30) {
				set135AlienLights();
				lightsPlayed += 1;
			}
			//00:00:.828 - 10.828
			if (audio.time * 1000 > 10280  && lightsPlayed == 31) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:00:.849 - 10.849
			if (audio.time * 1000 > 10490  && lightsPlayed == 32) {
				set135AlienLights();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 10600  && lightsPlayed == 33) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:11:.119 - 11.119
			if (audio.time * 1000 > 11190  && lightsPlayed == 34) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:11:.410 - 11.410
			if (audio.time * 1000 > 11410  && lightsPlayed == 35) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 11580  && lightsPlayed == 35) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 11640  && lightsPlayed == 36) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 11790  && lightsPlayed == 37) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 12010  && lightsPlayed == 38) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 12220  && lightsPlayed == 39) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			if (audio.time * 1000 > 12480  && lightsPlayed == 40) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:12:.670 - 12.670
			if (audio.time * 1000 > 12670  && lightsPlayed == 41) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:12:.880 - 12.880
			if (audio.time * 1000 > 12880  && lightsPlayed == 42) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:12:.970 - 12.970
			if (audio.time * 1000 > 12970  && lightsPlayed == 43) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:13:.140 - 13.140
			if (audio.time * 1000 > 13140  && lightsPlayed == 44) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:13:.240 - 13.240
			if (audio.time * 1000 > 13240  && lightsPlayed == 45) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:13:.333 - 13.333
			if (audio.time * 1000 > 13333  && lightsPlayed == 46) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:13:.460 - 13.460
			if (audio.time * 1000 > 13460 && lightsPlayed == 47) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:13:.660 - 13.660
			if (audio.time * 1000 > 13660  && lightsPlayed == 48) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:13:.780 - 13.780
			if (audio.time * 1000 > 13780  && lightsPlayed == 49) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:13:.880 - 13.880
			if (audio.time * 1000 > 13880  && lightsPlayed == 50) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:13:.951 - 13.951
			if (audio.time * 1000 > 13951  && lightsPlayed == 51) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:14:.250 - 14.250
			if (audio.time * 1000 > 14250  && lightsPlayed == 52) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:14:.270 - 14.270
			if (audio.time * 1000 > 14270  && lightsPlayed == 53) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:14:.399 - 14.399
			if (audio.time * 1000 > 14399  && lightsPlayed == 54) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:14:.590 - 14.590
			if (audio.time * 1000 > 14590  && lightsPlayed == 55) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:14:.825 - 14.825
			if (audio.time * 1000 > 14825  && lightsPlayed == 56) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:15:.060 - 15.060
			if (audio.time * 1000 > 15060  && lightsPlayed == 57) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:15:.160 - 15.160
			if (audio.time * 1000 > 15160  && lightsPlayed == 58) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:15:.274 - 15.274
			if (audio.time * 1000 > 15274  && lightsPlayed == 59) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:15:.466 - 15.060
			if (audio.time * 1000 > 15466  && lightsPlayed == 60) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:15:.679 - 15.679
			if (audio.time * 1000 > 15679 && lightsPlayed == 61) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:15:.890 - 15.890
			if (audio.time * 1000 > 15893  && lightsPlayed == 62) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:16:.100 - 16.100
			if (audio.time * 1000 > 16100 && lightsPlayed == 63) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:16:.210 - 16.210
			if (audio.time * 1000 > 16210  && lightsPlayed == 64) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:16:.310 - 16.310
			if (audio.time * 1000 > 16310 && lightsPlayed == 65) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:16:.400 - 16.400
			if (audio.time * 1000 > 16400 && lightsPlayed == 66) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:16:.550 - 16.400
			if (audio.time * 1000 > 16550  && lightsPlayed == 67) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:16:.660 - 16.660
			if (audio.time * 1000 > 16660  && lightsPlayed == 68) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:16:.760 - 16.760
			if (audio.time * 1000 > 16760  && lightsPlayed == 69) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:17:.150 -
			if (audio.time * 1000 > 17150  && lightsPlayed == 70) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:17:.190 -
			if (audio.time * 1000 > 17190  && lightsPlayed == 71) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:17:.300 -
			if (audio.time * 1000 > 17300  && lightsPlayed == 72) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:17:.340 -
			if (audio.time * 1000 > 17340  && lightsPlayed == 73) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:17:.450 -
			if (audio.time * 1000 > 17450 && lightsPlayed == 74) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}
			//00:17:.550 -
			if (audio.time * 1000 > 17550  && lightsPlayed == 75) {
				setRandomAlienLight();
				lightsPlayed += 1;
			}


			//LAST LIGHT - END RESPONSE
			if (audio.time * 1000 > 17578) {
				// Not gated by the counter, so it fires on the first tick past 17578 ms. It sets
				// all five lights back to colour 0, turns on the ship's particles and hands
				// control back to Update with a 2 second pause.
				alienLights[0].sprite = spriteColors [0];
				alienLights[1].sprite = spriteColors [0];
				alienLights[2].sprite = spriteColors [0];
				alienLights[3].sprite = spriteColors [0];
				alienLights[4].sprite = spriteColors [0];
				lightsPlayed = 0;
				audio.clip = null; 
				alienParticleSystem.enableEmission = true;
				isLongResponseCompleted = true;
				pauseTime = 2.0f;
			}
		} //End RESPONSE LONGL Variables

	}//End FixedUpdate


	/// <summary>
	/// Both checks below run on the same entry. The first visit sets pauseTime to 7, so the second
	/// block cannot also fire on that visit.
	/// </summary>
	void OnTriggerEnter2D (Collider2D col) {

		if (col.tag == "Player") {

			if(!isFirstRequestSent) {

				//Play the request
				audio.clip = request;
				audio.Play ();

				//Change the bumper to blue
				GetComponent<tk2dSprite> ().SetSprite("Bumper_Up_FrameA");
				pauseTime = 7.0f;
				isFirstRequestSent = true;

			}

			// A repeat visit only counts after the short response has played and its 4 second
			// pause has run out. The request is replayed and isSecondRequestSent lets Update start
			// the long response 7 seconds later.
			if(pauseTime <= 0.0f && isFirstRequestSent && isShortResponseRecieved && !isLongResponseStarted) {

				audio.clip = request;
				audio.Play ();

				GetComponent<tk2dSprite>().SetSprite("Bumper_Up_FrameA");
				pauseTime = 7.0f;
				isSecondRequestSent = true;
			}

		}

	}

	void set135AlienLights() {

		// Random.Range with ints excludes the upper bound, so rand covers every index of
		// spriteColors. With the five listed sprites that is 0 to 4.
		int rand = Random.Range (0, spriteColors.Length);



		// Lights 1, 3 and 5 (indices 0, 2, 4) get the same colour; lights 2 and 4 keep what they
		// had.
		alienLights [0].sprite = spriteColors [rand];
		alienLights [2].sprite = spriteColors [rand];
		alienLights [4].sprite = spriteColors [rand];

	}

	void setRandomAlienLight() {
		
		// One light and one colour are drawn independently, each over its full array range.
		int lightIndex = Random.Range (0, alienLights.Length);
		int colorIndex = Random.Range (0, spriteColors.Length);

		// If the light already shows the drawn sprite, the method calls itself to draw again, so
		// it only returns after assigning a sprite different from that light's previous one.
		if (alienLights [lightIndex].sprite == spriteColors [colorIndex]) {
			setRandomAlienLight();
		}
		else {
			alienLights [lightIndex].sprite = spriteColors [colorIndex];
		}

	}

	void GetVolume()
	{

		// Fills samples with the most recent 512 output samples of channel 0 of this AudioSource.
		audio.GetOutputData (samples, 0);

		int i;
		float sum = 0.0f;

		for (i = 0; i < qSamples; i++) {
			sum += samples[i] * samples[i];
		}

		// Root mean square of the block, e.g. a constant amplitude of 0.05 gives an RMS of 0.05.
		rmsValue = Mathf.Sqrt (sum / qSamples);
		// Converts to dB relative to refValue: RMS 0.1 gives 0 dB, 0.01 gives -20 dB, and 0.05
		// gives about -6 dB.
		dbValue = 20 * Mathf.Log10 (rmsValue / refValue);

		// Silence gives an RMS of 0, and the log of 0 is negative infinity, so the value is
		// clamped to a floor of -160 dB.
		if (dbValue < -160) {
			dbValue = -160; 
		}

	}
		
} // End AlienAbductionScript
