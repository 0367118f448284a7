/*
 * Plays the arena result sequence after a battle: after short delays it shows the win or lose
 * banner, then UpdatePTInfo fills the point labels and animates the point bar through an
 * AutoFillAmount component. On a win, the bar counts across class boundaries segment by segment.
 * The sequence then waits for a tap through the shared isWaitTouch flag, which OnClickToNext
 * clears. A win that moves the player into a new class plays a class-up show, and every win
 * reveals a treasure box. SetupReadyToHome runs last and wires the next tap to leave for the arena
 * system view.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the result screen; the public fields are scene references set in the inspector, and each
/// coroutine assumes the ones it touches are assigned.
/// </summary>
public class ArenaBattleEndController : MonoBehaviour {

    /// <summary>
    /// Banners that the show coroutines switch on one second after they start.
    /// </summary>
    [Tooltip("勝利訊息")]
    public GameObject VictoryMessage;
    [Tooltip("失敗訊息")]
    public GameObject LoseMessage;
    /// <summary>
    /// A single collider that serves both as the "continue" tap inside UpdatePTInfo and as the
    /// final "go home" tap.
    /// </summary>
    [Tooltip("點擊畫面下一步")]
    public UIButton TouchCollider;
    [Tooltip("點擊下一步訊息")]
    public GameObject TouchMessage;

    /// <summary>
    /// Victory panel widgets filled by the win branch of UpdatePTInfo; VictoryPTDivide becomes the
    /// FillValue label of the bar's AutoFillAmount.
    /// </summary>
    [Tooltip("勝利PT表演")]
    public GameObject VictoryCounting;
    [Tooltip("連勝次數")]
    public UILabel VictoryContinue;
    [Tooltip("勝利次數")]
    public UILabel VictoryCount;
    [Tooltip("競技場點數")]
    public UILabel VictoryPTDivide;
    [Tooltip("下級還缺PT")]
    public UILabel VictoryNextLevelNeedPT;
    [Tooltip("當前累積PT")]
    public UILabel VictoryNowHavePT;
    [Tooltip("勝利左邊徽章")]
    public UISprite VictoryLeftBadge;
    [Tooltip("勝利左邊位階")]
    public UISprite VictoryLeftType;
    [Tooltip("勝利右邊徽章")]
    public UISprite VictoryRightBadge;
    [Tooltip("勝利右邊位階")]
    public UISprite VictoryRightType;
    [Tooltip("勝利獲得PT")]
    public UILabel VictoryPoints;
    [Tooltip("勝利Bar")]
    public UISprite VictoryBar;

    /// <summary>
    /// Class-up panel, filled with the old class on the left and the new class on the right before
    /// it is shown.
    /// </summary>
    [Tooltip("升階表演")]
    public GameObject ClassUpObj;
    [Tooltip("升階左邊徽章")]
    public UISprite ClassUpLeftBadge;
    [Tooltip("升階左邊名稱")]
    public UISprite ClassUpLeftName;
    [Tooltip("升階右邊徽章")]
    public UISprite ClassUpRightBadge;
    [Tooltip("升階右邊名稱")]
    public UISprite ClassUpRightName;

    /// <summary>
    /// Lose panel widgets filled by the lose branch of UpdatePTInfo, mirroring the victory set.
    /// </summary>
    [Tooltip("失敗PT表演")]
    public GameObject LoseCounting;
    [Tooltip("連勝次數")]
    public UILabel LoseContinue;
    [Tooltip("失敗次數")]
    public UILabel LoseCount;
    [Tooltip("競技場點數")]
    public UILabel LosePTDivide;
    [Tooltip("下級還缺PT")]
    public UILabel LoseNextLevelNeedPT;
    [Tooltip("當前累積PT")]
    public UILabel LoseNowHavePT;
    [Tooltip("失敗左邊徽章")]
    public UISprite LoseLeftBadge;
    [Tooltip("失敗左邊位階")]
    public UISprite LoseLeftType;
    [Tooltip("失敗右邊徽章")]
    public UISprite LoseRightBadge;
    [Tooltip("失敗右邊位階")]
    public UISprite LoseRightType;
    [Tooltip("失敗減少PT")]
    public UILabel LosePoints;
    [Tooltip("失敗Bar")]
    public UISprite LoseBar;

    [Tooltip("降階表演")]
    public GameObject ClassDownObj;
    [Tooltip("降階左邊徽章")]
    public UISprite ClassDownLeftBadge;
    [Tooltip("降階左邊名稱")]
    public UISprite ClassDownLeftName;
    [Tooltip("降階右邊徽章")]
    public UISprite ClassDownRightBadge;
    [Tooltip("降階右邊名稱")]
    public UISprite ClassDownRightName;

    /// <summary>
    /// ClassBarUpDownShow indexes ClassUpDownBadge from 0 to 3, so the array needs at least four
    /// sprites, and ClassUpDownObj needs an Animator.
    /// </summary>
    [Tooltip("升降階徽章表演物件")]
    public GameObject ClassUpDownObj;
    [Tooltip("升降階徽章表演Bar")]
    public UISprite[] ClassUpDownBadge;

    /// <summary>
    /// Normal and special boxes show one or two item slots; which box is used depends on the reward
    /// row's uncommon flag.
    /// </summary>
    [Tooltip("一般寶箱")]
    public GameObject TreasureBoxNormal;
    [Tooltip("一般道具貼圖")]
    public UITexture TreasureIconNormal;
    [Tooltip("一般道具第二個貼圖")]
    public UITexture TreasureIconNormalBonus;
    [Tooltip("特殊寶箱")]
    public GameObject TreasureBoxSpecial;
    [Tooltip("特殊道具貼圖")]
    public UITexture TreasureIconSpecial;
    [Tooltip("特殊道具第二個貼圖")]
    public UITexture TreasureIconSpecialBonus;
    /// <summary>
    /// Slots used by the two-item SetupTreasureBox; the "One" slot is used when the second id is
    /// -1.
    /// </summary>
    [Tooltip("一般寶箱單一個")]
    public UIItemInfo NormalOne;
    [Tooltip("一般寶箱兩個第一個")]
    public UIItemInfo NormalTwoFirst;
    [Tooltip("一般寶箱兩個第二個")]
    public UIItemInfo NormalTwoSecond;
    [Tooltip("特殊寶箱單一個")]
    public UIItemInfo SpecialOne;
    [Tooltip("特殊寶箱兩個第一個")]
    public UIItemInfo SpecialTwoFirst;
    [Tooltip("特殊寶箱兩個第二個")]
    public UIItemInfo SpecialTwoSecond;
    /// <summary>
    /// Slots filled by the three-item SetupTreasureBox overload.
    /// </summary>
    [Tooltip("三個寶箱")]
    public GameObject ThreeBox;
    [Tooltip("三個寶箱第一個貼圖")]
    public UITexture ThreeBoxIconOne;
    [Tooltip("三個寶箱第二個貼圖")]
    public UITexture ThreeBoxIconTwo;
    [Tooltip("三個寶箱第三個貼圖")]
    public UITexture ThreeBoxIconThree;
    [Tooltip("三個寶箱第一個")]
    public UIItemInfo ThreeBoxOne;
    [Tooltip("三個寶箱第二個")]
    public UIItemInfo ThreeBoxTwo;
    [Tooltip("三個寶箱第三個")]
    public UIItemInfo ThreeBoxThree;

    /// <summary>
    /// Set true while UpdatePTInfo polls once per frame for a tap; OnClickToNext sets it false so
    /// the coroutine moves on.
    /// </summary>
    private bool isWaitTouch;

    /// <summary>
    /// ContextMenu lets this be triggered from the component menu in the editor for testing the win
    /// sequence.
    /// </summary>
    [ContextMenu("表演勝利")]
    public void ShowVictoryMessage()
    {
        StartCoroutine(ShowVictoryCoroutine());
    }

    IEnumerator ShowVictoryCoroutine()
    {
        // One second before the banner, then one more before the point panel starts.
        yield return new WaitForSeconds(1.0f);
        VictoryMessage.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        // Waiting on the nested coroutine keeps SetupReadyToHome from running until the point,
        // class and reward shows have finished.
        yield return StartCoroutine(UpdatePTInfo(true));
        SetupReadyToHome();
    }

    [ContextMenu("表演失敗")]
    public void ShowLoseMessage()
    {
        StartCoroutine(ShowLoseCoroutine());
    }

    IEnumerator ShowLoseCoroutine()
    {
        yield return new WaitForSeconds(1.0f);
        LoseMessage.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        // The lose path is the same timing as the win path, but with the lose banner and the lose
        // branch of UpdatePTInfo.
        yield return StartCoroutine(UpdatePTInfo(false));
        SetupReadyToHome();
    }

    /// <summary>
    /// Called last in both show sequences: it re-shows the tap collider and message and adds
    /// OnClickToHome to the collider's onClick list.
    /// </summary>
    public void SetupReadyToHome()
    {
        TouchCollider.gameObject.SetActive(true);
        // EventDelegate.Add appends to onClick, so OnClickToNext, which was added earlier in
        // UpdatePTInfo, is still in the list beside this handler.
        EventDelegate.Add(TouchCollider.onClick, OnClickToHome);
        TouchMessage.SetActive(true);
    }

    /// <summary>
    /// Tap handler that ends the wait loop in UpdatePTInfo.
    /// </summary>
    public void OnClickToNext()
    {
        isWaitTouch = false;
    }

    /// <summary>
    /// Switches the GUI to the arena system view and then destroys the battle view's GameObject,
    /// which it gets by casting BattleView.instance to ArenaBattleView.
    /// </summary>
    public void OnClickToHome()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem(ArenaService.ChangeViewType.None);
        Destroy((BattleView.instance as ArenaBattleView).gameObject);
    }

    /// <summary>
    /// Shows how arena points changed, reading the current and previous totals from the data
    /// module's arenaService; bVictory selects the win or lose panel.
    /// </summary>
    IEnumerator UpdatePTInfo(bool bVictory)
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        var arenaService = dataModule.arenaService;
        if (bVictory)
        {
            VictoryCounting.SetActive(true);

            GUIModule.SetupText(VictoryContinue, arenaService.ContinueWinCount.ToString());
            GUIModule.SetupText(VictoryCount, arenaService.WinCount.ToString());
            // The gain is the new total minus the old one, shown with a leading plus; for example,
            // going from 80 to 130 shows "+50".
            GUIModule.SetupText(VictoryPoints, string.Format("+{0}", (arenaService.PvpPoint - arenaService.OldPvpPoint)));

            // The bar reuses an existing AutoFillAmount or adds one the first time, so repeated
            // runs do not stack components.
            var autoFill = VictoryBar.gameObject.GetComponent(typeof(AutoFillAmount)) as AutoFillAmount;
            if (autoFill == null)
            {
                autoFill = VictoryBar.gameObject.AddComponent<AutoFillAmount>();
            }
            autoFill.FillValue = VictoryPTDivide;

            // The left badge shows the class that held the old total, and the right badge shows
            // the class just above its scoreMax.
            var oldClassData = dataModule.arenaService.GetClassData(arenaService.OldPvpPoint);
            GUIModule.SetSprite(VictoryLeftBadge, oldClassData.badgeSpriteName);
            GUIModule.SetSprite(VictoryLeftType, oldClassData.badgeNameSprite);
            var nextClassData = arenaService.GetClassData(oldClassData.scoreMax + 1);
            GUIModule.SetSprite(VictoryRightBadge, nextClassData.badgeSpriteName);
            GUIModule.SetSprite(VictoryRightType, nextClassData.badgeNameSprite);

            // The current class is taken from the service rather than looked up from PvpPoint; the
            // "next needed" text and the class-change test below both depend on it.
            var nowClassData = arenaService.GetNowClassDataWithoutOne();
            if (VictoryNextLevelNeedPT != null)
            {
                var realNextClassData = arenaService.GetClassData(nowClassData.scoreMax + 1); // 得從正確的等級中得到下一階資料
                // If looking up one point past the current scoreMax returns the current class
                // itself, there is no higher class and the max-level text is shown; otherwise, the
                // remaining need is the next scoreMin minus PvpPoint, for example 201 - 130 = 71.
                if (realNextClassData != nowClassData)
                {
                    GUIModule.SetupText(VictoryNextLevelNeedPT, 
                        dataModule.GetGameText("ARENA_NEXTLEVEL_NEED", new object[] { (realNextClassData.scoreMin - arenaService.PvpPoint).ToString() }));
                }
                else
                {
                    GUIModule.SetupText(VictoryNextLevelNeedPT, dataModule.GetGameText("ARENA_LEVEL_MAX"));
                }
            }
            GUIModule.SetupText(VictoryNowHavePT, dataModule.GetGameText("ARENA_PT_HAVE", new object[] { arenaService.PvpPoint.ToString() }));

            // The class did not change, so a single counting pass runs from the old total toward
            // the class ceiling.
            if (oldClassData == nowClassData)
            {
                yield return StartCoroutine(autoFill.SetupCountingAndWait(arenaService.OldPvpPoint, nowClassData.scoreMax, arenaService.PvpPoint - arenaService.OldPvpPoint, 1.0f));
            }
            else 
            {
                // The class changed, so the gain is split into one counting pass for each class
                // the total crosses.
                var addValue = arenaService.PvpPoint - arenaService.OldPvpPoint;

                var start = arenaService.OldPvpPoint;
                var max = oldClassData.scoreMax;
                // Trace: old 80, new 130, old scoreMax 100, next scoreMax 200. The first pass runs
                // from 80 with a cap of 100 and adds 20, leaving 30. The second pass runs from 100
                // with a cap of 200 and adds 30, leaving 0, which ends the loop.
                while (addValue > 0)
                {
                    var add = max - start;
                    // The last segment is capped at the points left, so the bar stops at the new
                    // total and does not run on to the class ceiling.
                    if (addValue <= add)
                    {
                        add = addValue;
                    }
                    yield return StartCoroutine(autoFill.SetupCountingAndWait(start, max, add, 1.0f));

                    start = max;
                    // The next segment's cap is the scoreMax of the class that holds the point
                    // just after the one this segment ended on.
                    max = arenaService.GetClassData(start + 1).scoreMax;
                    addValue -= add;
                }
            }

            // Shows the tap prompt and then yields one frame at a time until OnClickToNext clears
            // isWaitTouch.
            EventDelegate.Add(TouchCollider.onClick, OnClickToNext);
            TouchCollider.gameObject.SetActive(true);
            TouchMessage.SetActive(true);
            isWaitTouch = true;
            while (isWaitTouch)
            {
                yield return null;
            }
            TouchCollider.gameObject.SetActive(false);
            TouchMessage.SetActive(false);

            yield return new WaitForSeconds(0.5f);
            
            // 如果有跳到下一節就表演升階的東西
            if (oldClassData != nowClassData)
            {
                GUIModule.SetSprite(ClassUpLeftBadge, oldClassData.badgeSpriteName);
                GUIModule.SetSprite(ClassUpLeftName, oldClassData.badgeNameSprite);
                GUIModule.SetSprite(ClassUpRightBadge, nowClassData.badgeSpriteName);
                GUIModule.SetSprite(ClassUpRightName, nowClassData.badgeNameSprite);
                ClassUpObj.SetActive(true);
                // Waits 3.5 seconds so the class-up panel can play before the badge bar animation.
                yield return new WaitForSeconds(3.5f);

                var newNextClassData = arenaService.GetClassData(nowClassData.scoreMax + 1);

                // The four badge slots are filled with the new class, the old class, the class
                // after the new one, and the old class again, then the badge-up animation plays.
                yield return StartCoroutine(ClassBarUpDownShow(nowClassData, oldClassData, newNextClassData, oldClassData, "AnimaResultBadgeUp"));

                // The victory panel badges are moved forward so that they show the new class and
                // the class after it.
                GUIModule.SetSprite(VictoryLeftBadge, nowClassData.badgeSpriteName);
                GUIModule.SetSprite(VictoryLeftType, nowClassData.badgeNameSprite);
                GUIModule.SetSprite(VictoryRightBadge, newNextClassData.badgeSpriteName);
                GUIModule.SetSprite(VictoryRightType, newNextClassData.badgeNameSprite);
            }
            // The treasure box runs after the point and class shows on every win; the lose branch
            // has no reward step.
            yield return StartCoroutine(OpenTreasureBox(arenaService, nowClassData));
        }
        else
        {
            LoseCounting.SetActive(true);

            GUIModule.SetupText(LoseContinue, arenaService.ContinueWinCount.ToString());
            GUIModule.SetupText(LoseCount, arenaService.WinCount.ToString());
            // Uses no prefix, unlike the victory "+{0}", so any minus sign comes from the
            // difference itself.
            GUIModule.SetupText(LosePoints, string.Format("{0}", (arenaService.PvpPoint - arenaService.OldPvpPoint)));

            var autoFill = LoseBar.gameObject.GetComponent(typeof(AutoFillAmount)) as AutoFillAmount;
            if (autoFill == null)
            {
                autoFill = LoseBar.gameObject.AddComponent<AutoFillAmount>();
            }
            autoFill.FillValue = LosePTDivide;

            var oldClassData = dataModule.arenaService.GetClassData(arenaService.OldPvpPoint);
            GUIModule.SetSprite(LoseLeftBadge, oldClassData.badgeSpriteName);
            GUIModule.SetSprite(LoseLeftType, oldClassData.badgeNameSprite);
            // Mathf.Max clamps the lookup value so it never goes below zero.
            var nextClassData = arenaService.GetClassData(Mathf.Max(0, oldClassData.scoreMax + 1));
            GUIModule.SetSprite(LoseRightBadge, nextClassData.badgeSpriteName);
            GUIModule.SetSprite(LoseRightType, nextClassData.badgeNameSprite);

            var nowClassData = arenaService.GetNowClassDataWithoutOne();
            if (LoseNextLevelNeedPT != null)
            {
                var realNextClassData = arenaService.GetClassData(nowClassData.scoreMax + 1); // 得從正確的等級中得到下一階資料
                if (realNextClassData != nowClassData)
                {
                    GUIModule.SetupText(LoseNextLevelNeedPT, 
                        dataModule.GetGameText("ARENA_NEXTLEVEL_NEED", new object[] { (realNextClassData.scoreMin - arenaService.PvpPoint).ToString()}));
                }
                else
                {
                    GUIModule.SetupText(LoseNextLevelNeedPT, dataModule.GetGameText("ARENA_LEVEL_MAX"));
                }
            }
            GUIModule.SetupText(LoseNowHavePT, dataModule.GetGameText("ARENA_PT_HAVE", new object[] { arenaService.PvpPoint.ToString() }));

            // 如果有綁到上一節就表演降階,沒有就結束分數表演
            if (nowClassData != oldClassData)
            {
                // Counts from the old total by the signed difference, with the new class's
                // scoreMax as the cap.
                yield return StartCoroutine(autoFill.SetupCountingAndWait(arenaService.OldPvpPoint, nowClassData.scoreMax, arenaService.PvpPoint - arenaService.OldPvpPoint, 1.0f));

                // Badge slots for the down animation, in order: the class above the old one, the
                // old class, the class above the old one again, and the new class.
                yield return StartCoroutine(ClassBarUpDownShow(nextClassData, oldClassData, nextClassData, nowClassData, "AnimaResultBadgeDown"));
                
                GUIModule.SetSprite(LoseLeftBadge, nowClassData.badgeSpriteName);
                GUIModule.SetSprite(LoseLeftType, nowClassData.badgeNameSprite);
                var newNextClassData = arenaService.GetClassData(nowClassData.scoreMax + 1);
                GUIModule.SetSprite(LoseRightBadge, newNextClassData.badgeSpriteName);
                GUIModule.SetSprite(LoseRightType, newNextClassData.badgeNameSprite);
            }
            else
            {
                yield return StartCoroutine(autoFill.SetupCountingAndWait(arenaService.OldPvpPoint, nowClassData.scoreMax, arenaService.PvpPoint - arenaService.OldPvpPoint, 1.0f));
            }

            // The same tap wait as the victory branch, after which the lose sequence returns to
            // ShowLoseCoroutine.
            EventDelegate.Add(TouchCollider.onClick, OnClickToNext);
            TouchCollider.gameObject.SetActive(true);
            TouchMessage.SetActive(true);
            isWaitTouch = true;
            while (isWaitTouch)
            {
                yield return null;
            }
            TouchCollider.gameObject.SetActive(false);
            TouchMessage.SetActive(false);

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Fills up to three reward slots from the reward pack in a fixed order: treasures, then holy
    /// treasures, then equipment, then packs. It then picks the two-item or three-item box show.
    /// </summary>
    IEnumerator OpenTreasureBox(IArenaService arenaService, ArenaClassScoreData nowClassData)
    {
        var reward = arenaService.RewardPackItem;

        // Slots that stay unfilled keep id -1; the box code treats a -1 second id as "one item"
        // and a non-negative third id as "three items".
        var itemIds = new long[] { -1, -1, -1 };
        var itemSpriteName = new string[3];
        var itemName = new string[3];
        var itemAmount = new int[3];
        var rewardIndex = 0;
        // Each source loop stops once all three slots are full, and each later source checks
        // rewardIndex first, so extra items are dropped.
        if (reward.treasures.Count > 0)
        {
            for (int i = 0; i < reward.treasures.Count; i++)
            {
                itemIds[rewardIndex] = reward.treasures[i].detail.id;
                itemSpriteName[rewardIndex] = reward.treasures[i].detail.spriteName;
                itemName[rewardIndex] = reward.treasures[i].detail.name;
                // Treasure, holy treasure and equipment entries always count as one each; only
                // packs carry their own amount.
                itemAmount[rewardIndex] = 1;
                rewardIndex++;
                if (rewardIndex >= itemIds.Length)
                {
                    break;
                }
            }
        }
        if (rewardIndex < itemIds.Length && reward.holyTreasures.Count > 0)
        {
            for (int i = 0; i < reward.holyTreasures.Count; i++)
            {
                itemIds[rewardIndex] = reward.holyTreasures[i].detail.id;
                itemSpriteName[rewardIndex] = reward.holyTreasures[i].detail.spriteName;
                itemName[rewardIndex] = reward.holyTreasures[i].detail.name;
                itemAmount[rewardIndex] = 1;
                rewardIndex++;
                if (rewardIndex >= itemIds.Length)
                {
                    break;
                }
            }
        }
        if (rewardIndex < itemIds.Length && reward.equipments.Count > 0)
        {
            for (int i = 0; i < reward.equipments.Count; i++)
            {
                itemIds[rewardIndex] = reward.equipments[i].detail.id;
                itemSpriteName[rewardIndex] = reward.equipments[i].detail.spriteName;
                itemName[rewardIndex] = reward.equipments[i].detail.name;
                itemAmount[rewardIndex] = 1;
                rewardIndex++;
                if (rewardIndex >= itemIds.Length)
                {
                    break;
                }
            }
        }
        // Example: one treasure and two packs fill the slots in the order treasure, pack 0, pack
        // 1, so the three-item show is used.
        if (rewardIndex < itemIds.Length && reward.packs.Count > 0)
        {
            for (int i = 0; i < reward.packs.Count; i++)
            {
                itemIds[rewardIndex] = reward.packs[i].detail.id;
                itemSpriteName[rewardIndex] = reward.packs[i].detail.spriteName;
                itemName[rewardIndex] = reward.packs[i].detail.name;
                itemAmount[rewardIndex] = reward.packs[i].amount;
                rewardIndex++;
                if (rewardIndex >= itemIds.Length)
                {
                    break;
                }
            }
        }
        // A filled third slot means there are three rewards; otherwise the two-item overload
        // handles one or two rewards.
        if (itemIds[2] != -1)
        {
            yield return StartCoroutine(
                SetupTreasureBox(itemIds[0], itemSpriteName[0], itemName[0], itemAmount[0], itemIds[1], itemSpriteName[1], itemName[1], itemAmount[1], itemIds[2], itemSpriteName[2], itemName[2], itemAmount[2], arenaService, nowClassData));
        }
        else
        {
            yield return StartCoroutine(
                SetupTreasureBox(itemIds[0], itemSpriteName[0], itemName[0], itemAmount[0], itemIds[1], itemSpriteName[1], itemName[1], itemAmount[1], arenaService, nowClassData));
        }
        // Waits one second after the box reveal before the caller continues to SetupReadyToHome.
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Shows one or two rewards in the normal or special box. It first hides the three-box slots so
    /// that only the chosen layout is visible.
    /// </summary>
    IEnumerator SetupTreasureBox(long itemId, string spriteName, string itemName, int itemAmount, long itemId2, string spriteName2, string itemName2, int itemAmount2, IArenaService arenaService, ArenaClassScoreData nowClassData)
    {
        ThreeBoxOne.gameObject.SetActive(false);
        ThreeBoxTwo.gameObject.SetActive(false);
        ThreeBoxThree.gameObject.SetActive(false);            

        // The box type comes from the first class reward row that has the current class type and
        // whose item id matches either slot. If no row matches, the normal box is used.
        var rewardData = arenaService.GetClassRewardList().FirstOrDefault(x => x.classType == nowClassData.classType && (x.item.id == itemId || x.item.id == itemId2));
        if (rewardData != null && rewardData.uncommon == 1)
        {
            NormalOne.gameObject.SetActive(false);
            NormalTwoFirst.gameObject.SetActive(false);
            NormalTwoSecond.gameObject.SetActive(false);

            // A second id of -1 means a single reward, so the single slot is used and the two-slot
            // pair is hidden.
            if (itemId2 == -1)
            {
                var item = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId);
                SpecialTwoFirst.gameObject.SetActive(false);
                SpecialTwoSecond.gameObject.SetActive(false);
                // The item info is filled while hidden, and it appears only after the box has been
                // open for 0.8 seconds.
                SpecialOne.SetupItem(spriteName, itemName, itemAmount, item);
                SpecialOne.gameObject.SetActive(false);
                TreasureBoxSpecial.SetActive(true);
                yield return new WaitForSeconds(0.8f);
                SpecialOne.gameObject.SetActive(true);                
            }
            else
            {
                // Both items are looked up in the bag service, and the two slots are filled before
                // the box opens and revealed together.
                var item = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId);
                var item2 = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId2);
                SpecialOne.gameObject.SetActive(false);
                SpecialTwoFirst.SetupItem(spriteName, itemName, itemAmount, item);
                SpecialTwoSecond.SetupItem(spriteName2, itemName2, itemAmount2, item2);
                SpecialTwoFirst.gameObject.SetActive(false);
                SpecialTwoSecond.gameObject.SetActive(false);
                TreasureBoxSpecial.SetActive(true);
                yield return new WaitForSeconds(0.8f);
                SpecialTwoFirst.gameObject.SetActive(true);
                SpecialTwoSecond.gameObject.SetActive(true);
            }
        }
        else
        {
            // The normal-box path has the same one-or-two layout and the same timing as the
            // special path, with the special slots hidden instead.
            SpecialOne.gameObject.SetActive(false);
            SpecialTwoFirst.gameObject.SetActive(false);
            SpecialTwoSecond.gameObject.SetActive(false);

            if (itemId2 == -1)
            {
                var item = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId);
                NormalTwoFirst.gameObject.SetActive(false);
                NormalTwoSecond.gameObject.SetActive(false);
                NormalOne.SetupItem(spriteName, itemName, itemAmount, item);
                NormalOne.gameObject.SetActive(false);
                TreasureBoxNormal.SetActive(true);
                yield return new WaitForSeconds(0.8f);
                NormalOne.gameObject.SetActive(true);
            }
            else
            {
                var item = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId);
                var item2 = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId2);
                NormalOne.gameObject.SetActive(false);
                NormalTwoFirst.SetupItem(spriteName, itemName, itemAmount, item);
                NormalTwoSecond.SetupItem(spriteName2, itemName2, itemAmount2, item2);
                NormalTwoFirst.gameObject.SetActive(false);
                NormalTwoSecond.gameObject.SetActive(false);
                TreasureBoxNormal.SetActive(true);
                yield return new WaitForSeconds(0.8f);
                NormalTwoFirst.gameObject.SetActive(true);
                NormalTwoSecond.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows three rewards. It hides every one- and two-item slot, waits one frame, and then fills
    /// and reveals the three-box slots.
    /// </summary>
    IEnumerator SetupTreasureBox(long itemId, string spriteName, string itemName, int itemAmount, long itemId2, string spriteName2, string itemName2, int itemAmount2, long itemId3, string spriteName3, string itemName3, int itemAmount3, IArenaService arenaService, ArenaClassScoreData nowClassData)
    {
        NormalOne.gameObject.SetActive(false);
        NormalTwoFirst.gameObject.SetActive(false);
        NormalTwoSecond.gameObject.SetActive(false);
        SpecialOne.gameObject.SetActive(false);
        SpecialTwoFirst.gameObject.SetActive(false);
        SpecialTwoSecond.gameObject.SetActive(false);

        yield return null;

        var item = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId);
        var item2 = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId2);
        var item3 = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId3);
        ThreeBoxOne.SetupItem(spriteName, itemName, itemAmount, item);
        ThreeBoxTwo.SetupItem(spriteName2, itemName2, itemAmount2, item2);
        ThreeBoxThree.SetupItem(spriteName3, itemName3, itemAmount3, item3);
        ThreeBoxOne.gameObject.SetActive(false);
        ThreeBoxTwo.gameObject.SetActive(false);
        ThreeBoxThree.gameObject.SetActive(false);

        // TreasureBoxNormal is the box that opens here, and the three slots appear together after
        // the same 0.8-second delay.
        TreasureBoxNormal.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        ThreeBoxOne.gameObject.SetActive(true);
        ThreeBoxTwo.gameObject.SetActive(true);
        ThreeBoxThree.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets badge slots 0 to 3 from the four class entries in the order given, then plays the named
    /// Animator state. It waits only one second, whatever the clip length is.
    /// </summary>
    IEnumerator ClassBarUpDownShow(ArenaClassScoreData first, ArenaClassScoreData second, ArenaClassScoreData third, ArenaClassScoreData fourth, string animName)
    {
        GUIModule.SetSprite(ClassUpDownBadge[0], first.badgeSpriteName);
        GUIModule.SetSprite(ClassUpDownBadge[1], second.badgeSpriteName);
        GUIModule.SetSprite(ClassUpDownBadge[2], third.badgeSpriteName);
        GUIModule.SetSprite(ClassUpDownBadge[3], fourth.badgeSpriteName);

        ClassUpDownObj.SetActive(true);
        ClassUpDownObj.GetComponent<Animator>().Play(animName);
        yield return new WaitForSeconds(1.0f);
    }
}
