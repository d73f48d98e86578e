using UnityEngine;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour
{
    public GameObject pausePanel;

    public GameObject gameOverUI;

    //verificar se o scene manager esta em pausa
    private static bool isPaused;

    public static bool IsPaused { get { return isPaused; } }

    private string sceneName;

    private bool isLevelCompleted;

    void Awake()
    {
        // isPaused is static, so it would keep its value from the previous scene. Awake clears it
        // so every scene starts unpaused.
        isPaused = false;
        sceneName = SceneManager.GetActiveScene().name;
    }

    void Start()
    {
        pausePanel.SetActive(false);
        if (FindObjectOfType<Spawner>() != null)
        {
            FindObjectOfType<Spawner>().OnNextLevel += OnNextLevel;
        }

        if (FindObjectOfType<SpawnerLittlePlanet>() != null)
        {
            FindObjectOfType<SpawnerLittlePlanet>().OnNextLevel += OnNextLevel;
        }
    }

    void OnNextLevel(string name)
    {
        // After a level is completed, PauseGame does nothing, so the pause panel cannot open over
        // the level-end flow.
        isLevelCompleted = true;
    }

    //pausar o jogo com a tecla escape
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!pausePanel.activeInHierarchy)
            {
                PauseGame();
            }
            else if (pausePanel.activeInHierarchy && !transform.FindChild("Options Menu").gameObject.activeSelf)
            {
                // Escape closes the pause panel only while the "Options Menu" child is hidden.
                // While options are open, Escape is ignored.
                ContinueGame();
            }
        }
    }

    //funcao para pausar o jogo
    //pausa a imagem e o som do jogo
    public void PauseGame()
    {
        if (!gameOverUI.activeSelf && !isLevelCompleted)
        {
            isPaused = true;
            AudioManager.Instance.PlaySound2D("InterfaceOff", 1f);
            pausePanel.SetActive(true);
            // A time scale of 0 does not stop AudioSources, so the active music source is paused
            // separately.
            Time.timeScale = 0f;
            AudioManager.Instance.musicSources[AudioManager.Instance.activeMusicSourceIndex].Pause();
        }
    }

    //funcao para continuar o jogo a partir do menu pause
    public void ContinueGame()
    {
        isPaused = false;
        AudioManager.Instance.PlaySound2D("InterfaceOn", 1f);
        pausePanel.SetActive(false);
        // Unlike PauseGame, this has no game-over or level-completed check. It always restores
        // time and resumes music.
        Time.timeScale = 1f;
        AudioManager.Instance.musicSources[AudioManager.Instance.activeMusicSourceIndex].Play();
    }

    //pausar o jogo se sair da aplicacao
    void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus is true as the app goes to the background and false as it comes back (and
        // as the scene starts); only going away pauses the game.
        if (pauseStatus)
        {
            AudioManager.Instance.musicSources[AudioManager.Instance.activeMusicSourceIndex].Pause();
            PauseGame();
        }
        // After game over or level complete PauseGame does nothing, so the music paused above
        // plays again when the app comes back.
        else if (!isPaused)
        {
            AudioManager.Instance.musicSources[AudioManager.Instance.activeMusicSourceIndex].UnPause();
        }
    }
}
