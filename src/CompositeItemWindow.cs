/*
 * Opening looks up the first recipe for the product and keeps it together with the count and the
 * caller's callback. The count buttons move the count between 1 and MaxCount, which divides the
 * bag's stock of each material and the player's money by the needs of one item. UpdateContent
 * redraws every label from these fields. A successful MixPacket answer is applied to the bag and
 * money locally, and then the window redraws and calls the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// Window to make an item (gem, evolve crystal, experience item) from its recipe (CompositeData):
/// shows the product, the up to three materials with what the player holds, and the money cost
/// of the chosen count; the compose button sends MixPacket. After a success the bag is updated
/// and the caller's function gets the ids of the materials used.
/// </summary>
public class CompositeItemWindow : MonoBehaviour
{
    [SerializeField] private UITexture productIcon;
    [SerializeField] private UILabel productName;
    [SerializeField] private UILabel productAmount;
    [SerializeField] private UITexture[] materialIcons;
    [SerializeField] private UILabel[] materialAmounts;
    [SerializeField] private SmeltMaterialController[] materialControllers;
    [SerializeField] private UILabel costText;
    [SerializeField] private UILabel countText;
    [SerializeField] private UIButton compositeButton;

    private CompositeData compositeData;
    private Action<List<long>> compositeEndFunc;
    /// <summary>
    /// Number of items made in one request; it is never below 1 and is reset to 1 on each open.
    /// </summary>
    private int compositeCount = 1;

    public void OpenByScene(ItemData productItem, Action<List<long>> endFunc)
    {
        compositeEndFunc = endFunc;
        compositeCount = 1;
        List<CompositeData> datas = TeldatiaModuleManager.dataModule.smeltService.GetCompositeDatasByItemId(productItem.id);
        // Only the first recipe is used when the product has several.
        compositeData = datas.FirstOrDefault();
        if (compositeData == null)
        {
            TeldatiaDebug.LogWarning("CompositeItemWindow：no recipe for item " + productItem.id);
            // With no recipe the window stays hidden, and compositeData is now null, which
            // OnCompositeClick checks.
            return;
        }

        gameObject.SetActive(true);
        GUIModule.SetTexture(productIcon, productItem.spriteName);
        GUIModule.SetupText(productName, productItem.name);
        UpdateContent();
    }

    public void CloseWindow()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnAddCountClick()
    {
        // MaxCount is worked out from the bag again on each click, so the count cannot pass what
        // is held right now.
        if (MaxCount > compositeCount)
        {
            compositeCount++;
            UpdateContent();
        }
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnReduceCountClick()
    {
        if (compositeCount > 1)
        {
            compositeCount--;
            UpdateContent();
        }
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnCompositeClick()
    {
        // Checks the bag and money again at send time, since they may have changed after the count
        // was picked.
        if (compositeData == null || MaxCount < compositeCount)
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("STORE_MONEY_NOT_ENOUGH_WINDOW_TITLE"));
            return;
        }

        MixPacket packet = new MixPacket();
        packet.item = new ItemAmount { itemId = compositeData.product.id, amount = compositeCount };
        packet.type = compositeData.productType;

        // The recipe and count are captured so the answer is applied with the values that were
        // sent, even if the count changes while waiting.
        CompositeData data = compositeData;
        int count = compositeCount;
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        View.SendPacketToServer<MixPacketRes>(packet, (resPacket) =>
        {
            LoadingAnimation.Close();
            if (resPacket.errorCode != 0)
            {
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode);
                return;
            }

            IBagService bagService = TeldatiaModuleManager.dataModule.bagService;
            List<long> usedMaterialIds = new List<long>();
            foreach (KeyValuePair<ItemData, int> material in Materials(data))
            {
                Pack pack = bagService.FindByItemId(material.Key.id);
                if (pack != null)
                {
                    // Removes the per-item amount times the count; a need of 3 per item for 2
                    // items takes 6. A material no longer in the bag is skipped, but its id is
                    // still reported.
                    bagService.DecreaseItemAmount(pack.id, material.Value * count);
                }
                usedMaterialIds.Add(material.Key.id);
            }
            // Money is also taken locally, using the same cost times count shown in the cost
            // label.
            TeldatiaModuleManager.dataModule.playerService.Money -= data.costCoin * count;
            if (resPacket.item != null)
            {
                bagService.AddItems(new List<Pack> { resPacket.item });
            }

            UpdateContent();
            if (compositeEndFunc != null)
            {
                compositeEndFunc(usedMaterialIds);
            }
        });
    }

    private void UpdateContent()
    {
        // All totals scale with the count; a recipe giving 1 product for 100 money shows 3 and 300
        // at count 3.
        GUIModule.SetupText(productAmount, (compositeData.productAmount * compositeCount).ToString());
        GUIModule.SetupText(countText, compositeCount.ToString());
        GUIModule.SetupText(costText, (compositeData.costCoin * compositeCount).ToString());

        List<KeyValuePair<ItemData, int>> materials = Materials(compositeData);
        IBagService bagService = TeldatiaModuleManager.dataModule.bagService;
        // The slots follow materialIcons. Slots past the recipe's materials are hidden and
        // blanked, and materialControllers may be shorter than the icons or missing.
        for (int i = 0; i < materialIcons.Length; i++)
        {
            bool has = i < materials.Count;
            materialIcons[i].gameObject.SetActive(has);
            if (materialControllers != null && i < materialControllers.Length)
            {
                if (has)
                {
                    materialControllers[i].SetItemData(materials[i].Key);
                }
                else
                {
                    materialControllers[i].ClearItemData();
                }
            }
            if (!has)
            {
                GUIModule.SetupText(materialAmounts[i], string.Empty);
                continue;
            }

            GUIModule.SetTexture(materialIcons[i], materials[i].Key.spriteName);
            Pack pack = bagService.FindByItemId(materials[i].Key.id);
            int held = (pack == null) ? 0 : pack.amount;
            // Shows the amount held against the amount needed for the whole count, such as "4/6"
            // for 4 held with 3 needed per item at count 2.
            GUIModule.SetupText(materialAmounts[i], held + "/" + materials[i].Value * compositeCount);
        }

        if (compositeButton != null)
        {
            compositeButton.isEnabled = MaxCount >= compositeCount;
        }
    }

    /// <summary>
    /// How many the player can make with what he holds.
    /// </summary>
    private int MaxCount
    {
        get
        {
            if (compositeData == null)
            {
                return 0;
            }
            int max = int.MaxValue;
            IBagService bagService = TeldatiaModuleManager.dataModule.bagService;
            foreach (KeyValuePair<ItemData, int> material in Materials(compositeData))
            {
                Pack pack = bagService.FindByItemId(material.Key.id);
                int held = (pack == null) ? 0 : pack.amount;
                // Each material caps the count at the amount held divided by the amount needed,
                // rounded down, and a need of zero or less adds no cap. Holding 10 and 5 with
                // needs of 3 and 2 gives caps of 3 and 2, so the result is 2.
                max = Mathf.Min(max, (material.Value <= 0) ? max : held / material.Value);
            }
            if (compositeData.costCoin > 0)
            {
                max = Mathf.Min(max, TeldatiaModuleManager.dataModule.playerService.Money / compositeData.costCoin);
            }
            // When neither materials nor cost set a cap, one item is allowed.
            return (max == int.MaxValue) ? 1 : max;
        }
    }

    private static List<KeyValuePair<ItemData, int>> Materials(CompositeData data)
    {
        List<KeyValuePair<ItemData, int>> result = new List<KeyValuePair<ItemData, int>>();
        // Empty material slots are skipped, so the list holds zero to three pairs in recipe order,
        // the same order as the window's slots.
        if (data.material1 != null) result.Add(new KeyValuePair<ItemData, int>(data.material1, data.amount1));
        if (data.material2 != null) result.Add(new KeyValuePair<ItemData, int>(data.material2, data.amount2));
        if (data.material3 != null) result.Add(new KeyValuePair<ItemData, int>(data.material3, data.amount3));
        return result;
    }
}
