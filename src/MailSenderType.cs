/// <summary>
/// Sender of a mail (Mail.from). Player mails are dropped from the cache once their attachments
/// are taken; system mails are kept.
/// </summary>
public enum MailSenderType
{
    Player = 0,
    System = 1,
}
