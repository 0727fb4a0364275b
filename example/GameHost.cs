// The host's part, which the Unity player would do: builds the scene that the scripts expect, runs
// its frames, passes the player's commands on as clicks and reads the screen back as text.
// Art and sounds are blank placeholders.
using System;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the scene the game's scripts expect out of plain GameObjects, sets their private fields
/// by reflection and wires button listeners by hand, then drives it one frame at a time through
/// EngineHost. Run turns each command into a button click, a dial drag or a pointer press on a
/// board cell, then runs a fixed stretch of frames. Screen and the readers below it rebuild the
/// view from what is on show: sprites, positions, enabled and interactable flags. None of them read
/// the scripts' own state. Every root is made inactive and all are switched on together at the end,
/// so each component is fully wired before it wakes.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Run also returns this string for any line it cannot match, so it has to list every form Run
    /// accepts.
    /// </summary>
    public const string Commands = "commands: start, help, quit, page N (1-4), close, cell R C (0-7, row 0 at the bottom), volume up, volume down, dial N (0-100), wait S";

    /// <summary>
    /// The 60 frames a second that the wait command assumes make this two seconds a command.
    /// </summary>
    private const int theFramesPerCommand = 120;
    /// <summary>
    /// Indexed by a tile's sprite index mod 4, then by its clockwise quarter turns. Row 1 reads └
    /// unturned and ┌ after one clockwise quarter turn.
    /// </summary>
    private static readonly string[] itsTileLines = { "│─│─", "└┌┐┘", "┴├┬┤", "┼┼┼┼" };

    /// <summary>
    /// These are kept so the readers and Run can find buttons, displays and cells by child name.
    /// </summary>
    private readonly Transform itsLeftPanel;
    private readonly Transform itsRightPanel;
    private readonly Transform itsVolume;
    private readonly Transform itsHelpPanel;
    private readonly Transform itsCellArea;
    private readonly Transform itsTilePool;
    private readonly Transform itsQueue;
    private readonly Image itsMessage;

    /// <summary>
    /// Builds a fresh scene on the data folder, inactive, then activates it in the scripts'
    /// execution order and runs the opening.
    /// </summary>
    public GameHost(string theDataPath, bool isEditor)
    {
        // The version passed on is the first three fields of the scripts' assembly version, such
        // as major.minor.build.
        EngineHost.Reset(theDataPath, isEditor, typeof(UiSetup).Assembly.GetName().Version.ToString(3));

        GameObject theProviders = Make("Providers", null, 0f, 0f, typeof(GameSpriteProvider), typeof(MessageSpriteProvider), typeof(AudioSource), typeof(AudioClipPlayer));
        Set(theProviders.GetComponent<GameSpriteProvider>(), "itsBaseTexture", new Texture2D(512, 512));
        Set(theProviders.GetComponent<MessageSpriteProvider>(), "itsBaseTexture", new Texture2D(256, 250));
        // The field names are built from the sound name, so the loop fills itsTileClip,
        // itsLoopClip and itsEndClip. Each clip is mono with 4410 samples at 44100 Hz, which is a
        // tenth of a second.
        foreach (string theSound in new[] { "Tile", "Loop", "End" })
        {
            Set(theProviders.GetComponent<AudioClipPlayer>(), "its" + theSound + "Clip", AudioClip.Create(theSound.ToLower(), 4410, 1, 44100, false));
            Set(theProviders.GetComponent<AudioClipPlayer>(), "its" + theSound + "Volume", 1f);
        }

        GameObject theCamera = Make("Main Camera", null, 0f, 0f, typeof(Camera), typeof(CameraBackgroundFader));
        // Moved back to z -10 so that objects at z 0 lie in front of the camera.
        theCamera.transform.localPosition = new Vector3(0f, 0f, -10f);

        // The UI stands in screen pixels.
        GameObject theCanvas = Make("Canvas", null, 0f, 0f, typeof(UiSetup));
        itsLeftPanel = Make("LeftPanel", theCanvas.transform, 100f, 300f).transform;
        Make("VersionText", itsLeftPanel, 0f, 260f, typeof(Text));
        Make("WindowLabel", itsLeftPanel, 0f, 220f, typeof(Image));
        Transform theWindowSize = Make("WindowSizeSetting", itsLeftPanel, 0f, 190f).transform;
        // Three toggles, 40 pixels apart. Each has its Checkmark as the Toggle graphic, which
        // shows only while the toggle is on.
        for (int i = 0; i < 3; i++)
        {
            GameObject theToggle = Make("WindowSize" + i, theWindowSize, i * 40f, 0f, typeof(Image), typeof(Toggle));
            theToggle.GetComponent<Toggle>().graphic = Make("Checkmark", theToggle.transform, 0f, 0f, typeof(Image)).GetComponent<Image>();
        }
        Make("VolumeLabel", itsLeftPanel, 0f, 140f, typeof(Image));
        // All the volume scripts share this object. UiDialControll looks up its AudioVolumePointer
        // child in Awake, so the pointer made on the next line must exist before the roots are
        // activated.
        itsVolume = Make("AudioVolumeSetting", itsLeftPanel, 0f, 60f, typeof(Image), typeof(UiDialControll), typeof(AudioVolumeManager), typeof(AudioSource), typeof(LoopAudio), typeof(AudioVolumeSettingDl)).transform;
        Make("AudioVolumePointer", itsVolume, 0f, 0f, typeof(Image));
        UiDialControll theDial = itsVolume.GetComponent<UiDialControll>();
        // Each button steps the dial by one. StepValue does nothing while the dial is inactive.
        MakeButton("AudioVolumeButtonU", itsVolume, 60f, 20f, true).onClick.AddListener(() => theDial.StepValue(1));
        MakeButton("AudioVolumeButtonD", itsVolume, 60f, -20f, true).onClick.AddListener(() => theDial.StepValue(-1));
        // LoopAudio on this same object sets this source to loop.
        itsVolume.GetComponent<AudioSource>().clip = AudioClip.Create("dial", 4410, 1, 44100, false);
        Set(itsVolume.GetComponent<AudioVolumeManager>(), "itsPrefsKey", "AudioVolume");
        Set(itsVolume.GetComponent<AudioVolumeManager>(), "itsDefaultPosition", 735);
        Set(itsVolume.GetComponent<AudioVolumeSettingDl>(), "itsUiDial", theDial);
        Set(itsVolume.GetComponent<AudioVolumeSettingDl>(), "itsAudioVolumeDisplay", Make("AudioVolumeDisplay", itsVolume, 0f, -60f, typeof(Text)).GetComponent<Text>());
        // Quit, Help and Start start out not interactable. A Button ignores pointer clicks while
        // interactable is false, so Run's clicks on them do nothing until GameMasterController
        // turns them on through their UiButtonSwitcher.
        Button theQuitButton = MakeButton("QuitButton", itsLeftPanel, 0f, -100f, false);
        Button theHelpButton = MakeButton("HelpButton", itsLeftPanel, 0f, -170f, false);

        itsRightPanel = Make("RightPanel", theCanvas.transform, 860f, 300f).transform;
        Button theStartButton = MakeButton("StartButton", itsRightPanel, 0f, 240f, false);
        Make("ScoreLabel", itsRightPanel, 0f, 180f, typeof(Image));
        NumberDisplay theScoreDisplay = MakeDisplay("ScoreDisplay", 150f, 4);
        Make("RecordLabel", itsRightPanel, 0f, 100f, typeof(Image));
        NumberDisplay[] theRecordDisplays = new NumberDisplay[5];
        for (int i = 0; i < 5; i++)
        {
            // Records go down 40 pixels each, at y 70, 30, -10, -50 and -90.
            theRecordDisplays[i] = MakeDisplay("RecordDisplay" + i, 70f - i * 40f, 4);
        }
        NumberDisplay theTileRemainDisplay = MakeDisplay("TileRemainDisplay", -160f, 3);

        GameObject theMessage = Make("Message", null, 480f, 300f, typeof(Image), typeof(MessageManager));
        itsMessage = theMessage.GetComponent<Image>();
        Set(theMessage.GetComponent<MessageManager>(), "itsImage", itsMessage);

        GameObject theHelp = Make("Help", null, 480f, 300f, typeof(HelpManager));
        HelpManager theHelpManager = theHelp.GetComponent<HelpManager>();
        Set(theHelpManager, "itsHelpTexture", new Texture2D(1024, 1024));
        itsHelpPanel = Make("HelpPanel", theHelp.transform, 0f, 0f).transform;
        // The panel is off by its own flag, and HelpPage reads that flag. It therefore stays
        // hidden after the roots are activated, until something sets it active.
        itsHelpPanel.gameObject.SetActive(false);
        Make("HelpBody", itsHelpPanel, 0f, 0f, typeof(Image));
        Make("PageMark", itsHelpPanel, -256f, 180f, typeof(Image));
        for (int i = 0; i < 4; i++)
        {
            // The index is copied into a fresh local for each pass. A lambda that captured the for
            // variable itself would see its final value, 4, on every button. PageButtonN calls
            // HelpPage(N - 1).
            int thePage = i;
            // Buttons sit 70 pixels apart, at y 180, 110, 40 and -30. HelpPage() reverses this
            // spacing from where PageMark ends up.
            MakeButton("PageButton" + (i + 1), itsHelpPanel, -256f, 180f - i * 70f, true).onClick.AddListener(() => theHelpManager.HelpPage(thePage));
            Make("PageLabel" + (i + 1), itsHelpPanel, -256f, 180f - i * 70f, typeof(Image));
        }
        MakeButton("CloseButton", itsHelpPanel, -256f, -120f, true).onClick.AddListener(theHelpManager.HelpClose);
        Make("CloseLabel", itsHelpPanel, -256f, -120f, typeof(Image));

        GameObject theScore = Make("Score", null, 0f, 0f, typeof(UserDataManager), typeof(ScoreManager));
        Set(theScore.GetComponent<UserDataManager>(), "itsFileName", "records.dat");
        Set(theScore.GetComponent<ScoreManager>(), "itsScoreDisplay", theScoreDisplay);
        Set(theScore.GetComponent<ScoreManager>(), "itsRecordDisplay", theRecordDisplays);

        // The board's cells are one unit apart, centred on the camera; the pool waits off screen.
        GameObject theField = Make("GameField", null, 0f, 0f, typeof(GameFieldController), typeof(FieldSpriteSetup));
        Set(theField.GetComponent<GameFieldController>(), "itsScoreManager", theScore.GetComponent<ScoreManager>());
        Set(theField.GetComponent<GameFieldController>(), "itsTileRemainDisplay", theTileRemainDisplay);
        itsCellArea = Make("CellArea", theField.transform, -3.5f, -3.5f).transform;
        // Cells are looked up as "GameCell" followed by the row and then the column, so GameCell37
        // is row 3, column 7.
        Make("GameCell00", itsCellArea, 0f, 0f, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(MouseClickReceiver), typeof(GameCellController));
        itsTilePool = Make("TilePool", theField.transform, -7f, -6.5f, typeof(TilePoolManager)).transform;
        Make("GameTile000", itsTilePool, 0f, 0f, typeof(SpriteRenderer), typeof(GameTileController));
        // The queue sits on the same point as QueueFrame. Queue() reads whichever pool tile rests
        // exactly on this position.
        itsQueue = Make("TileQueue", theField.transform, 5.5f, 2.5f, typeof(SpriteRenderer), typeof(TileQueueManager)).transform;
        Make("CellFrame", theField.transform, 0f, 0f, typeof(SpriteRenderer));
        Make("QueueFrame", theField.transform, 5.5f, 2.5f, typeof(SpriteRenderer));

        GameObject theMaster = Make("GameMaster", null, 0f, 4.5f, typeof(SpriteRenderer), typeof(GameMasterController), typeof(MouseClickDispatcher));
        GameMasterController theController = theMaster.GetComponent<GameMasterController>();
        Set(theController, "itsGameField", theField.GetComponent<GameFieldController>());
        Set(theController, "itsHelpManager", theHelpManager);
        // GetComponent finds a UiButtonSwitcher here because MakeButton adds one to every button.
        Set(theController, "itsStartButton", theStartButton.GetComponent<UiButtonSwitcher>());
        Set(theController, "itsHelpButton", theHelpButton.GetComponent<UiButtonSwitcher>());
        Set(theController, "itsQuitButton", theQuitButton.GetComponent<UiButtonSwitcher>());
        Set(theController, "itsBackgroundFader", theCamera.GetComponent<CameraBackgroundFader>());
        theStartButton.onClick.AddListener(theController.CommandStart);
        theHelpButton.onClick.AddListener(theController.CommandHelp);
        theQuitButton.onClick.AddListener(theController.CommandQuit);

        GameObject theFader = Make("Fader", null, 480f, 300f, typeof(Image), typeof(FaderSpriteSetup), typeof(GlobalFader));
        // GlobalFader.Start raises this colour's alpha to 1 to cover the screen, then fades it to
        // alpha 0.
        theFader.GetComponent<Image>().color = new Color32(221, 238, 255, 255);

        // Roots is copied first, so the loop does not enumerate it while activation runs the
        // scripts' Awake and Start.
        foreach (Transform theRoot in new System.Collections.Generic.List<Transform>(EngineHost.Roots))
        {
            theRoot.gameObject.SetActive(true);
        }
        // The opening runs 90 + 120 = 210 frames.
        RunFrames(90 + theFramesPerCommand);
    }

    public bool HasQuit => EngineHost.QuitRequested;

    /// <summary>
    /// Runs one command and about two seconds of frames, then gives the screen; an unknown command
    /// gives the list of commands.
    /// </summary>
    public string Run(string theLine)
    {
        // Runs of spaces collapse, so "volume   up" rejoins as "volume up" and matches below.
        string[] theWords = theLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string theCommand = string.Join(" ", theWords);
        int theFrames = theFramesPerCommand;

        if (theCommand == "start" || theCommand == "quit")
        {
            Click(theCommand == "start" ? itsRightPanel : itsLeftPanel, theCommand == "start" ? "StartButton" : "QuitButton");
        }
        else if (theCommand == "help" || theCommand == "close")
        {
            Click(theCommand == "help" ? itsLeftPanel : itsHelpPanel, theCommand == "help" ? "HelpButton" : "CloseButton");
        }
        else if (theCommand == "volume up" || theCommand == "volume down")
        {
            Click(itsVolume, theCommand == "volume up" ? "AudioVolumeButtonU" : "AudioVolumeButtonD");
        }
        else if (theWords.Length == 2 && theWords[0] == "page" && Number(theWords[1], 1, 4, out int thePage))
        {
            Click(itsHelpPanel, "PageButton" + thePage);
        }
        else if (theWords.Length == 2 && theWords[0] == "dial" && Number(theWords[1], 0, 100, out int theValue))
        {
            Drag(theValue);
        }
        else if (theWords.Length == 2 && theWords[0] == "wait" && float.TryParse(theWords[1], out float theSeconds) && 0f <= theSeconds && theSeconds <= 600f)
        {
            theFrames = (int)(theSeconds * 60f);
        }
        else if (theWords.Length == 3 && theWords[0] == "cell" && Number(theWords[1], 0, 7, out int theRow) && Number(theWords[2], 0, 7, out int theColumn))
        {
            ClickCell(theRow, theColumn);
        }
        else
        {
            // No frames run for an unknown command.
            return Commands;
        }
        RunFrames(theFrames);
        return Screen();
    }

    public void RunFrames(int theCount)
    {
        // Stops early once quit has been requested, so a quit click ends the run and the console
        // loop.
        for (int i = 0; i < theCount && !EngineHost.QuitRequested; i++)
        {
            EngineHost.RunFrame();
        }
    }

    /// <summary>
    /// A left click: the pointer goes to the cell's screen point, the button is down for one frame
    /// and up the next.
    /// </summary>
    public void ClickCell(int theRow, int theColumn)
    {
        // The pointer is placed at the cell's centre as the main camera projects it.
        // MouseClickDispatcher needs a button-down on one Update and a button-up on a later one at
        // the same point to release and click the same receiver. That only happens while the
        // dispatcher is active.
        EngineHost.MovePointer(Camera.main.WorldToScreenPoint(itsCellArea.Find("GameCell" + theRow + theColumn).position));
        EngineHost.SetButton(0, true);
        RunFrames(1);
        EngineHost.SetButton(0, false);
        RunFrames(1);
    }

    /// <summary>
    /// The screen as text: the board with row 7 on top, the queue, the displays, the message, the
    /// buttons that are on, the volume and the help page.
    /// </summary>
    public string Screen()
    {
        StringBuilder theScreen = new StringBuilder();
        // Rows are printed from 7 down to 0, so row 0 comes out at the bottom, as Commands
        // describes.
        for (int theRow = 7; 0 <= theRow; theRow--)
        {
            theScreen.Append(theRow).Append(' ');
            for (int theColumn = 0; theColumn < 8; theColumn++)
            {
                theScreen.Append(Cell(theRow, theColumn));
            }
            theScreen.AppendLine();
        }
        // The header begins with two spaces to line up under the row number and its space.
        theScreen.AppendLine("  01234567   queue " + Queue());
        theScreen.AppendLine("score " + Display("ScoreDisplay") + "   tiles left " + Display("TileRemainDisplay"));
        theScreen.Append("records");
        for (int i = 0; i < 5; i++)
        {
            theScreen.Append(' ').Append(Display("RecordDisplay" + i));
        }
        theScreen.AppendLine();
        // Message() returns -1 while no message image is enabled, which prints "none".
        theScreen.AppendLine("message " + (0 <= Message() ? Message().ToString() : "none"));
        theScreen.Append("Start " + OnOff(itsRightPanel, "StartButton") + "   Help " + OnOff(itsLeftPanel, "HelpButton") + "   Quit " + OnOff(itsLeftPanel, "QuitButton"));
        theScreen.AppendLine("   volume " + Volume());
        if (0 < HelpPage())
        {
            theScreen.AppendLine("help page " + HelpPage());
        }
        return theScreen.ToString();
    }

    /// <summary>
    /// A tile by the lines it links, '.' for a ready empty cell and '#' for a blocked one.
    /// </summary>
    public char Cell(int theRow, int theColumn)
    {
        Transform theCell = itsCellArea.Find("GameCell" + theRow + theColumn);
        // A resting tile takes precedence. Only an empty cell is judged by its colour, and a red
        // channel below full counts as blocked.
        char theTile = TileAt(theCell.position);

        if (theTile != ' ')
        {
            return theTile;
        }
        return theCell.GetComponent<SpriteRenderer>().color.r < 1f ? '#' : '.';
    }

    /// <summary>
    /// The resting tile at a point: its tile sprite (4 to 7 are the highlighted 0 to 3) and its
    /// turn; ' ' for none.
    /// </summary>
    public char TileAt(Vector3 thePoint)
    {
        for (int i = 0; i < itsTilePool.childCount; i++)
        {
            Transform theTile = itsTilePool.GetChild(i);
            // Only x and y are compared, within 0.01, so z does not matter. The first pool child
            // on the point wins.
            if (Math.Abs(theTile.position.x - thePoint.x) < 0.01f && Math.Abs(theTile.position.y - thePoint.y) < 0.01f)
            {
                // The mod 4 folds highlighted sprites 4 to 7 onto the same shapes as 0 to 3.
                int theSprite = Array.IndexOf(GameSpriteProvider.GetTileTable(), theTile.GetComponent<SpriteRenderer>().sprite) % 4;
                // 360 - z turns the anticlockwise z into clockwise degrees. For example, z 270
                // gives 90/90 = 1, and z 0 gives 360/90 = 4, which mod 4 is 0.
                int theTurn = Mathf.RoundToInt((360f - theTile.eulerAngles.z) / 90f) % 4;
                return itsTileLines[theSprite][theTurn];
            }
        }
        return ' ';
    }

    public char Queue()
    {
        return TileAt(itsQueue.position);
    }

    /// <summary>
    /// The digits a display shows, read back from their sprites, '-' for the dash; an Image with no
    /// digit shows nothing.
    /// </summary>
    public string Display(string theName)
    {
        Transform theDisplay = itsRightPanel.Find(theName);
        StringBuilder theDigits = new StringBuilder();

        for (int i = 0; i < theDisplay.childCount; i++)
        {
            Image theImage = theDisplay.GetChild(i).GetComponent<Image>();
            // Blank places are disabled and have no sprite, so a four-digit display showing 42
            // reads "42". During the off half of a blink it reads "".
            int theDigit = Array.IndexOf(GameSpriteProvider.GetDigitTable(), theImage.sprite);
            if (theImage.enabled && 0 <= theDigit)
            {
                theDigits.Append(theDigit == 10 ? '-' : (char)('0' + theDigit));
            }
        }
        return theDigits.ToString();
    }

    /// <summary>
    /// The index of the message shown, or -1.
    /// </summary>
    public int Message()
    {
        // The index is the message sprite's position in the provider's table.
        return itsMessage.enabled ? Array.IndexOf(MessageSpriteProvider.GetSpriteTable(), itsMessage.sprite) : -1;
    }

    public bool IsOn(string theButton)
    {
        // The left panel is searched first, then the right.
        Transform theObject = itsLeftPanel.Find(theButton) ?? itsRightPanel.Find(theButton);
        return theObject.GetComponent<Button>().interactable;
    }

    public string Volume()
    {
        return itsVolume.Find("AudioVolumeDisplay").GetComponent<Text>().text;
    }

    /// <summary>
    /// The page the mark points at, 1 to 4, while the help panel is open; else 0.
    /// </summary>
    public int HelpPage()
    {
        // For example, a mark at y 40 gives (180 - 40)/70 + 1 = 3.
        return itsHelpPanel.gameObject.activeSelf ? Mathf.RoundToInt((180f - itsHelpPanel.Find("PageMark").localPosition.y) / 70f) + 1 : 0;
    }

    public T Find<T>(string theRoot)
    {
        // Returns the component on the first root with that name, or default when no root matches.
        foreach (Transform theTransform in EngineHost.Roots)
        {
            if (theTransform.gameObject.name == theRoot)
            {
                return theTransform.GetComponent<T>();
            }
        }
        return default(T);
    }

    /// <summary>
    /// The event system's part: a click on a button.
    /// </summary>
    private void Click(Transform thePanel, string theButton)
    {
        // Calls the Button directly rather than through an event system. Button acts only on a
        // left-button click while interactable, and left is the default button of fresh event
        // data.
        thePanel.Find(theButton).GetComponent<Button>().OnPointerClick(new PointerEventData());
    }

    /// <summary>
    /// Drags the dial from where its pointer points to where value theValue would be, in ten
    /// frames.
    /// </summary>
    private void Drag(int theValue)
    {
        UiDialControll theDial = itsVolume.GetComponent<UiDialControll>();
        // This reverses SetValue's z = 135 - 2.7 × value. For example, z 135 gives 0 and z 0 gives
        // 50.
        float theStart = (135f - itsVolume.Find("AudioVolumePointer").eulerAngles.z) / 2.7f;
        PointerEventData theData = new PointerEventData();

        // Eleven points run in equal steps from the start value to the target, each 40 units from
        // the dial's centre. The sine goes to x and the cosine to y, matching the Atan2(x, y) in
        // PointToValue. Value 100 puts the point at 135 degrees, about (28.3, -28.3), which reads
        // back as (135 + 135)/2.7 = 100.
        for (int i = 0; i <= 10; i++)
        {
            float theAngle = ((theStart + (theValue - theStart) * i / 10f) * 2.7f - 135f) * Mathf.Deg2Rad;
            theData.position = new Vector2(itsVolume.position.x + (float)Math.Sin(theAngle) * 40f, itsVolume.position.y + (float)Math.Cos(theAngle) * 40f);
            // The drag begins on the first point only. Every point, the first included, is then
            // dragged to and followed by one frame.
            if (i == 0)
            {
                theDial.OnBeginDrag(theData);
            }
            theDial.OnDrag(theData);
            RunFrames(1);
        }
        theDial.OnEndDrag(theData);
    }

    private static bool Number(string theWord, int theMin, int theMax, out int theValue)
    {
        // True only when the word parses and lies within both bounds, inclusive.
        return int.TryParse(theWord, out theValue) && theMin <= theValue && theValue <= theMax;
    }

    private string OnOff(Transform thePanel, string theButton)
    {
        return thePanel.Find(theButton).GetComponent<Button>().interactable ? "on" : "off";
    }

    /// <summary>
    /// Roots are built inactive; children are made under their parent before their components.
    /// </summary>
    private static GameObject Make(string theName, Transform theParent, float x, float y, params Type[] theComponents)
    {
        GameObject theObject = new GameObject(theName);

        if (theParent == null)
        {
            theObject.SetActive(false);
        }
        else
        {
            // Passing false keeps local rather than world values, so the position set next is
            // relative to the parent. For UI that is the parent's pixels.
            theObject.transform.SetParent(theParent, false);
        }
        theObject.transform.localPosition = new Vector3(x, y, 0f);
        foreach (Type theType in theComponents)
        {
            theObject.AddComponent(theType);
        }
        return theObject;
    }

    private static Button MakeButton(string theName, Transform theParent, float x, float y, bool isInteractable)
    {
        // The Button is made before its UiButtonSwitcher, which caches the Button in Awake.
        Button theButton = Make(theName, theParent, x, y, typeof(Image), typeof(Button), typeof(UiButtonSwitcher)).GetComponent<Button>();
        theButton.interactable = isInteractable;
        return theButton;
    }

    private NumberDisplay MakeDisplay(string theName, float y, int theDigits)
    {
        // Digit children are made 20 pixels apart in order. NumberDisplay collects them in child
        // order, so the last one holds the ones.
        GameObject theDisplay = Make(theName, itsRightPanel, 0f, y, typeof(NumberDisplay));
        for (int i = 0; i < theDigits; i++)
        {
            Make("Digit" + i, theDisplay.transform, i * 20f, 0f, typeof(Image));
        }
        return theDisplay.GetComponent<NumberDisplay>();
    }

    private static void Set(object theTarget, string theField, object theValue)
    {
        // Finds a public or non-public instance field on the target's runtime type. A misspelt
        // name makes GetField return null, and SetValue then throws.
        theTarget.GetType().GetField(theField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(theTarget, theValue);
    }
}
