/*
 * At Start, gives the CellFrame and QueueFrame child renderers the same frame sprite, sized 8.125
 * and 1.125 units square, then removes itself; both children must exist.
 */
using UnityEngine;

public class FieldSpriteSetup : MonoBehaviour
{
    private void Start()
    {
        Transform theTransform = transform;
        Sprite theSprite = GameSpriteProvider.GetFrame();
        SpriteRenderer theRenderer;
        

        theRenderer = theTransform.Find("CellFrame").GetComponent<SpriteRenderer>();
        theRenderer.sprite = theSprite;
        theRenderer.size = new Vector2(8.125f, 8.125f);

        theRenderer = theTransform.Find("QueueFrame").GetComponent<SpriteRenderer>();
        theRenderer.sprite = theSprite;
        theRenderer.size = new Vector2(1.125f, 1.125f);

        Destroy(this);
    }
}
