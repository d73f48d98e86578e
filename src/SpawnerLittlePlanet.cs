/*
 * Runs the wave loop on a spherical planet. Awake finds the player and the FauxGravityAttractor
 * object, and Start subscribes to the player's death and calls NextWave. NextWave clears leftover
 * enemies and pickups, resizes and reskins the planet for the new wave, puts the player above it
 * and starts coroutines that place enemies and extra health at points on a sphere sized from the
 * planet's scale. OnEnemyDeath advances the wave when its last enemy dies and, after the last
 * wave, marks the level done and raises OnNextLevel. restartWave replays the current wave through
 * NextWave(1).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//Manage the spawning and the difficulty of the enemies in the main spawner 
public class SpawnerLittlePlanet : MonoBehaviour
{

    /// <summary>
    /// Raised with the 1-based wave number after the planet is set up and before the player is
    /// moved.
    /// </summary>
    public event System.Action<int> OnNewWave;

    /// <summary>
    /// Raised with the name of the scene to load once the last wave is cleared.
    /// </summary>
    public event System.Action<string> OnNextLevel;

    /// <summary>
    /// Raised by restartWave after the wave has been rebuilt.
    /// </summary>
    public event System.Action OnWaveRestarted;

    [Header("Loading UI")]
    public GameObject loadingLevelUI;

    public Image backgroundImage;

    public Sprite backgroundSprite;

    public Text loadingLevelText;

    public GameObject progressBar;

    /// <summary>
    /// Cap on enemiesPresents; SpawnEnemy tests it once per interval.
    /// </summary>
    [Header("Spawn Characteristic")]

    [SerializeField] public int maxEnemiesPresents = 20;

    [SerializeField] private bool devMode;

    /// <summary>
    /// Height added to the planet's x scale when the player is placed at a wave start.
    /// </summary>
    [SerializeField] private float playerDistanceFromLittlePlanet;

    [SerializeField] public GameObject extraHealth;

    private LivingEntity playerEntity;

    private Transform playerT;

    /// <summary>
    /// Transform of the FauxGravityAttractor object; its localScale.x serves as the base radius for
    /// every spawn point and for the player's start height.
    /// </summary>
    private Transform fauxGravityAttractor;

    private Enemy spawnedEnemy;

    /// <summary>
    /// Enemies of the wave not yet spawned; SpawnHealth also stops when it reaches 0.
    /// </summary>
    private int enemiesRemainingToSpawn;

    /// <summary>
    /// Starts at enemyCount and drops on each enemy death; reaching 0 ends the wave.
    /// </summary>
    private int enemiesRemainingAlive;

    /// <summary>
    /// Compared with maxEnemiesPresents; NextWave resets it to 0 after destroying every Enemy.
    /// </summary>
    private int enemiesPresents;

    /// <summary>
    /// Kills over the spawner's life, across waves and restarts; OnDestroy logs it once.
    /// </summary>
    private int enemiesKilled;



    /// <summary>
    /// Indexed by currentWaveNumber - 1; past the last entry nothing spawns and the level counts as
    /// finished.
    /// </summary>
    public Wave[] waves;

    private Wave currentWave;

    /// <summary>
    /// 1-based wave number, 0 until the first NextWave.
    /// </summary>
    private int currentWaveNumber;

    /// <summary>
    /// Set on player death and cleared by restartWave; the coroutines leave their loops when they
    /// next test it.
    /// </summary>
    private bool isPlayerDeath;

    private Renderer planetRenderer;

    /// <summary>
    /// Scene 5 spreads spawns over the whole sphere; any other scene uses the ring pattern in
    /// SpawnEnemy and SpawnHealth.
    /// </summary>
    private bool isScene5;

    private bool isScene6;

    /// <summary>
    /// Collects references in Awake so Start can subscribe to the player's death.
    /// </summary>
    void Awake()
    {
        // Check which scene we are
        isScene5 = SceneManager.GetActiveScene().name.Equals("Level5");
        isScene6 = SceneManager.GetActiveScene().name.Equals("Level6");
        // Check which scene we are
        if (FindObjectOfType<Player>() != null)
        {
            playerEntity = FindObjectOfType<Player>();
        }
        fauxGravityAttractor = FindObjectOfType<FauxGravityAttractor>().GetComponent<Transform>();
        // The same object gives both the transform that is scaled and the renderer whose material
        // changes per wave.
        planetRenderer = FindObjectOfType<FauxGravityAttractor>().GetComponent<Renderer>();
        playerT = playerEntity.transform;
    }

    void Start()
    {
        //Having every needed references of every instance used

        playerEntity.OnDeath += OnPlayerDeath;

        NextWave(0);
    }

    void Update()
    {
        if (devMode)
        {
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                // Skipping the wave
                SkipWave();
            }


        }
    }

    // Skipping Wave
    public void SkipWave()
    {
        StopAllCoroutines();
        NextWave(0);
    }
    /// <summary>
    /// Only sets the flag: running coroutines finish their current wait or step and then leave
    /// their loops.
    /// </summary>
    void OnPlayerDeath()
    {
        isPlayerDeath = true;
    }

    /// <summary>
    /// restartedInt is 0 to advance and 1 to replay the current wave; leftovers are cleared first
    /// so enemiesPresents can restart at 0.
    /// </summary>
    void NextWave(int restartedInt)
    {
        // Ends the previous wave's coroutines so two sets never spawn against the same counters.
        StopAllCoroutines();
        // Removing Radar Reference of each Enemy
        foreach (Enemy g in GameObject.FindObjectsOfType<Enemy>())
        {
            Radar.Instance.RemoveRadarObject(g.gameObject);

            Destroy(g.gameObject);
        }

        //Removing Radar each Extra Health 
        foreach (ExtraHealth s in GameObject.FindObjectsOfType<ExtraHealth>())
        {
            Radar.Instance.RemoveRadarObject(s.gameObject);

            Destroy(s.gameObject);
        }


        //Add Level Complete Sound

        // Not on a restart: nothing was completed.
        if (currentWaveNumber > 0 && restartedInt == 0)
        {
            AudioManager.Instance.PlaySound2D("Level Complete", 1);
        }
        // Example: on wave 2, NextWave(0) gives 3 and NextWave(1) keeps 2.
        currentWaveNumber = currentWaveNumber - restartedInt + 1;

        enemiesPresents = 0;

        // Past the last wave nothing starts; OnEnemyDeath reads this as the level being complete.
        if (currentWaveNumber - 1 < waves.Length)
        {
            //Initialize a wave and changing the next if needed according to the time,messages,etc and planet needed
            currentWave = waves[currentWaveNumber - 1];
            enemiesRemainingToSpawn = currentWave.enemyCount;
            enemiesRemainingAlive = enemiesRemainingToSpawn;
            //Setting the size and material of the choosen planet
            switch (currentWaveNumber - 1)
            {
                case 0:
                    // Scales the planet uniformly by sizePlanet; since localScale.x feeds every
                    // spawn radius, this also sets how far out enemies and pickups appear.
                    fauxGravityAttractor.localScale = new Vector3(currentWave.sizePlanet, currentWave.sizePlanet, currentWave.sizePlanet);
                    planetRenderer.material = currentWave.materialPlanet;
                    break;
                case 1:
                    fauxGravityAttractor.localScale = new Vector3(currentWave.sizePlanet, currentWave.sizePlanet, currentWave.sizePlanet);
                    planetRenderer.material = currentWave.materialPlanet;
                    break;
                case 2:
                    fauxGravityAttractor.localScale = new Vector3(currentWave.sizePlanet, currentWave.sizePlanet, currentWave.sizePlanet);
                    planetRenderer.material = currentWave.materialPlanet;
                    break;
                case 3:
                    fauxGravityAttractor.localScale = new Vector3(currentWave.sizePlanet, currentWave.sizePlanet, currentWave.sizePlanet);
                    planetRenderer.material = currentWave.materialPlanet;
                    break;
                case 4:
                    fauxGravityAttractor.localScale = new Vector3(currentWave.sizePlanet, currentWave.sizePlanet, currentWave.sizePlanet);
                    planetRenderer.material = currentWave.materialPlanet;
                    break;
            }
            if (OnNewWave != null)
            {
                OnNewWave(currentWaveNumber);
            }
            // Runs after the resize, so the player is placed from the new scale.
            ResetPlayerPosition();
            StartCoroutine(SpawnEnemy());
            StartCoroutine(SpawnHealth());
        }
    }

    void ResetPlayerPosition()
    {
        // Example: a scale of 5 and a distance of 1 put the player at (0, 6, 0), above the world
        // origin.
        playerT.position = Vector3.up * (fauxGravityAttractor.localScale.x + playerDistanceFromLittlePlanet);
    }

    /// <summary>
    /// Spawns enemies at points on a sphere of radius localScale.x + distanceFromLittlePlanet
    /// around the world origin, one attempt per timeBetweenSpawnsEnemies after a first wait of
    /// timeBetweenSpawns.
    /// </summary>
    IEnumerator SpawnEnemy()
    {
        yield return new WaitForSeconds(currentWave.timeBetweenSpawns);
        // Counts spawns in the three-step pattern used outside scene 5.
        int spawnsInCycle = 0;
        while (enemiesRemainingToSpawn > 0 && !isPlayerDeath)
        {
            // At most maxEnemiesPresents enemies are alive.
            if (enemiesPresents < maxEnemiesPresents)
            {
                float xP, yP, zP;

                float radius = fauxGravityAttractor.localScale.x + currentWave.distanceFromLittlePlanet;

                //Different spawning point from each scene
                if (isScene5)
                {
                    xP = UnityEngine.Random.Range(-0.7f * radius, 0.7f * radius);
                    yP = UnityEngine.Random.Range(-0.7f * radius, 0.7f * radius);
                    // x and y are limited to 0.7 of the radius, so the square root stays real.
                    // Example: with r = 10, the point (7, 7) gives z = sqrt(100 - 49 - 49) ≈ 1.41.
                    // Random.Range(-2, 2) returns -2 to 1, and a value of 0 gives a sign of +1, so
                    // each sign comes up two times in four.
                    zP = Mathf.Sqrt(Mathf.Pow(radius, 2f) - Mathf.Pow(xP, 2f) - Mathf.Pow(yP, 2f)) * Mathf.Sign(Random.Range(-2, 2));

                }
                else
                {
                    // Outside scene 5, the first and second spawns of each cycle lie on the ring z
                    // = 0 and the third anywhere on the sphere, and then the count restarts.
                    spawnsInCycle++;
                    if (spawnsInCycle < 3)
                    {
                        zP = 0;
                        yP = UnityEngine.Random.Range(-0.7f * radius, 0.7f * radius);
                        // x comes from the sphere equation with z = 0. Example with radius 10: yP
                        // = 6 gives xP = ±8; the 0.7 limit on y keeps the square root real.
                        xP = Mathf.Sqrt(Mathf.Pow(radius, 2f) - Mathf.Pow(zP, 2f) - Mathf.Pow(yP, 2f)) * Mathf.Sign(Random.Range(-2, 2));

                    }
                    else
                    {
                        spawnsInCycle = 0;
                        xP = UnityEngine.Random.Range(-0.7f * radius, 0.7f * radius);
                        yP = UnityEngine.Random.Range(-0.7f * radius, 0.7f * radius);
                        zP = Mathf.Sqrt(Mathf.Pow(radius, 2f) - Mathf.Pow(xP, 2f) - Mathf.Pow(yP, 2f)) * Mathf.Sign(Random.Range(-2, 2));

                    }
                }

                // No tile flash here: the enemy appears at once with no rotation.
                spawnedEnemy = Instantiate(currentWave.enemy, new Vector3(xP, yP, zP), Quaternion.identity);
                spawnedEnemy.OnDeath += OnEnemyDeath;
                spawnedEnemy.SetCharacteristics(currentWave.moveSpeed, currentWave.hitsToKillPlayer, currentWave.enemyHealth, currentWave.enemyMaterial, currentWave.bloodColor);
                // The counters change only after the enemy exists.
                enemiesRemainingToSpawn--;
                enemiesPresents++;
            }
            // The wait runs even when the cap blocked a spawn, so the cap is tested again once per
            // interval.
            yield return new WaitForSeconds(currentWave.timeBetweenSpawnsEnemies);

        }
    }

    /// <summary>
    /// Places a pickup every timeBetweenExtraHealth seconds while enemies remain to spawn, on a
    /// sphere of radius localScale.x + 1: anywhere on it in scene 5, otherwise on the ring z = 0.
    /// </summary>
    IEnumerator SpawnHealth()
    {
        yield return new WaitForSeconds(currentWave.timeBetweenExtraHealth);
        while (enemiesRemainingToSpawn > 0 && !isPlayerDeath)
        {

            //Check the sphere from the scene chose
            float radius = fauxGravityAttractor.localScale.x + 1;
            float xPoint, yPoint, zPoint;
            if (isScene5)
            {
                xPoint = UnityEngine.Random.Range(-0.7f * radius, 0.7f * radius);
                yPoint = UnityEngine.Random.Range(-0.7f * radius, 0.7f * radius);
                zPoint = Mathf.Sqrt(Mathf.Pow(radius, 2f) - Mathf.Pow(xPoint, 2f) - Mathf.Pow(yPoint, 2f)) * Mathf.Sign(Random.Range(-2, 2));
            }
            else
            {
                zPoint = 0;
                yPoint = UnityEngine.Random.Range(-0.7f * radius, 0.7f * radius);
                xPoint = Mathf.Sqrt(Mathf.Pow(radius, 2f) - Mathf.Pow(zPoint, 2f) - Mathf.Pow(yPoint, 2f)) * Mathf.Sign(Random.Range(-2, 2));
            }

            // Direction from the planet's centre to the point; FromToRotation turns the pickup's
            // up axis along it, so it stands outward from the surface.
            Vector3 tempPoint = new Vector3(xPoint, yPoint, zPoint) - fauxGravityAttractor.position;
            GameObject tempExtraHealthGameObject = Instantiate(extraHealth, new Vector3(xPoint, yPoint, zPoint), Quaternion.FromToRotation(Vector3.up, tempPoint));

            // Setting  the color and the look you have on health from the player material
            tempExtraHealthGameObject.GetComponent<ExtraHealth>().SetCharacteristics(playerEntity.gameObject.transform.GetChild(0).gameObject.GetComponent<Renderer>().material);
            yield return new WaitForSeconds(currentWave.timeBetweenExtraHealth);

        }
    }


    // Score management and analythics events from scene 5 and 6
    private void OnDestroy()
    {

        // Nothing is logged when no enemy was killed.
        if (enemiesKilled > 0)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("enemiesKilledEvent", "enemiesKilled", enemiesKilled);
        }


    }
    /// <summary>
    /// Called by each spawned enemy's OnDeath.
    /// </summary>
    void OnEnemyDeath()
    {
        enemiesRemainingAlive--;
        enemiesPresents--;
        enemiesKilled++;

        // NextWave runs first, and the checks below look at the new number. Example: with 5 waves,
        // clearing wave 5 makes currentWaveNumber 6, and 6 - 1 == 5 selects the branch for the
        // active scene.
        if (enemiesRemainingAlive == 0)
        {

            NextWave(0);

            //Finishing the scene 
            if (currentWaveNumber - 1 == waves.Length && isScene5)
            {

                //Activating offset graphic from load to next level
                if (OnNextLevel != null)
                {
                    OnNextLevel("Menu");

                }
                // Marks this level as cleared in SaveAndLoadManager.
                SaveAndLoadManager.Instance.Level5 = true;

                Firebase.Analytics.FirebaseAnalytics.LogEvent("level6CompletedEvent", "level6Completed", 1);

            }
            if (currentWaveNumber - 1 == waves.Length && isScene6)
            {
                if (OnNextLevel != null)
                {
                    OnNextLevel("Level5");

                }
                SaveAndLoadManager.Instance.Level6 = true;

                Firebase.Analytics.FirebaseAnalytics.LogEvent("level5CompletedEvent", "level5Completed", 1);
            }

        }
    }


    /// <summary>
    /// Replays the current wave after a player death. It resumes time, stores the wave's 0-based
    /// index under "lastWaveActive", logs an event for waves 1 to 5 of the active scene and
    /// rebuilds the wave.
    /// </summary>
    public void restartWave()
    {
        Time.timeScale = 1f;
        PlayerPrefs.SetInt("lastWaveActive", currentWaveNumber - 1);
        PlayerPrefs.Save();

        // Analythics event restart
        if (isScene5)
        {
            // Wave numbers outside 1 to 5 log no event.
            switch (currentWaveNumber)
            {
                case 1:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart61Event", "restart61", 1);
                    break;

                case 2:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart62Event", "restart62", 1);
                    break;
                case 3:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart63Event", "restart63", 1);
                    break;
                case 4:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart64Event", "restart64", 1);
                    break;
                case 5:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart65Event", "restart65", 1);
                    break;
            }
        }
        if (isScene6)
        {
            switch (currentWaveNumber)
            {
                case 1:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart51Event", "restart51", 1);
                    break;

                case 2:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart52Event", "restart52", 1);
                    break;
                case 3:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart53Event", "restart53", 1);
                    break;
                case 4:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart54Event", "restart54", 1);
                    break;
                case 5:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart55Event", "restart55", 1);
                    break;
            }
        }
        // NextWave(1) keeps the wave number, skips the completion sound and resets the planet and
        // player for this wave.
        NextWave(1);
        if (OnWaveRestarted != null)
        {
            OnWaveRestarted();
        }
        // Cleared after NextWave: the new coroutines wait on their first delay before testing the
        // flag, so they see false.
        isPlayerDeath = false;

        // Resumes the active music source.
        AudioManager.Instance.musicSources[AudioManager.Instance.activeMusicSourceIndex].UnPause();

    }

    // Custom class to management the waves
    [System.Serializable]
    public class Wave
    {
        /// <summary>
        /// Inspector data for one wave; the times are in seconds.
        /// </summary>
        [Header("Spawn Characteristics")]
        public bool infinite;
        public int enemyCount;
        public float timeBetweenSpawns;
        public float timeBetweenSpawnsEnemies;
        /// <summary>
        /// Distance beyond the planet's x scale at which enemies spawn.
        /// </summary>
        public float distanceFromLittlePlanet;
        public Enemy enemy;
        public Material enemyMaterial;

        [Header("Enemies Characteristics")]
        public float moveSpeed;
        public int hitsToKillPlayer;
        public float enemyHealth;
        public Color bloodColor;

        [Header("Planet Characteristics")]
        public Material materialPlanet;
        /// <summary>
        /// Uniform scale for the planet and the base of every spawn radius, for waves 1 to 5 only.
        /// </summary>
        public float sizePlanet;

        [Header("Adds")]
        [Range(0, 10)]
        public int timeBetweenExplosives;

        [Range(0, 10000)]
        public int timeBetweenExtraHealth;
    }
}
