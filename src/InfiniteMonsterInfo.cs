/*
 * Fills one scroll-list row from a MonsterData: icon sprite and texture, name, level as "LV.n",
 * race name, element icon and a row of stars.
 */
using System;
using UnityEngine;

public class InfiniteMonsterInfo : ScrollItem
{
    [Tooltip("小圖示")]
    public UISprite MonsterIcon;

    [Tooltip("小圖示")]
    public UITexture MonsterTexture;

    [Tooltip("名字")]
    public UILabel MonsterName;

    [Tooltip("等級")]
    public UILabel MonsterLevel;

    [Tooltip("屬性圖示")]
    public UISprite MonsterElementIcon;

    [Tooltip("種族")]
    public UILabel MonsterType;

    [Tooltip("星等")]
    public GameObject[] MonsterStars;

    protected override void Show(object monsterInfo)
    {
        // The cast throws if the item is not a MonsterData.
        var info = (MonsterData)monsterInfo;
        GUIModule.SetSprite(MonsterIcon, info.iconSprite);
        GUIModule.SetTexture(MonsterTexture, info.iconSprite);
        GUIModule.SetupText(MonsterName, info.name);
        GUIModule.SetupText(MonsterLevel, String.Format("LV.{0}", info.level));
        GUIModule.SetupText(MonsterType, info.race.raceName);
        GUIModule.SetSprite(MonsterElementIcon, info.elementType.iconSprite);
        GUIModule.SetTexture(MonsterTexture, info.iconSprite);
        GUIModule.SetSprite(MonsterIcon, info.iconAtlas, info.iconSprite);
        // Stars below the rank are shown: rank 3 with five star objects turns on 0 to 2 and hides
        // 3 and 4; null entries are skipped.
        for(int i = 0; i < MonsterStars.Length; i++)
        {
            if (MonsterStars[i] != null)
                MonsterStars[i].SetActive(i < info.rank);
        }
    }

    /// <summary>
    /// Public entry that forwards to the protected Show, so outside code can refresh the row.
    /// </summary>
    public void UpdateData(object monsterInfo)
    {
        Show(monsterInfo);
    }
}
