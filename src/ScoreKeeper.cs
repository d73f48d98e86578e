using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// score is static, so it can still be read after this object is gone. Awake and wave restarts set
/// it back to 0.
/// </summary>
public class ScoreKeeper : MonoBehaviour
{
    //score estatico para quando o player morrer ser usado e mostrado no jogador
    public static int Score { get { return score; } }


    //HITS
    //quantas vezes acertei num inimigo seguido, é o que se vai usar para dar multiplicadores
    private int hits;
    //score
    private static int score = 0;

    //GAME OBJECTS: score, imagem skull, animadores associados para dar animacoes imagem e texto
    private GameObject textScore;
    private GameObject imageSkull;
    private Animator imageSkullAnimation;
    private Animator textAnimation;
    //slider de tempo para fazer multiplicadores
    private float sliderTime;
    //tempo ate o streak expirar
    [SerializeField]
    [Range(0, 10)]
    private float streakExpiryTime = 5f;

    //verificar se a scene atual é igual a um nivel
    private string sceneName;
    private bool isLevel1;
    private bool isLevel2;
    private bool isLevel3;
    private bool isLevel4;
    private bool isLevel5;
    private bool isLevel6;

    //referencia animacoes
    private static int triggerAnimation = Animator.StringToHash("StartAnimation");

    //tempo em que o streak de hits expira
    private float nextHitTime;

    /// <summary>
    /// Awake resets the static score so each scene load starts at 0.
    /// </summary>
    void Awake()
    {
        //score começa a zero
        score = 0;
        //ir buscar a scene atual através do nome
        sceneName = SceneManager.GetActiveScene().name;
        //verificar se em alguma das scenes, esta corresponde a um dos niveis
        isLevel1 = sceneName.Equals("Level3");
        // These flags are fixed for the scene. They choose which SaveAndLoadManager slot
        // OnNextLevel writes and which diamond interval OnEnemyKilled uses.
        isLevel2 = sceneName.Equals("Level2");
        isLevel3 = sceneName.Equals("Level1");
        isLevel4 = sceneName.Equals("Level4");
        isLevel5 = sceneName.Equals("Level6");
        isLevel6 = sceneName.Equals("Level5");
    }

    void Start()
    {
        //ir buscar o score e os hits multiplier 
        Transform ui = FindObjectOfType<GameUI>().transform.FindChild("UI Holder");
        // Needs a GameUI with "UI Holder", which must contain "Score UI" and "SkullImage", each
        // with an Animator. A missing name throws here.
        textScore = ui.FindChild("Score UI").gameObject;

        //ir buscar a skull que aparece apos matares e o score aumentar
        imageSkull = ui.FindChild("SkullImage").gameObject;

        //animar skull e texto
        imageSkullAnimation = imageSkull.GetComponent<Animator>();
        textAnimation = textScore.GetComponent<Animator>();

        //executar evento execute on enemy death que é um evento estatico, nao é uma instancia é sempre o mesmo enemy death é passado como argumento na funcao
        //assim que a funcao execute on enemy death correr, executa a funcao de on enemy killed no início do jogo
        Enemy.OnDeathStatic += OnEnemyKilled;

        //verificar se existe o spawner, ou seja(existe a lista da wave), caso exista executa os eventos onnextlevel e onwaverestarted
        if (FindObjectOfType<Spawner>() != null)
        {
            Spawner spawner = FindObjectOfType<Spawner>();
            spawner.OnNextLevel += OnNextLevel;
            // A wave restart zeroes score but leaves hits and the streak timer unchanged.
            spawner.OnWaveRestarted += OnWaveRestarted;
        }

        //o mesmo caso existe a wave para este nivel executar os metodos descritos abaixo
        if (FindObjectOfType<SpawnerLittlePlanet>() != null)
        {
            SpawnerLittlePlanet spawner = FindObjectOfType<SpawnerLittlePlanet>();
            spawner.OnNextLevel += OnNextLevel;
            spawner.OnWaveRestarted += OnWaveRestarted;
        }

    }

    void OnWaveRestarted()
    {
        score = 0;
    }

    void Update()
    {
        //tempo de atualizar slider
        sliderTime = nextHitTime - Time.time;
        // Before the first kill, nextHitTime is 0, so this stays negative. Example: with a 5 s
        // expiry and 2 s left, the slider gets 0.4.
        if (sliderTime >= 0)
        {
            //chamar no hits o metodo que esta a ser observado
            Hits.Instance.UpdateSlider(sliderTime / streakExpiryTime);
        }
        //caso o tempo seja menor que zero, o streak expirou e os hits voltam a zero
        else
        {
            // When the streak expires, the next kill starts counting again at hits 1.
            hits = 0;
        }
    }

    void OnNextLevel(string s)
    {
        //guardar os pontos do player
        //se estivermos no nivel 1, guarda os pontos (score) do nivel 1
        if (isLevel1)
        {
            SaveAndLoadManager.Instance.ScoreLevel1 = score;
        }

        //o mesmo para todos abaixo
        if (isLevel2)
        {
            SaveAndLoadManager.Instance.ScoreLevel2 = score;
        }

        if (isLevel3)
        {
            SaveAndLoadManager.Instance.ScoreLevel3 = score;
        }

        if (isLevel4)
        {
            SaveAndLoadManager.Instance.ScoreLevel4 = score;
        }

        if (isLevel5)
        {
            SaveAndLoadManager.Instance.ScoreLevel5 = score;
        }

        if (isLevel6)
        {
            SaveAndLoadManager.Instance.ScoreLevel6 = score;
        }

    }

    //score sempre a aumentar com o numero de mortes
    void OnEnemyKilled()
    {
        //quando matas um inimigo, ganhas pontos, e os hits vao somando progressivamente
        nextHitTime = Time.time + streakExpiryTime;
        // Every kill pushes expiry to now + streakExpiryTime. Kills less than that far apart keep
        // the streak going.
        hits++;
        //caso os hits sejam igual a 1 executa a animacao de "aparecer"
        if (hits == 1)
        {
            // Only the first hit of a streak shows the counter and starts one disappear coroutine.
            Hits.Instance.AppearAnimation();
            //depois de uma quantidade de tempo associada, executa a animacao de desaparecer
            StartCoroutine(ExecuteDisappearAnimation());
        }
        //somar os hits(multiplicador) com as animacoes
        Hits.Instance.AnimateHit(hits.ToString());

        //o numero de multiplicador vai aumentando a cada morte, é executada a formula do score
        score += 10 + 10 * hits;
        // Each kill is worth 10 + 10 * hits: 20, then 30, then 40. A streak of three totals 90.
        StartAnimation();

        //criar os diamantes para niveis especificos
        if (isLevel1 && hits % 5 == 0)
        {
            // hits starts at 1, so a diamond comes at the 5th, 10th, 15th... hit of a streak. The
            // other levels use 7, 10 and 15.
            DiamondAnimation.Instance.StartAnimation();
        }

        if (isLevel2 && hits % 7 == 0)
        {
            DiamondAnimation.Instance.StartAnimation();
        }

        if (isLevel3 || isLevel4)
        {
            if (hits % 10 == 0)
            {
                DiamondAnimation.Instance.StartAnimation();
            }
        }

        if (isLevel5 || isLevel6)
        {
            if (hits % 15 == 0)
            {
                DiamondAnimation.Instance.StartAnimation();
            }
        }
    }


    ////COROUTINE
    IEnumerator ExecuteDisappearAnimation()
    {
        //intervalo de tempo inicial execução de desaparecer animação associada a um streak/ multiplicador
        yield return new WaitForSeconds(streakExpiryTime - 1f);

        //enquanto o tempo for maior ou igual a zero, espera
        while (sliderTime >= 0)
        {
            // Waits streakExpiryTime - 1 s (4 s by default), then checks every frame. A streak
            // kept alive by further kills holds the counter on screen until it finally expires.
            yield return null;
        }
        //depois de o tempo ser menor que zero, desparece a animacao
        Hits.Instance.DisappearAnimation();
    }

    ////Animações
    void StartAnimation()
    {
        imageSkullAnimation.SetTrigger(triggerAnimation);
        textAnimation.SetTrigger(triggerAnimation);
    }

    //se o player morreu, tira a dependencia do score e dos hits em relacão aos acertos dos inimigos
    void OnPlayerDeath()
    {
        Enemy.OnDeathStatic -= OnEnemyKilled;
    }

    void OnDestroy()
    {
        // The static event keeps a reference to this instance. Unsubscribing stops a destroyed
        // ScoreKeeper from being called on later enemy deaths.
        Enemy.OnDeathStatic -= OnEnemyKilled;
    }
}
