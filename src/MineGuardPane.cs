/*
 * Loads all of the player's mines and shows them as a scrolled list of guard cards. A full-screen
 * loading overlay stays up until the list reports that its setup has ended.
 */
using System.Collections;
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class MineGuardPane : MonoBehaviour
{
    [SerializeField]
    private TeldatiaWrapContent mineScroll;

    private List<Mine> mineList;


    public void SetMine()
    {
        StartCoroutine(StartShowGuardPane());
    }
    
    
    private IEnumerator StartShowGuardPane()
    {
        LoadingAnimation.Open(LoadingAnimationType.FullScreen);
        yield return StartCoroutine(GetMineData());
        yield return StartCoroutine(ShowMine());
        LoadingAnimation.Close();
    }
    
    
    private IEnumerator GetMineData()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        yield return StartCoroutine(mineService.GetAllMineData());
        mineList = mineService.GetMineListData();

        // A null or empty result becomes a list with one null entry, so the scroll still shows one
        // card in its no-mine state.
        if (mineList == null || mineList.Count <= 0)
        {
            mineList = new List<Mine>(){ null };
        }
    }
    
    
    private IEnumerator ShowMine()
    {
        var isSetup = true;
        
        System.Action _scrollSetupEndFunc = () => { isSetup = false; };
        mineScroll.SetScrollList<Mine>(
            typeof(MineGuardObject).Name,
            mineList,
            1,
            _scrollSetupEndFunc);
        
        // Polls once per frame until the scroll's end callback clears isSetup.
        while (isSetup)
        {
            yield return null;
        }
    } 
}
