/*
 * Turns touch drags on a UI image into a two-axis turn input clamped to the unit circle, moves a
 * knob image to match, and lights direction images by the drag angle. Pointer events write
 * inputVector, and Update copies it every frame into two virtual axes. Those axes are registered
 * with CnInputManager between OnEnable and OnDisable, and fall back to Input Manager axes when a
 * component is zero. Releasing the pointer zeroes the vector, recentres the knob and sets every
 * highlight's alpha to zero. Awake must run before any pointer event, because it finds all the
 * images by child name.
 */
using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VirtualJoystickTurnAround : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    private GameObject container;
	/// <summary>
	/// All are found by name in Awake; their RGB always stays mainColor, and only alpha shows
	/// state.
	/// </summary>
	private Image north,south,east,west,partialNorth,partialSouth,partialEast,partialWest,hit,dots;
    public Color mainColor;
    public bool autohide;
    public bool randomizeColor;

    private Image bgImg;
    private Image joystickImg;
    /// <summary>
    /// Only x (horizontal) and z (vertical) are used and y stays 0; each lies in -1..1 and the
    /// vector's magnitude is at most 1.
    /// </summary>
    private Vector3 inputVector;
    // Registered with CnInputManager while enabled, so Player reads this joystick.
    private VirtualAxis horizontalAxis = new VirtualAxis("HorizontalTurn");
    private VirtualAxis verticalAxis = new VirtualAxis("VerticalTurn");

    /// <summary>
    /// True from pointer down until pointer up.
    /// </summary>
    public bool canFire;

    /// <summary>
    /// Each percentage becomes an alpha by dividing by 100, so 25 gives 0.25.
    /// </summary>
    [Header("Color Percents")]
    [Range(0f, 100f)]
    public float colorPercentPartialRegion = 25;
    [Range(0f, 100f)]
    public float colorPercentDots = 50;
    [Range(0f, 100f)]
    public float colorPercentKnobButton = 70;

    private void Awake()
    {
        // Assign Components
        bgImg = GetComponent<Image>();
        // Needs a child Knob (with child Hit) and a child Container holding North, South, East,
        // West, the four Partial images and Dots, whose first child holds the image; a missing
        // name makes FindChild return null and the next call throw.
        joystickImg = transform.FindChild("Knob").GetComponent<Image>();

        // Container
        container = transform.FindChild("Container").gameObject;

        // Assign Child UI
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

        // With autohide the direction visuals stay hidden until a pointer goes down.
        container.SetActive(!autohide);

        // Replaces the inspector colour once per Awake, with alpha 1.
        if (randomizeColor) mainColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));

    }

	void Start(){
		
		// Deactivating here also runs OnDisable, which takes both axes out of CnInputManager in
		// these scenes.
		if(SceneManager.GetActiveScene().name.Equals("Level4") || SceneManager.GetActiveScene().name.Equals("Level5")){
			gameObject.SetActive(false);
		}
	}

    public void OnDrag(PointerEventData ped)
    {
        Vector2 localPointerTurret;


        // The drag is ignored when the screen point can't be projected onto the background rect's
        // plane.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out localPointerTurret))
        {
            // Scales to fractions of the rect size, e.g. -50 in a 100-wide rect gives -0.5.
            localPointerTurret.x = (localPointerTurret.x / bgImg.rectTransform.sizeDelta.x);
            localPointerTurret.y = (localPointerTurret.y / bgImg.rectTransform.sizeDelta.y);

            // The +1 and -1 offsets give -1..1 only when local x runs from -width to 0 and y from
            // 0 to height, as with a bottom-right pivot; there (-0.5, 0.5) becomes (0, 0), the
            // centre.
            inputVector = new Vector3(localPointerTurret.x * 2 + 1, 0, localPointerTurret.y * 2 - 1);
            // Clamps to the unit circle: a corner drag (1, 0, 1) becomes about (0.71, 0, 0.71),
            // while inner points keep their length.
            inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

            // Dividing by 2.5 lets the knob move at most 40% of the background size from its
            // anchor.
            joystickImg.rectTransform.anchoredPosition = new Vector3(inputVector.x * (bgImg.rectTransform.sizeDelta.x / 2.5f), inputVector.z * (bgImg.rectTransform.sizeDelta.y / 2.5f));

            // show user parts of the joystick
            CheckRegionColor();


        }
    }

    void CheckRegionColor()
    {
        // Atan2(x, z) measures from straight up (0°) clockwise, so right is 90°, left -90° and
        // down ±180°; a zero vector gives 0°.
        float angle = Mathf.Atan2(inputVector.x, inputVector.z) * Mathf.Rad2Deg;

        // North includes its ±45 edges and south includes ±135, while east and west exclude them,
        // so at exactly 45° only north lights.
        if (angle >= -45 && angle <= 45)
        {
			north.color = new Color(mainColor.r, mainColor.g, mainColor.b, 1f);
        }
        else
        {
			north.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

        if ((angle >= 135 || angle <= -135))
        {
			south.color = new Color(mainColor.r, mainColor.g, mainColor.b, 1f);
        }
        else
        {
			south.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

        // East lights for leftward drags (-135..-45) and west for rightward ones (45..135).
        if ((angle > -135 && angle < -45))
        {
			east.color = new Color(mainColor.r, mainColor.g, mainColor.b, 1f);
        }
        else
        {
			east.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

        if ((angle > 45 && angle < 135))
        {
			west.color = new Color(mainColor.r, mainColor.g, mainColor.b, 1f);
        }
        else
        {
			west.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

		// partial

		if ((angle > 45 && angle < 90) || (angle < -45 && angle > -90))
        {
			// Partial images use the lower alpha and overlap the full regions: partialNorth covers
			// the halves of the side regions nearest up (45..90 and -90..-45), partialSouth the
			// halves nearest down.
			partialNorth.color = new Color(mainColor.r, mainColor.g, mainColor.b, colorPercentPartialRegion / 100f);
        }
        else
        {
			partialNorth.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

		if ((angle > 90 && angle < 135) || (angle < -90 && angle > -135))
        {
			partialSouth.color = new Color(mainColor.r, mainColor.g, mainColor.b, colorPercentPartialRegion / 100f);
        }
        else
        {
			partialSouth.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

		// partialEast lights below -135 and between -45 and 0, and partialWest mirrors it on the
		// right; at exactly 0° neither lights.
		if ((angle < -135 || angle > -45 && angle < 0 ))
        {
			partialEast.color = new Color(mainColor.r, mainColor.g, mainColor.b, colorPercentPartialRegion / 100f);
        }
        else
        {
			partialEast.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }

		if ((angle > 0 && angle < 45) || (angle > 135 ))
        {
			partialWest.color = new Color(mainColor.r, mainColor.g, mainColor.b, colorPercentPartialRegion / 100f);
        }
        else
        {
			partialWest.color = new Color(mainColor.r, mainColor.g, mainColor.b, 0f);
        }
    }

    public void OnPointerDown(PointerEventData ped)
    {
        // Reuses OnDrag so that a tap alone places the knob and sets the input at the touch point.
        canFire = true;
        OnDrag(ped);
		hit.color = new Color(mainColor.r, mainColor.g, mainColor.b, colorPercentKnobButton / 100f);
		dots.color = new Color(mainColor.r, mainColor.g, mainColor.b, colorPercentDots / 100f);
        // Shown even with autohide; OnPointerUp restores the autohide state.
        container.SetActive(true);
    }

    public void OnPointerUp(PointerEventData ped)
    {
        canFire = false;
        // Zeroing lets Horizontal and Vertical fall back to the Input Manager axes on the next
        // Update.
        inputVector = Vector3.zero;
        joystickImg.rectTransform.anchoredPosition = Vector3.zero;

		// Alpha 0 on every highlight keeps mainColor's RGB, so the next drag only has to raise
		// alpha.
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
        // Runs every frame, so the virtual axes always hold the latest joystick or fallback value.
        horizontalAxis.Value = Horizontal();
        verticalAxis.Value = Vertical();
    }

    public float Horizontal()
    {
        // A component that is exactly 0, such as x during a straight vertical drag, falls back to
        // the Input Manager axis of the same name; that axis must be defined there, or GetAxis
        // throws.
        if (inputVector.x != 0)
            return inputVector.x;
        else
            return Input.GetAxis("HorizontalTurn");
    }

    public float Vertical()
    {
        if (inputVector.z != 0)
            return inputVector.z;
        else
            return Input.GetAxis("VerticalTurn");
    }
}
