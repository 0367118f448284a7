/*
 * A popup describing the buff a holy treasure gives its wearer. OpenTreasureBuffInfoWindow fills
 * the name and description, then opens through FrontView.Open.
 */
using UnityEngine;

public class TreasureBuffInfoWindow : FrontView
{

    [SerializeField]
    UIButton closeButton;
    [SerializeField]
    UILabel buffName;
    [SerializeField]
    UILabel buffDescription;



    // Use this for initialization
    void Start()
    {
        EventDelegate.Add(closeButton.onClick, OnCloseButtonClickedToDo);
    }


    public void OpenTreasureBuffInfoWindow(TreasureBuffGroupData treasureBuffGroupData_)
    {
        //在這裡是Buff代表裝備給神寶的Partner的Buff的效果
        buffName.text = treasureBuffGroupData_.buffId.name;
        // The group text and the buff text are joined with no separator.
        buffDescription.text = treasureBuffGroupData_.description + treasureBuffGroupData_.buffId.description;
        Open(null, null);
    }

    public void CloseTreasureBuffInfo()
    {
        buffName.text = string.Empty;
        buffDescription.text = string.Empty;
        // This path clears the labels before closing. The close button (489) closes without
        // clearing, so the old text stays until the next open overwrites it.
        base.OnClose();
    }

    void OnCloseButtonClickedToDo()
    {
        base.OnClose();
    }
}
