/*
 * Reads the VIP level and reward tables from the data module and turns one reward row into a list
 * of up to five item entries. It talks to the server for two things: the list of VIP packs that
 * can still be bought, and buying the reward for rewardVipLevel. Callers set rewardVipLevel before
 * GetBuyVipReward. The two list properties are created on first use and refilled in place on later
 * calls.
 */
using System.Collections.Generic;
using Packet;
using System.Linq;
using System;

public class VipService : ServiceBase, IVipService
{
    /// <summary>
    /// One reward slot: item id, amount, a highlight flag that is true only when the table value is
    /// 1, and the item's limit, looked up when the entry is built.
    /// </summary>
    public class VipRewardInfo
    {
     
        public long itemID;
        public int itemAmount;
        public bool hightLightOn;
        public int itemLimit;

        public VipRewardInfo(long _itemID,int _itemAmount,int _hightLight)
        {
            this.itemID = _itemID;
            this.itemAmount = _itemAmount;
            this.hightLightOn = false;
            if (_hightLight == 1) this.hightLightOn = true;
            // Reads limit from the item data returned for this id, so the id must have an item
            // entry.
            this.itemLimit = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemID).limit;
        }
    }

    public VipData[] GetVipData()
    {
        return TeldatiaModuleManager.dataModule.LoadSourceData<VipData>();
    }

    public VipRewardData[] GetVipRewardData()
    {
        return TeldatiaModuleManager.dataModule.LoadSourceData<VipRewardData>();
    }

    public string itemIconName(long itemID)
    {
        ItemData iData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemID);
        return iData.spriteName;
    }

    public int rewardVipLevel { get; set; }
    public List<VipRewardInfo> vipRewardInfoList { get; set; }
    public List<int> vipRewardBuyInfoList { get; set; }

    public void setVipRewardInfoList(int vipLevel)
    {
        if (vipRewardInfoList == null)
        {
            vipRewardInfoList = new List<VipRewardInfo>();
        }
        // The existing list is cleared rather than replaced, so callers holding a reference see
        // the new contents.
        if (vipRewardInfoList.Count > 0)
        {
            vipRewardInfoList.Clear();
        }
        // vipLevel is used as an array index, not matched against a level field, so 3 reads the
        // fourth row. Slots whose item is null are skipped, leaving 0 to 5 entries in slot order.
        if (GetVipRewardData()[vipLevel].item_1 != null)
        {
            vipRewardInfoList.Add(new VipRewardInfo(GetVipRewardData()[vipLevel].item_1.id, GetVipRewardData()[vipLevel].itemAmount_1, GetVipRewardData()[vipLevel].hightLight_1 ));
        }
        if (GetVipRewardData()[vipLevel].item_2 != null)
        {
            vipRewardInfoList.Add( new VipRewardInfo(GetVipRewardData()[vipLevel].item_2.id, GetVipRewardData()[vipLevel].itemAmount_2, GetVipRewardData()[vipLevel].hightLight_2));
        }
        if (GetVipRewardData()[vipLevel].item_3 != null)
        {
            vipRewardInfoList.Add(new VipRewardInfo(GetVipRewardData()[vipLevel].item_3.id, GetVipRewardData()[vipLevel].itemAmount_3, GetVipRewardData()[vipLevel].hightLight_3));
        }
        if (GetVipRewardData()[vipLevel].item_4 != null)
        {
            vipRewardInfoList.Add(new VipRewardInfo(GetVipRewardData()[vipLevel].item_4.id, GetVipRewardData()[vipLevel].itemAmount_4, GetVipRewardData()[vipLevel].hightLight_4));
        }
        if (GetVipRewardData()[vipLevel].item_5 != null)
        {
            vipRewardInfoList.Add(new VipRewardInfo(GetVipRewardData()[vipLevel].item_5.id, GetVipRewardData()[vipLevel].itemAmount_5, GetVipRewardData()[vipLevel].hightLight_5));
        }
    }

    public void GetBuyVipReward(Action<int,Acquisition> getRewardCallback)
    {
        // Sends whatever rewardVipLevel holds at call time; the callback receives the server's
        // error code and the acquired items, and is skipped when null.
        VipBuyRewardPacket msg = new VipBuyRewardPacket()
        {
            vipLevel = rewardVipLevel
        };
        NetworkModule.SendPacketToServer<VipBuyRewardPacketRes>(msg, (resPacket) =>
        {
            if (getRewardCallback != null)
            {
                getRewardCallback(resPacket.errorCode, resPacket.getReward);
            }
        }, true);
    }

    public void GetVipBuyInfo(Action<int> callback)
    {
        VipGetInfoPacket msg = new VipGetInfoPacket();
        NetworkModule.SendPacketToServer<VipGetInfoPacketRes>(msg, (resPacket) =>
        {
            // The buyable-pack list is refilled from each response, and the callback always
            // receives 0, whatever error code the response carries.
            if( vipRewardBuyInfoList == null)
            {
                vipRewardBuyInfoList = new List<int>();
            }
            if( vipRewardBuyInfoList.Count > 0)
            {
                vipRewardBuyInfoList.Clear();
            }
            foreach(int level in resPacket.vipPackCanBuy)
            {
                vipRewardBuyInfoList.Add(level);
            }
            if( callback != null)
            {
                callback(0);
            }
        },true);
    }

    public VipData GetVipDataByLevel(long vipLevel)
    {
        VipData[] vipDatas = this.dataModule.LoadSourceData<VipData>();
        // Returns null when the table is not loaded or no row has this level; any exception from
        // the lookup is logged and also returns null.
        if (vipDatas == null)
        {
            return null;
        }
        try
        {
            return vipDatas.FirstOrDefault((VipData x) => x.vipLevel == vipLevel);
        }
        catch (Exception ex)
        {
            TeldatiaDebug.LogError("取得Vip " + vipLevel + " 錯誤: " + ex.ToString());
            return null;
        }
    }
}
