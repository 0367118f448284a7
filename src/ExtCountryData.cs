/*
 * Reads a country's map field, a JSON text that MiniJSON decodes into a Hashtable. It can return
 * either the grid size or a per-cell table of mission details. A map of "-1", or JSON that lacks
 * any of Rows, Cols or Map, is logged; GetMapSize then returns Vector2.zero and GetMapData returns
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ExtCountryData
{
    public static Vector2 GetMapSize(this CountryData countryData)
    {
        // "-1" marks a country with no map.
        if (countryData.map == "-1")
        {
            TeldatiaDebug.LogError("ExtCountryData.GetMapSize(): 國家地圖格式錯誤！countryData.map = " + countryData.map);
            return Vector2.zero;
        }

        var json = MiniJSON.jsonDecode(countryData.map) as Hashtable;
        if (!json.ContainsKey("Rows") || !json.ContainsKey("Cols") || !json.ContainsKey("Map"))
        {
            TeldatiaDebug.LogError("ExtCountryData.GetMapSize(): 國家地圖格式錯誤！countryData.map = " + countryData.map);
            return Vector2.zero;
        }
        // x takes Rows and y takes Cols, each parsed from its string form.
        return new Vector2(
            int.Parse(json["Rows"].ToString()),
            int.Parse(json["Cols"].ToString()));
    }

    public static Dictionary<int, MissionGridDetail> GetMapData(this CountryData countryData)
    {
        if (countryData.map == "-1")
        {
            TeldatiaDebug.LogError("ExtCountryData.GetMapData(): 國家地圖格式錯誤！countryData.map = " + countryData.map);
            return null;
        }


        var json = MiniJSON.jsonDecode(countryData.map) as Hashtable;
        if (!json.ContainsKey("Rows") || !json.ContainsKey("Cols") || !json.ContainsKey("Map"))
        {
            TeldatiaDebug.LogError("ExtCountryData.GetMapData(): 國家地圖格式錯誤！countryData.map = " + countryData.map);
            return null;
        }

        // Map is a '~'-separated list of cell records. The dictionary key is the record's position
        // in that list, so a skipped record leaves a gap: "5,2,0~bad~7,3,1" gives keys 0 and 2
        // only.
        var strArrData = json["Map"].ToString().Split('~');

        var gridList = new Dictionary<int, MissionGridDetail>();
        for (var i = 0; i < strArrData.Length; i++)
        {
            try
            {
                // 關卡ID , 關卡類型 , 第幾格
                var strArr = strArrData[i].Split(',');

                // Records with fewer than three comma fields are skipped. Only the first two
                // fields are parsed, as int and long.
                if (strArr == null || strArr.Length < 3)
                {
                    TeldatiaDebug.LogError("ExtCountryData.GetMapData(): countryData.map json[\"Map\"]格式錯誤！");
                    continue;
                }
                
                gridList.Add(i, new MissionGridDetail(int.Parse(strArr[0]), long.Parse(strArr[1])));
            }
            catch
            {
                // A record that fails to parse is logged and skipped, and the remaining records
                // are still read.
                TeldatiaDebug.LogError("ExtCountryData.GetMapData(): countryData.map json[\"Map\"]格式錯誤！");
            }
        }
        return gridList;
    }
}
