/*
 * Base for album panels: albumService is cached on Awake, Show pushes the panel onto AlbumView,
 * and Initialize, Serialize and Deserialize do nothing by default.
 */
using UnityEngine;
using System.Collections;

public class AlbumPanel : MonoBehaviour
{
    protected IAlbumService albumService;

    protected virtual void Awake()
    {
        albumService = TeldatiaModuleManager.dataModule.albumService;
    }

    public virtual void Show()
    {
        AlbumView.Inst.Push(this);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual IEnumerator Initialize()
    {
        yield break;
    }

    #region Serialize
    public virtual string Serialize()
    {
        return string.Empty;
    }
    public virtual void Deserialize(string s)
    {

    }
    #endregion
}
