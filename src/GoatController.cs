/*
 * Drives the player goat. Input calls such as Run, Walk, Jump, Hit, Explode and BecomeIdle set a
 * GoatState and start clips or timed coroutines. FixedUpdate then turns that state and the last
 * stored move vector into velocity, rotation and forces on a rigidbody. Coroutines advance the
 * state after fixed waits (jump up to jump down, exploding to exploding down, attack back to
 * running or idle), and landing on terrain ends a fall. Hit maps substrings of the struck object's
 * name to a score, a sound and sometimes a scene effect, and reports them to GameController. After
 * Die swaps the model for a ragdoll, physics is applied to ragdollBack's rigidbody instead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class GoatController : MonoBehaviour
{
	/// <summary>
	/// Shown while alive; Die hides it and the shadow and shows the ragdoll.
	/// </summary>
	public GameObject model;
	public GameObject ragdoll;
	public GameObject shadow;
	/// <summary>
	/// Ragdoll part whose rigidbody FixedUpdate drives once the goat has died or lost its own
	/// rigidbody, and which the camera faces after death.
	/// </summary>
	public GameObject ragdollBack;
	
	/// <summary>
	/// Hit picks these by fixed index (0 to 5) in GamePlayScene2, so the array needs at least six
	/// entries there.
	/// </summary>
	public GameObject[] effects;
	
	
	public enum GoatState
	{
		kGoatStateNone			= 0,
		kGoatStateIdle			= 1,
		kGoatStateWalking		= 2,
		kGoatStateRunning		= 3,
		kGoatStateDeath			= 4,
		kGoatStateTurnLeft		= 5,
		kGoatStateTurnRight		= 6,
		kGoatStateAttack		= 7,
		kGoatStateAngry			= 8,
		kGoatStateJumpingUp		= 9,
		kGoatStateJumpingDown	= 10,
		kGoatStateExploding     = 11,
		kGoatStateExplodingDown = 12,
		kGoatStateDying			= 13
	};
	
	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged.
	/// </summary>
	private static GoatController	sharedInstance = null;
	
	/// <summary>
	/// Clip names in the order model.animation enumerates them; PlayAnimation picks by position, so
	/// indices up to 10 must exist.
	/// </summary>
	private List<string>			animations;
	
	private GoatState				state;
	public Transform 				forwardTransform;
	
	private Vector3					cameraAngle;
	
	/// <summary>
	/// Half the collider's height, taken in Start; IsGrounded casts this far plus 0.1 downward.
	/// </summary>
	private float 					distToGround;
	/// <summary>
	/// Last height sampled by IsGoingDown; it changes only when FixedUpdate actually calls that
	/// method.
	/// </summary>
	private float					prevYPos;
	/// <summary>
	/// Scene bounds on x and z, set in Start and enforced every Update.
	/// </summary>
	private float xUpLimit, xDownLimit, zDownLimit, zUpLimit;
	/// <summary>
	/// True only after DieComplete. It switches FixedUpdate to the ragdoll and makes Update aim the
	/// camera at it.
	/// </summary>
	[HideInInspector] public bool hasDied;
	
	/// <summary>
	/// True after the stand-up idle clip (index 10) was picked, so the next idle pick is forced
	/// back to clip 1.
	/// </summary>
	private bool hasStoodUp;
	/// <summary>
	/// Idle coroutines compare against this counter to tell whether they are still the current
	/// chain.
	/// </summary>
	private int idleChain;
	/// <summary>
	/// Last vector from Run or Walk, read every FixedUpdate: x is the turn rate in degrees per
	/// second and y is the forward speed.
	/// </summary>
	private Vector2 movingVec = Vector2.zero;

	void Awake()
	{
		if (sharedInstance == null)
		{
			sharedInstance = this;
		}
		// Effects start hidden; Hit shows one and hides it again after 1.5 seconds.
		foreach (GameObject o in effects) {
			if (o.activeSelf) {
				o.SetActive(false);
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{		
		hasStoodUp = true;
		hasDied = false;
		
		// Seeds the height that IsGoingDown compares against.
		prevYPos = transform.position.y;
		
		animations = new List<string>();
		distToGround = collider.bounds.extents.y;
		ragdoll.SetActive(false);
		
		// Clip names must be collected before BecomeIdle plays clips by index. The state is still
		// None here, so BecomeIdle goes through and starts the idle chain.
		GetAllAnimations();
		BecomeIdle();

		// Any scene other than GamePlayScene2 gets the second set of bounds.
		if (Application.loadedLevelName == "GamePlayScene2") {
			xUpLimit = 183;
			xDownLimit = -115;
			zUpLimit = 152;
			zDownLimit = -145;
		} else {
			xDownLimit = 82;
			xUpLimit = 258;
			zUpLimit = 197;
			zDownLimit = 2;
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Landing only ends a jump's fall. No clip is played, so the last started clip keeps
		// running until another call changes it.
		if (other.gameObject.tag == "TerrainTag")
		{
			if (state == GoatState.kGoatStateJumpingDown)
			{
				state = GoatState.kGoatStateIdle;
			}	
		} else if (other.gameObject.tag == "GasStationTag") {
			// Retagging makes each gas station set this off only once.
			other.gameObject.tag = "Untagged";
			GameController.SharedController().explosionEffect.transform.parent = transform;
			GameController.SharedController().explosionEffect.transform.position = transform.position;
			// Turning it off and then on restarts the effect even if it was already active.
			GameController.SharedController().explosionEffect.SetActive(false);
			GameController.SharedController().explosionEffect.SetActive(true);
			StartCoroutine(StartExplosion());
			
		}
	}

	/// <summary>
	/// Damage and sound come one second after the effect starts.
	/// </summary>
	IEnumerator StartExplosion() {
		yield return new WaitForSeconds(1);

		SoundManager.SharedController().PlayExplosionSound();
		ExplosionDamage(collider.bounds.center, 50.0f);
	}
	
	/// <summary>
	/// Sends the goat's position to each collider within the radius whose object has ObjectScript
	/// or HumanScript. The goat itself and terrain are skipped, and receivers without the method
	/// raise no error.
	/// </summary>
	void ExplosionDamage(Vector3 center, float radius) {
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);
		for (int i = 0; i < hitColliders.Length; i++) {
			if (hitColliders[i].gameObject != gameObject && hitColliders[i].tag != "TerrainTag") {
				if (hitColliders[i].gameObject.GetComponent<ObjectScript>() || hitColliders[i].gameObject.GetComponent<HumanScript>()) {
					hitColliders[i].SendMessage("AddExplosionForce", transform.position, SendMessageOptions.DontRequireReceiver);				
				}
			}
		}
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Clamps only x and z into the scene bounds; y is free. Example: x = 300 with xUpLimit 258
		// puts the goat back at 258.
		if (transform.position.x > xUpLimit) {
			transform.position = new Vector3(xUpLimit, transform.position.y, transform.position.z);
		} else if (transform.position.x < xDownLimit) {
			transform.position = new Vector3(xDownLimit, transform.position.y, transform.position.z);
		}

		if (transform.position.z > zUpLimit) {
			transform.position = new Vector3(transform.position.x, transform.position.y, zUpLimit);
		} else if (transform.position.z < zDownLimit) {
			transform.position = new Vector3(transform.position.x, transform.position.y, zDownLimit);
		}

		if (hasDied) {
			// After death the camera keeps facing the ragdoll's back part.
			Camera.main.transform.LookAt(ragdollBack.transform.position);
		}
	}
	
	void FixedUpdate()
	{
		Rigidbody rig = null;
		Transform rigTransform = null;
		float jumpForce = 100000;
		
		// Die destroys the goat's rigidbody before hasDied becomes true, so the null test switches
		// to the ragdoll already in that gap, with jumpForce 200 instead of 100000.
		if (hasDied || rigidbody == null) {
			rig = ragdollBack.rigidbody;
			rigTransform = ragdollBack.transform;
			jumpForce = 200;
		} else {
			rig = rigidbody;
			rigTransform = transform;
		}

		if (state == GoatState.kGoatStateWalking || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateAttack)
		{
			// Direction always comes from the goat's own transform, even while the ragdoll is
			// being moved.
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			// Emulate to move forward and backward :)
			if (hasDied) {
				// Dead steering replaces forward's z. A turn input under 30 in size gives no z
				// motion. Otherwise, opposite signs of x and y give z = 1, matching signs give -1,
				// and y = 0 leaves z as it was. Example: (-40, 5) gives 1 and (40, 5) gives -1.
				if (movingVec.x < 30 && movingVec.x > -30) {
					forward.z = 0;
				} else {
					if (movingVec.x < 0 && movingVec.y > 0 || movingVec.x > 0 && movingVec.y < 0) {
						forward.z = 1;
					} else if (movingVec.x < 0 && movingVec.y < 0 || movingVec.x > 0 && movingVec.y > 0) {
						forward.z = -1;
					}
				}


				// When the goat faces negative x, the chosen z sign is flipped.
				if (forward.z != 0 && forward.x < 0) {
					forward.z *= -1;
				}
			}
			
			// Velocity is set outright each step rather than added, so motion stops as soon as y
			// is 0.
			rig.velocity = forward * movingVec.y;
			rigTransform.Rotate(0, movingVec.x * Time.deltaTime, 0);
		}
		else if (state == GoatState.kGoatStateExploding)
		{
			// Pushes outward from the goat's position each step for as long as Exploding lasts
			// (1.5 s from Explode).
			rig.AddExplosionForce(2000, transform.position, 10);
		}
		else if (state == GoatState.kGoatStateJumpingUp)
		{
			// Upward push, scaled by deltaTime, for the 0.5 s that JumpDown waits.
			rig.AddForce(Vector3.up * Time.deltaTime * jumpForce);
		}

		// Pushes down while falling from a jump, or while between 0.11 and 1.95 high and
		// descending. IsGoingDown stores a new height, and because of short-circuiting it is
		// sampled only inside that band and not while jumping up. The exploding states use their
		// own branches.
		if ((state == GoatState.kGoatStateJumpingDown || ((transform.position.y > 0.11f && state != GoatState.kGoatStateJumpingUp) && (transform.position.y < 1.95f && IsGoingDown())))
			&& state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)
		{
			rig.AddForce(Vector3.down * Time.deltaTime * jumpForce);
		} else if (!IsGrounded() && transform.position.y > 1.95f && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown) {
			rig.velocity = new Vector3(rig.velocity.x, -10, rig.velocity.z);
		}
		else if (state == GoatState.kGoatStateExplodingDown)
		{
			rig.AddForce(Vector3.down * Time.deltaTime * jumpForce);
		}
		else if (state == GoatState.kGoatStateAttack )
		{
			rig.velocity = Vector3.zero;
		}
	}
	
	
	public static GoatController SharedController()
	{
		// Null until some instance has run Awake.
		return sharedInstance;	
	}
	
	public GoatState State
	{
		get { return state; }
	}
	
	public void Run(Vector2 moveVelocity)
	{
		// The vector is stored even when the state doesn't change, so FixedUpdate uses it right
		// away.
		movingVec = moveVelocity;
		// Only a change into Running plays the move sound and clip 2. Jump, attack and explosion
		// states are kept. Death and Dying are not blocked, which lets steering reach the ragdoll,
		// but no clip plays once hasDied is set.
		if (state != GoatState.kGoatStateRunning && state != GoatState.kGoatStateJumpingUp
			&& state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack
			&& state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)
		{
			state = GoatState.kGoatStateRunning;
			SoundManager.SharedController().PlayGoatMove();
			if (!hasDied) PlayAnimation(2);
		}
	}
	
	public void Walk(Vector2 moveVelocity)
	{
		movingVec = moveVelocity;
		// Same rules as Run, with Walking and clip 8.
		if (state != GoatState.kGoatStateWalking && state != GoatState.kGoatStateJumpingUp
            && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack
            && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)
		{
			state = GoatState.kGoatStateWalking;
			SoundManager.SharedController().PlayGoatMove();
			if (!hasDied) PlayAnimation(8);
		}
	}
	
	public void BecomeIdle ()
	{
		if (state != GoatState.kGoatStateIdle)
		{
			// Once dying or dead the goat never returns to idle.
			if (state != GoatState.kGoatStateDying && state != GoatState.kGoatStateDeath) {
				state = GoatState.kGoatStateIdle;
				SoundManager.SharedController().StopGoatMove();
				if (!hasDied) {
					// Clearing the flag lets ChangeAnimation pick either idle clip at random for
					// the first one.
					hasStoodUp = false;
					ChangeAnimation();
				}
			}
		}
	}
	
	/// <summary>
	/// Continues the idle chain after the current clip ends. A stand-up pick is followed by clip 9,
	/// after which SwitchIdleAnimation picks again; otherwise a new pick happens at once. It stops
	/// if the goat has left Idle or a newer chain has started.
	/// </summary>
	IEnumerator PlayNextIdle (float delay, bool shouldComplete)
	{
		// Captured before the wait, so a newer ChangeAnimation during it makes this one stop.
		int chain = idleChain;
		yield return new WaitForSeconds(delay);
		
		if (state == GoatState.kGoatStateIdle && chain == idleChain)
		{
			if (shouldComplete)
			{
				delay = PlayAnimation(9);
				StartCoroutine(SwitchIdleAnimation(delay));
			}
			else
			{
				ChangeAnimation();
			}
		}
	}
	/// <summary>
	/// Picks the next idle clip after clip 9 ends. It stays in the same chain because nothing here
	/// increments idleChain.
	/// </summary>
	IEnumerator SwitchIdleAnimation (float delay)
	{
		int chain = idleChain;
		yield return new WaitForSeconds(delay);
		
		if (state == GoatState.kGoatStateIdle && chain == idleChain)
		{
			
			ChangeAnimation();
		}
		
	}
	
	private void ChangeAnimation ()
	{
		if (!hasDied) {
			bool shouldComplete = false;
			
			// Range with integers excludes the upper bound, so this is 0 or 1.
			int random = UnityEngine.Random.Range(0, 2);
			
			bool previouslyCompleted = hasStoodUp;
			
			int animationNumber = 0;
			if (random == 0) animationNumber = 1;
			else if (random == 1) 
			{
				animationNumber = 10;
				shouldComplete = true;
				hasStoodUp = true;
			}
			// Keeps clip 10 from playing twice in a row. Trace: flag false, random 1 gives clip 10
			// and sets the flag; the next call then gives clip 1 and clears it.
			if (previouslyCompleted) 
			{
				hasStoodUp = false;
				shouldComplete = false;
				animationNumber = 1;
			}
				
			float delay = PlayAnimation(animationNumber);
			// This starts a chain of idle clips that lasts only while the state stays Idle, and ends
			// any chain started before it.
			idleChain++;
			StartCoroutine(PlayNextIdle(delay, shouldComplete));
		}
	}
	
	
	public void Hit(string name)
	{
		
		// The first hit while free plays attack clip 7 and enters Attack. A hit while already in
		// Attack skips this but still scores, while hits during explosions or death score nothing.
		if (state != GoatState.kGoatStateAttack
			&& state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateDying
			&& state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && !hasDied
			)
		{
			float delay = PlayAnimation(7);
			state = GoatState.kGoatStateAttack;
			StartCoroutine(GetBackToNormal(delay));
			
		}
		else if (state == GoatState.kGoatStateExploding || state == GoatState.kGoatStateExplodingDown || state == GoatState.kGoatStateDeath || state == GoatState.kGoatStateDying || hasDied)
		{
			return;
		}
		
		// With no matching name, score 0 and an empty name are still reported below.
		int score = 0;
		string object_name = String.Empty;
		GameObject effect = null;
		
		// Add Score
		if (name.Contains("Deer"))
		{
			// Tests are case-sensitive substring matches, and within each chain the first match
			// wins, so order matters.
			score = 20;
			object_name = "Deer";
			SoundManager.SharedController().PlayDeerSound();
		}
		else if (name.Contains("Stump"))
		{
			score = 5;
			object_name = "Stump";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Log"))
		{
			score = 5;
			object_name = "Log";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Tree"))
		{
			score = 10;
			object_name = "Tree";
			SoundManager.SharedController().PlayTreeSound();
		}
		else if (name.Contains("Audience") || name.Contains("Man"))
		{
			score = 5;
			object_name = "Man";
			SoundManager.SharedController().PlayAudienceSound();
		}
		else if (name.Contains("hana") || name.Contains("mimi") || name.Contains("nana"))
		{
			score = 5;
			object_name = "School Girl";
			SoundManager.SharedController().PlayFemaleSound();
		}
		else if (name.Contains("Crate"))
		{
			score = 1;
			object_name = "Crate";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("fence") || name.Contains("Fence"))
		{
			score = 2;
			object_name = "Fence";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Barrel"))
		{
			score = 1;
			object_name = "Barrel";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Cow"))
		{
			score = 5;
			object_name = "Cow";
			SoundManager.SharedController().PlayCowSound();
		}
		else if (name.Contains("Bench"))
		{
			score = 2;
			object_name = "Bench";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("TrackEndStepper"))
		{
			score = 2;
			object_name = "Track End Stepper";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("CommercialSign"))
		{
			score = 2;
			object_name = "Commercial Sign";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("NameSign"))
		{
			score = 2;
			object_name = "Name Sign";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("StandingClock"))
		{
			score = 2;
			object_name = "Standing Clock";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("VendingMachine"))
		{
			score = 2;
			object_name = "Vending Machine";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Trash"))
		{
			score = 2;
			object_name = "Trash Bin";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("PowerBox"))
		{
			score = 2;
			object_name = "Power Box";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("KeyBlock"))
		{
			score = 2;
			object_name = "Key Block";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Car"))
		{
			score = 5;
			object_name = "Car";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("HourSign"))
		{
			score = 2;
			object_name = "Hour Sign";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("PaperStall"))
		{
			score = 2;
			object_name = "Paper Stall";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("TicketMachine"))
		{
			score = 5;
			object_name = "Ticket Machine";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Indicator"))
		{
			score = 2;
			object_name = "Indicator";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Lantern"))
		{
			score = 2;
			object_name = "Lantern";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("ball"))
		{
			score = 5;
			object_name = "Ball";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Train"))
		{
			score = 20;
			object_name = "Train";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("TrackEndStopper"))
		{
			score = 5;
			object_name = "TrackEndStopper";
			SoundManager.SharedController().PlayWoodSound();
		}
		
		// This second chain runs whatever the first matched, and a match here overwrites score and
		// name, each chain playing its own sound. Example: a name containing Bench scores 2 above,
		// then 1 here, so 1 is reported.
		if (name.Contains("Barrel"))
		{
			score = 1;
			object_name = "Barrel";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Bench"))
		{
			score = 1;
			object_name = "Bench";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Pack"))
		{
			score = 1;
			object_name = "Pack";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Ladder"))
		{
			score = 2;
			object_name = "Ladder";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Lumber"))
		{
			score = 4;
			object_name = "Lumber";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Watermelon"))
		{
			score = 2;
			object_name = "Watermelon";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Well"))
		{
			score = 5;
			object_name = "Well";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Rock"))
		{
			score = 2;
			object_name = "Rock";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Trough"))
		{
			score = 4;
			object_name = "Trough";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Straw"))
		{
			score = 4;
			object_name = "Straw";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Pallet"))
		{
			score = 1;
			object_name = "Pallet";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Box"))
		{
			score = 1;
			object_name = "Box";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Pipe"))
		{
			score = 5;
			object_name = "Pipe";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Road_Barrier"))
		{
			score = 5;
			object_name = "Road Barrier";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Signboard"))
		{
			score = 3;
			object_name = "Signboard";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Streetlight"))
		{
			score = 3;
			object_name = "Streetlight";
			SoundManager.SharedController().PlayMetalSound();
			if (Application.loadedLevelName == "GamePlayScene2") {
				SoundManager.SharedController().PlayShockClip();
				// Effects appear only in GamePlayScene2. effects[1] is shared by Hydrant and Corn,
				// and effects[2] by Streetlight and Pumpkin.
				effect = effects[2];
			}
		}
		else if (name.Contains("Tire"))
		{
			score = 1;
			object_name = "Tire";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Cabbage"))
		{
			score = 1;
			object_name = "Cabbage";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Cliff"))
		{
			score = 2;
			object_name = "Cliff";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Carrot"))
		{
			score = 1;
			object_name = "Carrot";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Trash"))
		{
			score = 1;
			object_name = "TrashCan";
			SoundManager.SharedController().PlayMetalSound();
			if (Application.loadedLevelName == "GamePlayScene2") {
				SoundManager.SharedController().PlaySnowClip();
				effect = effects[4];
			}
		}
		else if (name.Contains("Tree"))
		{
			score = 10;
			object_name = "Tree";
			SoundManager.SharedController().PlayTreeSound();
			if (Application.loadedLevelName == "GamePlayScene2") {
				SoundManager.SharedController().PlayFallingLeavesClip();
				effect = effects[0];
			}
		}
		else if (name.Contains("Umbrella"))
		{
			score = 3;
			object_name = "Umbrella";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Powrbox"))
		{
			score = 2;
			object_name = "Powerbox";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Gas_Banner"))
		{
			score = 15;
			object_name = "Gas Banner";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Grill"))
		{
			score = 2;
			object_name = "Grill";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Gas_Tank"))
		{
			score = 5;
			object_name = "Gas Tank";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Gas_bottle"))
		{
			score = 2;
			object_name = "Gas Bottle";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Fence") || name.Contains("fence"))
		{
			score = 2;
			object_name = "Fence";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Hydrant"))
		{
			score = 2;
			object_name = "Hydrant";
			SoundManager.SharedController().PlayMetalSound();
			if (Application.loadedLevelName == "GamePlayScene2") {
				SoundManager.SharedController().PlayFireRainClip();
				effect = effects[1];
			}
		}
		else if (name.Contains("Mailbox"))
		{
			score = 2;
			object_name = "Mailbox";
			SoundManager.SharedController().PlayMetalSound();
			if (Application.loadedLevelName == "GamePlayScene2") {
				SoundManager.SharedController().PlayVortexClip();
				effect = effects[5];
			}
		}
		else if (name.Contains("Metal_Fance"))
		{
			score = 5;
			object_name = "Metal Fence";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Car"))
		{
			score = 10;
			object_name = "Car";
			SoundManager.SharedController().PlayMetalSound();
			if (Application.loadedLevelName == "GamePlayScene2") {
				effect = effects[3];
				SoundManager.SharedController().PlayCarHitClip();
			}
		}
		else if (name.Contains("Container"))
		{
			score = 5;
			object_name = "Container";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("wall"))
		{
			score = 2;
			object_name = "Wall";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if (name.Contains("Billboard"))
		{
			score = 5;
			object_name = "Billboard";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if (name.Contains("Angela") || name.Contains("Jadine"))
		{
			score = 15;
			object_name = "Woman";
			SoundManager.SharedController().PlayFemaleSound();
		}
		else if (name.Contains("Audience") || name.Contains("Man"))
		{
			score = 15;
			object_name = "Man";
			SoundManager.SharedController().PlayAudienceSound();
		}
		else if (name.Contains("Cow"))
		{
			// These animals set score and name but play no sound in this chain.
			score = 5;
			object_name = "Cow";
		}
		else if (name.Contains("Chicken"))
		{
			score = 2;
			object_name = "Chicken";
		}
		else if (name.Contains("Horse"))
		{
			score = 5;
			object_name = "Horse";
		}
		else if (name.Contains("Sheep"))
		{
			score = 5;
			object_name = "Sheep";
		}
		else if (name.Contains("Corn"))
		{
			score = 1;
			object_name = "Corn";
			SoundManager.SharedController().PlayWoodSound();
			if (Application.loadedLevelName == "GamePlayScene2") {
				effect = effects[1];
			}

		}
		else if (name.Contains("Pumpkin"))
		{
			score = 2;
			object_name = "Pumpkin";
			SoundManager.SharedController().PlayWoodSound();
			if (Application.loadedLevelName == "GamePlayScene2") {
				SoundManager.SharedController().PlayPumpkinClip();
				effect = effects[2];
			}
		}
		
		// A repeat hit within 1.5 s reuses the active effect, and the first coroutine still hides
		// it on its own schedule.
		if (effect != null) {
			effect.SetActive(true);
			StartCoroutine(HideEffect(1.5f, effect));
		}

		// Reported even when the score is 0.
		GameController.SharedController().UpdateScore(score, object_name);
	}

	IEnumerator HideEffect(float delay, GameObject effect) {
		yield return new WaitForSeconds(delay);
		effect.SetActive(false);
	}
	
	public void Jump()
	{
		// Allowed from any state except a jump, including attack, explosion and death. After 0.5 s
		// JumpDown turns it into a fall, and landing on terrain then makes it Idle.
		if (state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateJumpingDown)
		{
			state = GoatState.kGoatStateJumpingUp;
			StartCoroutine(JumpDown());
		}
	}
	
	IEnumerator JumpDown()
	{
		yield return new WaitForSeconds(0.5f);
		// Leaves the state alone if something replaced JumpingUp during the wait.
		if (state == GoatState.kGoatStateJumpingUp)
		{
			state = GoatState.kGoatStateJumpingDown;
		}
	}
	
	public void Explode()
	{
		// Plays clip 5, and after 1.5 s ExplodeDown switches FixedUpdate to the downward push.
		if (state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)
		{
			state = GoatState.kGoatStateExploding;
			PlayAnimation(5);
			
			StartCoroutine(ExplodeDown(1.5f));
		}
	}

	void Die() {
		// Swaps the physics goat for the ragdoll: it stops the goat, removes its rigidbody,
		// disables its capsule, reparents the camera to the goat's parent so it stops following
		// this transform, and hands it to CameraScript with the ragdoll's back.
		if (state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDying)
		{
			state = GoatState.kGoatStateDying;
			rigidbody.velocity = Vector3.zero;
			CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
			capsule.radius = 0.95f;
			model.SetActive(false);
			ragdoll.SetActive(true);
			shadow.SetActive(false);
			Destroy(rigidbody);
			capsule.enabled = false;
			Camera.main.transform.parent = transform.parent;
			Camera.main.GetComponent<CameraScript>().SetupForRagdoll(ragdollBack.transform);
			// hasDied is set only after the wait, so FixedUpdate steers as before until then, but it
			// already moves the ragdoll, as the goat's own rigidbody is gone.
			StartCoroutine(DieComplete(0.0001f));
		}
	}

	IEnumerator DieComplete (float delay) {
		yield return new WaitForSeconds(delay);
		// From here on Hit, Explode and BecomeIdle ignore the goat.
		state = GoatState.kGoatStateDeath;
		hasDied = true;
	}
	
	IEnumerator ExplodeDown(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Only moves on if the goat is still Exploding.
		if (state == GoatState.kGoatStateExploding)
		{
			state = GoatState.kGoatStateExplodingDown;
		}
	}
	
	private void GetAllAnimations ()
	{
		// This order fixes what each index passed to PlayAnimation means; the loop variable
		// shadows the state field only inside the loop.
		foreach (AnimationState state in model.animation)
		{
			animations.Add(state.name);	
		}
	}
	
	//Play animation on main model
	private float PlayAnimation (int index)
	{
		// Stopping first ends any clip still playing. The clip's length in seconds is returned for
		// callers to use as the wait before their next step.
		model.animation.Stop();
		model.animation.Play(animations[index]);
		
		return model.animation.GetClip(animations[index]).length; 
	}
	
	IEnumerator GetBackToNormal (float delay)
	{
		yield return new WaitForSeconds(delay);
		// Runs once the attack clip has ended, unless an explosion or death took over meanwhile.
		if (state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown
			&& state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateDying)
		{
			if (GameController.SharedController().isUsingControls) {
				// Run ignores calls while in Attack, so the state is set to Idle first; Run with a
				// zero vector then returns to Running while standing still, ready for the next
				// input.
				state = GoatState.kGoatStateIdle;
				Run(Vector2.zero);
			} else {
				BecomeIdle();
			}
		}
		
	}
	
	IEnumerator GetBackExplodeNormal (float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// BecomeIdle itself does nothing once dying or dead.
		BecomeIdle();
	}
	
	private void MakeAnimationLoopable (bool loopable)
	{
		// Sets the default wrap mode of the model's Animation component to loop or play once.
		if (loopable)
		{
			model.animation.wrapMode = WrapMode.Loop;
		}
		else
		{
			model.animation.wrapMode = WrapMode.Once;
		}
	}
	
	private bool IsGrounded()
	{
		// Casts straight down from the pivot; true when something lies within half the collider
		// height plus 0.1.
		return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
	}
	
	private bool IsGoingDown()
	{
		// The new height is stored on both paths, so each call reports movement since the previous
		// call, not since the last physics step.
		if (transform.position.y < prevYPos)
		{
			prevYPos = transform.position.y;
			return true;
		}
		else 
		{
			prevYPos = transform.position.y;
			return false;
		}
	}
}
