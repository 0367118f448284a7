/*
 * Shows a summary of the counts from one-touch events, one row per event type. OpenByResources
 * reuses the live instance or loads the view first. OpenByScene folds type 7 counts into type 6,
 * opens the window, raises the scroll panel's depth and starts SetEvent. SetEvent fills five fixed
 * row slots from the dictionary.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AngelEyeOneTouchTotalEventWindow : FrontView {
    [SerializeField]
    private List<SingleAngelEyeOneTouchEvent> eventUIs = new List<SingleAngelEyeOneTouchEvent>();

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private UIGrid grid;

    private List<string> messageList = new List<string>();

    /// <summary>
    /// Set in Awake and never cleared in this class, so later calls go to the same instance.
    /// </summary>
    private static AngelEyeOneTouchTotalEventWindow inst;

    void Awake() {
        inst = this;
    }

    public static void OpenByResources(Dictionary<int, int> eventToCount) {
        if (inst == null) {
            GetFrontView<AngelEyeOneTouchTotalEventWindow>(
                (AngelEyeOneTouchTotalEventWindow win) => {
                    win.OpenByScene(eventToCount);
                }
            );
        } else {
            inst.OpenByScene(eventToCount);
        }
    }

    /// <summary>
    /// Changes the caller's dictionary. For example, {6:2, 7:3} becomes {6:5}, and {7:3} becomes
    /// {6:3}.
    /// </summary>
    private void OpenByScene(Dictionary<int, int> eventToCount) {
        const int EVENT_TYPE_SAND_CLOCK = 6;
        const int EVENT_TYPE_SP_ENERGY = 7;

        if (eventToCount.ContainsKey(EVENT_TYPE_SAND_CLOCK)) {
            if (eventToCount.ContainsKey(EVENT_TYPE_SP_ENERGY)) {
                eventToCount[EVENT_TYPE_SAND_CLOCK] = eventToCount[EVENT_TYPE_SAND_CLOCK] + eventToCount[EVENT_TYPE_SP_ENERGY];
                eventToCount.Remove(EVENT_TYPE_SP_ENERGY);
            }
        } else if (eventToCount.ContainsKey(EVENT_TYPE_SP_ENERGY)) {
            int tmpCout = eventToCount[EVENT_TYPE_SP_ENERGY];
            eventToCount.Remove(EVENT_TYPE_SP_ENERGY);
            eventToCount.Add(EVENT_TYPE_SAND_CLOCK, tmpCout);
        }

        this.Open();

        // Keeps the scroll panel drawn above the window's own panel.
        scrollView.panel.depth = this.panel.depth + 1;

        StartCoroutine(SetEvent(eventToCount));
    }

    IEnumerator SetEvent(Dictionary<int, int> eventToCount) {
        // A type missing from the dictionary hides its row. Otherwise the count is formatted into
        // the message, and SetText also plays the row's effect.
        System.Action<SingleAngelEyeOneTouchEvent, int, string> SetEvent = (SingleAngelEyeOneTouchEvent eventUI, int type, string message) => {
            if (eventToCount.ContainsKey(type) == true) {
                eventUI.gameObject.SetActive(true);
                eventUI.SetText(string.Format(message, eventToCount[type]));
            } else {
                eventUI.gameObject.SetActive(false);
            }
        };

        // eventUIs needs at least five entries, in this fixed order: gift, coin, sand clock, gold,
        // one touch.
        SetEvent(eventUIs[0], (int)SpecialID.GiftBox, TeldatiaModuleManager.dataModule.GetGameText("ANGEL_EYE_ONE_TOUCH_EVENT_MESSAGE_GIFT"));
        SetEvent(eventUIs[1], (int)SpecialID.AngelCoin, TeldatiaModuleManager.dataModule.GetGameText("ANGEL_EYE_ONE_TOUCH_EVENT_MESSAGE_MONEY"));
        SetEvent(eventUIs[2], (int)SpecialID.SandClock, TeldatiaModuleManager.dataModule.GetGameText("ANGEL_EYE_ONE_TOUCH_EVENT_MESSAGE_MINE"));
        SetEvent(eventUIs[3], (int)SpecialID.Gold, TeldatiaModuleManager.dataModule.GetGameText("ANGEL_EYE_ONE_TOUCH_EVENT_MESSAGE_GOLD_CHEST"));
        SetEvent(eventUIs[4], (int)SpecialID.OneTouch, TeldatiaModuleManager.dataModule.GetGameText("ANGEL_EYE_ONE_TOUCH_EVENT_MESSAGE_MONSTER"));

        TeldatiaModuleManager.audioMoule.PlaySE("Swipe");

        // Lays out the rows after their active states are set.
        grid.Reposition();

        yield break;
    }
}
