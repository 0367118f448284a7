/*
 * Shared base for the album book panels. Initialize syncs the data for the book chosen by
 * bookIndex, then plays the book and camera animations. Subclasses override InitLeftEven,
 * InitStoryList and OnClick_LeftListCell to fill the lists. Serialize stores whether storyEmpty is
 * showing along with leftIndex, so Deserialize can reopen the same story page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Holoville.HOTween;

public class AlbumInfo : AlbumPanel
{
    public GameObject       leftCellOriginal;
    public UIGrid           leftGrid;
    public GameObject       storyEmpty;
    public GameObject       leftWindow;
    public GameObject       rightWindow;
    public GameObject       info;
    public UILabel          storyNameText;

    public int bookIndex;
    public int leftIndex;

    public override IEnumerator Initialize()
    {
        albumService = TeldatiaModuleManager.dataModule.albumService;

        // bookIndex 0 syncs chapter data, 1 syncs fetters data and 2 syncs character data; any
        // other value skips syncing.
        switch (bookIndex)
        {
            case 0:
                yield return StartCoroutine(albumService.SyncChapterData());
                break;
            case 1:
                yield return StartCoroutine(albumService.SyncFettersData());
                break;
            case 2:
                yield return StartCoroutine(albumService.SyncCharacterData());
                break;
        }

        // With at least two cached history entries, the book and camera play "Open"; otherwise
        // they play "Drop".
        if(albumService.historyCached != null && albumService.historyCached.Count() >= 2) 
        {
            AlbumMap.Inst.bookArray[bookIndex].GetComponent<Animator>().Play("Open");
            AlbumMap.Inst.camera_root_animation.GetComponent<Animator>().Play("Open");
        }
        else
        {
            AlbumMap.Inst.bookArray[bookIndex].GetComponent<Animator>().Play("Drop");
            AlbumMap.Inst.camera_root_animation.GetComponent<Animator>().Play("Drop");
        }
    }

    public virtual void InitLeftEven()
	{
	}

	public virtual void InitStoryList(int index)
	{
	}

	#region Serialize

	public override string Serialize()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(this.storyEmpty.activeSelf);
		stringBuilder.Append("," + this.leftIndex);
		return stringBuilder.ToString();
	}

	public override void Deserialize (string s)
	{
		string[]	table = s.Split(',');
		// info is hidden before InitStoryList runs; the subclass overrides turn it back on for the
		// restored index.
		if(!bool.Parse(table[0]))
		{
			this.storyEmpty.SetActive(false);
			this.info.SetActive(false);
			this.leftIndex = int.Parse(table[1]);
			this.InitStoryList(this.leftIndex);
		}
	}

	#endregion
	
	public virtual void OnClick_LeftListCell(AlbumMasterChapter_ListCell cell)
	{
	}

}
