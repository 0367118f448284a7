/*
 * Keeps the client's mail list in step with the server and the local mail service, and drives the
 * mail window from the results. Each request goes out through View.SendPacketToServer, and its
 * handler updates the static mailList, re-sorts it with mailSort and then tells MailWindow.Inst
 * what to show. Loading runs in a fixed order: old mail (systemState 0), then a trim down to 50
 * mails if needed, then new mail (systemState 1). Reads, deletions and attachment claims follow
 * the same send-then-handle pattern. Fields such as SelectMail, delMailList, autoDelType and
 * receiveCallback carry state from a send to its handler.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using Packet;

public class MailManager : MonoBehaviour
{
    #region fields


    #endregion

    #region properties
    /// <summary>
    /// Set by SendReceiveAttachmentPacket and read back in its reply handler; MailScrollItem also
    /// compares its row against it to show the selection mark.
    /// </summary>
    public Mail SelectMail
    {
        get;
        set;
    }

    public List<Mail> MailList
    {
        get { return MailManager.mailList; }

    }


    /// <summary>
    /// Static, so every MailManager shares one list. Most handlers replace it with a fresh list
    /// from the mail service and then sort it with mailSort.
    /// </summary>
    private static List<Mail> mailList;
    private static List<Mail> newMailList;

    /// <summary>
    /// Mails and ids of the pending delete request, kept so OnDelMailPacket knows what to drop from
    /// mailList.
    /// </summary>
    private List<Mail> delMailList;
    private List<Int32> delMailIdList;

    private INetworkModule netModule;
    /// <summary>
    /// Chooses what OnDelMailPacket does after a delete: 0 shows the list, 1 goes home, 2 asks for
    /// new mail, 3 hands the reply to the window. AutoDeleteMail also reads it when nothing needs
    /// deleting.
    /// </summary>
    public static Int32 autoDelType;
    /// <summary>
    /// Only one callback is kept, so a second attachment request sent before the first reply
    /// replaces it.
    /// </summary>
    private Action<ReceiveMailAttachmentPacketRes> receiveCallback;

    public static MailManager Instance
    {
        get;
        set;
    }

    #endregion

    #region methods

    /// <summary>
    /// Unity runs Awake before any Start, so Start methods elsewhere can already use Instance.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        RenewMailList();
    }

    public void RenewMailList()
    {
        // Loads the locally stored list without asking the server; it is not sorted here.
        mailList = TeldatiaModuleManager.dataModule.mailService.GetLocalMailList();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        mailList.Clear();
        mailList = null;
        receiveCallback = null;
        Instance = null;
    }

    #region  Send MailList Packet

    public void SendAskOldMailListPacket()
    {
        // systemState 0 asks for old mail; the reply goes to OnAskOldMailListPacketRes.
        var mailListPacket = new MailListPacket
        {
            systemState = 0,
        };
        View.SendPacketToServer<MailListPacketRes>(mailListPacket, OnAskOldMailListPacketRes, true);
    }

    public void OnAskOldMailListPacketRes(MailListPacketRes resPacket)
    {

        // The server's list is stored locally first, so GetNewAndLocalMailList builds from it
        // using the server time.
        TeldatiaModuleManager.dataModule.mailService.SetLocalMailList(resPacket.mails);
        mailList = TeldatiaModuleManager.dataModule.mailService.GetNewAndLocalMailList(resPacket.serverTime);

        mailList.Sort(mailSort);

        // At most 50 mails continues to the new-mail request. With more, e.g. 57,
        // AutoDeleteMail(2) deletes the 7 oldest, and autoDelType 2 asks for new mail once the
        // delete reply arrives.
        if (mailList.Count <= 50)
        {
            SendAskNewMailListPacket();
        }
        else
        {
            AutoDeleteMail(2);
        }
    }

    public void SendAskNewMailListPacket()
    {
        var mailListPacket = new MailListPacket
        {
            systemState = 1,
        };
        View.SendPacketToServer<MailListPacketRes>(mailListPacket, OnAskNewMailListPacketRes, true);
    }

    public void OnAskNewMailListPacketRes(MailListPacketRes resPacket)
    {
        // A non-empty reply is merged, and an overflow past 50 only opens the excess window
        // without deleting. An empty reply trims any overflow through AutoDeleteMail with type 0,
        // which shows the list after the delete.
        if (resPacket.mails.Count != 0)
        {
            TeldatiaModuleManager.dataModule.mailService.ResetHaveNewMail();
            TeldatiaModuleManager.dataModule.mailService.MergedNewMail(resPacket.mails);

            mailList = TeldatiaModuleManager.dataModule.mailService.GetNewAndLocalMailList(resPacket.serverTime);

            mailList.Sort(mailSort);

            if (mailList.Count <= 50)
            {
                StartCoroutine(MailWindow.Inst.ShowList());
            }
            else
            {
                MailWindow.Inst.ExcessMailWindow();
            }
        }
        else
        {
            mailList = TeldatiaModuleManager.dataModule.mailService.GetNewAndLocalMailList(resPacket.serverTime);
            mailList.Sort(mailSort);

            if (mailList.Count > 50)
            {
                AutoDeleteMail();
            }
            else
            {

                StartCoroutine(MailWindow.Inst.ShowList());
            }
        }

    }
    #endregion
    #region Send ReadMailPacket
    public void SendReadMailPacket(int index)
    {
        var readPacket = new ReadMailPacket
        {
            mailId = index,
        };


        View.SendPacketToServer<ReadMailPacketRes>
        (
            readPacket,
            (resPacket) =>
            {
                // On success the matching mail becomes haveReceived if it has attachments, else
                // alreadyReceived. The parameter index is used as the mail id, not as a list
                // position.
                if (resPacket.errorCode == 0)
                {
                    Mail readMail = mailList.FirstOrDefault(x => x.id == index);
                    if (readMail != null)
                    {

                        if (mailList.Where(x => x.id == index).FirstOrDefault().attachments.Count > 0)
                        {
                            mailList.Where(x => x.id == index).FirstOrDefault().state = (int)MailState.haveReceived;
                        }
                        else
                        {
                            mailList.Where(x => x.id == index).FirstOrDefault().state = (int)MailState.alreadyReceived;
                        }
                    }

                    mailList.Sort(mailSort);
                    TeldatiaModuleManager.dataModule.mailService.OnReadMail(index);
                    
                }
                else
                {
                    NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode, false, null);
                }

                // Runs after success and error alike, so the window refreshes after every read
                // reply.
                MailWindow.Inst.OnReadMailPacketShowList();
            },
            true
        );
    }
    #endregion

    #region Del MailPacket
    public void SendDelMailPacket(List<Mail> ids, int type)
    {
        autoDelType = type;
        delMailList = ids;
        // The ids go to the server; the Mail objects are kept so the reply handler can remove them
        // locally.
        delMailIdList = ids.Select(x => x.id).ToList();
        var mailListPacket = new DeleteMailPacket();
        mailListPacket.mailId.AddRange(delMailIdList);
        View.SendPacketToServer<DeleteMailPacketRes>(mailListPacket, OnDelMailPacket, true);
    }

    public void OnDelMailPacket(DeleteMailPacketRes resPacket)
    {
        // Removes the sent mails by Mail equality without checking the reply, then saves the
        // trimmed, sorted list to the mail service.
        mailList = mailList.Except(delMailList).ToList();
        mailList.Sort(mailSort);
        TeldatiaModuleManager.dataModule.mailService.SetLocalMailList(mailList);

        // Case 3 is the only branch that passes the reply on; any other value shows the list.
        switch (autoDelType)
        {
            case 0:
                StartCoroutine(MailWindow.Inst.ShowList());
                break;
            case 1:
                MailWindow.Inst.OnHomeClick();
                break;
            case 2:
                SendAskNewMailListPacket();
                break;
            case 3:
                MailWindow.Inst.OnRemoveRes(resPacket);
                break;
            default:
                StartCoroutine(MailWindow.Inst.ShowList());
                break;
        }
    }
    #endregion

    public void AutoDeleteMail(int type = 0)
    {
        if (mailList.Count > 50)
        {
            // Sorts oldest first so Take picks the oldest mails: with 53 mails, 3 are deleted.
            // OnDelMailPacket puts the mailSort order back.
            mailList.Sort((x, y) => x.time.CompareTo(y.time));
            delMailList = mailList.Take(mailList.Count - 50).ToList();
            SendDelMailPacket(delMailList,type);

        }
        else
        {

            // With nothing to delete, this acts on the autoDelType left from the last
            // SendDelMailPacket rather than the type argument, and has no case 3.
            switch (autoDelType)
            {
                case 0:
                    StartCoroutine(MailWindow.Inst.ShowList());
                    break;
                case 1:
                    MailWindow.Inst.OnHomeClick();
                    break;
                case 2:
                    SendAskNewMailListPacket();
                    break;
                default:
                    StartCoroutine(MailWindow.Inst.ShowList());
                    break;
            }


        }
    }


    #region ReceiveMail
    public void SendReceiveAttachmentPacket(Mail iMail, Action<ReceiveMailAttachmentPacketRes> callback = null)
    {
        // The mail and callback are stored for OnReceiveAttachmentPacketRes, which reads
        // SelectMail to know which mail the reply is for.
        receiveCallback = callback;
        SelectMail = iMail;
        var mailListPacket = new ReceiveMailAttachmentPacket();

        mailListPacket.mailId = SelectMail.id;

        View.SendPacketToServer<ReceiveMailAttachmentPacketRes>(mailListPacket, OnReceiveAttachmentPacketRes, true);
    }

    public void OnReceiveAttachmentPacketRes(ReceiveMailAttachmentPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            TeldatiaModuleManager.dataModule.bagService.AddAcquisition(resPacket.items);

            // A mail with from 0 is dropped from the list once its attachments are taken; any
            // other stays and is marked alreadyReceived.
            if (SelectMail.from == 0)
            {
                mailList.Remove(SelectMail);
            }
            else
            {
                mailList.Where(x => x.id == SelectMail.id).FirstOrDefault().state = (int)MailState.alreadyReceived;
            }
            mailList.Sort(mailSort);
            TeldatiaModuleManager.dataModule.mailService.OnReceiveAttachmenMail(SelectMail.id);
        }
        else if (resPacket.errorCode == -120501)
        {
            // For this code the error is shown and the mail is still marked as received through
            // SetMailToReadReceived.
            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode, false, null);
            SetMailToReadReceived(SelectMail);
          
        }
        else if (resPacket.errorCode == -120005)
        {
            // For -120005 the mail is removed, the list is saved and shown, and no error message
            // appears.
            mailList.Remove(SelectMail);
            mailList.Sort(mailSort);
            TeldatiaModuleManager.dataModule.mailService.SetLocalMailList(mailList);
            StartCoroutine(MailWindow.Inst.ShowList());
        }
        else
        {
            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode, false, null);
            
        }
        // The callback runs after every outcome, errors included, and is cleared so it fires only
        // once.
        if (receiveCallback != null)
        {
            receiveCallback(resPacket);
            receiveCallback = null;
        }
    }

    #endregion

    public static bool IsMailEmpty()
    {
        // Goes through Instance, so it needs a live MailManager; a null or empty list counts as
        // empty.
        if (Instance.MailList != null && Instance.MailList.Count > 0)
        {
            return false;
        }
        return true;
    }

    #region GetAllMailAttachment
    public void SendAskGetAllMailAttachment()
    {

        var packet = new GetAllMailAttachmentPacket();
        View.SendPacketToServer<GetAllMailAttachmentPacketRes>(packet, OnAskGetAllMailAttachmentPacketRes, true);
    }

    public void OnAskGetAllMailAttachmentPacketRes(GetAllMailAttachmentPacketRes resPacket)
    {
        // Items count as received if any one of the four collections is non-empty.
        var IsGetItems = resPacket.items.equipments.Count() > 0 || resPacket.items.packs.Count() > 0 || resPacket.items.treasures.Count() > 0 || resPacket.items.holyTreasures.Count()>0;
        if(IsGetItems)
        {
            TeldatiaModuleManager.dataModule.bagService.AddAcquisition(resPacket.items);
            MailWindow.Inst.OpenItemsWindow(resPacket.items);
        }
        //將當前郵件中逐筆取東西
        List<Mail> currMailList = new List<Mail>(mailList);

        // The service gets a copy; mailList is then rebuilt from the service using the current
        // time converted to server time.
        TeldatiaModuleManager.dataModule.mailService.OnAskGetAllMailAttachment(currMailList);
        mailList = TeldatiaModuleManager.dataModule.mailService.GetNewAndLocalMailList(TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now));
        mailList.Sort(mailSort);

        // When items came back the items window was opened instead, so the list is shown only when
        // nothing was received.
        if(!IsGetItems)
            StartCoroutine(MailWindow.Inst.ShowList());
    }
    #endregion

    #region Sort
    /// <summary>
    /// The mail's id must be in mailList, since a null from FirstOrDefault would throw on the state
    /// assignment.
    /// </summary>
    public void SetMailToReadReceived(Mail m)
    {
        mailList.Where(x => x.id == m.id).FirstOrDefault().state = (int)MailState.alreadyReceived;
        mailList.Sort(mailSort);
        TeldatiaModuleManager.dataModule.mailService.OnReceiveAttachmenMail(m.id);
    }

    /// <summary>
    /// Unmasked mails sort before masked ones. Within each group the newer time comes first, and
    /// equal times fall back to ascending id. For example, an unread mail from yesterday sorts
    /// above an already received mail from today.
    /// </summary>
    private int mailSort(Mail xMail, Mail yMail)
    {
        #region Comparison
        if (MailIsMask(xMail) && MailIsMask(yMail))
        {
            if (xMail.time > yMail.time)
                return (int)SortingValue.Up;
            if (xMail.time < yMail.time)
                return (int)SortingValue.Down;

            return (xMail.id.CompareTo(yMail.id));
        }
           
        if (!MailIsMask(xMail) && !MailIsMask(yMail))
        {
            if (xMail.time > yMail.time)
                return (int)SortingValue.Up;
            if (xMail.time < yMail.time)
                return (int)SortingValue.Down;

            return (xMail.id.CompareTo(yMail.id));
        }

        if (MailIsMask(xMail) && !MailIsMask(yMail))
            return (int)SortingValue.Down;

        return (int)SortingValue.Up;
        #endregion

        
    }


    /// <summary>
    /// Masked means the attachments were claimed (state alreadyReceived), or there are no
    /// attachments and the state is at least haveReceived.
    /// </summary>
    private bool MailIsMask(Mail _m)
    {
        if ((_m.attachments.Count > 0 && _m.state == (int)MailState.alreadyReceived) ||
            (_m.attachments.Count == 0 && _m.state >= (int)MailState.haveReceived))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Comparison results for mailSort: Up puts x before y, Down puts it after.
    /// </summary>
    private enum SortingValue
    {
        Up = -1,
        Equals = 0,
        Down = 1
    }

    #endregion

    #endregion
}
