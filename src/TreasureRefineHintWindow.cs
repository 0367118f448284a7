/*
 * A confirmation popup for refining. OpenTreasureRefineHintWindow sets the title, the message and
 * optional confirm and close callbacks, then shows the object. Confirm runs its callback, then
 * clears the labels and hides the popup.
 */
using UnityEngine;
using System;

public class TreasureRefineHintWindow : MonoBehaviour
{
    [SerializeField]
    UIButton confirmButton;
    [SerializeField]
    UILabel title;
    [SerializeField]
    UILabel message;
    System.Action confirmFunc;
    System.Action closeFunc;
    // Use this for initialization
    void Start()
    {
        // EventDelegate.Set replaces any handlers already on the button, so the confirm action
        // runs only once per click.
        EventDelegate.Set(confirmButton.onClick, OnConfirmButtonClickedToDo);
    }

    public void OpenTreasureRefineHintWindow(string title_, string message_, System.Action conFunc_ = null, System.Action closeFunc_ = null)
    {
        title.text = title_;
        message.text = message_;
        confirmFunc = conFunc_;
        closeFunc = closeFunc_;
        this.gameObject.SetActive(true);
    }

    void OnConfirmButtonClickedToDo()
    {
        if (confirmFunc != null)
        {
            // The labels are cleared and the popup hidden only after the callback. A callback that
            // reopens this window has its new title, message and callback wiped.
            confirmFunc();
        }
        title.text = string.Empty;
        message.text = string.Empty;
        // closeFunc isn't reset here; it stays until the next open overwrites it.
        confirmFunc = null;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the labels first, then runs the close callback, then hides the popup.
    /// </summary>
    void OnCloseButtonCLickedToDo()
    {
        title.text = string.Empty;
        message.text = string.Empty;
        confirmFunc = null;
        if (closeFunc != null)
        {
            closeFunc();
        }
        this.gameObject.SetActive(false);
    }
}
