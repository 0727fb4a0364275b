/*
 * Gives this object's Image the shared plane sprite in Awake, then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class FaderSpriteSetup : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<Image>().sprite = PlaneSpriteProvider.GetPlaneSprite();
        Destroy(this);
    }
}
