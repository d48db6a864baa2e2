/*
 * Drives an enemy fighter with a distance-based state machine layered on the shared
 * CharacterActions routines, and grants rewards when it dies. Each frame, Update reads the target
 * distance and picks idle, aware or battle behaviour, unless a retreat is under way. It then runs
 * the state handlers, which set input, movement and action flags. After that it calls the
 * inherited movement, combat and physics steps in a fixed order and moves the CharacterController.
 * On death it pays experience once, then waits destroyTimer before spawning a crystal or power
 * point, using the "RCCV" PlayerPrefs counter, and destroying itself.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(CharacterTargetting))]
[RequireComponent(typeof(CharacterStats))]
public class EnemyAI : CharacterActions {

	public bool isTransformed;
	public bool isElite;
	public bool isBoss;
	public bool drop;

	public float fullExpValue;
	public float curExpValue;

	private float destroyTimer;

	private GameObject stageController;
	/// <summary>
	/// Roll from 1 to 74 at crystal locations, or 1 to 99 elsewhere, since Random.Range excludes
	/// the integer maximum; a crystal drops when it is at most requiredCrystalChanceValue.
	/// </summary>
	private int crystalChance;
	/// <summary>
	/// Only assigned at crystal locations, so elsewhere it stays 0, no roll can reach it, and a
	/// power point always drops.
	/// </summary>
	private int requiredCrystalChanceValue;

	private float AITrappetControllerTimer;
	private float defaultAITrappedControllerTime;

	private float setActionTime;
	public float actionTime;

	private float AI_DetectDistance;
	private float AI_AttackDistance;

	private bool idleState;
	private bool awareState;
	private bool battleState = false;
	private bool retreatState = false;
	private bool battleStateStart = false;

	private float powerDashDecisionTimer;
	private float defaultPowerDashTimer;

	private float attackDecisionTimer;
	private float defaultAttackDecisionTimer;

	private int attackType;


	private float blockDecisionTimer;
	private float defaultBlockDecisionTimer;

	public Transform enemyEnergyAttack;

	private float retreatTimer;
	private float defaultRetreatTimer;
	private float stopRetreatDistance;

	private float avoidTimer;
	private float defaultAvoidtimer;

	/// <summary>
	/// Each power-point drop raises the stored threshold by 2, so crystal odds grow after misses
	/// until a crystal resets it to 3.
	/// </summary>
	private void IncrementRecCrystalChanceValue()
	{
		PlayerPrefs.SetInt("RCCV",PlayerPrefs.GetInt("RCCV") + 2);
	}

	void Start ()
	{
		if(StageController.isCrystalLocation)
		{
			crystalChance = Random.Range(1,75);
			requiredCrystalChanceValue = PlayerPrefs.GetInt("RCCV");
			// Keeps the threshold at 3 or more, so a crystal location always has at least a roll
			// of 1 to 3 that drops a crystal.
			if(requiredCrystalChanceValue<3)
			{
				PlayerPrefs.SetInt("RCCV",3);
				requiredCrystalChanceValue = PlayerPrefs.GetInt("RCCV");
			}
			Debug.Log("RCCV: " + PlayerPrefs.GetInt("RCCV"));
		}
		else
		{
			crystalChance = Random.Range(1,100);
		}
		stageController = GameObject.FindWithTag("GameController");

		AI_DetectDistance = 15f;
		AI_AttackDistance = 5f;
		setActionTime = 1f;
		defaultPowerDashTimer = 1f;
		defaultAttackDecisionTimer = 0.5f;
		defaultBlockDecisionTimer = 1f;
		defaultRetreatTimer = 2f;
		retreatTimer = defaultRetreatTimer;
		stopRetreatDistance = 10f;
		defaultAvoidtimer = 1f;
		destroyTimer = 1f;

		InitCharacter();
	
	}
	
	// Update is called once per frame
	void Update () {
		
		GetTarget();

		// Fetched every frame because the final player.Move call and the inherited logic use this
		// field.
		player = GetComponent<CharacterController>();
		InputAIMovements();

			if(!target.GetComponent<CharacterActions>().dead && !dead)
		    {
				if(!stunned)
				{
					if(!falling)
					{
						if(!blocking )
						{
							// Above 15 units the enemy idles, between 5 and 15 it is aware, and
							// below 5 it fights; at exactly 15 or 5 no branch matches and the
							// previous states stay set.
							if(TargetDistance() > AI_DetectDistance)
							{
								// While retreating, the distance checks change no state, so the
								// retreat runs until RetreatStateLogic ends it.
								if(!retreatState)
								{
									idleState = true; 
									awareState = false;
								}

							}
							else if(TargetDistance() < AI_DetectDistance && TargetDistance() > AI_AttackDistance)
							{
								if(!retreatState)
								{
									awareState = true; 
									idleState = false;
								}
							}
							else if(TargetDistance() < AI_AttackDistance)
							{
								if(!retreatState)
								{
									// Idle and aware flags are left set here; BattleStateLogic
									// clears them on its first frame through battleStateStart.
									battleState = true;
								}
							}
							// All four handlers run every frame, and each acts only when its own
							// flag is set.
							IdleStateLogic();
							AwareStateLogic();
							BattleStateLogic();
							RetreatStateLogic();
						
						}
						else
						{
							inputX = TargetDirection().x;
							inputY = TargetDirection().y;
							idleState = false; 
							awareState = false;
							battleState = false;
							inputX = TargetDirection().x;
							inputY = 0;
						}

					}
					else
					{
						inputX = TargetDirection().x;
						inputY = TargetDirection().y;
						idleState = false; 
						awareState = false;
						battleState = false;
						inputX = TargetDirection().x;
						inputY = 0;
					}

				}
				else
				{
					inputX = TargetDirection().x;
					inputY = TargetDirection().y;
					idleState = false; 
					awareState = false;
					battleState = false;
					inputX = TargetDirection().x;
					inputY = 0;
				}
			  
			    // Runs even while stunned, falling or blocking, so the block and teleport decision
			    // keeps ticking.
			    BlockingStateLogic();
			}
		// Reward scales with the enemy's remaining energy but never drops below 40%: with
		// fullExpValue 100 and energy at 25%, 25 is raised to 40.
		curExpValue = fullExpValue * GetComponent<CharacterStats>().curEnergyProcent;
		if(curExpValue < fullExpValue * 0.4f)
		{
			curExpValue = fullExpValue * 0.4f;
		}

		if(dead)
		{	
			// The drop flag makes the reward, target removal and wave count happen only once,
			// although the dead branch runs every frame until destruction.
			if(!drop && gameObject.tag == "Enemy")
			{
				// Multipliers stack: a boss that is also elite, with a reward active, gives 40 ×
				// 2.5 × 1.75 × 2 = 350 before the transformation and stage bonus factors.
				if(target.GetComponent<CharacterStats>().level < DataManager.LevelCap())
				{
					if(isBoss)
					{
						curExpValue = curExpValue * 2.5f;
					}
					if(isElite)
					{
						curExpValue = curExpValue * 1.75f;
					}
					if(AdsController.RewardActive())
					{
						curExpValue = curExpValue * 2;
					}

				if(transformed)
				{
				     curExpValue = curExpValue * (transformationLevel+1);
				}
					target.GetComponent<CharacterStats>().exp += curExpValue * StageController.expBonusMultiplier;

					Vector3 expPos = target.position + target.forward + target.up;
					// The text shows the granted amount times 100, truncated to an int, passed
					// through DataManager.ParsePowerLevel.
					BattleText.TriggerFloatText((DataManager.ParsePowerLevel((int)(curExpValue * StageController.expBonusMultiplier * 100)) + " Exp"), expPos);
					DataManager.SetStat("Exp",target.GetComponent<CharacterStats>().exp);
				}
				else
				{
					curExpValue = 0;
				}

				target.GetComponent<CharacterTargetting>().RemoveTarget(transform);
				stageController.GetComponent<StageController>().waveObject.DefeatEnemy();
				drop = true;
			}
			// The object lingers for one second after dying before the drop spawns.
			destroyTimer -= Time.deltaTime;

			if(destroyTimer <= 0f)
			{
				if(StageController.isCrystalLocation)
				{
					requiredCrystalChanceValue = PlayerPrefs.GetInt("RCCV");
					Debug.Log("RCCV: " + PlayerPrefs.GetInt("RCCV") + "\nCV: " + crystalChance);
				}
				
				GameObject bonusPoint; 
				if(crystalChance <= requiredCrystalChanceValue)
				{
					bonusPoint = (GameObject)Instantiate(Resources.Load("Bonuses/Crystal"));
					PlayerPrefs.SetInt("RCCV",3);
				}
				else
				{
					bonusPoint = (GameObject)Instantiate(Resources.Load("Bonuses/PowerPoint"));
					IncrementRecCrystalChanceValue();
				}
				// Spawns the drop above the enemy's position, offset by its local height scale.
				bonusPoint.transform.position = transform.position + transform.up * transform.localScale.y;
	
				Destroy(this.gameObject);
			}


		}
		MovementLogic();
		AttackingLogic();
		BlockLogic();
		TeleportLogic();
		PowerUpLogic();
		TransformationLogic();
		PowerDashLogic();
		StunLogic();
		PowerAuraLogic();
		Move(GetComponent<CharacterStats>().curSpeed);
		StepInMove();
		FallMove();
		DeadLogic();

		PositionStabilizer();
		InitSfxLogic();

		player.Move(playerMove * Time.deltaTime);
		
		// Vertical rotation input is kept only during a power dash without blocking, attacking or
		// powering up, and is zeroed in every other case.
		if(!powerDashing || blocking || attacking || poweringUp)
		{
			lastRotInputY = 0;
		}
		CoordinateZStabilizer();

	}

	void LateUpdate()
	{
		// Runs after Update's movement, so the facing uses this frame's final orientation.
		transform.rotation = Quaternion.LookRotation(OrientationDirection());
	}

	private void InputAIMovements()
	{
	if(!attacking  || !blasting)
		{
		lastRotInputX = inputX;
		lastRotInputY = inputY;
		}		
	}

	/// <summary>
	/// Every setActionTime, idle either stands still with a random sideways input, powering up on a
	/// win of DataManager.RandomBool(60), or moves. A moving enemy dashes toward the target or
	/// wanders in a random direction.
	/// </summary>
	private void IdleStateLogic()
	{

		if(idleState)
		{
			battleStateStart = false;
			actionTime -= Time.deltaTime;

			if(actionTime <= 0f)
			{
				battleState = false;
				bool skip = DataManager.RandomBool(50);
				if(!skip)
				{
					bool powerUp = DataManager.RandomBool(60);
					if(powerUp)
					{
						poweringUp = true;
					}
					else
					{
						poweringUp = false;
					}
					inputX = Random.Range(-1f,1f);
					inputY = 0;
					moving = false;
				}
				else
				{
					bool dash = DataManager.RandomBool(50);
					if(dash)
					{
						inputX = TargetDirection().x;
					    inputY = TargetDirection().y;

						// The dash argument grows with mastery and energy: mastery 10 at half
						// energy gives 10 × 5 × 0.5 = 25.
						powerDashing = DataManager.RandomBool((int)(GetComponent<CharacterStats>().enemyMastery *5* (GetComponent<CharacterStats>().curEnergy/GetComponent<CharacterStats>().energy)));

					}
					else
					{
						inputX = Random.Range(-1f,1f);
						inputY = Random.Range(-1f,1f);
						powerDashing = false;
					}
					poweringUp = false;
					moving = true;
				}
				actionTime = setActionTime;
			}
		}


	}

	/// <summary>
	/// While aware, the enemy faces the target and re-decides once per second. It leans toward
	/// powering up when weaker than the target or when the target is powering up. Otherwise it
	/// blasts if energy allows, or picks between retreating and advancing.
	/// </summary>
	private void AwareStateLogic()
	{
		if(awareState)
		{
			powerDashDecisionTimer -= Time.deltaTime;
			battleStateStart = false;		

			inputX = TargetDirection().x;
			inputY = TargetDirection().y;
			actionTime -= Time.deltaTime;

			if(actionTime <= 0f)
			{
				battleState = false;
				bool energyUp;
				if(GetComponent<CharacterStats>().curPowerLeveL < target.GetComponent<CharacterStats>().curPowerLeveL)
				{
					energyUp = DataManager.RandomBool(75);
				}
				else if(target.GetComponent<CharacterActions>().poweringUp)
				{
					energyUp =	DataManager.RandomBool(95);
				}
				else
				{
					energyUp = DataManager.RandomBool(25);
				}
				if(energyUp)
				{

					moving = false;
					poweringUp = true;
					
				}
				else
				{
					// The argument is 75% of current energy, e.g. 80 energy gives 60, and blasting
					// is vetoed at 30 energy or below.
					bool blast = DataManager.RandomBool((int)(GetComponent<CharacterStats>().curEnergy * 0.75));
					if(GetComponent<CharacterStats>().curEnergy <= 30f)
					{
						blast = false;
					}
					if(blast)
					{
						bool energyBlast = DataManager.RandomBool(50);
						if(energyBlast)
						{
						    TriggerBlast(PrimaryBlast);
						}
						else
						{
							TriggerBlast(SecondaryBlast);
						}
					}
					else
					{
						int moveMent = Random.Range(0,2);
						if(moveMent == 0)
						{
							retreatState = true;
						}
						else
						{
							moving = true;
						}
					}

					poweringUp = false;
				}

				actionTime = setActionTime;


			}

		}
	}

	/// <summary>
	/// Holding actionTime at 0 means that when battle stops, idle or aware acts on its next frame.
	/// </summary>
	private void BattleStateLogic()
	{
		if(battleState)
		{

			actionTime = 0;
			if(!battleStateStart)
			{
				idleState = false;
				awareState = false;
				battleStateStart = true;
				poweringUp = false;
				powerDashing = false;

			}

			if(!blasting && !attacking)
			{
			
				inputX = TargetDirection().x;
				inputY = TargetDirection().y;
				powerDashDecisionTimer -= Time.deltaTime;

				if(powerDashDecisionTimer <= 0f)
				{
					bool powerDash = DataManager.RandomBool((int)(GetComponent<CharacterStats>().enemyMastery *4.5f* (GetComponent<CharacterStats>().curEnergy/GetComponent<CharacterStats>().energy)));
					if(powerDash)
					{

						powerDashing = true;
					}
					else
					{				
						powerDashing = false;
					}				
					powerDashDecisionTimer = defaultPowerDashTimer;
				}


			if(!poweringUp)
			{

			// In range, attackType picks the move: 1 and 2 are primary attacks, 3 to 5 secondary
			// attacks, 6 to 8 a primary blast and 9 a secondary blast. A failed blast roll or 30
			// energy or less falls back to type 2 or 5, which are melee.
			if(TargetDistance() <= attackDistance)
			{

					if(attackType >=1 && attackType <3)
					{
						TriggerAttack(PrimaryAttack);
					}
					else if(attackType >=3 && attackType <6)
					{
						TriggerAttack(SecondaryAttack);
					}
					else if(attackType >=6 && attackType <9)
					{
						bool blast = DataManager.RandomBool((int)(GetComponent<CharacterStats>().curEnergy * 0.75));
						if(blast)
						{
							if(GetComponent<CharacterStats>().curEnergy > 30f)
						    {
						        TriggerBlast(PrimaryBlast);
					        }
							else
							{
								attackType = 2;
							}

						}
						else
						{
							attackType = 2;
						}

					}
					else if(attackType >=9 && attackType <10)
					{
						bool blast = DataManager.RandomBool((int)(GetComponent<CharacterStats>().curEnergy * 0.75));
						if(blast)
						{
							if(GetComponent<CharacterStats>().curEnergy > 30f)
						    {
						        TriggerBlast(SecondaryBlast);
					        }
							else
							{
								attackType = 5;
							}
						}
						else
						{
							attackType = 5;
						}
					}
					combo = 100;
					attackDecisionTimer -= Time.deltaTime;
					if(attackDecisionTimer <= 0f)
					{
					 // Random.Range(1,10) yields 1 to 9. attackType starts at 0, which matches no
					 // branch, but the timer starts at 0 as well, so a type is chosen on the first
					 // in-range frame.
					 attackType = Random.Range(1,10);
					 attackDecisionTimer = defaultAttackDecisionTimer;
					}

					moving = false;
					powerDashing = false;
					powerDashDecisionTimer = defaultAttackDecisionTimer;
			}
			else
			{
				// Zeroing the timer makes a fresh attack type get picked as soon as the target is
				// back in range.
				attackDecisionTimer = 0;
				ComboCancel();
				moving = true;

			}

			}
			AvoidOtherEnemiesLogic();

			}

		}


	}
	private void ResetBlocingDecision()
	{
		blockDecisionTimer = 0;
	}

	/// <summary>
	/// Once per defaultBlockDecisionTimer, the enemy reacts to a nearby attacking target or to a
	/// tracked energy attack. It either teleports, which is weighted by energy and impossible at 10
	/// energy or less, or it may block. After a teleport the timer is not reset, so the next frame
	/// decides again.
	/// </summary>
	private void BlockingStateLogic()
	{
	 blockDecisionTimer -= Time.deltaTime;
		if(blockDecisionTimer <= 0f)
		{
			bool blockDecision;
			bool teleportDecision;

			if(TargetDistance() <= attackDistance+1.5f && target.GetComponent<CharacterActions>().attacking)
			{


				 // The argument scales with energy percent: at 60% it is 35 × 0.6 = 21, truncated
				 // to an int.
				 teleportDecision = DataManager.RandomBool((int)(35 * GetComponent<CharacterStats>().curEnergyProcent));
				if(GetComponent<CharacterStats>().curEnergy <= 10f)
				{
					teleportDecision = false;
				}
				if(teleportDecision)
				{

					TriggerTeleport();

					teleportDecision = false;
					blockDecision = false;
				}
				else
				{
					if(!stunned && !falling)
					{
					blockDecision = DataManager.RandomBool(50);																			
					}
					else
					{
					 blockDecision = false;
					}

				    blockDecisionTimer = defaultBlockDecisionTimer;
				}

			}
			else 
			if(enemyEnergyAttack != null)
			{ 
				teleportDecision = DataManager.RandomBool((int)(GetComponent<CharacterStats>().curEnergy /2f));
				if(GetComponent<CharacterStats>().curEnergy <= 10f)
				{
					teleportDecision = false;
				}
	
				if(teleportDecision)
				{

					TriggerTeleport();
	
					teleportDecision = false;
					blockDecision = false;
				}
				else
				{
					if(!stunned && !falling)
					{
					blockDecision = DataManager.RandomBool(25);
					}
					else
					{
						blockDecision = false;
					}
				    blockDecisionTimer = defaultBlockDecisionTimer;
				}


			}
			else
			{
				blockDecision = false;
				teleportDecision = false;

			}

			// Blocking cancels every other action, so CharacterActions sees only the block.
			if(blockDecision)
			{

				attacking = false;
				blasting = false;
				poweringUp = false;
				moving = false;
				blocking = true;

			}
			else
			{
				blocking = false;
			}

		}
	}

	/// <summary>
	/// Runs directly away from the target until it is more than 10 units off or 2 seconds pass,
	/// then re-arms the timer for the next retreat.
	/// </summary>
	private void RetreatStateLogic()
	{
		if(retreatState)
		{

			poweringUp = false;
			attacking = false;
			blasting = false;
			blocking = false;

			inputX = -TargetDirection().x;
			inputY = -TargetDirection().y;
			moving = true;

			retreatTimer -= Time.deltaTime;
			if(TargetDistance() > stopRetreatDistance || retreatTimer <= 0f)
			{
				retreatState = false;
				moving = false;
				retreatTimer = defaultRetreatTimer;
			}
		}
	}

	/// <summary>
	/// Only when within 3.25 of the target does it cast a ray forward from one unit above its
	/// position. While the ray keeps hitting an "Enemy"-tagged collider, each expired one-second
	/// timer passes 15 to DataManager.RandomBool to decide on AIAvoidTeleport. Any other hit
	/// re-arms the timer.
	/// </summary>
	private void AvoidOtherEnemiesLogic()
	{

		if(TargetDistance() <= 3.25f )
		{
					

			RaycastHit hit;


			Vector3 forward = transform.TransformDirection(Vector3.forward);
			

			if (Physics.Raycast(transform.position + Vector3.up, forward, out hit)) 
			{


				if(hit.collider.tag == "Enemy")
				{      	
					avoidTimer -= Time.deltaTime;
					if(avoidTimer <= 0f)
					{
						bool teleport = DataManager.RandomBool(15);
						if(teleport)
						{
							AIAvoidTeleport();
						}
						avoidTimer = defaultAvoidtimer; 
					}


				Debug.Log(hit.collider.tag);
				}
				else
				{
					avoidTimer = defaultAvoidtimer;
				}

			}
			 Debug.DrawLine(transform.position + Vector3.up, hit.point, Color.blue);		

		}
	}
}
