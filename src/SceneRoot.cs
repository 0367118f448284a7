using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Root of a battle map scene: it holds the scene's music, the monsters' born points, the victory
/// point and the terrain, and finds the heroes' start points (CrossAreaPoint) and the cross triggers
/// (BattleCrossTrigger) among its children.
/// </summary>
public class SceneRoot : MonoBehaviour
{
    public static SceneRoot Inst { get; private set; }

    /// <summary>The root object of the current map scene.</summary>
    public static GameObject go { get; private set; }

    [Tooltip("場景背景音樂")]
    public string sceneBGM = Constants.EmptyStringInSettings;

    [Tooltip("怪物出生點，依回合的 bornIndex")]
    public Transform[] bornPoints;

    [Tooltip("勝利位置")]
    public Transform victoryPoint;

    [Tooltip("地形")]
    public Renderer[] terrains;

    [Tooltip("大招時地形使用的材質")]
    public Material terrainOffMaterial;

    private Material[][] terrainMaterials;

    void Awake()
    {
        Inst = this;
        go = gameObject;
    }

    void OnDestroy()
    {
        if (Inst == this)
        {
            Inst = null;
            go = null;
        }
    }

    /// <summary>Where the monsters of the round are born; the root's position when the scene has no such point.</summary>
    public Vector3 GetBornPoint(RoundData roundData)
    {
        if (roundData != null && bornPoints != null && roundData.bornIndex >= 0 && roundData.bornIndex < bornPoints.Length && bornPoints[roundData.bornIndex] != null)
        {
            return bornPoints[roundData.bornIndex].position;
        }
        return transform.position;
    }

    /// <summary>The heroes' start points: index 0 for the player, 1 for the friend.</summary>
    public List<Transform> GetHeroStartBegin()
    {
        return GetBeginPoints().Select(x => x.transform).ToList();
    }

    /// <summary>The first start point, where the camera starts.</summary>
    public CrossAreaPoint GetStartPoint()
    {
        return GetBeginPoints().FirstOrDefault();
    }

    public BattleCrossTrigger GetCrossTriggers(int index)
    {
        return GetComponentsInChildren<BattleCrossTrigger>(true).FirstOrDefault(x => x.index == index);
    }

    /// <summary>Swaps the terrain to the darker material while an ultimate plays.</summary>
    public void TurnOffTerrainMat()
    {
        if (terrains == null || terrainOffMaterial == null)
        {
            return;
        }

        if (terrainMaterials == null)
        {
            terrainMaterials = terrains.Select(x => x == null ? null : x.sharedMaterials).ToArray();
        }

        foreach (Renderer terrain in terrains)
        {
            if (terrain != null)
            {
                terrain.sharedMaterials = Enumerable.Repeat(terrainOffMaterial, terrain.sharedMaterials.Length).ToArray();
            }
        }
    }

    /// <summary>Puts the terrain's own materials back.</summary>
    public void TurnOnTerrainMat()
    {
        if (terrains == null || terrainMaterials == null)
        {
            return;
        }

        for (int i = 0; i < terrains.Length; i++)
        {
            if (terrains[i] != null && terrainMaterials[i] != null)
            {
                terrains[i].sharedMaterials = terrainMaterials[i];
            }
        }
        terrainMaterials = null;
    }

    private IEnumerable<CrossAreaPoint> GetBeginPoints()
    {
        return GetComponentsInChildren<CrossAreaPoint>(true)
            .Where(x => x.type == CrossAreaPoint.Type.Begin)
            .OrderBy(x => x.area)
            .ThenBy(x => x.index);
    }
}
