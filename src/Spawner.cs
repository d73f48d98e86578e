/*
 * Runs the wave loop for a tile-based level. Start finds the player and the MapGenerator and calls
 * NextWave, which clears leftover enemies, pickups and toxic areas, takes the next entry of waves
 * and starts coroutines that flash a tile and then spawn enemies, toxic areas and extra health on
 * open tiles. OnEnemyDeath counts kills and calls NextWave when the last enemy of a wave dies.
 * Once the wave number passes the last entry, it marks the level done, logs analytics and raises
 * OnNextLevel. Update samples the player's position to detect camping, which pulls enemy spawns
 * onto the player's tile, and restartWave replays the current wave through NextWave(1).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

//Manage the spawning and the difficulty of the enemies in the main spawner of scene 1 and 2 and 3 and 4
public class Spawner : MonoBehaviour
{

    /// <summary>
    /// Raised with the 1-based number of the wave that just started, after currentWave is set and
    /// before any spawning begins.
    /// </summary>
    public event System.Action<int> OnNewWave;

    /// <summary>
    /// Raised with the name of the scene to load once the last wave is cleared; OnEnemyDeath picks
    /// the name from the active scene's flag.
    /// </summary>
    public event System.Action<string> OnNextLevel;

    /// <summary>
    /// Raised by restartWave after the current wave has been rebuilt.
    /// </summary>
    public event System.Action OnWaveRestarted;

    /// <summary>
    /// When devMode is set, Update lets the Tab key skip the current wave.
    /// </summary>
    [Header("Spawn Characteristic")]

    [SerializeField] public bool devMode;

    /// <summary>
    /// Prefab that SpawnExplosiveTile places on a tile after its black and white flash.
    /// </summary>
    [SerializeField] public GameObject tileAreaExplosion;

    /// <summary>
    /// Prefab spawned by SpawnHealth, tinted with the material of the player's first child.
    /// </summary>
    [SerializeField] public GameObject extraHealth;

    /// <summary>
    /// Cap on enemiesPresents; SpawnEnemy spawns nothing while it is reached.
    /// </summary>
    [SerializeField] public int maxEnemiesPresents = 30;



    /// <summary>
    /// Indexed by currentWaveNumber - 1; when the number passes the last entry, NextWave starts
    /// nothing and OnEnemyDeath treats the level as finished.
    /// </summary>
    [Header("Waves Characteristics")]

    public Wave[] waves;

    /// <summary>
    /// Found in Start; its OnDeath drives OnPlayerDeath.
    /// </summary>
    private LivingEntity playerEntity;

    private Transform playerT;


    /// <summary>
    /// The entry of waves being played; every coroutine reads its timings from it.
    /// </summary>
    private Wave currentWave;

    /// <summary>
    /// 1-based wave number, 0 until Start's first NextWave call.
    /// </summary>
    private int currentWaveNumber;


    /// <summary>
    /// Enemies of the wave not yet taken by SpawnEnemy; SpawnExplosiveTile and SpawnHealth also
    /// stop once it reaches 0.
    /// </summary>
    private int enemiesRemainingToSpawn;

    /// <summary>
    /// Starts at enemyCount and drops on each enemy death; reaching 0 ends the wave.
    /// </summary>
    private int enemiesRemainingAlive;

    /// <summary>
    /// Enemies counted as on the field, compared with maxEnemiesPresents; NextWave resets it to 0
    /// after destroying every Enemy.
    /// </summary>
    private int enemiesPresents;

    /// <summary>
    /// Kills over the spawner's whole life, across waves and restarts; OnDestroy logs it once.
    /// </summary>
    private int enemiesKilled;


    private MapGenerator map;


    /// <summary>
    /// Time.time at which Update next compares the player's position.
    /// </summary>
    private float nextCampCheckTime;

    private float timeBetweenCampingChecks = 2;




    /// <summary>
    /// Player position recorded at the previous camping check.
    /// </summary>
    private Vector3 campPositionOld;

    /// <summary>
    /// True when the player moved less than campThresholdDistance between two checks. Example:
    /// (0,0,0) and then (1,0,0) two seconds later gives 1 &lt; 1.5, so in scenes 1 and 2 the next
    /// enemy spawns on the player's own tile.
    /// </summary>
    private bool isCamping;


    private float campThresholdDistance = 1.5f;

    /// <summary>
    /// Set by OnPlayerDeath and cleared by restartWave; the spawning loops end and camping checks
    /// pause while it is true.
    /// </summary>
    private bool isPlayerDeath;


    /// <summary>
    /// Most recent enemy instance, used only to wire its OnDeath and set its stats.
    /// </summary>
    private Enemy spawnedEnemy;

    /// <summary>
    /// Scene flags from Awake; they choose the camping rule, whether toxic areas spawn, the
    /// player's start rotation and which level follows.
    /// </summary>
    private bool isScene1;

    private bool isScene2;

    private bool isScene3;

    private bool isScene4;

    private string sceneName;

    /// <summary>
    /// Awake runs before Start, so the scene flags are set before the first NextWave reads them.
    /// </summary>
    private void Awake()
    {
        sceneName = SceneManager.GetActiveScene().name;
        // Check which scene we are
        isScene1 = sceneName.Equals("Level1");

        // Check which scene we are
        isScene2 = sceneName.Equals("Level2");

        // Check which scene we are
        isScene3 = sceneName.Equals("Level3");

        // Check which scene we are
        isScene4 = sceneName.Equals("Level4");
    }

    void Start()
    {
        //Having every needed references of every instance used
        playerEntity = FindObjectOfType<Player>();
        playerT = playerEntity.transform;

        // The first camping check comes timeBetweenCampingChecks seconds after Start and is
        // measured from the player's start position.
        nextCampCheckTime = timeBetweenCampingChecks + Time.time;
        campPositionOld = playerT.position;
        // Subscribed once here; later restarts reuse this subscription.
        playerEntity.OnDeath += OnPlayerDeath;

        map = FindObjectOfType<MapGenerator>();
        // Starts wave 1: currentWaveNumber goes from 0 to 1, and no completion sound plays.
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
        //Check if player is camping
        if (Time.time > nextCampCheckTime && !isPlayerDeath)
        {
            // The next check is timed from this one, so at most one check runs per interval.
            nextCampCheckTime = Time.time + timeBetweenCampingChecks;
            // Check for camping situation
            isCamping = (Vector3.Distance(playerT.position, campPositionOld) < campThresholdDistance);
            // Each check compares with the previous check's position, so camping is judged over
            // the last interval only.
            campPositionOld = playerT.position;
        }
    }

    /// <summary>
    /// restartedInt is 0 to advance and 1 to replay the current wave. Everything from the previous
    /// attempt is removed first, so the wave starts on an empty board and enemiesPresents can be
    /// reset to 0.
    /// </summary>
    void NextWave(int restartedInt)
    {
        // Ends the previous wave's coroutines before new ones start; otherwise two sets would
        // spawn against the same counters.
        StopAllCoroutines();
        // Removing Radar Reference of each Enemy
        foreach (Enemy g in GameObject.FindObjectsOfType<Enemy>())
        {
            // The radar entry is dropped before its object is destroyed.
            Radar.Instance.RemoveRadarObject(g.gameObject);

            Destroy(g.gameObject);
        }
        //Destroying each Tile Area Explosion
        foreach (TileAreaExplosion e in GameObject.FindObjectsOfType<TileAreaExplosion>())
        {
            Destroy(e.gameObject);
        }

        //Removing Radar each Extra Health 
        foreach (ExtraHealth s in GameObject.FindObjectsOfType<ExtraHealth>())
        {
            Radar.Instance.RemoveRadarObject(s.gameObject);

            Destroy(s.gameObject);
        }

        //Add Level Complete Sound
        if (currentWaveNumber > 0 && restartedInt == 0)
        {
            // currentWaveNumber is 0 only on the first call from Start. The sound therefore plays
            // on every later call that moves on, skips included, but not on a restart.
            AudioManager.Instance.PlaySound2D("Level Complete", 1);
        }
        // Example: on wave 3, NextWave(0) gives 3 - 0 + 1 = 4, and NextWave(1) gives 3 - 1 + 1 =
        // 3.
        currentWaveNumber = currentWaveNumber - restartedInt + 1;
        enemiesPresents = 0;

        // Past the last wave no coroutine starts; OnEnemyDeath reads this state as the level being
        // complete.
        if (currentWaveNumber - 1 < waves.Length)
        {
            //Initialize a wave and changing the next if needed according to the time,messages,etc
            currentWave = waves[currentWaveNumber - 1];

            if (OnNewWave != null)
            {
                OnNewWave(currentWaveNumber);
            }
            enemiesRemainingToSpawn = currentWave.enemyCount;
            enemiesRemainingAlive = enemiesRemainingToSpawn;
            // The player goes back to the start before spawning resumes.
            ResetPlayerPosition();
            // Each coroutine waits its first delay before its loop tests the stop conditions.
            StartCoroutine(SpawnEnemy());
            // Toxic areas spawn only in scene 1 and in scenes that match none of the four flags.
            if (!isScene3 && !isScene4 && !isScene2)
            {
                //Removing explosive tile from scene 2,3,4
                StartCoroutine(SpawnExplosiveTile());
            }

            StartCoroutine(SpawnHealth());

        }
    }

    // Skipping Wave
    public void SkipWave()
    {
        // Moves on without the level-end checks of OnEnemyDeath, so skipping past the last wave
        // leaves the spawner idle and raises no OnNextLevel.
        StopAllCoroutines();
        NextWave(0);
    }

    /// <summary>
    /// Spawns the wave's enemies one per timeBetweenSpawnsEnemies interval, after a first wait of
    /// timeBetweenSpawns; each enemy is first announced by flashing its tile red for spawnDelay
    /// seconds.
    /// </summary>
    IEnumerator SpawnEnemy()
    {
        yield return new WaitForSeconds(currentWave.timeBetweenSpawns);
        while (enemiesRemainingToSpawn > 0 && !isPlayerDeath)
        {
            // At most maxEnemiesPresents enemies are alive. When the cap is reached the loop still
            // waits timeBetweenSpawnsEnemies and then tests again.
            if (enemiesPresents < maxEnemiesPresents)
            {
                // The counters change when a tile is chosen, before the flash, so the cap already
                // counts the flashing enemy, and the other coroutines can stop before it appears.
                enemiesRemainingToSpawn--;
                enemiesPresents++;
                //Initialize the spawn the enemy
                Transform spawnTile = map.GetRandomOpenTile();
                //Check to spawn needed enemy in case of the player are camping in a scene.
                if (isCamping && !isScene4 && !isScene3)
                {
                    // Camping replaces the random tile with the tile under the player, except in
                    // scenes 3 and 4.
                    spawnTile = map.GetTileFromPosition(playerT.position);
                }

                // Flash and spawn the Enemy in the Tile  chosen
                Material tileMat = spawnTile.GetComponent<Renderer>().material;
                // The tile's colour is saved so it can be restored after the flash.
                Color initialColor = tileMat.color;
                Color flashColor = Color.red;
                float spawnTimer = 0;

                // PingPong moves the blend from 0 to 1 and back. With tileFlashSpeed 4, spawnTimer
                // 0.3 gives 1.2, which bounces back to 0.8, so the tile is 80% red; one
                // red-and-back cycle takes 0.5 seconds.
                while (spawnTimer < currentWave.spawnDelay)
                {
                    //Flashing the tile 
                    tileMat.color = Color.Lerp(initialColor, flashColor, Mathf.PingPong(spawnTimer * currentWave.tileFlashSpeed, 1));
                    spawnTimer += Time.deltaTime;
                    yield return null;
                }
                tileMat.color = initialColor;
                //Spawn the enemy in the chosen tile
                spawnedEnemy = Instantiate(currentWave.enemy, spawnTile.position + Vector3.up * 0, Quaternion.identity);
                // This subscription is what lets each enemy's death count toward ending the wave.
                spawnedEnemy.OnDeath += OnEnemyDeath;
                // Stats come from the current wave, so the same prefab can grow harder from wave
                // to wave.
                spawnedEnemy.SetCharacteristics(currentWave.moveSpeed, currentWave.hitsToKillPlayer, currentWave.enemyHealth, currentWave.enemyMaterial, currentWave.bloodColor);
            }
            // The wait runs even when the cap blocked a spawn, so the cap is tested again once per
            // interval.
            yield return new WaitForSeconds(currentWave.timeBetweenSpawnsEnemies);

        }

    }


    /// <summary>
    /// Places a toxic area on a random open tile every timeBetweenExplosiveTiles seconds while the
    /// wave still has enemies to spawn, each one after a one-second white and black flash.
    /// </summary>
    IEnumerator SpawnExplosiveTile()
    {


        yield return new WaitForSeconds(currentWave.timeBetweenExplosiveTiles);
        while (enemiesRemainingToSpawn > 0 && !isPlayerDeath)
        {
            //Spawning a TOXIC Area
            float spawnDelay = 1;
            // With a one-second delay and speed 4, the tile goes through two full
            // white-black-white cycles.
            float tileFlashSpeed = 4;

            Transform spawnTile = map.GetRandomOpenTile();

            Material tileMat = spawnTile.GetComponent<Renderer>().material;
            Color initialColour = Color.white;
            Color flashColour = Color.black;
            float spawnTimer = 0;

            while (spawnTimer < spawnDelay)
            {

                tileMat.color = Color.Lerp(initialColour, flashColour, Mathf.PingPong(spawnTimer * tileFlashSpeed, 1));
                // The flash lasts spawnDelay seconds of game time, whatever the frame rate.
                spawnTimer += Time.deltaTime;
                yield return null;
            }

            // The tile ends white, not in its earlier colour.
            tileMat.color = Color.white;

            if (!isScene3)
            {
                // Placed 0.01 above the tile and turned 90 degrees about the x axis.
                Instantiate(tileAreaExplosion, spawnTile.position + Vector3.up * .01f, Quaternion.Euler(Vector3.right * 90));
            }
            else
            {
                GameObject explosionTileArea = Instantiate(tileAreaExplosion, spawnTile.position, Quaternion.identity);
                explosionTileArea.transform.localScale = new Vector3(2f, .3f, 4);
                explosionTileArea.transform.position = explosionTileArea.transform.position + Vector3.back;
            }


            // timeBetweenExplosiveTiles is an int limited to 0 to 10 seconds in the Inspector.
            yield return new WaitForSeconds(currentWave.timeBetweenExplosiveTiles);

        }

    }

    /// <summary>
    /// Drops an extra health pickup 1.5 units above a random open tile every timeBetweenExtraHealth
    /// seconds while enemies remain to spawn.
    /// </summary>
    IEnumerator SpawnHealth()
    {


        yield return new WaitForSeconds(currentWave.timeBetweenExtraHealth);

        while (enemiesRemainingToSpawn > 0 && !isPlayerDeath)
        {

            GameObject tempExtraHealthGameObject = Instantiate(extraHealth, map.GetRandomOpenTile().position + Vector3.up * (1.5f), Quaternion.identity);

            // Setting  the color of the extra health and the look similarl  to the player material
            tempExtraHealthGameObject.GetComponent<ExtraHealth>().SetCharacteristics(playerEntity.gameObject.transform.GetChild(0).gameObject.GetComponent<Renderer>().material);
            yield return new WaitForSeconds(currentWave.timeBetweenExtraHealth);

        }
    }

    // Score management and analythics events from scene 1 and 2 and 4
    private void OnDestroy()
    {
        // Nothing is logged when no enemy was killed.
        if (enemiesKilled > 0)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("enemiesKilledEvent", "enemiesKilled", enemiesKilled);
        }

    }

    /// <summary>
    /// Stops all three coroutines at once; the flag also holds back camping checks until
    /// restartWave clears it.
    /// </summary>
    void OnPlayerDeath()
    {
        StopAllCoroutines();
        isPlayerDeath = true;
    }

    void OnEnemyDeath()
    {
        enemiesRemainingAlive--;
        enemiesPresents--;
        enemiesKilled++;

        // NextWave runs first, and the checks below look at the new number. Example: with 3 waves,
        // clearing wave 3 makes currentWaveNumber 4, and 4 - 1 == 3 selects the branch of the
        // active scene.
        if (enemiesRemainingAlive == 0)
        {
            NextWave(0);

            //Finishing the scene 
            if (currentWaveNumber - 1 == waves.Length && isScene1)
            {

                //Activating offset graphic from load to next level
                if (OnNextLevel != null)
                {
                    OnNextLevel("Level4");

                }
                // Marks this level as cleared in SaveAndLoadManager.
                SaveAndLoadManager.Instance.Level1 = true;
                //Analytics event
                Firebase.Analytics.FirebaseAnalytics.LogEvent("level3CompletedEvent", "level3Completed", 1);


            }
            else if (currentWaveNumber - 1 == waves.Length && isScene2)
            {
                //Activating offset graphic from load to next level

                if (OnNextLevel != null)
                {
                    OnNextLevel("Level1");

                }
                SaveAndLoadManager.Instance.Level2 = true;
                //Analytics event
                Firebase.Analytics.FirebaseAnalytics.LogEvent("level2CompletedEvent", "level2Completed", 1);


            }
            else if (currentWaveNumber - 1 == waves.Length && isScene3)
            {
                SaveAndLoadManager.Instance.Level3 = true;
                Firebase.Analytics.FirebaseAnalytics.LogEvent("level1CompletedEvent", "level1Completed", 1);

                if (PlayerPrefs.GetInt("tutorial1completed", 0) == 1)
                {
                    //Activating offset graphic from load to next level

                    if (OnNextLevel != null)
                    {
                        OnNextLevel("Level2");

                    }
                }
                else
                {
                    //Activating offset graphic from load to next level
                    if (OnNextLevel != null)
                    {
                        OnNextLevel("Level2");

                    }
                }

            }
            else if (currentWaveNumber - 1 == waves.Length && isScene4)
            {

                //Activating offset graphic from load to next level
                if (OnNextLevel != null)
                {
                    OnNextLevel("Level6");

                }
                SaveAndLoadManager.Instance.Level4 = true;


                Firebase.Analytics.FirebaseAnalytics.LogEvent("level4CompletedEvent", "level4Completed", 1);
            }

        }
    }

    void ResetPlayerPosition()
    {
        // Each wave starts with the player at (0, 0.1, 0); in scene 3 the player is also turned to
        // a yaw of 90 degrees.
        playerT.position = Vector3.up * (0.1f);
        if (isScene3){
            playerT.rotation = Quaternion.Euler(0,90,0);
        }
    }
    /// <summary>
    /// Replays the current wave after a player death. It resumes time, stores the wave's 0-based
    /// index under "lastWaveActive", logs an analytics event for waves 1 to 5 of the active scene
    /// and then rebuilds the wave.
    /// </summary>
    public void restartWave()
    {
        //Set the time to normal
        Time.timeScale = 1f;
        PlayerPrefs.SetInt("lastWaveActive", currentWaveNumber - 1);
        PlayerPrefs.Save();

        // Restart wave
        if (isScene1)
        {
            // Wave numbers outside 1 to 5 log no event.
            switch (currentWaveNumber)
            {
                case 1:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart31Event", "restart31", 1);
                    break;

                case 2:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart32Event", "restart32", 1);
                    break;
                case 3:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart33Event", "restart33", 1);
                    break;
                case 4:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart34Event", "restart34", 1);
                    break;
                case 5:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart35Event", "restart35", 1);
                    break;
            }
        }
        if (isScene2)
        {
            switch (currentWaveNumber)
            {
                case 1:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart21Event", "restart21", 1);
                    break;

                case 2:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart22Event", "restart22", 1);
                    break;
                case 3:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart23Event", "restart23", 1);
                    break;
                case 4:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart24Event", "restart24", 1);
                    break;
                case 5:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart25Event", "restart25", 1);
                    break;
            }
        }
        if (isScene3){
            switch (currentWaveNumber)
            {
                case 1:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart11Event", "restart11", 1);
                    break;

                case 2:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart12Event", "restart12", 1);
                    break;
                case 3:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart13Event", "restart13", 1);
                    break;
                case 4:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart14Event", "restart14", 1);
                    break;
                case 5:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart15Event", "restart15", 1);
                    break;
            }
        }
        if (isScene4)
        {
            switch (currentWaveNumber)
            {
                case 1:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart41Event", "restart41", 1);
                    break;

                case 2:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart42Event", "restart42", 1);
                    break;
                case 3:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart43Event", "restart43", 1);
                    break;
                case 4:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart44Event", "restart44", 1);
                    break;
                case 5:
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("restart45Event", "restart45", 1);
                    break;
            }
        }
        // NextWave(1) keeps the wave number and plays no completion sound.
        NextWave(1);
        if (OnWaveRestarted != null)
        {
            OnWaveRestarted();
        }
        // Cleared after NextWave: the new coroutines are already waiting on their first delay and
        // test isPlayerDeath only after it, so they see false.
        isPlayerDeath = false;

        // Resumes the active music source.
        AudioManager.Instance.musicSources[AudioManager.Instance.activeMusicSourceIndex].UnPause();

    }

    //Custom class for waves
    [System.Serializable]
    public class Wave
    {
        /// <summary>
        /// Inspector data for one wave; the times are in seconds.
        /// </summary>
        [Header("Spawn Characteristics")]
        public bool infinite;
        public int enemyCount;
        /// <summary>
        /// Wait before the first enemy of the wave.
        /// </summary>
        public float timeBetweenSpawns;
        /// <summary>
        /// Wait between spawn attempts, including attempts blocked by the cap.
        /// </summary>
        public float timeBetweenSpawnsEnemies;
        public Enemy enemy;
        public Material enemyMaterial;

        [Header("Enemies Characteristics")]
        public float moveSpeed;
        public int hitsToKillPlayer;
        public float enemyHealth;
        public Color bloodColor;

        [Header("Adds")]
        [Range(0, 10)]
        public int timeBetweenExplosiveTiles;

        [Range(0, 10000)]
        public int timeBetweenExtraHealth;
        /// <summary>
        /// Seconds a tile flashes before its enemy appears.
        /// </summary>
        public float spawnDelay = 1;
        /// <summary>
        /// Multiplies the flash timer; a higher value flashes faster.
        /// </summary>
        public int tileFlashSpeed = 4;
    }
}
