/*
 * Assigns sprites from GameSpriteProvider's tables to the named children of LeftPanel and
 * RightPanel once, at Start, then removes itself. Every child is found by name, so renaming one in
 * the hierarchy makes Find return null and the setup throw a NullReferenceException.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSetup : MonoBehaviour
{
    private void Start()
    {
        Transform theTransform = transform;

        Transform itsLeftPanel = theTransform.Find("LeftPanel");
        Transform itsRightPanel = theTransform.Find("RightPanel");

        Transform itsAudioVolumeSetting = itsLeftPanel.Find("AudioVolumeSetting");


        Sprite[] theDialSprites = GameSpriteProvider.GetDialTable();
        Sprite[] theButtonSprites = GameSpriteProvider.GetButtonTable();
        Sprite[] theDigitSprites = GameSpriteProvider.GetDigitTable();
        Sprite[] theLabelSprites = GameSpriteProvider.GetLabelTable();

        itsLeftPanel.Find("VersionText").GetComponent<Text>().text = "ver. " + Application.version;
        // Label table indices used here are 0 for score, 1 for record, 2 for window size and 3 for
        // volume.
        itsLeftPanel.Find("WindowLabel").GetComponent<Image>().sprite = theLabelSprites[2];
        UiSpriteUtil.SetupTogglesT(itsLeftPanel.Find("WindowSizeSetting"), GameSpriteProvider.GetToggleTable());
        itsLeftPanel.Find("VolumeLabel").GetComponent<Image>().sprite = theLabelSprites[3];

        // Dial table entry 0 goes on the setting itself and entry 1 on the pointer, and entry 2 is
        // shared by the up and down buttons.
        itsAudioVolumeSetting.GetComponent<Image>().sprite = theDialSprites[0];
        itsAudioVolumeSetting.Find("AudioVolumePointer").GetComponent<Image>().sprite = theDialSprites[1];
        itsAudioVolumeSetting.Find("AudioVolumeButtonU").GetComponent<Image>().sprite = theDialSprites[2];
        itsAudioVolumeSetting.Find("AudioVolumeButtonD").GetComponent<Image>().sprite = theDialSprites[2];

        // The last argument is each button's start index into the button table: 0 for Quit, 4 for
        // Help and 8 for Start.
        UiSpriteUtil.SetupButtonS(itsLeftPanel.Find("QuitButton"), theButtonSprites, 0);
        UiSpriteUtil.SetupButtonS(itsLeftPanel.Find("HelpButton"), theButtonSprites, 4);

        UiSpriteUtil.SetupButtonS(itsRightPanel.Find("StartButton"), theButtonSprites, 8);

        itsRightPanel.Find("ScoreLabel").GetComponent<Image>().sprite = theLabelSprites[0];
        // The score display, the five record displays and the remaining-tile display all share one
        // digit table.
        itsRightPanel.Find("ScoreDisplay").GetComponent<NumberDisplay>().SetDigitSprites(theDigitSprites);
        itsRightPanel.Find("RecordLabel").GetComponent<Image>().sprite = theLabelSprites[1];
        itsRightPanel.Find("RecordDisplay0").GetComponent<NumberDisplay>().SetDigitSprites(theDigitSprites);
        itsRightPanel.Find("RecordDisplay1").GetComponent<NumberDisplay>().SetDigitSprites(theDigitSprites);
        itsRightPanel.Find("RecordDisplay2").GetComponent<NumberDisplay>().SetDigitSprites(theDigitSprites);
        itsRightPanel.Find("RecordDisplay3").GetComponent<NumberDisplay>().SetDigitSprites(theDigitSprites);
        itsRightPanel.Find("RecordDisplay4").GetComponent<NumberDisplay>().SetDigitSprites(theDigitSprites);
        itsRightPanel.Find("TileRemainDisplay").GetComponent<NumberDisplay>().SetDigitSprites(theDigitSprites);

        Destroy(this);
    }
}
