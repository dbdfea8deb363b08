/*
 * Runs the word collection screen. Showing it fades the root in with a TweenAlpha and calls
 * _OnOpen, which lowers the music, creates one GalleryItem per collection entry and resets the
 * detail panel. Hiding fades it out, and _OnClose then destroys the items and restores the music.
 * Picking an item calls OnSelItem, which fills the panel from the item's sprite name and sets
 * mSelItem for OnPlayWord.
 */
using UnityEngine;
using System.Collections.Generic;

public class GalleryUI : BaseUI
{
	public UILabel UnlockNumLabel;

	public UISprite HiraWordSprite;
	public UILabel HiraWordLabel;
	public UISprite KataWordSprite;
	public UILabel KataWordLabel;
	public UILabel WordInfoLabel;

	public UIScrollView SV;
	public UIGrid Grid;
	public GameObject ItemParent;
	public GameObject ItemPrefab;

	List<GalleryItem> mItemList=new List<GalleryItem>();
	GalleryItem mSelItem;

	static public GalleryUI Instance{ get; private set; }

//=====================================================
// override
//=====================================================
	override public bool Visible
	{
		get{ return VisibleRoot.activeSelf; }
		set{
			//it's the hightest ui,no need to check others
			InputMgr.Instance.UpdateLayer(gameObject,value);
			if(true == value)
			{
				VisibleRoot.SetActive(value);
				// Removing _OnClose first stops a close queued by an earlier hide from running
				// when this fade-in ends and deactivating the screen again.
				EventDelegate.Remove(Ta.onFinished,_OnClose);
				Ta.PlayForward();
				_OnOpen();
			}
			else
			{
				// _OnClose runs only after the reverse fade ends, so the root stays active while
				// it fades out.
				Ta.AddOnFinished(_OnClose);
				Ta.PlayReverse();
			}
		}
	}
	TweenAlpha Ta { get{return VisibleRoot.GetComponent<TweenAlpha>();} }

//=====================================================
// event
//=====================================================
	void Awake()
	{
		Instance =this;
	}

	void Start()
	{
		InputMgr.Instance.RegEscKeyUp(gameObject,OnBack);
	}

	void _OnOpen()
	{
		SoundMgr.Instance.SetBgMusicPercent(0.1f);
		//generate
		if(0==mItemList.Count)
		{
			List<string>list =CCommonData.Data.CollectionList;
			for(int i=0;i<list.Count;++i)
			{
				GameObject go =NGUITools.AddChild(ItemParent,ItemPrefab);
				GalleryItem si=go.GetComponent<GalleryItem>();
				string word=list[i];
				// Entries of "0" still get a deactivated item in mItemList, so _OnClose destroys
				// them too.
				if("0"==word)
				{
					go.SetActive(false);
				}
				else
				{
					si.UnlockWord =word;
					CWord cw =new CWord(word);
					if(true==RecordMgr.HasWord(word))
					{
						si.SetData(cw.GallerySprite,RecordMgr.IsNewWord(word));
					}
					else
					{
						si.SetData("問號",false);
					}
				}
				mItemList.Add(si);
			}
		}
		//reset
		SV.ResetPosition();
		Grid.enabled =true;
		Grid.Reposition();

		HiraWordSprite.spriteName ="問號";
		HiraWordLabel.text ="?";
		KataWordSprite.spriteName ="問號";
		KataWordLabel.text ="?";

		WordInfoLabel.text =string.Empty;
		
		UpdateUnlockNum();
	}
	void _OnClose()
	{
		SoundMgr.Instance.SetBgMusicPercent(0.75f);
		for(int i=0;i<mItemList.Count;++i)
		{
			Destroy(mItemList[i].gameObject);
		}
		mItemList.Clear();
		mSelItem =null;

		CancelInvoke();
		VisibleRoot.SetActive(false);
	}

	public void OnSelItem(GalleryItem item)
	{
		// The old item shrinks back before the new one scales up, so at most one item stays
		// enlarged.
		if(null!=mSelItem)
		{
			var ts =mSelItem.GetComponent<TweenScale>();
			ts.PlayReverse();
		}
		mSelItem =item;
		{
			var ts =mSelItem.GetComponent<TweenScale>();
			ts.PlayForward();		
		}
		CWord cw =new CWord(item.IconSprite.spriteName);
		CSyllabaryData csd =CSyllabaryData.GetData(cw.Word);
		HiraWordSprite.spriteName =cw.HiraSprite;
		HiraWordLabel.text =csd.Hiragana;
		KataWordSprite.spriteName =cw.KataSprite;
		KataWordLabel.text =csd.Katakana;
		WordInfoLabel.text =CStringData.GetString(cw.Word);
		SoundMgr.Instance.PlayWord(cw.Word);
	}

	public void OnPlayWord()
	{
		if(false==mSelItem)
		{return;}
		string word =mSelItem.IconSprite.spriteName;
		// Locked items show the question-mark placeholder sprite, which has no pronunciation to
		// play.
		if("問號"==word)
		{return;}
		SoundMgr.Instance.PlayWord(word);
	}

	public void OnBack()
	{
		Visible =false;
		MenuUI.Instance.Visible =true;
	}

	public void UpdateUnlockNum()
	{
		// Shows the unlocked count over the total, so 12 unlocked of 50 gives "12/50".
		UnlockNumLabel.text =string.Format("{0}/{1}",RecordMgr.RData.CollectionList.Count,CCommonData.TextCount);
	}
}
