/*
 * In Awake, cuts the base texture into five 256×50 sprites stacked from the bottom, with message i
 * starting at y = i × 50. They are kept in a static table that GetSpriteTable hands out.
 */
using UnityEngine;

public class MessageSpriteProvider : MonoBehaviour
{
    [SerializeField] private Texture2D itsBaseTexture;

    private static Sprite[] itsMessageSprites = new Sprite[5];

    private void Awake()
    {
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        float ppu = 100f;
        SpriteMeshType type = SpriteMeshType.FullRect;

        for (int i = 0; i < 5; i++)
        {
            itsMessageSprites[i] = Sprite.Create(itsBaseTexture, new Rect(0f, i * 50f, 256f, 50f), pivot, ppu, 0, type);
        }
    }

    public static Sprite[] GetSpriteTable()
    {
        return itsMessageSprites;
    }

}
