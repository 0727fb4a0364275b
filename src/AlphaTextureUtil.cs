/*
 * Builds new RGBA32 textures whose alpha comes from the red channel of a mask texture, inverted so
 * that red 0 gives full opacity and red 255 gives full transparency. MakeWhiteTexture pairs that
 * alpha with pure white, while ApplyAlpha keeps the colours of a base texture. Both read pixels
 * with GetPixels32, so the source textures must be readable.
 */
using UnityEngine;

public class AlphaTextureUtil
{
    public static Texture2D MakeWhiteTexture(Texture2D theAlphaTexture)
    {
        Texture2D newTexture = new Texture2D(theAlphaTexture.width, theAlphaTexture.height, TextureFormat.RGBA32, false);
        Color32[] alphaColor = theAlphaTexture.GetPixels32();
        int alphaColorCount = alphaColor.Length;
        Color32 whiteColor = new Color32(255, 255, 255, 255);

        for (int i = 0; i < alphaColorCount; i++)
        {
            // Only the alpha changes per pixel, and the source array is overwritten in place to
            // serve as the output; red 200 gives alpha 55.
            whiteColor.a = (byte)(255 - alphaColor[i].r);
            alphaColor[i] = whiteColor;
        }

        newTexture.SetPixels32(alphaColor);
        newTexture.Apply();

        return newTexture;
    }

    public static Texture2D ApplyAlpha(Texture2D theBaseTexture, Texture2D theAlphaTexture)
    {
        Texture2D newTexture = new Texture2D(theBaseTexture.width, theBaseTexture.height, TextureFormat.RGBA32, false);
        Color32[] baseColor = theBaseTexture.GetPixels32();
        Color32[] alphaColor = theAlphaTexture.GetPixels32();
        int colorCount = baseColor.Length;

        // Pixels are paired index by index, so both textures need the same pixel count; otherwise
        // the unused new texture is destroyed and null is returned.
        if (alphaColor.Length == colorCount)
        {
            for (int i = 0; i < colorCount; i++)
            {
                baseColor[i].a = (byte)(255 - alphaColor[i].r);
            }

            newTexture.SetPixels32(baseColor);
            newTexture.Apply();
        }
        else
        {
            Object.Destroy(newTexture);
            newTexture = null;
        }

        return newTexture;
    }
}
