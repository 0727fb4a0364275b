using UnityEngine;
using UnityEngine.UI;

public static class UiSpriteUtil
{
    /// <summary>
    /// The button shows sprite theFirst; the next three are its highlighted, pressed and disabled
    /// sprites.
    /// </summary>
    public static void SetupButtonS(Transform theButton, Sprite[] theSprites, int theFirst)
    {
        SpriteState theState = new SpriteState();

        theButton.GetComponent<Image>().sprite = theSprites[theFirst];
        theState.highlightedSprite = theSprites[theFirst + 1];
        theState.pressedSprite = theSprites[theFirst + 2];
        theState.disabledSprite = theSprites[theFirst + 3];
        theButton.GetComponent<Button>().spriteState = theState;
    }

    /// <summary>
    /// Each child toggle of the group gets background sprite 0 and check mark sprite 1.
    /// </summary>
    public static void SetupTogglesT(Transform theGroup, Sprite[] theSprites)
    {
        for (int i = 0; i < theGroup.childCount; i++)
        {
            Toggle theToggle = theGroup.GetChild(i).GetComponent<Toggle>();
            if (theToggle)
            {
                theToggle.GetComponent<Image>().sprite = theSprites[0];
                ((Image)theToggle.graphic).sprite = theSprites[1];
            }
        }
    }
}
