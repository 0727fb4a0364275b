using UnityEngine;

/// <summary>
/// While active, finds the MouseClickReceiver under the pointer when a mouse button goes down and
/// up, and hands it the press, the release and the click, or the cancel.
/// </summary>
public class MouseClickDispatcher : MonoBehaviour
{
    private bool isActive = false;

    /// <summary>
    /// The receiver each of the three buttons went down on, or null.
    /// </summary>
    private MouseClickReceiver[] itsPressedReceiver = new MouseClickReceiver[3];

    public void SetActive(bool theValue)
    {
        isActive = theValue;
    }

    private void Update()
    {
        if (!isActive)
        {
            return;
        }

        for (int theButton = 0; theButton < 3; theButton++)
        {
            if (Input.GetMouseButtonDown(theButton))
            {
                itsPressedReceiver[theButton] = FindReceiver();
                if (itsPressedReceiver[theButton])
                {
                    itsPressedReceiver[theButton].Press(theButton);
                }
            }
            if (Input.GetMouseButtonUp(theButton) && itsPressedReceiver[theButton])
            {
                MouseClickReceiver theReceiver = itsPressedReceiver[theButton];
                itsPressedReceiver[theButton] = null;
                if (theReceiver == FindReceiver())
                {
                    theReceiver.Release(theButton);
                }
                else
                {
                    theReceiver.Cancel(theButton);
                }
            }
        }
    }

    private MouseClickReceiver FindReceiver()
    {
        Collider2D theCollider = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        MouseClickReceiver theReceiver = theCollider ? theCollider.GetComponent<MouseClickReceiver>() : null;

        return (theReceiver && theReceiver.IsTarget()) ? theReceiver : null;
    }
}
