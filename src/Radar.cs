using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every 0.2 s, places one icon per registered object around the radar's own position. Each icon is
/// offset by that object's position relative to the player.
/// </summary>
public class Radar : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. The last radar to run Awake is the one reachable
    /// here.
    /// </summary>
    public static Radar Instance { get; private set; }

    private Transform playerPos;
    //scala para desenhar dots no ecran
    float mapScale = 2f;
    /// <summary>
    /// Each registration adds its own copy of the icon. Registering one owner twice gives two
    /// icons, and RemoveRadarObject destroys every icon of that owner.
    /// </summary>
    List<RadarObject> radObjects = new List<RadarObject>();
    //nivel quatro muda direcao do radar
    private bool isScene4;
    //nivel cinco muda direcao do radar
    private bool isScene5;

    void Awake()
    {
        Instance = this;
        //ir buscar o player, precisamos do player para usar a distancia na funcao DrawRadarDots
        if (FindObjectOfType<Player>() != null)
        {
            // A Player must exist when Awake runs, because DrawRadarDots reads playerPos for every
            // registered object.
            playerPos = FindObjectOfType<Player>().transform;
        }
        //ir buscar a scene atual, para identificar os niveis quatro e cinco
        if (SceneManager.GetActiveScene().name == "Level4")
        {
            isScene4 = true;
        }

        if (SceneManager.GetActiveScene().name == "Level5")
        {
            isScene5 = true;
        }
        //comecar couratina
        StartCoroutine(DrawRadarDots());
    }

    //registar objectos no radar
    public void RegisterRadarObject(GameObject o, Image i)
    {
        //instanciar a imagem i
        Image im = Instantiate(i);
        //adicionar um novo radar objecto à lista de radar objectos
        radObjects.Add(new RadarObject() { owner = o, icon = im });
    }

    //remover objectos do radar
    public void RemoveRadarObject(GameObject o)
    {
        //criar uma lista temporaria de radar objects
        List<RadarObject> tempList = new List<RadarObject>();

        //percorrer toda a lista de radar objects
        for (int i = 0; i < radObjects.Count; i++)
        {
            //se o dono do radar objecto na posicao i da lista for igual ao "dono" passado na função
            if (radObjects[i].owner == o)
            {
                //destruir a imagem desse radar objecto
                Destroy(radObjects[i].icon.gameObject);
            }
            else
            {
                //senao, adiciona esse radar objecto à lista temporaria de radar objects
                tempList.Add(radObjects[i]);
            }
        }
        //remover o radar(o dono) que foi morto da lista de radar objects
        //remove range vai remover todos os radar objects da lista de radar objects
        radObjects.RemoveRange(0, radObjects.Count);
        //vai adicionar todos os radar objects da lista de radar objectos temporaria à lista de radar objects
        radObjects.AddRange(tempList);

    }

    /// <summary>
    /// Waits 1 s, then loops for as long as the coroutine runs. Distance is multiplied by mapScale,
    /// so an object 10 units away sits 20 units from the radar centre.
    /// </summary>
    IEnumerator DrawRadarDots()
    {
        //esperar 1 segundo antes de iniciar 
        yield return new WaitForSeconds(1f);
        //enquanto estiver a correr as coisas no radar vao ser atualizadas
        while (true)
        {
            //percorrer o foreach radar objecto e chamar cada um (rad)
            foreach (RadarObject rad in radObjects)
            {
                //player
                Vector3 radPos = rad.owner.transform.position - playerPos.position;
                //distancia a que os objectos estao do jogador
                float distToRadObject = Vector3.Distance(playerPos.position, rad.owner.transform.position) * mapScale;

                // Example: an object straight ahead (+z) gives 0° - 270° = -270°, with cos 0 and
                // sin 1, so the icon sits above the centre. An object at +x gives -180°, and the
                // -1 factor puts it to the right.
                float angleToRadObject;

                //calculo do angulo para niveis 4 e 5 onde a mecanica de andar muda
                if (isScene4 || isScene5)
                {
                    // Level4 and Level5 also subtract the player's yaw, so the plot turns with the
                    // player instead of staying world-aligned.
                    angleToRadObject = Mathf.Atan2(radPos.x, radPos.z) * Mathf.Rad2Deg - 270 - playerPos.eulerAngles.y;
                }
                else
                {
                    //angulos standard para niveis standard
                    angleToRadObject = Mathf.Atan2(radPos.x, radPos.z) * Mathf.Rad2Deg - 270f;
                }

                //pos do objecto = X * coseno(radian conversao do angulo)
                radPos.x = distToRadObject * Mathf.Cos(angleToRadObject * Mathf.Deg2Rad) * -1;
                //pos objeto = Z * seno(radian conversao angulo)
                radPos.z = distToRadObject * Mathf.Sin(angleToRadObject * Mathf.Deg2Rad);

                //transform da imagem será o radar
                rad.icon.transform.SetParent(transform);

                //pos da imagem = posicao do objeto + posicao do radar
                rad.icon.transform.position = new Vector3(radPos.x, radPos.z, 0) + transform.position;
                //escala das imagens no radar objectos(0.8f escala)
                rad.icon.rectTransform.localScale = Vector3.one * 0.8f;
            }
            //esperar 0.2f
            yield return new WaitForSeconds(0.2f);
        }


    }

    void OnEnable()
    {
        // Coroutines stop when this GameObject is deactivated. This starts drawing again when it
        // is enabled.
        StartCoroutine(DrawRadarDots());
    }

    void OnDestroy()
    {
        Instance = null;
    }
}

/// <summary>
/// Pairs a tracked GameObject with its instantiated icon. The icon is reparented under the radar on
/// every draw.
/// </summary>
public class RadarObject
{
    //dono de um radar
    public GameObject owner { get; set; }
    //icon de um radar
    public Image icon { get; set; }
}
