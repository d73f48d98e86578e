/*
 * Keeps the player's progress, made up of six level flags, six per-level scores and a diamond
 * count, in one persistent instance, and stores it as JSON in a file. Awake keeps the first
 * instance across scene loads, destroys later copies and loads the file once. Each property setter
 * writes its field and then rewrites the whole file through Save, so setting several values writes
 * the file once per value. Load falls back to false and zero when the file is missing or its JSON
 * cannot be parsed.
 */
using UnityEngine;
using System.IO;

public class SaveAndLoadManager : MonoBehaviour
{

    private static SaveAndLoadManager _instance;
    /// <summary>
    /// Stays null until some instance's Awake has run, so code in another object's Awake may still
    /// see null.
    /// </summary>
    public static SaveAndLoadManager Instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Mirrors the private fields one for one as public fields, the form that JsonUtility
    /// serialises. A new value must be added here and copied in both Save and Load.
    /// </summary>
    [System.Serializable]
    private class PlayerData
    {
        public bool level1;
        public bool level2;
        public bool level3;
        public bool level4;
        public bool level5;
        public bool level6;

        public int scoreLevel1;

        public int scoreLevel2;

        public int scoreLevel3;

        public int scoreLevel4;

        public int scoreLevel5;

        public int scoreLevel6;

        public int diamonds;
    }

    private bool level1;
    /// <summary>
    /// Every setter saves at once, and assigning an unchanged value still rewrites the file.
    /// </summary>
    public bool Level1
    {
        get { return level1; }
        set
        {
            level1 = value;
            Save();
        }
    }

    private bool level2;
    public bool Level2
    {
        get { return level2; }
        set
        {
            level2 = value;
            Save();
        }
    }

    private bool level3;
    public bool Level3
    {
        get { return level3; }
        set
        {
            level3 = value;
            Save();
        }
    }

    private bool level4;
    public bool Level4
    {
        get { return level4; }
        set
        {
            level4 = value;
            Save();
        }
    }

    private bool level5;
    public bool Level5
    {
        get { return level5; }
        set
        {
            level5 = value;
            Save();
        }
    }

    private bool level6;
    public bool Level6
    {
        get { return level6; }
        set
        {
            level6 = value;
            Save();
        }
    }

    private int scoreLevel1;
    public int ScoreLevel1
    {
        get { return scoreLevel1; }
        set
        {
            scoreLevel1 = value;
            Save();
        }
    }

    private int scoreLevel2;
    public int ScoreLevel2
    {
        get { return scoreLevel2; }
        set
        {
            scoreLevel2 = value;
            Save();
        }
    }

    private int scoreLevel3;
    public int ScoreLevel3
    {
        get { return scoreLevel3; }
        set
        {
            scoreLevel3 = value;
            Save();
        }
    }

    private int scoreLevel4;
    public int ScoreLevel4
    {
        get { return scoreLevel4; }
        set
        {
            scoreLevel4 = value;
            Save();
        }
    }

    private int scoreLevel5;
    public int ScoreLevel5
    {
        get { return scoreLevel5; }
        set
        {
            scoreLevel5 = value;
            Save();
        }
    }

    private int scoreLevel6;
    public int ScoreLevel6
    {
        get { return scoreLevel6; }
        set
        {
            scoreLevel6 = value;
            Save();
        }
    }

    private int diamonds;
    public int Diamonds
    {
        get { return diamonds; }
        set
        {
            diamonds = value;
            Save();
        }
    }

    void Awake()
    {
        // A copy that arrives with a later scene destroys itself, so the first instance and its
        // loaded values stay.
        if (_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            // Unity applies DontDestroyOnLoad only to root GameObjects, so this component must sit
            // on one.
            DontDestroyOnLoad(gameObject);
            Load();
        }
    }

    public void Save()
    {
        PlayerData data = new PlayerData();

        data.level1 = level1;
        data.level2 = level2;
        data.level3 = level3;
        data.level4 = level4;
        data.level5 = level5;
        data.level6 = level6;
        data.scoreLevel1 = scoreLevel1;
        data.scoreLevel2 = scoreLevel2;
        data.scoreLevel3 = scoreLevel3;
        data.scoreLevel4 = scoreLevel4;
        data.scoreLevel5 = scoreLevel5;
        data.scoreLevel6 = scoreLevel6;
        data.diamonds = diamonds;

        // Save, Load and DeleteDatas all build the path with this same concatenation, so any
        // change to it must be made in all three.
        File.WriteAllText(Application.persistentDataPath
        + "generalData.dat", JsonUtility.ToJson(data));
    }

    public void Load()
    {

        if (File.Exists(Application.persistentDataPath
        + "generalData.dat"))
        {
            PlayerData data;
            try
            {
                // JsonUtility throws ArgumentException on malformed JSON, and that case and a null
                // result both fall back to a fresh PlayerData. Fields absent from the JSON keep
                // their defaults. Other exceptions, such as I/O errors, are not caught here.
                data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath
                + "generalData.dat"));
            }
            catch (System.ArgumentException)
            {
                data = null;
            }
            if (data == null)
            {
                data = new PlayerData();
            }

            level1 = data.level1;
            level2 = data.level2;
            level3 = data.level3;
            level4 = data.level4;
            level5 = data.level5;
            level6 = data.level6;
            scoreLevel1 = data.scoreLevel1;
            scoreLevel2 = data.scoreLevel2;
            scoreLevel3 = data.scoreLevel3;
            scoreLevel4 = data.scoreLevel4;
            scoreLevel5 = data.scoreLevel5;
            scoreLevel6 = data.scoreLevel6;
            diamonds = data.diamonds;
        }
        else
        {
            // With no file every value resets, which also clears any values left by an earlier
            // Load in this session.
            level1 = false;
            level2 = false;
            level3 = false;
            level4 = false;
            level5 = false;
            level6 = false;
            scoreLevel1 = 0;
            scoreLevel2 = 0;
            scoreLevel3 = 0;
            scoreLevel4 = 0;
            scoreLevel5 = 0;
            scoreLevel6 = 0;
            diamonds = 0;
        }
    }

    public void DeleteDatas()
    {
        // Clears every PlayerPrefs key, including the "fps" and "lastWaveActive" keys that GameUI
        // reads, and then deletes the file. The fields in memory keep their values until Load
        // runs, and any setter called before that writes them all back to disk.
        PlayerPrefs.DeleteAll();
        if (File.Exists(Application.persistentDataPath + "generalData.dat"))
        {
            File.Delete(Application.persistentDataPath + "generalData.dat");
        }
    }
}
