// A plain stand-in for Unity, not the engine: the value types and maths that the scripts use.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float theX, float theY)
        {
            x = theX;
            y = theY;
        }

        public static Vector2 operator -(Vector2 theLeft, Vector2 theRight)
        {
            return new Vector2(theLeft.x - theRight.x, theLeft.y - theRight.y);
        }

        public static implicit operator Vector2(Vector3 theVector)
        {
            return new Vector2(theVector.x, theVector.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float theX, float theY, float theZ)
        {
            x = theX;
            y = theY;
            z = theZ;
        }

        public Vector3(float theX, float theY) : this(theX, theY, 0f)
        {
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 theLeft, Vector3 theRight)
        {
            return new Vector3(theLeft.x + theRight.x, theLeft.y + theRight.y, theLeft.z + theRight.z);
        }

        public static Vector3 operator -(Vector3 theLeft, Vector3 theRight)
        {
            return new Vector3(theLeft.x - theRight.x, theLeft.y - theRight.y, theLeft.z - theRight.z);
        }

        public static Vector3 operator *(Vector3 theVector, float theScale)
        {
            return new Vector3(theVector.x * theScale, theVector.y * theScale, theVector.z * theScale);
        }

        public static Vector3 operator /(Vector3 theVector, float theScale)
        {
            return new Vector3(theVector.x / theScale, theVector.y / theScale, theVector.z / theScale);
        }

        public static implicit operator Vector3(Vector2 theVector)
        {
            return new Vector3(theVector.x, theVector.y, 0f);
        }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float theX, float theY, float theZ, float theW)
        {
            x = theX;
            y = theY;
            z = theZ;
            w = theW;
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public static Quaternion identity => new Quaternion { w = 1f };

        /// <summary>
        /// The turn about z, which is all a 2D scene uses.
        /// </summary>
        public Vector3 eulerAngles => new Vector3(0f, 0f, 2f * (float)Math.Atan2(z, w) * Mathf.Rad2Deg);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float theR, float theG, float theB, float theA)
        {
            r = theR;
            g = theG;
            b = theB;
            a = theA;
        }

        public Color(float theR, float theG, float theB) : this(theR, theG, theB, 1f)
        {
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);

        public static Color Lerp(Color theFrom, Color theTo, float theRatio)
        {
            float t = Mathf.Clamp01(theRatio);
            return new Color(theFrom.r + (theTo.r - theFrom.r) * t, theFrom.g + (theTo.g - theFrom.g) * t, theFrom.b + (theTo.b - theFrom.b) * t, theFrom.a + (theTo.a - theFrom.a) * t);
        }

        public static implicit operator Color(Color32 theColor)
        {
            return new Color(theColor.r / 255f, theColor.g / 255f, theColor.b / 255f, theColor.a / 255f);
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte theR, byte theG, byte theB, byte theA)
        {
            r = theR;
            g = theG;
            b = theB;
            a = theA;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float theX, float theY, float theWidth, float theHeight)
        {
            x = theX;
            y = theY;
            width = theWidth;
            height = theHeight;
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static int Clamp(int theValue, int theMin, int theMax)
        {
            return Math.Clamp(theValue, theMin, theMax);
        }

        public static float Clamp01(float theValue)
        {
            return Math.Clamp(theValue, 0f, 1f);
        }

        public static float Log(float theValue, float theBase)
        {
            return (float)Math.Log(theValue, theBase);
        }

        public static float Pow(float theValue, float thePower)
        {
            return (float)Math.Pow(theValue, thePower);
        }

        public static float Atan2(float theY, float theX)
        {
            return (float)Math.Atan2(theY, theX);
        }

        /// <summary>
        /// Halves go to the even number, as in Unity.
        /// </summary>
        public static int RoundToInt(float theValue)
        {
            return (int)Math.Round(theValue);
        }

        public static int Max(int theLeft, int theRight)
        {
            return Math.Max(theLeft, theRight);
        }
    }

    public static class Random
    {
        private static System.Random itsGenerator = new System.Random();

        public static void InitState(int theSeed)
        {
            // Seeding swaps in a new System.Random, so a given seed yields System.Random's
            // sequence, not the one Unity gives for the same seed. Any path a test gets from a
            // seeded draw holds only with this stub.
            itsGenerator = new System.Random(theSeed);
        }

        /// <summary>
        /// The upper bound is exclusive for integers.
        /// </summary>
        public static int Range(int theMin, int theMax)
        {
            return itsGenerator.Next(theMin, theMax);
        }
    }
}
