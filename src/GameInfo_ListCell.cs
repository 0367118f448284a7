/*
 * Holds the title label that GameInfoUIControl fills for each article cell.
 */
using UnityEngine;

public class GameInfo_ListCell : MonoBehaviour
{
    public UILabel titleText;
}
