using UnityEngine;

/// <summary>
/// Root of the infinite battle's lobby scene: its camera, where the team model starts and the
/// door the entrance label follows.
/// </summary>
public class InfiniteScene_Root : MonoBehaviour
{
    public Camera SceneCamera;
    public Transform StartPos;
    public GameObject doorPos;
}
