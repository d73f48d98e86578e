using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A drag on the background image sets inputVector in x/z, clamped to length 1, moves the knob and
/// lights the arrows. Horizontal and Vertical fall back to input axes.
/// </summary>
public class VirtualJoystickMovement : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    //gameobject da container e todas as barras/setas do jogador
    private GameObject container;
    private Image north;
    private Image south;
    private Image east;
    private Image west;
    private Image partialNorth;
    private Image partialSouth;
    private Image partialEast;
    private Image partialWest;
    private Image hit;
    private Image dots;

    //Esferas de joystick
    private Image bgImg;
    private Image joystickImg;
    //Posicao para onde o joystick aponta
    private Vector3 inputVector;
    // Registered with CnInputManager while enabled, so Player reads this joystick.
    private VirtualAxis horizontalAxis = new VirtualAxis("Horizontal");
    private VirtualAxis verticalAxis = new VirtualAxis("Vertical");

    //definir um header para definir alfa dos gizmos
    [Header("Color Percents")]
    [Range(0f, 100f)]
    public float colorPercentPartialRegion = 25f;
    [Range(0f, 100f)]
    public float colorPercentDots = 50f;
    [Range(0f, 100f)]
    public float colorPercentKnobButton = 70f;

    //cor principal dos gizmos
    public Color mainColor;

    //contem o container(autohidde true se ocultar)
    public bool autohide = false;
    public bool randomizeColor = false;

    void Awake()
    {
        bgImg = GetComponent<Image>();

        //ir buscar todas as local positions da joystick, container e arrows
        joystickImg = transform.FindChild("Knob").GetComponent<Image>();
        container = transform.FindChild("Container").gameObject;
        // Requires children "Knob" (with "Hit") and "Container" (with the eight arrow images and
        // "Dots"). "Dots" supplies its first child's Image.
        north = transform.FindChild("Container").FindChild("North").GetComponent<Image>();
        south = transform.FindChild("Container").FindChild("South").GetComponent<Image>();
        east = transform.FindChild("Container").FindChild("East").GetComponent<Image>();
        west = transform.FindChild("Container").FindChild("West").GetComponent<Image>();
        partialNorth = transform.FindChild("Container").FindChild("Partial North").GetComponent<Image>();
        partialSouth = transform.FindChild("Container").FindChild("Partial South").GetComponent<Image>();
        partialEast = transform.FindChild("Container").FindChild("Partial East").GetComponent<Image>();
        partialWest = transform.FindChild("Container").FindChild("Partial West").GetComponent<Image>();
        hit = transform.FindChild("Knob").FindChild("Hit").GetComponent<Image>();
        dots = transform.FindChild("Container").FindChild("Dots").GetChild(0).GetComponent<Image>();

        //Inverter o autohide, pq nao queremo que o contentor seja visivel a 1º
        container.SetActive(!autohide);

        //randomizar a cor dos gizmos dos objetos no jogo
        if (randomizeColor)
        {
            // Chosen once in Awake. Every later colour reuses mainColor's RGB and only sets the
            // alpha.
            mainColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        }
    }

    //verificar o evento do input, então ir buscar o input library(unity input system)
    //este drag é para o movimento do joystick
    public void OnDrag(PointerEventData ped)
    {
        Vector2 pos;
        //ir buscar da instancia do rectTransform o local position consoante a imagem do joystick, pressEventCamera e output position vector "pos"
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos))
        {
            //posicao X igual a posicao do knob/joystick sob a dimensao do x do rect da knob
            pos.x = pos.x / bgImg.rectTransform.sizeDelta.x;
            //o mesmo para o y
            pos.y = pos.y / bgImg.rectTransform.sizeDelta.y;

            //usar os angulos e direcoes que o joystick esta a apontar
            inputVector = new Vector3(pos.x * 2 - 1, 0, pos.y * 2 - 1);
            //verificar a direção a que apontamos, o apontar não pode sobrepor o limite da imagem, então é definido um max de 1
            inputVector = (inputVector.magnitude) > 1 ? inputVector.normalized : inputVector;

            //mover a imagem da knob na direcao a que o joystick aponta
            joystickImg.rectTransform.anchoredPosition = new Vector3(inputVector.x * (bgImg.rectTransform.sizeDelta.x / 2.5f), inputVector.z * (bgImg.rectTransform.sizeDelta.y / 2.5f));

            //mudar cor das setinhas consoante o movimento do joystick
            CheckRegionColor();
        }
    }


    //consoante para onde apontarmos, a cor vai mudar na direcao apontada
    void CheckRegionColor()
    {
        //verificar region conforme o eixo do x e z && inputvector
        float angle = Mathf.Atan2(inputVector.x, inputVector.z) * Mathf.Rad2Deg;

        //verificar se este angulo está de acordo com a percentagem do alpha (cor) no gizmo do north
        if (angle >= -45 && angle <= 45)
        {
            // The ±45 and ±135 boundaries are inclusive for north and south and exclusive for east
            // and west, so every angle lights exactly one full arrow.
            north.color = new Color(mainColor.r, mainColor.g, mainColor.b, 1f);
        }
        else
        {
            north.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

        //verificar se este angulo está de acordo com a percentagem do alpha (cor) no gizmo do south
        if (angle <= -135 || angle >= 135)
        {
            south.color = new Color(mainColor.r, mainColor.g, mainColor.b, 1f);
        }
        else
        {
            south.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

        //verificar se este angulo está de acordo com a percentagem do alpha (cor) no gizmo do east
        if (angle > -135 && angle < -45)
        {
            east.color = new Color(mainColor.r, mainColor.g, mainColor.b, 1);
        }
        else
        {
            east.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0);
        }

        //verificar se este angulo está de acordo com a percentagem do alpha (cor) no gizmo do west
        if (angle > 45 && angle < 135)
        {
            west.color = new Color(mainColor.r, mainColor.g, mainColor.b, 1f);
        }
        else
        {
            west.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0);
        }

        //gizmo parcial do north
        if ((angle > 45 && angle < 90) || (angle < -45 && angle > -90))
        {
            // Partials light the neighbouring arrow the push leans toward. At exactly 0, ±90 or
            // ±45, no partial lights. A percent of 25 gives alpha 0.25.
            partialNorth.color = new Color(mainColor.r, mainColor.g, mainColor.b, (colorPercentPartialRegion / 100));
        }
        else
        {
            partialNorth.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

        //gizmo parcial do south
        if ((angle > 90 && angle < 135) || (angle < -90 && angle > -135))
        {
            partialSouth.color = new Color(mainColor.r, mainColor.g, mainColor.b, (colorPercentPartialRegion / 100));
        }
        else
        {
            partialSouth.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

        //gizmo parcial do east
        if ((angle < -135) || (angle > -45 && angle < 0))
        {
            partialEast.color = new Color(mainColor.r, mainColor.g, mainColor.b, (colorPercentPartialRegion / 100));
        }
        else
        {
            partialEast.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

        //gizmo parcial do west
        if ((angle > 0 && angle < 45) || angle > 135)
        {
            partialWest.color = new Color(mainColor.r, mainColor.g, mainColor.b, (colorPercentPartialRegion / 100));
        }
        else
        {
            partialWest.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }
    }

    //este evento é quando o jogador coloca o dedo no joystick
    public void OnPointerDown(PointerEventData ped)
    {
        // Runs the drag logic first, so a tap without movement still sets inputVector and moves
        // the knob.
        OnDrag(ped);
        //pressionamento da knob
        hit.color = new Color(mainColor.r, mainColor.g, mainColor.b, (colorPercentKnobButton / 100));
        //barra do container visivel e com opacidade conforme a percentagem acima
        dots.color = new Color(mainColor.r, mainColor.g, mainColor.b, (colorPercentDots / 100));
        // The container is shown while pressed even when autohide is set. OnPointerUp restores
        // !autohide.
        container.SetActive(true);
    }

    //este evento é quando o jogador deixa de mover o joystick
    public void OnPointerUp(PointerEventData ped)
    {
        //input vector volta a 0
        inputVector = Vector3.zero;

        //volta para a posicao inicial
        joystickImg.rectTransform.anchoredPosition = Vector3.zero;

        //voltar a opacidade do joystick a 0 e do mainColor original
        north.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        south.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        east.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        west.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        partialNorth.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        partialSouth.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        partialEast.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        partialWest.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        hit.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        dots.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        // Release zeroes inputVector, so Horizontal and Vertical go back to the input axes.
        container.SetActive(!autohide);
    }

    private void OnEnable()
    {
        CnInputManager.RegisterVirtualAxis(horizontalAxis);
        CnInputManager.RegisterVirtualAxis(verticalAxis);
    }

    private void OnDisable()
    {
        CnInputManager.UnregisterVirtualAxis(horizontalAxis);
        CnInputManager.UnregisterVirtualAxis(verticalAxis);
    }

    private void Update()
    {
        horizontalAxis.Value = Horizontal();
        verticalAxis.Value = Vertical();
    }

    //metodo para ler o movimento do joystck 
    public float Horizontal()
    {
        //caso o input vector da horizontal seja diferente de zero retorna esse input
        if (inputVector.x != 0)
        {
            return inputVector.x;
        }
        else
        {
            // Also used whenever the joystick's x is exactly 0, for example while it is held
            // straight up.
            return Input.GetAxisRaw("Horizontal");
        }
    }

    //metodo para ler o movimento do joystck 
    public float Vertical()
    {
        //caso o input vector da vertical seja diferente de zero, retorna esse input
        if (inputVector.z != 0)
        {
            return inputVector.z;
        }
        else
        {
            return Input.GetAxisRaw("Vertical");
        }
    }
}
