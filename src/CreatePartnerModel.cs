/*
 * Spawns a partner's 3D model under this object from bound save data. UpdateData resolves partner
 * data and starts Create3DModel, or destroys the model when nothing resolves. GetPartnerData
 * inspects the raw saved object once (an int or long id, a Partner or a Friend) and records its
 * kind in saveDataType; later calls cast straight to that kind. Create3DModel waits while another
 * creation is running and replaces the model when its asset id no longer matches. It then loads
 * the asset asynchronously, turns the model 180 degrees about Y, puts it on this object's layer,
 * adds an actor that plays idle and fires the one-shot onCreateFinished.
 */
using System.Collections;
using Packet;
using UnityEngine;

public class CreatePartnerModel : UIGetSaveData
{
    //ID：使用ID 讀取夥伴資訊
    //分列資料：資料中有夥伴資訊
    public enum SaveDataType
    {
        None,
        ID,
        PartnerData,
        Friend
    }

    [Tooltip("建立完成後執行事件")]
    public System.Action<GameObject> onCreateFinished;

    [Tooltip(" 存在SaveData的資料型態")]
    public SaveDataType saveDataType;

    public string modelAssetId = string.Empty;

    /// <summary>
    /// Stays -1 until an id is resolved; ids of zero or below are treated as no partner.
    /// </summary>
    public long partnerId = -1;

    public UIPartnerModelActor Actor { get; set; }

    protected Partner nowPartner;

    protected GameObject model;

    /// <summary> 是否正在生成中</summary>
	protected bool isCreating;

    protected Friend nowFriend;
	
	 #region overridden members of UIGetSaveData

    public override void UpdateData()
    {
        // Null data, for example from a saved id of 0, clears the model instead.
        var partnerData = GetPartnerData();
        if (partnerData == null)
        {
            ClearData();
            return;
        }
        StartCoroutine(Create3DModel());
    }

    public override void ClearData()
    {
        Destroy3DModel();
    }

    #endregion overridden members of UIGetSaveData

    /// <summary>Destroy3DModel</summary>
    protected void Destroy3DModel()
    {
        if (model != null)
        {
            // Destroyed at once rather than at frame end, and the reference is nulled so that
            // Create3DModel knows to rebuild.
            NGUITools.DestroyImmediate(model);
            model = null;
        }
    }

    protected virtual IEnumerator Create3DModel()
    {
        // Serializes overlapping calls: a second UpdateData waits frame by frame until the first
        // load's callback clears the flag.
        if (isCreating)
        {
            while (isCreating)
            {
                yield return null;
            }
        }

        if (IsModelChange())
        {
            Destroy3DModel();
        }

        // If the asset id is unchanged, the existing model is kept, nothing loads and
        // onCreateFinished is not invoked for this call.
        if (model == null)
        {
            isCreating = true;
            modelAssetId = GetPartnerData().model;
            StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject(modelAssetId, gameObject.transform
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

                    // Cleared even when the load returned null, so waiting calls do not stay
                    // stuck.
                    isCreating = false;
                    if (onCreateFinished != null)
                    {
                        onCreateFinished(model);
                        // The callback fires once; it must be set again before the next creation.
                        onCreateFinished = null;
                    }
                }
            ));
        }
    }

    public virtual PartnerData GetPartnerData()
    {
         
        // Type detection runs only while saveDataType is None; once it is set, later calls cast
        // directly, so the bound data must keep the same kind.
        if (saveDataType == SaveDataType.None)
        {
            var saveObject = (saveDataCom == null)
                ? this.saveObj
                : this.saveDataCom.GetData();
            if (saveObject is int)
            {
                // Example: an int id of 5 becomes partnerId 5 and switches the mode to ID; 0 or a
                // negative id returns null and leaves the mode unchanged.
                partnerId = (int) saveObject;
                if (partnerId > 0)
                {
                    saveDataType = SaveDataType.ID;
                    return TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerId);
                }
                return null;
            }else if(saveObject is long)
            {
                partnerId = (long)saveObject;
                if (partnerId > 0)
                {
                    saveDataType = SaveDataType.ID;
                    return TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerId);
                }
                return null;                
            }
            else if (saveObject is Partner)
            {
                nowPartner = (Partner)saveObject;
                if (nowPartner == null)
                {
                    return null;
                }

                saveDataType = SaveDataType.PartnerData;
                return nowPartner.detail;
            }else if (saveObject is Friend)
            {
                nowFriend = (Friend)saveObject;
                if (nowFriend == null)
                {
                    return null;
                }

                saveDataType = SaveDataType.Friend;
                return TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(nowFriend.partnerId);
            }
            else
            {
                return null;
            }
        }

        if (saveDataType == SaveDataType.PartnerData)
        {
            nowPartner = (saveDataCom == null)
                ? (Partner) saveObj
                : (Partner) this.saveDataCom.GetData();
            return nowPartner.detail;
        }
        if (saveDataType == SaveDataType.ID)
        {
            // Convert.ToInt64 accepts either a boxed int or a boxed long in ID mode.
            partnerId = (saveDataCom == null)
                ? System.Convert.ToInt64(saveObj)
                : System.Convert.ToInt64(this.saveDataCom.GetData());
            return TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerId);
        }
        if (saveDataType == SaveDataType.Friend)
        {
            nowFriend = (saveDataCom == null)
                ? (Friend)saveObj
                : (Friend)saveDataCom.GetData();
            return TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(nowFriend.partnerId);
        }

        return null;
    }

    /// <summary>模型是否改變</summary>
    /// <returns></returns>
    protected virtual bool IsModelChange()
    {
        // True only when a model exists and its asset id differs from the current partner data's
        // model.
        return (model != null && this.modelAssetId != GetPartnerData().model);
    }
}
