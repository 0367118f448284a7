/*
 * Shows the treasure a companion wears in one button slot and, if the slot is empty, whether an
 * owned treasure could fill it. UpdatePartnerTreasure stores the serial id and looks up the owned
 * treasure. If one is found, it loads that treasure's icon texture asynchronously. If none is
 * found, it clears the slot and scans the owned treasures to decide whether to light the hint
 * object. Clicking the button only asks partnerinformationUI to open its treasure view; no slot
 * data is passed along.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SinglePartnerTreasureButton : MonoBehaviour
{
    [SerializeField]
    UIButton button;
    [SerializeField]
    UITexture treasureIcon;
    [SerializeField]
    UIGrid starGrid;
    [SerializeField]
    List<UISprite> starIcons;
    [SerializeField]
    GameObject haveTreasureCanUseHint;
    [SerializeField]
    PartnerInformationUIControl partnerinformationUI;
    /// <summary>
    /// Stays -1 until the first UpdatePartnerTreasure call, which stores the last serial id passed
    /// in.
    /// </summary>
    int treasureSID = -1;
    /// <summary>
    /// With 1, the hint needs a treasure whose exclusive partner has the companion's job type; with
    /// any other value, the first unworn treasure with template data is enough.
    /// </summary>
    [SerializeField]
    private int treasureType = 1; //1:一般類型的寶物 2:神寶物

    void Start()
    {        
        EventDelegate.Add(button.onClick, OnTreasureButtonClickedToDo);
    }
    /// <summary>
    /// 更新佩戴的寶物
    /// </summary>
    /// <param name="treasureSid_">寶物編號</param>
    /// <param name="partnerJobType_">可裝備的職業類型ID JobType.id</param>
    public void UpdatePartnerTreasure(int treasureSid_, int partnerJobType_)
    {
        treasureSID = treasureSid_;
        Packet.Treasure myTreasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(treasureSID);
        if (myTreasure == null)
        {
            // Resets the icon and hides the hint first, so the scan below only has to turn the
            // hint on.
            ClearContent();
            // 顯示有寶物可運用提示
            if (TeldatiaModuleManager.dataModule.tutorialService.progress >= TutorialManager.Inst.treasureSystemCondition.progress &&
                TeldatiaModuleManager.dataModule.playerService.Level >= TutorialManager.Inst.treasureSystemCondition.level)
            {
                // Copies the owned treasures into a list before the scan.
                List<Packet.Treasure> currentTreasureList = TeldatiaModuleManager.dataModule.treasureService.Treasures.ToList();
                for (int i = 0; i < currentTreasureList.Count; i++)
                {
                    TreasureData currentTreasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(currentTreasureList[i].treasureId);
                    // Owned treasures with no template data are skipped.
                    if (currentTreasureData == null)
                    {
                        continue;
                    }
                    // A treasure that already has a wearer can't be offered for this slot.
                    if (TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(currentTreasureList[i].id) != null)
                    {
                        // 該寶物已有人使用
                        continue;
                    }
                    if (treasureType == 1)
                    {
                        // Example: for a companion of job type 3, a free treasure exclusive to job
                        // 3 lights the hint; one with no exclusive partner, or one for job 2, does
                        // not.
                        if (currentTreasureData.exclusivePartner != null && currentTreasureData.exclusivePartner.jobType.id == partnerJobType_)
                        {
                            haveTreasureCanUseHint.gameObject.SetActive(true);
                            // One match is enough, so the scan stops here.
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        haveTreasureCanUseHint.gameObject.SetActive(true);
                        break;
                    }                    
                }                
            }
            else
            {
                // Before the tutorial reaches the treasure condition's progress and level, the
                // hint stays hidden.
                haveTreasureCanUseHint.gameObject.SetActive(false);
            }
        }
        else
        {
            TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(myTreasure.treasureId);            
            haveTreasureCanUseHint.gameObject.SetActive(false);
            // Runs on ViewManager.Inst, so the load's lifetime follows that object and not this
            // button.
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(treasureData.spriteName,
                (Texture2D tex_) =>
                {
                    // A null texture leaves the current icon in place, because this branch does
                    // not clear it first.
                    if (tex_ != null)
                    {
                        treasureIcon.mainTexture = tex_;
                    }
                }));
        }
    }
    private void ClearContent()
    {
        treasureIcon.mainTexture = null;
        haveTreasureCanUseHint.gameObject.SetActive(false);
    }
    /// <summary>
    /// Opens the treasure view in the companion information UI.
    /// </summary>
    void OnTreasureButtonClickedToDo()
    {
        partnerinformationUI.OpenPartnerTreasure();

    }
}
