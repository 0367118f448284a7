/*
 * Decides which package buttons appear on the home screen. CheckPackageCount asks the package
 * service which package types are still offered. It then hides every slot in
 * PackageSystemBtnArray, and setPackageSystemBtnStatic turns on and sets up one fixed slot per
 * offered type before repositioning the grid. Start records the live instance in a static field
 * and registers two callbacks with the service; OnDestroy clears all three. The static
 * UpdatePackages and RefreshHint let other code reach the live instance, and they do nothing when
 * there is none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PackageSystemBtnLogic : MonoBehaviour
{
    [SerializeField]
    private UIGrid PackageGrid;

    private List<PackageSystemBtnInfo> m_PackageSystemBtnList = new List<PackageSystemBtnInfo>();

    /// <summary>
    /// Slots are indexed by type: weekly 0, small money god 1, consumption return 2, level update
    /// 3, growing up 4, material 5. The switches below and RefreshHint rely on this mapping.
    /// </summary>
    public PackageSystemBtnInfo[] PackageSystemBtnArray = new PackageSystemBtnInfo[5];

    /// <summary>
    /// Rebuilt from scratch by each CheckPackageCount. Its order follows the service checks, not
    /// the slot order.
    /// </summary>
    private List<PackageSystemEnum.ePackageSystemType> PackageSystemEnumList = new List<PackageSystemEnum.ePackageSystemType>();

    public void setPackageSystemBtnStatic()
    {
        // Loops over a snapshot, so later changes to the list do not affect this pass.
        PackageSystemEnum.ePackageSystemType[] copyOfList = PackageSystemEnumList.ToArray();
        for (int i =0;i < copyOfList.Length; ++i)
        {
            // Types with no case, such as None or MAX, are skipped.
            switch (copyOfList[i])
            {
                case PackageSystemEnum.ePackageSystemType.WeeklyPackage_Type:
                    PackageSystemBtnArray[0].gameObject.SetActive(true);
                    PackageSystemBtnArray[0].setPackageSystemBtnStaticInfo(copyOfList[i]);
                    break;
                case PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type:
                    PackageSystemBtnArray[1].gameObject.SetActive(true);
                    PackageSystemBtnArray[1].setPackageSystemBtnStaticInfo(copyOfList[i]);
                    break;
                case PackageSystemEnum.ePackageSystemType.ConsumptionReturn_Type:
                    PackageSystemBtnArray[2].gameObject.SetActive(true);
                    PackageSystemBtnArray[2].setPackageSystemBtnStaticInfo(copyOfList[i]);
                    break;
                case PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type:
                    PackageSystemBtnArray[3].gameObject.SetActive(true);
                    PackageSystemBtnArray[3].setPackageSystemBtnStaticInfo(copyOfList[i]);
                    break;
                case PackageSystemEnum.ePackageSystemType.GrowingUpPackage_Type:
                    PackageSystemBtnArray[4].gameObject.SetActive(true);
                    PackageSystemBtnArray[4].setPackageSystemBtnStaticInfo(copyOfList[i]);
                    break;
                case PackageSystemEnum.ePackageSystemType.Material_TypePackage_Type:
                    PackageSystemBtnArray[5].gameObject.SetActive(true);
                    PackageSystemBtnArray[5].setPackageSystemBtnStaticInfo(copyOfList[i]);
                    break;
            }
        }
        // Runs after all slots are toggled, so the grid lays out only the visible buttons.
        PackageGrid.Reposition();
    }

    /// <summary>
    /// Registered with the service as the change-list callback. Unity runs the coroutine up to its
    /// first yield right away, so the rebuild finishes before this call returns.
    /// </summary>
    public void OnDestroyBtnList()
    {
        StartCoroutine(DestroyListInfo());
    }

    IEnumerator DestroyListInfo()
    {
        if(m_PackageSystemBtnList.Count != 0)
        {
            foreach (PackageSystemBtnInfo m_PackageSystemBtnInfo in m_PackageSystemBtnList)
            {
                Destroy(m_PackageSystemBtnInfo.gameObject);
            }
        }
        // CheckPackageCount then rebuilds the visible buttons from the service state.
        m_PackageSystemBtnList.Clear();
        CheckPackageCount();
        yield return null;
    }

    public void CheckPackageCount()
    {
        var m_PackageSystemService = TeldatiaModuleManager.dataModule.packageSystemService;
        PackageSystemEnumList.Clear();

        if(m_PackageSystemService.getLevelUpdatePackageIsOver() == false)
        {
            PackageSystemEnumList.Add(PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type);
        }
        // The small money god package also needs a nonzero result from
        // getSmallMoneyGodGoodsPackageList.
        if(m_PackageSystemService.getSmallMoneyGodPackageIsOver() == false && m_PackageSystemService.getSmallMoneyGodGoodsPackageList() != 0)
        {
            PackageSystemEnumList.Add(PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type);
        }
        if (m_PackageSystemService.getMaterialPackageIsOver() == false)
        {
            PackageSystemEnumList.Add(PackageSystemEnum.ePackageSystemType.Material_TypePackage_Type);
        }
        if (m_PackageSystemService.getWeeklyPackageIsOver() == false)
        {
            PackageSystemEnumList.Add(PackageSystemEnum.ePackageSystemType.WeeklyPackage_Type);
        }
        // The consumption-return button stays for any status except isOver, so its expired text
        // can still show.
        if (m_PackageSystemService.GetConsumptionReturnStatus() != PackageSystemService.ConsumptionReturnStatus.isOver)
        {
            PackageSystemEnumList.Add(PackageSystemEnum.ePackageSystemType.ConsumptionReturn_Type);
        }

        if (m_PackageSystemService.GrowUpPackageIsActivition())
        {
            PackageSystemEnumList.Add(PackageSystemEnum.ePackageSystemType.GrowingUpPackage_Type);
        }

        // Every slot is hidden first, so a package that has ended disappears even when no types
        // remain.
        for (int i = 0; i < PackageSystemBtnArray.Length; ++i) {
            PackageSystemBtnArray[i].gameObject.SetActive(false);
        }

        // With an empty list, all slots stay hidden and the grid is not repositioned.
        if (PackageSystemEnumList.Count != 0) {
            setPackageSystemBtnStatic();
        }
    }

    /// <summary>
    /// Registered as the service's home-view callback to make this object visible again.
    /// </summary>
    public void setHomeViewBtnStatic()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Holds the live instance for the static entry points. It is null before Start and after
    /// OnDestroy.
    /// </summary>
    static PackageSystemBtnLogic Inst;
    public static void UpdatePackages()
    {
        if(Inst != null)
        {
            Inst.CheckPackageCount();
        }
    }

    /// <summary>
    /// Inst is set before the first CheckPackageCount, so static calls work from this point on.
    /// </summary>
    void Start() {
        Inst = this;
        var dataMdl = TeldatiaModuleManager.dataModule;
        CheckPackageCount();
        dataMdl.packageSystemService.setCtrlCtrlHomeViewBtnEvent(setHomeViewBtnStatic);
        dataMdl.packageSystemService.setChangePackageBtnListEvent(OnDestroyBtnList);
    }
    /// <summary>
    /// Clearing the callbacks means the service no longer calls into this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        Inst = null;
        var dataMdl = TeldatiaModuleManager.dataModule;
        dataMdl.packageSystemService.setCtrlCtrlHomeViewBtnEvent(null);
        dataMdl.packageSystemService.setChangePackageBtnListEvent(null);
    }

    /// <summary>
    /// Refreshes the hint on the slot for the given type, using the same index mapping as
    /// setPackageSystemBtnStatic. It does not check whether that slot is active.
    /// </summary>
    public static void RefreshHint(PackageSystemEnum.ePackageSystemType type)
    {
        if (Inst == null) return;

        switch (type) {
        case PackageSystemEnum.ePackageSystemType.WeeklyPackage_Type:
            Inst.PackageSystemBtnArray[0].RefreshHint();
            break;
        case PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type:
            Inst.PackageSystemBtnArray[1].RefreshHint();
            break;
        case PackageSystemEnum.ePackageSystemType.ConsumptionReturn_Type:
            Inst.PackageSystemBtnArray[2].RefreshHint();
            break;
        case PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type:
            Inst.PackageSystemBtnArray[3].RefreshHint();
            break;
        case PackageSystemEnum.ePackageSystemType.GrowingUpPackage_Type:
            Inst.PackageSystemBtnArray[4].RefreshHint();
            break;
        case PackageSystemEnum.ePackageSystemType.Material_TypePackage_Type:
            Inst.PackageSystemBtnArray[5].RefreshHint();
            break;
        default:
            break;
        }
    }
}
