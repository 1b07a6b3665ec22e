/*
 * Drives one ball in a horizontally scrolled selection strip. Its distance from x = 0 sets the
 * alpha of its icon, background, sprite, blur and shadow layers, plays a sound once as it nears
 * the centre, and allows a tap only within 80 units. Within 200 units it writes its name,
 * description and price into shared scene labels, once per arrival guarded by nameSet, and places
 * and fades the name canvas. Taps go to the parent's BallSelectionScript, which unlocks a locked
 * ball or starts a game. RandomizeSelection instead cycles the sprite through a list of skins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class BallRotationScript : MonoBehaviour
{
    public BallSelectionScript.BallType type;
    private SpriteRenderer ballIcon;
    private SpriteRenderer ballBG;
    private SpriteRenderer ballSprite;
    private SpriteRenderer ballBlur;
    private SpriteRenderer ballShadow;
    private SpriteRenderer ballShadowBlur;
    private GameObject nameCanvas;
    /// <summary>
    /// Starts true, so no sound plays until the ball has first left the -100..100 band and come
    /// back.
    /// </summary>
    private bool soundPlayed = true;
    private Collider2D myCollider2D;
    /// <summary>
    /// Makes the label writes happen once per arrival within 200 units. It is cleared on leaving
    /// that range, and by ResetName and SetBought to force a rewrite.
    /// </summary>
    private bool nameSet;
    /// <summary>
    /// Once set, a tap on an unlocked ball starts a game with a random ball instead of this
    /// ballIndex.
    /// </summary>
    private bool random;
    private List<BallSelectionScript.BallSkins> openBallsArray;
    private int skinCounter;
    private bool bought = false;
    private Text secondNameTextField;
    private Text specialPriceTextField;
    private string priceString = string.Empty;
    private string descString = string.Empty;
    private BonusLabelScript bonusLabel;
    private RectTransform secondNameRect;

    public bool isLocked { get; set; }

    public bool showGo { get; set; }

    public int ballIndex { get; set; }

    public string ballName { get; set; }

    // Use this for initialization
    private void Start()
    {
        myCollider2D = GetComponent<Collider2D>();
    }

    /// <summary>
    /// Every tag and child name looked up here must exist, or the GetComponent call on the null
    /// result throws.
    /// </summary>
    private void Awake()
    {
        bonusLabel = GameObject.FindGameObjectWithTag("BonusLabel").GetComponent<BonusLabelScript>();
        secondNameTextField = GameObject.FindGameObjectWithTag("2ndNameLabel").GetComponent<Text>();
        secondNameRect = GameObject.FindGameObjectWithTag("2ndNameLabel").GetComponent<RectTransform>();
        specialPriceTextField = GameObject.FindGameObjectWithTag("SpecialPriceLabel").GetComponent<Text>();
        nameCanvas = GameObject.FindGameObjectWithTag("BallNameCanvas");
        ballIcon = transform.FindChild("BallIcon").GetComponent<SpriteRenderer>();
        ballBG = transform.FindChild("BallBG").GetComponent<SpriteRenderer>();
        ballSprite = transform.FindChild("BallSprite").GetComponent<SpriteRenderer>();
        ballBlur = transform.FindChild("BallBlur").GetComponent<SpriteRenderer>();
        ballShadow = transform.FindChild("BallShadow").GetComponent<SpriteRenderer>();
        ballShadowBlur = transform.FindChild("BallShadowBlur").GetComponent<SpriteRenderer>();
    }

    public void RandomizeSelection(List<BallSelectionScript.BallSkins> balls)
    {
        openBallsArray = new List<BallSelectionScript.BallSkins>();
        random = true;
        skinCounter = 0;
        openBallsArray = balls;
        // Calls NextRandom every 0.25 s after a 0.25 s delay. Because skinCounter is 0, the first
        // skin shown is at index 1.
        InvokeRepeating("NextRandom", 0.25f, 0.25f);
    }

    public void UpdateSkinsForRandomizer(List<BallSelectionScript.BallSkins> balls)
    {
        // Swaps the list read by the running cycle. NextRandom wraps the counter to 0 if it is
        // past the new end.
        openBallsArray = balls;
    }

    /// <summary>
    /// Neither overload clears nameSet, so the new price and description appear only after
    /// ResetName, SetBought or the ball leaving the 200-unit range.
    /// </summary>
    public void SetBallTypeAndPrice(BallSelectionScript.BallType newType, string price){
        priceString = price;
        type = newType;
        descString = string.Empty;
    }

    public void SetBallTypeAndPrice(BallSelectionScript.SpecialBall ball)
    {
        priceString = ball.price;
        type = ball.type;
        descString = ball.description;
    }
    
    public void ResetName(){
        nameSet = false;
    }

    private void NextRandom(){
        // Advances and wraps, so the skins repeat in list order.
        skinCounter++;
        if (skinCounter >= openBallsArray.Count)
        {
            skinCounter = 0;
        }
        ballSprite.sprite = openBallsArray[skinCounter].ballSprite;
        ballBlur.sprite = openBallsArray[skinCounter].blurSprite;
    }

    public void SetBought(bool state){
        // Clearing nameSet makes the next frame in range redraw the price and labels for the new
        // state.
        nameSet = false;
        bought = state;
    }

	private void Update()
	{
        // Plays the sound once per entry into the band. The flag rearms only when x leaves
        // -100..100.
        if (transform.position.x >= -100 && transform.position.x <= 100)
        {
            if (!soundPlayed)
            {
                soundPlayed = true;
                GetComponent<AudioSource>().Play();
            }
        }
        else if (transform.position.x < -100 || transform.position.x > 100)
        {
            soundPlayed = false;
        }

        // From here only the absolute distance from x = 0 matters, so both sides of the strip
        // behave alike.
        float xDistance = transform.position.x;

        if (xDistance < 0)
        {
            xDistance *= -1;
        }
            if (xDistance < 240)
            {
                if (isLocked){
                    // The icon fades linearly across 240 units: at 120 units its alpha is 0.5, and
                    // the locked background follows at 0.4 of that, 0.2.
                    ballIcon.color = new Color(ballIcon.color.r, ballIcon.color.g, ballIcon.color.b, 1 - xDistance / 240);
                    ballBG.color = new Color(ballBG.color.r, ballBG.color.g, ballBG.color.b, ballIcon.color.a * 0.4f);
                }else{
                    // Unlocked balls show the icon only when showGo is set, and their background
                    // stays hidden.
                    if (showGo){
                        ballIcon.color = new Color(ballIcon.color.r, ballIcon.color.g, ballIcon.color.b, 1 - xDistance / 240);
                    }else{
                        ballIcon.color = new Color(ballIcon.color.r, ballIcon.color.g, ballIcon.color.b, 0 );
                    }
                    ballBG.color = new Color(ballBG.color.r, ballBG.color.g, ballBG.color.b, 0);
                }

                // Taps count only when the ball is within 80 units of the centre.
                if(xDistance<80){
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (type != BallSelectionScript.BallType.ComingSoon)
                        {
                            Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            Vector2 touchPos = new Vector2(wp.x, wp.y);

                            if (myCollider2D == Physics2D.OverlapPoint(touchPos))
                            {
                            }
                        }
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        if (type != BallSelectionScript.BallType.ComingSoon)
                        {
                            Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            Vector2 touchPos = new Vector2(wp.x, wp.y);

                            // The release point is converted to world space and must fall on this
                            // ball's own collider.
                            if (myCollider2D == Physics2D.OverlapPoint(touchPos))
                            {
                                if (isLocked)
                                {
                                    if (!bought)
                                    {
                                        // Stores the parent's return value in bought; while it is
                                        // false, a later tap on the locked ball calls the parent
                                        // again.
                                        bought = transform.parent.GetComponent<BallSelectionScript>().NewBallUnlocked(type);
                                    }
                                }
                                else
                                {
                                    if (random)
                                    {
                                        transform.parent.GetComponent<BallSelectionScript>().StartGameWithRandomBall();
                                    }
                                    else
                                    {
                                        transform.parent.GetComponent<BallSelectionScript>().StartGame(ballIndex, -77, false);
                                    }
                                }

                            }
                        }
                    }


                }

            }
            else
            {
                ballIcon.color = new Color(ballIcon.color.r, ballIcon.color.g, ballIcon.color.b, 0);
                ballBG.color = new Color(ballBG.color.r, ballBG.color.g, ballBG.color.b, 0);
            }

            // Blur layers fade in over 0..240 (0.5 at 120), stay at 1 up to 480, then fade out
            // over 480..960 (0.5 at 720). The blocks below overwrite them for distances past 480.
            if (xDistance <= 240)
            {
                ballBlur.color = new Color(ballBlur.color.r, ballBlur.color.g, ballBlur.color.b, xDistance / 240);
                ballShadowBlur.color = new Color(ballShadowBlur.color.r, ballShadowBlur.color.g, ballShadowBlur.color.b, xDistance / 240);

            }
            else
            {
                ballShadowBlur.color = new Color(ballShadowBlur.color.r, ballShadowBlur.color.g, ballShadowBlur.color.b, 1);
                ballBlur.color = new Color(ballBlur.color.r, ballBlur.color.g, ballBlur.color.b, 1);
            }

            // The sharp sprite and shadow stay opaque up to 240 and fade out by 480; at 360 units
            // their alpha is 0.5.
            if (xDistance > 240 && xDistance <= 480)
            {
                ballSprite.color = new Color(ballSprite.color.r, ballSprite.color.g, ballSprite.color.b, 1 - (xDistance - 240) / 240);
                ballShadow.color = new Color(ballShadow.color.r, ballShadow.color.g, ballShadow.color.b, 1 - (xDistance - 240) / 240);
            }
            else if (xDistance <= 240)
            {
                ballSprite.color = new Color(ballSprite.color.r, ballSprite.color.g, ballSprite.color.b, 1);
                ballShadow.color = new Color(ballShadow.color.r, ballShadow.color.g, ballShadow.color.b, 1);
            }
            else
            {
                ballSprite.color = new Color(ballSprite.color.r, ballSprite.color.g, ballSprite.color.b, 0);
                ballShadow.color = new Color(ballShadow.color.r, ballShadow.color.g, ballShadow.color.b, 0);
            }



            if (xDistance > 480 && xDistance <= 960)
            {
                ballShadowBlur.color = new Color(ballShadowBlur.color.r, ballShadowBlur.color.g, ballShadowBlur.color.b, 1 - (xDistance - 480) / 480);
                ballBlur.color = new Color(ballBlur.color.r, ballBlur.color.g, ballBlur.color.b, 1 - (xDistance - 480) / 480);
            }
            else if (xDistance > 960)
            {
                ballShadowBlur.color = new Color(ballShadowBlur.color.r, ballShadowBlur.color.g, ballShadowBlur.color.b, 0);
                ballBlur.color = new Color(ballBlur.color.r, ballBlur.color.g, ballBlur.color.b, 0);

            }

            if (xDistance < 200)
            {
                if (!nameSet)
                {

                    nameSet = true;

                    var bigText = GameObject.FindGameObjectWithTag("BallNameBigLabel").GetComponent<Text>();
                    bigText.text = ballName;
                    // The price, bonus and description labels apply only to types other than
                    // Regular and ComingSoon; for those two they are hidden.
                    if (type != BallSelectionScript.BallType.Regular && type != BallSelectionScript.BallType.ComingSoon)
                    {
                        if (isLocked)
                        {
                            
                            specialPriceTextField.enabled = true;
                            specialPriceTextField.text = priceString;
                            // While locked, ImRich and SpecialMusic show bonus amounts.
                            // SpecialMusic also moves the second label to y -275, and the other
                            // special types put it at -334.
                            if (type == BallSelectionScript.BallType.ImRich)
                            {
                                bonusLabel.ActivateLabel(10000, false);
                            }
                            else if (type == BallSelectionScript.BallType.SpecialMusic)
                            {
                                bonusLabel.ActivateLabel(1000, true);
                                secondNameRect.anchoredPosition = new Vector2(secondNameRect.anchoredPosition.x, -275);
                            }
                            else
                            {
                                bonusLabel.DisableLabel();
                                secondNameRect.anchoredPosition = new Vector2(secondNameRect.anchoredPosition.x, -334);
                            }
                        }
                        else
                        {
                            bonusLabel.DisableLabel();
                            secondNameRect.anchoredPosition = new Vector2(secondNameRect.anchoredPosition.x, -334);
                            specialPriceTextField.enabled = false;
                            specialPriceTextField.text = string.Empty;
                        }
                        secondNameTextField.enabled = true;
                        secondNameTextField.text = descString;
                    }
                    else
                    {
                        bonusLabel.DisableLabel();
                        specialPriceTextField.enabled = false;
                        secondNameTextField.enabled = false;
                    }

                }
                // The canvas height is set again every frame in range: 914 for a locked ball other
                // than ComingSoon, 611 for unlocked special types except ImRich, and 411
                // otherwise.
                if (isLocked && type != BallSelectionScript.BallType.ComingSoon)
                {
                    nameCanvas.transform.position = new Vector3(0, 914, 0);
                }
                else if (type != BallSelectionScript.BallType.Regular && type != BallSelectionScript.BallType.ComingSoon && type != BallSelectionScript.BallType.ImRich)
                {
                    nameCanvas.transform.position = new Vector3(0, 611, 0);
                }
                else
                {
                    nameCanvas.transform.position = new Vector3(0, 411, 0);
                }
            // The name canvas and price fade over 200 units; at 100 units their alpha is 0.5.
            var nameAlpha = 1 - (xDistance / 200);
            if (nameAlpha < 0)
            {
                nameAlpha = 0;
            }
            specialPriceTextField.color = new Color(specialPriceTextField.color.r, specialPriceTextField.color.g,
                                            specialPriceTextField.color.b, nameAlpha);
            nameCanvas.GetComponent<CanvasGroup>().alpha = nameAlpha;
            }
            else
            {
                // Leaving the 200-unit range rearms the label writes for the next arrival.
                nameSet = false;
            }

	}
}
