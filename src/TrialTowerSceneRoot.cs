/*
 * On start, moves this scene root under the Trial Tower's upper or lower floor anchor, chosen by
 * IsUpFloor.
 */
using UnityEngine;

public class TrialTowerSceneRoot : MonoBehaviour
{
    public static bool isBuild = false;
    [Tooltip("是上層")]
    public bool IsUpFloor;

    void Start()
    {
        transform.parent = IsUpFloor ? TrialTower3DManager.trial3dManager.FloorUpPosition.transform : TrialTower3DManager.trial3dManager.FloorPosition.transform;
    }

    void Update()
    {

    }
}
