/*
 * Loops its AudioSource's clip and moves the volume toward itsVolume or 0 over a given time.
 * PlayAudio starts a stopped source at volume 0 before ramping up, and StopAudio ramps down and
 * only then stops. Each call cancels the fade already running. The new fade starts from the
 * current volume, so stopping halfway through a fade-in ramps down from the level it reached.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the looping clip of its AudioSource, fading in and out.
/// </summary>
public class LoopAudio : MonoBehaviour
{
    [SerializeField] private float itsVolume = 1f;

    private AudioSource itsAudio;

    private void Awake()
    {
        itsAudio = GetComponent<AudioSource>();
        itsAudio.loop = true;
    }

    public void PlayAudio(float theFadeTime)
    {
        StopAllCoroutines();
        if (!itsAudio.isPlaying)
        {
            itsAudio.volume = 0f;
            itsAudio.Play();
        }
        StartCoroutine(FadeSequence(itsVolume, theFadeTime, false));
    }

    public void StopAudio(float theFadeTime)
    {
        StopAllCoroutines();
        StartCoroutine(FadeSequence(0f, theFadeTime, true));
    }

    private IEnumerator FadeSequence(float theTargetVolume, float theFadeTime, bool theStopFlag)
    {
        float theStartVolume = itsAudio.volume;
        float theStartTime = Time.time;

        while (Time.time - theStartTime < theFadeTime)
        {
            yield return null;
            itsAudio.volume = theStartVolume + (theTargetVolume - theStartVolume) * Mathf.Clamp01((Time.time - theStartTime) / theFadeTime);
        }

        itsAudio.volume = theTargetVolume;
        if (theStopFlag)
        {
            itsAudio.Stop();
        }
    }
}
