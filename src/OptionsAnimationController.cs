/*
 * Runs the options panel in both the menu scene and level scenes. Start loads the saved volume, 3D
 * sound, FPS, vibration and touch pad settings into the sliders and applies them, and the public
 * handlers apply later changes from the UI. On/off settings are sliders whose value 1 means on.
 * Each handler recolors its slider background, writes PlayerPrefs for vibration, FPS and touch
 * pad, and forwards the setting to AudioManager, Vibration, the FPS readout or the Player. The
 * scene name decides whether the FPS readout lives on Menu or GameUI, and whether a Player is
 * updated.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionsAnimationController : MonoBehaviour
{

    public GameObject soundContainer;
    public GameObject controlContainer;
    public GameObject soundImage;
    public GameObject controlImage;

    public Image backgroundSlider3DSound;
    public Image backgroundSliderFPS;
    public Image backgroundSliderVibration;

    public Color activeSliderColor;

    public Slider slider3DSound;
    public Slider fpsSlider;
    public Slider vibrationSlider;
    public Slider touchPadSlider;
    public Text   touchPadSliderPercentText;
    private float  touchPadSliderValue;

    public Slider[] volumeSliders;

    private Color originalSliderColor;
    /// <summary>
    /// True only in the scene named Menu; it picks which object receives FPS and touch pad changes.
    /// </summary>
    private bool isMenu;
    /// <summary>
    /// Set while Start applies the saved values, so the toggle handlers skip their click sounds.
    /// </summary>
    private bool startMenu;

    private void Start()
    {
        string level     = SceneManager.GetActiveScene().name;
        isMenu           = level.Equals("Menu");

        // Captured before any toggle is applied, so it holds the scene's off color that the
        // handlers restore.
        originalSliderColor = backgroundSlider3DSound.color;

        // Slider order is master, music, sfx, so the array needs at least three entries.
        volumeSliders[0].value = AudioManager.Instance.masterVolumePercent;
        volumeSliders[1].value = AudioManager.Instance.musicVolumePercent;
        volumeSliders[2].value = AudioManager.Instance.sfxVolumePercent;

        startMenu = true;

        ////////////////////////////////////Sound and Control Options/////////////////////////////////////
        int sound = PlayerPrefs.GetInt("3dsound", 0);
        // Missing keys default to off for 3D sound and FPS and to on for vibration. Each setting
        // is both assigned to its slider and passed to its handler, so the view and the applied
        // state match.
        slider3DSound.value = sound;
        Active3DSound(sound);

        int fps = PlayerPrefs.GetInt("fps", 0);
        fpsSlider.value = fps;
        ActiveFPSCount(fps);

        int vibration = PlayerPrefs.GetInt("vibration", 1);
        vibrationSlider.value = vibration;
        ActiveVibration(vibration);

        // Sensitivity defaults to 11 and is shown with one decimal, e.g. "Sensivity: 11.0".
        touchPadSliderValue     = PlayerPrefs.GetFloat("touchPadValue", 11);
        touchPadSlider.value    = touchPadSliderValue;
        touchPadSliderPercentText.text = "Sensivity: " + touchPadSliderValue.ToString("N1");

        // Cleared last, so later changes by the user play their sounds.
        startMenu = false;
        ////////////////////////////////////////////////////////////////////////////////////////////////
    }

    ////////////////////////////////////////////////////////Buttons////////////////////////////////////////////////////////
    public void EnableSoundOptions()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn",1);
        soundContainer.SetActive(true);
        controlContainer.SetActive(false);
    }

    public void EnableControlOptions()
    {
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
        soundContainer.SetActive(false);
        controlContainer.SetActive(true);
    }

    /// <summary>
    /// Any value other than exactly 1 counts as off. AudioManager receives the value cast to int,
    /// and this method writes nothing to PlayerPrefs itself.
    /// </summary>
    public void Active3DSound(float i)
    {
        if (i == 1)
        {
            if (!startMenu)
            {
                AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
            }
            backgroundSlider3DSound.color = new Color(activeSliderColor.r, activeSliderColor.g, activeSliderColor.b, 1f);
        }
        else
        {
            if (!startMenu)
            {
                AudioManager.Instance.PlaySound2D("InterfaceOff", 1);
            }
            backgroundSlider3DSound.color = originalSliderColor;
        }

        AudioManager.Instance.Set3DSound((int)i);
    }

    public void ActiveVibration(float i)
    {

        if (i == 1)
        {
            if (!startMenu)
            {
                AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
            }
            // Saved at once and mirrored into Vibration.vibrationState, the same flag Menu.Start
            // sets from this key.
            PlayerPrefs.SetInt("vibration", 1);
            PlayerPrefs.Save();
            backgroundSliderVibration.color = new Color(activeSliderColor.r, activeSliderColor.g, activeSliderColor.b, 1f);
            Vibration.vibrationState        = true;
        }
        else
        {
            if (!startMenu)
            {
                AudioManager.Instance.PlaySound2D("InterfaceOff", 1);
            }
            PlayerPrefs.SetInt("vibration", 0);
            PlayerPrefs.Save();
            backgroundSliderVibration.color = originalSliderColor;
            Vibration.vibrationState        = false;
        }
    }

    public void ActiveFPSCount(float i)
    {
        if (i == 1)
        {
            if (!startMenu)
            {
                AudioManager.Instance.PlaySound2D("InterfaceOn", 1);
            }
            PlayerPrefs.SetInt("fps", 1);
            PlayerPrefs.Save();
            backgroundSliderFPS.color = new Color(activeSliderColor.r, activeSliderColor.g, activeSliderColor.b, 1f);

            // FindObjectOfType needs a GameUI in level scenes and a Menu in the menu scene. Start
            // also runs this, so the saved state reaches the readout on load.
            if (!isMenu)
            {
                FindObjectOfType<GameUI>().enableFPS(true);
            }
            else
            {
                FindObjectOfType<Menu>().enableFPS(true);
            }
        }
        else               
        {
            if (!startMenu)
            {
                AudioManager.Instance.PlaySound2D("InterfaceOff", 1);
            }
            PlayerPrefs.SetInt("fps", 0);
            PlayerPrefs.Save();
            backgroundSliderFPS.color = originalSliderColor;

            if (!isMenu)
            {
                FindObjectOfType<GameUI>().enableFPS(false);
            }
            else
            {
                FindObjectOfType<Menu>().enableFPS(false);
            }
        }
    }

    /// <summary>
    /// Saved on every change. In a level the value is also pushed to the Player; in the menu only
    /// the saved key changes.
    /// </summary>
    public void SetTouchPadValue(float value)
    {
        touchPadSliderValue = value;
        PlayerPrefs.SetFloat("touchPadValue", value);
        PlayerPrefs.Save();
        touchPadSliderPercentText.text = "Sensivity: " + touchPadSliderValue.ToString("N1");

        if (!isMenu)
        {
            FindObjectOfType<Player>().SetTouchPadSpeedValue(value);
        }
    }

    /// <summary>
    /// The three volume setters pass the slider value unchanged to the matching AudioManager
    /// channel.
    /// </summary>
    public void SetMasterVolume(float value)
    {
        AudioManager.Instance.SetVolume(value, AudioManager.AudioChannel.Master);
    }

    public void SetMusicVolume(float value)
    {
        AudioManager.Instance.SetVolume(value, AudioManager.AudioChannel.Music);
    }

    public void SetSfxVolume(float value)
    {
        AudioManager.Instance.SetVolume(value, AudioManager.AudioChannel.Sfx);
    }

    ////////////////////////////////////////////////////////End//Of//Buttons////////////////////////////////////////////////////////
}
