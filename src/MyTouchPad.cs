using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag area without a background image: xValue and yValue are the drag movement, back to 0 on
/// release and after two frames without a drag.
/// </summary>
public class MyTouchPad : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public float xValue;
    public float yValue;
    private bool _isCurrentlyTweaking;
    private int _lastDragFrameNumber;

    public void OnDrag(PointerEventData eventData)
    {
        xValue = eventData.delta.x;
        yValue = eventData.delta.y;
        _lastDragFrameNumber = Time.renderedFrameCount;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _isCurrentlyTweaking = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _isCurrentlyTweaking = false;
        xValue = 0;
        yValue = 0;
    }

    private void Update()
    {
        if (_isCurrentlyTweaking == true && _lastDragFrameNumber < Time.renderedFrameCount - 2)
        {
            xValue = 0;
            yValue = 0;
        }
    }
}
