// A plain stand-in for Unity, not the engine: the mouse as the host moves and presses it, and the
// one physics query the scripts make, a point test over box colliders.
namespace UnityEngine
{
    public static class Input
    {
        internal static readonly bool[] itsDown = new bool[3];
        internal static readonly bool[] itsUp = new bool[3];

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// True in the frame the button went down.
        /// </summary>
        public static bool GetMouseButtonDown(int theButton)
        {
            return itsDown[theButton];
        }

        public static bool GetMouseButtonUp(int theButton)
        {
            return itsUp[theButton];
        }

        internal static void EndFrame()
        {
            System.Array.Clear(itsDown);
            System.Array.Clear(itsUp);
        }

        internal static void Reset()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// A box of the given size centred on its object.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 thePoint)
        {
            foreach (BoxCollider2D theBox in EngineHost.FindAll<BoxCollider2D>(EngineHost.itsRoots))
            {
                Vector3 theCentre = theBox.transform.position;
                if (theBox.isActiveAndEnabled && System.Math.Abs(thePoint.x - theCentre.x) <= theBox.size.x / 2f && System.Math.Abs(thePoint.y - theCentre.y) <= theBox.size.y / 2f)
                {
                    return theBox;
                }
            }
            return null;
        }
    }
}
