/*
 * Treats a byte array as a flat run of bits, where position p is bit p%8 of byte p/8, and packs
 * unsigned integers into spans of those bits. SetInt and GetInt go through SetBit and GetBit, so a
 * position past the array end throws IndexOutOfRangeException.
 */
using System;

public static class BitArrayUtil
{
    /// <summary>
    /// Entry k of the first table is ORed in to set bit k of a byte; entry k of the second table is
    /// ANDed in to clear it.
    /// </summary>
    private static readonly byte[] theBitTableP = new byte[] { 1, 2, 4, 8, 16, 32, 64, 128 };
    private static readonly byte[] theBitTableN = new byte[] { 254, 253, 251, 247, 239, 223, 191, 127 };

    public static void SetBit(byte[] theByteArray, int thePosition, bool theValue)
    {
        int bytePosition = thePosition / 8;
        int bitPosition = thePosition % 8; 

        if(bytePosition < theByteArray.Length)
        {
            if (theValue)
            {
                theByteArray[bytePosition] = (byte)(theByteArray[bytePosition] | theBitTableP[bitPosition]);
            }
            else
            {
                theByteArray[bytePosition] = (byte)(theByteArray[bytePosition] & theBitTableN[bitPosition]);
            }
        }
        else
        {
            throw new IndexOutOfRangeException("Set position out of range.");
        }
    }
    public static bool GetBit(byte[] theByteArray, int thePosition)
    {
        bool theValue = false;
        int bytePosition = thePosition / 8;
        int bitPosition = thePosition % 8;

        if(bytePosition < theByteArray.Length)
        {
            theValue = 0 < (theByteArray[bytePosition] & theBitTableP[bitPosition]);
        }
        else
        {
            throw new IndexOutOfRangeException("Get position out of range.");
        }

        return theValue;
    }

    public static void SetInt(byte[] theByteArray, int thePosition, int theLength, int theValue)
    {
        // Writes from the last position backwards, taking the lowest bit of the value at each
        // step, so the first position holds the most significant bit. SetInt(b, 0, 4, 5) sets
        // positions 0–3 to 0,1,0,1. Only the low theLength bits are kept.
        int bitPosition = thePosition + theLength - 1;
        int v = theValue;

        for (int i = 0; i < theLength; i++)
        {
            SetBit(theByteArray, bitPosition - i, (0 < v % 2));
            v /= 2;
        }
    }

    public static int GetInt(byte[] theByteArray, int thePosition, int theLength)
    {
        int rt = 0;

        for (int i = 0; i < theLength; i++)
        {
            // Reads in the order SetInt writes, doubling before each bit, so positions 0–3 holding
            // 0,1,0,1 give 5.
            rt *= 2;
            if (GetBit(theByteArray, thePosition + i))
            {
                rt++;
            }
        }

        return rt;
    }

}
