/*
 * A named record holding its countries and a map asset id.
 */
using UnityEngine;

public class KingdomData
{
    public long id;
    public string name;
    public CountryData[] countryGroup;
    public string mapAssetID;
}
