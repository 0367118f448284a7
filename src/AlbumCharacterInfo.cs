/*
 * Fills the album's character book from albumService.characterData. InitLeftEven builds the left
 * list, one cell per character. A click on a cell stores its grid position in leftIndex and fills
 * the right side through InitStoryList. The read-story button passes the chosen missions' stories
 * to the album service and loads AlbumStorySystem. The detail button reads the same leftIndex to
 * hand the owned partner to AlbumView, so it relies on the list's order matching characterData's.
 */
using UnityEngine;
using System.Linq;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Character book of the album: the left list shows the characters (named once the player owns
/// the partner), the right side the selected character's story and the way to the partner's
/// detail page.
/// </summary>
public class AlbumCharacterInfo : AlbumInfo
{
	public GameObject openStory;
	public GameObject closeStory;
	public UITexture  partnerIcon;
	public UILabel    partnerNameText;
	public GameObject partnerDetailButton;

	public override void InitLeftEven()
	{
		InitLeft(albumService.characterData);
	}

	private void InitLeft(CharacterData[] characters)
	{
		leftWindow.SetActive(true);
		rightWindow.SetActive(true);
		// Cells are reused by position and only missing ones are cloned from leftCellOriginal. For
		// example, with 3 cells and 5 characters, 2 are cloned; with 7 cells and 5 characters, the
		// last 2 are hidden.
		List<Transform> cellList = leftGrid.GetChildList();

		for (int i = 0; i < characters.Length; i++)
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
			// Both faces are filled, but only one is shown. An unowned character's closed face
			// hides the name as "????".
			cell.open.SetActive(characters[i].hasPartner);
			cell.open_chapterText.text = characters[i].number;
			cell.open_nameText.text = characters[i].partner.name;
			cell.close.SetActive(!characters[i].hasPartner);
			cell.close_chapterText.text = characters[i].number;
			cell.close_nameText.text = "????";
		}
		for (int i = characters.Length; i < cellList.Count; i++)
		{
			cellList[i].gameObject.SetActive(false);
		}

		leftGrid.Reposition();
	}

	/// <summary>
	/// index is a position in characterData, which matches the order of the left list.
	/// </summary>
	public override void InitStoryList(int index)
	{
		CharacterData data = albumService.characterData[index];
		this.storyEmpty.SetActive(false);
		this.info.SetActive(true);

		this.storyNameText.text = data.hasPartner ? data.partner.name : "????";
		GUIModule.SetupText(partnerNameText, data.hasPartner ? data.partner.name : "????");
		if (partnerIcon != null)
		{
			// An unowned partner's icon uses the same texture name with "Die" appended.
			GUIModule.SetTexture(partnerIcon, data.hasPartner ? data.partner.icon : data.partner.icon + "Die");
		}
		if (partnerDetailButton != null)
		{
			partnerDetailButton.SetActive(data.hasPartner);
		}

		// The story button still gets the mission list when the story isn't readable.
		// OnClick_ReadStory ignores taps while openStory is hidden.
		bool readable = data.hasReadable && data.missionList != null;
		this.openStory.SetActive(readable);
		this.closeStory.SetActive(!readable);
		if (data.missionList != null)
		{
			AlbumStoryBtn storyBtn = this.openStory.GetComponent<AlbumStoryBtn>() ? this.openStory.GetComponent<AlbumStoryBtn>() : this.openStory.AddComponent<AlbumStoryBtn>();
			storyBtn.missionListData = data.missionList;
		}
	}

	public override void OnClick_LeftListCell(AlbumMasterChapter_ListCell cell)
	{
		// The index is the cell's place among the grid's children, which InitStoryList and
		// OnClick_PartnerDetail use to index characterData.
		this.leftIndex = this.leftGrid.GetChildList().IndexOf(cell.transform);

		foreach (Transform t in this.leftGrid.gameObject.transform)
		{
			AlbumMasterChapter_ListCell listCell = t.GetComponent<AlbumMasterChapter_ListCell>();
			// Only owned (open) cells take the highlight; closed cells keep their look.
			if (listCell.open.activeSelf)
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

		// Only missions with a story number above -1 are passed on.
		albumService.stories = btn.missionListData.missionGroup.Where(x => x.story > -1).ToArray();
		ViewManager.LoadView("AlbumStorySystem");
	}

	/// <summary>
	/// Opens the selected owned partner's detail page.
	/// </summary>
	public void OnClick_PartnerDetail()
	{
		CharacterData data = albumService.characterData[this.leftIndex];
		if (!data.hasPartner)
		{
			return;
		}
		AlbumView.Inst.characterDetail = data;
		AlbumView.Inst.albumPartnerDetail.Show();
	}
}
