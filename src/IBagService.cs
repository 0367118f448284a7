/*
 * Bag contract that holds the list of Pack items and adds, removes, finds and uses them, with
 * shortcut Pack properties for common currencies and tickets. Lookups use two different keys: the
 * pack id of one stack and the item id of an item kind. Callers must pass whichever key each
 * method names. Rewards can also arrive as Acquisition or Package lists. Equipment counts and
 * fullness checks can be made against mail attachments before anything is added.
 */
using System;
using System.Collections.Generic;

using Packet;
using UnityEngine;


public interface IBagService
{

    List<Pack> items { get; set; }

    Pack Find(long pack_id);

    Pack FindByItemId(long item_id);
    /// <summary>
    /// checkNew defaults to true, so a caller that wants to skip it has to pass false explicitly.
    /// </summary>
    bool AddItem(Pack iItem, bool checkNew = true);

    bool AddItem(long item_id, int amount);

    // return true 表示全部添加成功
    // return false 表示部分添加成功
    bool AddItems(IList<Pack> iItems, bool checkNew = true);

    bool InitBag(IList<Pack> iItems);

    bool RemoveItem(Pack iItem);

    bool RemoveItem(long packId, int amount);

    bool RemoveItemByItemId(long itemId, int amount);

    void RemoveNewTag(long itemId = -1);

    List<long> newItemIds { get; }

    bool IsItemFull(long itemId);

    /// <summary>
    /// Despite its name, this returns a list of Packs and not a bool.
    /// </summary>
    IList<Pack> IsAddItemsFull(IList<MailAttachment> items);

    int haveEquipmentCount(IList<MailAttachment> items);

    void UseItemSuccess(Pack usedItem, UseItemPacketRes resPacket);

    /// <summary>
    /// 使用道具，直接发送请求包
    /// </summary>
    /// <param name="usedItem"></param>
    /// <param name="useItemRes"></param>
    void UseItemPacket(Pack usedItem, Action<UseItemPacketRes> useItemRes);
    /// <summary>
    /// This takes an int pack index, unlike the long ids used elsewhere, and the amount defaults to
    /// 1.
    /// </summary>
    void DecreaseItemAmount(int iPackIdx_, int iDecAmount_ = 1);

    // 根据packID移除道具
    void RemoveItemByPackID(int iPackID_);
    int GetCurrentMaxIdx();

    void AddAcquisitions(List<Acquisition> acquisitionList);

    void AddAcquisition(Acquisition acq);

    void AddPackages(List<Package> packageList);

    void AddPackage(Package package);

    void GetDoublePackage(List<Package> doublePackageList, Action<bool> resFunc);

    #region CommonItems

    Pack itemMoney { get; }
    Pack itemEcoin { get; }
    Pack itemAp { get; }

    Pack itemArenaPoint { get; }

    Pack itemFriendPoint { get; }

    Pack itemHonor { get; }

    Pack itemTrial { get; }

    Pack itemPurify { get; }

    /// <summary>
    /// 神秘商店刷新券
    /// </summary>
    /// <returns></returns>
    Pack storeRefreshTicket { get; }


    /// <summary>
    /// 幸运草
    /// </summary>
    Pack clover { get; }

    /// <summary>
    /// 无限转蛋券
    /// </summary>
    /// <returns></returns>
    Pack itemInfiniteTicket { get; }

    /// <summary>
    /// 神秘商店净化卷
    /// </summary>
    /// <returns></returns>
    Pack purifyTicket { get; }

    /// <summary>
    /// 多人本体力
    /// </summary>
    Pack itemCobattleTicket { get; }

    /// <summary>
    /// 多人本协助次数
    /// </summary>
    Pack itemCobattleSupportTicket { get; }

    ItemData GetItemDataById(long itemId);

    #endregion

    bool SetBagSystemHint();
}
