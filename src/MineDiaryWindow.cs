/*
 * Window that lists the mine diary entries as a scrolled list of diary rows. One instance is kept
 * in a static field that is set on Awake and cleared on destroy. OpenByResources reuses that
 * instance or, if there is none, creates the view and opens it once it is ready. Each open reloads
 * the diary list from the mine service before filling the scroll.
 */
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class MineDiaryWindow : FrontView
{
    private static MineDiaryWindow inst;

    private List<Diary> diaryList;

    [SerializeField]
    private UIPanel diaryListPanel;

    [SerializeField]
    private TeldatiaWrapContent scrollView;
    
    
    private void Awake()
    {
        inst = this;
    }
    
    
    public static void OpenByResources()
    {
        if (inst == null)
        {
            GetFrontView<MineDiaryWindow>(
                (MineDiaryWindow diaryWin) =>
                {
                    diaryWin.OpenByScene();
                });
            
            return;
        }
        
        inst.OpenByScene();
    }


    private void OpenByScene()
    {
        GetDiaryData();
        
        Open();

        // The list panel goes one depth above the window panel so its rows draw on top of it.
        diaryListPanel.depth = panel.depth + 1;
        scrollView.SetScrollList<Diary>(
            typeof(MineDiaryObject).Name,
            diaryList,
            3);
    }

    
    private void GetDiaryData()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        diaryList = mineService.GetDiaryList();
    }
    
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        inst = null;
    }
}
