/*
 * Moves an energy blast that rides its parent until detached, then flies in the XY plane, and hits
 * the opposing side's colliders. Start flips the tag field to the other side's tag and applies
 * powerMultiplier to power. Update moves the blast and explodes it when dieTimer runs out.
 * OnTriggerEnter stuns and damages an unblocking target, or knocks back a blocking one, and
 * destroys the blast.
 */
using UnityEngine;

public class EnergyAttack : MonoBehaviour{

	[HideInInspector] public Transform parent;
	/// <summary>
	/// This field hides the component's tag. Start replaces its value: "Player" becomes "Enemy",
	/// and anything else becomes "Player".
	/// </summary>
	[HideInInspector] public string tag;
	[HideInInspector] public bool detached;
	public float dieTimer;
	[HideInInspector]public float power;
	public float powerMultiplier;

	public float blastCost;

	public float speed;
	public float fallTimer;

	[HideInInspector]public Vector3 direction;

	public int stunState = 1;
	public float fallSpeed = 1f;
	public GameObject trail; 
	private float trailEmissionRate;

	void Start()
	{
		if(trail != null)
		{
		trail.SetActive(false);
		}
		if(this.tag == "Player")
		{
			tag="Enemy";
		}
		else
		{
			tag="Player";
		}
		// Runs once at Start, so power must be set before then for the multiplier to apply to it.
		power *= powerMultiplier;
	}
	void Update(){

			if(!detached)
			{
			transform.position = parent.transform.position;
			// While attached, the collider is off, so a blast being charged cannot hit anything.
			GetComponent<SphereCollider>().enabled = false;
			}
			else
			{
			transform.Translate(new Vector3(direction.x,direction.y,0) * speed * Time.deltaTime);
			GetComponent<SphereCollider>().enabled = true;
			// Forces z to 0 so detached blasts stay on the 2D fighting plane.
			transform.position = new Vector3(transform.position.x,transform.position.y,0);
			if(trail != null)
			{
				trail.SetActive(true);
			}
			}
			dieTimer -= Time.deltaTime;

		if(dieTimer <= 0f)
		{    
			// A blast named "BlastFail" expires silently with no sound or explosion.
			if(this.gameObject.name != "BlastFail")
			{
				Sfx.PlaySoundEffect("sfx-explosion");
			GameObject effectBoom = (GameObject)Instantiate(Resources.Load("Effects/Effect-Explosion"));
			effectBoom.transform.position = transform.position;
			Destroy(effectBoom,0.75f);
			}

			Destroy(this.gameObject);



		}
	  
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.collider.tag == tag)
		{
			
			if(!other.collider.GetComponent<CharacterActions>().blocking && !other.collider.GetComponent<CharacterActions>().dead)
			{
				other.collider.GetComponent<CharacterActions>().hit = true;

				// A teleporting target takes no stun or damage, but the blast is still consumed
				// below.
				if(!other.collider.GetComponent<CharacterActions>().teleportTriggered)
				{			
					other.collider.GetComponent<CharacterActions>().facedTo = false;
					other.collider.GetComponent<CharacterActions>().stunned = true;
					other.collider.GetComponent<CharacterActions>().curStunState = stunState;
					other.collider.GetComponent<CharacterActions>().fallSpeed = fallSpeed;
					other.collider.GetComponent<CharacterActions>().falling = true;
					other.collider.GetComponent<CharacterActions>().fallTimer = fallTimer;
					other.collider.GetComponent<CharacterActions>().OrientTarget();
					var target = other.collider.GetComponent<CharacterStats>();

					float dmg = power;
					// Damage never goes below 0.01, so even a zero-power blast still costs some
					// HP.
					if(dmg <= 0.01f)
					{
						dmg = 0.01f;
					}

					target.curHP -= dmg;
					target.HP_ratio = target.curHP / target.fullHP;
					// Turns off the collider at once so the blast cannot hit twice before Destroy
					// takes effect.
					this.collider.enabled = false;
				}
				else
				{
					this.collider.enabled = false;
				}
			}
			else
			{
				
				// A blocking or dead target only gets knocked back, and only if hitBlocked is not
				// already set.
				if(!other.collider.GetComponent<CharacterActions>().hitBlocked)
				{ 	

					other.collider.GetComponent<CharacterActions>().hitBlocked = true;
					other.collider.GetComponent<CharacterActions>().fallSpeed = fallSpeed;
					other.collider.GetComponent<CharacterActions>().falling = true;
					other.collider.GetComponent<CharacterActions>().fallTimer = fallTimer;
				}
				
			}
			
			Sfx.PlaySoundEffect("sfx-explosion");

			GameObject effectBoom = (GameObject)Instantiate(Resources.Load("Effects/Effect-Explosion"));
			effectBoom.transform.position = other.transform.position;
			Destroy(effectBoom,0.75f);
			Debug.Log(other.collider.tag);
			Destroy(this.gameObject);
		}
		else if(other.collider.tag == "Blast" || other.collider.tag == "Border")
		{
			Sfx.PlaySoundEffect("sfx-explosion");
			GameObject effectBoom = (GameObject)Instantiate(Resources.Load("Effects/Effect-Explosion"));
			effectBoom.transform.position = transform.position;
			Destroy(effectBoom,0.75f);
			Debug.Log(other.collider.tag);
			Destroy(this.gameObject);
		}

		// When the flipped tag is "Enemy", any EnemyAI this blast touches drops its
		// enemyEnergyAttack reference, which ends its dodge reaction to this blast.
		if(tag == "Enemy")
		{
			EnemyAI enemy = other.collider.GetComponent<EnemyAI>();
			if(enemy != null)
			{ 
				enemy.enemyEnergyAttack = null;
	
			}
		}
	}
}
