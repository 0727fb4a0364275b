/*
 * Drives a GameHost through the text commands it runs, and checks it through its readers: board
 * cells as characters, display texts, button states, the queued tile, the message number, the help
 * page and the volume. Cells read '.' when empty, '#' where the tests expect a tile to be refused,
 * and a box-drawing character when they hold a tile. Tests that need a known tile sequence seed
 * UnityEngine.Random before start. Tests of saved state build a second host on the same folder to
 * read it back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, each on a fresh scene and data folder, through the example's scene, clicks and
/// screen reading.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The lines each tile links, north, east, south, west.
    /// </summary>
    private const string theTiles = "│─└┌┐┘┴├┬┤┼";
    /// <summary>
    /// Entry i belongs to tile i of theTiles, with '1' marking a link: '└' at index 2 has "1100",
    /// so it links north and east only.
    /// </summary>
    private static readonly string[] theLinks = { "1010", "0101", "1100", "0110", "0011", "1001", "1101", "1110", "0111", "1011", "1111" };

    public static string NewDataFolder()
    {
        // The N format gives 32 hex digits, so each call names a new folder and nothing saved
        // carries from one test into another; the folder is only named here, not created.
        return Path.Combine(Path.GetTempPath(), "tile-loop-test-" + Guid.NewGuid().ToString("N"));
    }

    public static bool Links(char theTile, int theDirection)
    {
        // IndexOf gives -1 for '.', '#' or any other non-tile character, which then links nowhere
        // instead of indexing theLinks with -1.
        int theIndex = theTiles.IndexOf(theTile);
        return 0 <= theIndex && theLinks[theIndex][theDirection] == '1';
    }

    /// <summary>
    /// Lays queued tiles until the six cells of rows 0 and 1, columns 0 to 2, close a loop: each
    /// tile goes to the first ready target it fits (row, column, then north, east, south, west:
    /// 1 must link, 0 must not, ? either), else to the next spare cell, away from the loop.
    /// </summary>
    private static void CloseLoop(GameHost theHost)
    {
        // Each target is row, column, then four link rules, with north read as the next row up:
        // "0011??" is cell (0, 0), needing links north and east as '└' has, and together the six
        // ring the six cells.
        string[] theTargets = { "0011??", "0101?1", "021??1", "10?11?", "11?101", "12??11" };
        // Spares run along the board's edge; the loop must close before 22 tiles have gone to
        // them, or theSpare runs past the array.
        string[] theSpares = { "04", "05", "06", "07", "17", "27", "37", "47", "57", "67", "77", "76", "75", "74", "73", "72", "71", "70", "60", "50", "40", "30" };
        int theSpare = 0;

        while (Array.Exists(theTargets, t => t != null))
        {
            char theTile = theHost.Queue();
            // A target is ready only while its cell still shows '.', and the first ready target
            // that fits wins, in array order.
            int i = Array.FindIndex(theTargets, t => t != null && theHost.Cell(t[0] - '0', t[1] - '0') == '.' && Fits(theTile, t));
            string theCell = (0 <= i) ? theTargets[i] : theSpares[theSpare++];
            theHost.Run("cell " + theCell[0] + " " + theCell[1]);
            if (0 <= i)
            {
                // Null marks the target filled, so it is never chosen again and the while loop can
                // end.
                theTargets[i] = null;
            }
        }
    }

    private static bool Fits(char theTile, string theTarget)
    {
        for (int d = 0; d < 4; d++)
        {
            // A '?' skips the direction, otherwise the link must match: '─' ("0101") against
            // "0101?1" passes north 0, east 1 and west 1, skips south, and fits.
            if (theTarget[2 + d] != '?' && Links(theTile, d) != (theTarget[2 + d] == '1'))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// What the speaker and print write while theAction runs.
    /// </summary>
    private static string Printed(Action theAction)
    {
        StringWriter thePrinted = new StringWriter();
        TextWriter theConsole = Console.Out;

        Console.SetOut(thePrinted);
        try
        {
            theAction();
        }
        finally
        {
            // Restored in finally, so a throwing action still leaves the real console in place for
            // later tests.
            Console.SetOut(theConsole);
        }
        return thePrinted.ToString();
    }

    public static int CountTiles(GameHost theHost)
    {
        int theCount = 0;
        for (int i = 0; i < 64; i++)
        {
            // Cell i is row i / 8, column i % 8; '.' and '#' are not in theTiles, so they are not
            // counted.
            theCount += theTiles.IndexOf(theHost.Cell(i / 8, i % 8)) >= 0 ? 1 : 0;
        }
        return theCount;
    }

    [Fact]
    public void StartUpFadesInTurnsTheButtonsOnAndShowsTheTitleBoard()
    {
        GameHost theHost = new GameHost(NewDataFolder(), false);

        Assert.True(theHost.IsOn("StartButton") && theHost.IsOn("HelpButton") && theHost.IsOn("QuitButton"));
        Assert.Equal(17, CountTiles(theHost));
        Assert.Equal("74", theHost.Volume());
    }

    [Fact]
    public void AGameLaysTheQueuedTileOnABorderCellAndIgnoresBlockedCells()
    {
        GameHost theHost = new GameHost(NewDataFolder(), false);

        theHost.Run("start");
        Assert.Equal(0, CountTiles(theHost));
        Assert.Equal('#', theHost.Cell(1, 3));
        Assert.Equal('.', theHost.Cell(0, 3));
        Assert.Equal("100", theHost.Display("TileRemainDisplay"));
        Assert.False(theHost.IsOn("StartButton"));
        char theTile = theHost.Queue();
        Assert.Contains(theTile, theTiles);

        theHost.Run("cell 0 3");
        Assert.Equal(theTile, theHost.Cell(0, 3));
        Assert.Equal("99", theHost.Display("TileRemainDisplay"));
        Assert.Equal('.', theHost.Cell(1, 3));

        // A click on a '#' cell lays nothing: the cell and the remaining count stay unchanged.
        theHost.Run("cell 3 3");
        Assert.Equal('#', theHost.Cell(3, 3));
        Assert.Equal("99", theHost.Display("TileRemainDisplay"));
    }

    [Fact]
    public void AClosedLoopScoresByItsLengthAndLeavesTheBoard()
    {
        GameHost theHost = new GameHost(NewDataFolder(), false);
        // The seed fixes the queue, and with it CloseLoop's path and how many tiles go to spares.
        UnityEngine.Random.InitState(7);

        theHost.Run("start");
        CloseLoop(theHost);

        // Six cells, one loop: (6 - 2) * (6 - 2) / 4 * 1.
        Assert.Equal("4", theHost.Display("ScoreDisplay"));
        Assert.Equal("..", "" + theHost.Cell(0, 0) + theHost.Cell(0, 2));
        Assert.Equal("##", "" + theHost.Cell(1, 1) + theHost.Cell(1, 2));
    }

    [Fact]
    public void QuitDuringAGameEndsItWithMessage4()
    {
        GameHost theHost = new GameHost(NewDataFolder(), false);

        theHost.Run("start");
        theHost.Run("quit");

        Assert.Equal(4, theHost.Message());
        Assert.Equal("0", theHost.Display("TileRemainDisplay"));
        Assert.True(theHost.IsOn("StartButton"));
        // Quit during a game returns to standby, whereas quit from standby ends the host.
        Assert.False(theHost.HasQuit);
    }

    [Fact]
    public void AScoredGameEntersTheRecordsWhichANewSceneShows()
    {
        string theFolder = NewDataFolder();
        GameHost theHost = new GameHost(theFolder, false);
        Assert.Equal("----", theHost.Display("RecordDisplay0"));
        UnityEngine.Random.InitState(7);

        theHost.Run("start");
        CloseLoop(theHost);
        theHost.Run("quit");
        Assert.Equal("4", theHost.Display("RecordDisplay0"));
        Assert.True(File.Exists(Path.Combine(theFolder, "records.dat")));

        theHost = new GameHost(theFolder, false);
        Assert.Equal("4", theHost.Display("RecordDisplay0"));
        Assert.Equal("----", theHost.Display("RecordDisplay1"));
    }

    [Fact]
    public void QuitFromStandbyFadesOutAndEndsTheHost()
    {
        GameHost theHost = new GameHost(NewDataFolder(), false);

        theHost.Run("quit");

        Assert.True(theHost.HasQuit);
        Assert.Equal(1, theHost.Message());
        Assert.False(theHost.IsOn("StartButton") || theHost.IsOn("HelpButton") || theHost.IsOn("QuitButton"));
    }

    [Fact]
    public void HelpOpensOnPage1TurnsPagesAndCloses()
    {
        GameHost theHost = new GameHost(NewDataFolder(), false);

        theHost.Run("help");
        Assert.Equal(1, theHost.HelpPage());
        theHost.Run("page 3");
        Assert.Equal(3, theHost.HelpPage());
        theHost.Run("close");
        Assert.Equal(0, theHost.HelpPage());
    }

    [Fact]
    public void TheDialSetsTheVolumePlaysTheLoopSoundAndKeepsItsPosition()
    {
        string theFolder = NewDataFolder();
        GameHost theHost = new GameHost(theFolder, false);
        string theSpeaker = Printed(() => theHost.Run("dial 20"));

        Assert.Equal("20", theHost.Volume());
        // At dial 20 the expected volume is (101^0.2 - 1) / 100, about 0.0152, checked to four
        // decimal places.
        Assert.Equal((Math.Pow(101, 0.2) - 1) / 100, AudioListener.volume, 4);
        Assert.Contains("sound: dial (looping)", theSpeaker);

        theHost.Run("volume down");
        Assert.Equal("19", theHost.Volume());

        theHost = new GameHost(theFolder, false);
        Assert.Equal("19", theHost.Volume());
        // With operation turned off, neither the dial nor volume up moves the saved 19.
        theHost.Find<Transform>("Canvas").Find("LeftPanel").Find("AudioVolumeSetting").GetComponent<AudioVolumeSettingDl>().SetOperationAvail(false);
        theHost.Run("dial 60");
        theHost.Run("volume up");
        Assert.Equal("19", theHost.Volume());
    }

    [Fact]
    public void InTheEditorAClickOnATilePrintsItsCluster()
    {
        GameHost theHost = new GameHost(NewDataFolder(), true);
        // Cell (3, 0) is number 3 * 8 + 0 = 24 in the printed line.
        Assert.Contains("Cell 24 in cluster ", Printed(() => theHost.Run("cell 3 0")));
    }
}
