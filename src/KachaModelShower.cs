/*
 * Loads and places the models for one kacha result under Root, which is modelRoot or, if that is
 * unset, this object's own transform. Each Show method first calls Clear, then picks an asset id
 * and passes it to CreateModel. CreateModel starts the asset load as a coroutine and, when the
 * prefab arrives, parents and places the new object and stores it as mainModel or subModel. Only
 * the partner path fills subModel, with its paraclete's asset.
 */
using UnityEngine;

/// <summary>
/// Shows the 3D model of what a kacha (gacha) gave, for one kind of kacha: a partner with its
/// weapon spirit, an equipment item's model, or a holy treasure. Models are placed like the
/// reference transforms given and replace the previous ones; Clear removes them.
/// </summary>
public class KachaModelShower : MonoBehaviour
{
    [Tooltip("模型的父物件")]
    [SerializeField] private Transform modelRoot;

    /// <summary>
    /// Each slot holds at most one object; CreateModel destroys the old one in a slot before
    /// storing the new one.
    /// </summary>
    private GameObject mainModel;
    private GameObject subModel;

    private Transform Root
    {
        get { return (modelRoot != null) ? modelRoot : transform; }
    }

    public void ShowPartnerModel(PartnerData partnerData, Transform partnerRef, Transform paracleteRef)
    {
        Clear();
        if (partnerData == null)
        {
            return;
        }
        CreateModel(partnerData.model, partnerRef, true);
        // The paraclete model is skipped when its asset id is empty or equals
        // Constants.EmptyStringInSettings.
        if (partnerData.paraclete != null && !string.IsNullOrEmpty(partnerData.paraclete.assetId)
            && partnerData.paraclete.assetId != Constants.EmptyStringInSettings)
        {
            CreateModel(partnerData.paraclete.assetId, paracleteRef, false);
        }
    }

    public void ShowItemModel(ItemData itemData, Transform partnerRef, Transform paracleteRef)
    {
        Clear();
        if (itemData == null)
        {
            return;
        }
        CreateModel(itemData.lootModel, partnerRef, true);
    }

    public void ShowHolyTreasureModel(ItemData holyData, Transform partnerRef, Transform paracleteRef)
    {
        Clear();
        if (holyData == null)
        {
            return;
        }
        // A holy treasure uses the asset from the HallowsData row whose itemId matches the item's
        // id; without a match, the item's lootModel is shown.
        HallowsData[] hallows = TeldatiaModuleManager.dataModule.LoadSourceData<HallowsData>();
        HallowsData hallow = null;
        if (hallows != null)
        {
            foreach (HallowsData data in hallows)
            {
                if (data.itemId != null && data.itemId.id == holyData.id)
                {
                    hallow = data;
                    break;
                }
            }
        }
        CreateModel((hallow != null) ? hallow.assetShowId : holyData.lootModel, partnerRef, true);
    }

    public void Clear()
    {
        if (mainModel != null)
        {
            Destroy(mainModel);
            mainModel = null;
        }
        if (subModel != null)
        {
            Destroy(subModel);
            subModel = null;
        }
    }

    private void CreateModel(string assetId, Transform reference, bool isMain)
    {
        // Empty ids load nothing, so the slot stays empty after Clear.
        if (string.IsNullOrEmpty(assetId) || assetId == Constants.EmptyStringInSettings)
        {
            return;
        }
        // The load is asynchronous, so nothing appears until the callback runs; a null prefab
        // leaves the slot as it was.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(assetId, (GameObject prefab) =>
        {
            if (prefab == null)
            {
                return;
            }
            GameObject model = Instantiate(prefab);
            // Assigning parent directly keeps the world pose, so the local values set below decide
            // the final placement relative to Root.
            model.transform.parent = Root;
            if (reference != null)
            {
                // The reference's local position, rotation and scale are copied, not its world
                // pose.
                model.transform.localPosition = reference.localPosition;
                model.transform.localRotation = reference.localRotation;
                model.transform.localScale = reference.localScale;
            }
            else
            {
                // Without a reference, the model sits at Root's origin; its scale is not reset.
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
            }

            if (isMain)
            {
                // Destroying here covers an earlier load for the same slot that finished first.
                if (mainModel != null) Destroy(mainModel);
                mainModel = model;
            }
            else
            {
                if (subModel != null) Destroy(subModel);
                subModel = model;
            }
        }));
    }
}
