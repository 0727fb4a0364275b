using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The full-screen fader: its Image covers the screen at the start and fades away, and fades in
/// again to leave.
/// </summary>
public class GlobalFader : MonoBehaviour
{
    private static GlobalFader itsInstance;
    private static float itsStartTime;
    private static Action itsStartAction;
    private static Action itsEndAction;

    private Image itsImage;

    private void Awake()
    {
        itsInstance = this;
        itsImage = GetComponent<Image>();
    }

    private void Start()
    {
        Color theColor = itsImage.color;

        theColor.a = 1f;
        itsImage.enabled = true;
        itsImage.color = theColor;
        itsStartAction?.Invoke();
        theColor.a = 0f;
        StartCoroutine(FadeSequence(theColor, itsStartTime, itsEndAction));
    }

    /// <summary>
    /// At its Start the fader covers the screen, calls theStartAction, fades away over theTime and
    /// calls theEndAction.
    /// </summary>
    public static void SetStartAction(float theTime, Action theStartAction, Action theEndAction)
    {
        itsStartTime = theTime;
        itsStartAction = theStartAction;
        itsEndAction = theEndAction;
    }

    /// <summary>
    /// Fades in to theColor over theTime, then calls theEndAction.
    /// </summary>
    public static void FadeOut(float theTime, Color theColor, Action theEndAction)
    {
        Color theClearColor = theColor;

        theClearColor.a = 0f;
        itsInstance.StopAllCoroutines();
        itsInstance.itsImage.enabled = true;
        itsInstance.itsImage.color = theClearColor;
        itsInstance.StartCoroutine(itsInstance.FadeSequence(theColor, theTime, theEndAction));
    }

    private IEnumerator FadeSequence(Color theTargetColor, float theTime, Action theEndAction)
    {
        Color theStartColor = itsImage.color;
        float theStartTime = Time.time;

        while (Time.time - theStartTime < theTime)
        {
            yield return null;
            itsImage.color = Color.Lerp(theStartColor, theTargetColor, (Time.time - theStartTime) / theTime);
        }

        itsImage.color = theTargetColor;
        // A clear fader no longer covers the screen.
        itsImage.enabled = 0f < theTargetColor.a;
        theEndAction?.Invoke();
    }
}
