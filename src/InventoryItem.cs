/*
 * Fills one list row with an item's name and amount text.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
    public UILabel ItemName;
    public UILabel ItemAmount;

    public void SetItem(string name, int amount)
    {
        ItemName.text = name;
        ItemAmount.text = amount.ToString();
    }
}
