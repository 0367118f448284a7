using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hex cell of a country's mission map: a road cell (GridType -1 to -9) or a node. A node
/// shows its name and icon, greyed while locked; clicking a large node zooms into it, clicking a
/// monster node opens its battle.
/// </summary>
public class MissionMapItem : MissionGridObjectAbstract
{
    [SerializeField] private GameObject roadObject;
    [SerializeField] private GameObject nodeObject;
    [SerializeField] private UILabel nodeName;
    [SerializeField] private UITexture nodeIcon;
    [SerializeField] private GameObject lockObject;
    [SerializeField] private GameObject completeEffect;

    public NodeData nodeData { get; private set; }

    /// <summary>
    /// The missions the node shows now.
    /// </summary>
    public List<MissionData> MissionDatas
    {
        get
        {
            if (nodeData == null)
            {
                return new List<MissionData>();
            }
            return TeldatiaModuleManager.dataModule.missionService.GetShowMissionDatas(nodeData.id);
        }
    }

    public override void Initialize(int index)
    {
        Index = index;
    }

    /// <summary>
    /// Takes the cell's map data and shows it.
    /// </summary>
    public void SetGridItem(MissionGridDetail detail)
    {
        GridType = detail.GridType;
        NodeID = detail.NodeID;
        nodeData = (NodeID > 0) ? TeldatiaModuleManager.dataModule.missionService.GetNodeData(NodeID) : null;
        name = (NodeID > 0 ? "Node_" : string.Empty) + Index;
        if (completeEffect != null)
        {
            completeEffect.SetActive(false);
        }
        RefreshStatus();
    }

    /// <summary>
    /// Shows the cell's road or node as it stands now.
    /// </summary>
    public void RefreshStatus()
    {
        bool isNode = nodeData != null;
        if (roadObject != null)
        {
            roadObject.SetActive(!isNode && GridType < 0 && GridType > -10);
        }
        if (nodeObject != null)
        {
            nodeObject.SetActive(isNode);
        }
        if (!isNode)
        {
            return;
        }

        bool isLock = nodeData.IsLock();
        GUIModule.SetupText(nodeName, nodeData.name);
        if (nodeIcon != null && !string.IsNullOrEmpty(nodeData.icon) && nodeData.icon != Constants.EmptyStringInSettings)
        {
            GUIModule.SetTexture(nodeIcon, nodeData.icon);
            nodeIcon.color = isLock ? MissionMap.LockNodeColor : Color.white;
        }
        if (lockObject != null)
        {
            lockObject.SetActive(isLock);
        }
    }

    /// <summary>
    /// Plays the node's clear effect.
    /// </summary>
    public void PlayCompleteEffect()
    {
        RefreshStatus();
        if (completeEffect != null)
        {
            completeEffect.SetActive(false);
            completeEffect.SetActive(true);
        }
    }

    void OnClick()
    {
        if (nodeData == null || MissionCountryView.Inst == null)
        {
            return;
        }

        if (nodeData.IsNodeType_Large())
        {
            MissionCountryView.Inst.OnClick_LargeNode(this);
            return;
        }

        if (nodeData.IsLock())
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("COUNTRY_NOT_OPEN", nodeData.OpenLevel()));
            return;
        }

        List<MissionData> missions = MissionDatas;
        if (missions.Count > 0)
        {
            MissionCountryView.Inst.OnClick_MonsterNode(nodeData.id, missions[0]);
        }
    }
}
