/*
 * Lists articles from the homepage service's gameInfoData as title cells in a grid and shows the
 * selected article's title and body. Start loads the data and builds the list, reusing existing
 * grid children before cloning infoCellOriginal, then opens the first article. Clicking a cell
 * looks up its position in the grid, shows that article, and marks the cell by giving it the
 * template's pressed sprite in every button state while all other cells get the normal sprite.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameInfoUIControl : MonoBehaviour
{
    public GameObject infoCellOriginal;
    public UIGrid infoGrid;
    public int infoShowMax;
    public UILabel infoTital;
    public UILabel infoContents;
    private int infoIndex;
    public Color contentDefaultColor;

    private GameInfoData[] gameInfoData;

    void Start()
    {
        gameInfoData = TeldatiaModuleManager.dataModule.homepageService.gameInfoData;
        InitGameInfoTital();
    }

    private void InitGameInfoTital()
    {
        List<Transform> cellTransforms = infoGrid.GetChildList();
        for (int i = 0; i < gameInfoData.Length; ++i)
        {
            GameInfo_ListCell cell = null;
            if (i < cellTransforms.Count)
            {
                cell = cellTransforms[i].GetComponent<GameInfo_ListCell>();
            }
            else
            {
                cell = GameObject.Instantiate(infoCellOriginal).GetComponent<GameInfo_ListCell>();
                cell.transform.parent = infoGrid.transform;
                cell.transform.localScale = Vector3.one;
            }


            // When every article fits within infoShowMax, drag scrolling is turned off on each
            // cell.
            if (gameInfoData.Length <= infoShowMax)
            {
                cell.gameObject.GetComponent<UIDragScrollView>().enabled = false;
            }
            cell.gameObject.SetActive(true);
            cell.titleText.text = gameInfoData[i].title;
        }
        infoGrid.Reposition();
        // Opens the first article by default, when there is one.
        if (gameInfoData.Length > 0)
        {
            InitGameInfoContents(0);
        }
    }

    private void InitGameInfoContents(int index)
    {
        infoTital.text = gameInfoData[index].title;
        // Wraps the body in NGUI colour markup; white gives "[FFFFFFFF]text[-]".
        infoContents.text = string.Format("[{0}]{1}[-]", ColorUtility.ToHtmlStringRGBA(contentDefaultColor), gameInfoData[index].contents);
        UIScrollView scrollView = infoContents.transform.parent.GetComponent<UIScrollView>();
        scrollView.ResetPosition();
    }

    public void OnClick_LeftListCell(GameInfo_ListCell cell)
    {
        // The cell's position in the grid's child list is used as the article index.
        infoIndex = infoGrid.GetChildList().IndexOf(cell.transform);
        InitGameInfoContents(infoIndex);

        List<Transform> cellTransforms = infoGrid.GetChildList();
        // Sprite names come from the template, so every cell shares the same normal/pressed pair.
        string normalSprite = infoCellOriginal.GetComponent<UIButton>().normalSprite;
        string pressedSprite = infoCellOriginal.GetComponent<UIButton>().pressedSprite;

        foreach (Transform cellTransform in cellTransforms)
        {
            UIButton button = cellTransform.GetComponent<UIButton>();
            button.normalSprite = normalSprite;
            button.hoverSprite = normalSprite;
            button.pressedSprite = normalSprite;
            button.disabledSprite = normalSprite;
        }


        UIButton targetBT = cellTransforms[infoIndex].GetComponent<UIButton>();
        targetBT.normalSprite = pressedSprite;
        targetBT.hoverSprite = pressedSprite;
        targetBT.pressedSprite = pressedSprite;
        targetBT.disabledSprite = pressedSprite;
    }
}
