/*
 * Button that shows star-collection progress for the mission service's last country. SetButton
 * hides the button unless the country has starGatherGroup entries and the tutorial is past the
 * activity step. Otherwise it requests the reward status list, waits for the callback, and then
 * ShowUI works out the next threshold and the bar fill. A click opens StarGatherWindow with the
 * status list and the country's table and passes ResetUI. Closing the window therefore refreshes
 * the button without moving it. receiveStatusList is shared by the request callback, ShowUI and
 * the click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class StarGatherButton : MonoBehaviour
{
    [Tooltip("當前進度")]
    [SerializeField]private UILabel progressText;
    [Tooltip("bar條")]
    [SerializeField] public UISprite SliderBar;
    [Tooltip("正常圖示")]
    [SerializeField] private GameObject normalObject;
    [Tooltip("hint")]
    [SerializeField] private GameObject hintObject;
    
    private List<Packet.StarGather> receiveStatusList = new List<Packet.StarGather>();
    private CountryData nowCountryData = new CountryData();

    public IEnumerator SetButton(bool activityBtn , bool onlyReset = false)
    {
        var nowCountryID = TeldatiaModuleManager.dataModule.missionService.LastCountryID;
        nowCountryData = TeldatiaModuleManager.dataModule.missionService.GetCountryData(nowCountryID);
        
        if (nowCountryData != null && 
            TeldatiaModuleManager.dataModule.tutorialService.progress > TutorialManager.Inst.activityProgress)
        {
            if (nowCountryData.starGatherGroup.Length > 0)
            {
                gameObject.SetActive(true);

                // null is the "still waiting" marker; the loop below polls once per frame until
                // the callback replaces it.
                receiveStatusList = null;

                TeldatiaModuleManager.dataModule.missionService.GetStarGatherList(
                    nowCountryID, 
                    (res) =>
                    {
                        receiveStatusList = res;
                    }
                );
                if (!onlyReset)
                {
                    // onlyReset keeps the current position. Otherwise activityBtn chooses the
                    // lower of two fixed spots.
                    var btnPos = activityBtn ? new Vector3(-491, -65, 0) : new Vector3(-491, 85, 0);
                    transform.localPosition = btnPos;
                }
                
                while (receiveStatusList == null)
                {
                    yield return null;
                }

                ShowUI();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
        
        yield return null;
    }

    private void ShowUI()
    {
        var nowCountryID = TeldatiaModuleManager.dataModule.missionService.LastCountryID;
        
        // All entries at state 1 counts as all cleared, and so does an empty list.
        var isAllClea = receiveStatusList.Where(x => x.state == 1).Count() == receiveStatusList.Count;
        
        // The next target is the smallest startCount among unclaimed (state 0) entries; unclaimed
        // 10 and 20 give 10. It is -1 once all are cleared.
        var nextCount = isAllClea ? -1 : receiveStatusList.Where(x => x.state == 0).Min(y => y.startCount);
        var nowCleaCount = TeldatiaModuleManager.dataModule.missionService.GetStartGatherCount(nowCountryID);

        progressText.text = isAllClea ? TeldatiaModuleManager.dataModule.GetGameText("STAR_GATHER_BUTTON_ALL_CLEAN") : $"{ nowCleaCount}/{  nextCount}";
        
        // A count of 4 against a target of 10 gives a fill of 0.4. Reaching or passing the target
        // caps the fill at 1.
        SliderBar.fillAmount = (isAllClea || nowCleaCount >= nextCount) ? 1 : (nowCleaCount / (float)nextCount);

        // True when an unclaimed reward is already reachable, e.g. 12/10. The hint icon then
        // replaces the normal one.
        var changeEndFlag = !isAllClea && !(nowCleaCount < nextCount);
        
        normalObject.SetActive(!changeEndFlag);
        hintObject.SetActive(changeEndFlag);
        
    }

    public void OnButtonClick()
    {
        StarGatherWindow.OpenByResources(receiveStatusList , nowCountryData.starGatherGroup.ToList() , ResetUI);
    }

    private void ResetUI()
    {
        StartCoroutine(SetButton(true , true));
    }
}
