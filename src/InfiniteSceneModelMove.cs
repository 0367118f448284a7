using UnityEngine;

/// <summary>
/// Moves the endless battle's team models forward from originPos while enabled, and starts again
/// from originPos after loopDistance, so the team seems to run on and on.
/// </summary>
public class InfiniteSceneModelMove : MonoBehaviour
{
    [Tooltip("起跑位置")]
    public Transform originPos;
    [Tooltip("每秒移動距離")]
    public float speed = 2f;
    [Tooltip("移動多遠後回到起點")]
    public float loopDistance = 20f;
    [Tooltip("移動方向")]
    public Vector3 direction = Vector3.forward;

    void OnEnable()
    {
        ResetPosition();
    }

    void Update()
    {
        transform.position += direction.normalized * speed * Time.deltaTime;
        if (originPos != null && Vector3.Distance(transform.position, originPos.position) >= loopDistance)
        {
            ResetPosition();
        }
        // The names over the team and the boss follow their models as they run.
        if (InfiniteView.infiniteView != null)
        {
            InfiniteView.infiniteView.UpdateUITracking();
        }
    }

    private void ResetPosition()
    {
        if (originPos != null)
        {
            transform.position = originPos.position;
        }
    }
}
