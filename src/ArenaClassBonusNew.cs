/*
 * Shows the rewards of one arena class at a time: each class button calls UpdateBonusList, which
 * splits that class's rewards into a guaranteed item and a bonus list, moves the selection arrow
 * to the button, and lights it. Start selects the player's current class and marks it, then closes
 * the loading animation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArenaClassBonusNew : MonoBehaviour
{
    [Tooltip("目前選擇的位階")]
    public GameObject SelectArrow;
    [Tooltip("名人按鈕")]
    public UIButton ClassSpecial;
    [Tooltip("精英按鈕")]
    public UIButton ClassOne;
    [Tooltip("鑽石按鈕")]
    public UIButton ClassTwo;
    [Tooltip("金牌按鈕")]
    public UIButton ClassThree;
    [Tooltip("銀牌按鈕")]
    public UIButton ClassFour;
    [Tooltip("銅牌按鈕")]
    public UIButton ClassFive;
    [Tooltip("平民按鈕")]
    public UIButton ClassSix;
    [Tooltip("必掉物件")]
    public ItemObject DefaultBonus;
    [Tooltip("獎勵物件")]
    public ItemObject[] BonusList;
    [Tooltip("顯示當前位階用物件")]
    public GameObject[] ShowNowRankObjs;

    [Tooltip("顯示取得難度的外框")]
    public GameObject[] ItemRares;

    /// <summary>
    /// Values match the classType numbers in the reward and class data; the member names run
    /// opposite to the button names, so Six (5) belongs to the ClassOne button and One (0) to
    /// ClassSix.
    /// </summary>
    enum ClassType
    {
        special = 100,
        Six = 5,
        Five = 4,
        Four = 3,
        Three = 2,
        Two = 1,
        One = 0
    }

    string buttonLightName = "Light";

    void Start()
    {
        ArenaClassScoreData arenaClassScoreData = TeldatiaModuleManager.dataModule.arenaService.GetNowClassData();
        int index = (int)arenaClassScoreData.classType;
        // Each class type picks its button handler and its marker, with marker index equal to the
        // type value; special and any unknown type both use the special button and marker 6.
        switch (index)
        {
            case (int)ClassType.Six:
                OnOneClick();
                ShowNowRankObjs[5].SetActive(true);
                break;
            case (int)ClassType.Five:
                OnTwoClick();
                ShowNowRankObjs[4].SetActive(true);
                break;
            case (int)ClassType.Four:
                OnThreeClick();
                ShowNowRankObjs[3].SetActive(true);
                break;
            case (int)ClassType.Three:
                OnFourClick();
                ShowNowRankObjs[2].SetActive(true);
                break;
            case (int)ClassType.Two:
                OnFiveClick();
                ShowNowRankObjs[1].SetActive(true);
                break;
            case (int)ClassType.One:
                OnSixClick();
                ShowNowRankObjs[0].SetActive(true);
                break;
            case (int)ClassType.special:
                OnSpecialClick();
                ShowNowRankObjs[6].SetActive(true);
                break;
            default:
                OnSpecialClick();
                ShowNowRankObjs[6].SetActive(true);
                break;
        }
        LoadingAnimation.Close();
    }

    [ContextMenu("設定按鈕")]
    public void SetupButtons()
    {
        System.Action<UIButton, EventDelegate.Callback> buttonAction = ((button, action) =>
        {
            if (button != null)
            {
                button.onClick.Clear();
                EventDelegate.Add(button.onClick, action);
            }
        });

        buttonAction(ClassSpecial, OnSpecialClick);
        buttonAction(ClassOne, OnOneClick);
        buttonAction(ClassTwo, OnTwoClick);
        buttonAction(ClassThree, OnThreeClick);
        buttonAction(ClassFour, OnFourClick);
        buttonAction(ClassFive, OnFiveClick);
        buttonAction(ClassSix, OnSixClick);
    }

    /// <summary>
    /// 點擊名人
    /// </summary>
    public void OnSpecialClick()
    {
        UpdateBonusList(ClassType.special);
    }

    /// <summary>
    /// 點擊精英
    /// </summary>
    public void OnOneClick()
    {
        UpdateBonusList(ClassType.Six);
    }

    /// <summary>
    /// 按鈕事件,點擊鑽石
    /// </summary>
    public void OnTwoClick()
    {
        UpdateBonusList(ClassType.Five);
    }

    /// <summary>
    /// 按鈕事件,點擊金牌
    /// </summary>
    public void OnThreeClick()
    {
        UpdateBonusList(ClassType.Four);
    }

    /// <summary>
    /// 按鈕事件,點擊銀牌
    /// </summary>
    public void OnFourClick()
    {
        UpdateBonusList(ClassType.Three);
    }

    /// <summary>
    /// 按鈕事件,點擊銅牌
    /// </summary>
    public void OnFiveClick()
    {
        UpdateBonusList(ClassType.Two);
    }

    /// <summary>
    /// 按鈕事件,點擊平民
    /// </summary>
    public void OnSixClick()
    {
        UpdateBonusList(ClassType.One);
    }

    private void UpdateBonusList(ClassType selectType)
    {
        ArenaClassRewardData[] arenaClassRewardDatas = TeldatiaModuleManager.dataModule.arenaService.GetClassRewardList();
        List<ArenaClassRewardData> classRewards = arenaClassRewardDatas.Where(x => x.classType == (int)selectType).ToList<ArenaClassRewardData>();
        // The class's rewards are reversed before display. For example, [A, B, C] with B of type 1
        // becomes [C, B, A], B goes to DefaultBonus, and C and A fill bonus slots 0 and 1.
        classRewards = classRewards.Reverse<ArenaClassRewardData>().ToList<ArenaClassRewardData>();
        if (DefaultBonus != null)
        {
            // The first type-1 entry after reversal is taken out of the list; when DefaultBonus is
            // unassigned it stays in the list and appears among the bonus slots.
            ArenaClassRewardData defaultBonus = classRewards.FirstOrDefault(x => x.type == 1);
            if (defaultBonus != null)
            {
                DefaultBonus.gameObject.SetActive(true);
                DefaultBonus.SetItem(defaultBonus.item, defaultBonus.amount);
                classRewards.Remove(defaultBonus);
            }
            else
            {
                // A class without a guaranteed reward hides the slot until a class with one
                // is selected.
                DefaultBonus.gameObject.SetActive(false);
            }
        }
        int itemobjCount = classRewards.Count;
        for (int i = 0; i < BonusList.Length; i++)
        {
            int index = i;
            if (i < itemobjCount)
            {
                BonusList[i].gameObject.SetActive(true);
                BonusList[i].SetItem(classRewards[index].item, classRewards[index].amount);
                // ItemRares may be shorter than BonusList; slots without a frame are simply not
                // marked, and a frame shows only when uncommon equals 1.
                if (i < ItemRares.Length)
                {
                    ItemRares[i].SetActive(classRewards[index].uncommon == 1);
                }
            }
            else
            {
                BonusList[i].gameObject.SetActive(false);
                if (i < ItemRares.Length)
                {
                    ItemRares[i].SetActive(false);
                }
            }
        }

        if (SelectArrow != null)
        {
            GameObject targetObj = ClassSpecial.gameObject;
            switch (selectType)
            {
                // 精英
                case ClassType.Six:
                    targetObj = ClassOne.gameObject;
                    break;
                // 鑽石
                case ClassType.Five:
                    targetObj = ClassTwo.gameObject;
                    break;
                // 金牌
                case ClassType.Four:
                    targetObj = ClassThree.gameObject;
                    break;
                // 銀牌
                case ClassType.Three:
                    targetObj = ClassFour.gameObject;
                    break;
                // 銅牌
                case ClassType.Two:
                    targetObj = ClassFive.gameObject;
                    break;
                // 平民
                case ClassType.One:
                    targetObj = ClassSix.gameObject;
                    break;
                // 名人
                case ClassType.special:
                    targetObj = ClassSpecial.gameObject;
                    break;
                default:
                    targetObj = ClassSpecial.gameObject;
                    break;
            }
            // Only the x offset between the arrow and the chosen button is applied, so the arrow
            // slides sideways and keeps its height and depth.
            SelectArrow.transform.Translate(targetObj.transform.position.x - SelectArrow.transform.position.x, 0, 0);
        }

        // 按鈕燈光效果
        System.Action<GameObject, ClassType> buttonController = ((button, classType) =>
        {
            Transform lightTrans = button.transform.FindChild(buttonLightName);
            if (lightTrans != null)
            {
                lightTrans.gameObject.SetActive(classType == selectType);
            }
        });
        buttonController(ClassSpecial.gameObject, ClassType.special);
        buttonController(ClassOne.gameObject, ClassType.Six);
        buttonController(ClassTwo.gameObject, ClassType.Five);
        buttonController(ClassThree.gameObject, ClassType.Four);
        buttonController(ClassFour.gameObject, ClassType.Three);
        buttonController(ClassFive.gameObject, ClassType.Two);
        buttonController(ClassSix.gameObject, ClassType.One);
    }
}
