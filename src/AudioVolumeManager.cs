/*
 * Keeps a volume position from 0 to 1000 and maps it to the global AudioListener volume on an
 * exponential curve, so that low positions change loudness gently. Awake loads the position from
 * PlayerPrefs when a key is set. A change is stored only when SavePrefs is called, and an empty
 * key turns off both loading and saving.
 */
using UnityEngine;
using UnityEngine.Events;

//Volume: 0.0(OFF) - 1.0(FULL)
//Position 0(OFF) - 1000(FULL)

public class AudioVolumeManager : MonoBehaviour
{
    [SerializeField] string itsPrefsKey;
    [SerializeField] int itsDefaultPosition;

    private int itsCurrentPosition;

    private void Awake()
    {
        if(0 < itsPrefsKey.Length)
        {
            itsCurrentPosition = Mathf.Clamp(PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition), 0, 1000);
        }
        else
        {
            itsCurrentPosition = Mathf.Clamp(itsDefaultPosition, 0, 1000);
        }

        SetAudioVolume(itsCurrentPosition);
    }

    public void SetVolumePosition(int thePosition)
    {
        itsCurrentPosition = Mathf.Clamp(thePosition, 0, 1000);
        SetAudioVolume(itsCurrentPosition);
    }

    public int LinearToPosition(float theLinearPosition)
    {
        // Inverse of the curve in SetAudioVolume: linear 1 gives 1000 and linear 0 gives 0.
        return Mathf.RoundToInt(Mathf.Log(theLinearPosition * 100f + 1f, 101f) * 1000f);
    }

    public int RefVolumePosition()
    {
        return itsCurrentPosition;
    }

    public void SavePrefs()
    {
        if (0 < itsPrefsKey.Length)
        {
            PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
        }
    }

    private void SetAudioVolume(int thePosition)
    {
        // Volume is (101^(p/1000) − 1) / 100, so position 0 gives 0, 1000 gives 1 and 500 gives
        // about 0.09.
        AudioListener.volume = Mathf.Clamp01((Mathf.Pow(101f, thePosition * 0.001f) - 1f) / 100f);
    }
}
