using UnityEngine;

/// <summary>
/// Receives Animator events on the album map's camera and passes them to the AlbumView instance.
/// </summary>
public class AlbumAnimEventListener : MonoBehaviour
{
    /// <summary>
    /// 書本打開動畫結束，顯示左頁列表
    /// </summary>
    void InitLeftEven()
    {
        AlbumView.Inst.albumInfo[TeldatiaModuleManager.dataModule.albumService.bookIndex].InitLeftEven();
    }

    /// <summary>
    /// 書本關閉動畫結束，回到書櫃
    /// </summary>
    void CloseBookEven()
    {
        AlbumView.Inst.CloseBookEven();
    }
}
