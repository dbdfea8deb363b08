/*
 * Drives one tile of the puzzle grid: its icon and frame sprites, tap selection, clearing when
 * linked, and the reshuffle and restore animations. A tap plays the tile's word and marks the tile
 * selected. It then reports its Id to LevelBlockUI, raises its draw depth and flashes an overlay
 * tinted by LevelBlockUI's combo count. OnLink blanks the sprites behind short-lived copies, and
 * OnRestoreBlock later refills them. IsAnim stays true from RandomAnim or OnRestoreBlock until
 * OnRandomAnimEnd or OnRestoreBlockAnimEnd runs, and those end methods fire any callback handed in
 * at the start.
 */
using UnityEngine;

public class PicBlockItem : MonoBehaviour
{
    public BoxCollider Collider;
    public UISprite IconSprite;
    public UISprite FrameSprite;
    public UISprite TwinklingFrame;
    public TweenScale BlockTweenScale;
    public UITexture LineTx;
    public UISprite WhiteBlockSprite;
    public TweenRotation RandomTR;
    public TweenScale RestoreBlockTS;

    /// <summary>
    /// Id is what LevelBlockUI receives on a tap; Swap exchanges only sprites, so Id, X and Y stay
    /// with this object.
    /// </summary>
    public int Id { get; set; }
    public int X { get; set; }
    public int Y { get; set; }

    public string SpriteName
    {
        get
        {
            return IconSprite.spriteName;
        }
        set
        {
            IconSprite.spriteName = value;
        }
    }

    public float LineAngle
    {
        get
        {
            return LineTx.transform.localEulerAngles.z;
        }
        set
        {
            LineTx.transform.localEulerAngles = new Vector3(0f, 0f, value);
        }
    }

    public bool IsAnim { get; private set; }

    private bool mIsSelected = false;
    private System.Action mRandomCb;
    private float mRandomCbDelayTime;
    private System.Action mRestoreEndCb;

    private void Start()
    {
    }

    public void OnClick()
    {
        // Sound
        string wd = IconSprite.spriteName;
        // All direction sprites in Const.BLOCK_NAME_DIR_LIST share the single "方向牌" word; any
        // other sprite name is played as its own word.
        if (Const.BLOCK_NAME_DIR_LIST.Contains(wd))
        {
            SoundMgr.Instance.PlayWord("方向牌");
        }
        else
        {
            SoundMgr.Instance.PlayWord(wd);
        }

        // Only the first tap while unselected does this; later taps replay the sound only, until
        // Reset or OnLink clears mIsSelected.
        if (!mIsSelected)
        {
            mIsSelected = true;
            _TwinkleFrame(true);
            LevelBlockUI.Instance.OnClick(this.Id);
            BlockTweenScale.PlayForward();

            _AllDepthUp();
            _WhiteBlockAnim(true);
        }
    }

    public void OnWhiteMaskFinish()
    {
        _WhiteBlockAnim(false);
    }

    public void OnLink(bool isScaleIcon)
    {
        // 再建立一個 ClearFX
        LevelBlockUI blockUI = LevelBlockUI.Instance;
        // The link effect is spawned under LevelBlockUI's panel, not this tile, and moved to the
        // tile's world position, so it is not part of the blanked tile.
        GameObject linkFx = NGUITools.AddChild(blockUI.LinkFxPanel, blockUI.LinkFxPrefab);
        linkFx.transform.position = transform.position;
        linkFx.transform.localScale = Vector3.one;

        mIsSelected = false;
        // With the collider off, the cleared tile ignores taps until OnRestoreBlockAnimEnd or
        // SetData enables it again.
        Collider.enabled = false;

        // UI
        _CleanIcon(isScaleIcon);
    }
     
    public void OnRandomAnimEnd()
    {
        // With a callback, IsAnim stays true until the timer fires after mRandomCbDelayTime
        // seconds; the callback then runs once and is cleared. Without one, IsAnim drops at once.
        if (mRandomCb != null)
        {
            TimerMgr.Instance.CreateTimer(() => { 
                IsAnim = false;

                mRandomCb();
                mRandomCb = null;
            }, mRandomCbDelayTime);          
        }
        else
        {
            IsAnim = false;
        }
    }

    /// <summary>
    /// spriteName is used only for Normal, and dir only for Direction, where it indexes
    /// Const.BLOCK_NAME_DIR_LIST, so the default -1 must not reach that case. The tween is rewound
    /// so it plays from its start each time, and the frame goes back to "框" because OnLink left it
    /// blank.
    /// </summary>
    public void OnRestoreBlock(ERestoreType rType, string spriteName = "", int dir = -1, System.Action endCb = null)
    {
        IsAnim = true;
        mRestoreEndCb = endCb;
        RestoreBlockTS.ResetToBeginning();
        switch (rType)
        {
            case ERestoreType.Normal:
                IconSprite.spriteName = spriteName;
                break;
            case ERestoreType.Random:
                IconSprite.spriteName = "重置牌";
                break;
            case ERestoreType.Link3:
                IconSprite.spriteName = "三連消牌";
                break;
            case ERestoreType.Direction:
                IconSprite.spriteName = Const.BLOCK_NAME_DIR_LIST[dir];
                break;
        }
        FrameSprite.spriteName = "框";
        RestoreBlockTS.PlayForward();
	}

    public void OnRestoreBlockAnimEnd()
    {
        // Reset puts scale, twinkle and depth back before the collider takes taps again. The
        // callback is cleared after it runs, so a later restore without one can't fire it again.
        this.Reset();
        
        IsAnim = false;
        Collider.enabled = true;

        if (mRestoreEndCb != null)
        {
            mRestoreEndCb();
        }
        mRestoreEndCb = null;
    }

    public void SetData(string spriteName, int id)
    {      
        IconSprite.spriteName = spriteName;
        FrameSprite.spriteName = "框";
        Reset();
        this.Id = id;
        Collider.enabled = true;
    }

    /// <summary>
    /// Only icon and frame sprite names move between the two tiles. Each collider follows its new
    /// icon: off when it is "空白" and on otherwise.
    /// </summary>
    public void Swap(PicBlockItem pb)
    {
        string iconName = IconSprite.spriteName;
        string frameName = FrameSprite.spriteName;
        {           
            SpriteName = pb.SpriteName;
            FrameSprite.spriteName = pb.FrameSprite.spriteName;
            Collider.enabled = SpriteName != "空白";
        }
        {
            pb.SpriteName = iconName;
            pb.FrameSprite.spriteName = frameName;
            pb.Collider.enabled = pb.SpriteName != "空白";
        }
    }

    public void Reset()
    {
        BlockTweenScale.enabled = false;
        BlockTweenScale.ResetToBeginning();

        mIsSelected = false;
        _TwinkleFrame(false);

        _AllDepthDown();
    }

    private void _TwinkleFrame(bool isTwinkling) 
    {
        var maskTa = TwinklingFrame.GetComponent<TweenAlpha>();
        if (isTwinkling)
        {

            maskTa.enabled = true;
            maskTa.PlayForward();

            TwinklingFrame.enabled = true;
        }
        else 
        {
            maskTa.enabled = false;
            maskTa.ResetToBeginning();
            
            TwinklingFrame.enabled = false;
        }
        
    }

    private void _WhiteBlockAnim(bool isPlay) 
    {
        var scaleTw = WhiteBlockSprite.GetComponent<TweenScale>();
        var alphaTw = WhiteBlockSprite.GetComponent<TweenAlpha>();

        if (isPlay)
        {

            // The overlay is hidden and both tweens rewound before recolouring, so each tap
            // restarts the flash from its beginning.
            WhiteBlockSprite.gameObject.SetActive(false);
            scaleTw.ResetToBeginning();
            alphaTw.ResetToBeginning();

            int combo = LevelBlockUI.Instance.ComboCount;
            // Combo 0 to 4 stays white. Combo 5 to 11 steps from yellow toward orange by lowering
            // green; for example, combo 7 gives (0.9, 0.71, 0.12). Any other value, including 12
            // and above, uses the last red-orange.
            switch (combo)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    WhiteBlockSprite.color = Color.white;
                    break;
                case 5:
                    WhiteBlockSprite.color = new Color(0.9f, 0.9f, 0.08f);
                    break;
                case 6:
                    WhiteBlockSprite.color = new Color(0.9f, 0.82f, 0.12f);
                    break;
                case 7:
                    WhiteBlockSprite.color = new Color(0.9f, 0.71f, 0.12f);
                    break;
                case 8:
                    WhiteBlockSprite.color = new Color(0.9f, 0.63f, 0.12f);
                    break;
                case 9:
                    WhiteBlockSprite.color = new Color(0.9f, 0.55f, 0.2f);
                    break;
                case 10:
                    WhiteBlockSprite.color = new Color(0.9f, 0.49f, 0.2f);
                    break;
                case 11:
                    WhiteBlockSprite.color = new Color(0.94f, 0.47f, 0.24f);
                    break;
                default:
                    WhiteBlockSprite.color = new Color(0.94f, 0.35f, 0.24f);
                    break;
            }

            WhiteBlockSprite.gameObject.SetActive(true);
            scaleTw.PlayForward();
            alphaTw.PlayForward();
        }
        else
        {
            WhiteBlockSprite.gameObject.SetActive(false);
            scaleTw.ResetToBeginning();
            alphaTw.ResetToBeginning();
        }
    }

    public void DrawLine()
    {      
        // A copy of the line texture, taken with whatever rotation LineAngle set, is shown for 0.4
        // seconds. The template itself is hidden and its rotation zeroed after 0.05 seconds.
        var obj = NGUITools.AddChild(gameObject, LineTx.gameObject);
        obj.transform.localPosition = LineTx.transform.localPosition;
        obj.transform.localRotation = LineTx.transform.localRotation;
        obj.transform.localScale = LineTx.transform.localScale;
        
        obj.SetActive(true);
        Invoke("_HideLineImg", 0.05f);
        GameObject.Destroy(obj, 0.4f);
    }

    private void _HideLineImg()
    {
       LineTx.transform.localRotation = Quaternion.identity;
       LineTx.gameObject.SetActive(false);
    }

    private void _CleanIcon(bool isScale)
    {
        // The copies are cloned before the originals are set to "空白", so they still show the old
        // icon and frame for 0.4 seconds; isScale enlarges them to 1.35.
        var iconCopy = NGUITools.AddChild(gameObject, IconSprite.gameObject);
        iconCopy.transform.localPosition = IconSprite.gameObject.transform.localPosition;
        if (isScale)
        {
            iconCopy.transform.localScale = new Vector3(1.35f, 1.35f, 1.0f);
        }
        else
        {
            iconCopy.transform.localScale = Vector3.one;
        }
       
        var frameCopy = NGUITools.AddChild(gameObject, FrameSprite.gameObject);
        frameCopy.transform.localPosition = FrameSprite.gameObject.transform.localPosition;
        if (isScale)
        {
            frameCopy.transform.localScale = new Vector3(1.35f, 1.35f, 1.0f);
        }
        else
        {
            frameCopy.transform.localScale = Vector3.one;
        }

        IconSprite.spriteName = "空白";
        FrameSprite.spriteName = "空白";
        GameObject.Destroy(iconCopy, 0.4f);
        GameObject.Destroy(frameCopy, 0.4f);
    }

    private void _AllDepthUp() 
    {
        // Selected depths 5 to 7 sit above the resting 2 to 4 set by _AllDepthDown, so a selected
        // tile draws over its neighbours, with the frame over the twinkle over the icon.
        IconSprite.depth = 5;
        TwinklingFrame.depth = 6;
        FrameSprite.depth = 7;
    }

    private void _AllDepthDown()
    {
        IconSprite.depth = 2;
        TwinklingFrame.depth = 3;
        FrameSprite.depth = 4;
    }

    public void ComboFx(int combo)
    {
        var blockUI = LevelBlockUI.Instance;
        var obj = NGUITools.AddChild(blockUI.ComboPanel, blockUI.ComboPrefab);
        obj.GetComponent<Combo>().StartFx(combo);
        // The position is set after StartFx, in world space, so the effect appears over this tile
        // while parented to LevelBlockUI's combo panel.
        obj.transform.position = this.transform.position;
    }

    public void RandomAnim(bool isStart, System.Action cb = null, float cbDelayTime = 0f)
    {
        mRandomCb = cb;
        mRandomCbDelayTime = cbDelayTime;
        IsAnim = true;
        if (isStart)
        {         
            RandomTR.PlayForward();
        }
        else
        {
            RandomTR.PlayReverse();
        }
    }
}
