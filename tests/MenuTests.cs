// The intro, the menu, the options screen and the save data.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test begins with Play.Start on a new temporary data folder, and Play.Restart reopens the
/// same folder. Anything a test stores therefore lasts through its own restarts but never reaches
/// another test. Tests run one at a time because the assembly turns off parallel runs.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Starts the intro on a fresh data folder and waits 3.5 s. That is past the handover point, so
    /// every caller begins on the menu.
    /// </summary>
    static void ToMenu()
    {
        Play.Start("Intro");
        Play.Do("wait 3.5");
    }

    [Fact]
    public void IntroHandsOverToTheMenuAfterThreeSeconds()
    {
        Play.Start("Intro");
        // At 2.8 s the intro is still current. The next 0.5 s wait brings the total to 3.3 s, and
        // the menu is current by then, so the switch falls between those two times.
        Play.Do("wait 2.8");
        Assert.StartsWith("scene Intro", Play.Show());
        Play.Do("wait 0.5");
        Assert.StartsWith("scene Menu", Play.Show());
    }

    [Fact]
    public void MenuButtonsOpenTheirScreensWithSoundsAndQuitEnds()
    {
        ToMenu();
        Play.Show();
        Play.Do("click Play");
        string play = Play.Show();
        Assert.Contains("button Level1", play);
        Assert.DoesNotContain("button OptionsMenu", play);
        // A single click records a single sound. The entry reads name, 2D or a position, then a
        // volume, and the volume follows the sfx setting.
        Assert.Contains("sounds: InterfaceOn 2D 1", play);
        Play.Do("click MainMenu");
        Play.Do("click OptionsMenu");
        string options = Play.Show();
        Assert.Contains("button EnableSoundOptions", options);
        // Going back to the main menu plays the off sound, and opening options then plays the on
        // sound, in that order.
        Assert.Contains("sounds: InterfaceOff 2D 1, InterfaceOn 2D 1", options);
        Play.Do("click MainMenu");
        Play.Do("click Quit");
        // Quit is checked through the engine's quit flag, not through a scene change.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LevelSelectShowsTheSavedProgress()
    {
        ToMenu();
        // The flags are set on the running manager before the restart on the same folder. The
        // level select then shows what was kept in storage.
        SaveAndLoadManager.Instance.Level3 = true;
        SaveAndLoadManager.Instance.ScoreLevel2 = 340;
        SaveAndLoadManager.Instance.Diamonds = 150;
        Play.Restart("Menu");
        Play.Do("click Play");
        string shown = Play.Show();
        // The trailing newline checks that Level2 has no "(locked)" suffix. The Level3 flag
        // unlocks the second slot: its lock object is gone and its unlock button is hidden, while
        // slot three stays locked and offers its own unlock button.
        Assert.Contains("button Level2\n", shown);
        Assert.Contains("button Level3 (locked)", shown);
        Assert.Null(Play.Named("Lock2"));
        Assert.NotNull(Play.Named("Lock3"));
        Assert.Contains("button UnlockLevel3", shown);
        Assert.DoesNotContain("button UnlockLevel2", shown);
        Assert.Contains("text Score2: Score: 340", shown);
        Assert.Contains("text Diamonds: 150", shown);
    }

    [Fact]
    public void LevelButtonStoresThePlayCountAndLoadsTheSlotsScene()
    {
        ToMenu();
        // A nonzero lastWaveActive is planted so the level button can be seen clearing it. Reading
        // it back with default 5 separates a stored 0 from a missing key.
        PlayerPrefs.SetInt("lastWaveActive", 2);
        Play.Do("click Play");
        // The Level1 button stores 1 under level3Played, logs a level3PlayedEvent with that count,
        // and loads the scene named Level3.
        Play.Do("click Level1");
        Assert.Equal(1, PlayerPrefs.GetInt("level3Played", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("lastWaveActive", 5));
        Assert.Contains("Analytics: level3PlayedEvent level3Played=1", Engine.LogLines);
        // At 0.06 s the load is partway, so the text shows a percentage from 1 to 99. By 0.36 s
        // the new scene is current.
        Play.Do("wait 0.06");
        Assert.Matches("text LoadingText: Loading: [1-9][0-9]? %", Play.Show());
        Play.Do("wait 0.3");
        Assert.StartsWith("scene Level3", Play.Show());
    }

    [Fact]
    public void LevelsSevenToNineAskForScenesTheBuildLacks()
    {
        ToMenu();
        Play.Do("click Play");
        PlayerPrefs.SetInt("lastWaveActive", 2);
        // Level8 still clears lastWaveActive, but its scene load fails with a logged error and the
        // menu stays current.
        Play.Do("click Level8");
        Assert.Equal(0, PlayerPrefs.GetInt("lastWaveActive", 5));
        Assert.Contains(Engine.LogLines, l => l.Contains("Scene 'Level8' couldn't be loaded"));
        Assert.StartsWith("scene Menu", Play.Show());
    }

    [Fact]
    public void UnlockingSpendsDiamondsOnlyWhenThereAreEnough()
    {
        ToMenu();
        SaveAndLoadManager.Instance.Diamonds = 250;
        Play.Do("click Play");
        // With 250 diamonds, unlocking the second slot costs 100: 250 − 100 = 150. It also sets
        // the Level3 flag, which the list then shows as an open Level2 button.
        Play.Do("click UnlockLevel2");
        Assert.Equal(150, SaveAndLoadManager.Instance.Diamonds);
        Assert.True(SaveAndLoadManager.Instance.Level3);
        string shown = Play.Show();
        Assert.Contains("button Level2\n", shown);
        Assert.Contains("button UnlockLevel3", shown);
        // 150 is short of the 200 the next slot costs: nothing changes.
        Play.Do("click UnlockLevel3");
        Assert.Equal(150, SaveAndLoadManager.Instance.Diamonds);
        // The refused unlock leaves the Level2 flag false and slot three locked.
        Assert.False(SaveAndLoadManager.Instance.Level2);
        Assert.Contains("button Level3 (locked)", Play.Show());
        // The restart checks that the paid unlock and its cost were written to storage.
        Play.Restart("Menu");
        Assert.True(SaveAndLoadManager.Instance.Level3);
        Assert.Equal(150, SaveAndLoadManager.Instance.Diamonds);
    }

    [Fact]
    public void RewardedVideoAddsDiamondsAndShowsOnlyWhileLoaded()
    {
        // With Fill on, a video is available. Each watched video adds 20 diamonds after a 0.04 s
        // wait, so the count goes from 0 to 20 and an analytics event is logged.
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Fill = true;
        ToMenu();
        Play.Do("click Play");
        Play.Do("click ShowRewardedVideo");
        Play.Do("wait 0.04");
        Assert.Equal(20, SaveAndLoadManager.Instance.Diamonds);
        Assert.Contains("text Diamonds: 20", Play.Show());
        Assert.Contains("Analytics: rewardedVideoSaw rewardedVideo=1", Engine.LogLines);
        // Fill is off for the second click, yet the count still reaches 40. The button is missing
        // from the next screen even after Fill is turned back on.
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Fill = false;
        Play.Do("click ShowRewardedVideo");
        Play.Do("wait 0.04");
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Fill = true;
        Assert.Equal(40, SaveAndLoadManager.Instance.Diamonds);
        Assert.DoesNotContain("button ShowRewardedVideo", Play.Show());
    }

    [Fact]
    public void RateShareAndServiceButtons()
    {
        ToMenu();
        Play.Show();
        Play.Do("click RateUs");
        // Rate logs a store URL opened through the engine, and only its prefix is checked.
        Assert.Contains(Engine.LogLines, l => l.StartsWith("OpenURL: https://play.google.com/store/apps/details?id="));
        Play.Do("click ShareApp");
        // Share builds an Android chooser titled Share and starts it on the current activity. Both
        // steps appear as logged Android calls.
        Assert.Contains("Android: android.content.Intent.createChooser(android.content.Intent, Share)", Engine.LogLines);
        Assert.Contains("Android: currentActivity.startActivity(createChooser)", Engine.LogLines);
        Play.Do("click ShowAchievements");
        Play.Do("click ShowLeaderboards");
        Play.Do("click SignIn");
        // Each of the three service buttons plays one interface-on sound, and these end the sound
        // list.
        Assert.EndsWith("InterfaceOn 2D 1, InterfaceOn 2D 1, InterfaceOn 2D 1\n", Play.Show());
    }

    [Fact]
    public void FpsCounterFollowsTheOptionInMenuAndLevel()
    {
        ToMenu();
        // The half-second wait gives the counter time to draw. With the fps option off, no FPS
        // text appears.
        Play.Do("wait 0.5");
        Assert.DoesNotContain("text FPS", Play.Show());
        Play.Do("click OptionsMenu");
        Play.Do("click EnableControlOptions");
        // Sliding to 1 shows the counter and stores fps = 1. Level1 then honours the stored value,
        // and the pause menu's options can hide it again and store 0.
        Play.Do("slide ActiveFPSCount 1");
        Play.Do("wait 0.5");
        Assert.Matches("text FPS: [0-9]+", Play.Show());
        Assert.Equal(1, PlayerPrefs.GetInt("fps", 0));
        Play.Restart("Level1");
        Play.Do("wait 0.5");
        Assert.Matches("text FPS: [0-9]+", Play.Show());
        Play.Do("click PauseGame");
        Play.Do("click ShowOptionsMenu");
        Play.Do("click EnableControlOptions");
        Play.Do("slide ActiveFPSCount 0");
        Assert.DoesNotContain("text FPS", Play.Show());
        Assert.Equal(0, PlayerPrefs.GetInt("fps", 1));
    }

    [Fact]
    public void OptionTabsSwitchAndTheAnimatorRunsOnlyWhileShown()
    {
        ToMenu();
        // While the menu alone is shown, the options animator is disabled.
        Animator animator = Play.Named("Options Animator").GetComponent<Animator>();
        Assert.False(animator.enabled);
        Play.Do("click OptionsMenu");
        Assert.True(animator.enabled);
        // Unscaled time means the animator ignores the game's time scale.
        Assert.Equal(AnimatorUpdateMode.UnscaledTime, animator.updateMode);
        Play.Do("click EnableControlOptions");
        // The tabs are exclusive, and Named looks up active objects through Engine.FindActive. A
        // null result therefore means that container is inactive.
        Assert.Null(Play.Named("Sound Container"));
        Assert.NotNull(Play.Named("Control Container"));
        Play.Do("click EnableSoundOptions");
        Assert.NotNull(Play.Named("Sound Container"));
        Assert.Null(Play.Named("Control Container"));
        Play.Do("click MainMenu");
        // 0.04 s after leaving options, the animator is disabled again.
        Play.Do("wait 0.04");
        Assert.False(animator.enabled);
    }

    [Fact]
    public void ThreeDSoundToggleColoursStoresAndPlacesSounds()
    {
        ToMenu();
        Play.Do("click OptionsMenu");
        Image background = Play.Named("3D Sound Background").GetComponent<Image>();
        Color off = background.color;
        // With 3D sound off, this positioned call is still logged as 2D. After the toggle, the
        // same call logs (1.0, 2.0, 3.0), and the slider's own interface sound sits between the
        // two.
        AudioManager.Instance.PlaySound("Explosion", new Vector3(1, 2, 3), 1);
        Play.Do("slide Active3DSound 1");
        Assert.NotEqual(off, background.color);
        Assert.Equal(1, PlayerPrefs.GetInt("3dsound", 0));
        AudioManager.Instance.PlaySound("Explosion", new Vector3(1, 2, 3), 1);
        Assert.Contains("Explosion 2D 1, InterfaceOn 2D 1, Explosion at (1.0, 2.0, 3.0) 1", Play.Show());
        Play.Restart("Menu");
        Play.Do("click OptionsMenu");
        // After the restart, the slider starts from the stored 3dsound = 1.
        Assert.Equal(1f, Play.Named("Active3DSound").GetComponent<Slider>().value);
    }

    [Fact]
    public void VibrationToggleDecidesWhetherAHitVibrates()
    {
        ToMenu();
        Play.Do("click OptionsMenu");
        Play.Do("click EnableControlOptions");
        // Vibration off is stored as 0, and a hit in Level1 then logs no vibrate call.
        Play.Do("slide ActiveVibration 0");
        Assert.Equal(0, PlayerPrefs.GetInt("vibration", 1));
        Play.Restart("Level1");
        Play.Find<Player>().TakeHit(1, Vector3.zero, Vector3.forward);
        Assert.DoesNotContain(Engine.LogLines, l => l.Contains("vibrate"));
        // Vibration is turned back on by writing the preference directly. A later hit logs a 200
        // ms vibrate through the Android system service.
        PlayerPrefs.SetInt("vibration", 1);
        PlayerPrefs.Save();
        Play.Restart("Menu");
        Play.Do("wait 0.04");
        Play.Restart("Level1");
        Play.Find<Player>().TakeHit(1, Vector3.zero, Vector3.forward);
        Assert.Contains("Android: getSystemService.vibrate(200)", Engine.LogLines);
    }

    [Fact]
    public void TouchPadSensitivityIsStoredAndTurnsThePlayer()
    {
        ToMenu();
        Play.Do("click OptionsMenu");
        Play.Do("click EnableControlOptions");
        // The label shows the value with one decimal, and the float is stored as touchPadValue.
        Play.Do("slide SetTouchPadValue 20");
        Assert.Contains("text Sensivity: Sensivity: 20.0", Play.Show());
        Assert.Equal(20f, PlayerPrefs.GetFloat("touchPadValue", 0));
        Play.Restart("Level4");
        Play.Do("wait 0.1");
        Transform player = Play.Find<Player>().transform;
        // DeltaAngle below takes the shortest signed difference, so a turn across 0/360 still
        // measures 4. Abs makes either turning direction pass, within one decimal place.
        float before = player.eulerAngles.y;
        Play.Do("down TouchPad 400 100");
        Play.Do("drag TouchPad 410 100");
        // 10 pixels a frame at sensitivity 20 for one 0.02 s frame: 4 degrees.
        Assert.Equal(4f, Mathf.Abs(Mathf.DeltaAngle(before, player.eulerAngles.y)), 1);
    }

    [Fact]
    public void VolumeSlidersStartFromTheManagerAndStoreChanges()
    {
        ToMenu();
        Play.Do("click OptionsMenu");
        // The master slider starts from the manager's value 1.
        Assert.Contains("slider SetMasterVolume = 1", Play.Show());
        Play.Do("slide SetMusicVolume 0.4");
        Play.Do("slide SetSfxVolume 0.5");
        // The music slider sets the manager's percentage to 0.4 and the first music source's
        // volume to 0.4, compared to 3 decimals. The 0.5 sfx value then appears as the volume of
        // the next interface sound.
        Assert.Equal(0.4f, AudioManager.Instance.musicVolumePercent);
        Assert.Equal(0.4f, AudioManager.Instance.musicSources[0].volume, 3);
        Play.Do("click MainMenu");
        Assert.Contains("InterfaceOff 2D 0.5", Play.Show());
        Play.Restart("Menu");
        Play.Do("click OptionsMenu");
        // Both values return after a restart, and sfx is read under the key "sfx vol".
        Assert.Contains("slider SetMusicVolume = 0.4", Play.Show());
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("sfx vol", 1));
    }

    [Fact]
    public void SaveDataSurvivesARestartAndDeleteDatasClearsIt()
    {
        ToMenu();
        // Progress, diamonds and the fps preference survive a restart. DeleteDatas then clears the
        // save data and the preferences together, so the next start sees defaults.
        SaveAndLoadManager.Instance.Level2 = true;
        SaveAndLoadManager.Instance.ScoreLevel4 = 90;
        SaveAndLoadManager.Instance.Diamonds = 7;
        PlayerPrefs.SetInt("fps", 1);
        PlayerPrefs.Save();
        Play.Restart("Menu");
        Assert.True(SaveAndLoadManager.Instance.Level2);
        Assert.Equal(90, SaveAndLoadManager.Instance.ScoreLevel4);
        Assert.Equal(7, SaveAndLoadManager.Instance.Diamonds);
        SaveAndLoadManager.Instance.DeleteDatas();
        Play.Restart("Menu");
        Assert.False(SaveAndLoadManager.Instance.Level2);
        Assert.Equal(0, SaveAndLoadManager.Instance.Diamonds);
        Assert.Equal(0, PlayerPrefs.GetInt("fps", 0));
    }

    [Fact]
    public void ABrokenSaveFileLoadsAsEmpty()
    {
        ToMenu();
        // The text is not valid JSON. After the restart the manager loads empty data: zero
        // diamonds and Level1 false.
        File.WriteAllText(Application.persistentDataPath + "generalData.dat", "{ not json");
        Play.Restart("Menu");
        Assert.Equal(0, SaveAndLoadManager.Instance.Diamonds);
        Assert.False(SaveAndLoadManager.Instance.Level1);
    }
}
