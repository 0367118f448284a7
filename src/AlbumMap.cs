/*
 * Scene singleton holding the album books, their positions and the camera animation root; Inst is
 * set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using Holoville.HOTween;

public class AlbumMap : MonoBehaviour
{
    public GameObject[] bookArray;
    public GameObject[] bookPos;
    public GameObject camera_root_animation;
    public Camera camera3D;

    private void Awake()
    {
        Inst = this;
    }

    private void OnDestroy()
    {
        Inst = null;
    }

    public static AlbumMap Inst
    {
        get;
        private set;
    }

    public static GameObject go
    {
        get { return AlbumMap.Inst.gameObject; }
    }
}
