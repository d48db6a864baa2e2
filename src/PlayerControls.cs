/*
 * Drives the player character from keyboard, joystick and on-screen controls, using the shared
 * CharacterActions routines. Update reads movement axes only while the character is alive, not
 * stunned or falling, and idle. It then runs the inherited logic steps, reads action buttons,
 * moves the CharacterController and stabilizes the position. LateUpdate applies the facing
 * afterwards.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(CharacterStats))]
[RequireComponent(typeof(CharacterTargetting))]
public class PlayerControls : CharacterActions {



	/// <summary>
	/// Selects raw keyboard and joystick axes and physical buttons; when false, on-screen
	/// CrossPlatformInputManager input is used, together with the physical axes and buttons.
	/// </summary>
	public bool PCmode;

	// Use this for initialization 
	void Start () {

		InitCharacter();
		
	}

	void Update () 
	{

		GetTarget();
		
		player = GetComponent<CharacterController>();

		// Movement input is only read when free to act, so inputX and inputY keep their last
		// values during an attack, block, power-up, stun or fall.
		if(!dead)
		{
			if(!stunned && !falling)
			{
				if(!blasting && !attacking && !blocking && !poweringUp)
				{

					ControlInputs();

					if(curInputX || curInputY) 
					{
						moving = true;
					}
					else
					{
						moving = false;
					}

					
				}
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

		// Runs every frame outside the state checks, so button presses are read even while dead,
		// stunned or busy.
		ActionInputs();

		PowerAuraLogic();






		Move(GetComponent<CharacterStats>().curSpeed);


		StepInMove();
		FallMove();
		DeadLogic();
		PositionStabilizer();
		InitSfxLogic();

		player.Move(playerMove * Time.deltaTime);

		CoordinateZStabilizer();	
		Debug.DrawRay(transform.position + transform.up * transform.localScale.y, MoveDirection() * 3, Color.red);
	}

	void LateUpdate()
	{
	 transform.rotation = Quaternion.LookRotation(OrientationDirection());

	}

	void ControlInputs(){

		if(PCmode)
		{
			// Keyboard and joystick are added together, so pressing both can give a value of 2 on
			// one axis.
			inputX = Input.GetAxisRaw ("Horizontal") + Input.GetAxisRaw("JoyX");
			inputY = Input.GetAxisRaw ("Vertical") + Input.GetAxisRaw("JoyY");
		}
		else
		{
			inputX = CrossPlatformInputManager.GetAxis("Horizontal") + Input.GetAxisRaw("JoyX");
			inputY = CrossPlatformInputManager.GetAxis("Vertical") + Input.GetAxisRaw("JoyY");
		}




		if(inputX != 0)
		{
			curInputX = true;
		}
		else
		{
			curInputX = false;
		}
		
		if(inputY != 0)
		{
			curInputY = true;
		}
		else
		{
			curInputY = false;
		}


		if(curInputX)
		{
			lastInputX = inputX;

			// A 0.1 dead zone stops small stick drift from changing the facing; vertical rotation
			// input has no dead zone.
			if(inputX > 0.1f || inputX < -0.1f)
			{
				lastRotInputX = inputX;
			}

		}	

		if(curInputY)
		{

			lastInputY = inputY;

				lastRotInputY = inputY;

					
		}

		// On the ground, downward input is dropped, except while blasting.
		if(player.isGrounded && !blasting)
		{
			if(inputY < 0)
			{
				inputY = 0;
			}

		}

	}

	/// <summary>
	/// While standing, Attack and Blast use the primary moves; while moving they use the secondary
	/// ones. Pressing Block teleports and starts blocking, and releasing it stops. Pressing Energy
	/// powers up when standing or power-dashes when moving, and releasing it ends both.
	/// </summary>
	void ActionInputs()
	{
		if(PCmode)
		{

		if(!moving)
		{
		if(Input.GetButtonDown("Attack"))
            {
            	TriggerAttack(PrimaryAttack);
            	Debug.Log(currentAttack);
            }

    	if(Input.GetButtonDown("Blast"))
	    {
	    	 TriggerBlast(PrimaryBlast);
	         Debug.Log(currentBlast);
	    } 

	}
	else
	{
		if(Input.GetButtonDown("Attack"))
            {
            	TriggerAttack(SecondaryAttack);
            	Debug.Log(currentAttack);
            }
            
    	if(Input.GetButtonDown("Blast"))
	    {
	    	 TriggerBlast(SecondaryBlast);
	         Debug.Log(currentBlast);
	    }

	  }
	   			if(Input.GetButtonDown("Block"))
		   		{
		    	    TriggerTeleport();
                    blocking = true;
		        }


		       if(Input.GetButtonUp("Block"))
		       {
		    	 blocking = false;
		        }

		         if(Input.GetButtonDown("Energy"))
		        {
		        	if(moving)
		        	{
		                 poweringUp = false;
		        	}
		        	else
		        	{
		        		poweringUp = true;
		        	}
		    
		        }

		           if(Input.GetButtonUp("Energy"))
		        {

		        	 poweringUp = false;

		        }

		          // A second check on the same press sets the dash flag for the opposite movement
		          // state from the power-up check above, so only one of the two ends up true.
		          if(Input.GetButtonDown("Energy"))
		        {
		        	if(moving)
		        	{
		                 powerDashing = true;
		        	}
		        	else
		        	{
		        		powerDashing = false;
		        	}
		    
		        }

		           if(Input.GetButtonUp("Energy"))
		        {

		        	 powerDashing = false;

		        }



		}
		else
		{
		
		if(!moving)
		{
		// The mobile branch accepts either on-screen or physical buttons for every action.
		if(CrossPlatformInputManager.GetButtonDown("Attack") || Input.GetButtonDown("Attack"))
            {
            	TriggerAttack(PrimaryAttack);
            }
            
    	if(CrossPlatformInputManager.GetButtonDown("Blast") || Input.GetButtonDown("Blast"))
	    {
	    	 TriggerBlast(PrimaryBlast);
	    }

		}
		else
		{
		if(CrossPlatformInputManager.GetButtonDown("Attack") || Input.GetButtonDown("Attack"))
            {
            	TriggerAttack(SecondaryAttack);
            }
            
    	if(CrossPlatformInputManager.GetButtonDown("Blast") || Input.GetButtonDown("Blast"))
	    {
	    	 TriggerBlast(SecondaryBlast);
	    }

		}

	    			if(CrossPlatformInputManager.GetButtonDown("Block") || Input.GetButtonDown("Block"))
		   		{
		    	    TriggerTeleport();
                    blocking = true;
		        }


		       if(CrossPlatformInputManager.GetButtonUp("Block") || Input.GetButtonUp("Block"))
		       {
		    	 blocking = false;
		        }

		         if(CrossPlatformInputManager.GetButtonDown("Energy") || Input.GetButtonDown("Energy"))
		        {
		        	if(moving)
		        	{
		                 poweringUp = false;
		        	}
		        	else
		        	{
		        		poweringUp = true;
		        	}
		    
		        }

		           if(CrossPlatformInputManager.GetButtonUp("Energy") || Input.GetButtonUp("Energy"))
		        {

		        	 poweringUp = false;

		        }

		          if(CrossPlatformInputManager.GetButtonDown("Energy") || Input.GetButtonDown("Energy"))
		        {
		        	if(moving)
		        	{
		                 powerDashing = true;
		        	}
		        	else
		        	{
		        		powerDashing = false;
		        	}
		    
		        }

		           if(CrossPlatformInputManager.GetButtonUp("Energy") || Input.GetButtonUp("Energy"))
		        {

		        	 powerDashing = false;

		        } 
		}
	 }

	

}
