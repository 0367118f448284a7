/*
 * Drives one jump-target button. SetSelect hides the object for null data; otherwise it stores the
 * target id and rebinds the click event so that its first argument reads selectId from this
 * component. It then shows either the button or the NotUse marker, depending on whether
 * infiniteService allows jumping there.
 */
using System;
using UnityEngine;

public class InfiniteJumpSelect : MonoBehaviour
{
    public Action<Int32> SelectClickEvent;

    [Tooltip("點擊跳關按鈕")]
    public UIButton SelectButton;

    [Tooltip("")]
    public GameObject NotUse;

    //關卡id
    [HideInInspector]
    public Int32 selectId;

    [ContextMenu("自動設定物件事件")]
    public void SetupGameObject()
    {
        SelectButton = gameObject.transform.FindChild("BtnRound").GetComponent<UIButton>();
        NotUse = gameObject.transform.FindChild("NotUse").gameObject;

    }

    public void SetSelect(InfiniteRaidData jumpData, EventDelegate clickEvent)
    {
        if (jumpData == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        if (!this.gameObject.activeInHierarchy)
            this.gameObject.SetActive(true);

        selectId = jumpData.id;

        SelectButton.onClick.Clear();

        // EventDelegate.Parameter(this, "selectId") reads the field when the click fires, so the
        // handler gets this button's id; clickEvent must already have at least one parameter.
        clickEvent.parameters[0] = new EventDelegate.Parameter(this, "selectId");
        EventDelegate.Add(SelectButton.onClick, clickEvent);


        if (TeldatiaModuleManager.dataModule.infiniteService.CanJumpToThis(selectId))
        {
            SelectButton.gameObject.SetActive(true);
            NotUse.SetActive(false);
        }
        else
        {
            SelectButton.gameObject.SetActive(false);
            NotUse.SetActive(true);
        }
    }
}
