/*
 * Keeps the player's mail list as JSON in player prefs under the key "LocalMailData" and tracks
 * each mail's read and claim state there. Every read deserializes a fresh list from prefs, and
 * every write reserializes the whole list and resets RemoteMailCount to the new local size, so
 * callers must write back a list they changed before another read can see it. Incoming mails are
 * merged in as not yet received, reading and claiming move them to later states or remove them,
 * and hint checks combine a broadcast flag with a count of unfinished mails dated up to the server
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;


public class MailService : ServiceBase, IMailService
{
    public MailService(){
    }

    /// <summary>
    /// Set by the login flow, but overwritten with the local cache size every time SetLocalMailList
    /// runs.
    /// </summary>
    public int RemoteMailCount { get; set; }
    private int readNotReceiveCount;    
    private bool haveNewMail;

    public override void Initialize()
    {
    }

    // 取得本地端緩存的列表大小
    public int GetLacalMailCount()
    {
        // "no found" is the default used to detect a missing key; any stored string, even an empty
        // list, counts as present.
        if (TeldatiaModuleManager.playerPrefsModule.GetString("LocalMailData", "no found", true) != "no found") {
            List<Mail> localMails = GetLocalMailList();
            return localMails != null ? localMails.Count() : 0;
        }
        return 0;
    }

    // 取得本地緩存列表
    public List<Mail> GetLocalMailList()
    {
        if (TeldatiaModuleManager.playerPrefsModule.GetString("LocalMailData", "no found", true) != "no found") {
            string localMails = TeldatiaModuleManager.playerPrefsModule.GetString("LocalMailData", null, true);
            List<Mail> newList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Mail>>(localMails);
            // Both an empty stored list and a missing key yield a new empty list, so callers get a
            // list they can add to.
            if (newList.Count != 0) {
                return newList;
            }
            return new List<Mail>();
        }
        return new List<Mail>();
    }

    // 設定本地端緩存的列表
    public void SetLocalMailList(List<Mail> newMaliList)
    {
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(newMaliList);
        TeldatiaModuleManager.playerPrefsModule.SetString("LocalMailData", json, true);
        // Reading back the stored value means RemoteMailCount always equals the size of what was
        // just written; after CleanLocalData it becomes 0.
        RemoteMailCount = GetLacalMailCount();
    }

    // 合併新的信件並且把他寫入本地端
    public void MergedNewMail(List<Mail> newMail)
    {
        SetMailInitPacket(newMail);
    }

    /// <summary>
    /// Marks every incoming mail as not yet received, changing the caller's objects, and then
    /// appends them after the local mails that are kept, or stores them as the whole cache when the
    /// cache is empty.
    /// </summary>
    public void SetMailInitPacket(List<Mail> newMails)
    {
        foreach (Mail mail in newMails) {
            mail.state = (int)MailState.haveNotReceived;
        }
        // 如果本地端已經有緩存
        if (GetLocalMailList().Count != 0) {
            List<Mail> belnkList = new List<Mail>();
            belnkList.AddRange(GetLocalMailList());

            // 先刪除跟新信件id相同的本地端信件 因為新信版資料會比較新
            foreach (Mail localMail in GetLocalMailList()){
                foreach (Mail newM in newMails){
                    if (newM.id == localMail.id) {
                        belnkList.Remove(localMail);
                    }
                }
            }
            belnkList.AddRange(newMails);
            SetLocalMailList(belnkList);
        } else {
            SetLocalMailList(newMails);
        }
    }

    public List<Mail> GetNewAndLocalMailList(long serverTime)
    {
        List<Mail> localMails = GetLocalMailList();

        // 返回服務器時間之前的信變
        if (localMails != null&&localMails.Count!=0){
            // Mails dated after serverTime stay cached but are hidden until the server clock
            // passes their time.
            return localMails.Where(x=> x.time<=serverTime).ToList();
        }
        return new List<Mail>();
    }

    /// <summary>
    /// A pending broadcast flag returns true at once and leaves readNotReceiveCount at 0; otherwise
    /// a visible mail counts if it has attachments not yet claimed, or if it has no attachments and
    /// its state is at or below haveNotReceived.
    /// </summary>
    public bool CheckHint(long serverTime)
    {
        readNotReceiveCount = 0;
        if (haveNewMail) {
            return true;
        }
        List<Mail> shownMails = GetNewAndLocalMailList(serverTime);
        if (shownMails !=null) {
            readNotReceiveCount = shownMails.Where(x=>
                                (x.attachments.Count > 0 && x.state != (int)MailState.alreadyReceived)||
                                (x.attachments.Count == 0 &&  x.state <= (int)MailState.haveNotReceived)).Count();
        }
        if (readNotReceiveCount > 0) {
            return true;
        }
        return false;
    }

    public void ResetHaveNewMail()
    {
        haveNewMail = false;
    }

	//檢查廣播有無收過新信件
    public void CheckHintPacket(HintPacketBc packet)
	{
        // The flag is only ever set here; it stays set until ResetHaveNewMail clears it.
        if (packet.hints.Where(x => x.systemId == (int)MessageType.MailBox).Count() > 0)
        {
            haveNewMail = true;
        }
	}


    // 讀取並調整信件
    public void OnReadMail(int id)
    {
        List<Mail> localMails = GetLocalMailList();    
        Mail localMail = localMails.Where(x => x.id == id).FirstOrDefault();
        if (localMail == null)   return;
        // Reading a mail with attachments moves it to haveReceived, so its attachments can still
        // be claimed; a mail without attachments goes straight to alreadyReceived. An unknown id
        // returns before anything is written.
        if (localMail.attachments.Count > 0) {            
            localMails.Where(x => x.id == id).FirstOrDefault().state = (int)MailState.haveReceived;
        }else{
            localMails.Where(x => x.id == id).FirstOrDefault().state = (int)MailState.alreadyReceived;
        }
        SetLocalMailList(localMails);
    }
    // 收到信件後調整
    public void OnReceiveAttachmenMail(int id)
    {
        List<Mail> localMails = GetLocalMailList();
        Mail localMail = localMails.Where(x => x.id == id).FirstOrDefault();
        if (localMail == null)   return;
        // Mails whose sender value is 0 are removed from the cache once claimed, while every other
        // mail stays and is marked alreadyReceived.
        if (localMail.from == 0){
            localMails.Remove(localMail);
        }else{
            localMails.Where(x => x.id == id).FirstOrDefault().state = (int)MailState.alreadyReceived;
        }
        SetLocalMailList(localMails);
    }
    public void OnAskGetAllMailAttachment(List<Mail> showMailList)
    {
        //從"要一次取回" 列表內的郵件取出"本地端"有的"郵件" （從本機列表分類)
        List<Mail> localMails = GetLocalMailList();
        // Player-sent mails in the claimed set are removed from the cache, system mails are kept
        // but marked alreadyReceived, and mails from other sender types or missing from the cache
        // are left unchanged.
        List<Mail> showMailAWList = showMailList.Where(x => x.from == (int)MailSenderType.Player).ToList();
        foreach (Mail mail in showMailAWList) //玩家
        {
            if (localMails.Where(x => x.id == mail.id).FirstOrDefault() != null) {
                localMails.Remove(localMails.Where(x => x.id == mail.id).FirstOrDefault());
            }
        }
        List<Mail> showMailNewsList = showMailList.Where(x => x.from == (int)MailSenderType.System).ToList();
        foreach (Mail mail in showMailNewsList) {
            if (localMails.Where(x => x.id == mail.id).FirstOrDefault() != null) {
                localMails.Where(x => x.id == mail.id).FirstOrDefault().state = (int)MailState.alreadyReceived;
            }
        }
        SetLocalMailList(localMails);
    }
    public void CleanLocalData()
    {
        SetLocalMailList(new List<Mail>());
    }
}
