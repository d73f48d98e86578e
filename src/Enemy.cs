using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The code below also needs a CapsuleCollider, an Animator and a Renderer on child 0.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]

// Enemy class
public class Enemy : LivingEntity 
{
    // States
    public enum State { Idle, Chasing, Attacking };
    State currentState;

    [SerializeField]
    bool isPlayerInmortal;

    // Static events
    public static event System.Action OnDeathStatic;

    // Death animations index
    static int deathAnimation1 = Animator.StringToHash("Death1");
    static int deathAnimation2 = Animator.StringToHash("Death2");
    static int deathAnimation3 = Animator.StringToHash("Death3");
    static int deathAnimation4 = Animator.StringToHash("Death4");

    /// <summary>
    /// Filled from the static hashes, which are initialised before any instance field.
    /// </summary>
    int[] deathAnimations = new int[] { deathAnimation1, deathAnimation2, deathAnimation3, deathAnimation4 };

    // Agent
    NavMeshAgent pathfinder;

    // Transform of target player
    Transform target;
    LivingEntity targetEntity;

    // Skin renderer of enemy
    Renderer skinRenderer;
    Color originalColour;

    // Blood color of enemy
    Color bloodColor;

    // Time for next attack of enemy
    float nextAttackTime;

    // Radius of enemy
    float myCollisionRadius;

    // Radius of player
    float targetCollisionRadius;

    [Header("Attack Characteristics")]

    // Distance for explode
    [Range(0, 100)] 
    public float attackDistanceThreshold = 0.5f;

    // Damage elements
    float timeBetweenAttacks = 1f;
    float damage = 1f;

    [Header("Effects")]

    // Effects for die
    public ParticleSystem bloodEffect;
    public ParticleSystem bloodHeadEffect;
    public ParticleSystem exploteHeadEffect;

    // Body Mesh
    public Mesh bodyMesh;

    // Is little planet scene
    bool isScene3;

    // Is big planet scene
    bool isScene5;

    // Is spaceship scene
    bool isScene6;

    // Follow speed in little planet
    float followSpeedLittlePlanet = 10f;

    // Is exploting enemy in next attack
    bool isExploteDeath;

    // Animator
    Animator animator;

    int speedAnimation = Animator.StringToHash("Speed");

    // If target exists
    bool hasTarget;

    [Header("Radar image")]
    public Image radarImage;

    [Header("Characteristics Little Planet")]

    // Velocity of enemy when jump out little planet
    [Range(0, 100)]
    public float forceOutGravity;

    // Rotation speed of enemy's bode when is on the ground
    [Range(0, 100)]
    public float speedRotationDeathEnemy;

    // Awake script
    void Awake()
    {
        string currentScene = SceneManager.GetActiveScene().name;

        // Exact scene names choose the collider size, the movement mode and the death effects.
        isScene3 = currentScene.Equals("Level3");
        isScene5 = currentScene.Equals("Level5");
        isScene6 = currentScene.Equals("Level6");

        // Set before the radius is read below, so myCollisionRadius is 1 in Level3.
        if(isScene3)
            GetComponent<CapsuleCollider>().radius = 1f;

        // With no Player at Awake, the enemy never chases or attacks, and SetCharacteristics does
        // nothing.
        if(Player.Instance != null)
        {
            hasTarget = true;
            pathfinder = GetComponent<NavMeshAgent>();
            target = Player.Instance.transform;
            targetEntity = target.GetComponent<LivingEntity>();
            myCollisionRadius = GetComponent<CapsuleCollider> ().radius;
            // The player radius is scaled by 10. For example, 0.5 becomes 5 in the reach and stop
            // distances.
            targetCollisionRadius = target.GetComponent<CapsuleCollider> ().radius * 10f;

            if(isScene6)
                transform.FindChild("Auxiliar Trigger").gameObject.SetActive(true);
        }
        else
            hasTarget = false;

        animator = GetComponent<Animator>();
        animator.SetFloat(speedAnimation, 1f);
        skinRenderer = transform.GetChild(0).gameObject.GetComponent<Renderer>();
    }

    // Start script
    protected override void Start()
    {
        base.Start();

        if(hasTarget)
        {
            currentState = State.Chasing;
            // When the player dies, OnTargetDeath ends the path loop and the attack checks.
            targetEntity.OnDeath += OnTargetDeath;
            StartCoroutine(UpdatePath());
        }

        // Registered even without a target. TakeHit removes it on a lethal hit.
        Radar.Instance.RegisterRadarObject(gameObject, radarImage);
    }
    
    // Update is called once per frame
    void Update()
    {
		if (health > 0 && hasTarget) 
        {
			// If enough time between attacks, then explole
			if (Time.time > nextAttackTime) 
            {
				// Detect distance between enemy and target
				float sqrDstToTarget = (target.position - transform.position).sqrMagnitude;

				// Calculate square of distance
				if (sqrDstToTarget < Mathf.Pow (attackDistanceThreshold + myCollisionRadius + targetCollisionRadius, 2)) 
                {
					// Set before the lunge starts, so attacks begin at most once per
					// timeBetweenAttacks seconds.
					nextAttackTime = Time.time + timeBetweenAttacks;
					StartCoroutine (Attack ());
				}
			}
		}

        if(!hasTarget)
            animator.SetFloat(speedAnimation, 0f);
	}

    // Enemy characteristics of inspector
    public void SetCharacteristics(float moveSpeed, int hitsToKillPlayer, float enemyHealth, Material material, Color bloodColor)
    {
        if(hasTarget)
        {
            pathfinder.speed = moveSpeed;
            // This is the step per fixed update in the planet scenes. A moveSpeed of 10 moves 0.1
            // units per step.
            followSpeedLittlePlanet = moveSpeed / 100f;
            this.bloodColor = bloodColor;

            // Get skin material
            skinRenderer.material = material;

            // Set characteristics values
            damage = Mathf.Ceil(targetEntity.startingHealth / hitsToKillPlayer);
            startingHealth = enemyHealth;
        }
    }

    // When enemy is taked hit
    public override void TakeHit(float damage, Vector3 hitPoint, Vector3 hitDirection)
    {
        if(health > 0)
            AudioManager.Instance.PlaySound("Impact", transform.position, 1f);

        // Detect if enemy die
        if(damage >= health)
        {
            if (OnDeathStatic != null)
            {
                OnDeathStatic ();
            }

            AudioManager.Instance.PlaySound("Enemy Death", transform.position, 1f);

            Radar.Instance.RemoveRadarObject(gameObject);

            // For scenes with head off
            if(isScene5 || isScene6)
            {
                // Disable current mesh of head and set body mesh (with no head) and run specific head effects
                SkinnedMeshRenderer enemyMesh = transform.GetChild(0).gameObject.GetComponent<SkinnedMeshRenderer>();

                enemyMesh.sharedMesh = bodyMesh;

                ParticleSystem.MainModule bloodHeadMain = bloodHeadEffect.main;
                ParticleSystem.MainModule exploteHeadMain = exploteHeadEffect.main;

                bloodHeadMain.startColor = new Color(bloodColor.r, bloodColor.g, bloodColor.b, 1f);
                exploteHeadMain.startColor = new Color(bloodColor.r, bloodColor.g, bloodColor.b, 1f);

                bloodHeadEffect.Play();
                exploteHeadEffect.Play();

                // Call base class TakeHit
                base.TakeHit(damage, hitPoint, hitDirection);
            }
            // Scenes with head on
            else
            {
                // After Explosion, the body blood burst is skipped because the head effect already
                // played.
                if(!isExploteDeath)
                {
                    // Detect all particles of effect change their color to blood color enemy
                    for (int i = 0; i < 2; i++)
                    {
                        ParticleSystem effect = bloodEffect.transform.GetChild(i).GetComponent<ParticleSystem>();
                        ParticleSystem.MainModule main = effect.main;
                        main.startColor = new Color(bloodColor.r, bloodColor.g, bloodColor.b, 1f);
                    }

                    // The copy faces along the hit direction and is destroyed after its start
                    // lifetime.
                    Destroy(Instantiate(bloodEffect.gameObject, hitPoint, Quaternion.FromToRotation(Vector3.forward, hitDirection)), bloodEffect.main.startLifetimeMultiplier);
                }

                // Call base class TakeHit
                base.TakeHit(damage, hitPoint, hitDirection);
            }
        }
        // Do explosion of his head
        else
        {
            if(!isExploteDeath)
            {
                // Detect all particles of effect change their color to blood color enemy
                for (int i = 0; i < 2; i++)
                {
                    ParticleSystem effect = bloodEffect.transform.GetChild(i).GetComponent<ParticleSystem>();
                    ParticleSystem.MainModule main = effect.main;
                    main.startColor = new Color(bloodColor.r, bloodColor.g, bloodColor.b, 1f);
                }

                Destroy(Instantiate(bloodEffect.gameObject, hitPoint, Quaternion.FromToRotation(Vector3.forward, hitDirection)), bloodEffect.main.startLifetimeMultiplier);
            }

            base.TakeHit(damage, hitPoint, hitDirection);
        }
    }

    // Explosion of head enemy for Boss mode
    public override void Explosion(float damage, Vector3 hitPoint, Vector3 hitDirection)
    {
        // Set before TakeHit so the lethal branch skips the body blood burst.
        isExploteDeath = true;

        // Disable current mesh of head and set body mesh (with no head) and run specific head effects
        SkinnedMeshRenderer enemyMesh = transform.GetChild(0).gameObject.GetComponent<SkinnedMeshRenderer>();

        enemyMesh.sharedMesh = bodyMesh;

        ParticleSystem.MainModule bloodHeadMain = bloodHeadEffect.main;

        bloodHeadMain.startColor = new Color(bloodColor.r, bloodColor.g, bloodColor.b, 1f);

        bloodHeadEffect.Play();

        // Explosion with high damage to kill fastly
        TakeHit(100f, hitPoint, hitDirection);
    }

    // Enemy die
    public override void Die()
    {
        base.Die();

        // Set random animation
        animator.SetBool(deathAnimations[UnityEngine.Random.Range(0, deathAnimations.Length)], true);

        // The collider is turned off so the body stops taking hits and triggering contact.
        GetComponent<CapsuleCollider>().enabled = false;

        // Active specific behaviour for little planet 
        if(GetComponent<FauxGravityBody>() != null)
        {
            GetComponent<FauxGravityBody>().enabled = false;
            GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.up * forceOutGravity));
            StartCoroutine(RotateDeathBody());
        }

        if(isScene6)
            transform.FindChild("Auxiliar Trigger").gameObject.SetActive(false);

        // Destroying the object also ends the endless RotateDeathBody loop.
        Destroy(gameObject, 2f);
    }

    // On die rotate body in random directions
    IEnumerator RotateDeathBody()
    {
        // Range(-2, 2) yields -2 to 1. Sign(0) is 1, so each axis spins either way with equal
        // chance.
        int xRotationSign = (int)Mathf.Sign(UnityEngine.Random.Range(-2, 2));
        int yRotationSign = (int)Mathf.Sign(UnityEngine.Random.Range(-2, 2));
        int zRotationSign = (int)Mathf.Sign(UnityEngine.Random.Range(-2, 2));

        while(true)
        {
            // The step uses fixedDeltaTime while waiting 0.03 s, so the spin rate follows the
            // fixed timestep, not real elapsed time.
            transform.Rotate(Time.fixedDeltaTime * speedRotationDeathEnemy * xRotationSign, Time.fixedDeltaTime * speedRotationDeathEnemy * yRotationSign, Time.fixedDeltaTime * speedRotationDeathEnemy * zRotationSign);
            yield return new WaitForSeconds(0.03f);
        }
    }

    // The player outlives the enemies, so each one leaves his death event as it goes.
    void OnDestroy()
    {
        if (targetEntity != null)
        {
            targetEntity.OnDeath -= OnTargetDeath;
        }
    }

    // When target is dead
    void OnTargetDeath()
    {
        hasTarget = false;
        currentState = State.Idle;
    }

    // When player is win enemy run win animation
    void StartWinAnimation()
    {
        if(health > 0)
        {
            
        }
    }

    // Animation of explosion, jumt towards player
    IEnumerator Attack()
    {
        currentState = State.Attacking;
        // The agent is off during the lunge so it does not fight the direct position changes.
        pathfinder.enabled = false;

        Vector3 originalPosition = transform.position;
        Vector3 dirToTarget = (target.position - transform.position).normalized;
        // The lunge stops myCollisionRadius short of the player's centre.
        Vector3 attackPosition = target.position - dirToTarget * (myCollisionRadius);

        float attackSpeed = 3;
        float percent = 0;

        // This local shadows the field, so the colour restored at the end is the one from before
        // this attack.
        Color originalColour = skinRenderer.material.color;
        skinRenderer.material.color = new Color(1, 0.25f, 0.25f);

        bool hasAppliedDamage = false;
        while (percent <= 1)
        {
            // Damage is applied once, at the peak of the lunge.
            if (percent >= 0.5f && !hasAppliedDamage)
            {
                hasAppliedDamage = true;
                targetEntity.TakeHit(isPlayerInmortal ? 0f : damage, Vector3.zero, dirToTarget);
                AudioManager.Instance.PlaySound2D("Enemy Attack", 1f);
            }

            // Progress follows game time, so the lunge lasts 1 / attackSpeed seconds at any frame
            // rate; about 17 frames at 50 frames a second.
            percent += Time.deltaTime * attackSpeed;

            // 4(p - p²) gives 0 at p = 0, 1 at p = 0.5 and 0 at p = 1, an out-and-back path. At p
            // = 0.25 it is 0.75.
            float interpolation = (-Mathf.Pow (percent, 2) + percent) * 4;
            transform.position = Vector3.Lerp (originalPosition, attackPosition, interpolation);
            animator.SetFloat(speedAnimation, 0f);

            yield return null;
        }

        animator.SetFloat(speedAnimation, 1f);
        skinRenderer.material.color = originalColour;
        currentState = State.Chasing;

        // Level5 and Level6 move by transform, so the agent stays off there.
        if(!isScene5 && !isScene6)
            pathfinder.enabled = true;
    }

    // Update path to move
    IEnumerator UpdatePath()
    {
        float refreshRate = 0.25f;

        // If escene is normal (not little planet)
        if(!isScene5 && !isScene6)
        {
            while(health > 0 && hasTarget) 
            {
                if (currentState == State.Chasing) 
                {
                    // Move to player
                    Vector3 dirToTarget = (target.position - transform.position).normalized;
                    // It stops short by both radii plus half the threshold, so it ends inside
                    // attack range.
                    Vector3 targetPosition = target.position - dirToTarget * (myCollisionRadius + targetCollisionRadius + attackDistanceThreshold/2f);

                    if(hasTarget)
                        pathfinder.SetDestination(targetPosition);
                }

                yield return new WaitForSeconds(refreshRate);
            }

            // The agent is turned off once the enemy dies or loses its target.
            pathfinder.enabled = false;
        }
        // If scene is little planet
        else
        {
            while(health > 0 && hasTarget) 
            {
                if (currentState == State.Chasing) 
                {
                    // Move towards player
                    Vector3 nextPoint = Vector3.MoveTowards(transform.position, target.position, followSpeedLittlePlanet);

                    if(hasTarget)
                    {
                        transform.position = nextPoint;
                        // The enemy's own up is kept, so it stays upright on the planet surface.
                        transform.LookAt(target, transform.up);
                    }
                }

                yield return new WaitForFixedUpdate();
            }
        }
    }
}
