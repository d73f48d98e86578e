/*
 * Turns drags on this UI element into per-frame deltas that other code reads from xValue and
 * yValue. A press lights the child background and sets _isCurrentlyTweaking. A release or a
 * disable clears that flag and either zeroes the values or, with PreserveInertia, leaves Update to
 * decay them toward 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyTouchPadButton : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    public bool    PreserveInertia;
    public float   Friction                  = 3.0f;
    private int    _lastDragFrameNumber;
    public bool    _isCurrentlyTweaking;
    public float   xValue;
    public float   yValue;
    private Image  backgroundImage;
    private Color  originalColor;

    PointerEventData lastOnDragEvent;

    private void Start()
    {
        backgroundImage = transform.GetChild(0).GetComponent<Image>();

        originalColor = backgroundImage.color;
        backgroundImage.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
    }

    public void OnDrag(PointerEventData eventData)
    {
        lastOnDragEvent = eventData;

        xValue = eventData.delta.x;
        yValue = eventData.delta.y;
        // Recorded so Update can tell when the pointer stops moving while still held.
        _lastDragFrameNumber = Time.renderedFrameCount;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _isCurrentlyTweaking = false;

        backgroundImage.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
        if (PreserveInertia == false)
        {
            xValue = 0;
            yValue = 0;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        lastOnDragEvent = eventData;
        _isCurrentlyTweaking = true;
        backgroundImage.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
    }

    private void Update()
    {
        // A held pointer with no drag for more than two rendered frames is standing still, so the
        // delta is cleared; otherwise the last delta would keep being read.
        if (_isCurrentlyTweaking == true && _lastDragFrameNumber < Time.renderedFrameCount - 2)
        {
            xValue = 0;
            yValue = 0;
        }

        if (PreserveInertia == true && _isCurrentlyTweaking == false)
        {
            // Decay scaled by frame time. With Friction 3 and a 0.02 s frame, t is 0.06, so 10
            // becomes 9.4. Lerp clamps t at 1, so a frame of 1/Friction seconds or longer sets the
            // value to 0.
            xValue = Mathf.Lerp(xValue, 0, Friction * Time.deltaTime);
            yValue = Mathf.Lerp(yValue, 0, Friction * Time.deltaTime);
        }
    }

    private void OnDisable()
    {
        if (lastOnDragEvent != null)
        {
            OnPointerUp(lastOnDragEvent);
        }
    }
}
