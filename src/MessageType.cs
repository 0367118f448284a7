/// <summary>
/// System ids of the hint broadcast (Hint.systemId) that the mail service reads; the values are
/// those of SystemIdEnum.
/// </summary>
public enum MessageType
{
    MailBox = SystemIdEnum.MAIL,
}
