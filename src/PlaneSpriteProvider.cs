/*
 * Makes a 4 by 4 all-white texture on the first request and wraps it in a centred sprite at 100
 * pixels per unit, so it spans 0.04 units. Later calls return that same cached sprite.
 */
using UnityEngine;

public static class PlaneSpriteProvider
{
    private static Sprite itsPlaneSprite;

    /// <summary>
    /// A plain white sprite, made on the first call.
    /// </summary>
    public static Sprite GetPlaneSprite()
    {
        if (itsPlaneSprite == null)
        {
            Texture2D theTexture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
            Color32[] thePixels = new Color32[16];

            System.Array.Fill(thePixels, new Color32(255, 255, 255, 255));
            theTexture.SetPixels32(thePixels);
            theTexture.Apply();
            itsPlaneSprite = Sprite.Create(theTexture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
        }

        return itsPlaneSprite;
    }
}
