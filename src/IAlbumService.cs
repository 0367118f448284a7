/*
 * Album data contract: chapter, fetters and character arrays filled by coroutine sync methods,
 * plus a settable story list, book index and stack of history strings.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;

public interface IAlbumService
{
    ChapterData[] chapterData { get; }

    FettersData[] fettersData { get; }

    CharacterData[] characterData { get; }

    MissionData[] stories { get; set; }

    IEnumerator SyncChapterData();

    IEnumerator SyncFettersData();

    IEnumerator SyncCharacterData();

    IEnumerator SyncCharacterDetailData(long partnerId);

    int bookIndex { get; set; }

    Stack<string> historyCached { get; set; }
}
