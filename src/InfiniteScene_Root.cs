using UnityEngine;

/// <summary>
/// Root of the endless battle's 3D scene (infinite_battle_map): registers itself as the
/// InfiniteView's background scene when the scene loads, and holds the scene camera, the place the
/// team starts running from, and the door the enter label follows.
/// </summary>
public class InfiniteScene_Root : MonoBehaviour
{
    [Tooltip("場景用鏡頭")]
    public Camera SceneCamera;
    [Tooltip("隊伍起跑位置")]
    public Transform StartPos;
    [Tooltip("入口位置")]
    public GameObject doorPos;

    void Awake()
    {
        if (InfiniteView.infiniteView != null)
        {
            InfiniteView.infiniteView.backgroundScene = gameObject;
        }
    }
}
