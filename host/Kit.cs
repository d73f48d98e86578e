// Helpers the scene builders share: objects, UI pieces wired as the editor would wire them, and
// the kept managers and options screen that several scenes hold.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each factory method returns the object or component it has just made, so calls can nest, as in
/// Hidden(Obj(...)) or Picture(...).gameObject.
/// </summary>
public static class Kit
{
    /// <summary>
    /// KeptManagers turns each name here into one AudioManager sound group. Each group holds a
    /// single clip that carries the same name.
    /// </summary>
    public static readonly string[] SoundNames = { "InterfaceOn", "InterfaceOff", "Level Complete", "Diamond", "Impact", "Enemy Death", "Enemy Attack", "Explosion", "Player Death" };

    public static GameObject Obj(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the scene root. Passing false keeps the object's
        // local values, so a fresh child starts at its parent's origin.
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static GameObject Obj(string name, Transform parent, Vector3 position)
    {
        GameObject go = Obj(name, parent);
        // The position is set after parenting and in world space. The given point is therefore
        // where the object ends up, wherever its parent sits.
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// The object is deactivated and then handed back unchanged, so this call can wrap a creation
    /// call.
    /// </summary>
    public static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // A screen rect: position is the pivot's point on the screen.
    public static GameObject Rect(GameObject go, float x, float y, float w, float h, float pivotX = 0, float pivotY = 0)
    {
        // The cast requires the object's transform to be a RectTransform.
        RectTransform rect = (RectTransform)go.transform;
        // The pivot is the anchor. For example, Rect(go, 980, 20, 200, 200, 1, 0) puts the
        // bottom-right corner at (980, 20), so the box spans x 780 to 980 and y 20 to 220.
        rect.position = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(w, h);
        rect.pivot = new Vector2(pivotX, pivotY);
        return go;
    }

    public static Text Label(string name, Transform parent, string text)
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Image Picture(string name, Transform parent)
    {
        Image image = Obj(name, parent).AddComponent<Image>();
        // The sprite takes the object's name.
        image.sprite = new Sprite(name);
        return image;
    }

    public static Button Click(string name, Transform parent, UnityAction call)
    {
        Button button = Obj(name, parent).AddComponent<Button>();
        // The delegate runs each time the button's onClick is invoked, which is what Pointer
        // clicks go through.
        button.onClick.AddListener(call);
        return button;
    }

    public static Slider Slide(string name, Transform parent, UnityAction<float> call, float min, float max, bool whole)
    {
        Slider slider = Obj(name, parent).AddComponent<Slider>();
        // The limits are set before the listener is added, so any clamping they trigger does not
        // reach the callback. With whole numbers over 0 to 1, a slider works as an on/off switch.
        slider.minValue = min;
        slider.maxValue = max;
        slider.wholeNumbers = whole;
        slider.onValueChanged.AddListener(call);
        return slider;
    }

    public static Material Material(string name, Color color)
    {
        Material material = new Material(name);
        material.color = color;
        return material;
    }

    // The managers kept across scenes; a later copy removes itself.
    public static void KeptManagers()
    {
        // Each call makes new instances of the three managers.
        Obj("SaveAndLoadManager", null).AddComponent<SaveAndLoadManager>();
        AudioManager audio = Obj("AudioManager", null).AddComponent<AudioManager>();
        // The nine names map to nine groups, in the same order as SoundNames.
        audio.soundGroups = Array.ConvertAll(SoundNames, n => new AudioManager.SoundGroup { groupID = n, group = new[] { new AudioClip(n) } });
        AdmobManager admob = Obj("AdmobManager", null).AddComponent<AdmobManager>();
        admob.rewardedVideoUnitId = "rewarded-video-unit";
        admob.interstitialUnitId = "interstitial-unit";
    }

    // The options screen: sound and control tabs, toggles, sensitivity and volume sliders.
    public static OptionsAnimationController Options(GameObject holder)
    {
        // The controller sits on the holder itself. Its public methods become the listeners of the
        // buttons and sliders below, and its fields keep the widgets that are made.
        OptionsAnimationController options = holder.AddComponent<OptionsAnimationController>();
        Transform t = holder.transform;
        options.activeSliderColor = new Color(0.2f, 0.8f, 0.2f);
        Click("EnableSoundOptions", t, options.EnableSoundOptions);
        Click("EnableControlOptions", t, options.EnableControlOptions);
        options.soundImage = Picture("Sound Image", t).gameObject;
        options.controlImage = Picture("Control Image", t).gameObject;
        options.soundContainer = Obj("Sound Container", t);
        // Only the control container starts hidden, so the sound tab is what shows first.
        options.controlContainer = Hidden(Obj("Control Container", t));
        Transform sound = options.soundContainer.transform;
        Transform control = options.controlContainer.transform;
        // Each toggle slider gets a background picture as its own child, and the controller keeps
        // that picture beside the slider.
        options.slider3DSound = Slide("Active3DSound", sound, options.Active3DSound, 0, 1, true);
        options.backgroundSlider3DSound = Picture("3D Sound Background", options.slider3DSound.transform);
        options.volumeSliders = new[]
        {
            Slide("SetMasterVolume", sound, options.SetMasterVolume, 0, 1, false),
            Slide("SetMusicVolume", sound, options.SetMusicVolume, 0, 1, false),
            Slide("SetSfxVolume", sound, options.SetSfxVolume, 0, 1, false)
        };
        options.fpsSlider = Slide("ActiveFPSCount", control, options.ActiveFPSCount, 0, 1, true);
        options.backgroundSliderFPS = Picture("FPS Background", options.fpsSlider.transform);
        options.vibrationSlider = Slide("ActiveVibration", control, options.ActiveVibration, 0, 1, true);
        options.backgroundSliderVibration = Picture("Vibration Background", options.vibrationSlider.transform);
        // Sensitivity runs from 1 to 30 and is not limited to whole numbers. The label starts
        // empty, and Scenes.Show lists a text only once it is non-empty.
        options.touchPadSlider = Slide("SetTouchPadValue", control, options.SetTouchPadValue, 1, 30, false);
        options.touchPadSliderPercentText = Label("Sensivity", control, "");
        return options;
    }
}
