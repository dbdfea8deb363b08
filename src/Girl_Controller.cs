using UnityEngine;

/// <summary>
/// 女孩表情 (空字串回到原本的表情)
/// </summary>
public class Girl_Controller : MonoBehaviour
{
    private string mNormalFace;

    public void FaceSwitch(string faceName)
    {
        UISprite face = GetComponent<UISprite>();
        if (mNormalFace == null)
        {
            mNormalFace = face.spriteName;
        }
        face.spriteName = (faceName == string.Empty) ? mNormalFace : faceName;
    }
}
