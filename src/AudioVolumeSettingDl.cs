/*
 * Connects a dial control to the AudioVolumeManager and LoopAudio on the same object, with the
 * dial working in tenths of the manager's 0–1000 position. The start callback plays the loop
 * sound, the value callback sets the volume and refreshes the text, and the stop callback saves
 * the position to prefs and stops the sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioVolumeSettingDl : MonoBehaviour
{
    [SerializeField] private UiDialControll itsUiDial;
    [SerializeField] private Text itsAudioVolumeDisplay;

    private AudioVolumeManager itsAudioVolumeManager;
    private LoopAudio itsLoopAudio;
    
    private int itsPosition;
    private bool isOperationAvail;

    private void Awake()
    {
        itsAudioVolumeManager = GetComponent<AudioVolumeManager>();
        itsLoopAudio = GetComponent<LoopAudio>();
    }

    private void Start()
    {
        itsUiDial.SetDelegate(OnDialStart, OnDialStop, OnDialValue);

        // Start runs after the manager's Awake has loaded the stored position; 734 becomes dial
        // value 73.
        itsPosition = Mathf.RoundToInt(itsAudioVolumeManager.RefVolumePosition() * 0.1f);
        itsUiDial.SetValue(itsPosition);
        if (itsAudioVolumeDisplay)
        {
            itsAudioVolumeDisplay.text = itsPosition.ToString("N0");
        }
    }

    public void SetOperationAvail(bool theValue)
    {
        isOperationAvail = theValue;

        itsUiDial.SetActive(isOperationAvail);
    }

    private void OnDialStart()
    {
        itsLoopAudio.PlayAudio(0.1f);
    }

    private void OnDialStop()
    {
        itsAudioVolumeManager.SavePrefs();
        itsLoopAudio.StopAudio(0.1f);
    }

    private void OnDialValue(int theValue)
    {
        itsPosition = theValue;
        // Dial value 73 is sent back as 730, so this class only passes multiples of ten to the
        // manager.
        itsAudioVolumeManager.SetVolumePosition(itsPosition * 10);
        if (itsAudioVolumeDisplay)
        {
            itsAudioVolumeDisplay.text = itsPosition.ToString("N0");
        }
    }
}
