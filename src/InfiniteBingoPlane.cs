using UnityEngine;

/// <summary>
/// One 5×5 purify bingo board: each cell shows a monster sprite, dark until the cell is purified,
/// and a highlight used by the purify animation.
/// </summary>
public class InfiniteBingoPlane : MonoBehaviour
{
    [Tooltip("25格的怪物圖")]
    public UISprite[] cellSprites;
    [Tooltip("25格的已淨化標記")]
    public GameObject[] clearMarks;
    [Tooltip("25格的高亮")]
    public GameObject[] activeMarks;

    private string[] defaultSpriteNames = new string[0];
    private string[] activeSpriteNames = new string[0];

    /// <summary>
    /// Sets the cell's monster sprites: the dark one before and the white one after purifying.
    /// </summary>
    public void SetMonsterSprite(int index, string defaultSpriteName, string activeSpriteName)
    {
        if (cellSprites == null || index < 0 || index >= cellSprites.Length)
        {
            return;
        }
        if (defaultSpriteNames.Length != cellSprites.Length)
        {
            defaultSpriteNames = new string[cellSprites.Length];
            activeSpriteNames = new string[cellSprites.Length];
        }
        defaultSpriteNames[index] = defaultSpriteName;
        activeSpriteNames[index] = activeSpriteName;
        cellSprites[index].spriteName = defaultSpriteName;
    }

    /// <summary>
    /// Shows whether the cell is purified.
    /// </summary>
    public void SetClearState(int index, bool isClear)
    {
        if (cellSprites != null && index >= 0 && index < cellSprites.Length && index < activeSpriteNames.Length)
        {
            string spriteName = isClear ? activeSpriteNames[index] : defaultSpriteNames[index];
            if (!string.IsNullOrEmpty(spriteName))
            {
                cellSprites[index].spriteName = spriteName;
            }
        }
        if (clearMarks != null && index >= 0 && index < clearMarks.Length && clearMarks[index] != null)
        {
            clearMarks[index].SetActive(isClear);
        }
    }

    /// <summary>
    /// Turns the cell's highlight on or off.
    /// </summary>
    public void ShowActive(int index, bool isActive)
    {
        if (activeMarks != null && index >= 0 && index < activeMarks.Length && activeMarks[index] != null)
        {
            activeMarks[index].SetActive(isActive);
        }
    }

    /// <summary>
    /// Turns every highlight off.
    /// </summary>
    public void CleanAllActive()
    {
        if (activeMarks == null)
        {
            return;
        }
        for (int i = 0; i < activeMarks.Length; i++)
        {
            if (activeMarks[i] != null)
            {
                activeMarks[i].SetActive(false);
            }
        }
    }
}
