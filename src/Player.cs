/*
 * Drives the player character. Each frame it reads touch and joystick input, turns the body,
 * passes a normalized move direction to PlayerController, fires through GunController and sets the
 * animator's direction floats. Awake picks the per-level behaviour once, from the active scene
 * name. Spawner events do three things: restart the player, re-equip a gun and refill health each
 * wave, or freeze the player when the level ends. Hits add vibration, blood and sound. Death saves
 * a persistent counter, plays one of four death animations, then deactivates the object until a
 * wave restart brings it back.
 */
using CnControls;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Awake fetches both components with GetComponent and Update uses them every frame, so they must
/// sit on the same object.
/// </summary>
[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(GunController))]
public class Player : LivingEntity
{
    //Blood
    public ParticleSystem bloodEffect;
    public ParticleSystem bloodArmEffect;
    public ParticleSystem bloodLegEffect;
    /// <summary>
    /// Played in place on death, unlike bloodEffect, which is cloned for each hit.
    /// </summary>
    public ParticleSystem bloodHeadEffect;

    //Mesh when player lose
    public Mesh noArm, noLeg, noHead, completeBody;

    //Skins
    public Material[] skinMaterial;

    PlayerController controller;
    GunController gunController;

    //SpeedCursor variables
    public Slider turnSpeedSlider;
    public Text turnSpeedPercentText;

    public MainCrossHair crosshairs;
    /// <summary>
    /// Rotation multiplier for the touch pads in Level4 and Level5. Start loads it from PlayerPrefs
    /// and SetTouchPadSpeedValue can change it.
    /// </summary>
    float touchPadSpeedValue;

    [Range(0, 10)]
    [SerializeField]  float moveSpeed = 5f;

    /// <summary>
    /// Awake sets at most one of these. With any other scene name all stay false, and Update then
    /// uses the two-axis turn and never assigns moveDir.
    /// </summary>
    bool isScene1, isScene2, isScene3, isScene4, isScene5, isScene6;

    public int speedRotationKeyboard = 10;

    Vector3 moveDir;
    Vector3 point;
    Animator animator;
    Transform playerFollower;

    int xDirectionAnimation = Animator.StringToHash("xDirection");
    int yDirectionAnimation = Animator.StringToHash("yDirection");
    int restartAnimator = Animator.StringToHash("Restart");
    /// <summary>
    /// Static initializers run before any instance exists, so this array holds all four hashes even
    /// though they are declared below it.
    /// </summary>
    int[] deathAnimations = { deathAnimation1, deathAnimation2, deathAnimation3, deathAnimation4 };
    static int deathAnimation1 = Animator.StringToHash("Death1");
    static int deathAnimation2 = Animator.StringToHash("Death2");
    static int deathAnimation3 = Animator.StringToHash("Death3");
    static int deathAnimation4 = Animator.StringToHash("Death4");
    SkinnedMeshRenderer playerRenderer;
    MyTouchPad myTouchPad;
    MyTouchPadButton myTouchPadButton;
    VirtualJoystickTurnAround turnJoystick;

    int playerDeath;
    Vector3 directionTransformed;
    bool levelCompleted;

    Camera cameraForCrossHair;
    public static Player Instance { get; private set; }
    Vector3 scene6Movement;

    public event Action OnTakeDamage;
    public float Health { get { return health; } }

    void Awake()
    {
        Instance = this;

        cameraForCrossHair = Camera.main;

        // Reading the saved count here lets Die add to deaths from earlier sessions.
        playerDeath = PlayerPrefs.GetInt("playerDeath", 0);

        string sceneName = SceneManager.GetActiveScene().name;
        if (sceneName.Equals("Level1"))
        {
            isScene1 = true;
        }
        else if (sceneName.Equals("Level2"))
        {
            isScene2 = true;
        }
        else if (sceneName.Equals("Level3"))
        {
            isScene3 = true;
        }
        else if (sceneName.Equals("Level4"))
        {
            isScene4 = true;
        }
        else if(sceneName.Equals("Level5"))
        {
            isScene5 = true;
        }
        else if(sceneName.Equals("Level6"))
        {
            isScene6 = true;
        }

        controller = GetComponent<PlayerController>();
        gunController = GetComponent<GunController>();
        // Subscribing to whichever spawner type exists lets the same player work with either.
        if (FindObjectOfType<Spawner>() != null)
        {
            Spawner spawner = FindObjectOfType<Spawner>();
            spawner.OnNewWave += OnNewWave;
            spawner.OnNextLevel += OnNextLevel;
            spawner.OnWaveRestarted += OnWaveRestarted;
        }
        if (FindObjectOfType<SpawnerLittlePlanet>() != null)
        {
            SpawnerLittlePlanet spawner = FindObjectOfType<SpawnerLittlePlanet>();
            spawner.OnNewWave += OnNewWave;
            spawner.OnNextLevel += OnNextLevel;
            spawner.OnWaveRestarted += OnWaveRestarted;
        }
                
        if(FindObjectOfType<PlayerFollower>() != null)
        {
            playerFollower = FindObjectOfType<PlayerFollower>().transform;
        }
        // The skinned mesh must be the first child, because skin choice, death and restart swap
        // its material or mesh.
        playerRenderer = transform.GetChild(0).GetComponent<SkinnedMeshRenderer>();
        if (!isScene5 && !isScene6)
        {
            // The saved index, 9 by default, must fall inside skinMaterial. Level5 and Level6 keep
            // the renderer's own material.
            playerRenderer.material = skinMaterial[PlayerPrefs.GetInt("skinMaterial", 9)];
        }
        // Level4 and Level5 turn and fire with the touch pads. Every other level needs a
        // VirtualJoystickTurnAround, since Update reads its canFire.
        if(isScene4 || isScene5) 
        {
            myTouchPadButton = FindObjectOfType<MyTouchPadButton>();
            myTouchPad = FindObjectOfType<MyTouchPad>();
        }
        else
        {
            // The aiming joystick knows when the player fires in the other levels.
            turnJoystick = FindObjectOfType<VirtualJoystickTurnAround>();
        }
        animator = GetComponent<Animator>();        
    }

    /// <summary>
    /// Undoes Die: reactivates the object that DisableGameObject hid, swaps noHead back to the full
    /// mesh and clears all four death bools, since Die sets one at random.
    /// </summary>
    void OnWaveRestarted()
    {
        isDead = false;
        health = startingHealth;
        gameObject.SetActive(true);
        animator.SetTrigger(restartAnimator);
        playerRenderer.sharedMesh = completeBody;
        animator.SetBool(deathAnimation1, false);
        animator.SetBool(deathAnimation2, false);
        animator.SetBool(deathAnimation3, false);
        animator.SetBool(deathAnimation4, false);
    }

    protected override void Start()
    {
        // Base setup runs first. The turn speed then falls back to 11 when nothing is saved.
        base.Start();        
        touchPadSpeedValue = PlayerPrefs.GetFloat("touchPadValue", 11);        
    }

    void OnNewWave(int waveNumber)
    {
        health = startingHealth;
        // Waves count from 1 and guns from 0, so wave 1 equips gun 0 and wave 3 equips gun 2.
        gunController.EquipGun(waveNumber - 1);        
        Invoke("WaitForRecoverHealth", 0.5f);
    }

    void WaitForRecoverHealth()
    {
        Hearts.Instance.HealthRecovered();
    }

    void OnNextLevel(string s)
    {
        levelCompleted = true;
        // Zeroing both floats keeps the movement blend from holding its last value once Update
        // stops.
        animator.SetFloat(xDirectionAnimation, 0);
        animator.SetFloat(yDirectionAnimation, 0);
    }
    void Update()
    {
        // Turning, movement and firing all stop while dead, after the level ends, or while paused.
        if(!isDead && !levelCompleted && !Pause.IsPaused)
        {            
            CheckOutOfPlatform();                
          
            if (isScene3)
            {
                point = transform.position + new Vector3(CnInputManager.GetAxisRaw("HorizontalTurn"), 0, 0);
                controller.LookAt(point);
            }
            else if (isScene4)
            {
                // The two pads add their x values. For example, a sum of 1 at speed 11 and 0.02 s
                // per frame turns 0.22 degrees about local y.
                transform.Rotate(0, (myTouchPad.xValue + myTouchPadButton.xValue) * Time.deltaTime * touchPadSpeedValue, 0);               
            }
            else if (isScene5)
            {
                transform.Rotate(0, (myTouchPad.xValue + myTouchPadButton.xValue) * Time.deltaTime * touchPadSpeedValue, 0);
            }
            else if (isScene6)
            {
                // The turn axis is read in the follower's frame, and LookAt keeps the player's own
                // up.
                point = transform.position + playerFollower.transform.TransformDirection(new Vector3(CnInputManager.GetAxisRaw("HorizontalTurn"), 0, 0));
                transform.LookAt(point, transform.up);
            }
            else
            {   
                point = transform.position + new Vector3(CnInputManager.GetAxisRaw("HorizontalTurn"), 0, CnInputManager.GetAxisRaw("VerticalTurn"));
                controller.LookAt(point);
            }

            if (isScene1 || isScene2)
            {
                moveDir = new Vector3(CnInputManager.GetAxisRaw("Horizontal"), 0, CnInputManager.GetAxisRaw("Vertical"));
            }
            // Sideways only. In Level6, PlayerController maps this through the follower's frame.
            if(isScene3 || isScene6)
            {
                moveDir = new Vector3(CnInputManager.GetAxisRaw("Horizontal"), 0, 0);
            }
            if (isScene4)
            {
                moveDir = new Vector3(CnInputManager.GetAxisRaw("Horizontal"), 0, CnInputManager.GetAxisRaw("Vertical"));
                // Level4 converts to world space here because PlayerController moves it along
                // world axes. Level5 stays local because PlayerController converts it itself.
                moveDir = transform.TransformDirection(moveDir);
            }
            if (isScene5)
            {
                moveDir = new Vector3(CnInputManager.GetAxisRaw("Horizontal"), 0, CnInputManager.GetAxisRaw("Vertical"));
            }

            //Need to normalize it, so when the player goes diagonally, the speed is the same than in a straight line            
            controller.Move(moveDir.normalized, moveSpeed);

            if (isScene4 || isScene5)
            {
                if (myTouchPadButton._isCurrentlyTweaking)
                {
                    gunController.OnTriggerHold();
                }
            }
            else
            {
                if (turnJoystick.canFire)
                {
                    gunController.OnTriggerHold();
                }
            }

            if (Input.GetKeyDown(KeyCode.R))
            {
                gunController.Reload();
            } 

            //Out of Platform check
            if (transform.position.y < -10 && !isScene5 && !isScene6)
            {
                // Deals the whole remaining health through the normal path, so OnTakeDamage is
                // raised too.
                TakeDamage(health);
            }

            // The direction is passed in the player's local frame, so blend values follow where
            // the player faces.
            CheckPlayerAnimation(transform.InverseTransformDirection(moveDir).normalized, moveDir);

        }
    }

    void CheckOutOfPlatform()
    {
        if (!isScene5 && !isScene6)
        {
            // Outside Level5 and Level6, falling below -5 kills the player at once.
            if (transform.position.y < -5)
            {
                Die();
            }
        }
    }

    /// <summary>
    /// In Level6 the first and last branches both write yDirection. The last one wins: moveDir is
    /// taken into world space and its z is negated.
    /// </summary>
    void CheckPlayerAnimation(Vector3 directionTransformed, Vector3 moveDir)
    {
        if(isScene3 || isScene6)
        {
            animator.SetFloat(yDirectionAnimation, directionTransformed.z);
        }

        if (isScene1 || isScene2 || isScene4)
        {
            animator.SetFloat(xDirectionAnimation, directionTransformed.x);
            animator.SetFloat(yDirectionAnimation, directionTransformed.z);
        }

        if (isScene5)
        {
            animator.SetFloat(xDirectionAnimation, moveDir.normalized.x);
            animator.SetFloat(yDirectionAnimation, moveDir.normalized.z);
        }

        if (isScene6)
        {
            scene6Movement = transform.TransformDirection(moveDir).normalized;
            animator.SetFloat(yDirectionAnimation, -scene6Movement.z);
        }
    }

    /// <summary>
    /// Goes through TakeHit and adds a second Vibrate call, with 400, a quarter second later.
    /// </summary>
    public override void Explosion(float damage, Vector3 hitPoint, Vector3 hitDirection)
    {
        if (!levelCompleted)
        {
            TakeHit(damage, hitPoint, hitDirection);
            Invoke("AnotherVibration", 0.25f);
        }
    }

    void AnotherVibration()
    {
        Vibration.Vibrate(400);
    }

    public override void TakeHit(float damage, Vector3 hitPoint, Vector3 hitDirection)
    {
        if (!levelCompleted)
        {
            Vibration.Vibrate(200);
            base.TakeHit(damage, hitPoint, hitDirection);
          
            // Blood and sound play only when the hit leaves health above zero.
            if (health > 0)
            {
                // Recolors the first two child systems of the prefab before cloning it, so
                // bloodEffect needs at least two children.
                for (int i = 0; i <= 1; i++)
                {                   
                    ParticleSystem group = bloodEffect.transform.GetChild(i).GetComponent<ParticleSystem>();
                    var group_main = group.main;
                    group_main.startColor = Color.red;
                }                
                // The clone sits one unit along the player's up, faces along hitDirection and
                // lives for the prefab's start lifetime.
                Destroy(Instantiate(bloodEffect.gameObject, transform.position + transform.TransformDirection(Vector3.up), Quaternion.FromToRotation(Vector3.forward, hitDirection)), bloodEffect.main.startLifetimeMultiplier);
                AudioManager.Instance.PlaySound2D("Impact", 1f);
            }           
        }
    }

    public override void TakeDamage(float damage)
    {
        if (!levelCompleted)
        {
            base.TakeDamage(damage);
            // Raised after the base class applies the damage, so listeners read the new Health.
            if (OnTakeDamage != null)
            {
                OnTakeDamage();
            }
        }
    }

    public override void Die()
    {        
        base.Die();

        playerDeath ++;
        // Saved at once, so the count outlives the session.
        PlayerPrefs.SetInt("playerDeath", playerDeath);
        PlayerPrefs.Save();

        // Integer Random.Range excludes its upper bound, giving indexes 0 to 3.
        animator.SetBool(deathAnimations[UnityEngine.Random.Range(0, deathAnimations.Length)], true);
        AudioManager.Instance.PlaySound2D("Player Death", 1f);        
        playerRenderer.sharedMesh = noHead;

        var head_main = bloodHeadEffect.main;
        head_main.startColor = Color.red;
        bloodHeadEffect.Play();

        // The ad request comes after one second and deactivation after 1.5, leaving the death
        // animation and head blood time to play.
        Invoke("ShowInterstitial", 1f);
        Invoke("DisableGameObject", 1.5f);
    }

    void DisableGameObject()
    {
        gameObject.SetActive(false);
    }
    void ShowInterstitial()
    {
        AdmobManager.Instance.RequestInterstitial();
    }

    public void SetTouchPadSpeedValue(float value)
    {
        // Takes effect at once but is not written to PlayerPrefs here.
        touchPadSpeedValue = value;
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
