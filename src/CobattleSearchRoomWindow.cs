/*
 * Numeric keypad for entering a room id. OpenByScene stores the confirm callback, wires the
 * buttons and resets the id to 0. Each number button appends the digit equal to its position in
 * numberButtons, and confirm passes the current id to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CobattleSearchRoomWindow : FrontView
{
  private int roomID;
  private Action<int> confirmFunc;

  [SerializeField]
  private UILabel searchedRoomIdText;
  [SerializeField]
  private UIButton clearButton;
  [SerializeField]
  private UIButton confirmButton;
  [SerializeField]
  private List<UIButton> numberButtons = new List<UIButton>();

  public void OpenByScene(Action<int> confirmFunc)
  {
    this.confirmFunc = confirmFunc;
    EventDelegate.Set(clearButton.onClick, OnClearButtonClicked);
    EventDelegate.Set(confirmButton.onClick, OnConfirmButtonClicked);
    Open();
    for (int i = 0; i < numberButtons.Count; i++)
    {
      EventDelegate.Set(numberButtons[i].onClick, OnNumberButtonClick);
    }
    roomID = 0;
    searchedRoomIdText.text = roomID.ToString();
  }

  public void OnNumberButtonClick()
  {
    // Rejects further digits once the id reaches 100000. Example: 12345 accepts one more digit to
    // become 123456, after which input stops. Leading zeros are not counted.
    if (roomID / 100000 >= 1)
      return;

    // The pressed button's index in the list is the digit; if UIButton.current is not in the list,
    // the digit is 0.
    int number = 0;
    for (int i = 0; i < numberButtons.Count; i++)
    {
      if (numberButtons[i] == UIButton.current)
      {
        number = i;
        break;
      }
    }
    roomID = (roomID * 10) + number;
    searchedRoomIdText.text = roomID.ToString();
  }

  private void OnClearButtonClicked()
  {
    roomID = 0;
    // The label is left empty while the id is back at 0.
    searchedRoomIdText.text = string.Empty;
  }

  private void OnConfirmButtonClicked()
  {
    confirmFunc(roomID);
  }
}
