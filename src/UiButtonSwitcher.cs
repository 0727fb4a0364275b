/*
 * Lets other scripts switch its object's Button on or off. The Button is fetched once in Awake, so
 * it must already be on the object by then.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonSwitcher : MonoBehaviour
{
    private Button itsButton;

    private void Awake()
    {
        itsButton = GetComponent<Button>();
    }

    public void SetInteractable(bool theValue)
    {
        itsButton.interactable = theValue;
    }
}
