/*
 * Draws one row of the mail list from a Mail: title, sender, send date, selection mark, and a
 * frame, colours and icons that depend on the mail's state. ShowMail(object) is the entry point,
 * and UpdateShow redraws the same mail. Received mails get the grey look and a read icon. Other
 * mails show a system or GM icon when they have no attachments, or else the first attachment's
 * item icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Packet;

public class MailScrollItem : NodeBehaviour {

    public UILabel titleString;
    public UITexture icon;
    public UILabel fromName;

    public UILabel sendTime;

    public UISprite newIcon;
    public UISprite seleIcon;

    public UISprite listBg;

    public GameObject systemIcon;

    public GameObject gmIcon;

    public GameObject ReadReceivedIcon;

    public UISprite sliceIcon;

    /// <summary>
    /// The mail currently drawn; when it is null the row is hidden.
    /// </summary>
    private Mail mailNow;

    private GameObject itemIcon;

    public Mail SelectMail
    {
        get { return mailNow; }
    }

    public MailWindow view
    {
        get { return MailWindow.Inst; }
    }

    public void ShowMail(object obj)
    {
        // A null or non-Mail argument leaves mailNow null through the as cast, so the row is
        // hidden.
        mailNow = obj as Mail;
        ShowMail();
    }

    private void ShowMail()
    {
        if(mailNow == null)
        {
            gameObject.SetActive(false);
            return;
        }

        //有指定語系參數，代表此訊息是系統通知，需以本地端指定語系重新串接內文
        if (mailNow.needCompile == 1)
        {
            titleString.text = ExtMailData.titleCompile(mailNow);
            fromName.text = ExtMailData.fromTextCompile(mailNow);
        }
        else
        {
            titleString.text = mailNow.title;
            fromName.text = mailNow.fromText;
        }

        // Shows only the local date, as year-month-day.
        sendTime.text = TeldatiaModuleManager.timeModule.ConvertToLocalTime(mailNow.time).ToString("yyyy-MM-dd");

        // If no mail is selected, the selection mark is left in whatever state an earlier draw
        // set.
        if (seleIcon != null && MailManager.Instance.SelectMail != null)
        {
            if (mailNow.id == MailManager.Instance.SelectMail.id)
            {
                seleIcon.gameObject.SetActive(true);
            }
            else
            {
                seleIcon.gameObject.SetActive(false);
            }
        }                      

        // alreadyReceived overrides the rest: grey frame and text, only the read icon, and no item
        // icon, slice or new mark.
        if (mailNow.state == (int)MailState.alreadyReceived)
        {

            listBg.spriteName = "ImgMailFrame_02";


            systemIcon.SetActive(false);
            gmIcon.SetActive(false);
            ReadReceivedIcon.SetActive(true);
            icon.gameObject.SetActive(false);


            titleString.color = new Color32(92, 94, 98, 255);
            sendTime.color = new Color32(98, 78, 71, 255);

            /*hide slice*/
            if (sliceIcon != null)
            {
                sliceIcon.gameObject.SetActive(false);
            }

            if (newIcon != null)
            {
                newIcon.gameObject.SetActive(false);
            }

        }
        else
        {
            listBg.spriteName = "ImgMailFrame_01";
            icon.gameObject.SetActive(true);

            titleString.color = new Color32(61, 78, 102, 255);
            sendTime.color = new Color32(150, 55, 71, 255);

            // With no attachments, from 0 shows the system icon and any other sender shows the GM
            // icon.
            if (mailNow.attachments.Count <= 0)
            {
                if (icon != null)
                {
                    if (mailNow.from == 0)
                    {
                        systemIcon.SetActive(true);
                        gmIcon.SetActive(false);
                        ReadReceivedIcon.SetActive(false);
                        icon.gameObject.SetActive(false);

                    }
                    else
                    {
                        systemIcon.SetActive(false);
                        gmIcon.SetActive(true);
                        ReadReceivedIcon.SetActive(false);
                        icon.gameObject.SetActive(false);
                    }
                }

                /*hide slice*/
                if (sliceIcon != null)
                {
                    sliceIcon.gameObject.SetActive(false);
                }
            }
            else if (icon != null)
            {
                systemIcon.SetActive(false);
                gmIcon.SetActive(false);
                ReadReceivedIcon.SetActive(false);

                icon.gameObject.SetActive(true);

                // Only the first attachment decides the icon and slice. An item that
                // GetItemDataById does not find leaves them as they are.
                var ItemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(mailNow.attachments[0].itemId);

                if (ItemData != null)
                {
                    view.SetIcon(ItemData.spriteName, icon);

                    TeldatiaNGUITools.SetSliceIcon(sliceIcon, ItemData);                    
                }
               
            }

            if (newIcon != null)
            {
                // The new mark shows only for haveNotReceived; other states that are not yet
                // received hide it.
                if (mailNow.state == (int)MailState.haveNotReceived)
                {
                    newIcon.gameObject.SetActive(true);
                }
                else
                {
                    newIcon.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Redraws from the stored mail without replacing it.
    /// </summary>
    public void UpdateShow()
    {
        ShowMail();
    }
}
