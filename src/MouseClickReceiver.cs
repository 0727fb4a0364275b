using System;
using UnityEngine;

/// <summary>
/// Sits on an object with a BoxCollider2D; MouseClickDispatcher hands it the signals of the mouse
/// button, each with the button number.
/// </summary>
public class MouseClickReceiver : MonoBehaviour
{
    private Action<int> itsClickSignal;
    private Action<int> itsPressSignal;
    private Action<int> itsReleaseSignal;
    private Action<int> itsCancelSignal;

    /// <summary>
    /// 0 until set takes no clicks; 1 and 2 take them.
    /// </summary>
    private int itsTargetType = 0;

    public void SetDelegate(Action<int> theClickSignal, Action<int> thePressSignal, Action<int> theReleaseSignal, Action<int> theCancelSignal)
    {
        itsClickSignal = theClickSignal;
        itsPressSignal = thePressSignal;
        itsReleaseSignal = theReleaseSignal;
        itsCancelSignal = theCancelSignal;
    }

    public void SetTargetType(int theType)
    {
        itsTargetType = theType;
    }

    public bool IsTarget()
    {
        return 0 < itsTargetType;
    }

    public void Press(int theButton)
    {
        itsPressSignal?.Invoke(theButton);
    }

    /// <summary>
    /// Released over this receiver: the release, then the click.
    /// </summary>
    public void Release(int theButton)
    {
        itsReleaseSignal?.Invoke(theButton);
        itsClickSignal?.Invoke(theButton);
    }

    /// <summary>
    /// Released elsewhere after a press here.
    /// </summary>
    public void Cancel(int theButton)
    {
        itsCancelSignal?.Invoke(theButton);
    }
}
