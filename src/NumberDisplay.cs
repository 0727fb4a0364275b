using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a number on the Images of its children, one digit each, the last child being the ones.
/// Digit sprites 0 to 9 are the digits and 10 the dash.
/// </summary>
public class NumberDisplay : MonoBehaviour
{
    private Image[] itsDigitImage;
    private Sprite[] itsDigitSprite;

    private void Awake()
    {
        itsDigitImage = new Image[transform.childCount];
        for (int i = 0; i < itsDigitImage.Length; i++)
        {
            itsDigitImage[i] = transform.GetChild(i).GetComponent<Image>();
        }
    }

    public void SetDigitSprites(Sprite[] theSprites)
    {
        itsDigitSprite = theSprites;
    }

    /// <summary>
    /// Right-aligned; leading zeros stay blank, and the ones always show, so 0 shows "0".
    /// </summary>
    public void SetValue(int theValue)
    {
        int v = theValue;

        StopAllCoroutines();
        for (int i = itsDigitImage.Length - 1; 0 <= i; i--)
        {
            SetDigit(i, (i == itsDigitImage.Length - 1 || 0 < v) ? v % 10 : -1);
            v /= 10;
        }
    }

    /// <summary>
    /// Shows theCount dashes, right-aligned, for no value.
    /// </summary>
    public void CancelValue(int theCount)
    {
        StopAllCoroutines();
        for (int i = 0; i < itsDigitImage.Length; i++)
        {
            SetDigit(i, (itsDigitImage.Length - theCount <= i) ? 10 : -1);
        }
    }

    public void Blink(int theCount)
    {
        StopAllCoroutines();
        StartCoroutine(BlinkSequence(theCount));
    }

    private IEnumerator BlinkSequence(int theCount)
    {
        for (int i = 0; i < theCount; i++)
        {
            ShowDigits(false);
            yield return new WaitForSeconds(0.15f);
            ShowDigits(true);
            yield return new WaitForSeconds(0.15f);
        }
    }

    /// <summary>
    /// A digit below 0 leaves the place blank.
    /// </summary>
    private void SetDigit(int thePlace, int theDigit)
    {
        itsDigitImage[thePlace].sprite = (theDigit < 0) ? null : itsDigitSprite[theDigit];
        itsDigitImage[thePlace].enabled = (0 <= theDigit);
    }

    private void ShowDigits(bool theValue)
    {
        foreach (Image theImage in itsDigitImage)
        {
            theImage.enabled = theValue && (theImage.sprite != null);
        }
    }
}
