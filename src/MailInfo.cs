/*
 * Shows one selected mail: title, body, action buttons and attachments. UpdateData reads the bound
 * Packet.Mail, compiles its text through the ExtMailData extensions when the mail is flagged, and
 * picks the receive or remove button from the mail's state. It then rebuilds the attachment views:
 * shop coin and money become stacked value rows, and the rest are cloned into the grid. Start
 * caches the layout's default mask height and positions, which each rebuild offsets from, then
 * hides the panel until data arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailInfo : UIGetSaveData
{
    [Tooltip("信件標題")]
    public UILabel titleLabel;
    [Tooltip("信件內文")]
    public UILabel contentLabel;
    [Tooltip("附件排列用Grid")]
    public UIGrid itemGrid;
    [Tooltip("附件原始道具")]
    public GameObject itemPrefab;
    [Tooltip("領取按鈕")]
    public GameObject receiveButton;
    [Tooltip("刪除按鈕")]
    public GameObject removeButton;
    [Tooltip("已領取圖示")]
    public GameObject receivedSprite;
    /// <summary>
    /// Set on each UpdateData. ShowAttachmentItems reads its attachments and state.
    /// </summary>
    Packet.Mail selectMail;

    [Tooltip("內文用的ScrollView")]
    public UIScrollView contentScrollView;
    [Tooltip("已領取附件的Mask")]
    public UISprite annexMask;
    /// <summary>
    /// Defaults captured in Start. Each rebuild works from these values, so offsets do not pile up
    /// across mails.
    /// </summary>
    int maskDefaultHeight;

    Vector3 itemGridPosition;
    Vector3 maskDefaultPosition;

    [Tooltip("數值道具上層")]
    public GameObject ValueItemPosition;
    [Tooltip("數值道具的Prefab")]
    public GameObject ValueItemPrefab;
    [Tooltip("數值道具高度")]
    public float ValueItemPrefabHeight;

    /// <summary>
    /// ClearData here hides the whole panel, not just its widgets.
    /// </summary>
    void Start()
    {
        if(annexMask != null)
        {
            maskDefaultHeight = annexMask.height;
        }

        if (itemPrefab != null)
        {
            itemPrefab.SetActive(false);
        }

        if(itemGrid!= null)
        {
            itemGridPosition = itemGrid.transform.localPosition;
        }

        if (annexMask != null)
        {
            maskDefaultPosition = annexMask.transform.localPosition;
        }

        ClearData();
    }

    void Update()
    {

    }

    public override void ClearData()
    {
        this.gameObject.SetActive(false);
    }

    [ContextMenu("更新資料")]
    public override void UpdateData()
    {
        this.gameObject.SetActive(true);

        if(contentScrollView!=null)
        {
            contentScrollView.ResetPosition();
        }

        // The cast requires saveObj to be a Packet.Mail. needCompile 1 means the title and content
        // are encoded keys into the mail text table.
        selectMail = (Packet.Mail)saveObj;
        if (selectMail.needCompile == 1)
        {
            SetupText(titleLabel, selectMail.titleCompile());
            SetupText(contentLabel, selectMail.contentCompile());
        }
        else
        {
            SetupText(titleLabel, selectMail.title);
            SetupText(contentLabel, selectMail.content);
        }

        // Old attachment views are removed before new ones are built, so switching mails leaves no
        // stale items.
        ClearAttachmentItem();

        if (selectMail.attachments.Count > 0)
        {
            // Unclaimed attachments show the receive button. Any other state treats them as
            // claimed and offers removal instead.
            if (selectMail.state==(int)MailState.haveNotReceived || selectMail.state==(int) Packet.Mail.EMailState.MAIL_ATTACHED)
            {
                SetupActive(receiveButton, true);
                SetupActive(removeButton, false);
                SetupActive(receivedSprite, false);
                SetupActive(annexMask.gameObject, false);
            }
            else
            {


                SetupActive(receiveButton, false);
                SetupActive(removeButton, true);
                SetupActive(receivedSprite, true);
            }

            ShowAttachmentItems(itemGrid, itemPrefab);
        }
        else
        {
            SetupActive(receiveButton, false);
            SetupActive(removeButton, true);
            SetupActive(receivedSprite, false);
            SetupActive(annexMask.gameObject, false);
        }
        // Reset again after the text and attachments change, so the scroll view fits the new
        // content.
        if (contentScrollView != null)
        {
            contentScrollView.ResetPosition();
        }
    }

    #region 附件道具相關

    void ClearAttachmentItem()
    {
        // Children are copied out first because DestroyImmediate detaches them from the grid while
        // the loop runs.
        List<Transform> childList = new List<Transform>();
        if (itemGrid != null)
        {
            childList.AddRange(itemGrid.GetChildList());
        }

        foreach (var item in childList)
        {
            DestroyImmediate(item.gameObject);
        }

        if (ValueItemPosition != null)
        {
            // Destroy is deferred to the end of the frame, so childCount and the indexes stay
            // stable during this loop.
            for (int i = 0; i < ValueItemPosition.transform.childCount; i++)
            {
                Destroy(ValueItemPosition.transform.GetChild(i).gameObject);
            }
        }

        childList.Clear();
    }

    void ShowAttachmentItems(UIGrid targetGrid, GameObject copyItem)
    {
        if (targetGrid == null || copyItem == null)
        {
            return;
        }

        // Works on a copy, so pulling value items out does not change the mail's own list.
        List<Packet.MailAttachment> itemList = new List<Packet.MailAttachment>(selectMail.attachments);

        int valueIndex = 0;
        if (ValueItemPosition != null && ValueItemPrefab != null)
        {
            // Takes the first attachment with the given id, if there is one, and puts it in a
            // value row. The row sits ValueItemPrefabHeight times the current row index below the
            // prefab position. The attachment is then dropped from the grid list.
            System.Action<long> dieAddAndRemove = (itemId) =>
            {
                var targetItem = itemList.Find(x => x.itemId == itemId);
                if (targetItem == null)
                {
                    return;
                }
                GameObject valueItem = NGUITools.AddChild(ValueItemPosition, ValueItemPrefab);
                valueItem.SetActive(true);
                valueItem.transform.localPosition -= new Vector3(0, ValueItemPrefabHeight*valueIndex, 0);

                UISaveData saveData = valueItem.GetComponent<UISaveData>();
                if (saveData == null)
                {
                    saveData = valueItem.AddComponent<UISaveData>();
                }
                saveData.SetData(targetItem);

                itemList.Remove(targetItem);
                valueIndex++;
            };
            // Call order sets the stacking: shop coin takes row 0 when present, and money takes
            // the next row.
            dieAddAndRemove(Constants.ItemId.SHOP_COIN);
            dieAddAndRemove(Constants.ItemId.MONEY);

            // The mask over claimed attachments is shown, and sized, only for read mails.
            if (selectMail.state==(int)Packet.Mail.EMailState.MAIL_READED && selectMail.attachments.Count > 0)
            {
                SetupActive(annexMask.gameObject, true);
                if(annexMask!=null && itemGrid!=null && itemGrid.maxPerLine>0)
                {
                    // Rows needed is a ceiling division. For example, 7 items at 4 per line gives
                    // 1 + 1 = 2 rows, so the height grows by one cellHeight.
                    int iConut = itemList.Count / itemGrid.maxPerLine + (((itemList.Count % itemGrid.maxPerLine) > 0) ? 1 : 0);
                    annexMask.height = maskDefaultHeight + ((iConut>1)? (int)itemGrid.cellHeight *(iConut-1):0);
                }
                
            }
            else
            {
                SetupActive(annexMask.gameObject, false);
            }

            if (valueIndex > 0)
            {

                if(itemGrid!=null)
                {
                    // Example: a row height of 40 with two value rows moves the grid down by 90,
                    // which is the rows' height plus a 10 gap.
                    itemGrid.gameObject.transform.localPosition = itemGridPosition - new Vector3(0, ValueItemPrefabHeight * valueIndex+10, 0);
                }

                if(annexMask!=null)
                {
                    annexMask.gameObject.transform.localPosition = maskDefaultPosition;
                }
            }
            else
            {
                if (itemGrid != null)
                {
                    itemGrid.gameObject.transform.localPosition = itemGridPosition;
                }

                if (annexMask != null)
                {
                    annexMask.gameObject.transform.localPosition = maskDefaultPosition;
                }
            }
        }

        // Without the value prefab setup, every attachment, coin and money included, goes into the
        // grid.
        if (itemList.Count > 0)
        {
            

            foreach (var item in itemList)
            {
                CreateAttachmentItem(item, targetGrid, copyItem);
            }
        }
    }

    void CreateAttachmentItem(Packet.MailAttachment item, UIGrid targetGrid, GameObject copyItem)
    {
        // Each clone must be activated because the template prefab is kept inactive.
        GameObject itemObject = NGUITools.AddChild(targetGrid.gameObject, copyItem);
        itemObject.SetActive(true);

        UISaveData saveData = itemObject.GetComponent<UISaveData>();
        if (saveData == null)
        {
            saveData = itemObject.AddComponent<UISaveData>();
        }
        saveData.SetData(item);

        // The grid is repositioned after every add so its layout includes the new item.
        targetGrid.Reposition();
    }

    #endregion

    /// <summary>
    /// Null-tolerant setter, so optional labels may be left unassigned.
    /// </summary>
    void SetupText(UILabel iLabel, string iText)
    {
        if (iLabel != null)
        {
            iLabel.text = iText;
        }
    }
    void SetupActive(GameObject iObj, bool bShow)
    {
        if (iObj != null)
        {
            iObj.SetActive(bShow);
        }
    }
}
