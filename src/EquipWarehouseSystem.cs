/*
 * Drives the equipment warehouse screen, a system selector leading to equipment, treasure and holy
 * treasure lists. Initialize reads an optional List<int> of [tag, id] and opens the matching list,
 * info panel or action directly. Each open records the current tag through
 * ViewManager.ChangeCurrentParameter. currentLayer tracks which panel is showing, and OnBack uses
 * it to close one level and restore the matching parameter. The list controllers also call
 * SetLayer when they open their info panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EquipWarehouseSystem : View
{
    
    
    /// <summary>
    /// Used only for back navigation; each value names the panel that OnBack should close next.
    /// </summary>
    public enum EquipWarehouseLayerEnum
    {

        systemSelect,
     
        equipList,

        equipInfo,

        treasureList,

        treasureInfo,

        holyTreasureList,

        holyTreasureInfo,
    }

    /// <summary>
    /// Cast from the first element of the view parameter, so values count from 0: myEquipment is 1,
    /// treasureList 7, holyTreasureList 10, the literals used in OnBack.
    /// </summary>
    public enum EquipWarehouseTagEnum
    {
        systemSelect,

        myEquipment,

        equipInfo,

        equipForge,

        equipEvolve,

        equipIdentify,

        equipInlaid,

        treasureList,

        treasureInfo,

        treasureRefine,

        holyTreasureList,

        holyTreasureInfo,
    }

    private EquipWarehouseLayerEnum currentLayer;

    [SerializeField]
    private GameObject selectSystemObject;

    [SerializeField]
    private UIButton openEquipSystemButton;

    [SerializeField]
    private UIButton openTreasureSystemButton;

    [SerializeField]
    private UIButton openHolyTreasureSystemButton;

    [SerializeField]
    private GameObject equipSystemRemindObject;

    [SerializeField]
    private EquipWarehouseEquipListController equipWarehouseEquipListController;

    [SerializeField]
    private EquipWarehouseTreasureListController equipWarehouseTreasureListController;

    [SerializeField]
    private EquipWarehouseHolyTreasureListController equipWarehouseHolyTreasureListController;

    [SerializeField]
    private UIButton homeButton;

	private object parameter;

    protected override IEnumerator OnStart(object param)
    {
        yield return null;
    }

    /// <summary>
    /// Order matters: base initialization and OpenHome run first, then the parameter opens a deeper
    /// panel, then the music plays, and only then are the buttons wired and the remind marker
    /// refreshed.
    /// </summary>
    public override IEnumerator Initialize(object param)
    {
        yield return StartCoroutine(base.Initialize(param));
        OpenHome();


        // A non-null parameter must be a List<int> with at least one element; the equipment-id and
        // treasure-id cases also read a second element.
        if (param != null)
        {
			parameter = param;
			List<int> _lst = param as List<int>;
            switch ((EquipWarehouseTagEnum)_lst[0])
            {
                case EquipWarehouseTagEnum.myEquipment:
                    OnOpenEquipSystemButtonClicked();
                    break;
                // Equipment cases look up the owned equipment by id, open the list on that
                // equipment's job tab and select it; the action cases then also trigger forge,
                // evolve, identify or inlay.
                case EquipWarehouseTagEnum.equipInfo:
                    {
                        Packet.Equipment _equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(_lst[1]);
                        OpenEquipSystem(_equipment);
                        equipWarehouseEquipListController.EquipSelected(_equipment);
                    }
                    break;
                case EquipWarehouseTagEnum.equipForge:
                    {
                        Packet.Equipment _equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(_lst[1]);
                        OpenEquipSystem(_equipment);
                        equipWarehouseEquipListController.EquipSelected(_equipment);
                    }
                    
                    equipWarehouseEquipListController.homepageEquipInfo.OnForgeButtonClickedToDo();
                    break;
				case EquipWarehouseTagEnum.equipEvolve:
					{
						Packet.Equipment _equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(_lst[1]);
						OpenEquipSystem(_equipment);
						equipWarehouseEquipListController.EquipSelected(_equipment);
					}

					equipWarehouseEquipListController.homepageEquipInfo.OnEvolveButtonClickedToDo();
					break;
				case EquipWarehouseTagEnum.equipIdentify:
					{
						Packet.Equipment _equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(_lst[1]);
						OpenEquipSystem(_equipment);
						equipWarehouseEquipListController.EquipSelected(_equipment);
					}

					equipWarehouseEquipListController.homepageEquipInfo.OnIdentifyButtonClicked();
					break;
                case EquipWarehouseTagEnum.equipInlaid:
                    {
                        Packet.Equipment _equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(_lst[1]);
                        OpenEquipSystem(_equipment);
                        equipWarehouseEquipListController.EquipSelected(_equipment);
                    }

                    equipWarehouseEquipListController.homepageEquipInfo.OnInlaidButtonClickedToDo();
                    break;
                case EquipWarehouseTagEnum.treasureList:
                    OnOpenTreasureSystemButtonClicked();

                    
                    break;
                // Treasure info first opens the list and then selects; TreasureSelected switches
                // the layer to treasureInfo.
                case EquipWarehouseTagEnum.treasureInfo:
                    OnOpenTreasureSystemButtonClicked();

                    equipWarehouseTreasureListController.TreasureSelected(_lst[1]);
                    break;
                case EquipWarehouseTagEnum.treasureRefine:
                    OnOpenTreasureSystemButtonClicked();
                    equipWarehouseTreasureListController.TreasureSelected(_lst[1]);

                    equipWarehouseTreasureListController.treasureFunctionWindow.OnOpenRefineButtonClickedToDo();
                    break;
                case EquipWarehouseTagEnum.holyTreasureList:
                    OnOpenHolyTreasureSystemButtonClicked();

                    
                    break;
                case EquipWarehouseTagEnum.holyTreasureInfo:
                    OnOpenHolyTreasureSystemButtonClicked();

                    equipWarehouseHolyTreasureListController.HolyTreasureSelected(_lst[1]);
                    break;
                // Any unhandled tag, including systemSelect itself, resets the stored parameter to
                // [0, -1] and leaves the selector showing.
                default:
                    ViewManager.ChangeCurrentParameter(new List<int> { 0, -1 });
                    break;
            }
        }

        // The music routine runs on ViewManager's runner, and initialization waits for it before
        // wiring the buttons.
        yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.audioMoule.PlayBGMRoutine("bgm_syschara", false));
        yield return null;

        // add event
        EventDelegate.Set(homeButton.onClick, OnHomeButtonClicked);

        EventDelegate.Set(openEquipSystemButton.onClick, OnOpenEquipSystemButtonClicked);
        EventDelegate.Set(openTreasureSystemButton.onClick, OnOpenTreasureSystemButtonClicked);
        EventDelegate.Set(openHolyTreasureSystemButton.onClick, OnOpenHolyTreasureSystemButtonClicked);

        UpdateRemindObject();
    }

    /// <summary>
    /// Records [1, -1] (myEquipment, no id). The tab follows the equipment's lockType, and null
    /// equipment or an unknown lock type opens the none tab.
    /// </summary>
    private void OpenEquipSystem(Packet.Equipment equipment)
    {
        ViewManager.ChangeCurrentParameter(new List<int> { 1, -1 });

        if (equipment != null)
        {
            switch (equipment.detail.lockType)
            {
                case (int)ED_EQUIP_LOCK_TYPE.SWORD:
                    equipWarehouseEquipListController.OpenMyEquipments(EquipWarehouseEquipListController.EquipJobType.sword);
                    break;
                case (int)ED_EQUIP_LOCK_TYPE.ARCHER:
                    equipWarehouseEquipListController.OpenMyEquipments(EquipWarehouseEquipListController.EquipJobType.archer);
                    break;
                case (int)ED_EQUIP_LOCK_TYPE.MAGIC:
                    equipWarehouseEquipListController.OpenMyEquipments(EquipWarehouseEquipListController.EquipJobType.magic);
                    break;
                default:
                    equipWarehouseEquipListController.OpenMyEquipments(EquipWarehouseEquipListController.EquipJobType.none);
                    break;
            }

        }
        else
        {
            equipWarehouseEquipListController.OpenMyEquipments(EquipWarehouseEquipListController.EquipJobType.none);
        }

        selectSystemObject.SetActive(false);

        SetLayer(EquipWarehouseLayerEnum.equipList);
    }

    public void SetLayer(EquipWarehouseLayerEnum _layer)
    {
        currentLayer = _layer;
    }

    private void UpdateRemindObject()
    {
        equipSystemRemindObject.SetActive(IsShowHomepageRemindObject());
    }

    /// <summary>
    /// List layers close their list, show the selector, refresh the marker, and reset the layer and
    /// parameter to [0, -1] once PrevChildView completes. Info layers close the panel and restore
    /// their list's parameter: 1, 7 or 10.
    /// </summary>
    public override void OnBack()
    {
        switch (currentLayer)
        {
            case EquipWarehouseLayerEnum.systemSelect:
                PrevChildView();
                break;
            case EquipWarehouseLayerEnum.equipList:
                equipWarehouseEquipListController.CloseMyEquipments();
                selectSystemObject.SetActive(true);
                UpdateRemindObject();

                PrevChildView(() =>
                {
                    SetLayer(EquipWarehouseLayerEnum.systemSelect);
                    ViewManager.ChangeCurrentParameter(new List<int> { 0, -1 });
                });
                break;
			case EquipWarehouseLayerEnum.treasureList:
				equipWarehouseTreasureListController.CloseTreasureList();
				selectSystemObject.SetActive(true);
                UpdateRemindObject();
				PrevChildView(() => { SetLayer(EquipWarehouseLayerEnum.systemSelect);
                    ViewManager.ChangeCurrentParameter(new List<int> { 0, -1 });
                });

				break;
			case EquipWarehouseLayerEnum.holyTreasureList:
				equipWarehouseHolyTreasureListController.CloseHomepageHolyTreasureSystem();
				selectSystemObject.SetActive(true);
                UpdateRemindObject();
				PrevChildView(() => { SetLayer(EquipWarehouseLayerEnum.systemSelect);
                    ViewManager.ChangeCurrentParameter(new List<int> { 0, -1 });
                });

				break;
            case EquipWarehouseLayerEnum.equipInfo:
                equipWarehouseEquipListController.CloseEquipInfo();
                SetLayer(EquipWarehouseLayerEnum.equipList);
                ViewManager.ChangeCurrentParameter(new List<int> { 1, -1 });
                break;
			case EquipWarehouseLayerEnum.treasureInfo:
				equipWarehouseTreasureListController.CloseTreasureInfoWindow();
                SetLayer(EquipWarehouseLayerEnum.treasureList);
                ViewManager.ChangeCurrentParameter(new List<int> { 7, -1 });
				break;
            case EquipWarehouseLayerEnum.holyTreasureInfo:
                equipWarehouseHolyTreasureListController.CloseHolyTreasureInfo();
                SetLayer(EquipWarehouseLayerEnum.holyTreasureList);
                ViewManager.ChangeCurrentParameter(new List<int> { 10, -1 });
                break;
        }
    }

    private void OnHomeButtonClicked()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
    }

    private void OnOpenEquipSystemButtonClicked()
    {
        OpenEquipSystem(null);
    }

    /// <summary>
    /// Treasure and holy-treasure opens record their tag through the enum cast, with -1 meaning no
    /// item selected.
    /// </summary>
    private void OnOpenTreasureSystemButtonClicked()
    {
        ViewManager.ChangeCurrentParameter(new List<int> { (int)EquipWarehouseTagEnum.treasureList, -1 });

        equipWarehouseTreasureListController.OpenTreasureList();
		selectSystemObject.SetActive(false);

		SetLayer(EquipWarehouseLayerEnum.treasureList);
    }

    private void OnOpenHolyTreasureSystemButtonClicked()
    {
        ViewManager.ChangeCurrentParameter(new List<int> { (int)EquipWarehouseTagEnum.holyTreasureList, -1 });

        equipWarehouseHolyTreasureListController.OpenHolyTreasureSystem();
		selectSystemObject.SetActive(false);

		SetLayer(EquipWarehouseLayerEnum.holyTreasureList);
    }

    /// <summary>
    /// Returns true at the first owned equipment that can be forged or evolved; an empty list
    /// returns false.
    /// </summary>
    public static bool IsShowHomepageRemindObject()
    {
        // 判斷我的裝備是否有提示物件
        List<Packet.Equipment> tempEquipment = TeldatiaModuleManager.dataModule.equipService.Equipments;
        for(int i = 0;i < tempEquipment.Count;i++)
        {
            if(tempEquipment[i].IsCanForge() || tempEquipment[i].IsCanEvolve())
            {
                return true;
            }
        }

        return false;
    }
}
