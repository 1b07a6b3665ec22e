/*
 * Fades this object's sprite between colours and cross-fades two background sprites between a
 * normal look and an "infinity" look. The public methods only set start and end colours and reset
 * a timer to 0. Update then advances each timer by twice the frame time and lerps, so each fade
 * takes about half a second. _currentBGColor holds the shared target: white in normal mode, or an
 * entry of infinityColor stepped through while infinity mode is on.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class BackgroungScript : MonoBehaviour
{
    public SpriteRenderer normalBG;
    public SpriteRenderer infinityBG;
    public Color[] infinityColor;
    /// <summary>
    /// Starting at 1 means no fade runs until a method resets it. Color.Lerp clamps t, so the last
    /// step's overshoot past 1 still ends exactly on the end colour.
    /// </summary>
    private float _timeForLerp = 1;
    private float _timeForLerpInfinity = 1;
    private Color _startColor;
    private Color _endColor;

    private Color _startInfinityColor;
    private Color _startNormalColor;
    private Color _endInfinityColor;
    private Color _endNormalColor;

    private Color _currentBGColor = Color.white;
    private bool infinityMode = false;
    private int infinityCounter = 0;

    public void LerpToBlack()
    {
        _startColor = _currentBGColor;
        // In infinity mode the fade goes to the next palette colour instead of black, so each call
        // steps one entry through infinityColor.
        if (infinityMode)
        {
            UpdateCurrentColorForInfinity();
            _endColor = _currentBGColor;
        }
        else
        {
            _endColor = new Color(0, 0, 0, 1);
        }
        _timeForLerp = 0;
    }

    public void LerpToWhite()
    {
        // Does nothing in infinity mode, so the palette colour stays in place.
        if (!infinityMode)
        {
            _startColor = new Color(0, 0, 0, 1);
            _endColor = _currentBGColor;
            _timeForLerp = 0;
        }
    }

    private void LerpToRed(){
        _startColor = GetComponent<SpriteRenderer>().color;
        _endColor = _currentBGColor;
        _timeForLerp = 0;
    }

    private void LerpFromRed(){
        _startColor = GetComponent<SpriteRenderer>().color;
        _endColor = _currentBGColor;
        _timeForLerp = 0;
    }

    private void UpdateCurrentColorForInfinity()
    {
        infinityCounter++;
        // Wraps the index: with 3 colours, a counter of 2 becomes 3 and is reset to 0.
        if (infinityCounter >= infinityColor.Length)
        {
            infinityCounter = 0;
        }
        _currentBGColor = infinityColor[infinityCounter];
    }

    public void LerpToInfinity(){
        infinityMode = true;
        // The random start is incremented once by the next call, so with 4 colours a roll of 3
        // shows index 0.
        infinityCounter = Random.Range(0, infinityColor.Length);
        UpdateCurrentColorForInfinity();
        _startInfinityColor = infinityBG.color;
        _startNormalColor = normalBG.color;
        // Only alpha changes here: the infinity sprite fades in to 1 and the normal sprite fades
        // to 0, and each keeps its current RGB.
        _endInfinityColor = new Color(infinityBG.color.r, infinityBG.color.g, infinityBG.color.b, 1);
        _endNormalColor = new Color(normalBG.color.r, normalBG.color.g, normalBG.color.b, 0);
        _timeForLerpInfinity = 0;
        LerpToRed();
    }

    public void LerpToNormal(){
        infinityMode = false;
        _currentBGColor = Color.white;
        _startInfinityColor = infinityBG.color;
        _startNormalColor = normalBG.color;
        _endInfinityColor = new Color(infinityBG.color.r, infinityBG.color.g, infinityBG.color.b, 0);
        _endNormalColor = new Color(normalBG.color.r, normalBG.color.g, normalBG.color.b, 1);
        _timeForLerpInfinity = 0;
        LerpFromRed();
    }

    // Update is called once per frame
    private void Update()
    {
        if (_timeForLerp < 1)
        {
            _timeForLerp += Time.deltaTime * 2;
            GetComponent<SpriteRenderer>().color = Color.Lerp(_startColor, _endColor, _timeForLerp);
        }

        if (_timeForLerpInfinity < 1)
        {
            _timeForLerpInfinity += Time.deltaTime * 2;

            infinityBG.color = Color.Lerp(_startInfinityColor, _endInfinityColor, _timeForLerpInfinity);
            normalBG.color = Color.Lerp(_startNormalColor, _endNormalColor, _timeForLerpInfinity);
        }

    }
}
