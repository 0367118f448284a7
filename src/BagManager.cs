/*
 * Keeps a per-type view of bagService's items and sends item-use and gem-synthesis requests to the
 * server. BagItemList fills one list per Constants.BagType from GetPiledItems, which filters by
 * pack type and positive amount and then sorts. The request methods send a packet, update
 * bagService only on error code 0, and then call back. New-item tags come from
 * bagService.newItemIds through a lazily filled list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagManager : MonoBehaviour
{
    public static BagManager Instance { get; private set; }

    private void Awake()
    {
        // Instance is set in Awake and cleared in OnDestroy, so callers see null once this object
        // is destroyed.
        Instance = this;
        CreateBagType();
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private bool IsDirty = true;
    private List<Packet.Pack>[] BagItemListCache = new List<Packet.Pack>[8];
    public List<Packet.Pack>[] BagItemList
    {
        get
        {
            if (!IsDirty)
            {
                return BagItemListCache;
            }
            // Each enum value is rebuilt from bagService, replacing the previous list in its slot.
            foreach (Constants.BagType type in System.Enum.GetValues(typeof(Constants.BagType)))
            {
                List<Packet.Pack> packItems = GetPiledItems((int)type);
                BagItemListCache[(int)type] = packItems;
            }
            return BagItemListCache;
        }
    }

    private List<Packet.Pack> GetPackItemsByType(int type)
    {
        // Items whose amount is zero or negative are left out, so used-up stacks never reach a bag
        // list.
        return TeldatiaModuleManager.dataModule.bagService.items.FindAll(x=>x.detail.packType == type && x.amount > 0);
    }

    public List<Packet.Pack> GetPiledItems(int type)
    {
        List<Packet.Pack> packTypeItems = GetPackItemsByType(type);
        // Sorts by descending detail.id: for ids 3 and 5 the comparer returns 1 on (3,5), so 5
        // comes first, and equal ids keep no set order.
        packTypeItems.Sort(delegate(Packet.Pack x, Packet.Pack y)
        {
            if (x.detail.id > y.detail.id)
            {
                return -1;
            }
            else if (x.detail.id < y.detail.id)
            {
                return 1;
            }
            return 0;
        }
        );
        return packTypeItems;
    }

    public void UseItem(Packet.Pack item, System.Action<Packet.UseItemPacketRes> callback, int useAmount, DemandBoxData _index = null)
    {
        if (item == null)
        {
            return;
        }

        if (item.amount <= 0)
        {
            return;
        }

        IsDirty = true;
        // The request carries a copy of the pack with its amount set to useAmount, and this same
        // copy is what UseItemSuccess receives.
        Packet.Pack usedItem = item.CopyNewPack();
        usedItem.amount = useAmount;
        Packet.UseItemPacket req = new Packet.UseItemPacket();
        if(_index == null)
        {
            req = new Packet.UseItemPacket()
            {
                item = usedItem
            };
        }
        else
        {
            req = new Packet.UseItemPacket()
            {
                item = usedItem,
                index = _index.index
            };
        }
        View.SendPacketToServer(req, delegate(Packet.UseItemPacketRes resPacket)
        {
            switch (resPacket.errorCode)
            {
                case 0:
                    TeldatiaModuleManager.dataModule.bagService.UseItemSuccess(usedItem, resPacket);
                break;
                default:
                    NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode);
                    break;
            }
            // The callback runs for every server response, success or error, but not when the
            // early checks above return.
            if (callback != null)
            {
                callback(resPacket);
            }
        });
    }

    public void UseSynthesisGemPacket(Packet.ItemAmount gem, Packet.ItemAmount[] material, System.Action<Packet.SynthesisGemPacketRes> callback)
    {
        if (gem == null)
        {
            return;
        }

        if (gem.amount <= 0)
        {
            return;
        }

        // Any null or non-positive material aborts before anything is sent, and the callback is
        // not called.
        foreach (Packet.ItemAmount mat in material)
        {
            if (mat == null || mat.amount <= 0)
            {
                return;
            }
        }
        Packet.SynthesisGemPacket req = new Packet.SynthesisGemPacket()
        {
            originGem = gem
        };
        foreach (Packet.ItemAmount mat in material)
        {
            req.materialList.Add(mat);
        }
        View.SendPacketToServer(req, delegate(Packet.SynthesisGemPacketRes resPacket)
        {
            switch (resPacket.errorCode)
            {
                case 0:
                    // On success only the returned evoGem is added to bagService; nothing here
                    // removes the gem or the materials.
                    TeldatiaModuleManager.dataModule.bagService.AddItems(resPacket.evoGem, true);
                    break;
                default:
                    NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode);
                    break;
            }
            if (callback != null)
            {
                callback(resPacket);
            }
        });
    }

    private List<long> newList = new List<long>();

    private List<long> NewList
    {
        get
        {
            // An empty list is refilled from bagService.newItemIds on every read, so after
            // ClearNewTag the next read fetches that list again.
            if (newList.Count <= 0)
            {
                newList = TeldatiaModuleManager.dataModule.bagService.newItemIds;
            }
            return newList;
        }
    }

    public bool IsNewItem(long itemId)
    {
        return NewList.Contains(itemId);
    }

    public bool HasNewItem(Constants.PackType type)
    {
        List<Packet.Pack>[] packTypeItem = BagItemList;
        // Maps PackType onto the cache by subtracting 4: a PackType value of 4 reads slot 0, and a
        // value of 5 reads slot 1.
        List<Packet.Pack> itemList = packTypeItem[(int)type - 4];
        foreach (Packet.Pack pack in itemList)
        {
            if (pack == null)
            {
                continue;
            }
            if (IsNewItem(pack.itemId))
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveNewTag(long itemId)
    {
        if (IsNewItem(itemId))
        {
            newList.Remove(itemId);
        }
    }

    public void ClearNewTag()
    {
        NewList.Clear();
        TeldatiaModuleManager.dataModule.bagService.RemoveNewTag(-1);
    }

    private Dictionary<int, int[]> BagItemType = new Dictionary<int, int[]>();

    public Dictionary<int, int[]> BagType
    {
        get
        {
            return BagItemType;
        }
    }

   /// <summary>
   /// This fixed table is filled once from Awake and read through BagType, with each key mapping to
   /// an array of type values.
   /// </summary>
   void CreateBagType()
    {
        BagItemType.Add(1, new int[] { 6, 7 });
        BagItemType.Add(2, new int[] { 3 });
        BagItemType.Add(3, new int[] { 4, 5 });
        BagItemType.Add(4, new int[] { 15, 14 });
    }
}
