/*
 * Draws one grid type choice in the editor's scroll view from its int: 0 as plain, 10 as clearing,
 * others as the road number padded to three digits.
 */
using UnityEngine;

/// <summary>
/// 任務網格選擇器_編輯器
/// </summary>
public class MissionGridSelector_Editor : ScrollItem
{
    //---// Getter / Setter //---//
    public int GridTypeNumber { get; private set; }
    /// <summary>
    /// OnMapGridSelect reads this to copy the choice's sprite to the current-type icon.
    /// </summary>
    public string SpriteName { get { return sprite.spriteName; } }

    //---// ScrollItem Method //---//
    protected override void Show(object data)
    {
        GridTypeNumber = (int)data;

        if (GridTypeNumber == 0)
        {
            sprite.spriteName = "ImgHoneycomb_003";
        }
        else if (GridTypeNumber == 10)
        {
            sprite.spriteName = "ImgHoneycomb_004";
        }
        else
        {
            sprite.spriteName = "ImgRoadNormal_" + GridTypeNumber.ToString().PadLeft(3, '0');
        }
    }

    //---// Private group //---//
    [SerializeField]
    private UISprite sprite;
}
