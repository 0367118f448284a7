/*
 * Builds a partner's 3D model under this object from saved data and fits it with treasure prefabs.
 * UpdateData reads the saved data through GetSinglePartner; if it is not a
 * SingleCreateByPartnerId, it clears the data, and otherwise it starts the Create3DModel
 * coroutine. Create3DModel waits while the shared isCreating flag is set, replaces the current
 * model, adds an idle-playing actor, then runs CreatPartnerTreasure and calls onCreateFinished.
 * The treasure asset is the partner's base treasure unless the equipped treasure is exclusive to
 * that partner.
 */
using UnityEngine;
using System.Collections;


public class CreatePartnerModelAllById : CreatePartnerModel
{
    /// <summary>
    /// Saved-data payload; the code below treats -1 in any of these ids as "none".
    /// </summary>
    public class SingleCreateByPartnerId
    {
        public long partnerId;
        public long treasuresId;
        public long holyTreasuresId;
    }

    public override void UpdateData()
    {
        var singlePartner = GetSinglePartner();
        if (singlePartner == null)
        {
            ClearData();
            return;
        }
        StartCoroutine(Create3DModel());
    }

    protected override IEnumerator Create3DModel()
    {
        // Polls once per frame until an earlier creation clears isCreating, so two builds never
        // run over each other.
        if (isCreating)
        {
            while (isCreating)
            {
                yield return null;
            }
        }
        Destroy3DModel();

        if (null == model)
        {
            var singlePartner = GetSinglePartner();

            // With no partner the coroutine ends before isCreating is set, so onCreateFinished is
            // not called.
            if (singlePartner.partnerId == -1)
            {
                yield break;
            }

            modelAssetId = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(singlePartner.partnerId).model;

            // Set before the first yield, so any call that starts while loading waits in the loop
            // above.
            isCreating = true;
            yield return StartCoroutine(
                TeldatiaModuleManager.guiModule.CreateGameObject(
                                modelAssetId,
                                gameObject.transform,
                                (newModle) =>
                                {
                                    // If loading yields null, model stays null and the treasure
                                    // step below is skipped.
                                    if (newModle != null)
                                    {
                                        model = newModle;
                                        model.SetActive(true);
                                        // Placed at the parent's origin with zero rotation, on
                                        // this object's layer so it renders alongside it.
                                        model.transform.localPosition = Vector3.zero;
                                        model.transform.localRotation = Quaternion.Euler(Vector3.zero);
                                        model.SetLayerRecursively(gameObject.layer);

                                        Actor = model.AddComponent<UIPartnerModelActor>();
                                        Actor.PlayIdleAction();
                                    }
                                }
                                )
                                );
            // Skipped when the callback never assigned a model.
            if (model != null)
            {
                yield return StartCoroutine(CreatPartnerTreasure(model, singlePartner.partnerId, singlePartner.treasuresId, singlePartner.holyTreasuresId));
            }

            // Cleared even when loading failed, so waiting calls can go ahead.
            isCreating = false;
            if (onCreateFinished != null)
            {
                // The callback fires once and is then dropped; it may receive null if no model was
                // created.
                onCreateFinished(model);
                onCreateFinished = null;
            }
        }
    }

    /// <summary>
    /// Requests the treasure asset and, if any, the holy-treasure asset in one batch, waits for
    /// both, then instantiates them on the model.
    /// </summary>
    IEnumerator CreatPartnerTreasure(GameObject model, long partnerId, long treasuresId, long holyTreasureId)
    {
        AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();

        string treasureAsset = GetHeroTreasureAsset(partnerId, treasuresId);
        assetWork.list.Add(treasureAsset);

        string holyTreasureAsset = GetHeroHolyTreasureAsset(partnerId, holyTreasureId);
        // An empty name means no holy treasure, so it is neither loaded nor placed.
        if (holyTreasureAsset != string.Empty)
        {
            assetWork.list.Add(holyTreasureAsset);
        }

        yield return StartCoroutine(assetWork.Wait());

        GameObject treasureGameObject = assetWork.Load<GameObject>(treasureAsset);

        Transform treasureRoot = model.GetComponentInChildren<TreasureRoot>().transform;
        CreateUtils.CreateByPrefab(treasureGameObject, treasureRoot, true);

        if (holyTreasureAsset != string.Empty)
        {
            GameObject holyTreasurePrefab = assetWork.Load<GameObject>(holyTreasureAsset);

            // The holy treasure is placed only when the model has a child named WingRoot.
            var wingRoot = model.FindInChildrenTrue("WingRoot");
            if (wingRoot != null)
            {
                CreateUtils.CreateByPrefab(holyTreasurePrefab, wingRoot.transform, true);
            }
        }
    }

    /// <summary>
    /// Example: with treasuresId -1 the paraclete's baseTreasure is used; a treasure whose
    /// exclusivePartner id equals partnerId gives its own assetId; a treasure exclusive to another
    /// partner falls back to baseTreasure.
    /// </summary>
    string GetHeroTreasureAsset(long partnerId, long treasuresId)
    {
        PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerId);
        ParacleteData paracleteData = partnerData.paraclete;
        string asset = paracleteData.baseTreasure;

        TreasureData treasureData = null;
        if (treasuresId != -1)
        {
            treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasuresId);
        }

        if (treasureData != null)
        {
            if (partnerData.id == treasureData.exclusivePartner.id)
            {
                asset = treasureData.assetId;
            }
        }

        return asset;
    }

    /// <summary>
    /// Returns an empty string when the id is -1 or no holy-treasure data is found.
    /// </summary>
    string GetHeroHolyTreasureAsset(long partnerId, long holyTreasureId)
    {
        string asset = string.Empty;
        HallowsData holyTreasureData = null;

        if (holyTreasureId != -1)
        {
            holyTreasureData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(holyTreasureId);
        }

        if (holyTreasureData != null)
        {
            asset = holyTreasureData.assetId;
        }

        return asset;
    }

    /// <summary>
    /// Data from saveDataCom takes precedence over saveObj; any other type gives null.
    /// </summary>
    SingleCreateByPartnerId GetSinglePartner()
    {
        var modelInfo = new SingleCreateByPartnerId();

        var savedData = saveDataCom == null ? saveObj : saveDataCom.GetData();

        if (savedData is SingleCreateByPartnerId)
        {
            modelInfo = savedData as SingleCreateByPartnerId;
        }
        else
        {
            return null;
        }
        return modelInfo;
    }
}
