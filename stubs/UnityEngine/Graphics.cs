// A plain stand-in for Unity, not the engine: textures, sprites, renderers and the camera. Nothing
// is drawn; the host reads the scene instead.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32
    }

    public enum SpriteMeshType
    {
        FullRect
    }

    public class Texture2D : Object
    {
        private Color32[] itsPixels;

        public Texture2D(int theWidth, int theHeight)
        {
            width = theWidth;
            height = theHeight;
            itsPixels = new Color32[theWidth * theHeight];
        }

        public Texture2D(int theWidth, int theHeight, TextureFormat theFormat, bool theMipChain) : this(theWidth, theHeight)
        {
        }

        public int width { get; }

        public int height { get; }

        public Color32[] GetPixels32()
        {
            return (Color32[])itsPixels.Clone();
        }

        public void SetPixels32(Color32[] thePixels)
        {
            itsPixels = (Color32[])thePixels.Clone();
        }

        /// <summary>
        /// Unity uploads the pixels here; the stand-in keeps them as they are.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        /// <summary>
        /// Pivot, pixels per unit, extrude and mesh type are dropped, unlike in Unity; only the
        /// texture and rect are kept.
        /// </summary>
        public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit, uint theExtrude, SpriteMeshType theMeshType)
        {
            return new Sprite { texture = theTexture, rect = theRect };
        }

        public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit, uint theExtrude, SpriteMeshType theMeshType, Vector4 theBorder)
        {
            return Create(theTexture, theRect, thePivot, thePixelsPerUnit, theExtrude, theMeshType);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public Vector2 size { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity reports the real window size, but this stub always gives 960 by 600 pixels, and
        /// the camera's conversions use those figures.
        /// </summary>
        public static int width => 960;

        public static int height => 600;
    }

    /// <summary>
    /// An orthographic camera: orthographicSize is half the screen's height in world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }

        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera, but this stub takes the first
        /// active and enabled camera in hierarchy order, with no tag check.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera theCamera in EngineHost.FindAll<Camera>(EngineHost.itsRoots))
                {
                    if (theCamera.isActiveAndEnabled)
                    {
                        return theCamera;
                    }
                }
                return null;
            }
        }

        private float UnitsPerPixel => orthographicSize * 2f / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 thePoint)
        {
            Vector3 theCentre = transform.position;
            return new Vector3(theCentre.x + (thePoint.x - Screen.width / 2f) * UnitsPerPixel, theCentre.y + (thePoint.y - Screen.height / 2f) * UnitsPerPixel, theCentre.z + thePoint.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 thePoint)
        {
            Vector3 theCentre = transform.position;
            return new Vector3((thePoint.x - theCentre.x) / UnitsPerPixel + Screen.width / 2f, (thePoint.y - theCentre.y) / UnitsPerPixel + Screen.height / 2f, thePoint.z - theCentre.z);
        }
    }
}
