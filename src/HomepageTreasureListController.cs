/*
 * Shows the owned treasures as a grid of reused rows. Opening the list first makes sure the shared
 * icon atlas holds every owned treasure's sprite. It then grows or shrinks the row pool to the
 * treasure count and fills the rows in sorted order, with a requested treasure moved to the front.
 * Selecting a row records its id and opens the info window, and a wearer change refreshes only the
 * matching row.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using Packet;


/// <summary>
/// The treasure list of the homepage treasure system, as EquipWarehouseTreasureListController is
/// for the warehouse: one pooled row per owned treasure; selecting a row opens its info window,
/// and the treasure's wearer can be changed from there.
/// </summary>
public class HomepageTreasureListController : MonoBehaviour
{
    [SerializeField]
    private GameObject singleHomepageTreasureObject;

    public TreasureFunctionWindow treasureFunctionWindow;
    [SerializeField]
    private SelectPartnerForTreasureWindow selectPartnerForTreasureWindow;

    [SerializeField]
    private UIScrollView scrollView;
	[SerializeField]
	private UIGrid treasureGrid;
    [SerializeField]
    private GameObject nothingHintObject;
    [SerializeField]
    private HomepageTreasureSystem homepageTreasureSystem;

    /// <summary>
    /// -1 means nothing is selected. It is set back to -1 when the info window closes, so a later
    /// tap on the same treasure opens it again.
    /// </summary>
    private int currentSelectedTreasureSID = -1;
    /// <summary>
    /// Only a value above 0 reorders the list. It is cleared once applied, so later openings keep
    /// plain sorted order.
    /// </summary>
    private int specificTreasureSID = -1; //帶進來的選擇對象

    private DynamicBatchingTexture dbTexture;
	public DynamicBatchingTexture GetDBTexture()
	{
        return dbTexture;
	}

    private List<SingleHomepageTreasureUI> singleTreasureUIs = new List<SingleHomepageTreasureUI>();

    public void OpenTreasureList()
    {
        gameObject.SetActive(true);
        // The rows are filled at the end of this coroutine, after any atlas rebuild has finished.
        ViewManager.Inst.StartCoroutine(LoadDBTexture());
    }

    public void OpenTreasureList(int treasureSid_)
    {
        specificTreasureSID = treasureSid_;
        OpenTreasureList();
    }

    public void CloseTreasureList()
    {
        scrollView.ResetPosition();
        gameObject.SetActive(false);
    }

    private IEnumerator LoadDBTexture()
    {
        // The icon atlas is rebuilt only when an owned treasure's sprite is not yet in it.
        if (dbTexture == null || TeldatiaModuleManager.dataModule.treasureService.Treasures.Any(x => !dbTexture.spriteTextureDictionary.ContainsKey(x.detail.spriteName)))
        {
            // Shown only while the atlas is rebuilt, and closed once the texture callback has run.
            LoadingAnimation.Open(LoadingAnimationType.NoMask);

            List<string> iconNames = new List<string>();
            // The atlas is rebuilt from every owned sprite, not only the missing ones, and the
            // callback replaces the previous texture.
            iconNames.AddRange(TeldatiaModuleManager.dataModule.treasureService.Treasures.Select(x => x.detail.spriteName).ToList());


            yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(iconNames.ToArray(), (tex_) =>
            {
                dbTexture = tex_;
            }));

            LoadingAnimation.Close();
        }
        CreateSingleTreasure();
    }

    private void CreateSingleTreasure()
    {
        List<Packet.Treasure> treasures = new List<Packet.Treasure>();
        treasures.AddRange(TeldatiaModuleManager.dataModule.treasureService.Treasures);

        // Reconciles the pool with the treasure count. With 5 rows and 3 treasures, the first two
        // rows are destroyed; with 3 rows and 5 treasures, two rows are added under the grid. Rows
        // are reused, so SetTreasure has to overwrite everything a row shows.
        if (treasures.Count != singleTreasureUIs.Count)
        {
            if (treasures.Count > singleTreasureUIs.Count)
            {
                int amount = (treasures.Count - singleTreasureUIs.Count);
                for (int i = 0; i < amount; i++)
                {
                    GameObject newTreasure = Instantiate(singleHomepageTreasureObject);
                    SingleHomepageTreasureUI tempTreasure = newTreasure.GetComponent<SingleHomepageTreasureUI>();
                    singleTreasureUIs.Add(tempTreasure);
                    newTreasure.transform.parent = treasureGrid.transform;
                    newTreasure.transform.localScale = Vector3.one;
                }
            }
            else
            {
                int amount = (singleTreasureUIs.Count - treasures.Count);
                for (int i = 0; i < amount; i++)
                {
                    // DestroyImmediate, unlike Destroy, takes the row out of the grid before this
                    // frame's Reposition.
                    DestroyImmediate(singleTreasureUIs[0].gameObject);
                    singleTreasureUIs.Remove(singleTreasureUIs[0]);
                }
            }

        }

        nothingHintObject.SetActive(treasures.Count <= 0);

        // With no treasures, the rows are already gone, and a guide pointing to TRIAL_TOWER opens
        // instead.
        if (treasures.Count <= 0)
        {
            // 尚未擁有任何寶物
            string title = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_INFORMATION_TITLE");
            string message = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_NO_TREASURE_MESSAGE");
            GuideWindow.OpenByResources(title, message, new List<SystemIdEnum> { SystemIdEnum.TRIAL_TOWER });
            return;
        }

        //排序處理
        treasures = treasures.OrderBy(x => x.id).ToList();
        // OrderBy is stable, so the list ends up by detail id with ties by treasure id. For
        // example, (id 7, detail 2), (id 3, detail 2), (id 5, detail 1) becomes 5, 3, 7.
        treasures = treasures.OrderBy(x => x.detail.id).ToList();
        //假如有特別指派一個sid給預設第一
        if (specificTreasureSID > 0)
			for (int i = 0; i < treasures.Count; i++)
			{
				// A swap rather than a move: the former first treasure takes the requested one's
				// slot. An id that is not owned stays set and applies on a later opening.
				if (treasures[i].id == specificTreasureSID)
				{
					Packet.Treasure tempTreasure = treasures[i];
					treasures[i] = treasures[0];
					treasures[0] = tempTreasure;

					specificTreasureSID = -1;
					break; //僅能改動一次
				}
			}

        // Update Data
        for (int i = 0; i < treasures.Count; i++)
        {
            // The pool now has exactly one row per treasure, so every index here is valid.
            singleTreasureUIs[i].SetTreasure(treasures[i], this);   
        }

		treasureGrid.Reposition ();
    }
    
    public void TreasureSelected(int treasureSid_)
    {

        // A tap on the treasure already open does nothing.
        if (currentSelectedTreasureSID == treasureSid_)
        {
            return;
        }

        if (homepageTreasureSystem != null)
        {
            homepageTreasureSystem.SetLayer(TreasureSystemEntrance.TreasureLayerEnum.treasureInfo);
        }

        currentSelectedTreasureSID = treasureSid_;

        treasureFunctionWindow.OpenTreasureInfo(treasureSid_);
    }

    public void UpdateSpecificTreasureUser()
    {
        UpdateSpecificTreasureUser(currentSelectedTreasureSID);
        currentSelectedTreasureSID = -1;
    }

    public void UpdateSpecificTreasureUser(int treasureSid_)
    {
        // Rows are matched by their treasure's id. With no match, nothing changes.
        SingleHomepageTreasureUI tempTreasure = singleTreasureUIs.FirstOrDefault(x => x.TREASURE.id == treasureSid_);

        if (tempTreasure != null)
        {
            tempTreasure.UpdateTreasureUser();
        }
    }

    public void OpenSelectPartnerWindow(Packet.Treasure treasure_)
    {
        selectPartnerForTreasureWindow.OpenByScene(null, Vector3.zero, treasure_);
    }

    public void CloseTreasureInfoWindow()
	{
        treasureFunctionWindow.CloseTreasureInfo();
        currentSelectedTreasureSID = -1;
	}

    /// <summary>
    /// 清除Treasure Info
    /// </summary>
    public void ClearTreasureInfoWindow()
    {
        treasureFunctionWindow.ClearTreasureInfo();
    }
    

}
