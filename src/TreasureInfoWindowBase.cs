/*
 * Base class for windows that show one owned treasure by serial id, either as a 2D texture or as a
 * 3D model under its own camera, chosen by treasureShowType. OpenTreasureInfo ignores a repeat of
 * the id already shown, destroys any previous model and looks up the treasure. It then either
 * loads the texture and refreshes at once, or starts LoadTreasureModel, which waits for the model
 * asset before refreshing. NotCreateModelUpdateTreasureInfo is the shared refresh: it re-reads the
 * treasure, fills the name and exclusive-partner data, then calls UpdateAbility, UpdateUser and
 * the virtual UpdateButton that subclasses override. ClearTreasureInfo stops pending loads,
 * destroys the model and resets treasure so the same id can be opened again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureInfoWindowBase : MonoBehaviour
{
    private enum TreasureShowTypeEnum
    {
        texture, model
    }

    [SerializeField]
    TreasureShowTypeEnum treasureShowType = TreasureShowTypeEnum.texture;

    /// <summary>
    /// Null while nothing is shown; OpenTreasureInfo compares against it to skip repeats.
    /// </summary>
    protected Packet.Treasure treasure;
    [SerializeField]
    UITexture treasureIcon;
    [SerializeField]
    UILabel treasureName;
    [SerializeField]
    protected List<UILabel> treasureAbilityTypeNames = new List<UILabel>();
    [SerializeField]
    protected List<UILabel> treasureAbilityTypeValues = new List<UILabel>();
    [SerializeField]
    UISprite recommendYoyoTypeIcon;
    [SerializeField]
    UnityEngine.Camera treasureModelCamera;
    /// <summary>
    /// The model instance, parented under treasureModelCamera; at most one is kept.
    /// </summary>
    GameObject treasureModel;
    [SerializeField]
    GameObject holyTreasureSpecialEffectObject;
    [SerializeField]
    UILabel specialEffectName;
    [SerializeField]
    UILabel specialEffectDescription;
    [SerializeField]
    GameObject exclusiveBuffObject;
    [SerializeField]
    UITexture exclusivePartnerIcon;
    [SerializeField]
    UILabel exclusivePartnerBuffIntro;
    [SerializeField]
    UITexture userIcon;
    [SerializeField]
    UILabel useState;

    /// <summary>
    /// Handles kept so ClearTreasureInfo can stop the loads in progress.
    /// </summary>
    Coroutine loadTreasureModelCoroutine;
    Coroutine loadTreasureAssetCoroutine;

    /// <summary>
    /// Both stay 1 in this class, so multiplying a position by them leaves it unchanged.
    /// </summary>
    float screenWidthScaling = 1f;
    float screenHeightScaling = 1f;

    [SerializeField]
    Vector3 createTreasureModelPos = new Vector3(-4.6f, -1.9f, 5); //建立寶物模型的點

    public void OpenTreasureInfo(int treasureSId_)
    {
        if (treasure != null)
        {
            // Reopening the id already shown returns at once, without reactivating the window.
            if (treasureSId_ == treasure.id)
            {
                return;
            }
        }
        if (treasureModel != null)
        {
            // The old model is destroyed at once so it can't overlap the new one.
            GameObject.DestroyImmediate(treasureModel.gameObject);
            treasureModel = null;
        }
        treasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(treasureSId_);
        float screenWidth = Convert.ToSingle(Screen.width);
        float screenHeight = Convert.ToSingle(Screen.height);
        gameObject.SetActive(true);
        if (treasureShowType == TreasureShowTypeEnum.model)
        {
            // Example: 1024x768 gives 1.333, which matches 4:3, so the size is 1.5; 1920x1080
            // gives 1.778, so the size is 2. A larger orthographic size shows more of the scene,
            // so the model appears smaller.
            float screenAspectRatio = screenWidth / screenHeight;
            float desireScreenAspectRatio = 4f / 3f;
            bool nearScreenAspectRatio = Mathf.Abs(screenAspectRatio - desireScreenAspectRatio) < 0.01f;

            treasureModelCamera.orthographicSize = nearScreenAspectRatio ? 1.5f : 2f;
            // The handle is stored so a later ClearTreasureInfo can stop this load.
            loadTreasureModelCoroutine = StartCoroutine(LoadTreasureModel());
            
        }
        else
        {
            // The callback assigns the texture even when it is null.
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(
                treasure.detail.spriteName,
                (Texture2D tex_) =>
                {
                    treasureIcon.mainTexture = tex_;
                }));
            // In texture mode the refresh runs right away and does not wait for the texture.
            NotCreateModelUpdateTreasureInfo(treasureSId_);
        }

        // Writes parameter index 1 while the partner system is current, and index 0 otherwise.
        if (ViewManager.IsPartnerSystemNow())
        {
            ViewManager.ChangeCurrentParameterInIndex<long>(1, 10L);
        }
        else
        {
            ViewManager.ChangeCurrentParameterInIndex<int>(0, EquipWarehouseSystem.EquipWarehouseTagEnum.treasureInfo);
        }
    }

    IEnumerator LoadTreasureModel()
    {
        TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);

        // Loads only when template data exists and no model is present; the refresh at the end
        // runs either way.
        if ((treasureData != null) && (treasureModel == null))
        {
            // Yielding on the inner coroutine holds the refresh back until the asset callback has
            // run.
            yield return loadTreasureAssetCoroutine = StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(
            treasureData.assetId,
            (GameObject prefab) =>
            {
                // A missing prefab leaves no model, but the info is still refreshed below.
                if (prefab == null)
                {
                    return;
                }
                // Parented to the camera, so the localPosition set below is relative to the
                // camera.
                treasureModel = CreateUtils.CreateByPrefab(prefab, treasureModelCamera.gameObject.transform, true);
                if (treasureModel == null)
                {
                    TeldatiaDebug.Log("沒載到寶物物件 : " + treasureData.assetId);
                }
                else
                {
                    Vector3 modifiedModelPosition = new Vector3(createTreasureModelPos.x,
                                                                createTreasureModelPos.y,
                                                                createTreasureModelPos.z);
                    // Only treasures with an exclusive partner get a weapon-type offset; others
                    // keep the default position.
                    if (treasureData.exclusivePartner != null)
                    {
                        float yPos = 0;
                        // Example: weapon type 3 gives -1.9 + 1.2 = -0.7, and type 1 gives -2.1. A
                        // type not listed here leaves yPos at 0.
                        switch (treasureData.exclusivePartner.paraclete.weaponType)
                        {
                            case 0://default
                                yPos = modifiedModelPosition.y;
                                break;
                            case 1://長棍
                                yPos = modifiedModelPosition.y - 0.2f;
                                break;
                            case 2://雙刀
                                yPos = modifiedModelPosition.y;
                                break;
                            case 3://弓
                                yPos = modifiedModelPosition.y;
                                yPos += 1.2f;
                                break;
                            case 4://連発銃
                                yPos = modifiedModelPosition.y;
                                yPos += 1.2f;
                                break;
                            case 5://大砲
                                yPos = modifiedModelPosition.y;
                                yPos += 0.9f;
                                break;
                            case 6://爪
                                yPos = modifiedModelPosition.y;
                                break;
                        }
                        modifiedModelPosition = new Vector3(modifiedModelPosition.x * screenWidthScaling,
                                                            yPos * screenHeightScaling,
                                                            modifiedModelPosition.z);
                    }

                    treasureModel.transform.localPosition = modifiedModelPosition;
                    // Adds a rotation component and applies its tilt.
                    TreasureRotation treasureRotation = treasureModel.AddComponent<TreasureRotation>();
                    treasureRotation.SetTilt();
                }
            }));
        }
        NotCreateModelUpdateTreasureInfo(treasure.id);        
    }

    protected void NotCreateModelUpdateTreasureInfo(int treasureSId_)
    {
        // Re-reading from the service makes the view follow changes such as an unequip.
        treasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(treasureSId_);
        TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
        // Without template data only the name and job icon are cleared; abilities, user and
        // buttons are not updated.
        if (treasureData == null)
        {
            treasureName.text = string.Empty;
            recommendYoyoTypeIcon.spriteName = string.Empty;
            return;
        }
        treasureName.text = treasureData.name;
        if (treasureData.exclusivePartner != null)
        {
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(
                treasureData.exclusivePartner.icon,
                (Texture2D tex_) =>
                {
                    if (tex_ != null)
                    {
                        exclusivePartnerIcon.mainTexture = tex_;
                    }
                }));
            TeldatiaModuleManager.guiModule.ChangeSprite(recommendYoyoTypeIcon,
                treasureData.exclusivePartner.jobType.iconAtlas,
                treasureData.exclusivePartner.jobType.icon);
            // Reads the first exclusive buff group, so treasures with an exclusive partner need at
            // least one group.
            exclusivePartnerBuffIntro.text = treasure.detail.exclusiveBuffGroup[0].description + treasure.detail.exclusiveBuffGroup[0].buffId.description;
        }
        else
        {
            exclusivePartnerIcon.mainTexture = null;
            recommendYoyoTypeIcon.spriteName = string.Empty;
            exclusivePartnerBuffIntro.text = string.Empty;
        }
        // The buff object is shown in both branches.
        exclusiveBuffObject.SetActive(true);
        UpdateAbility();
        UpdateUser();
        UpdateButton();
    }

    /// <summary>
    /// Clears every label, then fills only the slots the treasure has. Example: an ability with
    /// index 2 writes to the second labels; a value of 0 or below shows the name with an empty
    /// value. Each index must be between 1 and the label count.
    /// </summary>
    public void UpdateAbility()
    {
        for (int i = 0; i < treasureAbilityTypeNames.Count; i++)
        {
            treasureAbilityTypeNames[i].text = string.Empty;
        }
        for (int i = 0; i < treasureAbilityTypeValues.Count; i++)
        {
            treasureAbilityTypeValues[i].text = string.Empty;
        }
        Packet.Treasure currentTreasure = treasure;
        for (int i = 0; i < currentTreasure.treasureAbilities.Count; i++)
        {            
            int abilityIndex = (currentTreasure.treasureAbilities[i].index - 1);
            treasureAbilityTypeNames[abilityIndex].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(currentTreasure.treasureAbilities[i].abilityType);
            if (currentTreasure.treasureAbilities[i].abilityValue <= 0)
            {
                treasureAbilityTypeValues[abilityIndex].text = string.Empty;
            }
            else
            {
                treasureAbilityTypeValues[abilityIndex].text = currentTreasure.treasureAbilities[i].abilityValue.ToString();
            }
            // The name and the value share the color given by the ability level.
            treasureAbilityTypeNames[abilityIndex].color = TeldatiaModuleManager.dataModule.treasureService.GetTreasureAbilityColor(currentTreasure.treasureAbilities[i].abilityLevel);
            treasureAbilityTypeValues[abilityIndex].color = TeldatiaModuleManager.dataModule.treasureService.GetTreasureAbilityColor(currentTreasure.treasureAbilities[i].abilityLevel);
        }
    }

    public void UpdateUser()
    {
        // Windows without these widgets skip the user display.
        if(userIcon == null ||
           useState == null)
        {
            return;
        }
        // Used when nobody wears the treasure.
        const string DEFAULT_ICON = "ImgHeroIcon_000";
        string currentUserIcon = DEFAULT_ICON;
        string currentUserState = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USE_STATE_NOONE_USE");
        Packet.Partner user = TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(treasure.id);
        if (user != null)
        {
            currentUserIcon = user.detail.icon;
            currentUserState = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USE_STATE_USING");
        }
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(
            currentUserIcon,
            (Texture2D tex_) =>
            {
                userIcon.mainTexture = tex_;
            }));
        useState.text = currentUserState;
    }
    
    /// <summary>
    /// Clears the content and deactivates the window.
    /// </summary>
    public void CloseTreasureInfo()
    {
        ClearTreasureInfo();
        gameObject.SetActive(false);
    }

    public void ClearTreasureInfo()
    {
        // The stored handles stop a load in progress, so no model appears after this call.
        if (loadTreasureModelCoroutine != null)
        {
            StopCoroutine(loadTreasureModelCoroutine);
            loadTreasureModelCoroutine = null;
        }
        if (loadTreasureAssetCoroutine != null)
        {
            StopCoroutine(loadTreasureAssetCoroutine);
            loadTreasureAssetCoroutine = null;
        }
        treasureName.text = string.Empty;
        if (treasureModel != null)
        {
            GameObject.DestroyImmediate(treasureModel.gameObject);
            treasureModel = null;
        }             
        for (int i = 0; i < treasureAbilityTypeNames.Count; i++)
        {
            treasureAbilityTypeNames[i].text = string.Empty;
        }
        for (int i = 0; i < treasureAbilityTypeValues.Count; i++)
        {
            treasureAbilityTypeValues[i].text = string.Empty;
        }
        recommendYoyoTypeIcon.spriteName = string.Empty;
        // Resetting this lets OpenTreasureInfo open the same id again.
        treasure = null;
    }

    /// <summary>
    /// Hook that NotCreateModelUpdateTreasureInfo calls last; it is empty here.
    /// </summary>
    public virtual void UpdateButton()
    {

    }
}
