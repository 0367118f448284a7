/*
 * Lists the treasure slices in the bag and passes a chosen one to the treasure composite panel.
 * Opening activates the panel and, through a coroutine hosted by ViewManager, builds a shared
 * batched icon texture once before building the list. Rows come from a pool resized to the bag
 * count and are ordered so that stacks reaching their composite amount come first. Selection goes
 * through TreasureSliceSelected, and the composite panel calls UpdateSpecificEquipSliceUI to
 * redraw one row after its animation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;

public class SmeltTreasureCompositeController : MonoBehaviour
{
    //属性控制
    [SerializeField]
    private SmeltTreasureCompositeInfo treasureComposite;

    [SerializeField]
    private GameObject singleTreasureClipObject;

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private UIGrid treasureClipGrid;

    [SerializeField]
    private SliceCompositeController sliceCompositeController;

    /// <summary>
    /// 显示没有合成数据时的提示
    /// </summary>
    [SerializeField]
    private GameObject nothingHintObject;

    /// <summary>
    /// Pool of row components; CreateTreasureSliceUI resizes it to the bag count and rebinds each
    /// row.
    /// </summary>
    private List<SingleSmeltTreasureSliceUI> treasureClipUIs = new List<SingleSmeltTreasureSliceUI>();

    /// <summary>
    /// Batched icon texture for the treasure slice sprites in the bag at first load; it is not
    /// rebuilt once set.
    /// </summary>
    private DynamicBatchingTexture dbTexture;

    //逻辑控制

    public void OpenTreasureSliceList()
    {
        gameObject.SetActive(true);

        ViewManager.Inst.StartCoroutine (LoadDynamicBatchingTexture ());
    }

    public void CloseTreasureSliceList ()
    {
        // 重置滑动区域，否则下次打开时如果有物品被选中，会上滑显示不全的问题
        scrollView.ResetPosition ();

        gameObject.SetActive (false);
    }

    private IEnumerator LoadDynamicBatchingTexture ()
    {
        // Only the first opening builds the texture, using the icon names in the bag at that
        // moment.
        if (dbTexture == null) {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);

            List<string> _iconNames = TeldatiaModuleManager.dataModule.bagService.items.Where (x => x.detail.type==(int)Constants.ItemType.SLICE_TREASURE).Select (x => x.detail.spriteName).ToList ();
            // Yielding makes the list build wait until the callback has stored the texture.
            yield return ViewManager.Inst.StartCoroutine (TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture (_iconNames.ToArray (), (DynamicBatchingTexture tex_) => {
                dbTexture = tex_;
            }));

            LoadingAnimation.Close();
        }

        CreateTreasureSliceUI ();
    }

    private void CreateTreasureSliceUI()
    {
        var smeltSlices = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)Constants.ItemType.SLICE_TREASURE).ToList();

        // The pool is matched to the bag count: 4 slices and 6 rows destroys 2 from the front,
        // while 6 slices and 4 rows creates 2.
        if (smeltSlices.Count != treasureClipUIs.Count)
        {
            if (smeltSlices.Count > treasureClipUIs.Count)
            {
                int createCount = smeltSlices.Count - treasureClipUIs.Count;
                for (int i = 0; i < createCount; i++)
                {
                    GameObject createS = Instantiate(singleTreasureClipObject);
                    SingleSmeltTreasureSliceUI singleTreasureClipUI = createS.GetComponent<SingleSmeltTreasureSliceUI>();
                    treasureClipUIs.Add(singleTreasureClipUI);

                    createS.transform.parent = treasureClipGrid.transform;
                    createS.transform.localScale = Vector3.one;
                }
            }
            else
            {
                int destroyCount = treasureClipUIs.Count - smeltSlices.Count;
                for (int i = 0; i < destroyCount; i++)
                {
                    DestroyImmediate(treasureClipUIs[0].gameObject);
                    treasureClipUIs.Remove(treasureClipUIs[0]);
                }
            }
        }

        nothingHintObject.SetActive (smeltSlices.Count <= 0);
        // Unlike the equipment list, the trial tower guide window opens every time there are no
        // treasure slices; the early return skips sorting and Reposition.
        if (smeltSlices.Count <= 0) {
            string title = TeldatiaModuleManager.dataModule.GetGameText ("TREASURE_INFORMATION_TITLE");
            string message = TeldatiaModuleManager.dataModule.GetGameText ("TREASURE_NO_TREASURE_MESSAGE");
            GuideWindow.OpenByResources(title, message, new List<SystemIdEnum>{SystemIdEnum.TRIAL_TOWER});

            return;
        }

        var treaService = TeldatiaModuleManager.dataModule.treasureService;
        // The second stable sort is the stronger key. Stacks whose amount reaches
        // compositeSliceItemAmount come first, since true sorts above false in descending order,
        // and within each group treasure data id is ascending. For example, a stack of 10 needing
        // 10 goes ahead of a stack of 50 needing 60.
        smeltSlices = smeltSlices.OrderBy (x => treaService.GetTreasureDataBySliceID(x.itemId).id).ToList ();
        smeltSlices = smeltSlices.OrderByDescending (x => x.amount >= treaService.GetTreasureDataBySliceID(x.itemId).compositeSliceItemAmount).ToList ();

        for (int i = 0; i < smeltSlices.Count; i++)
        {
            treasureClipUIs[i].SetSmeltTreasureSliceItem(smeltSlices[i], this);
        }

        // Only the grid repositions here; the scroll position is reset on close instead.
        treasureClipGrid.Reposition();
    }

    /// <summary>
    /// 设置右侧界面界面需要显示的字符
    /// </summary>
    public void TreasureSliceSelected(Packet.Pack sliceItem_, Action onCloseToDo)
    {
        // The callback given to the panel runs the caller's action if there is one, then refreshes
        // the remind marker.
        treasureComposite.OpenTreasureCompositeUI (sliceItem_, () => {
            if (onCloseToDo != null) {
                onCloseToDo ();
            }
            sliceCompositeController.UpdateRemindObject ();
        });
    }

    public void UpdateSpecificEquipSliceUI(long sliceID_) {
        // Finds the row by pack id and rebinds it to its own pack so it redraws; nothing happens
        // if no row matches.
        var uiItem = treasureClipUIs.FirstOrDefault (x => x.TREASURE_SLICE_ITEM.id == sliceID_);

        if (uiItem != null) {
            uiItem.SetSmeltTreasureSliceItem(uiItem.TREASURE_SLICE_ITEM, this);
        }
    }

    public void SetTexture (string _iconName, UITexture _uiTexture)
    {
        // Draws an icon from the shared batched texture loaded in LoadDynamicBatchingTexture.
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture (dbTexture, _iconName, _uiTexture);
    }
}
