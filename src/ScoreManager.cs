/*
 * Tracks the running score and a top-five record list in descending order, where zero marks an
 * empty slot. Start loads the records from ten bytes, 16 bits per record, through BitArrayUtil,
 * and GameEnd writes them back only when it changes them. GameStart resets the score, GameLoop
 * adds to it, and GameQuit ends the game only if one is running.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    [SerializeField] private NumberDisplay itsScoreDisplay;
    [SerializeField] private NumberDisplay[] itsRecordDisplay = new NumberDisplay[7];

    private UserDataManager itsUserDataManager;
    private int[] itsRecord = new int[5];

    /// <summary>
    /// Ranks 0–4 name the record slot to blink after a game; 5 means no rank.
    /// </summary>
    private int itsResultRank = 5;

    private int itsScore = 0;
    private bool itsGameFlag = false;

    private void Awake()
    {
        itsUserDataManager = GetComponent<UserDataManager>();
    }
    private void Start()
    {
        byte[] theBytes = itsUserDataManager.ReadBytes();
        // Data of any other length leaves every record at zero.
        if ((theBytes != null) && (theBytes.Length == 10))
        {
            for (int i = 0; i < 5; i++)
            {
                itsRecord[i] = BitArrayUtil.GetInt(theBytes, i * 16, 16);
            }
        }

        itsScoreDisplay.CancelValue(4);
        for (int i = 0; i < 5; i++)
        {
            if (0 < itsRecord[i])
            {
                itsRecordDisplay[i].SetValue(itsRecord[i]);
            }
            else
            {
                itsRecordDisplay[i].CancelValue(4);
            }
        }
    }

    public void GameStart()
    {
        itsScore = 0;
        itsScoreDisplay.SetValue(itsScore);

        itsGameFlag = true;
    }

    public void GameEnd()
    {
        bool dataUpdated = false;
        itsResultRank = 5;

        // Walks upward from slot 3, moving smaller records down one slot until the score fits.
        // With records 50,40,30,20,10 and a score of 35, 20 and 30 move down and the walk stops at
        // 40, giving 50,40,35,30,20 and rank 2.
        if (itsRecord[4] < itsScore)
        {
            for (int i = 3; 0 <= i; i--)
            {
                if (itsScore < itsRecord[i])
                {
                    itsRecord[i+1] = itsScore;
                    itsRecordDisplay[i+1].SetValue(itsScore);
                    itsResultRank = i + 1;
                    dataUpdated = true;
                    break;
                }
                else if (itsScore != itsRecord[i])
                {
                    // An empty zero slot is not copied down.
                    if (0 < itsRecord[i])
                    {
                        itsRecord[i + 1] = itsRecord[i];
                        itsRecordDisplay[i + 1].SetValue(itsRecord[i + 1]);
                    }
                    if (i == 0)
                    {
                        itsRecord[0] = itsScore;
                        itsRecordDisplay[0].SetValue(itsScore);
                        itsResultRank = 0;
                        dataUpdated = true;
                    }
                }
                else
                {
                    // On a tie the score is placed below the equal record, but the rank points at
                    // the existing equal slot.
                    itsRecord[i + 1] = itsScore;
                    itsRecordDisplay[i + 1].SetValue(itsScore);
                    itsResultRank = i;
                    dataUpdated = true;
                    break;
                }
            }
        }
        else if(itsScore == itsRecord[4])
        {
            itsResultRank = 4;
        }

        if (itsResultRank < 5)
        {
            itsRecordDisplay[itsResultRank].Blink(5);
        }

        if(dataUpdated)
        {
            byte[] theBytes = new byte[10];
            for (int i = 0; i < 5; i++)
            {
                // Only the low 16 bits of each record are stored.
                BitArrayUtil.SetInt(theBytes, i * 16, 16, itsRecord[i]);
            }
            itsUserDataManager.WriteBytes(theBytes);
        }

        itsGameFlag = false;
    }

    public void GameQuit()
    {
        if(itsGameFlag)
        {
            GameEnd();
        }
    }

    public void GameLoop(int theLoopCount, int theLoopLength)
    {
        // Uses integer arithmetic from left to right: loop length 6 with count 2 gives 16/4×2 = 8,
        // and length 5 gives 9/4 = 2 per loop.
        int loopScore =  (theLoopLength - 2) * (theLoopLength - 2) / 4 * theLoopCount;
        itsScore += loopScore;

        itsScoreDisplay.SetValue(itsScore);
    }
}
