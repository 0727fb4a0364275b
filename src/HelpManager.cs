/*
 * Shows a four-page help panel whose graphics are all cut from one texture. The first OpenHelp
 * runs Setup, which uses AlphaTextureUtil to turn the texture's red channel into a white image
 * with alpha. Setup then slices that image into page images, button and label icons and a page
 * marker. Later calls only show the panel. HelpPage swaps the page image and moves the marker, and
 * HelpClose hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
    [SerializeField] private Texture2D itsHelpTexture;

    private Transform itsTransform;
    private Transform itsPanel;
    private Transform itsPageMark;
    private Image itsHelpImage;

    private Sprite[] itsHelpSprite = new Sprite[4];
    /// <summary>
    /// −1 means Setup has not run yet; OpenHelp checks this before building sprites.
    /// </summary>
    private int itsCurrentPage = -1;

    private void Awake()
    {
        itsTransform = transform;
        itsPanel = itsTransform.Find("HelpPanel");
        itsPageMark = itsPanel.Find("PageMark");
        itsHelpImage = itsPanel.Find("HelpBody").GetComponent<Image>();
    }

    public void OpenHelp()
    {
        if(itsCurrentPage < 0)
        {
            Setup();
        }

        itsPanel.gameObject.SetActive(true);
    }

    private void Setup()
    {
        Texture2D helpTexture = AlphaTextureUtil.MakeWhiteTexture(itsHelpTexture);

        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                // Sprite rects start at the texture's bottom-left corner, so the upper row (i = 1)
                // becomes pages 0 and 1. With i = 1 and j = 0, page 0 comes from (2, 546); with i
                // = 0 and j = 1, page 3 comes from (514, 66).
                itsHelpSprite[(1 - i) * 2 + j] = Sprite.Create(helpTexture, new Rect(2 + j * 512, 66 + i * 480, 508, 476), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
            }
        }

        // One sprite serves all four page buttons and the close button; the labels below come from
        // separate cells 64 pixels apart.
        Sprite theSprite = Sprite.Create(helpTexture, new Rect(326, 6, 52, 52), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
        itsPanel.Find("PageButton1").GetComponent<Image>().sprite = theSprite;
        itsPanel.Find("PageButton2").GetComponent<Image>().sprite = theSprite;
        itsPanel.Find("PageButton3").GetComponent<Image>().sprite = theSprite;
        itsPanel.Find("PageButton4").GetComponent<Image>().sprite = theSprite;
        itsPanel.Find("CloseButton").GetComponent<Image>().sprite = theSprite;

        theSprite = Sprite.Create(helpTexture, new Rect( 6, 6, 52, 52), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
        itsPanel.Find("PageLabel1").GetComponent<Image>().sprite = theSprite;
        theSprite = Sprite.Create(helpTexture, new Rect(70, 6, 52, 52), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
        itsPanel.Find("PageLabel2").GetComponent<Image>().sprite = theSprite;
        theSprite = Sprite.Create(helpTexture, new Rect(134, 6, 52, 52), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
        itsPanel.Find("PageLabel3").GetComponent<Image>().sprite = theSprite;
        theSprite = Sprite.Create(helpTexture, new Rect(198, 6, 52, 52), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
        itsPanel.Find("PageLabel4").GetComponent<Image>().sprite = theSprite;
        theSprite = Sprite.Create(helpTexture, new Rect(262, 6, 52, 52), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
        itsPanel.Find("CloseLabel").GetComponent<Image>().sprite = theSprite;

        theSprite = Sprite.Create(helpTexture, new Rect(386, 2, 60, 60), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
        itsPanel.Find("PageMark").GetComponent<Image>().sprite = theSprite;


        itsCurrentPage = 0;

        itsHelpImage.sprite = itsHelpSprite[itsCurrentPage];
        itsPageMark.localPosition = new Vector3(-256, 180, 0);
    }

    public void HelpPage(int thePage)
    {
        itsHelpImage.sprite = itsHelpSprite[thePage];
        // The marker moves down 70 units per page, so page 2 puts it at y = 40; thePage must be
        // 0–3 to index itsHelpSprite.
        itsPageMark.localPosition = new Vector3(-256, 180 - thePage * 70, 0);
        itsCurrentPage = thePage;
    }

    public void HelpClose()
    {
        itsPanel.gameObject.SetActive(false);
    }
}
