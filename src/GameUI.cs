/*
 * Drives the in-level HUD: score, enemies left, wave and level banners, an optional FPS readout,
 * the game-over fade and the loading screen for scene changes. Awake turns the active scene name
 * into per-level flags and subscribes to whichever wave spawner the scene holds, and Start then
 * hooks the player's death and the static enemy-death event. Each new wave resets the enemy
 * counter from the spawner's wave table and each enemy death lowers it, while Update redraws the
 * counter and the score every frame. A game over fades the screen and shows the final score after
 * a delay, and a wave restart reverses that. Level changes and the return to the menu share one
 * coroutine that shows the async load progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Shown by helperLoadingLevel; asyncLoadingLevel writes the percentage into the text and the
    /// progress into the bar's x scale.
    /// </summary>
    [Header("Loading Menu UI")]
    public GameObject loadingLevelUI;
    public Text loadingLevelText;
    public GameObject progressBar;

    [Header("UI Objects")]
    public GameObject allUI;
    public GameObject gameUI;
    public GameObject optionsMenuUI;
    public Image fadePlane;
    public GameObject gameOverUI;
    public GameObject crosshair;
    public RectTransform newWaveBanner;
    public RectTransform newLevelBanner;

    [Header("UI Text")]
    public Text newWaveTitle;
    public Text newWaveEnemyCount;
    public Text scoreUI;
    public Text enemiesRemainingUI;
    public Text gameOverScoreUI;
    public Text levelNumberText;

    /// <summary>
    /// Serves both as the fade duration and as the Invoke delay in OnGameOver, so the game-over
    /// panel appears about when the fade ends.
    /// </summary>
    [Header("Seconds to show Game Over UI")]
    [Range(0, 10)]
    [SerializeField]
    private int secondsToShowGameOverUI = 3;

    /// <summary>
    /// Fade stops once its percent reaches this value. At 1 the plane gets the full target colour
    /// and at 0.5 it stops about halfway. Percent is checked before each step, so it can pass the
    /// value by one frame's step.
    /// </summary>
    [Range(0, 1)]
    public float fadePercent = 1;
    /// <summary>
    /// Each is set in Awake only if that spawner type exists in the scene. OnNewWave and
    /// RestartWave use spawnerLittlePlanet on Level5 and Level6 and spawner in every other scene,
    /// so each level needs the matching type.
    /// </summary>
    private Spawner spawner;
    private SpawnerLittlePlanet spawnerLittlePlanet;
    /// <summary>
    /// Set from the wave's enemyCount on each new wave and lowered by one on each enemy death, with
    /// no floor at zero.
    /// </summary>
    int enemiesRemaining;
    /// <summary>
    /// Set once in Awake from the scene name. At most one flag is true, and all are false in a
    /// scene not named Level1 to Level6.
    /// </summary>
    private bool isScene1;
    private bool isScene2;
    private bool isScene3;
    private bool isScene4;
    private bool isScene5;
    private bool isScene6;
    public Text FPS;
    private bool framesPerSecond;
    /// <summary>
    /// deltaTime holds a moving average of frame time, not the last frame's time. fps is recomputed
    /// from it only when Time.time passes nextFrameTime, which limits how often the number changes.
    /// </summary>
    private float deltaTime;
    private float nextFrameTime;
    private float fps;

    void Awake()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        isScene1 = sceneName.Equals("Level1");
        isScene2 = sceneName.Equals("Level2");
        isScene3 = sceneName.Equals("Level3");
        isScene4 = sceneName.Equals("Level4");
        isScene5 = sceneName.Equals("Level5");
        isScene6 = sceneName.Equals("Level6");

        // Only Level4 switches the crosshair on here, and every other scene leaves it as the scene
        // set it.
        if (isScene4)
        {
            crosshair.SetActive(true);
        }
        // The null check lets scenes without this spawner type skip the subscription. Both spawner
        // types raise the same three events, so one set of handlers serves either, and both blocks
        // run if both types exist.
        if (FindObjectOfType<Spawner>() != null)
        {
            spawner = FindObjectOfType<Spawner>();
            spawner.OnNewWave += OnNewWave;
            spawner.OnNextLevel += OnNextLevel;
            spawner.OnWaveRestarted += OnWaveRestarted;
        }
        if (FindObjectOfType<SpawnerLittlePlanet>() != null)
        {
            spawnerLittlePlanet = FindObjectOfType<SpawnerLittlePlanet>();
            spawnerLittlePlanet.OnNewWave += OnNewWave;
            spawnerLittlePlanet.OnNextLevel += OnNextLevel;
            spawnerLittlePlanet.OnWaveRestarted += OnWaveRestarted;
        }
    }

    private void OnWaveRestarted()
    {
        gameUI.SetActive(true);
        gameOverUI.SetActive(false);
        scoreUI.gameObject.SetActive(true);
        // Re-subscribes because OnGameOver unsubscribed. Removing first keeps a restart without a
        // prior game over from counting each death twice.
        Enemy.OnDeathStatic -= EnemiesRemaining;
        Enemy.OnDeathStatic += EnemiesRemaining;
        fadePlane.color = Color.clear;
    }

    // Use this for initialization
    void Start()
    {
        allUI.SetActive(true);

        Player.Instance.OnDeath += OnGameOver;
        // Paired with the removals in OnGameOver, OnWaveRestarted and OnDestroy.
        Enemy.OnDeathStatic += EnemiesRemaining;
        // The PlayerPrefs key "fps" holds 0 for off and any other value for on, and a missing key
        // counts as off.
        framesPerSecond = PlayerPrefs.GetInt("fps", 0) == 0 ? false : true;
    }

    /// <summary>
    /// Changes the readout for this scene only. It does not write the "fps" key that Start reads.
    /// </summary>
    public void enableFPS(bool value)
    {
        if (value)
        {
            framesPerSecond = true;
        }
        else
        {
            framesPerSecond = false;
        }
    }
    void Update()
    {
        if (framesPerSecond)
        {
            // Moves the average 10% of the way toward the latest frame time. Example: an average
            // of 0.020 s and a 0.030 s frame give 0.020 + 0.1 × 0.010 = 0.021 s.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

            if (Time.time > nextFrameTime)
            {
                nextFrameTime = Time.time + 0.25f;
                // Runs at most every 0.25 s. An average of 0.021 s gives 1 / 0.021 ≈ 47.6, which
                // N0 shows as "48". The zero check covers an average that is still zero because no
                // nonzero frame time has come in yet.
                fps = deltaTime == 0 ? 0 : 1f / deltaTime;
            }
            FPS.text = fps.ToString("N0");
        }
        else
        {
            FPS.text = string.Empty;
        }
        // D7 pads to seven digits, so a score of 1234 shows as "0001234".
        scoreUI.text = ScoreKeeper.Score.ToString("D7");
        enemiesRemainingUI.text = string.Empty + enemiesRemaining;
    }

    void EnemiesRemaining()
    {
        enemiesRemaining--;
    }

    void OnDestroy()
    {
        // The static event would otherwise keep this HUD after its scene is gone.
        Enemy.OnDeathStatic -= EnemiesRemaining;
    }

    /// <summary>
    /// Sets the title with the level's wave total (3 on Level2 and Level3, 4 on Level1 and Level4,
    /// 5 on Level5 and Level6), leaving it unchanged in any other scene, and then sets the enemy
    /// count and starts the banners. waveNumber counts from 1, so wave 2 reads waves[1].
    /// </summary>
    void OnNewWave(int waveNumber)
    {
        if (isScene3)
        {
            newWaveTitle.text = "- Wave " + waveNumber + " / 3 -";
        }
        if (isScene2)
        {
            newWaveTitle.text = "- Wave " + waveNumber + " / 3 -";
        }
        if (isScene1)
        {
            newWaveTitle.text = "- Wave " + waveNumber + " / 4 -";
        }
        if (isScene4)
        {
            newWaveTitle.text = "- Wave " + waveNumber + " / 4 -";
        }
        if (isScene6)
        {
            newWaveTitle.text = "- Wave " + waveNumber + " / 5 -";
        }
        if (isScene5)
        {
            newWaveTitle.text = "- Wave " + waveNumber + " / 5 -";
        }
        if(isScene5 || isScene6)
        {
            // An infinite wave shows "Infinite" on the banner, yet the counter is still set from
            // enemyCount.
            string enemyCountString = spawnerLittlePlanet.waves[waveNumber - 1].infinite ? "Infinite" : spawnerLittlePlanet.waves[waveNumber - 1].enemyCount + "";
            newWaveEnemyCount.text = "Enemies: " + enemyCountString;
            enemiesRemaining = (spawnerLittlePlanet.waves[waveNumber - 1].enemyCount);
        }
        else
        {
            string enemyCountString = spawner.waves[waveNumber - 1].infinite ? "Infinite" : spawner.waves[waveNumber - 1].enemyCount + "";
            newWaveEnemyCount.text = "Enemies: " + enemyCountString;
            enemiesRemaining = (spawner.waves[waveNumber - 1].enemyCount);
        }
        animateNewWaveBanner();
        animateNewLevelBanner(waveNumber);
    }
    void OnNextLevel(string s)
    {
        // Both "Game UI" and its child "Pads" must exist under this object, since a missed lookup
        // leaves null for the next call.
        transform.FindChild("Game UI").FindChild("Pads").gameObject.SetActive(false);
        helperLoadingLevel(s);

    }
    void animateNewWaveBanner()
    {
        // Stopping first restarts the banner from the bottom if a new wave begins while it is
        // still moving. Stopping by name works here only because the coroutine is also started by
        // name.
        StopCoroutine("AnimateNewWaveBanner");
        StartCoroutine("AnimateNewWaveBanner");
    }

    /// <summary>
    /// Shows the level banner only on wave 1, and only when the PlayerPrefs key "lastWaveActive" is
    /// 0 or absent. The number shown is set per scene and does not always match the scene name:
    /// Level1 shows 3, Level3 shows 1, Level5 shows 6 and Level6 shows 5.
    /// </summary>
    void animateNewLevelBanner(int waveNumber)
    {
        if (waveNumber == 1 && PlayerPrefs.GetInt("lastWaveActive", 0) == 0 && isScene1)
        {
            StartCoroutine(AnimateNewLevelBanner(3));
        }
        else if(waveNumber == 1 && PlayerPrefs.GetInt("lastWaveActive", 0) == 0 && isScene2)
        {
            StartCoroutine(AnimateNewLevelBanner(2));
        }
        else if (waveNumber == 1 && PlayerPrefs.GetInt("lastWaveActive", 0) == 0 && isScene3)
        {
            StartCoroutine(AnimateNewLevelBanner(1));
        }
        else if (waveNumber == 1 && PlayerPrefs.GetInt("lastWaveActive", 0) == 0 && isScene4)
        {
            StartCoroutine(AnimateNewLevelBanner(4));
        }
        else if (waveNumber == 1 && PlayerPrefs.GetInt("lastWaveActive", 0) == 0 && isScene5)
        {
            StartCoroutine(AnimateNewLevelBanner(6));
        }
        else if (waveNumber == 1 && PlayerPrefs.GetInt("lastWaveActive", 0) == 0 && isScene6)
        {
            StartCoroutine(AnimateNewLevelBanner(5));
        }

    }

    void OnGameOver()
    {
        gameUI.SetActive(false);
        // The fade and the Invoke share one duration, so the panel appears as the screen reaches
        // 90% black.
        StartCoroutine(Fade(Color.clear, new Color(0, 0, 0, .9f), secondsToShowGameOverUI));
        Invoke("WaitForShowGameOver", secondsToShowGameOverUI);
        // Once unsubscribed, deaths after the game over leave the counter alone until
        // OnWaveRestarted subscribes again.
        Enemy.OnDeathStatic -= EnemiesRemaining;
    }

    void WaitForShowGameOver()
    {
        // Copies the HUD text, so the panel shows the same zero-padded score, and then hides the
        // HUD score.
        gameOverScoreUI.text = scoreUI.text;
        scoreUI.gameObject.SetActive(false);
        gameOverUI.SetActive(true);
    }

    /// <summary>
    /// Slides the banner from y = -170 up to 0, holds it there and slides it back, ending once
    /// animatePercent drops below zero. endDelayTime counts from the start, so with speed 3 and a
    /// delay of 1.5 the banner rises for about 0.33 s, then starts back about 1.83 s after it began
    /// rising.
    /// </summary>
    IEnumerator AnimateNewWaveBanner()
    {
        float delayTime = 1.5f;
        float speed = 3f;
        float animatePercent = 0f;
        int dir = 1;


        float endDelayTime = Time.time + 1 / speed + delayTime;

        while (animatePercent >= 0)
        {
            // The step scales with frame time, so at 60 fps each frame adds about 3 / 60 = 0.05.
            animatePercent += Time.deltaTime * speed * dir;
            if (animatePercent >= 1)
            {
                animatePercent = 1;
                if (Time.time > endDelayTime)
                {
                    dir = -1;
                }
            }

            newWaveBanner.anchoredPosition = Vector2.up * Mathf.Lerp(-170, 0, animatePercent);
            yield return null;
        }
    }
    /// <summary>
    /// Same motion and timing as the wave banner, but starting from y = -340 and first writing the
    /// level number into the text.
    /// </summary>
    IEnumerator AnimateNewLevelBanner(int level)
    {
        float delayTime = 1.5f;
        float speed = 3f;
        float animatePercent = 0f;
        int dir = 1;

        levelNumberText.text = "Level: " + level;

        float endDelayTime = Time.time + 1 / speed + delayTime;

        while (animatePercent >= 0)
        {
            animatePercent += Time.deltaTime * speed * dir;
            if (animatePercent >= 1)
            {
                animatePercent = 1;
                if (Time.time > endDelayTime)
                {
                    dir = -1;
                }
            }

            newLevelBanner.anchoredPosition = Vector2.up * Mathf.Lerp(-340, 0, animatePercent);
            yield return null;
        }
    }
    IEnumerator Fade(Color from, Color to, float time)
    {
        // percent reaches 1 after time seconds. With a time of 0 the speed is infinite, and the
        // fade finishes on its first frame because Color.Lerp clamps.
        float speed = 1 / time;
        float percent = 0;


        while (percent < fadePercent)
        {
            percent += Time.deltaTime * speed;
            fadePlane.color = Color.Lerp(from, to, percent);
            yield return null;
        }
    }

    public void ReturnToMainMenu()
    {
        // Time.timeScale is global and carries into the next scene, so it is set back to 1 before
        // loading.
        Time.timeScale = 1;
        AudioManager.Instance.PlaySound2D("InterfaceOff", 1f);
        helperLoadingLevel("Menu");
    }

    private void helperLoadingLevel(string value)
    {
        loadingLevelUI.SetActive(true);
        // The coroutine runs on this object, so it stops when the new scene replaces this one.
        StartCoroutine(asyncLoadingLevel(value));
    }

    IEnumerator asyncLoadingLevel(string level)
    {
        loadingLevelText.text = "Loading: 0 %";
        AsyncOperation ao = SceneManager.LoadSceneAsync(level);
        // ao.progress stays at 0.9 or below while the loop runs, because it reaches 1 only as
        // loading finishes. Dividing by 0.9 for the menu lets the bar reach 100%, while dividing
        // by 1.2 for other scenes tops it at 0.9 / 1.2 = 75%.
        float denominator;
        if (level.Equals("Menu"))
        {
            denominator = 0.9f;
        }
        else
        {
            denominator = 1.2f;
        }
        while (!ao.isDone)
        {
            float progress = ao.progress / denominator;
            // The cast truncates, so 0.45 / 0.9 = 0.5 shows "Loading: 50 %".
            loadingLevelText.text = "Loading: " + (int)(progress * 100) + " %";
            // Only the x scale follows progress. The two-argument Vector3 constructor sets z to
            // zero.
            progressBar.transform.localScale = new Vector3(progress, progressBar.transform.localScale.y);
            yield return null;
        }
    }

    public void ShowOptionsMenu()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1f);
        optionsMenuUI.SetActive(true);
    }

    public void TurnOffOptionsMenu()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOff", 1f);
        optionsMenuUI.SetActive(false);
    }

    public void RestartWave()
    {
        // Same split as OnNewWave: Level5 and Level6 restart through SpawnerLittlePlanet, and
        // every other scene restarts through Spawner.
        if (!isScene5 && !isScene6)
        {
            AudioManager.Instance.PlaySound2D("InterfaceOn", 1f);
            FindObjectOfType<Spawner>().restartWave();
        }
        else
        {
            AudioManager.Instance.PlaySound2D("InterfaceOn", 1f);
            FindObjectOfType<SpawnerLittlePlanet>().restartWave();
        }
    }
}
