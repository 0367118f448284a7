/*
 * Builds the gem catalog from composite data, sorts it into attack, defence and support groups by
 * its ability stats, and sends gem synthesis requests to the server. GetGemInBagByGemType takes
 * the open GEM recipes in id order and adds their products to allGemList, skipping ones already
 * present, then filters by category. GemSynthesis checks the amounts locally, sends the base gem
 * and its materials, and on success adds the resulting gem to the bag before running the callback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SmeltGemManager : MonoBehaviour
{
    #region Variable
    /// <summary>
    /// This list only grows across calls and is never cleared. SmeltGemController reads it to build
    /// its icon atlas.
    /// </summary>
    public List<ItemData> allGemList = new List<ItemData> ();

    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static SmeltGemManager Instance
    {
        get;
        private set;
    }
    #endregion

    #region Unity
    void Awake()
    {
        Instance = this;
    }
    #endregion

    #region Public

    /// <summary>
    /// The result comes from the composite catalog in allGemList. No bag amount is checked, so a
    /// gem the player holds none of is still listed.
    /// </summary>
    public List<ItemData> GetGemInBagByGemType(GemNumericalType gemType)
    {
        List<ItemData> _isGemInBag = new List<ItemData>();

        // Only recipes whose product type is GEM and whose open flag is 1 count. Sorting by id
        // fixes the order in which new products are appended.
        List<CompositeData> _synthesisGemList = TeldatiaModuleManager.dataModule.LoadSourceData<CompositeData>().Where(x => x.productType == (int)ProductType.GEM && x.open == 1).ToList();
        _synthesisGemList = _synthesisGemList.OrderBy(x => x.id).ToList();

        for (int i = 0; i < _synthesisGemList.Count; i++)
        {
            // Contains keeps repeated calls from adding the same product twice.
            if (!allGemList.Contains(_synthesisGemList[i].product))
            {
                allGemList.Add(_synthesisGemList[i].product);
            }
        }

        // A gem can appear under several categories. One with both attack and hp stats is returned
        // for both Atk and Def. Other, or any unlisted type, returns an empty list.
        switch (gemType)
        {
            case GemNumericalType.AtkGem:
                _isGemInBag = allGemList.Where(x => getGemNumericalType(x).Contains(GemNumericalType.AtkGem)).ToList();
                break;

            case GemNumericalType.DefGem:
                _isGemInBag = allGemList.Where(x => getGemNumericalType(x).Contains(GemNumericalType.DefGem)).ToList();
                break;

            case GemNumericalType.SupGem:
                _isGemInBag = allGemList.Where(x => getGemNumericalType(x).Contains(GemNumericalType.SupGem)).ToList();
                break;
        }

        return _isGemInBag;
    }

    /// <summary>
    /// Does nothing when none of the base gem is held or its materials are short. The callback runs
    /// only after a successful server reply, never after an error or when the method returns early.
    /// </summary>
    public void GemSynthesis(Packet.Pack gemData, System.Action callback)
    {
        if (gemData.amount <= 0 || !gemData.IsGemMaterialEnough())
        {
            return;
        }

        // Blocks the request when one more of the next gem would go over its limit, for example
        // holding 99 with a limit of 99; the base gem is used up, so its own stack does not matter.
        if (TeldatiaModuleManager.dataModule.bagService.FindByItemId(gemData.detail.forgingEquip.id).amount + 1 > gemData.detail.forgingEquip.limit)
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("GEM_FULL_OF_AMOUNT"));
            return;
        }

        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        Packet.SynthesisGemPacket _sendPacket = new Packet.SynthesisGemPacket();
        // A single base gem is sent per request. The materials come from IsGemMaterialToItemAmount
        // of the same pack.
        _sendPacket.originGem = new Packet.ItemAmount() { itemId = gemData.detail.id, amount = 1 };
        foreach (var _g in gemData.IsGemMaterialToItemAmount())
        {
            _sendPacket.materialList.Add(_g);
        }

        View.SendPacketToServer<Packet.SynthesisGemPacketRes>(_sendPacket, (resPacket) =>
            {
                // Loading closes on every reply, before the error code is checked.
                LoadingAnimation.Close();

                switch (resPacket.errorCode)
                {
                    case Packet.ErrorCode.Ok:
                        // The local bag is updated only on Ok, and only with the gem the server
                        // returned.
                        TeldatiaModuleManager.dataModule.bagService.AddItems(resPacket.evoGem);
                        break;

                    default:
                        NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode);
                        break;
                }

                if (callback != null && resPacket.errorCode == Packet.ErrorCode.Ok)
                {
                    callback();
                }
            });
    }
    #endregion

    // Private ------------------------------------------------------------

    #region Private
    List<GemNumericalType> getGemNumericalType(ItemData gemData)
    {
        // A gem without ability data gets only Other. One whose stats are all zero or below gets
        // an empty list and falls into no category.
        List<GemNumericalType> _gemType = new List<GemNumericalType>();

        var _abillityData = TeldatiaModuleManager.dataModule.equipService.GetGemAbilityData(gemData.value);

        if (_abillityData == null)
        {
            _gemType.Add(GemNumericalType.Other);
            return _gemType;
        }

        // Any single positive stat is enough. For example, a gem with only hit > 0 counts as
        // attack.
        if (_abillityData.physicalAtk > 0 || _abillityData.magicAtk > 0 || _abillityData.atkSpeed > 0 || _abillityData.cri > 0 || _abillityData.hit > 0)
        {
            _gemType.Add(GemNumericalType.AtkGem);
        }

        if (_abillityData.physicalDef > 0 || _abillityData.magicDef > 0 || _abillityData.hp > 0 || _abillityData.dodge > 0)
        {
            _gemType.Add(GemNumericalType.DefGem);
        }

        if (_abillityData.sp > 0 || _abillityData.moveSpeed > 0 || _abillityData.resistant > 0)
        {
            _gemType.Add(GemNumericalType.SupGem);
        }

        return _gemType;
    }
    #endregion
}
