/*
 * A memory card that asks Memory.instance.openCard to handle its clicks; its face comes from a
 * sprite sheet loaded once into a static array shared by all cards. flip toggles the opened flag
 * at once, then squashes the card to zero height, swaps between back and face at the midpoint, and
 * scales back, about 0.4 seconds in all.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{

    private const float flipTime = 0.2f;

    private static Sprite[] cardSprites;
    public Sprite cardBackSprite;

    private Button buttonComponent;
    private Image imageComponent;

    //current sprite
    private Sprite currentSprite;

    //card sprite
    private Sprite cardSprite;

    private int cardSpritePos;

    private bool opened;

    // Start is called before the first frame update
    void Awake()
    {

        buttonComponent = this.GetComponent<Button>();
        buttonComponent.onClick.AddListener(onClick);

        imageComponent = this.GetComponent<Image>();

        if (cardSprites == null)
        {
            // Only the first card to wake loads the sheet; later cards reuse the array.
            cardSprites = Resources.LoadAll<Sprite>("Games/Memory/cards");
        }
        //set current sprite
        currentSprite = cardBackSprite;
        imageComponent.sprite = currentSprite;
    }

    void onClick()
    {
        Memory.instance.openCard(this);
    }

    /// <summary>
    /// Set a custom card sprite
    /// </summary>
    /// <param name="sprite"></param>
    private void setCardSprite(Sprite sprite)
    {

        cardSprite = sprite;

    }

    public void setCardSprite(int i)
    {
        cardSpritePos = i;
        // The index must fall inside the loaded sheet or the array access throws; it is stored so
        // cards can be compared by index.
        setCardSprite(cardSprites[i]);
    }

    public int getCardSprite() {
        return cardSpritePos;
    }
    private void switchSprites()
    {

        if (currentSprite == cardSprite)
        {
            currentSprite = cardBackSprite;
        }

        else
        {
            currentSprite = cardSprite;
        }

        imageComponent.sprite = currentSprite;
    }

    public void flip()
    {

        opened = !opened;

        jjAction.AddAction(this.gameObject, jjAction.Sequence(new jjAction.Blueprint[] {
            //scale down
            jjAction.ScaleTo(new Vector3(1,0,1), flipTime, jjAction.EaseType.SinOut).setOnComplete(switchSprites),
            //scale up
            jjAction.ScaleTo(new Vector3(1,1,1), flipTime, jjAction.EaseType.SinIn)

        }));

    }

    public bool isOpened()
    {
        return opened;
    }

    // Update is called once per frame
    void Update()
    {

        // Every card runs this Update, so one Space press flips all of them.
        if (Input.GetKeyDown(KeyCode.Space)) {
            flip();
        }
    }
}
