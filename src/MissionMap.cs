using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A country's mission map: the hex cells of its roads and nodes (MissionMapItem), the player's
/// partner that walks from node to node, and the angel eye mark. Zooming into a large node hides
/// the partner; zooming out shows the whole map again.
/// </summary>
public class MissionMap : MissionGridMapAbstract
{
    /// <summary>
    /// Tint of locked nodes and countries.
    /// </summary>
    public static readonly Color LockNodeColor = new Color(0.4f, 0.4f, 0.4f, 1f);

    [Tooltip("玩家角色")]
    [SerializeField] private Transform partnerModel;
    [Tooltip("角色移動秒數")]
    [SerializeField] private float partnerMoveTime = 0.5f;
    [Tooltip("天使之眼標記")]
    [SerializeField] private GameObject angelEyeMark;

    private NodeData zoomedNode;

    protected override IEnumerator OnStart(object param)
    {
        Dictionary<int, MissionGridDetail> map = param as Dictionary<int, MissionGridDetail>;
        if (map != null && MapGrids != null)
        {
            for (int i = 0; i < MapGrids.Count; i++)
            {
                MissionMapItem item = MapGrids[i] as MissionMapItem;
                if (item != null && map.ContainsKey(i))
                {
                    item.SetGridItem(map[i]);
                }
            }
        }
        yield return null;
    }

    public MissionMapItem GetMissionMapItem(long nodeId)
    {
        if (MapGrids == null)
        {
            return null;
        }
        return MapGrids.OfType<MissionMapItem>().FirstOrDefault(x => x != null && x.nodeData != null && x.nodeData.id == nodeId);
    }

    /// <summary>
    /// The node was cleared: it shows its clear effect and the other nodes their new state.
    /// </summary>
    public void Complete(NodeData nodeData)
    {
        RefreshMapStatus();
        if (nodeData == null)
        {
            return;
        }
        MissionMapItem item = GetMissionMapItem(nodeData.id);
        if (item != null)
        {
            item.PlayCompleteEffect();
        }
    }

    public void RefreshMapStatus()
    {
        if (MapGrids == null)
        {
            return;
        }
        foreach (MissionMapItem item in MapGrids.OfType<MissionMapItem>())
        {
            if (item != null)
            {
                item.RefreshStatus();
            }
        }
    }

    /// <summary>
    /// Walks the partner to the node.
    /// </summary>
    public void MovePartnerModel(MissionMapItem missionMapItem)
    {
        if (partnerModel == null || missionMapItem == null)
        {
            return;
        }
        StopCoroutine("MovePartnerRoutine");
        StartCoroutine("MovePartnerRoutine", missionMapItem.transform.localPosition);
    }

    private IEnumerator MovePartnerRoutine(Vector3 target)
    {
        Vector3 from = partnerModel.localPosition;
        float time = 0f;
        while (time < partnerMoveTime)
        {
            time += Time.deltaTime;
            partnerModel.localPosition = Vector3.Lerp(from, target, Mathf.Clamp01(time / partnerMoveTime));
            yield return null;
        }
        partnerModel.localPosition = target;
    }

    public void OnActivateAngelEye(bool isActive)
    {
        if (angelEyeMark != null)
        {
            angelEyeMark.SetActive(isActive);
        }
    }

    /// <summary>
    /// Zooming into a large node: the partner stands aside until the zoom out.
    /// </summary>
    public void OnClick_LargeNode(NodeData nodeData)
    {
        zoomedNode = nodeData;
        if (partnerModel != null)
        {
            partnerModel.gameObject.SetActive(false);
        }
    }

    public IEnumerator PartnerZoomOut()
    {
        zoomedNode = null;
        yield return null;
        if (partnerModel != null)
        {
            partnerModel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Back to the whole map: every node shows its state again.
    /// </summary>
    public IEnumerator ZoomOut()
    {
        yield return null;
        RefreshMapStatus();
        if (partnerModel != null && zoomedNode == null)
        {
            partnerModel.gameObject.SetActive(true);
        }
    }
}
