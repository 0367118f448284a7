/*
 * Loads the player's current rob target and shows it on the explore card under a full-screen
 * loading overlay. The overlay closes after the card and any pending rob reward are shown. When
 * the service holds a reward, the reward window opens, and once it is dismissed the rob target is
 * cleared and the card is shown empty.
 */
using System.Collections;
using Packet;
using UnityEngine;

public class MineExplorePane : MonoBehaviour
{
    private Mine robMine = null;
    
    [SerializeField]
    private MineExploreObject mineExploreObject;


    public void SetMine()
    {
        StartCoroutine(StartShowExplorePane());
    }
    
    
    private IEnumerator StartShowExplorePane()
    {
        LoadingAnimation.Open(LoadingAnimationType.FullScreen);
        yield return StartCoroutine(GetMineData());
        ShowMine();
        ShowRobReward();
        LoadingAnimation.Close();
    }
    
    
    private IEnumerator GetMineData()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        yield return StartCoroutine(mineService.GetRobMineData());
        robMine = mineService.GetRobMine();
    }
    
    
    private void ShowMine()
    {
        mineExploreObject.SetExploreMine(robMine);
    }
    
    
    private void ShowRobReward()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        var acquisition = mineService.GetRobMineReward();

        // With no pending reward, no window opens and the rob target is kept.
        if (acquisition == null)
        {
            return;
        }
        
        RewardWindow.OpenByResources(acquisition, ClearRobMine);
    }


    private void ClearRobMine()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        mineService.ClearRobMine();
        robMine = null;
        ShowMine();
    }
}
