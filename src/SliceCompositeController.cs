/*
 * Switches the slice-composite screen between its equipment-slice and treasure-slice panels, which
 * are driven by two tab buttons. compositeTag records which panel is open and guards against
 * reopening it. Each switch closes the other panel, updates the selection hints and publishes a
 * view parameter list: {0} for equipment, {2} for treasure. OpenSliceComposite can take a
 * parameter list to restore a panel and a selected slice. CloseSliceComposite resets the tag to
 * None, so the next open always passes the guards. UpdateRemindObject lights a red dot per panel
 * when some fragment stack is large enough to composite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SliceCompositeController : MonoBehaviour
{
    /// <summary>
    /// None means neither panel is open. It is the field's default and is restored by
    /// CloseSliceComposite.
    /// </summary>
    enum CompositeTag
    {
        None,
        EquipSlice,
        TreasureSlice,
    }

    CompositeTag compositeTag;

    [SerializeField]
    UIButton openEquipCompositeButton;
    [SerializeField]
    UIButton openTreasureCompositeButton;

    [SerializeField]
    GameObject equipSliceSelectHint;
    [SerializeField]
    GameObject treasureSliceSelectHint;

    [SerializeField]
    GameObject equipSliceRemindObject;
    [SerializeField]
    GameObject treasureSliceRemindObject;

    [SerializeField]
    SmeltEquipCompositeController smeltEquipCompositeController;
    [SerializeField]
    SmeltTreasureCompositeController smeltTreasureCompositeController;

    [SerializeField]
    SmeltSystemEntrance smeltSystemEntrance;

    private void Start()
    {
        EventDelegate.Set(openEquipCompositeButton.onClick, OnOpenEquipCompositeButtonClicked);
        EventDelegate.Set(openTreasureCompositeButton.onClick, OnOpenTreasureCompositeButtonClicked);
    }

    /// <summary>
    /// With a null parameter the equipment panel opens. Otherwise the parameter must be a
    /// List&lt;int&gt;. Any other type becomes a null list, and indexing it throws.
    /// </summary>
    public void OpenSliceComposite(object _param = null)
    {
        gameObject.SetActive(true);

        if (_param == null)
        {
            OnOpenEquipCompositeButtonClicked();
        }
        else
        {
            var _paramList = _param as List<int>;

            // The first element picks the panel. For the two composite tags, the second element is
            // a bag id.
            var _smeltSystemTag = (SmeltSystemEntrance.SmeltSystemTagEnum)_paramList[0];

            switch (_smeltSystemTag)
            {
                case SmeltSystemEntrance.SmeltSystemTagEnum.equipSliceList:
                    {
                        OnOpenEquipCompositeButtonClicked();

                        break;
                    }
                case SmeltSystemEntrance.SmeltSystemTagEnum.equipComposite:
                    {
                        // The panel is opened first, so the tag and hints are set before the
                        // selection is applied.
                        OnOpenEquipCompositeButtonClicked();

                        var _selectSliceData = TeldatiaModuleManager.dataModule.bagService.Find(_paramList[1]);
                        smeltEquipCompositeController.EquipSliceSelected(_selectSliceData);
                    }
                    break;
                case SmeltSystemEntrance.SmeltSystemTagEnum.treasureSliceList:
                    {
                        OnOpenTreasureCompositeButtonClicked();
                    }
                    break;
                case SmeltSystemEntrance.SmeltSystemTagEnum.treausreComposite:
                    {
                        OnOpenTreasureCompositeButtonClicked();

                        var _selectSliceData = TeldatiaModuleManager.dataModule.bagService.Find(_paramList[1]);

                        // The callback publishes {2} and refreshes the remind dots once the
                        // treasure controller invokes it.
                        smeltTreasureCompositeController.TreasureSliceSelected(_selectSliceData, () =>
                            {
                                ViewManager.ChangeCurrentParameter(new List<int>() { 2 });
                                UpdateRemindObject();
                            });
                    }
                    break;
            }
        }

        // The dots are refreshed on every opening path, including the default one.
        UpdateRemindObject();
    }

    public void CloseSliceComposite()
    {
        // This publishes the parameter of the panel being closed. If no panel is open, nothing is
        // published.
        if (compositeTag == CompositeTag.EquipSlice)
        {
            ViewManager.ChangeCurrentParameter(new List<int>() { 0 });
        }
        else if (compositeTag == CompositeTag.TreasureSlice)
        {
            ViewManager.ChangeCurrentParameter(new List<int>() { 2 });
        }

        // Without this reset, reopening the same tab would hit the early return in its open
        // handler, and the panel would stay closed.
        compositeTag = CompositeTag.None;

        UpdateSelectHint();

        // Both panels are closed regardless of which one was open.
        smeltEquipCompositeController.CloseEquipComposite();
        smeltTreasureCompositeController.CloseTreasureSliceList();
        gameObject.SetActive(false);
    }

    void UpdateSelectHint()
    {
        equipSliceSelectHint.SetActive(compositeTag == CompositeTag.EquipSlice);
        treasureSliceSelectHint.SetActive(compositeTag == CompositeTag.TreasureSlice);
    }

    /// <summary>
    /// Equipment fragments share one threshold taken from GetEquipEvolveMaterialCost(0). With a
    /// cost of 10, a stack of 12 shows the dot and a stack of 9 does not. Each treasure fragment is
    /// compared instead against compositeSliceItemAmount of the treasure looked up by that
    /// fragment's id.
    /// </summary>
    public void UpdateRemindObject()
    {
        // 碎片數量>=合成數量，則出現可合成提示
        // 右上角會有紅色提示點
        int _neededAmount = TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost(0);

        var _equipSliceList = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)ItemType.Fragment && x.amount >= _neededAmount).ToList();

        equipSliceRemindObject.gameObject.SetActive(_equipSliceList.Count > 0);

        var _treasureService = TeldatiaModuleManager.dataModule.treasureService;
        var _treasureSliceList = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)ItemType.TreasureFragment && x.amount >= _treasureService.GetTreasureDataBySliceID(x.detail.id).compositeSliceItemAmount).ToList();

        treasureSliceRemindObject.gameObject.SetActive(_treasureSliceList.Count > 0);
    }

    void OnOpenEquipCompositeButtonClicked()
    {
        // A repeated click on the open tab returns here, so nothing is reopened or republished.
        if (compositeTag == CompositeTag.EquipSlice)
        {
            return;
        }

        // The treasure list is closed before the equipment panel opens, so only one panel is shown
        // at a time.
        smeltTreasureCompositeController.CloseTreasureSliceList();
        smeltEquipCompositeController.OpenEquipComposite();

        compositeTag = CompositeTag.EquipSlice;

        UpdateSelectHint();

        ViewManager.ChangeCurrentParameter(new List<int>() { 0 });
    }

    /// <summary>
    /// Mirrors the equipment handler, but publishes {2}.
    /// </summary>
    void OnOpenTreasureCompositeButtonClicked()
    {
        if (compositeTag == CompositeTag.TreasureSlice)
        {
            return;
        }

        smeltEquipCompositeController.CloseEquipComposite();
        smeltTreasureCompositeController.OpenTreasureSliceList();

        compositeTag = CompositeTag.TreasureSlice;

        UpdateSelectHint();

        ViewManager.ChangeCurrentParameter(new List<int>() { 2 });
    }
}
