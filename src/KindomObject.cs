using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One page of the kingdom list: shows the kingdom's map (taken from the preloaded kingdom map
/// pool) with the state of each of its countries.
/// </summary>
public class KindomObject : TeldatiaWrapItem
{
    [Tooltip("地圖的父物件")]
    [SerializeField] private Transform mapRoot;
    [Tooltip("王國名稱")]
    [SerializeField] private UILabel kingdomName;

    private Transform kingdomMap;

    public KingdomData KingdomData { get; private set; }

    protected override void SetItem(object _data)
    {
        KingdomData = _data as KingdomData;
        ShowMap();
    }

    /// <summary>
    /// Puts the map back into the pool and takes it again, so the countries show their current
    /// state.
    /// </summary>
    public void ResetModel()
    {
        ShowMap();
    }

    /// <summary>
    /// Plays the unlock effect on the countries of the map that were just opened.
    /// </summary>
    public void ShowNewCountryEffect(List<long> newCountryIds)
    {
        if (kingdomMap == null || newCountryIds == null)
        {
            return;
        }
        foreach (MissionCountry country in kingdomMap.GetComponentsInChildren<MissionCountry>(true))
        {
            if (newCountryIds.Contains(country.CountryID))
            {
                country.ShowNewCountryEffect();
            }
        }
    }

    private void ShowMap()
    {
        PreloadBase<Transform> pool = MissionCountryView.Inst.MissionPreloadManager.KingdomMapPool;
        if (kingdomMap != null)
        {
            pool.RecycleObject(kingdomMap);
            kingdomMap = null;
        }

        if (KingdomData == null)
        {
            GUIModule.SetupText(kingdomName, string.Empty);
            return;
        }

        GUIModule.SetupText(kingdomName, KingdomData.name);
        if (string.IsNullOrEmpty(KingdomData.mapAssetID) || KingdomData.mapAssetID == Constants.EmptyStringInSettings)
        {
            return;
        }

        kingdomMap = pool.GetObject(KingdomData.mapAssetID, (mapRoot != null) ? mapRoot : transform, Vector3.zero);
        if (kingdomMap == null)
        {
            return;
        }
        foreach (MissionCountry country in kingdomMap.GetComponentsInChildren<MissionCountry>(true))
        {
            country.SetStatus();
        }
    }
}
