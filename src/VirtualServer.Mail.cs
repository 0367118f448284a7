using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// The mailbox: the server keeps every mail until it is deleted, hands new ones out once, and pays
/// out attachments once.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// Mail the client has not got (-120005), and mail whose attachments are taken or that has
    /// none (-120501): the codes MailManager tells apart.
    /// </summary>
    private const int MAIL_ERROR_NOT_FOUND = -120005;
    private const int MAIL_ERROR_NOTHING_TO_RECEIVE = -120501;

    /// <summary>
    /// One mail in the server's mailbox; delivered once a new-mail list has carried it.
    /// </summary>
    private class MailBoxEntry
    {
        public Mail mail;
        public bool delivered;
    }

    private List<MailBoxEntry> mailBox = new List<MailBoxEntry>();
    private int lastMailId;

    /// <summary>
    /// Puts a mail in the player's mailbox and tells the client that mail is waiting. from is a
    /// MailSenderType; attachments may be null.
    /// </summary>
    public void SendMail(MailSenderType from, string fromText, string title, string content, IEnumerable<MailAttachment> attachments)
    {
        Mail mail = new Mail
        {
            id = ++lastMailId,
            from = (int)from,
            fromText = fromText,
            title = title,
            content = content,
            state = (int)MailState.haveNotReceived,
            time = ServerNow
        };
        if (attachments != null)
        {
            mail.attachments.AddRange(attachments);
        }
        mailBox.Add(new MailBoxEntry { mail = mail });
        SendHintPacketBc();
    }

    private MailBoxEntry FindMail(int mailId)
    {
        return mailBox.FirstOrDefault(x => x.mail.id == mailId);
    }

    /// <summary>
    /// systemState 0 asks for the mail already handed out (the client replaces its cache with it),
    /// 1 for the mail not handed out yet, which counts as handed out from then on.
    /// </summary>
    private IEnumerator OnMailListPacket(MailListPacket packet)
    {
        MailListPacketRes resPacket = new MailListPacketRes();
        bool askNew = packet.systemState == 1;
        foreach (MailBoxEntry entry in mailBox)
        {
            if (entry.delivered != askNew)
            {
                resPacket.mails.Add(CopyOf(entry.mail));
            }
            if (askNew)
            {
                entry.delivered = true;
            }
        }
        resPacket.serverTime = ServerNow;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnGetMailAmountPacket(GetMailAmountPacket packet)
    {
        GetMailAmountPacketRes resPacket = new GetMailAmountPacketRes
        {
            mailAmount = mailBox.Count
        };

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A read mail with attachments waits for them to be taken (haveReceived); one without is done
    /// (alreadyReceived).
    /// </summary>
    private IEnumerator OnReadMailPacket(ReadMailPacket packet)
    {
        ReadMailPacketRes resPacket = new ReadMailPacketRes();
        MailBoxEntry entry = FindMail(packet.mailId);
        if (entry == null)
        {
            resPacket.errorCode = MAIL_ERROR_NOT_FOUND;
        }
        else
        {
            resPacket.errorCode = 0;
            if (entry.mail.state != (int)MailState.alreadyReceived)
            {
                entry.mail.state = entry.mail.attachments.Count > 0 ? (int)MailState.haveReceived : (int)MailState.alreadyReceived;
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Deletes the listed mails; an id no longer in the mailbox is already gone.
    /// </summary>
    private IEnumerator OnDeleteMailPacket(DeleteMailPacket packet)
    {
        mailBox.RemoveAll(x => packet.mailId.Contains(x.mail.id));
        DeleteMailPacketRes resPacket = new DeleteMailPacketRes
        {
            errorCode = 0
        };

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Pays out a mail's attachments, as the client does (MarkMailTaken).
    /// </summary>
    private IEnumerator OnReceiveAttachmentPacket(ReceiveMailAttachmentPacket packet)
    {
        ReceiveMailAttachmentPacketRes resPacket = new ReceiveMailAttachmentPacketRes();
        MailBoxEntry entry = FindMail(packet.mailId);
        if (entry == null)
        {
            resPacket.errorCode = MAIL_ERROR_NOT_FOUND;
        }
        else if (entry.mail.attachments.Count == 0 || entry.mail.state == (int)MailState.alreadyReceived)
        {
            resPacket.errorCode = MAIL_ERROR_NOTHING_TO_RECEIVE;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.items = NewAcquisition(entry.mail.attachments.Select(x => new KeyValuePair<long, int>(x.itemId, x.amount)), new Dictionary<long, int>());
            MarkMailTaken(entry);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Pays out the attachments of every mail handed out and not taken yet, once, and marks each
    /// mail taken as the client does.
    /// </summary>
    private IEnumerator OnGetAllMailAttachmentPacket(GetAllMailAttachmentPacket packet)
    {
        List<MailBoxEntry> entries = mailBox.Where(x => x.delivered).ToList();
        IEnumerable<MailAttachment> attachments = entries.Where(x => x.mail.state != (int)MailState.alreadyReceived).SelectMany(x => x.mail.attachments).ToList();
        GetAllMailAttachmentPacketRes resPacket = new GetAllMailAttachmentPacketRes
        {
            items = NewAcquisition(attachments.Select(x => new KeyValuePair<long, int>(x.itemId, x.amount)), new Dictionary<long, int>())
        };
        entries.ForEach(MarkMailTaken);

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A player's mail goes away once taken; a system mail stays, marked done.
    /// </summary>
    private void MarkMailTaken(MailBoxEntry entry)
    {
        if (entry.mail.from == (int)MailSenderType.Player)
        {
            mailBox.Remove(entry);
        }
        else
        {
            entry.mail.state = (int)MailState.alreadyReceived;
        }
    }
}
