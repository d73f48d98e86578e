/*
 * Drives the main menu. On Start it reads the play counters and the FPS and vibration settings
 * from PlayerPrefs, and copies level-unlock flags and per-level scores from SaveAndLoadManager. It
 * then uses those flags to decide which level buttons, lock images and unlock offers are shown.
 * Button handlers switch between the main, options and play panels, spend diamonds to unlock
 * levels, and start levels after raising a saved play counter and logging it to Firebase
 * Analytics. Update draws an optional smoothed FPS readout and keeps the diamond count current
 * while the play panel is open.
 */
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public GameObject mainMenuHolder;
    public GameObject optionsMenuHolder;
    public GameObject playMenuHolder;
    /// <summary>
    /// Indexed by level slot, parallel to levelButtons and unlockContainers; the lock logic here
    /// uses slots 1 to 5 only, so slot 0 stays as the scene set it.
    /// </summary>
    public GameObject[] lockImages;
    public GameObject[] unlockContainers;
    public GameObject loadingLevelUI;
    public Text      loadingLevelText;
    public GameObject progressBar;
    public Text      FPS;
    public Button[]  levelButtons;
    /// <summary>
    /// Needs at least six entries; Start fills slots 0 to 5 from ScoreLevel1 to ScoreLevel6 in that
    /// order.
    /// </summary>
    public Text[]    scoreText;
    public Text      diamondsText;
    private bool     framesPerSecond;
    /// <summary>
    /// Smoothed frame time in seconds, not the raw Time.deltaTime; Update eases it toward each new
    /// frame's value.
    /// </summary>
    private float    deltaTime;
    private float    nextFrameTime;
    private float    fps;
    /// <summary>
    /// Local copies of the saved play counters; each starting Level method increments one of them
    /// and writes it back under the same key.
    /// </summary>
    private int      level1Played;
    private int      level2Played;
    private int      level3Played;
    private int      level4Played;
    private int      level5Played;
    private int      level6Played;
    /// <summary>
    /// Copies of SaveAndLoadManager unlock flags taken once in Start; the UnlockLevel methods write
    /// SaveAndLoadManager and the UI directly and do not update these fields.
    /// </summary>
    private bool     level1Completed;
    private bool     level2Completed;
    private bool     level3Completed;
    private bool     level4Completed;
    private bool     level5Completed;

    private void Start()
    {
        level1Played    = PlayerPrefs.GetInt("level1Played", 0);
        level2Played    = PlayerPrefs.GetInt("level2Played", 0);
        level3Played    = PlayerPrefs.GetInt("level3Played", 0);
        level4Played    = PlayerPrefs.GetInt("level4Played", 0);
        level5Played    = PlayerPrefs.GetInt("level5Played", 0);
        level6Played    = PlayerPrefs.GetInt("level6Played", 0);
        // Any stored value other than 0 turns the FPS readout on; a missing key counts as off.
        framesPerSecond = PlayerPrefs.GetInt("fps", 0) == 0 ? false : true;

        // Slots map to properties by position, not by name: slot 1 reads Level3, slot 2 Level2,
        // slot 3 Level1, slot 4 Level4, slot 5 Level6. The UnlockLevel methods set these same
        // properties, so a purchase shows up here on the next Start.
        level1Completed = SaveAndLoadManager.Instance.Level3;
        level2Completed = SaveAndLoadManager.Instance.Level2;
        level3Completed = SaveAndLoadManager.Instance.Level1;
        level4Completed = SaveAndLoadManager.Instance.Level4;
        level5Completed = SaveAndLoadManager.Instance.Level6;

        // Both calls read the completion flags set just above, so they must come after them.
        ButtonsAndLocks();
        EnableUnlockLevels();

        // A missing key defaults to 1, so vibration is on for a fresh install; only exactly 1
        // enables it.
        int vibration = PlayerPrefs.GetInt("vibration", 1);
        Vibration.vibrationState = vibration == 1 ? true : false;

        scoreText[0].text = "Score: " + SaveAndLoadManager.Instance.ScoreLevel1.ToString();
        scoreText[1].text = "Score: " + SaveAndLoadManager.Instance.ScoreLevel2.ToString();
        scoreText[2].text = "Score: " + SaveAndLoadManager.Instance.ScoreLevel3.ToString();
        scoreText[3].text = "Score: " + SaveAndLoadManager.Instance.ScoreLevel4.ToString();
        scoreText[4].text = "Score: " + SaveAndLoadManager.Instance.ScoreLevel5.ToString();
        scoreText[5].text = "Score: " + SaveAndLoadManager.Instance.ScoreLevel6.ToString();
    }

    /// <summary>
    /// Each true flag opens the following slot: level1Completed opens slot 1, up to level5Completed
    /// opening slot 5. A false flag leaves its slot as the scene set it, because nothing here locks
    /// a button again.
    /// </summary>
    public void ButtonsAndLocks()
    {
        if (level1Completed == true)
        {
            levelButtons[1].interactable = true;
            lockImages[1].SetActive(false);
        }
        if (level2Completed == true)
        {
            levelButtons[2].interactable = true;
            lockImages[2].SetActive(false);
        }
        if (level3Completed == true)
        {
            levelButtons[3].interactable = true;
            lockImages[3].SetActive(false);
        }
        if (level4Completed == true)
        {
            levelButtons[4].interactable = true;
            lockImages[4].SetActive(false);
        }
        if (level5Completed == true)
        {
            levelButtons[5].interactable = true;
            lockImages[5].SetActive(false);
        }
    }

    /// <summary>
    /// Shows the unlock offer only for the first slot whose flag is still false, so levels can be
    /// bought strictly in order. For example, flags true, true, false show container 3 only. If all
    /// five flags are true, no container is shown.
    /// </summary>
    public void EnableUnlockLevels()
    {
        if (level1Completed == false)
        {
            unlockContainers[1].SetActive(true);
            return;
        }
        if (level2Completed == false)
        {
            unlockContainers[2].SetActive(true);
            return;
        }
        if (level3Completed == false)
        {
            unlockContainers[3].SetActive(true);
            return;
        }
        if (level4Completed == false)
        {
            unlockContainers[4].SetActive(true);
            return;
        }
        if (level5Completed == false)
        {
            unlockContainers[5].SetActive(true);
            return;
        }

    }

    public void enableFPS(bool value)
    {
        if (value == true)
        {
            framesPerSecond = true;
        }
        else
        {
            framesPerSecond = false;
        }
    }

    private void Update()
    {
        if (framesPerSecond == true)
        {
            // Exponential moving average with weight 0.1. For example, from 0.020 s a 0.030 s
            // frame moves it to 0.021 s, which damps single-frame spikes.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

            // The displayed number is recalculated only every 0.25 s, although the text is
            // rewritten every frame.
            if (Time.time > nextFrameTime)
            {
                nextFrameTime = Time.time + 0.25f;
                // Avoids dividing by zero before any frame has been sampled. For example, a
                // smoothed 0.02 s gives 50, which N0 shows as a whole number.
                fps = (deltaTime == 0) ? 0 : 1.0f / deltaTime;
            }
            FPS.text = fps.ToString("N0");
        }
        else
        {
            FPS.text = string.Empty;
        }
        // The diamond count is polled every frame while the play panel is visible, instead of
        // being pushed on change.
        if (playMenuHolder.activeSelf)
        {
            diamondsText.text = SaveAndLoadManager.Instance.Diamonds.ToString();
        }
    }

    public void Play()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        mainMenuHolder.SetActive(false);
        playMenuHolder.SetActive(true);
    }

    public void Quit()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOff", 1);
        Application.Quit();
    }

    public void OptionsMenu()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        mainMenuHolder.SetActive(false);
        optionsMenuHolder.SetActive(true);
    }

    /// <summary>
    /// Hides both sub-panels, so this works as the way back from either options or play.
    /// </summary>
    public void MainMenu()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOff", 1);
        mainMenuHolder.SetActive(true);
        optionsMenuHolder.SetActive(false);
        playMenuHolder.SetActive(false);
    }

    /// <summary>
    /// The loading overlay is shown before the coroutine starts, so it is already up during the
    /// first frames of the load.
    /// </summary>
    private void HelperLoadingLevel(string level, int i)
    {
        loadingLevelUI.SetActive(true);
        StartCoroutine(AsyncLoadingLevel(level, i));
    }

    /// <summary>
    /// Polls the async load once per frame until Unity finishes and switches scenes.
    /// </summary>
    private IEnumerator AsyncLoadingLevel(string level, int i)
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync(level);
        while (!ao.isDone)
        {
            // For example, a reported progress of 0.6 becomes 0.5, shown as "Loading: 50 %" with
            // the bar at half width; a reported 0.9 gives 0.75.
            float progress = ao.progress / 1.2f;
            loadingLevelText.text = "Loading: " + (int)(progress * 100) + " %";
            progressBar.transform.localScale = new Vector3(progress, progressBar.transform.localScale.y);
            yield return null;
        }
    }

    ////Levels////
    public void Level1()
    {
        // Button methods and scene names are paired by these calls rather than by number: Level1
        // counts under level3Played and loads Level3, Level3 loads Level1, Level5 loads Level6 and
        // Level6 loads Level5.
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        level3Played++;
        PlayerPrefs.SetInt("level3Played", level3Played);
        PlayerPrefs.Save();
        // The event parameter is the new running total, not 1.
        FirebaseAnalytics.LogEvent("level3PlayedEvent", "level3Played", level3Played);

        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        // Every level start in this class resets lastWaveActive to 0 before the scene loads.
        PlayerPrefs.SetInt("lastWaveActive", 0);
        PlayerPrefs.Save();
        HelperLoadingLevel("Level3", 2);
    }

    public void Level2()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        level2Played++;
        PlayerPrefs.SetInt("level2Played", level2Played);
        PlayerPrefs.Save();
        FirebaseAnalytics.LogEvent("level2PlayedEvent", "level2Played", level2Played);

        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        PlayerPrefs.SetInt("lastWaveActive", 0);
        PlayerPrefs.Save();
        HelperLoadingLevel("Level2", 1);
    }

    public void Level3()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        level1Played++;
        PlayerPrefs.SetInt("level1Played", level1Played);
        PlayerPrefs.Save();
        FirebaseAnalytics.LogEvent("level1PlayedEvent", "level1Played", level1Played);

        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        PlayerPrefs.SetInt("lastWaveActive", 0);
        PlayerPrefs.Save();
        HelperLoadingLevel("Level1", 0);
    }

    public void Level4()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        level4Played++;
        PlayerPrefs.SetInt("level4Played", level4Played);
        PlayerPrefs.Save();
        FirebaseAnalytics.LogEvent("level4PlayedEvent", "level4Played", level4Played);

        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        PlayerPrefs.SetInt("lastWaveActive", 0);
        PlayerPrefs.Save();
        HelperLoadingLevel("Level4", 3);
    }

    public void Level5()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        level6Played++;
        PlayerPrefs.SetInt("level6Played", level6Played);
        PlayerPrefs.Save();
        FirebaseAnalytics.LogEvent("level6PlayedEvent", "level6Played", level6Played);

        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        PlayerPrefs.SetInt("lastWaveActive", 0);
        PlayerPrefs.Save();
        HelperLoadingLevel("Level6", 5);
    }

    public void Level6()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        level5Played++;
        PlayerPrefs.SetInt("level5Played", level5Played);
        PlayerPrefs.Save();
        FirebaseAnalytics.LogEvent("level5PlayedEvent", "level5Played", level5Played);

        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        PlayerPrefs.SetInt("lastWaveActive", 0);
        PlayerPrefs.Save();
        HelperLoadingLevel("Level5", 4);
    }

    public void Level7()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        PlayerPrefs.SetInt("lastWaveActive", 0);
        PlayerPrefs.Save();
        // Level7 to Level9 load synchronously, with no loading overlay and no play counter; Level8
        // and Level9 also play no click sound.
        SceneManager.LoadScene("Level7");
    }

    public void Level8()
    {
        PlayerPrefs.SetInt("lastWaveActive", 0);
        PlayerPrefs.Save();
        SceneManager.LoadScene("Level8");
    }

    public void Level9()
    {
        PlayerPrefs.SetInt("lastWaveActive", 0);
        PlayerPrefs.Save();
        SceneManager.LoadScene("Level9");
    }

    /////////////////////////////buttons Share and Rate Us/////////////////////////////

    public void RateUs()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        // Opens the app's store listing through the platform URL handler.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shooter4d");
    }

    public void ShareApp()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        // Goes through the Android Java bridge, so it needs an Android player. It builds a
        // plain-text ACTION_SEND intent that carries the store link as EXTRA_TEXT.
        AndroidJavaClass intentClass     = new AndroidJavaClass("android.content.Intent");
        AndroidJavaClass unity           = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject intentObject   = new AndroidJavaObject("android.content.Intent", new object[0]);

        intentObject.Call<AndroidJavaObject>("setAction", new object[] { intentClass.GetStatic<string>("ACTION_SEND") });
        intentObject.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.example.shooter4d" });
        intentObject.Call<AndroidJavaObject>("setType", new object[] { "text/plain" });

        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // Wrapping the intent in a chooser titled Share lets the user pick the target app; the
        // chooser is started from Unity's current activity.
        AndroidJavaObject jChooser        = intentClass.CallStatic<AndroidJavaObject>("createChooser", new object[] { intentObject, "Share" });
        currentActivity.Call("startActivity", new object[] { jChooser });
    }

    /// <summary>
    /// Only plays the click sound, as do ShowLeaderboards and SignIn.
    /// </summary>
    public void ShowAchievements()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
    }

    public void ShowLeaderboards()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
    }

    public void SignIn()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
    }

               //unlock level buttons
    public void UnlockLevel2()
    {
        // Costs 100 diamonds and sets SaveAndLoadManager.Level3, the flag Start reads as
        // level1Completed. Each later UnlockLevelN costs (N-1)*100. With too few diamonds nothing
        // happens, not even a sound.
        if (SaveAndLoadManager.Instance.Diamonds >= 100)
        {
            SaveAndLoadManager.Instance.Diamonds -= 100;
            SaveAndLoadManager.Instance.Level3    = true;
            levelButtons[1].interactable          = true;
            lockImages[1].SetActive(false);

            // Moving the offer to the next container keeps the one-offer-at-a-time rule that
            // EnableUnlockLevels sets up in Start.
            unlockContainers[1].SetActive(false);
            unlockContainers[2].SetActive(true);
            AudioManager.Instance.PlaySound2D("Level Complete", 1);
        }
    }

    public void UnlockLevel3()
    {
        if (SaveAndLoadManager.Instance.Diamonds >= 200)
        {
            SaveAndLoadManager.Instance.Diamonds -= 200;
            SaveAndLoadManager.Instance.Level2    = true;
            levelButtons[2].interactable          = true;
            lockImages[2].SetActive(false);

            unlockContainers[2].SetActive(false);
            unlockContainers[3].SetActive(true);
            AudioManager.Instance.PlaySound2D("Level Complete", 1);
        }
    }

    public void UnlockLevel4()
    {
        if (SaveAndLoadManager.Instance.Diamonds >= 300)
        {
            SaveAndLoadManager.Instance.Diamonds -= 300;
            SaveAndLoadManager.Instance.Level1    = true;
            levelButtons[3].interactable          = true;
            lockImages[3].SetActive(false);

            unlockContainers[3].SetActive(false);
            unlockContainers[4].SetActive(true);
            AudioManager.Instance.PlaySound2D("Level Complete", 1);
        }
    }

    public void UnlockLevel5()
    {
        if (SaveAndLoadManager.Instance.Diamonds >= 400)
        {
            SaveAndLoadManager.Instance.Diamonds -= 400;
            SaveAndLoadManager.Instance.Level4    = true;
            levelButtons[4].interactable          = true;
            lockImages[4].SetActive(false);

            unlockContainers[4].SetActive(false);
            unlockContainers[5].SetActive(true);
            AudioManager.Instance.PlaySound2D("Level Complete", 1);
        }
    }

    public void UnlockLevel6()
    {
        if (SaveAndLoadManager.Instance.Diamonds >= 500)
        {
            SaveAndLoadManager.Instance.Diamonds -= 500;
            SaveAndLoadManager.Instance.Level6    = true;
            levelButtons[5].interactable          = true;
            lockImages[5].SetActive(false);

            // This is the last slot, so no further offer is opened.
            unlockContainers[5].SetActive(false);
            AudioManager.Instance.PlaySound2D("Level Complete", 1);
        }
    }
             //rewarded video
    public void ShowRewardedVideo()
    {
        // The analytics event is logged right after the show request, whatever the outcome of the
        // video.
        AdmobManager.Instance.ShowRewardedVideo();
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        FirebaseAnalytics.LogEvent("rewardedVideoSaw", "rewardedVideo", 1);
    }
}
