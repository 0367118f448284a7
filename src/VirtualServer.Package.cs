using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// The value packages' time windows (PackageOpenTimePacket): when a level-up, money-god or
/// material package's time is over and its goods are still on offer, PresentView asks the server
/// to open a new window, and PackageSystemService takes the finish time from the answer.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The package is not one the account has on offer (PresentView shows its error window).
    /// </summary>
    private const int PACKAGE_OPEN_TIME_ERROR_NOT_OFFERED = -1;

    /// <summary>
    /// Opens a new window of SELECTIVE_KIT_LEVEL_TIME, _DIAMOND_TIME or _MATERIAL_TIME hours from
    /// now for a package the account has on offer (the ids PackageSystemService keeps from the
    /// login's ValuePackageInitPacket).
    /// </summary>
    private IEnumerator OnPackageOpenTimePacket(PackageOpenTimePacket packet)
    {
        PackageOpenTimePacketRes resPacket = new PackageOpenTimePacketRes();
        IPackageSystemService packageService = TeldatiaModuleManager.dataModule.packageSystemService;
        ValuePackage package = packet.packages;
        ParameterEnum hours = ParameterEnum.SELECTIVE_KIT_LEVEL_TIME;
        bool offered = false;
        if (package != null)
        {
            switch (package.type)
            {
                case ValuePackage.ValuePackageType.LevelUp:
                    offered = packageService.getLevelUpdateGoodsPackageList().Contains(package.id);
                    break;
                case ValuePackage.ValuePackageType.GodofWealth:
                    offered = package.id != 0 && package.id == packageService.getSmallMoneyGodGoodsPackageList();
                    hours = ParameterEnum.SELECTIVE_KIT_DIAMOND_TIME;
                    break;
                case ValuePackage.ValuePackageType.Material:
                    offered = package.id != 0 && package.id == packageService.getMaterialGoodsPackageList();
                    hours = ParameterEnum.SELECTIVE_KIT_MATERIAL_TIME;
                    break;
            }
        }
        if (offered)
        {
            resPacket.packages = new ValuePackage
            {
                type = package.type,
                id = package.id,
                finishTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now.AddHours(ParameterData.Find(hours)))
            };
        }
        else
        {
            resPacket.errorCode = PACKAGE_OPEN_TIME_ERROR_NOT_OFFERED;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
