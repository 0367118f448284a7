/*
 * Declares the mail store: a local mail list kept beside a settable remote count, with separate
 * setters for init and newly merged mail.
 */
using System.Collections.Generic;
using Packet;

public interface IMailService 
{
	void Initialize();

	int GetLacalMailCount();

	List<Packet.Mail> GetLocalMailList();

	void SetLocalMailList(List<Packet.Mail> newMaliList);

	void SetMailInitPacket(List<Packet.Mail> newMails);

	void MergedNewMail(List<Packet.Mail> newMail);

	/// <summary>
	/// Needs the server time as a long, and CheckHint takes the same value.
	/// </summary>
	List<Packet.Mail> GetNewAndLocalMailList(long serverTime);

	bool CheckHint(long serverTime);

	void ResetHaveNewMail();

	void CheckHintPacket(HintPacketBc packet);

	void OnReadMail(int id);

	void OnReceiveAttachmenMail(int id);

	void OnAskGetAllMailAttachment(List<Packet.Mail> showMailList);

	void CleanLocalData();

	int RemoteMailCount {
		get;
		set;
	}
}
