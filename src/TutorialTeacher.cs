using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tutorial teacher window: plays the lines of one Live2dActData group in id order, one per tap,
/// and calls back when the last line is dismissed.
/// </summary>
public class TutorialTeacher : FrontView
{
    private static TutorialTeacher inst;

    [SerializeField] private UILabel dialogText;

    private List<Live2dActData> acts = new List<Live2dActData>();
    private int actIndex;
    private Action endFunc;

    void Awake()
    {
        inst = this;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (inst == this)
        {
            inst = null;
        }
    }

    /// <summary>
    /// Opens the teacher with the lines of actGroup. With no line in the group, endFunc runs at
    /// once.
    /// </summary>
    public static void OpenByResources(int actGroup, Action endFunc)
    {
        if (inst != null)
        {
            inst.OpenByScene(actGroup, endFunc);
        }
        else
        {
            FrontView.GetFrontView<TutorialTeacher>(teacher =>
            {
                if (teacher == null)
                {
                    if (endFunc != null)
                    {
                        endFunc();
                    }
                    return;
                }
                teacher.OpenByScene(actGroup, endFunc);
            });
        }
    }

    /// <summary>
    /// Plays the lines of actGroup and ends when the last one is dismissed.
    /// </summary>
    public static IEnumerator OpenByResourcesRoutine(int actGroup)
    {
        bool isEnd = false;
        OpenByResources(actGroup, () => isEnd = true);
        while (!isEnd)
        {
            yield return null;
        }
    }

    public void OpenByScene(int actGroup, Action endFunc_)
    {
        endFunc = endFunc_;
        Live2dActData[] allActs = TeldatiaModuleManager.dataModule.LoadSourceData<Live2dActData>();
        acts = (allActs == null)
            ? new List<Live2dActData>()
            : allActs.Where(x => x.group == actGroup).OrderBy(x => x.id).ToList();
        actIndex = 0;

        if (acts.Count == 0)
        {
            Finish();
            return;
        }

        gameObject.SetActive(true);
        Open();
        ShowAct();
    }

    /// <summary>
    /// Reference by UI: the next line, or the end after the last.
    /// </summary>
    public void OnNextClick()
    {
        actIndex++;
        if (actIndex >= acts.Count)
        {
            OnClose();
            Finish();
            return;
        }
        ShowAct();
    }

    private void ShowAct()
    {
        Live2dActData act = acts[actIndex];
        GUIModule.SetupText(dialogText, act.dialog);
        if (!string.IsNullOrEmpty(act.sound) && act.sound != Constants.EmptyStringInSettings)
        {
            TeldatiaModuleManager.audioMoule.PlaySE(act.sound);
        }
    }

    private void Finish()
    {
        Action func = endFunc;
        endFunc = null;
        if (func != null)
        {
            func();
        }
    }
}
