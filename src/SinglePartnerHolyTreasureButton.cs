/*
 * A partner's holy-treasure slot button on the partner information UI. UpdatePartnerHolyTreasure
 * takes the equipped treasure's id. If that id matches an owned treasure, it loads that treasure's
 * icon; if not, it clears the slot and shows a hint when any owned treasure has no user. A click
 * opens the partner's holy-treasure panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

public class SinglePartnerHolyTreasureButton : MonoBehaviour
{
    [SerializeField]
    private UIButton button;
    [SerializeField]
    private UITexture holyTreasureIcon;
    [SerializeField]
    private GameObject haveHolyTreasureCanUseHint;
    [SerializeField]
    private PartnerInformationUIControl partnerInformationUI;
    
    /// <summary>
    /// Holds -1 until UpdatePartnerHolyTreasure stores the first id.
    /// </summary>
    private int holyTreasureSID = -1;
    // Use this for initialization
    void Start()
    {
        EventDelegate.Add(button.onClick, OnTreasureButtonClickedToDo);
    }

    public void UpdatePartnerHolyTreasure(int holyTreasureSid_)
    {
        holyTreasureSID = holyTreasureSid_;
        var myHolyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(holyTreasureSID);
        // This branch runs when the id matches no owned treasure, which covers both an empty slot
        // and an unknown id.
        if (myHolyTreasure == null)
        {
            ClearContent();
            // ToList makes a separate list, so the removals below do not change the service's own
            // collection.
            var onMyUseHolyTreasures = TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures.ToList();
            for (int i=0; i<onMyUseHolyTreasures.Count;i++)
            {
                if (TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser(onMyUseHolyTreasures[i].id) != null)
                {
                    onMyUseHolyTreasures.Remove(onMyUseHolyTreasures[i]);
                    // After a removal the next item shifts into index i, so i is stepped back to
                    // check it. For example, with [A used, B free], A is removed at i=0, i becomes
                    // -1 and then 0, and B is checked.
                    i--;
                }
            }
            // Only treasures with no user remain, so the hint shows when at least one treasure
            // could be equipped.
            haveHolyTreasureCanUseHint.gameObject.SetActive(onMyUseHolyTreasures.Count > 0);
            return;
        }

        var treasureData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(myHolyTreasure.holyTreasureId);
        haveHolyTreasureCanUseHint.gameObject.SetActive(false);
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(treasureData.spriteName, delegate(Texture2D tex_) {
            // A null result leaves the previous icon in place instead of blanking it.
            if (tex_ != null)
            {
                holyTreasureIcon.mainTexture = tex_;
            }
        }));

    }

    private void ClearContent()
    {
        holyTreasureIcon.mainTexture = null;
        haveHolyTreasureCanUseHint.gameObject.SetActive(false);
    }

    private void OnTreasureButtonClickedToDo()
    {
        partnerInformationUI.OpenPartnerHolyTreasure();
    }
}
