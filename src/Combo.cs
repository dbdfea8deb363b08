/*
 * Shows a combo count: sets the digits and a sprite named after the count, capped at combo8, so 5
 * gives combo5 and 12 gives combo8.
 */
using UnityEngine;

public class Combo : MonoBehaviour {
    public NumberSet Combo_Numbers;
    public UISprite Combo_Sprite;

    public void StartFx(int ComboCount)
    {
        Combo_Numbers.NumSet(ComboCount);
        if (ComboCount < 8)
        {
            Combo_Sprite.spriteName = "combo" + ComboCount;
        }
        else
        {
            Combo_Sprite.spriteName = "combo8";
        }
    }

    public void DestorySelf()
    {
        Destroy(this.gameObject);
    }
}
