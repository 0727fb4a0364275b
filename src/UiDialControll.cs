using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A dial of 0 to 100: its AudioVolumePointer child points 135 degrees left of the top at 0 and as
/// far right at 100. Dragging the dial, or clicking AudioVolumeButtonU or D for one step, changes
/// the value and signals start, the values and stop.
/// </summary>
public class UiDialControll : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Transform itsPointer;
    private Action itsStartSignal;
    private Action itsStopSignal;
    private Action<int> itsValueSignal;

    private int itsValue;
    private bool isActive = true;
    private bool isDragging;

    private void Awake()
    {
        itsPointer = transform.Find("AudioVolumePointer");
    }

    public void SetDelegate(Action theStartSignal, Action theStopSignal, Action<int> theValueSignal)
    {
        itsStartSignal = theStartSignal;
        itsStopSignal = theStopSignal;
        itsValueSignal = theValueSignal;
    }

    /// <summary>
    /// Turns the pointer without signalling.
    /// </summary>
    public void SetValue(int theValue)
    {
        itsValue = Mathf.Clamp(theValue, 0, 100);
        // z turns anticlockwise, so 0 is at 135 and 100 at -135.
        itsPointer.eulerAngles = new Vector3(0f, 0f, 135f - itsValue * 2.7f);
    }

    public void SetActive(bool theValue)
    {
        isActive = theValue;
    }

    /// <summary>
    /// The click of AudioVolumeButtonU (+1) or AudioVolumeButtonD (-1).
    /// </summary>
    public void StepValue(int theStep)
    {
        if (isActive)
        {
            itsStartSignal();
            ChangeValue(itsValue + theStep);
            itsStopSignal();
        }
    }

    public void OnBeginDrag(PointerEventData theEventData)
    {
        isDragging = isActive;
        if (isDragging)
        {
            itsStartSignal();
            ChangeValue(PointToValue(theEventData.position));
        }
    }

    public void OnDrag(PointerEventData theEventData)
    {
        if (isDragging)
        {
            ChangeValue(PointToValue(theEventData.position));
        }
    }

    public void OnEndDrag(PointerEventData theEventData)
    {
        if (isDragging)
        {
            isDragging = false;
            itsStopSignal();
        }
    }

    private int PointToValue(Vector2 thePoint)
    {
        Vector2 theOffset = thePoint - (Vector2)transform.position;
        // Degrees clockwise from the top of the dial.
        float theAngle = Mathf.Atan2(theOffset.x, theOffset.y) * Mathf.Rad2Deg;

        return Mathf.RoundToInt((theAngle + 135f) / 2.7f);
    }

    private void ChangeValue(int theValue)
    {
        int theOldValue = itsValue;

        SetValue(theValue);
        if (itsValue != theOldValue)
        {
            itsValueSignal(itsValue);
        }
    }
}
