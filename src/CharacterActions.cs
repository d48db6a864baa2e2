/*
 * Per-character combat controller: it keeps flags for movement, attacks, blasts, blocking, stun,
 * falls, teleports, power-ups and transformations, and its public Trigger methods set those flags
 * while the Logic methods turn them into Animator parameters, movement and changes to
 * CharacterStats. The class defines no per-frame callback besides Awake, so other components call
 * the Logic methods each frame. GetTarget fills target, which TargetDirection, TargetDistance and
 * TargetFacing read. The attack, stun and fall triggers write straight into the target's own
 * CharacterActions fields (hit, stunned, falling, fallTimer, fallSpeed), which that character's
 * Logic methods then act on. InitCharacter must run after any change of transformationLevel so
 * that animation points at the Animator of the active form.
 */
using UnityEngine;

public class CharacterActions : MonoBehaviour {
	
	/// <summary>
	/// Raw movement input: MoveDirection normalizes it, MovementLogic passes it to the Animator,
	/// and teleports overwrite inputX to face the target.
	/// </summary>
	public float inputX;
	public float inputY;
	public bool curInputX;
	public bool curInputY;
	public float lastInputX = 1f;
	public float lastInputY;
	/// <summary>
	/// Facing components read by OrientationDirection; the default 1 on x means a new character
	/// faces +x.
	/// </summary>
	public float lastRotInputX = 1f;
	public float lastRotInputY;
	[HideInInspector]
	public Vector3 playerMove = Vector3.zero;
	/// <summary>
	/// DeadLogic resets this to 500 or 50 on every call, so this initial value is used only before
	/// its first call.
	/// </summary>
	public float gravity = 1000f;
	private Transform characterModel;
	public CharacterController player;
	/// <summary>
	/// Replaced by InitCharacter with the Animator of the active transformation object.
	/// </summary>
	public Animator animation;
	public bool moving;
	public bool powerDashing;
	
	public bool attacking;
	public bool blasting;
	public bool blocking;
	public bool poweringUp;
	public bool charging;
	public bool stunned;
	public bool falling;
	
	public bool dead;
	
	private GameObject gfxHit;
	private GameObject gfxBlock;
	private GameObject gfxTeleport;
	
	public bool fastTransformation;
	
	[HideInInspector]
	public bool facedTo;
	
	public float stepInTimer;
	public float stepInSpeed;
	public bool triggerStepIn;
	
	[HideInInspector]
	public Vector3 stepInMove;
	
	[HideInInspector]
	public string currentAttack = string.Empty;
	
	[HideInInspector]
	public string currentBlast = string.Empty;
	
	public string PrimaryAttack = "Primary Attack";
	public string SecondaryAttack = "Secondary Attack";
	public string PrimaryBlast = "Primary Blast";
	public string SecondaryBlast = "Secondary Blast";
	/// <summary>
	/// Index of the combo step now playing, starting at 1, while combo counts the attack presses
	/// received.
	/// </summary>
	private int atCombo = 1;
	
	[HideInInspector]
	public Transform target;
	
	private float lookAtTargetDistance = 8f;
	[HideInInspector]
	public int combo;
	
	public float attackDistance = 1f;
	/// <summary>
	/// Watchdog countdown in AttackingLogic; it runs down only while attacking or blasting and is
	/// reset only when it expires.
	/// </summary>
	public float attackBugHandlerTimer = 4f;
	public float defaultAttackBugHandlerTime = 4f;
	
	public Transform blastPivot;
	
	/// <summary>
	/// Blast instance made by InitBlastType; ReleaseBlast drops this reference, and StunLogic
	/// destroys whatever instance is still held.
	/// </summary>
	private GameObject blast;
	
	public bool hit;
	[HideInInspector]
	public bool hitBlocked;
	
	[HideInInspector]
	public float fallTimer;
	
	/// <summary>
	/// Smoothed value that StunLogic eases toward curStunState before sending it to the Animator.
	/// </summary>
	private float stunState = 1f;

	[HideInInspector]
	public float fallSpeed;
	[HideInInspector]
	public Vector3 fallMove;
	
	public float curStunState = 1f;
	
	public float teleportEnergyCost = 10f;
	public bool teleportTriggered;
	/// <summary>
	/// Length of the window after TriggerTeleport during which being hit makes TeleportLogic
	/// teleport.
	/// </summary>
	private float teleportTimer = 0.3f;
	private float teleportTimeSlot;
	
	public bool transformed;
	public float formSpeedMultiplier;
	public float formMultiplier;
	public float formCost;
	/// <summary>
	/// Seconds spent powering up at full energy before a player transformation fires.
	/// </summary>
	private float timeToTransform = 1f;
	private float _defaultTimeToTransform = 1f;
	
	/// <summary>
	/// The first AI wait is 4 seconds, and later waits use AI_defaultTimeToTransform, which
	/// AITriggerTransformation lowers to 1.
	/// </summary>
	private float AItimeToTransform = 4f;
	private float AI_defaultTimeToTransform = 2f;
	
	private float AI_instantTransformationTime = 0.5f;
	private float AI_defaultInstantTransformationTime = 0.5f;
	
	public bool reverted;

	public GameObject[] transformations;
	public int transformationLevel;
	public float tronsformationTimer;
	public string transformationName;
	private bool initTransformation;
	
	public Transform powerAura;
	private Color32 auraColor;
	/// <summary>
	/// Alpha byte written into the aura particle start color by PowerAuraLogic.
	/// </summary>
	private byte auraOpcStrength;
	private float auraStrengthCalc;
	private bool stabilize;
	
	private float stabilizeOffset = 0.05f;
	
	/// <summary>
	/// Latch so the dash start sound plays once for each dash.
	/// </summary>
	private bool sfxPowerDashStart;

	// Use this for initialization
	void Awake () {
		// Effects are cached once here and reused by the hit, block and teleport code.
		gfxHit = Gfx.CacheGfx("Effect-PunchHit");
		gfxBlock = Gfx.CacheGfx("Effect-PunchBlock");
		gfxTeleport = Gfx.CacheGfx("Effect-Teleport");

	}
	/// <summary>
	/// Recomputes dead from curHP on every call, so a character with restored HP comes back to
	/// life. Gravity then builds up in playerMove.y by fixedDeltaTime each call (gravity 50 at 0.02
	/// s lowers it by 1 per call) until Move overwrites playerMove.
	/// </summary>
	public void DeadLogic () {
		if (GetComponent<CharacterStats>().curHP <= 0) {
			dead = true;
			gravity = 500f;
		} else {
			dead = false;
			gravity = 50;
		}
		
		//when dead
		if (dead) {
			//and not falling 
			if (!falling) {
				
				// A character that dies in the air stays in the stun pose (state 4) until it
				// touches the ground, then switches to Dead.
				if(!player.isGrounded){
					animation.SetBool("Stun", true);
					animation.SetFloat("StunState", 4);
				} else {
					animation.SetBool("Stun", false);
					animation.SetBool("Dead", true);
				}
				
				if(!player.isGrounded){
					lastRotInputY = 1f;
				} else {
					lastRotInputY = 0f;
				}
			}
			moving = false; 
			attacking = false;
			blasting = false;
			
			// A dead character tagged Player ends the stage as failed.
			if(gameObject.tag == "Player"){
				StageController.gameOver = true;
				StageController.failed = true;
			}
		}

		playerMove.y -= gravity * Time.fixedDeltaTime;
	}
	
	/// <summary>
	/// If the target stands in front of this character (dot above 0), its facing latch is cleared
	/// so its next OrientationDirection turns it toward the attacker.
	/// </summary>
	public void OrientTarget () {
		
		if (target != null) {
			if (TargetFacing() > 0) {
				target.GetComponent<CharacterActions>().facedTo = false;
			}
		}
		
	}
	
	/// <summary>
	/// dir is built before the facing is updated, so a snap made in this call shows in the returned
	/// vector only on the next call. The result is normalized, so (1, 1) gives about (0.707,
	/// 0.707).
	/// </summary>
	public Vector3 OrientationDirection () {
		
		Vector3 dir = new Vector3 (lastRotInputX,lastRotInputY,0);
		
		// Blasts turn both axes toward a target within 8 units, while attacks, blocks and stuns
		// below turn only the x component.
		if (blasting) {
			
			//face to the target when blasting, only one time
			if (TargetDistance() <= lookAtTargetDistance) {
				if(!facedTo){
					lastRotInputX = TargetDirection().x;
					lastRotInputY = TargetDirection().y;
				}	
			}
			
			facedTo = true;
		}
		
		if (attacking || blocking) {
			
			//face to the target when attacking, only one time
			if (TargetDistance() <= attackDistance) {
				if(!facedTo){
					lastRotInputX = TargetDirection().x;
				}	
				
				facedTo = true;
			}
			
			facedTo = true;
		}
		
		// A stunned character faces its attacker at any distance.
		if (stunned) {
			
			//face to the target when stunned, only one time
			if(!facedTo){
				lastRotInputX = TargetDirection().x;
			}	
				
			facedTo = true;
			
		}
		
		// The latch is released once no attack, blast or stun is active, which allows a fresh snap
		// on the next action.
		if (!attacking && !blasting && !stunned) {
			facedTo = false;
		}
		
		return dir.normalized;
	}
	
	public void PositionStabilizer () {
		
		// Close to the target during melee or stun, this pushes vertically toward the target's
		// height whenever the gap is more than 0.15 units. With no target, TargetDistance returns
		// 100, so no push happens.
		if (attacking || stunned) {
			if ( TargetDistance() <= attackDistance + 1 ) {
				if (TargetPosition().y > transform.position.y + 0.15f) {
					playerMove.y += 150f * Time.deltaTime;
				} else if (TargetPosition().y < transform.position.y - 0.15f) {
					playerMove.y -= 100f * Time.deltaTime;
				} 
			}
		}
		
		//move the player above the target when overlapping it
		if (gameObject.tag == "Player") {
			if (transform.position.x < TargetPosition().x + 0.4f ) {
				if (transform.position.x > TargetPosition().x - 0.4f) {
					if (transform.position.y < TargetPosition().y + 0.5f) {
						if (transform.position.y > TargetPosition().y - 0.25f) {
							if(!dead){
								Gfx.TriggerTeleportGfx (transform, gfxTeleport, 0.33f);
								transform.position += Vector3.up * 2;
								lastRotInputX = TargetDirection().x;
								Gfx.TriggerTeleportGfx (transform, gfxTeleport, 0.33f);
							}
						
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Normalized so diagonal input moves no faster than straight input; zero input gives a zero
	/// vector.
	/// </summary>
	public Vector3 MoveDirection () {
		
		Vector3 dir = new Vector3 (inputX,inputY,0);
		
		return dir.normalized;
	}
	
	/// <summary>
	/// Airborne movement is 25 percent faster: speed 8 becomes 10 off the ground.
	/// </summary>
	public void Move (float speed) {
		
		float speedUp;
		
		if (player.isGrounded) {
			speedUp = speed;	
		} else {
			speedUp = speed * 1.25f;
		}

		// Replaces playerMove entirely, which also drops the gravity that DeadLogic built up in y.
		playerMove = MoveDirection() * speedUp;
	}
	
	public void TriggerStepIn (float stepInTimerValue) {
		stepInTimer = stepInTimerValue;
		triggerStepIn = true;
	}
	
	public void SetStepInSpeed (float stepInSpeedValue) {
		stepInSpeed = stepInSpeedValue;
	}
	
	/// <summary>
	/// Moves along local forward at stepInSpeed through the CharacterController directly, apart
	/// from playerMove, until the timer runs out. Expiry also clears stunned.
	/// </summary>
	public void StepInMove () {
		
		if (triggerStepIn) {
			stepInTimer -= Time.deltaTime;
			if (stepInTimer > 0) {
				stepInMove = Vector3.forward;
				stepInMove = transform.TransformDirection(stepInMove);
				stepInMove *= stepInSpeed;
				player.Move(stepInMove * Time.deltaTime);
			} else {
				triggerStepIn = false;
				stunned = false;
			}
		}
	}
	
	/// <summary>
	/// curSpeed set here is overwritten by PowerDashLogic's 2.5x value whenever that method runs
	/// afterwards.
	/// </summary>
	public void MovementLogic () {
		
		//move animation 
		animation.SetFloat("moveHorizontal", inputX);
		animation.SetFloat("moveVertical", inputY);
		
		//animation 
		if (player.isGrounded) {
			animation.SetBool("IdleGrounded",true);
			animation.SetBool("Flying",false);
			
			//run animation
			if (moving) {
				lastRotInputY = 0f;
				GetComponent<CharacterStats>().curSpeed = GetComponent<CharacterStats>().speed;
				animation.SetBool("Running",true);
			} else {
				GetComponent<CharacterStats>().curSpeed = 0f;
				animation.SetBool("Running",false);
			}
			
		} else {
			animation.SetBool("IdleGrounded",false);
			animation.SetBool("Running",false);
			
			if (moving) {
				if(!powerDashing && !dead){
					lastRotInputY = 0f;
				}
				GetComponent<CharacterStats>().curSpeed = GetComponent<CharacterStats>().speed;
				
				animation.SetBool("Flying", true);
			} else {
				GetComponent<CharacterStats>().curSpeed = 0f;
				animation.SetBool("Flying",false);
			}
			
		}
	}
	
	/// <summary>
	/// Uses the first entry of the targeting list; an empty list clears the target.
	/// </summary>
	public void GetTarget () {
		
		//find target from targeting list of current range
		if (GetComponent<CharacterTargetting>().targets.Count > 0) {
			target = GetComponent<CharacterTargetting>().targets[0];
		} else {
			target = null;
		}
		
	}
	
	/// <summary>
	/// Both ends are raised by their own localScale.y so the direction runs between upper bodies
	/// and not feet. With no target, the result is simply forward.
	/// </summary>
	public Vector3 TargetDirection () {
		Vector3 targetDir = new Vector3();
		if (target != null) {
			targetDir = (target.position + Vector3.up * target.transform.localScale.y) - (transform.position + Vector3.up * transform.localScale.y);
		} else {
			targetDir = transform.forward * 3;
		}

		return targetDir.normalized;
	}
	
	/// <summary>
	/// Ranges from -1 to 1; the trigger methods treat a value above 0 as the target being in front.
	/// </summary>
	public float TargetFacing () {
		
		float dir = Vector3.Dot(TargetDirection(), transform.forward);

		return dir;
	}
	
	public Vector3 TargetPosition () {
		Vector3 targetDir = new Vector3();
		
		if (target != null) {
			targetDir = target.position;
		} else {
			targetDir = transform.position + transform.forward * 3;
		}
		
		return targetDir;
	}
	
	/// <summary>
	/// Measures to the target's surface by taking off half its z scale: a center distance of 1.4
	/// with scale z 1 gives 0.9, inside the default attackDistance of 1. The 100 used with no
	/// target fails every range check.
	/// </summary>
	public float TargetDistance () {
		
		float distance = 100f;
		
		if (target != null) {
			distance = Vector3.Distance(target.position, transform.position) - target.localScale.z/2;
		}
		return distance;
	}
	
	/// <summary>
	/// Triggers are reset as well so that a trigger still queued cannot restart an attack after the
	/// cancel.
	/// </summary>
	public void ComboCancel () {
		combo = 0;
		atCombo = 1;
		attacking = false;
		blasting = false;
		
		animation.ResetTrigger(PrimaryAttack);
		animation.ResetTrigger(SecondaryAttack);
		animation.ResetTrigger(PrimaryBlast);
		animation.ResetTrigger(SecondaryBlast);
	}
	
	/// <summary>
	/// A new attack starts only when the character is idle, but combo rises on every press, so
	/// presses during an attack queue further combo steps.
	/// </summary>
	public void TriggerAttack (string attackName) {
		
			if (!attacking && !blasting) {
				currentAttack = attackName;
				attacking = true;
				blasting = false;
				
				animation.SetBool (currentBlast, false);
				
			}
			
			combo++;
	}
	
	public void TriggerBlast (string blastName) {
		
		if (!blasting && !attacking) {
			currentBlast = blastName;
			blasting = true;
			attacking = false;
			
			animation.SetBool (currentAttack, false);
			
		}
		
		combo++;
		
	}
	
	/// <summary>
	/// When the Animator reaches "&lt;name&gt;_&lt;step&gt;_end", the combo continues only if more
	/// presses were queued. Three presses give combo 3, so the steps go 1 to 2 to 3, and at
	/// "_3_end" 3 &gt; 3 fails and the combo is cancelled. A "_final" state always ends it.
	/// </summary>
	private void PhysicalAttack (string currentAttack) {
		
		if (attacking) {
			
			//stop rotating in desired direction
			lastRotInputY = 0f;
			
			//combo attack
			if (animation.GetCurrentAnimatorStateInfo(0).IsName(currentAttack + "_"+ atCombo + "_end" )) {
				
				if (combo > atCombo) {
					attacking = true;
					atCombo++;
				} else {
					ComboCancel ();
				}
			}
			
			if (animation.GetCurrentAnimatorStateInfo(0).IsName(currentAttack + "_final")) {
				ComboCancel ();
			}
			
			moving = false;
			blasting = false;
			blocking = false;
			poweringUp = false;
			
			//cancel teleport
			teleportTriggered = false;
		} else {
			ComboCancel ();
		}
		
		
		//handle combo if string is provided, otherwise just toggle animation bool
		if (currentAttack != string.Empty) {
			animation.SetBool (currentAttack, attacking);
		}
	}
	
	/// <summary>
	/// Same combo pattern as PhysicalAttack, applied to blasts and the currentBlast Animator bool.
	/// </summary>
	private void EnergyAttack (string currentBlast) {

		if (blasting) {
			
			//combo attack
			if (animation.GetCurrentAnimatorStateInfo(0).IsName(currentBlast + "_"+ atCombo + "_end" ) ) {
				
				if (combo > atCombo) {
					blasting = true;
					atCombo++;
				} else {
					ComboCancel ();
				}
			}
			
			if (animation.GetCurrentAnimatorStateInfo(0).IsName(currentBlast + "_final")) {
				ComboCancel ();
			}
			
			moving = false;
			attacking = false;
			blocking = false;
			poweringUp = false;
			
			//cancel teleport
			teleportTriggered = false;
		} else {
			ComboCancel ();
		}
		
		
		//handle combo if string is provided, otherwise just toggle animation bool
		if (currentBlast != string.Empty) {
			animation.SetBool (currentBlast, blasting);
		}
	}

	/// <summary>
	/// Instantiates "Blasts/&lt;name&gt;" from Resources. The energy check is strict, so energy 20
	/// against cost 20 fails. A failed attempt destroys the blast, spawns BlastFail at the pivot
	/// and shows "Energy Low".
	/// </summary>
	public void InitBlastType (string blastName) {
		
			blast = Instantiate (Resources.Load("Blasts/"+blastName)) as GameObject;
			
			//cost handler
			if (GetComponent<CharacterStats>().curEnergy > blast.GetComponent<EnergyAttack>().blastCost) {
				Sfx.PlaySoundEffect("sfx-blast");
				
				blast.GetComponent<EnergyAttack>().tag = gameObject.tag;
				blast.GetComponent<EnergyAttack>().power = GetComponent<CharacterStats>().curPower;
				
				GetComponent<CharacterStats>().curEnergy -= blast.GetComponent<EnergyAttack>().blastCost;
				
				blast.GetComponent<EnergyAttack>().parent = blastPivot.transform;
				
				// A player's blast is registered with the target's EnemyAI.
				if (gameObject.tag == "Player" && target != null) {
					target.GetComponent<EnemyAI>().enemyEnergyAttack = blast.transform;
				}
				
			} else {
				//destroy due to low energy and instantiate fail object
				Destroy (blast);

				GameObject failObject = Instantiate (Resources.Load("Blasts/BlastFail")) as GameObject;
				failObject.name = "BlastFail";			
				failObject.GetComponent<EnergyAttack>().parent = blastPivot.transform;
				
				failObject.transform.position = blastPivot.transform.position;
				Sfx.PlaySoundEffect("sfx-blast-fail");
				BattleText.TriggerFloatText("Energy Low", transform.position + Vector3.up * 2.5f);
			}
			
			// The default direction is straight along x on the facing side, replaced by the aimed
			// target direction when the target is under 8 units away.
			blast.GetComponent<EnergyAttack>().direction = (lastRotInputX * Vector3.right).normalized;
			
			if (TargetDistance() < lookAtTargetDistance) {
				blast.GetComponent<EnergyAttack>().direction = TargetDirection();
			}
		
	}
	
	/// <summary>
	/// Marks the blast detached and drops the reference, so a later stun no longer destroys it.
	/// </summary>
	public void ReleaseBlast () {
		if (blast != null) {
			blast.GetComponent<EnergyAttack>().detached = true;
			blast = null;
		}
	}
	
	public void AttackingLogic () {
			
			// Only one of the two attack paths runs while the other is active; with both idle,
			// both run and each cancels.
			if (!blasting) {
				PhysicalAttack (currentAttack);
			} 
			
			if (!attacking) {
				EnergyAttack (currentBlast);
			}
			
			if (attacking || blasting) {
				attackBugHandlerTimer -= Time.deltaTime;
				
				// With the default 4 seconds, any run of attacking or blasting that adds up to 4
				// seconds is cancelled by force.
				if (attackBugHandlerTimer <= 0) {
					ComboCancel ();
					attackBugHandlerTimer = defaultAttackBugHandlerTime;
				}
			}
	}
	
	/// <summary>
	/// Hits only a target in range and in front. The target's hit flag is set before the teleport
	/// check, so a target with a teleport pending still gets hit set and TeleportLogic can counter,
	/// while it takes no damage.
	/// </summary>
	public void AttackHit () {
		if (target != null) {
			if (!target.GetComponent<CharacterActions>().blocking) {
				if (TargetDistance() <= attackDistance) {
					
					if (TargetFacing() > 0) {
					
						target.GetComponent<CharacterActions>().hit = true;
						
						//make sure player is invincible while teleport
						if (!target.GetComponent<CharacterActions>().teleportTriggered) {
							
							CharacterStats attackerStats = GetComponent<CharacterStats>();
							CharacterStats attakedStats = target.GetComponent<CharacterStats>();
							
							// Damage is strength minus defense with a floor of 0.01: 12 against 5
							// deals 7, and 3 against 5 deals 0.01.
							float calcStr = attackerStats.curStrength - attakedStats.defense;
							if (calcStr <= 0.01f) {
								calcStr = 0.01f;
							}
							
							attakedStats.curHP -= calcStr;
							
							attakedStats.HP_ratio = attakedStats.curHP / attakedStats.fullHP;
							//energy gain from hit
							if (target.GetComponent<CharacterStats>().curEnergy < target.GetComponent<CharacterStats>().energy) {
								target.GetComponent<CharacterStats>().curEnergy += 2f;
							} else {
								target.GetComponent<CharacterStats>().curEnergy = target.GetComponent<CharacterStats>().energy;
							}
							
							Gfx.TriggerGfx(transform, gfxHit);
							
							Sfx.PlaySoundEffect("Sfx-punchHit");
							
							//facing handler
							OrientTarget();
						}
						
					}
				}
			} else {
				//blocking
				if (target.GetComponent<CharacterActions>().blocking) {
					if (TargetDistance() <= attackDistance) {

						if (TargetFacing() > 0) {
					
							// hitBlocked limits a block to one effect and one energy gain until
							// BlockLogic clears it.
							if (!target.GetComponent<CharacterActions>().hitBlocked) {
								Gfx.TriggerGfx(transform, gfxBlock);
								Sfx.PlaySoundEffect("Sfx-punchBlock");
								target.GetComponent<CharacterActions>().hitBlocked = true;
								
								//slightly energy regen when blocking
								if (target.GetComponent<CharacterStats>().curEnergy < target.GetComponent<CharacterStats>().energy) {
									target.GetComponent<CharacterStats>().curEnergy += 1f ;
								} else {
									target.GetComponent<CharacterStats>().curEnergy = target.GetComponent<CharacterStats>().energy;
								}
							}
						}
					}
				}
			}
		}
		
	}
	
	public void BlockLogic () {
		
		//return anim for blocking
		if (blocking) {
			
			moving = false;
			
			//stop rotating in desired direction
			lastRotInputY = 0f;
			
			
		} else {
			hitBlocked = false;
		}
		
		
		// Clearing hitBlocked once a Blocked state plays turns the Blocked bool into a short
		// pulse.
		if (animation.GetCurrentAnimatorStateInfo(0).IsName("BlockedGround")
		    || animation.GetCurrentAnimatorStateInfo (0).IsName ("BlockedAir")) {
			hitBlocked = false;
		}
		
		animation.SetBool("Blocked",hitBlocked);
		animation.SetBool("Blocking",blocking);
		
	}
	
	/// <summary>
	/// Energy regenerates at (1 + mastery) per second on the ground and 66 percent of that in the
	/// air: mastery 2 gives 3 per second, or 1.98 in the air. At full energy a player counts toward
	/// a transformation. An enemy counts toward one whenever it powers up, whatever its energy.
	/// </summary>
	public void PowerUpLogic () {
		
		if (poweringUp) {
			
			if (GetComponent<CharacterStats>().curEnergy < GetComponent<CharacterStats>().energy) {
				
				if (player.isGrounded) {
					GetComponent<CharacterStats>().curEnergy += (1 + GetComponent<CharacterStats>().mastery) * Time.deltaTime;
					
				} else {
					GetComponent<CharacterStats>().curEnergy += (1 + GetComponent<CharacterStats>().mastery) * 0.66f * Time.deltaTime;
				}
				
				blocking = false;
				moving = false;
				
			} else {
				
				if(gameObject.tag == "Player"){
					TriggerTransformation();
				}
				
			}
			
			if(gameObject.tag == "Enemy"){
				AITriggerTransformation();
			}
			
			lastRotInputY = 0f;
			
		} else {
			// Stopping resets only the player countdown; AI timers keep their progress.
			timeToTransform = _defaultTimeToTransform;
		}
		
		animation.SetBool("PoweringUp", poweringUp);
	}
	
	/// <summary>
	/// Sets the stun level that the target's StunLogic eases toward.
	/// </summary>
	public void TriggerStun (float stunState) {
		//stun only non-blocking
		if (target != null) {
			if (TargetDistance() <= attackDistance) {
				
				if(TargetFacing() > 0){
				
					if (!target.GetComponent<CharacterActions>().blocking) {
						target.GetComponent<CharacterActions>().stunned = true;
						target.GetComponent<CharacterActions>().curStunState = stunState;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A stun clears every other action, destroys any blast still held, and clears hit once the Hit
	/// state plays so the reaction runs only once.
	/// </summary>
	public void StunLogic () {
		
		if (stunned) {
			moving = false;
			attacking = false;
			poweringUp = false;
			blasting = false;
			charging = false;
			
			blocking = false;
			
			if (animation.GetCurrentAnimatorStateInfo(0).IsName("Hit")) {
				hit = false;
			}
			
			Destroy (blast);
		} else {
			hit = false;
		}
		
		animation.SetBool("Hit",hit);
		
		animation.SetBool("Stun",stunned);
		
		// Lerp factor 10 * deltaTime: at 60 fps this closes about a sixth of the remaining gap
		// each frame.
		stunState = Mathf.Lerp(stunState,curStunState,10f * Time.deltaTime);
		animation.SetFloat("stunState",stunState);
	}
	
	public void TriggerFall (float fallTimer) {
		
		if (target != null) {
			if (TargetDistance() <= attackDistance) {
				if(TargetFacing() > 0){
					target.GetComponent<CharacterActions>().falling = true;
					target.GetComponent<CharacterActions>().fallTimer = fallTimer;
				}
			}
		} else {
			return;
		}
	}
	
	public void SetFallSpeed (float fallSpeed) {
		if (target != null && TargetDistance() <= attackDistance) {
			if(TargetFacing() > 0){
				target.GetComponent<CharacterActions>().fallSpeed = fallSpeed;
			}
		}
	}
	
	/// <summary>
	/// Moves backward along local forward at fallSpeed until fallTimer runs out, then clears both
	/// the fall and the stun.
	/// </summary>
	public void FallMove () {
		if (falling) {
			fallTimer -= Time.deltaTime;
			if (fallTimer > 0) {
				fallMove = Vector3.forward;
				fallMove = transform.TransformDirection(fallMove);
				fallMove *= -fallSpeed;
				player.Move(fallMove * Time.deltaTime);
			} else {
				stunned = false;
				falling = false;
			}
		}
	}
	
	public void TriggerPowerDash () {
		powerDashing = true;
	}
	
	public void StopPowerDashing () {
		powerDashing = false;
	}
	
	/// <summary>
	/// A dash runs at 2.5x speed (6 becomes 15) and drains 5 energy per second. It ends when the
	/// character stops moving or its energy reaches 0.
	/// </summary>
	public void PowerDashLogic () {

		if (powerDashing) {
			if (moving) {
				if (GetComponent<CharacterStats>().curEnergy > 0) {
					GetComponent<CharacterStats>().curSpeed = GetComponent<CharacterStats>().speed * 2.5f;
					GetComponent<CharacterStats>().curEnergy -= 5f * Time.deltaTime;
				} else {
					GetComponent<CharacterStats>().curEnergy = 0f;
					powerDashing = false;
				}
			} else {
				powerDashing = false;
			}
		}
		
		animation.SetBool("PowerDash",powerDashing);
		
	}
	
	public void TriggerTeleport () {
		// Arming needs energy at least equal to the cost, but the energy is taken only if a
		// teleport actually happens.
		if (GetComponent<CharacterStats>().curEnergy >= teleportEnergyCost) {
			teleportTriggered = true;
			teleportTimeSlot = teleportTimer;
		}
	}
	
	//handling teleport pipeline
	public void TeleportLogic () {
		if (teleportTriggered) {
			teleportTimeSlot -= Time.deltaTime;
			
			if (teleportTimeSlot > 0 ) {
				
				if (hit) {
					Sfx.PlaySoundEffect("sfx-teleport");
					Gfx.TriggerTeleportGfx (transform, gfxTeleport, 0.33f);
					transform.position = target.position - target.transform.forward * 2;
					GetComponent<CharacterStats>().curEnergy -= teleportEnergyCost;
					Gfx.TriggerTeleportGfx (transform, gfxTeleport, 0.33f);
					inputX = TargetDirection().x;
					lastRotInputX = TargetDirection().x;
					stunned = false;
					falling = false;
					hit = false;
					ComboCancel ();
					teleportTriggered = false;
				} 	
			} else {
				teleportTriggered = false;
			}
		} else {
			teleportTimeSlot = teleportTimer;
		}
	}
	
	//only interrupted teleport for AI - used to avoid player
	public void AIAvoidTeleport () {
		Sfx.PlaySoundEffect("sfx-teleport");
		Gfx.TriggerTeleportGfx (transform, gfxTeleport, 0.33f);
		transform.position = target.position - target.transform.forward * 2;
		Gfx.TriggerTeleportGfx (transform, gfxTeleport, 0.33f);
		inputX = TargetDirection().x;
		lastRotInputX = TargetDirection().x;
		stunned = false;
		falling = false;
		hit = false;
		ComboCancel ();
	}
	
	/// <summary>
	/// If something lies more than 0.1 units below, this moves the character onto it. An Enemy
	/// collider puts it one unit behind and one unit above that enemy; anything else puts it 0.5
	/// above the hit point. The local hit hides the field of the same name.
	/// </summary>
	public void TeleportGroundHandler() {
		RaycastHit hit;
					
		if (Physics.Raycast(gameObject.transform.position, -Vector3.up, out hit)) {
		    float distanceToGround = hit.distance;
			if (distanceToGround > 0.1f ) {
				
				if (hit.collider.tag == "Enemy") {
					transform.position = hit.collider.transform.position - hit.collider.transform.forward + Vector3.up;
					
				} else {
					transform.position = new Vector3(transform.position.x, hit.point.y + 0.5f, transform.position.z);	
				}
				
			}
		}
		
		Debug.DrawRay (gameObject.transform.position, -transform.up*2);
	}
	
	/// <summary>
	/// Counts down while the player powers up at full energy. On expiry it rises one level only if
	/// below both the max level and the unlocked "Transformation Level" stat, and only with enough
	/// mastery for the next form. For other tags the level stays the same. transformed is set
	/// either way, and the animator is refreshed.
	/// </summary>
	public void TriggerTransformation() {
		timeToTransform -= Time.deltaTime;
		
		if (timeToTransform <= 0) {
			transformed = true;
			if (transformationLevel < transformations.Length - 1) {
				
				//if player, set limit from ui menu, otherwise all forms unlocked
				if (gameObject.tag == "Player") {
					
					if (transformationLevel < DataManager.GetStat("Transformation Level")) {
						if (GetComponent<CharacterStats>().playerMastery >= transformations [transformationLevel + 1].GetComponent<CharacterSkinController> ().requirement) {
							transformationLevel ++;
							GetComponent<CharacterStats>().transformationSustainTimer  = GetComponent<CharacterStats>().defaultTransformationSustainTimer;
						} else {
							BattleText.TriggerFloatText("Required Mastery: " + transformations [transformationLevel + 1].GetComponent<CharacterSkinController>().requirement, transform.position + Vector3.up * 2);
						}
					}  else {
						BattleText.TriggerFloatText("Transformation Locked", transform.position + Vector3.up * 2);
					}
				}

			} else {
				BattleText.TriggerFloatText("Maximum Power", transform.position + Vector3.up * 2);
			}
			
			InitCharacter ();
			timeToTransform = _defaultTimeToTransform;	
		}
	}
	
	//instant for AI, different settings for different difficulties
	void AITriggerTransformation() {
		
		if (!fastTransformation) {
			AItimeToTransform -= Time.deltaTime;
			if (AItimeToTransform <= 0) {
				transformed = true;
				if (transformationLevel < transformations.Length - 1) {
					transformationLevel ++;
					GetComponent<CharacterStats>().HP_ratio = 1;
					GetComponent<CharacterStats>().curEnergyProcent = 1;
					GetComponent<CharacterStats>().transformationSustainTimer  = GetComponent<CharacterStats>().defaultTransformationSustainTimer;
				}
				
				InitCharacter ();
				AItimeToTransform = AI_defaultTimeToTransform;
				
				if (AI_defaultTimeToTransform > 1) {
					AI_defaultTimeToTransform --;
				}
			}
		} else {
			//fast transformation version
			AI_instantTransformationTime -= Time.deltaTime;
			if (AI_instantTransformationTime <= 0) {
				transformed = true;
				if (transformationLevel < transformations.Length - 1) {
					transformationLevel ++;
					GetComponent<CharacterStats>().HP_ratio = 1;
					GetComponent<CharacterStats>().curEnergyProcent = 1;
					GetComponent<CharacterStats>().transformationSustainTimer  = GetComponent<CharacterStats>().defaultTransformationSustainTimer;
				}
				
				InitCharacter ();
				AI_instantTransformationTime = AI_defaultInstantTransformationTime;			
			}
		}
		
	}
	
	/// <summary>
	/// Shows the current form and hides the one below it. When transformed is false, all forms
	/// above 0 are hidden once and the level returns to 0, with reverted guarding the repeat.
	/// Reaching level 0 clears transformed.
	/// </summary>
	public void TransformationLogic () {

		transformations[transformationLevel].SetActive(true);
		
		if (transformed) {
			if (transformationLevel != 0) {
				transformations[transformationLevel - 1].SetActive (false);
			}
			
			reverted = false;
			
			if (transformationLevel < 1) {
				transformed = false;
			}
		} else {

			if (!reverted) {
				
				for (int i = 1; i < transformations.Length; i++) {
					transformations[i].SetActive (false);
				}
				
				transformationLevel = 0;
				InitCharacter ();
			
				reverted = true;
			}
		}
		
		InitCharacter ();
	}
	
	/// <summary>
	/// Alpha follows the energy fraction: 0.6 gives 50 * 0.6 = 30. Dashing forces 255, and powering
	/// up gives 25 + 125 * fraction, which is 150 at full. A transformed character emits at 20 in
	/// every non-dead state, and a dead one emits nothing.
	/// </summary>
	public void PowerAuraLogic () {
		if (powerAura != null) {
			auraStrengthCalc = GetComponent<CharacterStats>().curEnergyProcent;
			
			auraColor = (Color32)powerAura.GetComponent<ParticleSystem>().startColor;
			
			//power sign high = 50, low = 0
			auraOpcStrength = (byte)(50 * auraStrengthCalc);
			
			powerAura.GetComponent<ParticleSystem>().startLifetime = 1;
			
			if (!dead) {
				
				if (moving) {
					
					if (powerDashing) {
						powerAura.localPosition = Vector3.up * 1.25f + Vector3.forward;
						powerAura.GetComponent<ParticleSystem>().emissionRate = 30;
						powerAura.GetComponent<ParticleSystem>().startSpeed = 0;
						
						auraOpcStrength = 255;
					}  else {
						powerAura.localPosition = Vector3.up * transform.localScale.y + new Vector3(inputX, 0,0);
						powerAura.GetComponent<ParticleSystem>().emissionRate = 15 * auraStrengthCalc;
						powerAura.GetComponent<ParticleSystem>().startSpeed = 0;
						
					}

				} else {
				
					if (!poweringUp) {
						powerAura.GetComponent<ParticleSystem>().emissionRate = 15 * auraStrengthCalc;
						powerAura.GetComponent<ParticleSystem>().startSpeed = 3.5f;
					} else {
						powerAura.GetComponent<ParticleSystem>().emissionRate = 25;
						auraOpcStrength = (byte)(25 + 125 * auraStrengthCalc);
						powerAura.GetComponent<ParticleSystem>().startSpeed = 6;
						powerAura.GetComponent<ParticleSystem>().startLifetime = 0.5f;

					}
					 powerAura.localPosition = Vector3.zero;
				}
				
				if (transformed) {
				
					powerAura.GetComponent<ParticleSystem>().emissionRate = 20;
				}

			} else {
				
				powerAura.GetComponent<ParticleSystem>().emissionRate = 0;
			}
			
			// Keeps the particle RGB and replaces only the alpha.
			powerAura.GetComponent<ParticleSystem>().startColor = new Color32 ( auraColor.r,auraColor.g,auraColor.b, auraOpcStrength ); 
		}
		
	}
	
	/// <summary>
	/// Must follow any change of transformationLevel, because every Animator call uses the form's
	/// own Animator.
	/// </summary>
	public void InitCharacter () {
		animation = transformations[transformationLevel].GetComponent<Animator>();
		
		PrimaryAttack = "Primary Attack"; SecondaryAttack = "Secondary Attack"; PrimaryBlast = "Primary Blast"; SecondaryBlast = "Secondary Blast";
		}

	/// <summary>
	/// Forces z to 0, then corrects one border per call. An x past a side border moves 0.05 inside
	/// it, while sky and floor clamp exactly, so a corner overshoot takes two calls.
	/// </summary>
	public void CoordinateZStabilizer (){
		transform.position = new Vector3(transform.position.x,transform.position.y,0);
		
		if (transform.position.x < StageController.borderLeft) {
			transform.position = new Vector3(StageController.borderLeft + stabilizeOffset,transform.position.y,0);
		} else if (transform.position.x > StageController.borderRight) {
			transform.position = new Vector3(StageController.borderRight - stabilizeOffset,transform.position.y,0);
		} else if (transform.position.y > StageController.borderSky) {
			transform.position = new Vector3(transform.position.x,StageController.borderSky,0);
		} else if (transform.position.y < StageController.borderFloor) {
			transform.position = new Vector3(transform.position.x,StageController.borderFloor,0);
		} else {
			transform.position = new Vector3(transform.position.x,transform.position.y,0);
		}
	}
	
	/// <summary>
	/// Plays the dash start sound once per dash and keeps the AudioSource enabled only while
	/// powering up or dashing.
	/// </summary>
	public void InitSfxLogic () {
		
		if(powerDashing){
			
			if(!sfxPowerDashStart){
				Sfx.PlaySoundEffect("sfx-power-dash-start");
				sfxPowerDashStart = true;
			}
			
		} else {
			sfxPowerDashStart = false;
		}
		
		if (poweringUp || powerDashing) {
			GetComponent<AudioSource>().enabled = true;
		} else if (!poweringUp && !powerDashing) {
			GetComponent<AudioSource>().enabled = false;
		}
	}
}
