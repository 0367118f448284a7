/*
 * Loads chapter, letter and character tables at Initialize, then marks which entries are readable
 * from the server's lists of completed mission-list ids. Each Sync method is a coroutine: it sets
 * a busy flag, registers a response handler, sends a request, and yields each frame until its
 * handler clears the flag. A caller that waits on it therefore resumes only once the data is
 * updated. If no response arrives, the coroutine keeps waiting.
 */
using System.Collections;
using Packet;
using System.Collections.Generic;
using System.Linq;

public class AlbumService : ServiceBase, IAlbumService
{
    private INetworkModule networkModule;

    /// <summary>
    /// 章節資料下載中
    /// </summary>
    private bool isChapterDataSyncing;

    /// <summary>
    /// 書信資料下載中
    /// </summary>
    private bool isFettersDataSyncing;

    /// <summary>
    /// 戰友物語資料下載中
    /// </summary>
    private bool isCharacterDataSyncing;

    /// <summary>
    /// 戰友物語詳細資料下載中
    /// </summary>
    private bool isCharacterDetailSyncing;

    /// <summary>
    /// 當前讀的指揮官戰友詳情id
    /// </summary>
    private long characterPartnerId;

    public ChapterData[] chapterData { get; private set; }

    public FettersData[] fettersData { get; private set; }

    public CharacterData[] characterData { get; private set; }

    public MissionData[] stories { get; set; }

    public int bookIndex { get; set; }

    public Stack<string> historyCached { get; set; }

    public override void Initialize()
    {
        chapterData = TeldatiaModuleManager.dataModule.LoadSourceData<ChapterData>();
        fettersData = TeldatiaModuleManager.dataModule.LoadSourceData<FettersData>();
        characterData = TeldatiaModuleManager.dataModule.LoadSourceData<CharacterData>();

        networkModule = TeldatiaModuleManager.networkModule;
        // Initialize must run before any Sync call, since the handlers read these tables and
        // networkModule.
        bookIndex = 0;
    }

    /// <summary>
    /// 同步所有章節資料狀態
    /// </summary>
    public IEnumerator SyncChapterData()
    {
        isChapterDataSyncing = true;
        networkModule.AddPacketHandler<AlbumGetMasterMissionPacketRes>(OnAlbumGetMasterMissionPacketRes, 1);
        networkModule.SendPacket(new AlbumGetMasterMissionPacket(), true);
        while (isChapterDataSyncing)
            yield return null;
    }

    private void OnAlbumGetMasterMissionPacketRes(AlbumGetMasterMissionPacketRes packet)
    {
        var missionListGroup = chapterData.SelectMany(x => x.missionListGroup);
        foreach (var missionList in missionListGroup)
        {
            missionList.isCompleted = packet.missionListIds.Contains(missionList.id);
        }

        foreach (var chapter in chapterData)
        {
            // A chapter is readable if any of its mission lists is completed. For example, with
            // completed ids {3} and a chapter of lists {2, 3}, hasReadable becomes true.
            var hasReadable = false;
            foreach (var missionList in chapter.missionListGroup)
            {
                missionList.isCompleted = packet.missionListIds.Contains(missionList.id);
                hasReadable |= missionList.isCompleted;
            }
            chapter.hasReadable = hasReadable;
        }

        isChapterDataSyncing = false;
    }

    /// <summary>
    /// 同步所有書信資料狀態
    /// </summary>
    public IEnumerator SyncFettersData()
    {
        isFettersDataSyncing = true;
        networkModule.AddPacketHandler<AlbumGetFettersMissionPacketRes>(OnAlbumGetFettersMissionPacketRes, 1);
        networkModule.SendPacket(new AlbumGetFettersMissionPacket(), true);
        while (isFettersDataSyncing)
            yield return null;
    }

    private void OnAlbumGetFettersMissionPacketRes(AlbumGetFettersMissionPacketRes packet)
    {
        foreach (var fetters in fettersData)
        {
            // Letters without a mission list are skipped and keep their previous hasReadable
            // value.
            if (fetters.missionList == null) continue;
            fetters.hasReadable = packet.missionListIds.Contains(fetters.missionList.id);
        }

        isFettersDataSyncing = false;
    }

    /// <summary>
    /// 同步所有戰友物語資料狀態
    /// </summary>
    public IEnumerator SyncCharacterData()
    {
        isCharacterDataSyncing = true;
        networkModule.AddPacketHandler<AlbumGetCharacterMissionPacketRes>(OnAlbumGetCharacterMissionPacketRes, 1);
        networkModule.SendPacket(new AlbumGetCharacterMissionPacket(), true);
        while (isCharacterDataSyncing)
            yield return null;
    }

    private void OnAlbumGetCharacterMissionPacketRes(AlbumGetCharacterMissionPacketRes packet)
    {
        foreach (var character in characterData)
        {
            // Only characters with a mission list are updated. For them, character.partner must be
            // set, since partner ownership is looked up by its id.
            if (character.missionList == null) continue;
            character.hasReadable = packet.missionListIds.Contains(character.missionList.id);
            character.hasPartner = TeldatiaModuleManager.dataModule.partnerService.HasPartner(character.partner.id);
        }

        isCharacterDataSyncing = false;
    }

    /// <summary>
    /// 同步指揮官戰友物語詳細資料狀態
    /// </summary>
    /// <param name="partnerId">指揮官戰友id</param>
    public IEnumerator SyncCharacterDetailData(long partnerId)
    {
        isCharacterDetailSyncing = true;
        characterPartnerId = partnerId;
        networkModule.AddPacketHandler<AlbumGetCharacterDetailPacketRes>(OnAlbumGetCharacterDetailPacketRes, 1);

        AlbumGetCharacterDetailPacket packet = new AlbumGetCharacterDetailPacket();
        packet.partnerId = partnerId;
        networkModule.SendPacket(packet, true);
        while (isCharacterDetailSyncing)
            yield return null;
    }

    private void OnAlbumGetCharacterDetailPacketRes(AlbumGetCharacterDetailPacketRes packet)
    {
        // The lookup must find a character with this partner id. Otherwise currentCharacter is
        // null and both branches below throw.
        CharacterData currentCharacter = characterData.FirstOrDefault(x => x.partner.id == characterPartnerId);
        if (packet.errorCode == 0)
        {
            int[] hasDetailData = packet.partnerDetail.ToArray();
            currentCharacter.hasDetailData = hasDetailData;
        }
        else
        {
            // On an error, the detail data is cleared and a message shows the error code in the
            // "PARTNER_DETIAL_NOT_FIND" text.
            currentCharacter.hasDetailData = null;
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, string.Format(TeldatiaModuleManager.dataModule.GetGameText("PARTNER_DETIAL_NOT_FIND"), packet.errorCode), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
        }

        // The flag is cleared in both outcomes, so SyncCharacterDetailData always ends once a
        // response arrives.
        isCharacterDetailSyncing = false;
    }
}
