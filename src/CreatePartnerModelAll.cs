/*
 * Extends partner model creation so that the model also gets treasure and holy-treasure
 * attachments. The bound data must be a SingleCreatPartner, which bundles the partner with
 * optional enemy item lists; UpdateData clears the model when that data is absent. Create3DModel
 * discards the old model and waits for the asset load to finish. It then loads the treasure prefab
 * onto the model's TreasureRoot and any holy-treasure prefab onto a child named WingRoot. Only
 * after that does it clear isCreating and fire onCreateFinished. Asset ids come from the enemy
 * lists when these are non-empty, and otherwise from the player's own treasure services.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class CreatePartnerModelAll : CreatePartnerModel
{
    /// <summary>
    /// Non-empty enemy lists make the asset lookups search them instead of the player's own items.
    /// </summary>
    public class SingleCreatPartner
    {
        public Packet.Partner partner;
        public List<Packet.Treasure> enemyTreasures;
        public List<Packet.HolyTreasure> enemyHolyTreasures;
    }

    public override void UpdateData()
    {
        var ok = GetSinglePartner();
        if (ok == null)
        {
            ClearData();
            return;
        }
        StartCoroutine(Create3DModel());
    }

    protected override IEnumerator Create3DModel()
    {
        if (isCreating)
        {
            while (isCreating)
            {
                yield return null;
            }
        }
        // Unlike in the base class, the model is rebuilt on every call, so equipment changes show
        // even when the model asset is the same.
        Destroy3DModel();

        if (model == null)
        {
            isCreating = true;
            var singlePartner = GetSinglePartner();
            modelAssetId = singlePartner.partner.detail.model;
            // Awaited here, unlike in the base class, so the attachment step runs only after the
            // model exists.
            yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject(modelAssetId, gameObject.transform
                , (newModle) =>
                {
                    if (newModle != null)
                    {
                        model = newModle;
                        model.SetActive(true);
                        model.transform.localPosition = Vector3.zero;
                        model.transform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0));
                        model.SetLayerRecursively(gameObject.layer);
                        Actor = model.AddComponent<UIPartnerModelActor>();
                        Actor.PlayIdleAction();
                    }
                }
            ));
            // A failed load skips the attachments but still clears isCreating and fires the
            // callback with null.
            if (model != null)
            {
                yield return StartCoroutine(CreatPartnerTreasure(singlePartner.partner,model, singlePartner.enemyTreasures, singlePartner.enemyHolyTreasures));
            }
        
            isCreating = false;
            if (onCreateFinished != null)
            {
                onCreateFinished(model);
                onCreateFinished = null;
            }
        }
    }

    /// <summary>CreatPartnerTreasure</summary>
    private IEnumerator CreatPartnerTreasure(Packet.Partner partner, GameObject model, List<Packet.Treasure> enemyTreasures, List<Packet.HolyTreasure> enemyHolyTreasure)
    {
        var assetWork = TeldatiaModuleManager.assetModule.CreateWork();

        // The treasure asset is always queued; the holy treasure is queued only when an asset id
        // was found.
        var treasureAsset = GetHeroTreasureAsset(partner, enemyTreasures);
        assetWork.list.Add(treasureAsset);

        var holyTreasureAsset = GetHeroHolyTreasureAsset(partner, enemyHolyTreasure);
        if (holyTreasureAsset != string.Empty)
        {
            assetWork.list.Add(holyTreasureAsset);
        }

        yield return StartCoroutine(assetWork.Wait());
        // Treasure

        var treasureGameObject = assetWork.Load<GameObject>(treasureAsset);
        // Requires a TreasureRoot component somewhere among the model's children.
        var treasureRoot = model.GetComponentInChildren<TreasureRoot>().transform;
        CreateUtils.CreateByPrefab(treasureGameObject, treasureRoot, true);
        //holytreasure
        if (holyTreasureAsset != string.Empty)
        {
            var holyTreasurePrefab = assetWork.Load<GameObject>(holyTreasureAsset);
            // If no WingRoot is found, the holy treasure is not attached.
            var wingRoot = model.FindInChildrenTrue("WingRoot");
            if (wingRoot != null)
            {
                CreateUtils.CreateByPrefab(holyTreasurePrefab, wingRoot.transform, true);
            }
        }
    }

    
    /// <summary>GetHeroTreasureAsset</summary>
    private string GetHeroTreasureAsset(Packet.Partner partner, List<Packet.Treasure> enemyTreasures)
    {
        var heroData = partner.detail;
        var paraclete = heroData.paraclete;
        // Defaults to the paraclete's base treasure, which only a treasure exclusive to this hero
        // replaces.
        var result = paraclete.baseTreasure;

        TreasureData treasureData = null;
        // Enemy lists take priority: with a non-empty list, a treasureSid that is not in it keeps
        // the default and does not fall back to the player's own items.
        if (enemyTreasures != null && enemyTreasures.Count() > 0)
        {
            var matchedTreasure = enemyTreasures.FirstOrDefault(x => x.id == partner.treasureSid);
            if (matchedTreasure != null)
            {
                treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(matchedTreasure.treasureId);
            }
        }
        else
        {
            var treasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(partner.treasureSid);
            if (treasure != null)
            {
                treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
            }
        }

        // 守衛寶具
        if (treasureData != null)
        {
            // Example: a treasure whose exclusivePartner id equals this hero's id supplies its own
            // asset; any other equipped treasure leaves the base asset.
            if (heroData.id == treasureData.exclusivePartner.id)
            {
                result = treasureData.assetId;
            }
        }

        return result;
    }

    /// <summary>GetHeroHolyTreasureAsset</summary>
    private string GetHeroHolyTreasureAsset(Packet.Partner partner, List<Packet.HolyTreasure> enemyHolyTreasure)
    {
        // An empty string means no holy treasure; the caller checks for it to skip loading.
        var result = string.Empty;
        HallowsData holyTreasureData = null;
        if (enemyHolyTreasure != null && enemyHolyTreasure.Count() > 0)
        {
            var matchedHolyTreasure = enemyHolyTreasure.FirstOrDefault(x => x.id == partner.holyTreasureSid);
            if (matchedHolyTreasure != null)
            {
                holyTreasureData =
                    TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(matchedHolyTreasure.holyTreasureId);
            }
        }
        else
        {
            var holyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partner.holyTreasureSid);
            if (holyTreasure != null)
            {
                holyTreasureData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(holyTreasure.holyTreasureId);
            }
        }

        if (holyTreasureData != null)
        {
            result = holyTreasureData.assetId;
        }
        return result;
    }

    private SingleCreatPartner GetSinglePartner()
    {
        var result = new SingleCreatPartner();
        var saveObject = (saveDataCom == null)
            ? this.saveObj
            : this.saveDataCom.GetData();
        // Any other save object, null included, returns null so that UpdateData clears the model.
        if (saveObject is SingleCreatPartner)
        {
            result = saveObject as SingleCreatPartner;
        }else
            return null;
        return result;
    }
}
