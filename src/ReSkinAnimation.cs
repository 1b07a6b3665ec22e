using System;
using UnityEngine;

/// <summary>
/// Swaps ball skins by sprite name: each frame, whatever sprite the animation set is replaced with
/// the same-named sprite from the loaded sheet.
/// </summary>
public class ReSkinAnimation : MonoBehaviour {

    public string spriteSheetName;

    // array of all the sprites in the sprite sheet
    private Sprite[] subSprites;

    public void LoadBallSpriteSheet(int ballIndex)
    {
        // Sprites are looked up by name, so every sheet must use the same sprite names as the one
        // the animation was authored with.
        subSprites = Resources.LoadAll<Sprite> ("SpriteSheets/Balls/Ball" + ballIndex.ToString ());
    }

    public void LoadBallSpriteSheet(string ballNumber)
    {
        subSprites = Resources.LoadAll<Sprite> ("SpriteSheets/Balls/Ball" + ballNumber);
    }

    void LateUpdate()
    {
        // Until a sheet is loaded the animator's own sprites are left untouched.
        if (subSprites != null) {
            //update all sprite renderers in children (only one actually contains the sprite)
            foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>()) {
                //find sprite with same name as the one in the renderer
                string spriteName = sr.sprite.name;
                // Runs after animation each frame because the Animator writes its sprite back
                // every Update.
                Sprite newSprite = Array.Find (subSprites, item => item.name == spriteName);

                //if changing sprite works
                if (newSprite) {
                    sr.sprite = newSprite;
                }
            }
        }
    }
}
