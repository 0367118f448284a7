using UnityEngine;

/// <summary>
/// Shared helpers for the game's NGUI widgets.
/// </summary>
public static class TeldatiaNGUITools
{
    /// <summary>
    /// Shows the fragment marker for slice items and the talent stone marker for talent crystals, and
    /// hides the marker for any other item.
    /// </summary>
    public static void SetSliceIcon(UISprite sliceIcon, ItemData itemData)
    {
        if (sliceIcon == null)
        {
            return;
        }

        if (itemData != null && itemData.IsSlice())
        {
            sliceIcon.spriteName = "ImgFragmentIcon";
            sliceIcon.gameObject.SetActive(true);
        }
        else if (itemData != null && itemData.IsTalentCrystal())
        {
            sliceIcon.spriteName = "ImgTalentStoneIcon";
            sliceIcon.gameObject.SetActive(true);
        }
        else
        {
            sliceIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>A marker object that is shown only for slice items.</summary>
    public static void SetSliceIcon(GameObject sliceIcon, ItemData itemData)
    {
        if (sliceIcon == null)
        {
            return;
        }
        sliceIcon.SetActive(itemData != null && itemData.IsSlice());
    }

    /// <summary>A 3D marker that is drawn only for slice items.</summary>
    public static void SetSliceIcon(Renderer sliceIcon, ItemData itemData)
    {
        if (sliceIcon == null)
        {
            return;
        }
        sliceIcon.enabled = itemData != null && itemData.IsSlice();
    }
}
