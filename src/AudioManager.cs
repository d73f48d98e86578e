/*
 * Awake turns the inspector's sound groups into a name-to-clips table, builds two music sources
 * and one 2D effects source as children of this object, and reads the saved volumes and 3D flag.
 * Effects get their loudness each time they play, as sfx times master times the caller's volume.
 * Music sources hold theirs as music times master, refreshed on every SetVolume, which also saves
 * all three volumes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept across scenes: plays named sounds in 2D or at a position, and holds the volumes and the two
/// music sources.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public enum AudioChannel { Master, Sfx, Music };

    public static AudioManager Instance { get; private set; }

    public float masterVolumePercent { get; private set; }
    public float sfxVolumePercent { get; private set; }
    public float musicVolumePercent { get; private set; }

    public AudioSource[] musicSources;
    public int activeMusicSourceIndex;

    // Sounds looked up by name; a group with several clips plays one of them at random.
    public SoundGroup[] soundGroups;

    private Dictionary<string, AudioClip[]> groupDictionary = new Dictionary<string, AudioClip[]>();
    private AudioSource sfx2DSource;
    /// <summary>
    /// Mirrors the saved "3dsound" preference; false sends every PlaySound call to the 2D source.
    /// </summary>
    private bool sound3D;

    void Awake()
    {
        // A copy brought in by a later scene removes itself, as SaveAndLoadManager does.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        foreach (SoundGroup soundGroup in soundGroups)
        {
            // Uses the indexer, so a later group with the same groupID replaces an earlier one.
            groupDictionary[soundGroup.groupID] = soundGroup.group;
        }

        // Any array set in the inspector is replaced by two fresh sources; as children they
        // survive scene loads along with this object.
        musicSources = new AudioSource[2];
        for (int i = 0; i < musicSources.Length; i++)
        {
            GameObject newMusicSource = new GameObject("Music source " + (i + 1));
            musicSources[i] = newMusicSource.AddComponent<AudioSource>();
            newMusicSource.transform.parent = transform;
        }
        GameObject newSfx2DSource = new GameObject("2D sfx source");
        sfx2DSource = newSfx2DSource.AddComponent<AudioSource>();
        newSfx2DSource.transform.parent = transform;

        // With nothing saved, each volume starts at 1 (full) and 3D sound is off.
        masterVolumePercent = PlayerPrefs.GetFloat("master vol", 1);
        sfxVolumePercent = PlayerPrefs.GetFloat("sfx vol", 1);
        musicVolumePercent = PlayerPrefs.GetFloat("music vol", 1);
        sound3D = PlayerPrefs.GetInt("3dsound", 0) == 1;
        UpdateMusicVolume();
    }

    /// <summary>
    /// Takes the value as given, with no clamping, and saves all three volumes, not only the
    /// changed one.
    /// </summary>
    public void SetVolume(float volumePercent, AudioChannel channel)
    {
        switch (channel)
        {
            case AudioChannel.Master:
                masterVolumePercent = volumePercent;
                break;
            case AudioChannel.Sfx:
                sfxVolumePercent = volumePercent;
                break;
            case AudioChannel.Music:
                musicVolumePercent = volumePercent;
                break;
        }
        // Only music keeps a volume on its sources, e.g. music 0.5 and master 0.8 give 0.4;
        // effects read the percentages when they play.
        UpdateMusicVolume();

        PlayerPrefs.SetFloat("master vol", masterVolumePercent);
        PlayerPrefs.SetFloat("sfx vol", sfxVolumePercent);
        PlayerPrefs.SetFloat("music vol", musicVolumePercent);
        PlayerPrefs.Save();
    }

    void UpdateMusicVolume()
    {
        foreach (AudioSource musicSource in musicSources)
        {
            musicSource.volume = musicVolumePercent * masterVolumePercent;
        }
    }

    // Stored, since the options screen reads the "3dsound" preference at start.
    public void Set3DSound(int value)
    {
        sound3D = value == 1;
        PlayerPrefs.SetInt("3dsound", value);
        PlayerPrefs.Save();
    }

    // Plays at the position while 3D sound is on, and as a 2D sound while it is off.
    public void PlaySound(string soundName, Vector3 position, float volume)
    {
        if (!sound3D)
        {
            PlaySound2D(soundName, volume);
            return;
        }
        AudioClip clip = GetClipFromName(soundName);
        if (clip != null)
        {
            // The clip gets its own temporary source at the position rather than sfx2DSource; sfx
            // 0.8, master 0.5 and volume 1 give 0.4.
            AudioSource.PlayClipAtPoint(clip, position, sfxVolumePercent * masterVolumePercent * volume);
        }
    }

    public void PlaySound2D(string soundName, float volume)
    {
        AudioClip clip = GetClipFromName(soundName);
        if (clip != null)
        {
            sfx2DSource.PlayOneShot(clip, sfxVolumePercent * masterVolumePercent * volume);
        }
    }

    AudioClip GetClipFromName(string soundName)
    {
        AudioClip[] sounds;
        // A name not in the table, or a group with no clips, logs a warning and gives null, which
        // both play methods skip.
        if (groupDictionary.TryGetValue(soundName, out sounds) && sounds.Length > 0)
        {
            // The integer upper bound is exclusive, so three clips give index 0, 1 or 2.
            return sounds[Random.Range(0, sounds.Length)];
        }
        Debug.LogWarning("AudioManager: no sound named " + soundName);
        return null;
    }

    [System.Serializable]
    public class SoundGroup
    {
        public string groupID;
        public AudioClip[] group;
    }
}
