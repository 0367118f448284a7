/*
 * Fills the arena class reward screen: each of six slot arrays shows the rewards of one class
 * type, the badges come from the class data by index, and the marker for the player's current
 * class is switched on. A loading animation covers the screen and closes one second after setup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArenaClassBonus : MonoBehaviour
{
    [Tooltip("位階1")]
    public ItemObject[] classOne;
    [Tooltip("位階2")]
    public ItemObject[] classTwo;
    [Tooltip("位階3")]
    public ItemObject[] classThree;
    [Tooltip("位階4")]
    public ItemObject[] classFour;
    [Tooltip("位階5")]
    public ItemObject[] classFive;
    [Tooltip("位階6")]
    public ItemObject[] classSix;
    [Tooltip("徽章，請從小到大")]
    public UISprite[] classSprite;
    [Tooltip("當前位階提示")]
    public GameObject[] nowClassHints;

    void Start()
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        ArenaClassRewardData[] arenaClassRewardDatas = dataModule.arenaService.GetClassRewardList();

        #region 初始化 ClassXObj
        // Shows one reward per slot and hides slots past the reward count; rewards past the slot
        // count are not shown. For example, two rewards in four slots show slots 0 and 1 and hide
        // 2 and 3.
        System.Action<ItemObject[], ArenaClassRewardData[]> initItemObject = ((ItemObject[] itemObj, ArenaClassRewardData[] rewardItems) =>
        {
            for (int i = 0; i < itemObj.Length; i++)
            {
                if (i < rewardItems.Length)
                {
                    itemObj[i].gameObject.SetActive(true);
                    itemObj[i].SetItem(rewardItems[i].item, rewardItems[i].amount);
                }
                else
                {
                    itemObj[i].gameObject.SetActive(false);
                }
            }
        });
        // 位階1
        List<ArenaClassRewardData> rewardItems = arenaClassRewardDatas.Where((x) => x.classType == 5).ToList<ArenaClassRewardData>();
        initItemObject(classOne, rewardItems.ToArray());

        rewardItems = arenaClassRewardDatas.Where((x) => x.classType == 4).ToList<ArenaClassRewardData>();
        initItemObject(classTwo, rewardItems.ToArray());

        rewardItems = arenaClassRewardDatas.Where((x) => x.classType == 3).ToList<ArenaClassRewardData>();
        initItemObject(classThree, rewardItems.ToArray());

        rewardItems = arenaClassRewardDatas.Where((x) => x.classType == 2).ToList<ArenaClassRewardData>();
        initItemObject(classFour, rewardItems.ToArray());

        rewardItems = arenaClassRewardDatas.Where((x) => x.classType == 1).ToList<ArenaClassRewardData>();
        initItemObject(classFive, rewardItems.ToArray());

        rewardItems = arenaClassRewardDatas.Where((x) => x.classType == 0).ToList<ArenaClassRewardData>();
        initItemObject(classSix, rewardItems.ToArray());
        #endregion

        #region 設置徽章圖
        for (int i = 0; i < classSprite.Length; i++)
        {
            // Badge i comes from the class data at index i, which is why the sprites must be
            // ordered from smallest to largest.
            ArenaClassScoreData classScoreData = dataModule.arenaService.GetClassDataByIndex(i);
            GUIModule.SetSprite(classSprite[i], classScoreData.badgeSpriteName);
        }
        #endregion

        UpdateClassHint();
        StartCoroutine(DelayCloseLoading());
    }

    IEnumerator DelayCloseLoading()
    {
        yield return new WaitForSeconds(1f);
        LoadingAnimation.Close();
    }


    /// <summary>
    /// 更新當前位階指示
    /// </summary>
    void UpdateClassHint()
    {
        ArenaClassScoreData arenaClassScoreData = TeldatiaModuleManager.dataModule.arenaService.GetNowClassData();
        for (int i = 0; i < nowClassHints.Length; i++)
        {
            // Only the hint whose array position equals the current class type is shown; a class
            // type beyond the array shows none.
            if (i == (int)arenaClassScoreData.classType)
            {
                nowClassHints[i].SetActive(true);
            }
            else
            {
                nowClassHints[i].SetActive(false);
            }
        }
    }
}
