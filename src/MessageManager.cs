/*
 * Shows one message image for three seconds. Other code calls the static ShowMessage, which relies
 * on the instance stored in Start, and message 0 appears at startup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MessageManager : MonoBehaviour
{
    [SerializeField] private Image itsImage;

    private static MessageManager itsInstance;

    private static Sprite[] itsSprite;

    private void Start()
    {
        itsInstance = this;

        itsSprite = MessageSpriteProvider.GetSpriteTable();
        SetMessage(0);
    }

    private void SetMessage(int theIndex)
    {
        itsImage.sprite = itsSprite[theIndex];
        itsImage.enabled = true;

        // Stopping the old timer first keeps it from hiding the new message early.
        StopAllCoroutines();
        StartCoroutine("MessageSequence");
    }
    private IEnumerator MessageSequence()
    {
        yield return new WaitForSeconds(3f);
        itsImage.enabled = false;
        itsImage.sprite = null;
    }

    public static void ShowMessage(int theIndex)
    {
        itsInstance.SetMessage(theIndex);
    }
}
