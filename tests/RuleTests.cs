using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on.
/// </summary>
public class RuleTests
{
    private static readonly int[] theRowStep = { 1, 0, -1, 0 };
    private static readonly int[] theColumnStep = { 0, 1, 0, -1 };

    private static byte[] Records(params int[] theRecords)
    {
        byte[] theBytes = new byte[10];
        for (int i = 0; i < 5; i++)
        {
            BitArrayUtil.SetInt(theBytes, i * 16, 16, theRecords[i]);
        }
        return theBytes;
    }

    private static string Shown(GameHost theHost)
    {
        string[] theRecords = new string[5];
        for (int i = 0; i < 5; i++)
        {
            theRecords[i] = theHost.Display("RecordDisplay" + i);
        }
        return string.Join(" ", theRecords);
    }

    [Fact]
    public void ScoreManagerRanksBelowTheFifthEqualToTheFifthANewBestAndATie()
    {
        string theFolder = GameTests.NewDataFolder();
        string theFile = Path.Combine(theFolder, "records.dat");
        Directory.CreateDirectory(theFolder);
        File.WriteAllBytes(theFile, Records(36, 25, 16, 9, 4));
        GameHost theHost = new GameHost(theFolder, false);
        ScoreManager theScore = theHost.Find<ScoreManager>("Score");

        // A loop of 5 gives 2, below the fifth: nothing changes. A loop of 6 gives 4, equal to the
        // fifth: ranked fifth, nothing written. Two loops of 16 give 2 * 49, a new best: the others
        // move down and the fifth drops out. A loop of 12 gives 25, equal to the third: it goes in
        // below that record and the fifth drops out.
        foreach ((int theCount, int theLength, int[] theRecords) in new[] { (1, 5, new[] { 36, 25, 16, 9, 4 }), (1, 6, new[] { 36, 25, 16, 9, 4 }), (2, 16, new[] { 98, 36, 25, 16, 9 }), (1, 12, new[] { 98, 36, 25, 25, 16 }) })
        {
            theScore.GameStart();
            theScore.GameLoop(theCount, theLength);
            theScore.GameEnd();
            theHost.RunFrames(120);
            Assert.Equal(string.Join(" ", theRecords), Shown(theHost));
            Assert.Equal(Records(theRecords), File.ReadAllBytes(theFile));
        }
    }

    /// <summary>
    /// Fills the board without closing a loop: each queued tile goes to the first ready cell where
    /// no two of its links reach the same group of linked tiles.
    /// </summary>
    [Fact]
    public void AFullBoardIsStuckAndEndsTheGameWithMessage3()
    {
        GameHost theHost = new GameHost(GameTests.NewDataFolder(), false);
        UnityEngine.Random.InitState(3);
        theHost.Run("start");

        for (int theTurn = 0; theTurn < 100 && theHost.Message() != 3; theTurn++)
        {
            char theTile = theHost.Queue();
            int theCell = 0;
            while (theCell < 63 && !IsSafe(theHost, theTile, theCell))
            {
                theCell++;
            }
            theHost.Run("cell " + theCell / 8 + " " + theCell % 8);
        }

        Assert.Equal(3, theHost.Message());
        Assert.Equal(64, GameTests.CountTiles(theHost));
        Assert.Equal("0", theHost.Display("ScoreDisplay"));
        Assert.True(theHost.IsOn("StartButton"));
    }

    private static bool IsSafe(GameHost theHost, char theTile, int theCell)
    {
        List<int> theGroups = new List<int>();
        if (theHost.Cell(theCell / 8, theCell % 8) != '.')
        {
            return false;
        }
        for (int d = 0; d < 4; d++)
        {
            int theNeighbor = Linked(theHost, theCell, d, theTile);
            if (0 <= theNeighbor)
            {
                int theGroup = Group(theHost, theNeighbor, new HashSet<int>());
                if (theGroups.Contains(theGroup))
                {
                    return false;
                }
                theGroups.Add(theGroup);
            }
        }
        return true;
    }

    /// <summary>
    /// The cell that theTile at theCell links to in direction d when that cell links back, or -1.
    /// </summary>
    private static int Linked(GameHost theHost, int theCell, int d, char theTile)
    {
        int theRow = theCell / 8 + theRowStep[d];
        int theColumn = theCell % 8 + theColumnStep[d];
        bool isOnBoard = 0 <= theRow && theRow < 8 && 0 <= theColumn && theColumn < 8;
        return (isOnBoard && GameTests.Links(theTile, d) && GameTests.Links(theHost.Cell(theRow, theColumn), (d + 2) % 4)) ? theRow * 8 + theColumn : -1;
    }

    /// <summary>
    /// The lowest cell of the group of linked tiles around theCell.
    /// </summary>
    private static int Group(GameHost theHost, int theCell, HashSet<int> theSeen)
    {
        int theLowest = theCell;
        theSeen.Add(theCell);
        for (int d = 0; d < 4; d++)
        {
            int theNeighbor = Linked(theHost, theCell, d, theHost.Cell(theCell / 8, theCell % 8));
            if (0 <= theNeighbor && !theSeen.Contains(theNeighbor))
            {
                theLowest = Math.Min(theLowest, Group(theHost, theNeighbor, theSeen));
            }
        }
        return theLowest;
    }

    [Fact]
    public void LinearToPositionInvertsTheVolumeCurve()
    {
        GameHost theHost = new GameHost(GameTests.NewDataFolder(), false);
        AudioVolumeManager theManager = theHost.Find<Transform>("Canvas").Find("LeftPanel").Find("AudioVolumeSetting").GetComponent<AudioVolumeManager>();

        foreach (int thePosition in new[] { 0, 370, 500, 1000 })
        {
            theManager.SetVolumePosition(thePosition);
            Assert.Equal(thePosition, theManager.LinearToPosition(AudioListener.volume));
        }
    }

    [Fact]
    public void BitArrayUtilKeepsFive16BitRecordsAndRefusesPositionsPastTheEnd()
    {
        byte[] theBytes = Records(0, 1, 255, 256, 65535);
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(new[] { 0, 1, 255, 256, 65535 }[i], BitArrayUtil.GetInt(theBytes, i * 16, 16));
        }

        Assert.Equal("Set position out of range.", Assert.Throws<IndexOutOfRangeException>(() => BitArrayUtil.SetBit(theBytes, 80, true)).Message);
        Assert.Equal("Get position out of range.", Assert.Throws<IndexOutOfRangeException>(() => BitArrayUtil.GetBit(theBytes, 87)).Message);
    }

    [Fact]
    public void AlphaTextureUtilTurnsRedIntoAlpha()
    {
        Texture2D theMask = new Texture2D(2, 1);
        theMask.SetPixels32(new[] { new Color32(0, 9, 9, 9), new Color32(255, 9, 9, 9) });
        Texture2D theBase = new Texture2D(2, 1);
        theBase.SetPixels32(new[] { new Color32(10, 20, 30, 40), new Color32(50, 60, 70, 80) });

        Assert.Equal(new[] { new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 0) }, AlphaTextureUtil.MakeWhiteTexture(theMask).GetPixels32());
        Assert.Equal(new[] { new Color32(10, 20, 30, 255), new Color32(50, 60, 70, 0) }, AlphaTextureUtil.ApplyAlpha(theBase, theMask).GetPixels32());
        Assert.Null(AlphaTextureUtil.ApplyAlpha(theBase, new Texture2D(1, 1)));
    }
}
