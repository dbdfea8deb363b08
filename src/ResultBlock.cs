/*
 * Plays the word named by the card sprite when its answer sound is requested.
 */
using UnityEngine;

public class ResultBlock : MonoBehaviour
{
    public UISprite Answer_Sprite;
    public UISprite Card_Sprite;

	// Use this for initialization
	void Start () {	
	}

	public void OnPlayAnswerSound()
	{
        SoundMgr.Instance.PlayWord(Card_Sprite.spriteName);
	}
}
