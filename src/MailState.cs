/// <summary>
/// Local state of a cached mail (Mail.state). 2 is unread; 3 is read with attachments still to
/// take; 4 is read and taken. MailWindow and MailManager write the same numbers.
/// </summary>
public enum MailState
{
    haveNotReceived = 2,
    haveReceived = 3,
    alreadyReceived = 4,
}
