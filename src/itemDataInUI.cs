/*
 * Holds a Pack and tells other components on the same GameObject, through SendMessage to
 * OnSetupDataChanged, that it changed. A Pack set before Start is only flagged, and the message is
 * sent once Start runs. SendMessage with DontRequireReceiver means nothing happens if no component
 * has that method.
 */
using UnityEngine;
using Packet;

public class ItemDataInUI : MonoBehaviour {
    private Pack setItem;
    private bool IsStarted = false;
    private bool IsChanged = false;
    private string MessageMethodName = "OnSetupDataChanged";

    void Start() {
        IsStarted = true;
        // Sends the change that was recorded before Start, so early setters are not lost.
        if(IsChanged) {
            UpdateItemData();
        }
    }

    void Update() {

    }

    public Pack GetItemData() {
        return setItem;
    }

    public void SetItemData(Pack newItem) {
        setItem = newItem;
        if (IsStarted) {
            UpdateItemData();
        } else {
            IsChanged = true;
        }
    }

    void SendMessageToGameObject() {
        SendMessage(MessageMethodName, SendMessageOptions.DontRequireReceiver);
        IsChanged = false;
    }

    public void UpdateItemData() {
        SendMessageToGameObject();
    }
}
