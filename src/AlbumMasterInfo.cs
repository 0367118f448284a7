/*
 * Fills the left list of the chapter album book from albumService.chapterData. When a chapter is
 * selected, its mission lists appear in storyGrid as completed or locked cells.
 * OnClick_LeftListCell stores leftIndex, highlights the chosen chapter and rebuilds the mission
 * cells. OnClick_StoryListCell sends the stories of an opened cell to albumService and loads the
 * story view. Serialize and Deserialize keep storyEmpty's state and leftIndex so the chosen
 * chapter can be reopened.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

public class AlbumMasterInfo : AlbumInfo 
{
    public GameObject storyCellOriginal; // 關卡的原型
    public UIGrid     storyGrid;         // 關卡的表格

    public override void InitLeftEven()
    {
        InitLeft(albumService.chapterData);
    }

    private void InitLeft(ChapterData[] chapters)
    {
		leftWindow.SetActive (true);
        rightWindow.SetActive(true);
        // Cells are reused by position and cloned from leftCellOriginal only past the existing
        // count, which keeps cell i tied to chapters[i].
        List<Transform> cellList = leftGrid.GetChildList();

        for (int i = 0; i < chapters.Length; i++)
        {
            AlbumMasterChapter_ListCell cell = null;
            if (i < cellList.Count)
            {
                cell = cellList[i].GetComponent<AlbumMasterChapter_ListCell>();
            }
            else
            {
                cell = GameObject.Instantiate(leftCellOriginal).GetComponent<AlbumMasterChapter_ListCell>();
                cell.transform.parent = leftGrid.transform;
                cell.transform.localScale = Vector3.one;
            }

            cell.gameObject.SetActive(true);
            // Readable chapters show their title and story name in the open part; locked ones show
            // the title with the name replaced by "????".
            if (chapters[i].hasReadable)
            {
                cell.open.SetActive(true);
                cell.open_chapterText.text  = chapters[i].title;
                cell.open_nameText.text     = chapters[i].storyName;
            }
            else
            {
                cell.close.SetActive(true);
                cell.close_chapterText.text = chapters[i].title;
                cell.close_nameText.text    = "????";
            }
        }

        leftGrid.Reposition();
    }

    public override void InitStoryList(int index)
    {
        IAlbumService albumService = TeldatiaModuleManager.dataModule.albumService;
        ChapterData[] chapters = albumService.chapterData;
        // index is the chapter's position in the left list; for example, leftIndex 2 shows
        // chapters[2] and its missionListGroup.
        MissionListData[] missions = chapters[index].missionListGroup;
        storyNameText.text = chapters[index].hasReadable ? chapters[index].storyName : "????";
        this.InitStoryList(missions);
    }

    private void InitStoryList(MissionListData[] missions)
    {
        storyEmpty.SetActive(false);
        info.SetActive(true);
        List<Transform> cellList = storyGrid.GetChildList();
        for (int i = 0; i < missions.Length; i++)
        {
            AlbumMasterStory_ListCell cell;
            if (i < cellList.Count)
            {
                cell = cellList[i].GetComponent<AlbumMasterStory_ListCell>();
            }
            else
            {
                cell = GameObject.Instantiate(storyCellOriginal).GetComponent<AlbumMasterStory_ListCell>();
            }
            // Parent and scale are set for reused cells as well as new clones.
            cell.transform.parent = storyGrid.transform;
            cell.transform.localScale = Vector3.one;
            cell.gameObject.SetActive(true);
            // A mission list counts as open once completed. Both parts take their name and title
            // from its first mission, and the locked part hides the name.
            cell.open.SetActive(missions[i].isCompleted);
            cell.close.SetActive(!missions[i].isCompleted);
            cell.open_nameText.text     = missions[i].missionGroup[0].name;
            cell.close_nameText.text    = "????";
            cell.open_numberText.text   = missions[i].missionGroup[0].title;
            cell.close_numberText.text  = missions[i].missionGroup[0].title;

            // The cell keeps its mission list so OnClick_StoryListCell can read the stories later.
            cell.missionListData = missions[i];
        }
        // Extra cells left from a chapter with more mission lists are hidden.
        for (int i = missions.Length; i < cellList.Count; i++)
        {
            cellList[i].gameObject.SetActive(false);
        }
        storyGrid.Reposition();
    }

    #region Serialize

    public override string Serialize()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(this.storyEmpty.activeSelf);
        stringBuilder.Append("," + this.leftIndex);
        return stringBuilder.ToString();
    }

    public override void Deserialize(string s)
    {
        string[] table = s.Split(',');
        if (!bool.Parse(table[0]))
        {
            this.storyEmpty.SetActive(false);
            // info is hidden first; InitStoryList turns it back on while rebuilding the saved
            // chapter.
            this.info.SetActive(false);
            this.leftIndex = int.Parse(table[1]);
            this.InitStoryList(this.leftIndex);
        }
    }


    #endregion

    #region OnClick

    public override void OnClick_LeftListCell(AlbumMasterChapter_ListCell cell)
    {
        // leftIndex is the clicked cell's position among leftGrid's children, the same order
        // InitLeft filled from chapterData.
        this.leftIndex = this.leftGrid.GetChildList().IndexOf(cell.transform);

        foreach (Transform t in leftGrid.gameObject.transform)
        {
            AlbumMasterChapter_ListCell listCell = t.GetComponent<AlbumMasterChapter_ListCell>();
            if (listCell.open.activeSelf)
            {
                listCell.open_frameLightImg.SetActive(listCell == cell);
                listCell.open_frameImg.SetActive(listCell != cell);
            }
        }

        this.InitStoryList(this.leftIndex);
    }

    public void OnClick_StoryListCell(AlbumMasterStory_ListCell cell)
    {
        // Locked cells do nothing. For open ones, only missions with a story above -1 are passed
        // on.
        if (!cell.open.activeSelf) return;
		var stories = cell.missionListData.missionGroup.Where (x => x.story > -1).ToArray ();
		albumService.stories = stories;
        ViewManager.LoadView("AlbumStorySystem");
    }

    #endregion
}
