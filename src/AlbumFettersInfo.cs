/*
 * Fills the left list of the fetters album book from albumService.fettersData and, when an entry
 * is picked, shows its story page: the partner cells required by the mission list's preconditions
 * and an open or locked story button. InitLeftEven builds the list, and OnClick_LeftListCell
 * records leftIndex, highlights the cell and calls InitStoryList. The story button carries the
 * mission list that OnClick_ReadStory hands to albumService before loading the story view.
 * Serialize saves leftIndex and the visibility of storyEmpty, and Deserialize replays them.
 */
using UnityEngine;
using System.Text;
using System.Linq;
using System.Collections.Generic;

public class AlbumFettersInfo : AlbumInfo
{
	public GameObject openStory;
    public GameObject openStoryText;
    public GameObject closeStory;
    public GameObject closeStoryText;
    public GameObject closeStoryNoMissionText;
	public GameObject  charCellOriginal;
    public UIGrid      charGrid;

    public override void InitLeftEven()
    {
        InitLeft(albumService.fettersData);
    }
    
    private void InitLeft(FettersData[] fetters)
    {
        leftWindow.SetActive(true);
        rightWindow.SetActive(true);
		// Existing children of leftGrid are reused by position, and new cells are cloned from
		// leftCellOriginal only when entries outnumber them, so list position i maps to fetters[i]
		// and to leftIndex i.
		List<Transform> cellList = leftGrid.GetChildList ();
        for(int i = 0; i < fetters.Length; i++)
        {
			AlbumMasterChapter_ListCell cell = null;
			if(i < cellList.Count)
            {
				cell = cellList[i].GetComponent<AlbumMasterChapter_ListCell>();
            }
            else
            {
				cell = GameObject.Instantiate(leftCellOriginal).GetComponent<AlbumMasterChapter_ListCell>();
				// Assigning parent keeps the world transform, so localScale is reset to one
				// afterwards.
				cell.transform.parent = leftGrid.transform;
				cell.transform.localScale = Vector3.one;
			}

			cell.gameObject.SetActive(true);
			cell.open.SetActive(fetters[i].hasReadable);
            cell.open_chapterText.text = fetters[i].number;
			cell.open_nameText.text = fetters[i].missionList.missionGroup[0].name;	// 第一個任務的名稱為書名
			cell.close.SetActive(!fetters[i].hasReadable);
			cell.close_chapterText.text = fetters[i].number;
			// Locked entries still show their number but hide the name.
			cell.close_nameText.text = "????";
		}

        leftGrid.Reposition();
	}

    public override void InitStoryList(int index)
    {
        FettersData data = TeldatiaModuleManager.dataModule.albumService.fettersData[index];

		// Locked entries show the placeholder instead of the first mission's name, matching the
		// left list.
		this.storyNameText.text = data.hasReadable ? data.missionList.missionGroup[0].name : "????";
        this.InitStoryPage(data.missionList);
        this.openStory.SetActive(data.hasReadable);
        this.closeStory.SetActive(!data.hasReadable);

        // The button component is reused if present or added otherwise, and it stores the mission
        // list that OnClick_ReadStory reads back.
        AlbumStoryBtn storyBtn = this.openStory.GetComponent<AlbumStoryBtn>() ? this.openStory.GetComponent<AlbumStoryBtn>() : this.openStory.AddComponent<AlbumStoryBtn>();
        storyBtn.missionListData = data.missionList;
    }

    private void InitStoryPage(MissionListData missions)
    {
        this.storyEmpty.SetActive(false);
        this.info.SetActive(true);

        List<Transform> storyCharList = this.charGrid.GetChildList();
        ConditionData[] conditionList = missions.precondition;
        
        // This stays true only if the player owns every partner in the preconditions. With no
        // preconditions it also stays true, so closeStoryText is shown.
        bool hasAllChar = true;
        for (int i = 0; i < conditionList.Length; i++)
        {
            AlbumFettersChar_ListCell charCell = i < storyCharList.Count ? storyCharList[i].GetComponent<AlbumFettersChar_ListCell>() : GameObject.Instantiate(this.charCellOriginal).GetComponent<AlbumFettersChar_ListCell>();
            charCell.transform.parent = this.charGrid.transform;
            charCell.transform.localScale = Vector3.one;
            charCell.gameObject.SetActive(true);

            PartnerData partnerData = conditionList[i].partner;
            bool hasPartner = TeldatiaModuleManager.dataModule.partnerService.HasPartner(partnerData.id);
            charCell.open.SetActive(hasPartner);
            charCell.close.SetActive(!hasPartner);

            if (!hasPartner) hasAllChar = false;

            charCell.open_nameText.text = conditionList[i].partner.name;
            charCell.close_nameText.text = conditionList[i].partner.name;

            GUIModule.SetTexture(charCell.open_icon, partnerData.icon);
            // The locked icon uses the same texture name with "Die" appended.
            GUIModule.SetTexture(charCell.close_icon, partnerData.icon + "Die");
        }

        // Cells left over from a longer earlier page are hidden, so only this mission list's
        // partners remain.
        for (int i = conditionList.Length; i < storyCharList.Count; i++)
            storyCharList[i].gameObject.SetActive(false);

        this.charGrid.Reposition();

        this.closeStoryText.SetActive(hasAllChar);
        this.closeStoryNoMissionText.SetActive(!hasAllChar);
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
		// The saved string is "<storyEmpty active>,<leftIndex>", for example "False,2". Only when
		// a story page was open is entry 2 rebuilt.
		if(!bool.Parse(table[0]))
        {
            this.storyEmpty.SetActive(false);
            this.info.SetActive(false);
            this.leftIndex = int.Parse(table[1]);
            this.InitStoryList(this.leftIndex);
		}
	}
	

	#endregion

    public override void OnClick_LeftListCell(AlbumMasterChapter_ListCell cell)
    {
        this.leftIndex = this.leftGrid.GetChildList().IndexOf(cell.transform);

        foreach(Transform t in this.leftGrid.gameObject.transform)
        {
            AlbumMasterChapter_ListCell listCell = t.GetComponent<AlbumMasterChapter_ListCell>();
            
            // Only unlocked cells have frames to toggle; the clicked cell gets the lit frame and
            // every other open cell gets the plain one.
            if(listCell.open.activeSelf)
            {
                listCell.open_frameLightImg.SetActive(listCell == cell);
                listCell.open_frameImg.SetActive(listCell != cell);
            }
        }

        this.InitStoryList(this.leftIndex);
    }

	public void OnClick_ReadStory(AlbumStoryBtn btn)
    {
        if (!btn.gameObject.activeSelf) return;
        
        // Only missions whose story is above -1 are passed to the story view.
        albumService.stories = btn.missionListData.missionGroup.Where(x => x.story > -1).ToArray();
        ViewManager.LoadView("AlbumStorySystem");
    }
}
