/*
 * Groups inspector references to an item's name label, amount label and icon sprite.
 */
using UnityEngine;

public class GetItemIcon : MonoBehaviour {
    [Tooltip("道具名稱")]
    public UILabel ItemName;
    [Tooltip("道具數量")]
    public UILabel ItemAmount;
    [Tooltip("道具數量")]
    public UISprite ItemIcon;
}
