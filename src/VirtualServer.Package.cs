using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// The value packages: their time windows (PackageOpenTimePacket: when a level-up, money-god or
/// material package's time is over and its goods are still on offer, PresentView asks the server
/// to open a new window, and PackageSystemService takes the finish time from the answer), the
/// packages the login offers, buying and claiming them (PackageBuyTypePacket; the level-up pack,
/// paid with real money, through PackageBuyLvUpPacket), and the consumption return's and growing-up
/// fund's lists (GetValuePackageByTypePacket).
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The package is not one the account has on offer (PresentView shows its error window).
    /// </summary>
    private const int PACKAGE_OPEN_TIME_ERROR_NOT_OFFERED = -1;

    /// <summary>
    /// The buy and claim answers PackageSystemService shows (NewMessageWindow.ErrorCode): not on
    /// offer, not enough diamonds, already taken, not due yet (its day, level or time has not come,
    /// or its time is over), VIP level too low.
    /// </summary>
    private const int PACKAGE_ERROR_NOT_OFFERED = -310301;
    private const int PACKAGE_ERROR_COIN_NOT_ENOUGH = -310302;
    private const int PACKAGE_ERROR_TAKEN = -310303;
    private const int PACKAGE_ERROR_NOT_DUE = -310304;
    private const int PACKAGE_ERROR_VIP_LEVEL = -310305;

    /// <summary>
    /// The consumption return runs over six days; a tenth of the diamonds spent in them comes back,
    /// up to this many.
    /// </summary>
    private const int CONSUMPTION_RETURN_DAYS = 6;
    private const int CONSUMPTION_RETURN_MAX = 10000;

    /// <summary>
    /// When the weekly pack's first day and the consumption return start (server time). An operator
    /// may set them; a new server starts both on the day the account first asks for them.
    /// </summary>
    public long weeklyPackageStart = -1;
    public long consumptionReturnStart = -1;

    private int weeklyPackageNextId = 1;
    private Dictionary<int, int> consumptionByDay = new Dictionary<int, int>();
    private bool consumptionReturnClaimed;
    private bool consumptionReturnEnded;
    private bool growUpOpened;
    private bool growUpBought;
    private HashSet<int> growUpClaimed = new HashSet<int>();
    private HashSet<int> levelUpPackagesBought = new HashSet<int>();
    private int materialPackagesBought;

    /// <summary>
    /// Opens a new window of SELECTIVE_KIT_LEVEL_TIME, _DIAMOND_TIME or _MATERIAL_TIME hours from
    /// now for a package the account has on offer (the ids PackageSystemService keeps from the
    /// login's ValuePackageInitPacket); opens the growing-up fund, answering its first entry, once
    /// the player has reached GROWING_UP_DIAMOND_PLAYER_LEVEL.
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
                case ValuePackage.ValuePackageType.GrowingUp:
                    growUpOpened |= TeldatiaModuleManager.dataModule.playerService.Level >= ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_PLAYER_LEVEL);
                    offered = growUpOpened;
                    break;
            }
        }
        if (offered && package.type == ValuePackage.ValuePackageType.GrowingUp)
        {
            resPacket.packages = GetGrowUpPackages()[0];
        }
        else if (offered)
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

    /// <summary>
    /// The packages the login offers beside the money-god one (now is the server time the login
    /// gives the client): the level-up packs of the player's level and below not bought, the weekly pack while it has days left, the consumption return
    /// until it has ended, and the growing-up fund once opened.
    /// </summary>
    private IEnumerable<ValuePackage> GetOfferedValuePackages(int playerLevel, long now)
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        foreach (int level in dataModule.LoadSourceData<SelectiveKitLevelData>().Select(x => x.level).Distinct().OrderBy(x => x))
        {
            if (level <= playerLevel && !levelUpPackagesBought.Contains(level))
            {
                yield return new ValuePackage { type = ValuePackage.ValuePackageType.LevelUp, id = level, finishTime = 0 };
            }
        }
        if (dataModule.LoadSourceData<SelectiveKitWeeklyData>().Any(x => x.id == weeklyPackageNextId))
        {
            yield return new ValuePackage { type = ValuePackage.ValuePackageType.Weekly, id = weeklyPackageNextId, finishTime = GetPackageStart(ref weeklyPackageStart, now) };
        }
        foreach (ValuePackage package in GetConsumptionReturnPackages(now).Concat(growUpOpened ? GetGrowUpPackages() : Enumerable.Empty<ValuePackage>()))
        {
            yield return package;
        }
    }

    /// <summary>
    /// The start (server time) kept in start, set to the beginning of now's day when unset.
    /// </summary>
    private static long GetPackageStart(ref long start, long now)
    {
        var timeModule = TeldatiaModuleManager.timeModule;
        if (start < 0)
        {
            start = timeModule.ConvertToServerTime(timeModule.ConvertToLocalTime(now).Date);
        }
        return start;
    }

    /// <summary>
    /// The consumption return (id 0 carrying its start, then for each day the diamonds spent, shown
    /// as zero once claimed) until it has ended; the growing-up fund (id 0 carrying 1 once every
    /// level is claimed, else 0, then once bought the levels not claimed).
    /// </summary>
    private IEnumerator OnGetValuePackageByTypePacket(GetValuePackageByTypePacket packet)
    {
        GetValuePackageByTypePacketRes resPacket = new GetValuePackageByTypePacketRes();
        ValuePackage.ValuePackageType type = packet.packages == null ? ValuePackage.ValuePackageType.Material : packet.packages.type;
        if (type == ValuePackage.ValuePackageType.FeedBack)
        {
            resPacket.packages.AddRange(GetConsumptionReturnPackages(ServerNow));
        }
        else if (type == ValuePackage.ValuePackageType.GrowingUp)
        {
            resPacket.packages.AddRange(growUpOpened ? GetGrowUpPackages() : new List<ValuePackage>());
        }
        else
        {
            resPacket.errorCode = PACKAGE_ERROR_NOT_OFFERED;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerable<ValuePackage> GetConsumptionReturnPackages(long now)
    {
        if (consumptionReturnEnded)
        {
            yield break;
        }
        yield return new ValuePackage { type = ValuePackage.ValuePackageType.FeedBack, id = 0, finishTime = GetPackageStart(ref consumptionReturnStart, now) };
        for (int day = 0; day < CONSUMPTION_RETURN_DAYS; day++)
        {
            int spent;
            consumptionByDay.TryGetValue(day, out spent);
            yield return new ValuePackage { type = ValuePackage.ValuePackageType.FeedBack, id = day + 1, finishTime = consumptionReturnClaimed ? 0 : spent };
        }
    }

    private List<ValuePackage> GetGrowUpPackages()
    {
        SelectiveKitGrowingUpData[] rows = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitGrowingUpData>();
        bool allClaimed = growUpBought && rows.All(x => growUpClaimed.Contains(x.level));
        List<ValuePackage> packages = new List<ValuePackage>
        {
            new ValuePackage { type = ValuePackage.ValuePackageType.GrowingUp, id = 0, finishTime = allClaimed ? 1 : 0 }
        };
        if (growUpBought)
        {
            packages.AddRange(rows.Where(x => !growUpClaimed.Contains(x.level))
                .Select(x => new ValuePackage { type = ValuePackage.ValuePackageType.GrowingUp, id = x.level }));
        }
        return packages;
    }

    /// <summary>
    /// Counts diamonds the player spends toward the consumption return's day.
    /// </summary>
    private void AddConsumption(long itemId, int amount)
    {
        if (itemId != ItemId.SHOP_COIN || amount <= 0 || consumptionReturnEnded)
        {
            return;
        }
        var timeModule = TeldatiaModuleManager.timeModule;
        double days = (timeModule.Now - timeModule.ConvertToLocalTime(GetPackageStart(ref consumptionReturnStart, ServerNow))).TotalDays;
        if (days >= 0 && days < CONSUMPTION_RETURN_DAYS)
        {
            int spent;
            consumptionByDay.TryGetValue((int)days, out spent);
            consumptionByDay[(int)days] = spent + amount;
        }
    }

    /// <summary>
    /// Buys or claims a package by its type: a money-god kit of the order on offer for diamonds
    /// (the client takes the price; the diamonds come back with a bonus of a ratio drawn from the
    /// kit's pay-back ranges), a material kit of the material on offer (the client takes the
    /// price once its reward window closes; the kit's amount of the material comes), the weekly pack's day once it has come, the consumption return once
    /// its days are over (a claim with nothing left ends it), and the growing-up fund (id 0 buys it
    /// for diamonds, which the client takes; a level's id claims that level's reward once reached).
    /// </summary>
    private IEnumerator OnPackageBuyTypePacket(PackageBuyTypePacket packet)
    {
        PackageBuyTypePacketRes resPacket = new PackageBuyTypePacketRes();
        ValuePackage package = packet.packages;
        int errorCode = PACKAGE_ERROR_NOT_OFFERED;
        if (package != null)
        {
            switch (package.type)
            {
                case ValuePackage.ValuePackageType.GodofWealth:
                    errorCode = BuyMoneyGodPackage(package.id, resPacket);
                    break;
                case ValuePackage.ValuePackageType.Material:
                    errorCode = BuyMaterialPackage(package.id, resPacket.items);
                    break;
                case ValuePackage.ValuePackageType.Weekly:
                    errorCode = ClaimWeeklyPackage(package.id, resPacket.items);
                    break;
                case ValuePackage.ValuePackageType.FeedBack:
                    errorCode = ClaimConsumptionReturn(resPacket.items);
                    break;
                case ValuePackage.ValuePackageType.GrowingUp:
                    errorCode = package.id == 0 ? BuyGrowUpPackage() : ClaimGrowUpLevel((int)package.id, resPacket.items);
                    break;
            }
        }
        resPacket.errorCode = errorCode;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private int BuyMoneyGodPackage(long kitId, PackageBuyTypePacketRes resPacket)
    {
        IPackageSystemService packageService = TeldatiaModuleManager.dataModule.packageSystemService;
        SelectiveKitDiamondData kit = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitDiamondData>().FirstOrDefault(x => x.id == kitId);
        if (kit == null || kit.order != packageService.getSmallMoneyGodGoodsPackageList())
        {
            return PACKAGE_ERROR_NOT_OFFERED;
        }
        if (packageService.getSmallMoneyGodPackageIsOver())
        {
            return PACKAGE_ERROR_NOT_DUE;
        }
        if (GetItemAmount(ItemId.SHOP_COIN) < kit.price)
        {
            return PACKAGE_ERROR_COIN_NOT_ENOUGH;
        }
        PayBackRangeData range = DrawByWeight(kit.payBackRange ?? new PayBackRangeData[0], x => x.weight);
        resPacket.ratioValue = range == null ? 0 : UnityEngine.Random.Range(range.rangeMin, range.rangeMax + 1);
        resPacket.items.Add(NewAcquisition(ItemId.SHOP_COIN, kit.price + kit.price * resPacket.ratioValue / 100));
        AddConsumption(ItemId.SHOP_COIN, kit.price);
        return 0;
    }

    private int BuyMaterialPackage(long kitId, List<Acquisition> items)
    {
        IPackageSystemService packageService = TeldatiaModuleManager.dataModule.packageSystemService;
        ItemData material = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>().FirstOrDefault(x => x.id == packageService.getMaterialGoodsPackageList());
        SelectiveKitMaterialData kit = material == null || material.kitGroup == null ? null : material.kitGroup.FirstOrDefault(x => x.id == kitId);
        if (kit == null)
        {
            return PACKAGE_ERROR_NOT_OFFERED;
        }
        if (packageService.getMaterialPackageIsOver())
        {
            return PACKAGE_ERROR_NOT_DUE;
        }
        if (GetItemAmount(kit.currencyItem.id) < kit.price)
        {
            return PACKAGE_ERROR_COIN_NOT_ENOUGH;
        }
        materialPackagesBought++;
        items.Add(NewAcquisition(material.id, kit.itemAmount));
        AddConsumption(kit.currencyItem.id, kit.price);
        return 0;
    }

    private int ClaimWeeklyPackage(long id, List<Acquisition> items)
    {
        SelectiveKitWeeklyData row = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitWeeklyData>().FirstOrDefault(x => x.id == weeklyPackageNextId);
        if (row == null || id != weeklyPackageNextId)
        {
            return PACKAGE_ERROR_NOT_OFFERED;
        }
        var timeModule = TeldatiaModuleManager.timeModule;
        if (timeModule.Now < timeModule.ConvertToLocalTime(GetPackageStart(ref weeklyPackageStart, ServerNow)).AddDays(row.day))
        {
            return PACKAGE_ERROR_NOT_DUE;
        }
        weeklyPackageNextId++;
        items.Add(NewDailyRewardAcquisition(new[] { Tuple.Create(row.item, row.amount), Tuple.Create(row.item02, row.amount02),
            Tuple.Create(row.item03, row.amount03), Tuple.Create(row.item04, row.amount04), Tuple.Create(row.item05, row.amount05) }));
        return 0;
    }

    private int ClaimConsumptionReturn(List<Acquisition> items)
    {
        var timeModule = TeldatiaModuleManager.timeModule;
        if (consumptionReturnEnded)
        {
            return PACKAGE_ERROR_NOT_OFFERED;
        }
        if (timeModule.Now < timeModule.ConvertToLocalTime(GetPackageStart(ref consumptionReturnStart, ServerNow)).AddDays(CONSUMPTION_RETURN_DAYS))
        {
            return PACKAGE_ERROR_NOT_DUE;
        }
        int amount = consumptionReturnClaimed ? 0 : Math.Min(CONSUMPTION_RETURN_MAX, consumptionByDay.Values.Sum(x => x / 10));
        if (amount > 0)
        {
            consumptionReturnClaimed = true;
            items.Add(NewAcquisition(ItemId.SHOP_COIN, amount));
        }
        else
        {
            consumptionReturnEnded = true;
        }
        return 0;
    }

    private int BuyGrowUpPackage()
    {
        int price = (int)ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_PRICE);
        if (!growUpOpened)
        {
            return PACKAGE_ERROR_NOT_OFFERED;
        }
        if (growUpBought)
        {
            return PACKAGE_ERROR_TAKEN;
        }
        if (TeldatiaModuleManager.dataModule.playerService.vipLevel < ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_VIP_LEVEL))
        {
            return PACKAGE_ERROR_VIP_LEVEL;
        }
        if (GetItemAmount(ItemId.SHOP_COIN) < price)
        {
            return PACKAGE_ERROR_COIN_NOT_ENOUGH;
        }
        growUpBought = true;
        AddConsumption(ItemId.SHOP_COIN, price);
        return 0;
    }

    private int ClaimGrowUpLevel(int level, List<Acquisition> items)
    {
        SelectiveKitGrowingUpData row = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitGrowingUpData>().FirstOrDefault(x => x.level == level);
        if (!growUpBought || row == null || row.itemId == null)
        {
            return PACKAGE_ERROR_NOT_OFFERED;
        }
        if (growUpClaimed.Contains(level))
        {
            return PACKAGE_ERROR_TAKEN;
        }
        if (TeldatiaModuleManager.dataModule.playerService.Level < level)
        {
            return PACKAGE_ERROR_NOT_DUE;
        }
        growUpClaimed.Add(level);
        items.Add(NewAcquisition(row.itemId.id, row.amount));
        return 0;
    }

    /// <summary>
    /// The level-up pack, bought with real money: granted, with its VIP exp, only once the
    /// platform's billing has confirmed the receipt (see OnCashBuyPacket), for a level on offer.
    /// </summary>
    private IEnumerator OnPackageBuyLvUpPacket(PackageBuyLvUpPacket packet)
    {
        PackageBuyLvUpPacketRes resPacket = new PackageBuyLvUpPacketRes();
        var playerService = TeldatiaModuleManager.dataModule.playerService;
        SelectiveKitLevelData kit = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>().FirstOrDefault(x => x.id == packet.id);
        string receipt = packet.confirmTransactions;
        int errorCode = CheckReceipt(receipt, packet.billingData);

        if (errorCode != 0)
        {
        }
        else if (kit == null || kit.level > playerService.Level || levelUpPackagesBought.Contains(kit.level))
        {
            errorCode = PACKAGE_ERROR_NOT_OFFERED;
        }

        resPacket.vipLv = playerService.vipLevel;
        resPacket.vieExp = playerService.vipExp;
        if (errorCode == 0)
        {
            grantedReceipts.Add(receipt);
            SaveCashRecords();
            levelUpPackagesBought.Add(kit.level);
            resPacket.items = NewDailyRewardAcquisition(new[] { Tuple.Create(kit.kitItem1, kit.amount1), Tuple.Create(kit.kitItem2, kit.amount2),
                Tuple.Create(kit.kitItem3, kit.amount3), Tuple.Create(kit.kitItem4, kit.amount4), Tuple.Create(kit.kitItem5, kit.amount5) });
            resPacket.vieExp = playerService.vipExp + kit.vipExp;
            resPacket.vipLv = GetVipLevelFor(resPacket.vieExp, playerService.vipLevel);
        }
        resPacket.errorCode = errorCode;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
