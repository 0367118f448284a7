/*
 * Draws a five-slot window of Trial Tower floors around the player's current floor. Each slot
 * shows a reward icon and the floor number, and the floors already passed, the stage lines below
 * the current slot and a glow on the current slot are marked. UpdateFloorInfo reads the current
 * floor from trialService and the floor table from the data module, then calls UpdateAllFloor.
 * Near the bottom or top of the tower the window stops moving and the current slot moves instead.
 * Slot index 5 stands for the top floor and lights FloorTopLight instead of a slot.
 */
using UnityEngine;
using System.Linq;
using System;

public class TrialTowerShowFloorState : MonoBehaviour
{
    [Tooltip("各樓層圖示")]
    public UISprite[] Floors;
    [Tooltip("各樓層數字圖示")]
    public UISprite[] FloorsNum;
    [Tooltip("各階層線圖示")]
    public UISprite[] Stages;
    [Tooltip("當前關卡發光圖示")]
    public GameObject Light;
    [Tooltip("塔頂發光圖示")]
    public GameObject FloorTopLight;

    private int nowStageIndex;

    public void UpdateFloorInfo()
    {
        ITrialTowerService simpleData = TeldatiaModuleManager.dataModule.trialService;
        TrialTowerRewardData[] towerData = TeldatiaModuleManager.dataModule.LoadSourceData<TrialTowerRewardData>();
        int nowStage = simpleData.FloorNow;

        UpdateAllFloor(nowStage, towerData);
    }

    public void UpdateAllFloor(int index, TrialTowerRewardData[] floorDatas)
    {
        // nowIndex starts at the middle slot, which is 2 when Floors has five entries, and is used
        // unchanged for floors away from either end. Out-of-range floors are logged and nothing is
        // drawn.
        int maxFloor = floorDatas.Length, minFloor = 1, nowIndex = Floors.Length / 2;
        if (index < minFloor || index > maxFloor)
        {
            TeldatiaDebug.LogError("試煉之塔層數錯誤");
            return;
        }

        int[] floorIndexs;
        //最上面幾層
        if (index >= maxFloor - 2)
        {
            // At the top, the window shows floors maxFloor-5 to maxFloor-1 and the slot is 5 -
            // (maxFloor - index). With maxFloor 30: floor 28 gives slot 3, floor 29 gives slot 4,
            // and floor 30 gives slot 5, the top glow.
            floorIndexs = new int[] { maxFloor - 5, maxFloor - 4, maxFloor - 3, maxFloor - 2, maxFloor - 1 };
            nowIndex = 5 - (maxFloor - index);
        }
        //最下面幾層
        else if (index <= minFloor + 1)
        {
            // At the bottom, the window shows floors 1 to 5 and the slot is index - 1, so floor 1
            // gives slot 0 and floor 2 gives slot 1.
            floorIndexs = new int[] { minFloor, minFloor + 1, minFloor + 2, minFloor + 3, minFloor + 4 };
            nowIndex = 0 + (index - minFloor);
        }
        else
            floorIndexs = new int[] { index - 2, index - 1, index, index + 1, index + 2 }; //5個  

        for (int i = 0; i < floorIndexs.Length; i++)
        {
            UpdateOneFloor(Floors[i], FloorsNum[i], floorDatas.FirstOrDefault(x => x.floorId == floorIndexs[i]));
        }

        // Marks the current slot and every slot below it as passed. Slot 5 maps to Floors[4]. The
        // current floor keeps its reward icon until the trial service reports it as passed.
        for (int i = nowIndex; i >= 0; i--)
        {
            int setIndex = i == 5 ? 4 : i;
            UpdatePassFloor(Floors[setIndex], i == nowIndex && !TeldatiaModuleManager.dataModule.trialService.FloorInfo.IsPass());
        }

        for (int i = Stages.Length - 1; i >= 0; i--)
        {
            UpdatePassStage(Stages[i], i < nowIndex);
        }

        UpdateNowFloorLight(nowIndex);
    }

    public void UpdateOneFloor(UISprite floorIcon, UISprite floorNum, TrialTowerRewardData floorData)
    {
        // rewardType 0, 1 and 2 pick the equipment box, relic box and boss sprites; any other
        // value keeps the default equipment box.
        string icon = "ImgBox_003";

        switch (floorData.rewardType)
        {
            case 0:
                icon = "ImgBox_003";//裝備箱
                break;
            case 1:
                icon = "ImgBox_002";//聖物箱
                break;
            case 2:
                icon = "ImgFloor_004";//頭目
                break;
        }
        GUIModule.SetSprite(floorIcon, icon);

        // Only the first digit of floorId is used, and its character code is padded to three
        // digits. For floor 27, '2' has code 50, which gives "ImgNumber_050".
        char[] chars = floorData.floorId.ToString().ToCharArray();
        byte[] bytes = new byte[(chars.Length)];

        for (int i = 0; i < chars.Length; i++)
        {
            bytes[i] = Convert.ToByte(chars[i]);
        }
        string iconNum = "ImgNumber_" + bytes[0].ToString().PadLeft(3, '0');
        GUIModule.SetSprite(floorNum, iconNum);
    }

    private void UpdatePassFloor(UISprite floorIcon, bool fighting)
    {
        // A floor still being fought keeps its reward icon; every other floor passed to this
        // method gets the opened box sprite.
        if (!fighting)
            GUIModule.SetSprite(floorIcon, "ImgBox_004");
    }

    private void UpdatePassStage(UISprite lineIcon, bool pass)
    {
        GUIModule.SetSprite(lineIcon, pass ? "ImgLine_001" : "ImgLine_002");
    }

    private void UpdateNowFloorLight(int nowIndex)
    {
        if (nowIndex == 5)
        {
            FloorTopLight.SetActive(true);
            Light.SetActive(false);
        }
        else
        {
            // The glow is reparented onto the current slot and reset to its origin and unit scale,
            // so it lines up with that icon.
            Light.transform.parent = Floors[nowIndex].transform;
            Light.transform.localPosition = Vector3.zero;
            Light.transform.localScale = Vector3.one;
            Light.SetActive(true);
            FloorTopLight.SetActive(false);
        }
    }
}
