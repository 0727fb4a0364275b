/*
 * Fades the background colour of the Camera on the same object toward a target over a given time,
 * one fade at a time. A call made while a fade is running stops it and starts again from the
 * colour the camera shows at that moment. Fade times of 0.02 seconds or less set the colour at
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraBackgroundFader : MonoBehaviour
{
    private bool itsBusyFlag = false;

    public void FadeColor(Color theTargetColor, float theFadeTime)
    {
        if(itsBusyFlag)
        {
            StopAllCoroutines();
        }
        else
        {
            itsBusyFlag = true;
        }

        if(0.02f < theFadeTime)
        {
            StartCoroutine(FadeSequence(theTargetColor, theFadeTime));
        }
        else
        {
            GetComponent<Camera>().backgroundColor = theTargetColor;
        }
    }

    private IEnumerator FadeSequence(Color theTargetColor, float theFadeTime)
    {
        Camera theCamera = GetComponent<Camera>();
        Color theStartColor = theCamera.backgroundColor;
        // The start time is taken before the two waiting frames, so that wait counts toward the
        // fade time.
        float theStartTime = Time.time;

        //カメラの背景色が適用されるまでのタイムラグ(２フレーム待つ)
        yield return null;
        yield return null;

        while (true)
        {
            yield return null;
            float theTimeoffset = Time.time - theStartTime;

            if(theTimeoffset < theFadeTime)
            {
                // The fraction is elapsed time over fade time; 0.25 seconds into a 1-second fade
                // gives a colour a quarter of the way to the target.
                theCamera.backgroundColor = Color.Lerp(theStartColor, theTargetColor, theTimeoffset / theFadeTime);
            }
            else
            {
                break;
            }
        }

        // The loop exits before the fraction reaches 1, so the exact target is set here.
        theCamera.backgroundColor = theTargetColor;
        itsBusyFlag = false;
    }
}
